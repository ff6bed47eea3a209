/*
 * Declares one POST operation that takes the file name from the query string and the raw body as a
 * Stream, and replies with a JSON boolean.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfNewFileUpload
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "UploadFile?filename={filename}", ResponseFormat = WebMessageFormat.Json)]
        bool UploadFile(string filename, Stream stream);
    }
}
