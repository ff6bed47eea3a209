/*
 * Declares the JSON POST endpoint Tasks. Its bare request body maps directly onto TaskInfo, whose
 * only member is the encryptedJson string, and the string result is serialized back as JSON.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfTasks
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Tasks", RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string Tasks(TaskInfo objTask);
    }

    [DataContract]
    public class TaskInfo
    {
        [DataMember]
        public string encryptedJson { get; set; }
    }
}
