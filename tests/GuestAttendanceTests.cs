/*
 * Integration tests for a guest service covering invitations, attendance answers, RSVPs,
 * companions and menu or drink choices, checked through the lists and push messages that follow. G
 * merges a Function field with per-call arguments through Req and posts them, and D reads the
 * reply's data. Wedding builds each test's starting point: a wedding, its first occasion and two
 * guests imported with unique surnames, emails and numbers. Token stores a push token for a user
 * so App.LastMessage can read what was sent to that user.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WeddingTests
{
    public class GuestAttendanceTests
    {
        /// <summary>
        /// Req turns both objects into one JSON body, so each call only passes its own fields next
        /// to Function.
        /// </summary>
        static JObject G(string function, object args) => App.Post("GuestMgntWCF/Service.svc/Guests", Req(new { Function = function }, args));
        static JToken D(string function, object args) => G(function, args)["data"];
        /// <summary>
        /// Keeps the server's row order; callers that do not rely on it sort first.
        /// </summary>
        static int[] Users(JToken rows) => rows.Select(r => (int)r["UserId"]).ToArray();
        static JObject Req(object a, object b)
        {
            // Used both for Function plus arguments and, inside tests, for shared filters plus
            // per-call extras.
            var o = JObject.FromObject(a);
            o.Merge(JObject.FromObject(b));
            return o;
        }

        /// <summary>A host's wedding, its occasion and two guests, Amy and Ben, imported as the host's companions.</summary>
        static (int Host, int W, int Occ, int A, int B, int N) Wedding()
        {
            var (host, w) = LoginTests.NewWedding();
            // The occasion is the first row of the host's occasion list, read with [0] rather than
            // Single.
            int occ = (int)D("GetGuestOccassionDetails", new { UserId = host, AccountId = w })[0]["OccId"];
            // n makes surnames, emails and phone numbers unique, so a later search by surname, or
            // a mail lookup by address, finds only this test's guests.
            int n = App.Unique();
            // The ids come back in GuestData order, so ids[0] is Amy and ids[1] is Ben. Ben is
            // given an empty email.
            var ids = D("ImportHostComp", new { UserId = host, AccountId = w, EventIds = occ.ToString(), GuestData = new[] {
                new { FirstName = "Amy", LastName = "A" + n, Email = "amy" + n + "@example.com", ContactNo = "5" + n },
                new { FirstName = "Ben", LastName = "B" + n, Email = "", ContactNo = "6" + n } } });
            return (host, w, occ, (int)ids[0], (int)ids[1], n);
        }

        static string Token(int userId)
        {
            // A fresh token per call means App.LastMessage can only return messages sent after
            // this registration.
            string token = "tok" + App.Unique();
            App.Post("UserMasterWCF/UserMasterWCF/Login.svc/Login", new { Function = "StoreUserToken", UserId = userId, UserToken = token });
            return token;
        }

        static JToken Attend(int userId, int occ, int status) => D("UpdateGuestStatusUserId", new { UserId = userId, OccId = occ, GuestStatus = status });

        [Fact]
        public void AttendanceIsKeptPerInvitationAndTheHostIsPushed()
        {
            var (host, w, occ, a, b, n) = Wedding();
            string token = Token(host);
            // Status 1 is returned as data, and the host's token receives an "is attending" push
            // naming the occasion.
            Assert.Equal(1, (int)Attend(a, occ, 1));
            Assert.Contains("is attending Ceremony", (string)App.LastMessage(token)["body"]);
            var invitation = D("GetGuestOccassion", new { UserId = b, AccountId = w }).Single();
            // Ben's status is set through his invitation row's OccTableId rather than his user id.
            // It then reads back as 2 by user and occasion.
            D("UpdateGuestStatus", new { OccTableId = (int)invitation["OccTableId"], OccId = occ, GuestStatus = 2 });
            Assert.Equal(2, (int)D("GetGuestOccDetails", new { UserId = b, OccId = occ, AccountId = w }).Single()["GuestStatus"]);
            Assert.Equal(1, (int)D("GetGuestAllOccDetails", new { UserId = a, AccountId = w }).Single()["GuestStatus"]);
            // The host is not an invitee of the occasion, so Invited reads 0.
            Assert.Equal(0, (int)D("GetGuestOccassionDetails", new { UserId = host, AccountId = w }).Single()["Invited"]);

            // Turning notification type 1 off shows up as Status 0 in the first setting, while the
            // next setting still reads 1.
            D("StoreUserNotification", new { UserId = host, NotiTypeId = 1, Status = 0, EventId = w });
            var settings = D("GetUserNotificationJson", new { UserId = host, EventId = w });
            Assert.Equal(new[] { 0, 1 }, settings.Take(2).Select(s => (int)s["Status"]));
            Attend(a, occ, 3);
            Assert.Null(App.LastMessage("Amy A" + n + " may attend"));
        }

        [Fact]
        public void StatusListsLeaveOutWhatTheirFiltersExclude()
        {
            var (host, w, occ, a, b, n) = Wedding();
            // Only Amy answers, with status 1. By the checks below, FAttend 1 selects those
            // attending and FAttend 4 those who have not answered, Ben here.
            Attend(a, occ, 1);
            JToken List(string function, object extra) => D(function, Req(new { AccountId = w, OccId = occ.ToString() }, extra));
            Assert.Equal(new[] { a }, Users(List("GetOccWiseGuestStatus", new { FAttend = 1 })));
            Assert.Equal(new[] { b }, Users(List("GetOccWiseGuestStatus", new { FAttend = 4 })));
            Assert.Equal(2, List("GetOccWiseGuestStatusGroup", new { FAttend = 0, Group = 0 }).Count());
            // Ben's surname is unique through n, so the search must return him alone.
            Assert.Equal(new[] { b }, Users(List("GetOccWiseGuestStatusGroupSearch", new { FAttend = 0, SearchString = "B" + n })));
            // With Amy's user id given, only Ben is returned.
            Assert.Equal(new[] { b }, Users(List("GetOccWiseGuestStatusRSVP", new { FAttend = 0, UserId = a, RSVPSchId = 0, Flag = 0 })));
            var groups = List("GetOccWiseGuestStatusGroupCount", new { FAttend = 0, UserId = host, Flag = 1 });
            // Among the group counts, the row named "No group" must count one guest.
            Assert.Equal(1, (int)groups.Single(g => (string)g["GroupName"] == "No group")["GuestCount"]);
        }

        [Fact]
        public void RsvpAsksTheChosenGuestsByPushAndRemindersSkipThoseWhoAnswered()
        {
            var (host, w, occ, a, b, _) = Wedding();
            string token = Token(a);
            // The RSVP goes to Amy only, by guest id. The reply gives the number of guests asked
            // and the new schedule id.
            var sent = D("SendRSVP", new { AccountId = w, EventIds = occ.ToString(), GuestIds = a.ToString(), Group = "", UserId = host });
            Assert.Equal(1, (int)sent["GuestCount"]);
            Assert.Contains("coming to Ceremony", (string)App.LastMessage(token)["body"]);
            int schedule = (int)sent["RSVPSchId"];
            var rows = D("GetOccWiseGuestStatusGroupRSVP", new { AccountId = w, OccId = occ.ToString(), FAttend = 0, Group = 0, RSVPSchId = schedule, Flag = 0 });
            // In the schedule's list Amy is marked Selected and Ben is not.
            Assert.Equal(new[] { 1, 0 }, new[] { a, b }.Select(u => (int)rows.Single(r => (int)r["UserId"] == u)["Selected"]));
            Attend(a, occ, 2);
            // After Amy answers with status 2, the Flag 1 reminder list for the same schedule
            // leaves her out and holds only Ben.
            var remind = D("GetOccGuestStatusRSVP", new { AccountId = w, OccIds = occ.ToString(), FAttend = 0, RSVPSchId = schedule, UserId = host, Flag = 1 });
            Assert.Equal(new[] { b }, Users(remind));
        }

        [Fact]
        public void InvitationMailsTheWeddingsTemplateToTheChosenGuests()
        {
            var (host, w, occ, a, b, n) = Wedding();
            // Storing the template returns its id, which is used to read the subject back. The
            // subject includes w so it is distinct per wedding.
            int id = (int)D("StoreMailTemplate", new { AccountId = w, ESubject = "Join us " + w, EBody = "Dinner and dancing" });
            Assert.Equal("Join us " + w, (string)D("GetMailTemplateDetails", new { AccountId = w, ETempId = id }).Single()["ESubject"]);
            // Ben is deleted before sending, so of the two ids passed, only Amy is counted and
            // mailed.
            G("DeleteGuestDetails", new { GuestId = b, OccId = occ, EventId = w, RoleId = 1, UserId = host });
            Assert.Equal(1, (int)D("SendGuestInvitation", new { GuestIds = a + "," + b, EventIds = occ.ToString(), UserId = host, AccountId = w }));
            string mail = App.LastMail("amy" + n + "@example.com");
            Assert.Contains("Join us " + w, mail);
            Assert.Contains("Dinner and dancing", mail);
            // Besides the template's subject and body, the mail lists the chosen occasion as "-
            // Ceremony".
            Assert.Contains("- Ceremony", mail);
            var rows = D("GetOccWiseGuestStatus", new { AccountId = w, OccId = occ.ToString(), FAttend = 0 });
            Assert.Equal(new[] { 1, 0 }, new[] { a, b }.Select(u => (int)rows.Single(r => (int)r["UserId"] == u)["InvitationStatus"]));
        }

        [Fact]
        public void CompanionsAreCountedPerOccasion()
        {
            var (host, w, occ, a, b, n) = Wedding();
            // Amy is changed to guest type 3 on the occasion. The host's companion list at the end
            // of this test then holds only Ben.
            D("UpdateOccDetails", new { GuestId = a, ParentId = 0, OccIds = occ.ToString(), UserId = host, EventId = w, GuestType = 3, RoleId = 3, FStatus = 0, Group = 0 });
            // Adds a companion under Amy as guest type 4. OccIds chooses the occasions, and an
            // empty string adds the companion to none.
            JToken Add(string name, string occIds) => D("AddCompanion", new { AccountId = w, UserId = a, ParentId = a, GuestTypeId = 4, RoleId = 3,
                FirstName = name, LastName = "Ray", OccIds = occIds, AdultStatus = 1, ContactNo = "", Email = "", DialingCode = "", Group = 0, FStatus = 0, Menu = 0, DrinkId = 0 });
            int cal = (int)Add("Cal", occ.ToString()), dee = (int)Add("Dee", "");
            Assert.Equal(2, D("GetGuestCompanions", new { GuestId = a, AccountId = w }).Count());
            Assert.Equal(new[] { cal }, Users(D("GetGuestCompanionsOccWise", new { GuestId = a, AccountId = w, OccId = occ })));
            // CompCount 3 is stored alongside the one named companion on the occasion. Both
            // figures are expected in the per-occasion list with the name "Cal Ray".
            D("UpdateGuestCompCountOccWise", new { GuestId = a, OccId = occ, CompCount = 3, UserId = a, EventId = w, RoleId = 3 });
            var count = D("GetGuestOccWiseCompList", new { GuestId = a, EventId = w, UserId = a }).Single();
            Assert.Equal((3, 1, "Cal Ray"), ((int)count["CompCount"], (int)count["CompanionCount"], (string)count["CompanionNames"]));
            Assert.Equal(1, (int)D("GetGuestAllOccDetails", new { UserId = a, AccountId = w }).Single()["CompanionCount"]);

            // Dee, first added to no occasion, is now put on the occasion under Amy as parent.
            D("UpdateOccDetails", new { GuestId = dee, ParentId = a, OccIds = occ.ToString(), UserId = a, EventId = w, GuestType = 4, RoleId = 3, FStatus = 0, Group = 0 });
            Assert.Equal(3, D("GetGuestOccAllDetails", new { UserId = a, AccountId = w, OccId = occ }).Count());
            Assert.Equal(1, (int)D("GetCompOccDetails", new { ParentId = a, EventId = w, GuestId = dee, GuestType = 4 }).Single()["Selected"]);
            Assert.Equal(2, D("GetGuestAllCompDetails", new { GuestId = a, EventId = w }).Count());
            // The companion tab flag is 1 for Amy, who has companions, and 0 for her companion
            // Cal.
            Assert.Equal(1, (int)D("GetCompanionTabFlag", new { GuestId = a, EventId = w, UserId = a })[0]["CompanionTabFlag"]);
            Assert.Equal(0, (int)D("GetCompanionTabFlag", new { GuestId = cal, EventId = w, UserId = a })[0]["CompanionTabFlag"]);
            Assert.Equal(w, (int)D("GetCompanionDetails", new { GuestId = cal, GuestTypeId = 4, UserId = a }).Single()["WeddingInfoId"]);
            Assert.Equal(occ, (int)D("GetGuestDrinkMenuOccListForComp", new { GuestId = a, EventId = w }).Single()["OccId"]);
            // Adding a companion with Ben's existing contact number is refused with "0".
            Assert.Equal("0", (string)G("AddCompanion", new { AccountId = w, UserId = a, ParentId = a, FirstName = "Ben", OccIds = "", ContactNo = "6" + n })["success"]);
            Assert.Equal(new[] { b }, Users(D("GetGuestCompanions", new { GuestId = host, AccountId = w })));
        }

        [Fact]
        public void HostsKeepTheirOwnCompanionsAndGuestsImportTheirs()
        {
            var (host, w, occ, a, b, _) = Wedding();
            // GuestId 0 creates a host companion. Passing an existing id updates that companion,
            // which is how Eve becomes Eva below.
            JToken Keep(string name, int id) => D("AddHostComp", new { UserId = host, GuestTypeId = 4, FirstName = name, LastName = "Oak", ContactNo = "",
                Email = "", RoleId = 3, AdultStatus = 1, DialingCode = "", FStatus = 0, GuestId = id, GuestType = 4 });
            int eve = (int)Keep("Eve", 0);
            Keep("Eva", eve);
            var own = D("GetHostCompDetails", new { GuestId = host });
            // Both sides are sorted because Users keeps the server's order. The host's own
            // companions sit beside the two imported guests.
            Assert.Equal(new[] { a, b, eve }.OrderBy(i => i), Users(own).OrderBy(i => i));
            Assert.Equal("Eva", (string)own.Single(c => (int)c["UserId"] == eve)["FirstName"]);
            var fay = D("ImportCompContactUser", new { UserId = a, AccountId = w, EventIds = occ.ToString(),
                GuestData = new[] { new { FirstName = "Fay", LastName = "Elm", ContactNo = "4" + App.Unique() } } });
            // The ids returned by the import must equal Amy's companion list, while Amy herself
            // gets no host companions.
            Assert.Equal(Users(D("GetGuestCompanions", new { GuestId = a, AccountId = w })), fay.Select(i => (int)i));
            Assert.Empty(D("GetHostCompDetails", new { GuestId = a }));
        }

        [Fact]
        public void LockedMenuChoicesAreRefused()
        {
            var (host, w, occ, a, _, _) = Wedding();
            // Before the lock, a menu choice is accepted. After LockMenuDrink, both menu and drink
            // choices are refused with "0".
            Assert.Equal("1", (string)G("StoreGuestOccMenuDrink", new { GuestId = a, OccId = occ, Menu = 0 })["success"]);
            Assert.Equal(0, (int)D("CheckLockFlag", new { OccId = occ }).Single()["MenuLock"]);
            D("LockMenuDrink", new { OccId = occ, UserId = host });
            Assert.Equal(1, (int)D("CheckLockFlag", new { OccId = occ }).Single()["MenuLock"]);
            Assert.Equal("0", (string)G("StoreGuestOccMenuDrink", new { GuestId = a, OccId = occ, Menu = 0 })["success"]);
            Assert.Equal("0", (string)G("StoreGuestOccDrink", new { GuestId = a, OccId = occ, DrinkId = 0 })["success"]);
            var check = D("CheckLockMenuDrink", new { EventId = w, OccId = occ, UserId = host }).Single();
            // The check for the locked occasion reports lock 1 and the occasion's two guests.
            Assert.Equal((1, 2), ((int)check["MenuLock"], (int)check["GuestCount"]));
        }

        [Fact]
        public void InvalidMenuIsShownAsSuchAndCountsAsNotChosen()
        {
            var (host, w, occ, a, b, _) = Wedding();
            // Each request sets both MenuName and DrinkName so one anonymous shape serves
            // StoreOccMenuNew and StoreOccDrinkNew. This creates two menus and one drink on the
            // occasion.
            foreach (var (kind, name) in new[] { ("Menu", "Fish"), ("Menu", "Veg"), ("Drink", "Wine") })
                App.Post("wcfEvent.svc/Events", new { Function = "StoreOcc" + kind + "New", OccId = occ, UserId = host, MenuName = name, DrinkName = name });
            var menus = D("GetGuestOccMenuDrink", new { GuestId = a, OccId = occ });
            int fish = (int)menus.Single(m => (string)m["MenuName"] == "Fish")["OccMenuId"], veg = (int)menus.Single(m => (string)m["MenuName"] == "Veg")["OccMenuId"];
            int wine = (int)D("GetGuestOccDrink", new { GuestId = a, OccId = occ }).Single()["OccDrinkId"];
            D("StoreGuestOccMenuDrink", new { GuestId = a, OccId = occ, Menu = fish });
            // The host stores Ben's menu and drink together; the reply is 2.
            Assert.Equal(2, (int)D("StoreUserMenuDrinkOccDetails", new { UserId = host, GuestId = b, AccountId = w, Menu = veg, DrinkId = wine, EventIds = occ.ToString() }));
            var counts = D("GetOccMenuDrinkUserCount", new { OccId = occ, AccountId = w })["Menu"];
            // The counts include a row for OccMenuId 0, the no-choice entry. Fish and Veg have one
            // user each and no-choice has none, though Amy still has no drink.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { fish, veg, 0 }.Select(m => (int)counts.Single(c => (int)c["OccMenuId"] == m)["UserCount"]));
            // Only Amy is listed as remaining; unlike Ben, she has a menu but no drink stored.
            Assert.Equal(new[] { a }, Users(D("GetRemaingGuest", new { UserId = host, EventId = w, OccId = occ })));
            Assert.Equal("Fish", (string)D("GetGuestMenuDrinkJson", new { GuestId = a, AccountId = w, UserId = a, RoleId = 3 }).Single()["MenuName"]);
            Assert.Equal(2, D("GetGuestMenuDrinkForMyPrefJson", new { GuestId = a, AccountId = w, UserId = a, RoleId = 3 })["Menu"].Count());

            // The menu is marked invalid through the events service. The guest service then shows
            // Amy's choice with MenuStatus 0.
            App.Post("wcfEvent.svc/Events", new { Function = "OccMenuStatusInValid", OccId = occ, Menu = fish });
            Assert.Equal(0, (int)D("GetUserMenuDrinkOccDetails", new { UserId = a, AccountId = w }).Single()["MenuStatus"]);
            // Ben's wine is still valid, so the drink check returns 0. Amy's fish was just
            // invalidated, so the menu check returns 1.
            Assert.Equal(0, (int)D("GuestDrinkInvalid", new { GuestId = b, OccId = occ, DrinkId = wine }));
            Assert.Equal(1, (int)D("GuestMenuInvalid", new { GuestId = a, OccId = occ, Menu = fish }));
            // Afterwards none of Amy's menus shows as Selected, so the invalid choice counts as
            // not chosen.
            Assert.DoesNotContain(D("GetGuestOccMenuDrink", new { GuestId = a, OccId = occ }), m => (int)m["Selected"] == 1);
        }
    }
}
