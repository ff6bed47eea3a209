/*
 * Declares a WCF REST contract for image and file uploads. Each operation is an HTTP POST whose
 * raw request body arrives as the Stream argument, while every other argument is filled from the
 * query string through its UriTemplate placeholder. Each reply is a string serialized as JSON.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfImageUpload
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "MyUpload?UserId={UserId}&AlbumId={AlbumId}&vEventId={vEventId}", ResponseFormat = WebMessageFormat.Json)]
        string MyUpload(Stream stream, int UserId, int AlbumId, int vEventId);

        /// <summary>
        /// WCF accepts a Stream body only when every other parameter is bound in the UriTemplate. A
        /// query value that cannot be converted to int makes WCF reject the call before the method
        /// runs.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "MySaveTheDate?EventId={EventId}&UserId={UserId}&bSTDId={bSTDId}&STDId={STDId}&OldFileName={OldFileName}", ResponseFormat = WebMessageFormat.Json)]
        string MySaveTheDate(Stream stream, int EventId, int UserId, int bSTDId, int STDId, string OldFileName);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "StorePhotoAlbumWithImg?AlbumName={AlbumName}&OccId={OccId}&EventId={EventId}&UserId={UserId}&vAlbId={vAlbId}", ResponseFormat = WebMessageFormat.Json)]
        string StorePhotoAlbumWithImg(Stream stream, string AlbumName, int OccId, int EventId, int UserId, int vAlbId);

        /// <summary>
        /// DeleteImgIds reaches the method as one raw query string, and WCF applies no parsing
        /// beyond URL decoding.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "StoreVendorImg?VendorId={VendorId}&DeleteImgIds={DeleteImgIds}", ResponseFormat = WebMessageFormat.Json)]
        string StoreVendorImg(Stream stream, int VendorId, string DeleteImgIds);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "StoreLSDImage?EventId={EventId}&UserId={UserId}&LSMID={LSMID}", ResponseFormat = WebMessageFormat.Json)]
        string StoreLSDImage(Stream stream, int EventId, int UserId, int LSMID);
    }
}
