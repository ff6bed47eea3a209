/*
 * Builds multipart bodies by hand, posts them to the image-upload service and checks the results
 * two ways: the written files are fetched over HTTP, and the stored rows are read from the event,
 * task and love-story services. Post lays out the parts, Send sets the boundary header and decodes
 * the JSON string answer, and Get answers null for a missing file so removals can be asserted.
 * Part names carry extra data, such as a folder prefix the server drops, or "|"-separated order
 * and id values. Wedding and guest setup come from LoginTests and TablesAlbumsTests.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WeddingTests
{
    public class ImageUploadTests
    {
        const string Upload = "TaskAPI/wcfImageUpload.svc/";

        static JObject Event(object request) => App.Post("wcfEvent.svc/Events", request);

        /// <summary>Posts files as the app's multipart body (lower-case part headers, content-type first, the file name as the part's name).</summary>
        internal static string Post(string operation, params (string Name, byte[] Data)[] files)
        {
            var body = new System.IO.MemoryStream();
            // The local Write UTF-8-encodes the header text into the same stream that receives the
            // raw file bytes.
            void Write(string text) { byte[] b = Encoding.UTF8.GetBytes(text); body.Write(b, 0, b.Length); }
            foreach (var file in files)
            {
                Write("--XyZ\r\ncontent-type: image/png\r\ncontent-disposition: form-data; name=\"" + file.Name + "\"\r\n\r\n");
                body.Write(file.Data, 0, file.Data.Length);
                Write("\r\n");
            }
            Write("--XyZ--\r\n");
            return Send(operation, body.ToArray());
        }

        static string Send(string operation, byte[] body)
        {
            var content = new ByteArrayContent(body);
            // TryAddWithoutValidation sets the header as given, so the boundary parameter reaches
            // the server exactly as written.
            content.Headers.TryAddWithoutValidation("Content-Type", "multipart/form-data; boundary=XyZ");
            // The service answers a JSON-encoded string. Tests parse it again as an array or
            // object when they need fields.
            return JsonConvert.DeserializeObject<string>(App.Http.PostAsync(App.Url + Upload + operation, content).Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// A non-success status gives null instead of throwing, so tests can assert that a replaced
        /// or deleted file is gone.
        /// </summary>
        static byte[] Get(string path) => App.Http.GetAsync(App.Url + path).Result is var r && r.IsSuccessStatusCode ? r.Content.ReadAsByteArrayAsync().Result : null;

        /// <summary>
        /// Two different byte arrays, so each read-back can tell which upload a file came from.
        /// </summary>
        static readonly byte[] One = { 137, 80, 78, 71, 0, 255, 13, 10 }, Two = { 1, 2, 3, 200, 201 };

        /// <summary>
        /// AlbumId 0 creates a new album without a cover, and data holds the new id.
        /// </summary>
        static int Album(int userId, int weddingId) => (int)Event(new { Function = "StorePhotoAlbumWithOutImg", AlbumName = "Party", OccId = "0",
            AccountId = weddingId, UserId = userId, AlbumId = 0 })["data"];

        [Fact]
        public void MyUploadWritesEachFileAndStoresAPhotoRowButRefusesAGuestWithoutTheRight()
        {
            var (userId, weddingId) = LoginTests.NewWedding();
            int album = Album(userId, weddingId);
            // The "DCIM/" folder in the second part name is dropped: the file is stored as b.png
            // in the album.
            var answer = JArray.Parse(Post($"MyUpload?UserId={userId}&AlbumId={album}&vEventId={weddingId}", ("a.png", One), ("DCIM/b.png", Two)));
            Assert.Equal(3, answer.Count);
            Assert.Equal(One, Get($"AlbumImage/{album}/a.png"));
            Assert.Equal(Two, Get($"AlbumImage/{album}/b.png"));
            int guest = TablesAlbumsTests.Guest(weddingId, userId, 0);
            // A guest without the right to add photos gets an error text, and c.png must not
            // appear in the album.
            Assert.Contains("Error :Not allowed to add photos", Post($"MyUpload?UserId={guest}&AlbumId={album}&vEventId={weddingId}", ("c.png", One)));
            var photos = Event(new { Function = "GetAlbumPhotos", AlbumId = album })["data"];
            // The names are sorted first, because the service's order is not checked.
            Assert.Equal(new[] { "a.png", "b.png" }, photos.Select(p => (string)p["PhotoName"]).OrderBy(n => n));
        }

        [Fact]
        public void BodyThatDoesNotParseStoresNothing()
        {
            var (userId, weddingId) = LoginTests.NewWedding();
            int album = Album(userId, weddingId);
            // A body with no boundary parts answers an empty string and stores no photo row.
            Assert.Equal("", Send($"MyUpload?UserId={userId}&AlbumId={album}&vEventId={weddingId}", Encoding.UTF8.GetBytes("no parts here")));
            Assert.Empty(Event(new { Function = "GetAlbumPhotos", AlbumId = album })["data"]);
        }

        [Fact]
        public void MySaveTheDateStoresTheCardAndReplacesTheOldFile()
        {
            var (userId, weddingId) = LoginTests.NewWedding();
            // STDId=0 with an empty OldFileName creates a new card. The second element of the
            // answer carries the new STDId.
            var first = JArray.Parse(Post($"MySaveTheDate?EventId={weddingId}&UserId={userId}&bSTDId=2&STDId=0&OldFileName=", ("card1.png", One)));
            int std = (int)first[1]["STDId"];
            var card = Event(new { Function = "GetSaveTheDate", AccountId = weddingId })["data"].Single();
            Assert.Equal(std, (int)card["STDId"]);
            Assert.Equal("card1.png", (string)card["FileName"]);
            // Passing the card's STDId and OldFileName replaces it. card1.png is deleted and
            // card2.png is written without its folder, and one card row remains.
            Post($"MySaveTheDate?EventId={weddingId}&UserId={userId}&bSTDId=2&STDId={std}&OldFileName=card1.png", ("cards/card2.png", Two));
            Assert.Null(Get($"SaveTheDate/{weddingId}/card1.png"));
            Assert.Equal(Two, Get($"SaveTheDate/{weddingId}/card2.png"));
            Assert.Equal("card2.png", (string)Event(new { Function = "GetSaveTheDate", AccountId = weddingId })["data"].Single()["FileName"]);
        }

        [Fact]
        public void StorePhotoAlbumWithImgMakesANewAlbumThenRenamesItAndReplacesItsCover()
        {
            var (userId, weddingId) = LoginTests.NewWedding();
            // vAlbId=-1 creates an album. This answer is a JSON object whose data is the new album
            // id.
            var made = JObject.Parse(Post($"StorePhotoAlbumWithImg?AlbumName=Day&OccId=0&EventId={weddingId}&UserId={userId}&vAlbId=-1", ("DCIM/cover1.png", One)));
            int album = (int)made["data"];
            Assert.Equal(One, Get($"AlbumCoverImage/{album}/cover1.png"));
            var details = Event(new { Function = "GetAlbumDetByAlbumId", AlbumId = album })["data"].Single();
            Assert.Equal(("Day", "cover1.png"), ((string)details["AlbumName"], (string)details["CoverImage"]));
            // The existing album id renames the album and swaps its cover file and row.
            Post($"StorePhotoAlbumWithImg?AlbumName=Night&OccId=0&EventId={weddingId}&UserId={userId}&vAlbId={album}", ("DCIM/cover2.png", Two));
            details = Event(new { Function = "GetAlbumDetByAlbumId", AlbumId = album })["data"].Single();
            Assert.Equal(("Night", "cover2.png"), ((string)details["AlbumName"], (string)details["CoverImage"]));
        }

        [Fact]
        public void StoreVendorImgAddsReplacesAndDeletesInOrder()
        {
            string email = "vendorimg" + App.Unique() + "@example.com";
            JObject Tasks(object r) => App.Post("WeddingManagementWCF/WeddingMgntWcf/wcfTasks.svc/Tasks", r);
            int vendor = (int)Tasks(new { Function = "StoreVendor", CompanyName = "Snap", FirstName = "V", LastName = "R", Website = "w", Email = email,
                Address = "a", mobileno = "700", TaskCatId = 5, Password = "pw", CapacityIds = 0 })["data"];
            JToken Images() => Tasks(new { Function = "GetVendorImg", VendorId = vendor })["data"];
            // A part name is file, order and existing image id, separated by "|". Id 0 adds a new
            // image, so y.png (order 1) sorts before x.png (order 2).
            Post($"StoreVendorImg?VendorId={vendor}&DeleteImgIds=", ("DCIM/x.png|2|0", One), ("y.png|1|0", Two));
            var images = Images().OrderBy(i => (int)i["ImageOrder"]).ToArray();
            Assert.Equal(new[] { "y.png", "x.png" }, images.Select(i => (string)i["ImageName"]));
            int x = (int)images[1]["VendorImageId"], y = (int)images[0]["VendorImageId"];
            // z.png carries x's id, so it replaces x in place at order 1, and DeleteImgIds removes
            // y.
            Post($"StoreVendorImg?VendorId={vendor}&DeleteImgIds={y}", ($"z.png|1|{x}", One));
            var left = Images().Single();
            // The one row left keeps x's id but now holds z.png.
            Assert.Equal((x, "z.png", 1), ((int)left["VendorImageId"], (string)left["ImageName"], (int)left["ImageOrder"]));
            Assert.Null(Get($"Vendor/{vendor}/y.png"));
        }

        [Fact]
        public void StoreLSDImageGivesTheEntryItsPicture()
        {
            var (userId, weddingId) = LoginTests.NewWedding();
            JObject Story(object r) => App.Post("UserMasterWCF/UserMasterWCF/LoveStoryWCF.svc/LoveStorys", r);
            int entry = (int)Story(new { Function = "StoreLoveStory", EventId = weddingId, Title = "We met", Text = "At a party", UserId = userId, LSMId = 0 })["data"];
            // Text after "|" in the part name is not part of the file name; the picture is saved
            // as met.png and recorded on the entry.
            Post($"StoreLSDImage?EventId={weddingId}&UserId={userId}&LSMID={entry}", ("DCIM/met.png|x", One));
            Assert.Equal(One, Get($"LoveStory/{weddingId}/met.png"));
            var row = Story(new { Function = "GetLSMDataById", LSMId = entry, UserId = userId, EventId = weddingId })["data"].Single();
            Assert.Equal("met.png", (string)row["ImageName"]);
        }
    }
}
