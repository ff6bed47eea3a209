/*
 * Runs the wedding app's seating and album jobs through its web services and checks what they
 * answer. Every event-service call goes through Call, which merges the ids object with the job's
 * values, sets Function last and posts the result. Data reads the answer's data part. Wedding,
 * Guest and Group make fresh rows with unique names through the login and guest services, so each
 * test starts from its own wedding. The tests build tables and chairs or albums and photos step by
 * step, and each later assertion depends on the state the earlier calls left.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WeddingTests
{
    public class TablesAlbumsTests
    {
        const string Events = "wcfEvent.svc/Events", Guests = "GuestMgntWCF/Service.svc/Guests";
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

        /// <summary>Calls the job with the keys of both objects (the ids the app sends along, and the job's own values).</summary>
        static JObject Call(string function, object ids, object values = null)
        {
            // Keys in values replace equal keys from ids. For example, UpdateAlbumUserAccess gets
            // a with UserId set to the host and values with UserId set to the guest, and the
            // guest's id is what gets posted.
            JObject request = JObject.FromObject(ids);
            request.Merge(JObject.FromObject(values ?? new { }));
            // Function is set after the merge, so a Function property in either object can't
            // change which job runs.
            request["Function"] = function;
            return App.Post(Events, request);
        }

        static JToken Data(string function, object ids, object values = null) => Call(function, ids, values)["data"];

        /// <summary>A new wedding's ids: its host, itself and the occasion StoreWeddingInfo made (listed by the event service's EventMasterJson).</summary>
        static Occasion Wedding()
        {
            var (host, wedding) = LoginTests.NewWedding();
            // Reads the occasion id from the first row, so the new wedding must already list at
            // least one occasion.
            return new Occasion(host, wedding, (int)Data("EventMasterJson", new { AccountId = wedding })[0]["OccId"]);
        }

        public record Occasion(int UserId, int AccountId, int OccId);

        /// <summary>A guest added by the guest service, which invites them to the wedding's occasions.</summary>
        internal static int Guest(int wedding, int host, int group, int fav = 0)
        {
            int n = App.Unique();
            // App.Unique makes the last name, contact number and mail differ for each guest. fav
            // goes out as FStatus, and the answer's data is read as the new guest's id.
            return (int)App.Post(Guests, new { Function = "StoreGuestDetails", AccountId = wedding, UserId = host, Group = group, GuestTypeId = 3,
                FirstName = "Gus", LastName = "G" + n, ContactNo = "6" + n, Email = "g" + n + "@example.com", RoleId = 3, CompCount = 0,
                AdultStatus = 1, DialingCode = "+44", FStatus = fav })["data"];
        }

        /// <summary>
        /// EventGroupId 0 with a unique group name, and the answer's data is read as the new
        /// group's id.
        /// </summary>
        static int Group(int wedding, int host) => (int)App.Post(Guests, new { Function = "AddEditGuestGroupMaster", EventGroupId = 0,
            GroupName = "Family" + App.Unique(), UserId = host, AccountId = wedding })["data"];

        static int[] NewTables(object w, int group, int type, int count, int head = 0) =>
            Data("StoreOccWiseTable", w, new { TableType = type, NoOfTable = count, Group = group, TableIds = "", Flag = head }).Select(t => (int)t).ToArray();

        static void Resize(int table, int chairs, string name = "") =>
            Call("UpdateTableNew", new { NTableId = table, TableType = 3, ChairsPerTable = chairs, TableName = name });

        static JArray Tables(object w, int group, int head = 0) => (JArray)Data("GetTableListByGroup", w, new { Group = group, Flag = head });

        /// <summary>
        /// Gives only the user ids of the group's guests with no chair, in the order the service
        /// lists them.
        /// </summary>
        static int[] Unseated(object w, int group) => Data("GetUnSeatedUserList", w, new { Group = group }).Select(u => (int)u["UserId"]).ToArray();

        [Fact]
        public void GroupTablesAreStoredChangedAndDeleted()
        {
            var w = Wedding();
            // Two tables of type 3 for group 7. The next asserts show such tables start with eight
            // chairs each.
            int[] ids = NewTables(w, 7, 3, 2);
            var tables = Tables(w, 7);
            Assert.Equal(ids, tables.Select(t => (int)t["OccTableId"]));
            Assert.All(tables, t => Assert.Equal(8, (int)t["NoOfChair"]));
            Resize(ids[0], 4, "Roses");
            var details = Data("GetTableDetailsById", w, new { NTableId = ids[0] });
            Assert.Equal("Roses", (string)details["Table"][0]["TableName"]);
            // Resizing to four chairs leaves chairs numbered 1 to 4, and all four count as free.
            Assert.Equal(new[] { 1, 2, 3, 4 }, details["Chairs"].Select(c => (int)c["ChairNo"]));
            Assert.Equal(4, (int)Data("GetTableCountDataById", w, new { NTableId = ids[0] })[0]["FreeChairs"]);

            // Group 0 with Flag 1 makes a head table, which the service names "Head table".
            int head = NewTables(w, 0, 4, 1, 1)[0];
            Assert.Equal("Head table", (string)Tables(w, 0, 1).Single()["TableName"]);
            foreach (int table in new[] { ids[1], head })
                Call("DeleteOccHeadTable", w, new { NTableId = table });
            // The list still holds both group tables. The assertion shows this call took away only
            // the head table.
            Assert.Equal(ids, Data("GetOccTableList", w).Select(t => (int)t["OccTableId"]));

            // TableIds keeps ids[0], DeletedTables removes ids[1] and one new type-2 table is
            // added. That leaves two tables, and the new one has twelve chairs.
            Call("UpdateOccAndGroupWiseTable", w, new { TableType = 2, NoOfTable = 1, Group = 7, TableIds = "[" + ids[0] + "]", NTableId = 0,
                DeletedTables = ids[1].ToString() });
            tables = Tables(w, 7);
            Assert.Equal(2, tables.Count);
            Assert.Equal(ids[0], (int)tables[0]["OccTableId"]);
            Assert.Equal(12, (int)tables[1]["NoOfChair"]);
        }

        [Fact]
        public void AChairHoldsOneGuestAndSeatedGuestsAreTold()
        {
            var w = Wedding();
            int group = Group(w.AccountId, w.UserId);
            // ann and bob belong to the new group. fav has group 0 and FStatus 1, so fav is listed
            // under group 0 and not with the others.
            int ann = Guest(w.AccountId, w.UserId, group), bob = Guest(w.AccountId, w.UserId, group), fav = Guest(w.AccountId, w.UserId, 0, 1);
            int table = NewTables(w, group, 3, 1)[0];
            Resize(table, 2);
            Assert.Equal(new[] { ann, bob }, Unseated(w, group));
            Assert.Equal(new[] { fav }, Unseated(w, 0));
            // Here the occasion and wedding ids go out as OccId and EventId, not as the w object.
            var chairs = Data("GetGroupTableDetailsById", new { NTableId = table, w.OccId, EventId = w.AccountId })["Chairs"].Select(c => (int)c["ChairId"]).ToArray();
            // Sends a one-element JSON list with a chair and a guest, and returns the answer's
            // success flag as a string.
            string Seat(int chair, int guest) => (string)Call("UpdateChairsDetails", w, new { ChairsIds = $"[{{\"ChairId\":{chair},\"UserId\":{guest}}}]" })["success"];
            Assert.Equal("1", Seat(chairs[0], ann));
            // "0" shows that a chair already holding ann refuses bob.
            Assert.Equal("0", Seat(chairs[0], bob));
            // Moves ann from chair 1 to chair 2, which frees chairs[0] for bob. This relies on
            // chairs[0] being chair 1.
            Call("ShiftTableChairDetails", w, new { GuestId = ann, OldChairNo = 1, NewChairNo = 2, NTableId = table });
            Assert.Equal("1", Seat(chairs[0], bob));
            // NTableId 0 with ann's UserId finds her table. Its chairs come back in chair order,
            // so bob in chair 1 comes first and ann is marked IsMe.
            var mine = Data("GetTableDetailsUser", w, new { NTableId = 0, UserId = ann })["Chairs"];
            Assert.Equal(new[] { bob, ann }, mine.Select(c => (int)c["UserId"]));
            Assert.Equal(1, (int)mine[1]["IsMe"]);
            Assert.Empty(Unseated(w, group));
            var row = Data("GetEventOccGroupList", w, new { Flag = 1 }).Single();
            // The one group row counts two guests, both seated, at one table. fav sits outside the
            // group and is not counted.
            Assert.Equal((2, 2, 1), ((int)row["GuestCount"], (int)row["SeatedCount"], (int)row["TableCount"]));

            string token = "seat-" + App.Unique();
            App.Post("UserMasterWCF/UserMasterWCF/Login.svc/Login", new { Function = "StoreUserToken", UserId = ann, UserToken = token });
            // The token is stored for ann, so the answer 1 and the last push to that token show
            // the notice reached her with her new chair number.
            Assert.Equal(1, (int)Data("SendTableNotification", w, new { Group = group.ToString() }));
            Assert.Contains("chair 2", (string)App.LastMessage(token)["body"]);

            Call("DeleteChairUser", w, new { ChairId = chairs[0], NTableId = table, GuestId = bob });
            Assert.Equal(new[] { bob }, Unseated(w, group));
            // Takes a JSON list of chairs and empties each one. Emptying ann's chair leaves both
            // group guests without a seat.
            Call("DeleteChairUserAll", w, new { JsonList = $"[{{\"ChairId\":{chairs[1]}}}]" });
            Assert.Equal(2, Unseated(w, group).Length);
        }

        [Fact]
        public void AutoAssignSeatsTheGroupWithoutOverfillingATable()
        {
            var w = Wedding();
            int group = Group(w.AccountId, w.UserId);
            for (int i = 0; i < 5; i++)
                Guest(w.AccountId, w.UserId, group);
            // One table of two chairs for five guests.
            Resize(NewTables(w, group, 3, 1)[0], 2);
            object Auto(int role) => new { w.OccId, EventId = w.AccountId, EventGroupId = group, w.UserId, NoOfChair = 2, TableType = 1, RoleId = role };
            // RoleId 3 is refused with "0". RoleId 1 seats all five guests and answers that count.
            Assert.Equal("0", (string)Call("AutoAssign", Auto(3))["success"]);
            Assert.Equal(5, (int)Data("AutoAssign", Auto(1)));
            // No table goes over two chairs. The existing table is filled, and two more are made:
            // five guests at two per table gives 2, 2 and 1 seated.
            Assert.Equal(new[] { (2, 2), (2, 2), (1, 2) }, Tables(w, group).Select(t => ((int)t["Seated"], (int)t["NoOfChair"])));
            Assert.Empty(Unseated(w, group));
        }

        static int NewAlbum(int wedding, int host) => (int)Data("StorePhotoAlbum", new { AlbumName = "Party", OccId = 0, AccountId = wedding, UserId = host });

        /// <summary>Uploads a photo in two parts; answers its id.</summary>
        static int Upload(int album, int user)
        {
            string id = "p" + App.Unique();
            // Both parts share the same IdString and image name. ImagePart "n/2" tells the job
            // which part this is out of two.
            object Part(int n, string image) => new { AlbumId = album, ImageName = id + ".png", IdString = id, ImagePart = n + "/2", BaseImage = image, UserId = user };
            // The image text is split after its eighth character. Only the second, final part
            // answers with the new photo's id.
            Assert.Equal("Part 1/2 received", (string)Data("StoreAlbumPhotos", Part(1, Png.Substring(0, 8))));
            return (int)Data("StoreAlbumPhotos", Part(2, Png.Substring(8)));
        }

        /// <summary>
        /// Lists the ids of the albums the given user can see in the wedding.
        /// </summary>
        static int[] Seen(int wedding, int user) => Data("GetPhotoAlbumDetails", new { AccountId = wedding, UserId = user }).Select(a => (int)a["AlbumId"]).ToArray();

        [Fact]
        public void AnAlbumKeepsPhotosLikesCommentsAndViewsUntilDeleted()
        {
            var (host, wedding) = LoginTests.NewWedding();
            int album = NewAlbum(wedding, host);
            var a = new { AlbumId = album, AccountId = wedding, EventId = wedding, UserId = host };
            // Renames the album to "Dance" without touching its images.
            Call("StorePhotoAlbumWithOutImg", a, new { AlbumName = "Dance", OccId = 0 });
            Call("StoreAlbumCoverImage", a, new { ImageName = "cover.png", IdString = "c" + album, ImagePart = "1/1", BaseImage = Png });
            int photo = Upload(album, host);
            var det = Data("GetAlbumDetByAlbumId", a)[0];
            // The stored cover name is the album id, an underscore, and the uploaded image name.
            Assert.Equal(("Dance", album + "_cover.png", 1), ((string)det["AlbumName"], (string)det["CoverImage"], (int)det["PhotoCount"]));

            // Adds the photo id and paging of 1 page with 10 rows to the album ids.
            var p = new { AlbumId = album, AccountId = wedding, EventId = wedding, UserId = host, AlbumPhotoId = photo, PageNo = 1, Limit = 10 };
            Assert.Equal(1, (int)Data("StoreAlbumLikeComment", p, new { cLike = 1 }));
            Assert.Equal(host, (int)Data("GetPhotoLikes", p).Single()["UserId"]);
            int comment = (int)Data("StoreAlbumComment", p, new { cComment = "Lovely" });
            Assert.Equal("Lovely", (string)Data("GetPhotoComment", p).Single()["Comment"]);
            var counts = Data("GetAlbumUserLikeCommentCount", a)[0];
            Assert.Equal((1, 1), ((int)counts["LikeCount"], (int)counts["CommentCount"]));
            // Deleting the only comment leaves the photo's comment list empty.
            Call("DeleteComment", a, new { CommentId = comment });
            Assert.Empty(Data("GetPhotoComment", p));

            var page = Data("GetAlbumPhotosWithLimit", p).Single();
            Assert.Equal((photo, 1, 1), ((int)page["AlbumPhotoId"], (int)page["Liked"], (int)page["LikeCount"]));
            // Exactly one view has been counted for the host by this point.
            Assert.Equal(1, (int)Data("GetAlbumUserView", a).Single()["ViewCount"]);
            // The log is sorted before comparing, so the test does not depend on the order the
            // service returns.
            Assert.Equal(new[] { "Like", "View" }, Data("GetAlbumUserViewActivityLog", a).Select(x => (string)x["Activity"]).OrderBy(x => x));

            // RoleId 1 deletes the photo. Deleting the album afterwards hides it even from the
            // host who made it.
            Call("DeleteAlbumImage", p, new { RoleId = 1 });
            Assert.Empty(Data("GetAlbumPhotos", a));
            Call("DeleteAlbumWeb", a, new { OccId = 0 });
            Assert.Empty(Seen(wedding, host));
        }

        [Fact]
        public void AGuestSeesOnlySharedAlbumsAndTheirPhotosWaitForApproval()
        {
            var (host, wedding) = LoginTests.NewWedding();
            int group = Group(wedding, host);
            int guest = Guest(wedding, host, group), other = Guest(wedding, host, group);
            int shared = NewAlbum(wedding, host), hidden = NewAlbum(wedding, host);
            var a = new { AlbumId = shared, AccountId = wedding, EventId = wedding, UserId = host, SearchString = "" };
            // A guest sees no album until access is granted, while the host sees both albums.
            Assert.Empty(Seen(wedding, guest));
            Call("StoreAlbumAccess", a, new { GuestIds = $"[{guest}]" });
            Assert.Equal(new[] { shared }, Seen(wedding, guest));
            Assert.Empty(Seen(wedding, other));
            Assert.Equal(2, Seen(wedding, host).Length);
            var access = Data("GetAlbumUserAccess", a);
            // Looks up each guest's row by UserId, so the order of the access list doesn't matter.
            Assert.Equal(new[] { 1, 0 }, new[] { guest, other }.Select(g => (int)access.Single(u => (int)u["UserId"] == g)["HasAccess"]));
            var count = Data("GetAlbumUserAccessCount", a)[0];
            Assert.Equal((1, 2), ((int)count["AccessCount"], (int)count["GuestCount"]));
            Assert.Equal(guest, (int)Data("GetAlbumAllUserAccess", a).Single()["UserId"]);

            // Merge replaces the host's UserId with the guest's. Comments are off, so the guest's
            // comment below is refused with "0".
            Call("UpdateAlbumUserAccess", a, new { UserId = guest, PhotoLike = 1, PhotoComment = 0, PhotoUpload = 1 });
            int photo = Upload(shared, guest);
            Assert.Equal("0", (string)Call("StoreAlbumComment", a, new { UserId = guest, cComment = "Hi", AlbumPhotoId = photo })["success"]);
            // Status 0 lists photos still waiting for approval.
            JToken Waiting() => Data("GetPhotoPublishAppData", a, new { Status = 0, Flag = 1, AlbumId = 0 });
            // A guest's upload stays out of the album's photos until it is approved.
            Assert.Empty(Data("GetAlbumPhotos", a));
            Assert.Equal(photo, (int)Waiting().Single()["AlbumPhotoId"]);
            Assert.Equal(photo, (int)Data("GetGuestPhotoPublAppData", a, new { Status = 0, UserId = guest }).Single()["AlbumPhotoId"]);
            object Approve(int role) => new { JsonList = $"[{{\"AlbumPhotoId\":{photo}}}]", RoleId = role };
            // RoleId 3 can't approve. RoleId 1 moves the photo out of the waiting list and into
            // the album.
            Assert.Equal("0", (string)Call("UpdatePhotoPubApprStatus", a, Approve(3))["success"]);
            Call("UpdatePhotoPubApprStatus", a, Approve(1));
            Assert.Empty(Waiting());
            Assert.Equal(photo, (int)Data("GetAlbumPhotos", a).Single()["AlbumPhotoId"]);
            int second = Upload(shared, guest);
            // JsonList here is a bare id, not a JSON array. Removing the second upload leaves only
            // the approved photo.
            Call("DeletePhotoPubApprStatus", a, new { JsonList = second.ToString(), RoleId = 1 });
            Assert.Empty(Waiting());
            Assert.Single(Data("GetAlbumPhotos", a));

            // The hidden album's ids carry no EventId.
            var h = new { AlbumId = hidden, AccountId = wedding, UserId = host, SearchString = "" };
            // Group and GuestIds are sent as plain strings. Only other gains access, so other is
            // the only group row with HasAccess 1.
            Call("StoreAlbumAccessGroup", h, new { Group = group.ToString(), GuestIds = other.ToString() });
            var inGroup = Data("GetAlbumUserAccessGroup", h, new { Group = group });
            Assert.Equal(new[] { other }, inGroup.Where(u => (int)u["HasAccess"] == 1).Select(u => (int)u["UserId"]));
            // Gives every guest access to the hidden album.
            Call("StoreAlbumAccessAll", h);
            Assert.Contains(hidden, Seen(wedding, guest));
            // With empty GuestIds, this call withdraws the hidden album from every guest. The
            // guest is left with only the shared album, and other sees none.
            Call("StorePhotoAlbumWithOutImgP2", h, new { OccIds = "", CallFlag = 0, GuestIds = "" });
            Assert.Equal(new[] { shared }, Seen(wedding, guest));
            Assert.Empty(Seen(wedding, other));
        }
    }
}
