/*
 * Declares the JSON POST endpoint Login. Its bare request body deserializes straight into
 * UserInfo, a wrapper holding a single encryptedJson string, and the returned string is sent back
 * as JSON.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfLogin
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Login", RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string Login(UserInfo objUser);
    }

    [DataContract]
    public class UserInfo
    {
        [DataMember]
        public string encryptedJson { get; set; }
    }
}
