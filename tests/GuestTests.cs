/*
 * Drives the guest-management service end to end through one POST route, where a Function field
 * picks the job. Each test first calls Wedding, which signs up a new user, onboards an event and
 * stores both ids in the static fields W and H. Call then stamps those ids and default filter
 * values into every request, so Wedding must run before any other helper. Guest and Group create
 * rows and return their new ids. Assertions compare list jobs by id order or by comma-joined
 * column values. Sharing W and H works because xUnit runs one class's tests one at a time.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;


namespace WeddingTests
{
    public class GuestTests
    {
        /// <summary>
        /// W is set from the EventEntryPoint result and is sent as both AccountId and EventId. H is
        /// set to the signed-up user's id and is sent as UserId.
        /// </summary>
        static int W, H;

        /// <summary>Calls a job for wedding W and user H, with the list filters at "none" unless given.</summary>
        static JObject Call(string function, object fields = null)
        {
            // The base request holds the defaults: OccId 0, empty GuestIds, SearchString and
            // Email, and "0" for every filter. A job that ignores a field is unaffected by its
            // default.
            var full = JObject.FromObject(new { Function = function, AccountId = W, EventId = W, UserId = H, OccId = 0, GuestIds = "", SearchString = "",
                FAttend = "0", MOrderBy = "0", Group = "0", ParentId = "0", Email = "" });
            // Merge overlays the caller's fields on the defaults, so a given field replaces its
            // default. For example, UserId = pat replaces H. A null fields argument merges an
            // empty object and keeps every default.
            full.Merge(JObject.FromObject(fields ?? new { }));
            return App.Post("GuestMgntWCF/Service.svc/Guests", full);
        }

        /// <summary>
        /// D keeps only the "data" token. Checks that need the "success" flag, such as refused
        /// duplicates, use Call instead.
        /// </summary>
        static JToken D(string function, object fields = null) => Call(function, fields)["data"];

        /// <summary>
        /// Ids keeps the row order the service returned, so equality asserts on Ids also check sort
        /// order.
        /// </summary>
        static int[] Ids(JToken rows) => rows.Select(r => (int)r["UserId"]).ToArray();

        /// <summary>
        /// Col joins one column with commas. Occasions named Ceremony and Reception give
        /// "Ceremony,Reception". A row lacking the key adds an empty entry.
        /// </summary>
        static string Col(JToken rows, string key) => string.Join(",", rows.Select(r => r[key]));

        /// <summary>
        /// Blocks on the task, and GetByteArrayAsync throws on a non-success status, so a missing
        /// file fails the test here.
        /// </summary>
        static byte[] Get(string path) => App.Http.GetByteArrayAsync(App.Url + path).Result;

        /// <summary>Onboards Ann Lee (H) and partner Bob to a wedding (W) with a ceremony and a reception; answers the occasion ids.</summary>
        static int[] Wedding()
        {
            // H must be set before the next call, because Call sends it as UserId.
            var user = LoginTests.NewUser();
            H = user.UserId;
            // EventIds "1,2" asks for two occasions, and the reply's data is the new event id. W
            // is set before the next line so that call carries the new event.
            W = (int)D("EventEntryPoint", new { UserName = "Ann", UserLastName = "Lee", UserPhone = user.Mobile, UserType = "1", PartnerName = "Bob",
                PartnerPhone = "6" + App.Unique(), PartnerType = "2", EventType = "1", EventSubType = "1", BudgetAmount = "15000", CurrencyCode = "GBP", EventIds = "1,2" });
            // The occasion ids come back in the service's order, which the first test pins as
            // ceremony then reception.
            return D("GetUserWithAllOccassion").Select(o => (int)o["OccId"]).ToArray();
        }

        /// <summary>
        /// occIds is an object so callers can pass one int id, a comma-joined list or "" for no
        /// occasion; ToString turns each into the EventIds string. A positive parent sends
        /// GuestTypeId "4" with that ParentId, otherwise "3".
        /// </summary>
        static int Guest(string name, object occIds, int parent = 0, int group = 0) =>
            (int)D("StoreGuestData", new { FirstName = name, LastName = "Guest", ContactNo = "5" + App.Unique(), Group = group, RoleId = "3",
                EventIds = occIds.ToString(), GuestTypeId = parent > 0 ? "4" : "3", ParentId = parent });

        /// <summary>
        /// EventGroupId "0" creates a group and answers its id. The groups test shows a non-zero id
        /// renames that group instead.
        /// </summary>
        static int Group(string name) => (int)D("AddEditGuestGroupMaster", new { EventGroupId = "0", GroupName = name });

        [Fact]
        public void OnboardingMakesTheWeddingAndProfileIsKept()
        {
            Wedding();
            var info = D("GetUserEventDetails")[0];
            // One tuple compares five fields at once. The wedding name joins the user's and
            // partner's first names, and EventSubType "1" reads back as "Christian".
            Assert.Equal(("Ann & Bob", 15000.0, "GBP", "Christian", 1), ((string)info["WeddingName"], (double)info["WeddingBudget"],
                (string)info["CurrencyCode"], (string)info["EventSubTypeName"], (int)info["RoleId"]));
            Assert.Equal(1, (int)D("GetUserEventId")[0]["RoleId"]);
            var occasions = D("GetUserWithAllOccassion");
            Assert.Equal("Ceremony,Reception", Col(occasions, "EventName"));
            // The first occasion's stored image must be byte-equal to the default ceremony picture
            // served by the site.
            Assert.Equal(Get("DefaultOccImages/ceremony.png"), Get("Eventimage/" + occasions[0]["ImageName"]));
            // The partner is the one member with RoleId 2, and the user signed up with UserType
            // "1" reads back with role 1, "Host".
            Assert.Equal("Bob", (string)D("GetEventAllUser").Single(m => (int)m["RoleId"] == 2)["FirstName"]);
            Assert.Equal("Ann", (string)D("GetUserCreatedName")[0]["FirstName"]);
            Assert.Equal("Host", (string)D("GetUserDetails")[0]["RoleName"]);
            // The key is lower-case mobileno, and the e-mail includes H so it differs per user.
            D("UpdateUserDetails", new { FirstName = "Anna", LastName = "Lee", Email = "anna" + H + "@example.com",
                mobileno = "700", DialingCode = "+1", AdultStatus = "1" });
            var user = D("GetUserDetailsById")[0];
            Assert.Equal(("Anna", "700", "+1"), ((string)user["FirstName"], (string)user["MobileNo"], (string)user["DialingCode"]));
        }

        [Fact]
        public void GuestIsAddedEditedAndReadBack()
        {
            var occs = Wedding();
            // MasterJson must list the occasions in the same order Wedding returned them.
            Assert.Equal(string.Join(",", occs), Col(D("MasterJson")["Occasions"], "OccId"));
            int family = Group("Family"), guest = Guest("Cara", occs[0]);
            // A guest stored with one occasion reads back with OccIds equal to that single id.
            Assert.Equal(occs[0] + "", (string)D("GetGuestDetailsByIdJson", new { GUserId = guest })[0]["OccIds"]);
            // EventIds here is only the second occasion, so the invitation moves off the first.
            // The next checks expect exactly one invite row.
            D("UpdateGuestDetails", new { GUserId = guest, FirstName = "Carla", ContactNo = "555", Group = family, InvitationStatus = "1", GuestStatus = "1",
                CompCount = "2", EventIds = occs[1] + "", AdultStatus = "1" });
            var invite = D("GetEvGuestDetailsByIdJson", new { GUserId = guest }).Single();
            Assert.Equal((occs[1], 1, 2), ((int)invite["OccId"], (int)invite["GuestStatus"], (int)invite["CompCount"]));
            // No ContactNo is sent, so the "555" set above must survive. Both occasions are sent,
            // so OccIds splits into two.
            var edited = D("UpdateEventGuest", new { GUserId = guest, FirstName = "Carly", AdultStatus = "1", Group = family, GuestStatus = "3",
                EventIds = string.Join(",", occs), DialingCode = "+33" })[0];
            Assert.Equal(("Carly", "Family", "+33", "555", 2), ((string)edited["FirstName"], (string)edited["GroupName"], (string)edited["DialingCode"],
                (string)edited["MobileNo"], ((string)edited["OccIds"]).Split(',').Length));
            // No Group is given, but Call's default Group "0" is sent, so the guest drops out of
            // Family and EventGroupId reads back 0.
            var details = D("UpdateEventGuestDetails", new { GUserId = guest, FirstName = "Cat", AdultStatus = "0", ContactNo = "556" })[0];
            Assert.Equal(("Cat", 0, "556", 0), ((string)details["FirstName"], (int)details["AdultStatus"], (string)details["MobileNo"], (int)details["EventGroupId"]));
            // The flag job answers 1, and GetUserBasicDetails then shows FavFlag 1 and that the
            // host can edit this guest.
            Assert.Equal(1, (int)D("UpdateFavGstFlag", new { GuestId = guest, FStatus = "1" }));
            var basic = D("GetUserBasicDetails", new { GuestId = guest })[0];
            Assert.Equal((1, 1), ((int)basic["FavFlag"], (int)basic["CanEdit"]));
        }

        [Fact]
        public void GuestsComeFromTheShortFormContactsAndAnImage()
        {
            var occs = Wedding();
            // The same form object is posted twice below, so the second store repeats the contact
            // number and must be refused with success "0".
            var form = new { GuestTypeId = "3", FirstName = "Dan", ContactNo = "4" + App.Unique(), RoleId = "3", FStatus = "1" };
            int dan = (int)D("StoreGuestDetails", form);
            Assert.Equal("0", (string)Call("StoreGuestDetails", form)["success"]);
            // Both contacts are imported onto the second occasion only.
            var import = new { EventIds = occs[1] + "", Flag = 0, GuestData = new[] { new { FirstName = "Eve", ContactNo = "3" + App.Unique() },
                new { FirstName = "Finn", ContactNo = "3" + App.Unique() } } };
            // The first import counts two new guests. Sending the same contacts again adds none
            // and answers 0.
            Assert.Equal(2, (int)D("ImportContactUser", import));
            Assert.Equal(0, (int)D("ImportContactUser", import));
            Assert.Equal("Dan,Eve,Finn", Col(D("GetGuestListJson"), "FirstName"));
            // Dan was stored without any occasion, yet he is listed on the second occasion with
            // the imported guests. The next line shows he is invited on the first as well.
            Assert.Equal("Dan,Eve,Finn", Col(D("GetOccWiseUser", new { OccId = occs[1] }), "FirstName"));
            Assert.Equal(new[] { dan }, D("GetAllUser", new { OccId = occs[0] }).Where(u => (int)u["Invited"] == 1).Select(u => (int)u["UserId"]));
            var count = D("GetAllUserCount", new { OccId = occs[1] })[0];
            // Total 5 counts the host, the partner and the three guests. Invited and Pending are 3
            // (Dan, Eve, Finn) and nobody is attending yet.
            Assert.Equal((5, 3, 3, 0), ((int)count["Total"], (int)count["Invited"], (int)count["Pending"], (int)count["Attending"]));
            byte[] image = { 1, 2, 3, 250 };
            string name = dan + "_guest.png";
            // ImagePart "1/1" sends the whole image as one part. The file is saved as the guest
            // id, an underscore and ImageName, which the next lines read back.
            D("StoreGuestImage", new { GuestId = dan, ImageName = "guest.png", IdString = "g" + dan, ImagePart = "1/1", BaseImage = Convert.ToBase64String(image) });
            Assert.Equal(image, Get("GuestImage/" + name));
            Assert.Equal(name, (string)D("GetGuestDetailsByIdJson", new { GUserId = dan })[0]["ImageName"]);
        }

        [Fact]
        public void DeletedGuestIsGoneFromEveryList()
        {
            var occs = Wedding();
            string both = string.Join(",", occs);
            // Gia is a companion of Gus, and Hal stands apart. All three are on both occasions.
            int gone = Guest("Gus", both), companion = Guest("Gia", both, gone), stays = Guest("Hal", both);
            // Deleting Hal while naming Gus as parent does not match, so the service refuses with
            // success "0" and nothing is removed.
            Assert.Equal("0", (string)Call("DeleteGuestDetails", new { GuestId = stays, ParentId = gone, OccId = "0", RoleId = "3", UserId = gone })["success"]);
            // GuestIds is a JSON array string. Deleting Gus answers 2 because his companion goes
            // with him.
            Assert.Equal(2, (int)D("DeleteBulkGuest", new { GuestIds = "[" + gone + "]" }));
            // Every listing job gets the same fields. The job name is the assertion message, so a
            // failure names the list that still shows a deleted guest.
            foreach (string job in new[] { "GetGuestListJson", "GetGuestOccListJson", "GetEventAllUser", "GetOccWiseUser", "GetAllUser", "GetGuestOccListFilter",
                "GetEventUserSearch", "GetGuestListForManually" })
            {
                int[] ids = Ids(D(job, new { OccId = occs[0], SearchString = "Guest" }));
                Assert.True(ids.Contains(stays) && !ids.Contains(gone) && !ids.Contains(companion), job);
            }
            // With RoleId "1" and one OccId, Hal is taken off the first occasion only.
            D("DeleteGuestDetails", new { GuestId = stays, OccId = occs[0], RoleId = "1" });
            Assert.Empty(D("GetOccWiseUser", new { OccId = occs[0] }));
            // Hal must still be the only user listed on the second occasion.
            Assert.Equal(new[] { stays }, Ids(D("GetOccWiseUser", new { OccId = occs[1] })));
        }

        [Fact]
        public void FiltersLeaveOutWhatTheyShould()
        {
            var occs = Wedding();
            int family = Group("Family");
            int amy = Guest("Amy", occs[0], group: family), ben = Guest("Ben", string.Join(",", occs)), cal = Guest("Cal", occs[1]);
            // Only Ben is marked with GuestStatus "1", which the attendance filters below depend
            // on.
            D("UpdateEventGuest", new { GUserId = ben, FirstName = "Ben", GuestStatus = "1", AdultStatus = "1", EventIds = string.Join(",", occs) });
            // MOrderBy "2" must list Ben before Amy. Cal is absent because he is not on the first
            // occasion.
            Assert.Equal(new[] { ben, amy }, Ids(D("GetGuestOccListFilter", new { MOrderBy = "2", OccId = occs[0] })));
            // FAttend "1" keeps only Ben, the guest with GuestStatus "1". FAttend "4" on the next
            // line keeps the other two.
            Assert.Equal(new[] { ben }, Ids(D("GetGuestOccListJsonWithFilter", new { FAttend = "1" })));
            Assert.Equal(new[] { amy, cal }, Ids(D("GetGuestOccListJsonWithFilter", new { FAttend = "4" })));
            Assert.Equal(new[] { amy }, Ids(D("GetGuestOccListFilterGroup", new { Group = family })));
            // One count per group row in the service's order. For attendance "1" on the first
            // occasion this is one and zero.
            Assert.Equal("1,0", Col(D("GetEventOccGroupFilterCount", new { OccId = occs[0], FAttend = "1" }), "GuestCount"));
            Assert.Equal("2,1", Col(D("GetEventUserGroupRemCount", new { OccId = occs[1] }), "GuestCount"));
        }

        [Fact]
        public void SearchMatchesOnlyWhatItShould()
        {
            var occs = Wedding();
            int zed = Guest("Zed Quill", occs[0]), una = Guest("Una Quillon", occs[1]), bo = Guest("Bo Smith", occs[0]);
            // "quill" matches both names regardless of case, and Una is listed before Zed.
            Assert.Equal(new[] { una, zed }, Ids(D("GetGuestOccListJson", new { SearchString = "quill" })));
            // "Zed Q" spans the space inside the first name and matches only Zed.
            Assert.Equal(new[] { zed }, Ids(D("GetEventUserSearch", new { SearchString = "Zed Q" })));
            Assert.Equal(new[] { zed }, Ids(D("GetGuestOccListFilterSearch", new { OccId = occs[0], SearchString = "Quill" })));
            // GuestIds narrows the search to Bo and Zed, and "o" then matches only "Bo Smith".
            Assert.Equal(new[] { bo }, Ids(D("GetGuestOccListFilterSearch", new { SearchString = "o", GuestIds = bo + "," + zed })));
        }

        [Fact]
        public void GroupsAreAddedRenamedMovedAndDeleted()
        {
            Wedding();
            int friends = Group("Friends");
            // A second group with the same name is refused with success "0".
            Assert.Equal("0", (string)Call("AddEditGuestGroupMaster", new { EventGroupId = "0", GroupName = "Friends" })["success"]);
            D("AddEditGuestGroupMaster", new { EventGroupId = friends, GroupName = "Old friends" });
            // Occasion "" puts these guests on no occasion. Gia is Gus's companion.
            int gus = Guest("Gus", ""), gia = Guest("Gia", "", gus), hal = Guest("Hal", "");
            // Flag 1 for Gus, whose companion would move with him. GuestGroupMove then answers 2,
            // while GetGroupOnlyMove for Hal answers 1.
            Assert.Equal(1, (int)D("GetGuestMovePopUpFlag", new { GuestIds = gus + "" })[0]["Flag"]);
            Assert.Equal(2, (int)D("GuestGroupMove", new { GuestIds = gus + "", Group = friends }));
            Assert.Equal(1, (int)D("GetGroupOnlyMove", new { GuestIds = hal + "", Group = friends }));
            var group = D("GetGuestGroupDetails", new { GuestId = hal }).Single(g => (int)g["EventGroupId"] == friends);
            // The renamed group holds Gus, Gia and Hal, and Selected is 1 because Hal, the guest
            // asked about, is in it.
            Assert.Equal(("Old friends", 3, 1), ((string)group["GroupName"], (int)group["GuestCount"], (int)group["Selected"]));
            Assert.Equal(new[] { gia, gus, hal }, Ids(D("GetEventUserGroup", new { Group = friends })));
            D("DeleteGuestGroupMaster", new { EventGroupId = friends });
            // After the group is deleted, a single count row covers all five users.
            Assert.Equal("5", Col(D("GetEventUserCount"), "GuestCount"));
        }

        [Fact]
        public void GroupAccessLimitsWhatAMemberSeesAndPickListsSkipCompanions()
        {
            var occs = Wedding();
            int family = Group("Family"), work = Group("Work");
            int amy = Guest("Amy", occs[0], group: family), ben = Guest("Ben", occs[0], group: work), pat = Guest("Pat", "");
            // Pat gets role 2 with access only to Family on the first occasion.
            var access = D("StoreUserGroupAccess", new { GuestId = pat, GroupAccess = "[" + family + "]", OccId = occs[0], RoleId = "2" });
            // Access flags come per group and per occasion: Family 1 and Work 0, then the first
            // occasion 1 and the second 0.
            Assert.Equal((2, "1,0", "1,0"), ((int)access["RoleId"], Col(access["Groups"], "Access"), Col(access["Occasions"], "Access")));
            // Reading the access back must give JSON identical to what the store answered.
            Assert.Equal(access.ToString(), D("GetUserGroupAccess", new { UserId = pat }).ToString());
            Assert.Equal(family + "", Col(D("UserGroupAccess", new { UserId = pat }), "EventGroupId"));
            // Filtering as Pat shows only Family's Amy, while the host sees both Amy and Ben.
            Assert.Equal(new[] { amy }, Ids(D("GetGuestOccListFilter", new { UserId = pat })));
            Assert.Equal(new[] { amy, ben }, Ids(D("GetGuestOccListFilter")));
            Assert.Equal(family + "", Col(D("GetEventUserCount", new { UserId = pat }), "EventGroupId"));
            // Adds a companion to Amy in Family. The manual pick list still shows only Amy and
            // Ben.
            Guest("Gia", occs[0], amy, family);
            Assert.Equal(new[] { amy, ben }, Ids(D("GetGuestListForManually")));
            // Neither guest has a scheduled template or album access yet. The all-user album list
            // has six rows, each at zero.
            Assert.Equal("0,0", Col(D("GetGuestForTemplet", new { ETempId = "1", ScheduleType = "1" }), "Scheduled"));
            Assert.Equal("0,0", Col(D("GetEventUserGroupAlbum", new { Group = family, AlbumId = "1" }), "AlbumAccess"));
            Assert.Equal("0,0,0,0,0,0", Col(D("GetEventUserAlbum", new { AlbumId = "1" }), "AlbumAccess"));
            var counts = D("GetEventUserCountAlbum", new { AlbumId = "1" }).Single(g => (int)g["EventGroupId"] == family);
            // Family counts Amy and her companion (2), with no album access (0).
            Assert.Equal((2, 0), ((int)counts["GuestCount"], (int)counts["AccessCount"]));
            // No table names start with "Head", so the list comes back empty.
            Assert.Empty(D("GetTableLike", new { EventId = occs[0], TableLike = "Head" }));
        }
    }
}
