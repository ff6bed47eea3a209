/*
 * Declares the event service's one POST endpoint, Events, whose JSON body carries a single
 * encryptedJson string.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfEvent
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Events", RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string Events(EventInfo objEvent);
    }

    [DataContract]
    public class EventInfo
    {
        /// <summary>
        /// This is read from the body under its own name, as in {"encryptedJson":"..."}, with no
        /// wrapper object.
        /// </summary>
        [DataMember]
        public string encryptedJson { get; set; }
    }
}
