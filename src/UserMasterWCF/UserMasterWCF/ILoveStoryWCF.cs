/*
 * Declares the JSON POST endpoint LoveStorys. Because the body style is bare, the request body is
 * the LoveStoryInfo object itself, e.g. {"encryptedJson":"..."}, and the returned string goes out
 * as JSON.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfLoveStory
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "LoveStorys", RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string LoveStorys(LoveStoryInfo objLSM);
    }

    [DataContract]
    public class LoveStoryInfo
    {
        [DataMember]
        public string encryptedJson { get; set; }
    }
}
