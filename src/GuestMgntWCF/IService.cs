/*
 * Declares the guest service's one POST endpoint, Guests, whose JSON body carries a single
 * encryptedJson string.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfGuest
    {
        /// <summary>
        /// With the bare style, the body is the GuestInfo object itself, not wrapped under
        /// objGuest.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Guests", RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string Guests(GuestInfo objGuest);
    }

    [DataContract]
    public class GuestInfo
    {
        [DataMember]
        public string encryptedJson { get; set; }
    }
}
