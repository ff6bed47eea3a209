using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WeddingTests
{
    public class GuestAttendanceTests
    {
        static JObject G(object request) => App.Post("GuestMgntWCF/Service.svc/Guests", request);
        static JToken D(object request) => G(request)["data"];
        static int[] Users(JToken rows) => rows.Select(r => (int)r["UserId"]).ToArray();
        static JObject Req(object a, object b)
        {
            var o = JObject.FromObject(a);
            o.Merge(JObject.FromObject(b));
            return o;
        }

        /// <summary>A host's wedding, its occasion and two guests, Amy and Ben, imported as the host's companions.</summary>
        static (int Host, int W, int Occ, int A, int B, int N) Wedding()
        {
            var (host, w) = LoginTests.NewWedding();
            int occ = (int)D(new { Function = "GetGuestOccassionDetails", UserId = host, AccountId = w })[0]["OccId"];
            int n = App.Unique();
            var ids = D(new { Function = "ImportHostComp", UserId = host, AccountId = w, EventIds = occ.ToString(), GuestData = new[] {
                new { FirstName = "Amy", LastName = "A" + n, Email = "amy" + n + "@example.com", ContactNo = "5" + n },
                new { FirstName = "Ben", LastName = "B" + n, Email = "", ContactNo = "6" + n } } });
            return (host, w, occ, (int)ids[0], (int)ids[1], n);
        }

        static string Token(int userId)
        {
            string token = "tok" + App.Unique();
            App.Post("UserMasterWCF/UserMasterWCF/Login.svc/Login", new { Function = "StoreUserToken", UserId = userId, UserToken = token });
            return token;
        }

        static JToken Attend(int userId, int occ, int status) =>
            D(new { Function = "UpdateGuestStatusUserId", UserId = userId, OccId = occ, GuestStatus = status });

        [Fact]
        public void AttendanceIsKeptPerInvitationAndTheHostIsPushed()
        {
            var (host, w, occ, a, b, n) = Wedding();
            string token = Token(host);
            Assert.Equal(1, (int)Attend(a, occ, 1));
            Assert.Contains("is attending Ceremony", (string)App.LastMessage(token)["body"]);
            var invitation = D(new { Function = "GetGuestOccassion", UserId = b, AccountId = w }).Single();
            D(new { Function = "UpdateGuestStatus", OccTableId = (int)invitation["OccTableId"], OccId = occ, GuestStatus = 2 });
            Assert.Equal(2, (int)D(new { Function = "GetGuestOccDetails", UserId = b, OccId = occ, AccountId = w }).Single()["GuestStatus"]);
            Assert.Equal(1, (int)D(new { Function = "GetGuestAllOccDetails", UserId = a, AccountId = w }).Single()["GuestStatus"]);
            Assert.Equal(0, (int)D(new { Function = "GetGuestOccassionDetails", UserId = host, AccountId = w }).Single()["Invited"]);

            D(new { Function = "StoreUserNotification", UserId = host, NotiTypeId = 1, Status = 0, EventId = w });
            var settings = D(new { Function = "GetUserNotificationJson", UserId = host, EventId = w });
            Assert.Equal(new[] { 0, 1 }, settings.Take(2).Select(s => (int)s["Status"]));
            Attend(a, occ, 3);
            Assert.Null(App.LastMessage("Amy A" + n + " may attend"));
        }

        [Fact]
        public void StatusListsLeaveOutWhatTheirFiltersExclude()
        {
            var (host, w, occ, a, b, n) = Wedding();
            Attend(a, occ, 1);
            JToken List(string function, object extra) => D(Req(new { Function = function, AccountId = w, OccId = occ.ToString() }, extra));
            Assert.Equal(new[] { a }, Users(List("GetOccWiseGuestStatus", new { FAttend = 1 })));
            Assert.Equal(new[] { b }, Users(List("GetOccWiseGuestStatus", new { FAttend = 4 })));
            Assert.Equal(2, List("GetOccWiseGuestStatusGroup", new { FAttend = 0, Group = 0 }).Count());
            Assert.Equal(new[] { b }, Users(List("GetOccWiseGuestStatusGroupSearch", new { FAttend = 0, SearchString = "B" + n })));
            Assert.Equal(new[] { b }, Users(List("GetOccWiseGuestStatusRSVP", new { FAttend = 0, UserId = a })));
            var groups = List("GetOccWiseGuestStatusGroupCount", new { FAttend = 0, UserId = host, Flag = 1 });
            Assert.Equal(1, (int)groups.Single(g => (string)g["GroupName"] == "No group")["GuestCount"]);
        }

        [Fact]
        public void RsvpAsksTheChosenGuestsByPushAndRemindersSkipThoseWhoAnswered()
        {
            var (host, w, occ, a, b, _) = Wedding();
            string token = Token(a);
            var sent = D(new { Function = "SendRSVP", AccountId = w, EventIds = occ.ToString(), GuestIds = a.ToString(), Group = "", UserId = host });
            Assert.Equal(1, (int)sent["GuestCount"]);
            Assert.Contains("coming to Ceremony", (string)App.LastMessage(token)["body"]);
            int schedule = (int)sent["RSVPSchId"];
            var rows = D(new { Function = "GetOccWiseGuestStatusGroupRSVP", AccountId = w, OccId = occ.ToString(), FAttend = 0, Group = 0, RSVPSchId = schedule });
            Assert.Equal(new[] { 1, 0 }, new[] { a, b }.Select(u => (int)rows.Single(r => (int)r["UserId"] == u)["Selected"]));
            Attend(a, occ, 2);
            var remind = D(new { Function = "GetOccGuestStatusRSVP", AccountId = w, OccIds = occ.ToString(), FAttend = 0, RSVPSchId = schedule, UserId = host, Flag = 1 });
            Assert.Equal(new[] { b }, Users(remind));
        }

        [Fact]
        public void InvitationMailsTheWeddingsTemplateToTheChosenGuests()
        {
            var (host, w, occ, a, b, n) = Wedding();
            int id = (int)D(new { Function = "StoreMailTemplate", AccountId = w, ESubject = "Join us " + w, EBody = "Dinner and dancing" });
            Assert.Equal("Join us " + w, (string)D(new { Function = "GetMailTemplateDetails", AccountId = w, ETempId = id }).Single()["ESubject"]);
            Assert.Equal(1, (int)D(new { Function = "SendGuestInvitation", GuestIds = a + "," + b, EventIds = occ.ToString(), UserId = host, AccountId = w }));
            string mail = App.LastMail("amy" + n + "@example.com");
            Assert.Contains("Join us " + w, mail);
            Assert.Contains("Dinner and dancing", mail);
            Assert.Contains("- Ceremony", mail);
            var rows = D(new { Function = "GetOccWiseGuestStatus", AccountId = w, OccId = occ.ToString(), FAttend = 0 });
            Assert.Equal(new[] { 1, 0 }, new[] { a, b }.Select(u => (int)rows.Single(r => (int)r["UserId"] == u)["InvitationStatus"]));
        }

        [Fact]
        public void CompanionsAreCountedPerOccasion()
        {
            var (host, w, occ, a, _, _) = Wedding();
            D(new { Function = "UpdateOccDetails", GuestId = a, ParentId = 0, OccIds = occ.ToString(), UserId = host, EventId = w, GuestType = 3, RoleId = 3 });
            JToken Add(string name, string occIds) => D(new { Function = "AddCompanion", AccountId = w, UserId = a, ParentId = a, GuestTypeId = 4, RoleId = 3,
                FirstName = name, LastName = "Ray", OccIds = occIds, AdultStatus = 1 });
            int cal = (int)Add("Cal", occ.ToString()), dee = (int)Add("Dee", "");
            Assert.Equal(2, D(new { Function = "GetGuestCompanions", GuestId = a, AccountId = w }).Count());
            Assert.Equal(new[] { cal }, Users(D(new { Function = "GetGuestCompanionsOccWise", GuestId = a, AccountId = w, OccId = occ })));
            D(new { Function = "UpdateGuestCompCountOccWise", GuestId = a, OccId = occ, CompCount = 3, UserId = a, EventId = w, RoleId = 3 });
            var count = D(new { Function = "GetGuestOccWiseCompList", GuestId = a, EventId = w, UserId = a }).Single();
            Assert.Equal((3, 1, "Cal Ray"), ((int)count["CompCount"], (int)count["CompanionCount"], (string)count["CompanionNames"]));
            Assert.Equal(1, (int)D(new { Function = "GetGuestAllOccDetails", UserId = a, AccountId = w }).Single()["CompanionCount"]);

            D(new { Function = "UpdateOccDetails", GuestId = dee, ParentId = a, OccIds = occ.ToString(), UserId = a, EventId = w, GuestType = 4, RoleId = 3 });
            Assert.Equal(3, D(new { Function = "GetGuestOccAllDetails", UserId = a, AccountId = w, OccId = occ }).Count());
            Assert.Equal(1, (int)D(new { Function = "GetCompOccDetails", ParentId = a, EventId = w, GuestId = dee, GuestType = 4 }).Single()["Selected"]);
            Assert.Equal(2, D(new { Function = "GetGuestAllCompDetails", GuestId = a, EventId = w }).Count());
            Assert.Equal(1, (int)D(new { Function = "GetCompanionTabFlag", GuestId = a, EventId = w, UserId = a })[0]["CompanionTabFlag"]);
            Assert.Equal(0, (int)D(new { Function = "GetCompanionTabFlag", GuestId = cal, EventId = w, UserId = a })[0]["CompanionTabFlag"]);
            Assert.Equal(w, (int)D(new { Function = "GetCompanionDetails", GuestId = cal, GuestTypeId = 4, UserId = a }).Single()["WeddingInfoId"]);
            Assert.Equal(occ, (int)D(new { Function = "GetGuestDrinkMenuOccListForComp", GuestId = a, EventId = w }).Single()["OccId"]);
        }

        [Fact]
        public void HostsKeepTheirOwnCompanionsAndGuestsImportTheirs()
        {
            var (host, w, occ, a, b, _) = Wedding();
            int eve = (int)D(new { Function = "AddHostComp", UserId = host, GuestTypeId = 4, FirstName = "Eve", LastName = "Oak", RoleId = 3, GuestId = 0 });
            D(new { Function = "AddHostComp", UserId = host, GuestTypeId = 4, FirstName = "Eva", LastName = "Oak", RoleId = 3, GuestId = eve });
            var own = D(new { Function = "GetHostCompDetails", GuestId = host });
            Assert.Equal(new[] { a, b, eve }.OrderBy(i => i), Users(own).OrderBy(i => i));
            Assert.Equal("Eva", (string)own.Single(c => (int)c["UserId"] == eve)["FirstName"]);
            var fay = D(new { Function = "ImportCompContactUser", UserId = a, AccountId = w, EventIds = occ.ToString(),
                GuestData = new[] { new { FirstName = "Fay", LastName = "Elm", ContactNo = "4" + App.Unique() } } });
            Assert.Equal(Users(D(new { Function = "GetGuestCompanions", GuestId = a, AccountId = w })), fay.Select(i => (int)i));
            Assert.Empty(D(new { Function = "GetHostCompDetails", GuestId = a }));
        }

        [Fact]
        public void LockedMenuChoicesAreRefused()
        {
            var (host, w, occ, a, _, _) = Wedding();
            Assert.Equal("1", (string)G(new { Function = "StoreGuestOccMenuDrink", GuestId = a, OccId = occ, Menu = 0 })["success"]);
            Assert.Equal(0, (int)D(new { Function = "CheckLockFlag", OccId = occ }).Single()["MenuLock"]);
            D(new { Function = "LockMenuDrink", OccId = occ, UserId = host });
            Assert.Equal(1, (int)D(new { Function = "CheckLockFlag", OccId = occ }).Single()["MenuLock"]);
            Assert.Equal("0", (string)G(new { Function = "StoreGuestOccMenuDrink", GuestId = a, OccId = occ, Menu = 0 })["success"]);
            Assert.Equal("0", (string)G(new { Function = "StoreGuestOccDrink", GuestId = a, OccId = occ, DrinkId = 0 })["success"]);
            var check = D(new { Function = "CheckLockMenuDrink", EventId = w, OccId = occ, UserId = host }).Single();
            Assert.Equal((1, 2), ((int)check["MenuLock"], (int)check["GuestCount"]));
        }

        // Needs the event service's StoreOccMenuNew, StoreOccDrinkNew and DelOccMenuDrinkYes (another half of the work).
        [Fact]
        public void InvalidMenuIsShownAsSuchAndCountsAsNotChosen()
        {
            var (host, w, occ, a, b, _) = Wedding();
            foreach (var (kind, name) in new[] { ("Menu", "Fish"), ("Menu", "Veg"), ("Drink", "Wine") })
                App.Post("wcfEvent.svc/Events", new { Function = "StoreOcc" + kind + "New", OccId = occ, UserId = host, MenuName = name, DrinkName = name });
            var menus = D(new { Function = "GetGuestOccMenuDrink", GuestId = a, OccId = occ });
            int fish = (int)menus.Single(m => (string)m["MenuName"] == "Fish")["OccMenuId"], veg = (int)menus.Single(m => (string)m["MenuName"] == "Veg")["OccMenuId"];
            int wine = (int)D(new { Function = "GetGuestOccDrink", GuestId = a, OccId = occ }).Single()["OccDrinkId"];
            D(new { Function = "StoreGuestOccMenuDrink", GuestId = a, OccId = occ, Menu = fish });
            Assert.Equal(2, (int)D(new { Function = "StoreUserMenuDrinkOccDetails", GuestId = b, AccountId = w, Menu = veg, DrinkId = wine, EventIds = occ.ToString() }));
            var counts = D(new { Function = "GetOccMenuDrinkUserCount", OccId = occ, AccountId = w })["Menu"];
            Assert.Equal(new[] { 1, 1, 0 }, new[] { fish, veg, 0 }.Select(m => (int)counts.Single(c => (int)c["OccMenuId"] == m)["UserCount"]));
            Assert.Equal(new[] { a }, Users(D(new { Function = "GetRemaingGuest", UserId = host, EventId = w, OccId = occ })));
            Assert.Equal("Fish", (string)D(new { Function = "GetGuestMenuDrinkJson", GuestId = a, AccountId = w, UserId = a, RoleId = 3 }).Single()["MenuName"]);
            Assert.Equal(2, D(new { Function = "GetGuestMenuDrinkForMyPrefJson", GuestId = a, AccountId = w, UserId = a, RoleId = 3 })["Menu"].Count());

            App.Post("wcfEvent.svc/Events", new { Function = "DelOccMenuDrinkYes", OccId = occ, MenuIds = fish.ToString(), DrinkIds = "", AccountId = w });
            Assert.Equal(0, (int)D(new { Function = "GetUserMenuDrinkOccDetails", UserId = a, AccountId = w }).Single()["MenuStatus"]);
            Assert.Equal(0, (int)D(new { Function = "GuestDrinkInvalid", GuestId = b, OccId = occ, DrinkId = wine }));
            Assert.Equal(1, (int)D(new { Function = "GuestMenuInvalid", GuestId = a, OccId = occ, Menu = fish }));
            Assert.DoesNotContain(D(new { Function = "GetGuestOccMenuDrink", GuestId = a, OccId = occ }), m => (int)m["Selected"] == 1);
        }
    }
}
