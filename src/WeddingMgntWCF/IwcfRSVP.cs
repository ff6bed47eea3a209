/*
 * Declares the JSON POST endpoint RSVPS. Its bare request body maps directly onto RSVPInfo, which
 * carries only the encryptedJson string, and the string reply is serialized as JSON.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfRSVP
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "RSVPS", RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string RSVPS(RSVPInfo objRSVP);
    }

    [DataContract]
    public class RSVPInfo
    {
        [DataMember]
        public string encryptedJson { get; set; }
    }
}
