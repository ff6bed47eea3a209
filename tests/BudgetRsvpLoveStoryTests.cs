/*
 * Drives the budget, RSVP and love-story services end to end through App.Post, as the phone app
 * would. Each test builds its own wedding with LoginTests.NewWedding, so tests share no data and
 * can run in any order. Budget tests check the server's totals and percentages after each change.
 * RSVP tests also find outgoing push messages in the gateway outbox by a unique token embedded in
 * their text.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WeddingTests
{
    public class BudgetRsvpLoveStoryTests
    {
        /// <summary>Calls a job of the service for the wedding (named by key) with the request's other values.</summary>
        static JObject Call(string service, string key, string job, int wedding, object request)
        {
            // A null request becomes an empty object. An anonymous object's property names become
            // the JSON keys that Varification matches to its properties.
            var json = JObject.FromObject(request ?? new { });
            // Function and the wedding id are written last, so they override any same-named value
            // passed in the request.
            json["Function"] = job;
            json[key] = wedding;
            return App.Post(service, json);
        }

        static JObject Budget(string job, int wedding, object r = null) => Call("WeddingMgntWCF/wcfBudget.svc/Budgets", "AccountId", job, wedding, r);
        static JObject Rsvp(string job, int wedding, object r = null) => Call("WeddingMgntWCF/wcfRSVP.svc/RSVPS", "AccountId", job, wedding, r);
        /// <summary>
        /// Budget and RSVP calls identify the wedding by AccountId, but love-story calls identify
        /// it by EventId.
        /// </summary>
        static JObject Story(string job, int wedding, object r = null) => Call("UserMasterWCF/UserMasterWCF/LoveStoryWCF.svc/LoveStorys", "EventId", job, wedding, r);
        /// <summary>
        /// Reads each named value as a double, so int and decimal columns can be compared in a
        /// single double[] assertion.
        /// </summary>
        static double[] Get(JToken t, params string[] keys) => keys.Select(k => (double)t[k]).ToArray();

        /// <summary>
        /// Creates a budget line and returns its id from "data". BudgetAmount is set 500 above the
        /// actual amount and UnpaidAmount equals it; for example, actual 4000 gives BudgetAmount
        /// 4500. The default itemId 1 is the category that later asserts name "Venue".
        /// </summary>
        static int Line(int user, int wedding, string name, double actual, int itemId = 1) =>
            (int)Budget("StoreBudget", wedding, new { BudgetName = name, ItemId = itemId, BudgetAmount = actual + 500, ActualAmount = actual,
                UnpaidAmount = actual, UserId = user, Note = "n", PaymentReminderDate = "2027-01-10" })["data"];

        /// <summary>
        /// Records a payment against a budget line, with Flag 0 for a new one. The status decides
        /// whether the payment counts as paid: status 1 is counted, and status 0 is left out of
        /// PaidAmount.
        /// </summary>
        static int Pay(int user, int wedding, int line, double amount, int status) =>
            (int)Budget("StoreBudgetPayment", wedding, new { BudgetItemId = line, BAmount = amount, BDateOfPayment = "2026-12-01",
                BPayMethod = 1, UserId = user, PaymentName = "Deposit", PaymentStatus = status, Flag = 0 })["data"];

        /// <summary>
        /// Returns the wedding's totals in a fixed order: actual, paid, unpaid, balance, paid
        /// percent and spent percent.
        /// </summary>
        static double[] Totals(int wedding) => Get(Budget("GetBudgetTotalDetails", wedding)["data"][0],
            "ActualAmount", "PaidAmount", "UnpaidAmount", "BalanceAmount", "PaidPercent", "SpentPercent");

        [Fact]
        public void TotalsAndPercentagesFollowEachPayment()
        {
            var (user, wedding) = LoginTests.NewWedding();
            Budget("UpdateWeddingBudget", wedding, new { BAmount = 10000, CurrencyCode = "GBP", UserId = user, Flag = 0 });
            Assert.Equal("GBP", (string)Budget("GetBudgetTotalDetails", wedding)["data"][0]["CurrencyCode"]);
            int hall = Line(user, wedding, "Hall", 4000);
            // With a budget of 10000 and one 4000 line: nothing is paid, so Unpaid is 4000.
            // Balance is 10000 − 4000 = 6000. SpentPercent is 4000 / 10000 = 40.
            Assert.Equal(new[] { 4000.0, 0, 4000, 6000, 0, 40 }, Totals(wedding));
            int deposit = Pay(user, wedding, hall, 1000, 1);
            // A paid deposit of 1000 makes Unpaid 3000 and PaidPercent 1000 / 4000 = 25. Balance
            // stays 6000, so the balance is budget minus actual, not budget minus paid.
            Assert.Equal(new[] { 4000.0, 1000, 3000, 6000, 25, 40 }, Totals(wedding));
            int due = Pay(user, wedding, hall, 500, 0);
            // The status-0 payment of 500 leaves PaidAmount at 1000.
            Assert.Equal(1000.0, Totals(wedding)[1]);
            // Flag 1 edits the existing payment. Switching PaymentStatus to 1 makes its 500 count
            // as paid.
            Budget("UpdateBudgetPayment", wedding, new { BPaymentId = due, BudgetItemId = hall, BAmount = 500, BDateOfPayment = "2026-12-20",
                BPayMethod = 2, PaymentName = "Second", PaymentStatus = 1, UserId = user, Flag = 1 });
            // Paid is now 1000 + 500 = 1500, so PaidPercent is 1500 / 4000 = 37.5 and Unpaid is
            // 2500.
            Assert.Equal(new[] { 4000.0, 1500, 2500, 6000, 37.5, 40 }, Totals(wedding));
            var venue = Budget("GetBudgetPersenDetails", wedding)["data"].Single();
            Assert.Equal("Venue", (string)venue["ItemName"]);
            // The per-category breakdown repeats the wedding-wide figures, because Venue holds the
            // only line: 40% of the budget and 37.5% paid.
            Assert.Equal(new[] { 40, 37.5 }, Get(venue, "Percent", "PaidPercent"));
            Budget("DeleteBudgetPayment", wedding, new { BPaymentId = deposit });
            // Deleting the deposit leaves only the 500 second payment as paid.
            Assert.Equal(500.0, Totals(wedding)[1]);
            Assert.Equal("Second", (string)Budget("GetBudgetPayment", wedding, new { BudgetItemId = hall })["data"].Single()["PaymentName"]);
            // The line's own UnpaidAmount is 4000 − 500 = 3500.
            Assert.Equal(3500.0, (double)Budget("GetBudgetDataById", wedding, new { BudgetId = hall })["data"][0]["UnpaidAmount"]);
        }

        [Fact]
        public void DeletedLineTakesItsPaymentsOutOfTheTotals()
        {
            var (user, wedding) = LoginTests.NewWedding();
            int flowers = Line(user, wedding, "Flowers", 1000, 4), band = Line(user, wedding, "Band", 2000, 6);
            Pay(user, wedding, flowers, 1000, 1);
            // Actual is 1000 + 2000 = 3000, and only the flowers payment of 1000 is paid.
            Assert.Equal(new[] { 3000.0, 1000 }, Totals(wedding).Take(2));
            // BudgetIds is a comma-separated list. Here it also carries a 0 id, and only the
            // flowers line is expected to go.
            Budget("DeleteBudget", wedding, new { BudgetIds = flowers + ",0", UserId = user });
            Assert.Equal(new[] { 2000.0, 0 }, Totals(wedding).Take(2));
            // The band line, in category 6 ("Music"), is the only one left, with no payments.
            Assert.Equal(band, (int)Budget("GetBudgetData", wedding)["data"].Single()["BudgetId"]);
            Assert.Empty(Budget("GetBudgetAllData", wedding)["data"].Single()["Payments"]);
            Assert.Equal("Music", (string)Budget("GetBudgetPersenDetails", wedding)["data"].Single()["ItemName"]);
        }

        [Fact]
        public void OwnCategoryHoldsLinesWithTheirDetails()
        {
            var (user, wedding) = LoginTests.NewWedding();
            // Adds a category owned by this wedding with its own colour. The check at 619 shows
            // that another wedding's category list does not contain it.
            int item = (int)Budget("AddBudgetMaster", wedding, new { BudgetName = "Fireworks", UserId = user, ColorName = "#123456" })["data"];
            var categories = Budget("GetBudgetMaster", wedding)["data"];
            Assert.Equal("#123456", (string)categories.Single(c => (int)c["ItemId"] == item)["ColorName"]);
            Assert.DoesNotContain(Budget("GetBudgetMaster", LoginTests.NewWedding().WeddingId)["data"], c => (int)c["ItemId"] == item);
            int line = Line(user, wedding, "Rockets", 300, item);
            // Passing BudgetId to UpdateBudgetMaster edits the budget line itself, changing its
            // name and its BudgetAmount to 900.
            Budget("UpdateBudgetMaster", wedding, new { BudgetId = line, BudgetName = "Big rockets", ItemId = item, BudgetAmount = 900, UserId = user, Note = "x", PaymentReminderDate = "2027-02-01" });
            Pay(user, wedding, line, 100, 1);
            Assert.Equal(900.0, (double)Budget("GetBudgetItemData", wedding, new { ItemId = item })["data"].Single()["BudgetAmount"]);
            var details = Budget("GetBudgetDetails", wedding, new { BudgetId = line })["data"].Single();
            Assert.Equal("Big rockets", (string)details["BudgetName"]);
            Assert.Equal(100.0, (double)details["Payments"].Single()["BAmount"]);
            var category = Budget("GetBudgetItemDetails", wedding, new { BudgetId = line })["data"].Single();
            // The category holds one line. Its ActualAmount is still 300, because the update
            // changed only BudgetAmount, and 100 of it is paid.
            Assert.Equal(new[] { 1.0, 300, 100 }, Get(category, "ItemCount", "ActualAmount", "PaidAmount"));
            var full = Budget("GetBudgetFullDetails", wedding)["data"];
            Assert.Equal("Big rockets", (string)full.Single(c => (int)c["ItemId"] == item)["Items"].Single()["BudgetName"]);
            // The full listing includes categories that have no lines, such as Venue, with an
            // empty Items array.
            Assert.Empty(full.Single(c => (string)c["ItemName"] == "Venue")["Items"]);
        }

        /// <summary>
        /// An OccId of 0 lists all of the wedding's occasions. A given id narrows the list to that
        /// occasion, and an unknown id gives an empty list.
        /// </summary>
        static JToken Occasions(int wedding, int occ = 0) => Rsvp("GetRSVPTemplateColumn", wedding, new { OccId = occ })["data"];

        [Fact]
        public void TemplatesKeepTheNewestThreeOfAKindAndColumnsNameTheOccasions()
        {
            var (user, wedding) = LoginTests.NewWedding();
            // Stores four invitation templates (Flag 0). Only the newest three come back, newest
            // first.
            for (int i = 1; i <= 4; i++)
                Rsvp("StoreRSVPEventTemp", wedding, new { cComment = "Invite " + i, UserId = user, Flag = 0 });
            // Flag 1 stores a reminder template, which is kept and listed apart from the
            // invitations.
            int reminder = (int)Rsvp("StoreRSVPEventTemp", wedding, new { cComment = "Remind", UserId = user, Flag = 1 })["data"];
            var invites = Rsvp("GetRSVPEventTemp", wedding, new { Flag = 0 })["data"];
            Assert.Equal(new[] { "Invite 4", "Invite 3", "Invite 2" }, invites.Select(t => (string)t["RSVPTemplate"]));
            Rsvp("UpdateRSVPEventTemp", wedding, new { ETempId = reminder, cComment = "Please answer" });
            Assert.Equal("Please answer", (string)Rsvp("GetRSVPEventTemp", wedding, new { Flag = 1 })["data"].Single()["RSVPTemplate"]);
            var occ = Occasions(wedding).Single();
            // The wedding that NewWedding makes has one occasion, named "Ceremony", under the
            // wedding name "Ann and Bob".
            Assert.Equal(new[] { "Ann and Bob", "Ceremony" }, new[] { (string)occ["WeddingName"], (string)occ["EventName"] });
            Assert.Single(Occasions(wedding, (int)occ["OccId"]));
            Assert.Empty(Occasions(wedding, (int)occ["OccId"] + 100000));
        }

        /// <summary>
        /// Builds the CurrentJson value: a template text plus one occasion and its guest ids.
        /// Because CurrentJson is a string property, Varification receives the nested object as
        /// compact JSON text.
        /// </summary>
        static object Asking(string text, int occ, params int[] guests) => new { RSVPTemplate = text, Occasions = new[] { new { OccId = occ, GuestIds = guests } } };

        /// <summary>
        /// Stores a device token for the guest first, so the RSVP push has somewhere to go.
        /// RSVPSchId 0 with Flag 0 creates a new schedule. The method then checks that the outbox
        /// message carrying the text was addressed to that token; LastMessage polls for up to about
        /// 5 seconds.
        /// </summary>
        static int Send(int host, int wedding, string text, int guest, string token)
        {
            App.Post("UserMasterWCF/UserMasterWCF/Login.svc/Login", new { Function = "StoreUserToken", UserId = guest, UserToken = token });
            int occ = (int)Occasions(wedding)[0]["OccId"];
            int sch = (int)Rsvp("RSVPEntryPoint", wedding, new { CurrentJson = Asking(text, occ, guest), UserId = host, RSVPSchId = 0, Flag = 0 })["data"];
            Assert.Equal(token, (string)App.LastMessage(text)["to"]);
            return sch;
        }

        /// <summary>
        /// Looks up one schedule as seen by a user, with filters on Flag and FAttend. The
        /// assertions below show FAttend 1 returning nothing and FAttend 4 returning the unanswered
        /// guest.
        /// </summary>
        static JToken ById(int wedding, int sch, int user, int flag = 1, int attend = 0) =>
            Rsvp("GetRSVPScheduLeById", wedding, new { Flag = flag, RSVPSchId = sch, UserId = user, FAttend = attend, RemFlag = 0 })["data"];

        [Fact]
        public void ScheduleStoresItsOccasionsAndGuestsAndPushesThem()
        {
            var (host, wedding) = LoginTests.NewWedding();
            // The text contains the unique token, so this run's message can be told apart from
            // others in the shared outbox.
            string token = "tok-" + App.Unique(), text = "Will you come? " + token;
            int sch = Send(host, wedding, text, host, token);
            var list = Rsvp("GetRSVPSchedule", wedding, new { Flag = 0 })["data"].Single();
            // The new schedule has status 1, one occasion and one guest.
            Assert.Equal(new[] { sch, 1.0, 1, 1 }, Get(list, "RSVPSchId", "ScheduleStatus", "OccCount", "GuestCount"));
            Assert.Equal(new[] { host, 0.0 }, Get(ById(wedding, sch, host).Single(), "UserId", "GuestStatus"));
            Assert.Empty(ById(wedding, sch, host, 1, 1));
            Assert.Single(ById(wedding, sch, host, 1, 4));
            Assert.Equal(text, (string)Rsvp("GetGuestTemplateDetails", wedding, new { UserId = host, RoleId = 1 })["data"].Single()["RSVPTemplate"]);
            int occ = (int)Occasions(wedding)[0]["OccId"];
            // Flag 1 marks the update as a reminder, which comes back as ReminderFlag 1.
            Rsvp("UpdateRSVPSchedule", wedding, new { UserId = host, ETempId = 0, cComment = "New text", RSVPSchId = sch,
                CurrentJson = Asking("New text", occ, host), Flag = 1 });
            var updated = ById(wedding, sch, host, 0).Single();
            Assert.Equal("New text", (string)updated["RSVPTemplate"]);
            Assert.Equal(1, (int)updated["ReminderFlag"]);
            // Sending the occasion with no guest ids clears the schedule's guests, so GuestCount
            // drops to 0.
            Rsvp("UpdateRSVPSchOccAndGuest", wedding, new { CurrentJson = Asking("New text", occ), UserId = host, RSVPSchId = sch });
            Assert.Equal(0, (int)Rsvp("GetRSVPSchedule", wedding, new { Flag = 0 })["data"].Single()["GuestCount"]);
            Assert.Equal(1, (int)Rsvp("UpdateRSVPSchduleStatus", wedding, new { RSVPSchId = sch })["data"]);
        }

        [Fact]
        public void GuestSeesOnlyTheRsvpThatAsksThemAndIsNotPushedOnceRsvpRequestsAreOff()
        {
            var (host, wedding) = LoginTests.NewWedding();
            // Creates two guests with unique names, phone numbers and e-mail addresses.
            int[] guests = Enumerable.Range(0, 2).Select(i =>
            {
                int n = App.Unique();
                var d = App.Post("GuestMgntWCF/Service.svc/Guests", new { Function = "StoreGuestDetails", AccountId = wedding, UserId = host, Group = 0,
                    GuestTypeId = 3, FirstName = "Guest", LastName = "G" + n, ContactNo = "6" + n, Email = "g" + n + "@example.com", RoleId = 3,
                    CompCount = 0, AdultStatus = 1, DialingCode = "+44", FStatus = 0 })["data"];
                // The service answers either with rows holding the UserId or with the id itself,
                // and both shapes are accepted.
                return d.Type == JTokenType.Array ? (int)d[0]["UserId"] : (int)d;
            }).ToArray();
            string token = "tok-" + App.Unique();
            int sch = Send(host, wedding, "Guest ask " + token, guests[0], token);
            JToken Seen(int guest) => Rsvp("GetGuestTemplateDetails", wedding, new { UserId = guest, RoleId = 3 })["data"];
            Assert.Equal(guests[0], (int)Seen(guests[0]).Single()["UserId"]);
            Assert.Empty(Seen(guests[1]));
            Assert.Empty(ById(wedding, sch, guests[1]));
            Assert.Single(ById(wedding, sch, host));
            // Notification type 2 with status 0 switches off RSVP requests for the second guest.
            App.Post("GuestMgntWCF/Service.svc/Guests", new { Function = "StoreUserNotification", UserId = guests[1], NotiTypeId = 2, Status = 0, EventId = wedding });
            string off = "tok-" + App.Unique();
            App.Post("UserMasterWCF/UserMasterWCF/Login.svc/Login", new { Function = "StoreUserToken", UserId = guests[1], UserToken = off });
            Rsvp("RSVPEntryPoint", wedding, new { CurrentJson = Asking("Ask " + off, (int)Occasions(wedding)[0]["OccId"], guests[1]), UserId = host, RSVPSchId = 0, Flag = 0 });
            // No message carrying the new token appears, so LastMessage uses all 50 polls of 100
            // ms each. This assertion therefore takes about 5 seconds.
            Assert.Null(App.LastMessage(off));
        }

        [Fact]
        public void LoveStoryKeepsItsOrderAndHidesUnpublishedEntriesFromGuests()
        {
            var (user, wedding) = LoginTests.NewWedding();
            // LSMId 0 creates a new entry. The returned ids are kept in creation order.
            int[] ids = new[] { "Met", "Engaged", "Moved in" }.Select(t =>
                (int)Story("StoreLoveStory", wedding, new { Title = t, Text = t + "!", UserId = user, LSMId = 0 })["data"]).ToArray();
            // Flag 0 lists every entry, while Flag 1 lists only published entries, which is what
            // guests see.
            string[] Titles(int flag) => Story("GetAllLSMData", wedding, new { UserId = user, Flag = flag })["data"].Select(e => (string)e["Title"]).ToArray();
            Assert.Equal(new[] { "Met", "Engaged", "Moved in" }, Titles(0));
            Assert.Empty(Titles(1));
            foreach (int id in new[] { ids[0], ids[2] })
                Story("UpdateLSMPublishStatus", wedding, new { LSMId = id, Status = 1, UserId = user });
            Assert.Equal(new[] { "Met", "Moved in" }, Titles(1));
            // Priorities 1 to 3 set the new order: Moved in, Met, Engaged.
            Story("UpdateLSMPriority", wedding, new { UserId = user, JsonList = new[] {
                new { LSMId = ids[2], Priority = 1 }, new { LSMId = ids[0], Priority = 2 }, new { LSMId = ids[1], Priority = 3 } } });
            Assert.Equal(new[] { "Moved in", "Met", "Engaged" }, Titles(0));
            // Passing an existing LSMId edits that entry in place. Its Text comes back under the
            // name Description.
            Story("StoreLoveStory", wedding, new { Title = "First met", Text = "At a party", UserId = user, LSMId = ids[0] });
            var entry = Story("GetLSMDataById", wedding, new { LSMId = ids[0], UserId = user })["data"].Single();
            Assert.Equal(new[] { "First met", "At a party" }, new[] { (string)entry["Title"], (string)entry["Description"] });
            Story("DeleteLoveStory", wedding, new { LSMId = ids[2], UserId = user });
            // After the delete, the remaining entries keep their priority order: First met (2),
            // then Engaged (3).
            Assert.Equal(new[] { "First met", "Engaged" }, Titles(0));
        }
    }
}
