/*
 * Integration tests that drive an events service by posting JSON requests whose Function field
 * names the server operation, then checking the reply's data or success field. The helpers stack
 * on each other: C posts to the events endpoint, D and S pick a field from the reply, and NewOcc,
 * Names, Occ, Of, Wed and Menus wrap requests the tests repeat. Most tests take a wedding from
 * LoginTests.NewWedding, create occasions in it, change them through the service and read lists
 * back to check the effect. Data lives on the server between calls, so later steps in a test
 * depend on the rows the earlier steps created.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WeddingTests
{
    public class EventTests
    {
        /// <summary>
        /// Two relative endpoint paths. Nearly every request here goes to Events; Guests is used
        /// only to add a guest in the menu-reporting test.
        /// </summary>
        const string Events = "wcfEvent.svc/Events", Guests = "GuestMgntWCF/Service.svc/Guests";

        /// <summary>
        /// Callers read the tuple as (user id, wedding id). The second item is what requests send
        /// as AccountId or EventId.
        /// </summary>
        static (int, int) Wedding() => LoginTests.NewWedding();

        /// <summary>
        /// The anonymous object r is posted as the request body, and the whole reply object is
        /// returned so callers can read either data or success.
        /// </summary>
        static JObject C(object r) => App.Post(Events, r);

        static JToken D(object r) => C(r)["data"];

        /// <summary>
        /// success comes back as a string; the tests compare it with "1" for accepted and "0" for
        /// refused.
        /// </summary>
        static string S(object r) => (string)C(r)["success"];

        /// <summary>
        /// The venue name is built from the wedding id so a test can expect exactly "Barn " + w
        /// back. Passing date: null stores an occasion without a date, which the dateless-occasion
        /// list picks up. The reply's data is the new occasion id.
        /// </summary>
        static int NewOcc(int w, int u, string name, int tables = 0, int chairs = 0, string date = "2027-06-13") =>
            (int)D(new { Function = "StoreEventDetails", VenueId = "0", VenueName = "Barn " + w, EventDate = date,
                EventName = name, UserId = u, TableType = "1", NoOfTable = tables, ChairsPerTable = chairs, AccountId = w });

        /// <summary>
        /// Row order is kept, and tests compare whole arrays, so the order in which the server
        /// returns rows is part of what is checked.
        /// </summary>
        static string[] Col(JToken rows, string column) => rows.Select(r => (string)r[column]).ToArray();

        /// <summary>
        /// Lists occasion names for a wedding. EventMasterJson is the default list, and UserId is 0
        /// unless a caller passes one.
        /// </summary>
        static string[] Names(int w, string function = "EventMasterJson", int u = 0) =>
            Col(D(new { Function = function, AccountId = w, UserId = u }), "EventName");

        /// <summary>
        /// Single throws unless exactly one row comes back, so this also asserts the id and wedding
        /// match one occasion.
        /// </summary>
        static JToken Occ(int occ, int w) => D(new { Function = "EventDetailsByIdJson", EventId = occ, AccountId = w }).Single();

        /// <summary>
        /// Of keys a request by occasion id, Wed keys it by wedding id, and Menus is the
        /// per-occasion menu list that later tests read ids and statuses from.
        /// </summary>
        static JToken Of(string function, int occ) => D(new { Function = function, OccId = occ });

        static JToken Wed(string function, int w) => D(new { Function = function, AccountId = w });

        static JToken Menus(int occ) => Of("GetOccMenuDataByOccId", occ);

        [Fact]
        public void ReferenceListsAnswerTheirRows()
        {
            // Each tuple gives a reference-list function, one of its columns and a value that must
            // be among the rows. These requests carry only Function, so the lists do not depend on
            // any wedding.
            foreach (var (f, column, value) in new[] { ("VenueMasterJson", "VenueName", "Rosewood Manor"), ("TableTypeJson", "TableTypeName", "Round"),
                ("GetEventTypeMaster", "EventTypeName", "Wedding"), ("GetMenuTypeJson", "MenuName", "Vegan"), ("GetDrinkTypeJson", "DrinkName", "Beer"),
                ("GetDressCodeJson", "DressCodeName", "Black tie"), ("GetSaveTheDateMaster", "STDName", "Classic") })
                Assert.Contains(value, Col(D(new { Function = f }), column));
            // The name search matches a substring: "wood" finds Rosewood Manor and nothing else,
            // because the whole result must equal the one-element array.
            Assert.Equal(new[] { "Rosewood Manor" }, Col(D(new { Function = "VenueNameLike", VenueName = "wood" }), "VenueName"));
            // The address search is also a substring match. Here "bath" must match St Mary's
            // Church alone, and the check reads the venue name, not the address.
            Assert.Equal(new[] { "St Mary's Church" }, Col(D(new { Function = "VenueAddressLike", VenueAdd = "bath" }), "VenueName"));
            Assert.Equal(3, D(new { Function = "GetEventSubTypeMaster", EventTypeId = "1" }).Count());
            Assert.Equal(new[] { "Rehearsal dinner" }, Col(D(new { Function = "GetEventSubTypeOcc", EventSubTypeId = "1", EntityType = "2" }), "OccName"));
            // Only the wedding id of a new wedding is needed. Template 2 read against it is
            // expected to carry both the template name and the wedding's couple name.
            var t = D(new { Function = "GetSaveTheDateDateils", STDId = 2, AccountId = Wedding().Item2 }).Single();
            Assert.Equal(("Floral", "Ann and Bob"), ((string)t["STDName"], (string)t["WeddingName"]));
        }

        [Fact]
        public void StoreEventDetailsMakesTablesChairsVenueImageAndDressCodes()
        {
            var (u, w) = Wedding();
            // The occasion is created with 3 tables of 8 chairs. The next check expects Chairs as
            // the total (3 × 8 = 24) and NoOfChair as the per-table figure of 8.
            int occ = NewOcc(w, u, "Reception", 3, 8);
            var o = Occ(occ, w);
            Assert.Equal((3, 24, 8, "Barn " + w), ((int)o["NoOfTable"], (int)o["Chairs"], (int)o["NoOfChair"], (string)o["VenueName"]));
            // Storing the occasion must also give it a downloadable image, since the URL has to
            // return at least one byte.
            Assert.NotEmpty(App.Http.GetByteArrayAsync((string)o["ImageUrl"]).Result);
            // Numeric fields are sent as strings here. VenueId 2 is then read back as Rosewood
            // Manor.
            C(new { Function = "UpdateEventMaster", EventId = occ, VenueId = "2", EventName = "Dinner", UserId = u, NoOfTable = "5", ChairsPerTable = "4", AccountId = w });
            o = Occ(occ, w);
            // The expected 32 is not 5 × 4 = 20. It equals the three earlier tables at 8 chairs
            // plus two added tables at 4 chairs (24 + 8).
            Assert.Equal(("Dinner", "Rosewood Manor", 5, 32), ((string)o["EventName"], (string)o["VenueName"], (int)o["NoOfTable"], (int)o["Chairs"]));
            // The same update sent with a different AccountId (w + 1) must be refused with success
            // "0".
            Assert.Equal("0", S(new { Function = "UpdateEventMaster", EventId = occ, EventName = "X", UserId = u, AccountId = w + 1 }));
            C(new { Function = "StoreOccDress", OccId = occ, DressCodeIds = "1,3" });
            // The second call must replace the first set, not add to it: only the names for ids 2
            // and 4 remain.
            C(new { Function = "StoreOccDress", OccId = occ, DressCodeIds = "2,4" });
            Assert.Equal(new[] { "Formal", "Smart casual" }, Col(Of("GetOccDressCode", occ), "DressCodeName"));
        }

        [Fact]
        public void OccasionsKeepPriorityAndADeletedOneLeavesTheLists()
        {
            var host = LoginTests.NewUser();
            // The wedding is made for a user created here so that user's mobile number is known
            // for the lookup by number. The number is sent with a +44 prefix.
            var (u, w) = LoginTests.NewWedding(host.UserId);
            var mine = D(new { Function = "GetUserEventList", mobileno = "+44" + host.Mobile }).Single();
            Assert.Equal((w, 1), ((int)mine["WeddingInfoId"], (int)mine["RoleId"]));
            // A new wedding already holds exactly one occasion, which the ordered list below shows
            // is named Ceremony.
            int ceremony = (int)Wed("EventMasterJson", w).Single()["OccId"];
            int reception = NewOcc(w, u, "Reception"), party = NewOcc(w, u, "After party", date: null);
            Assert.Equal(new[] { "After party" }, Names(w, "GetWODateOccList"));
            // The comma-separated ids give the new order, party first. EventMasterJson then
            // returns the occasions in that order.
            C(new { Function = "UpdateOccPriority", AccountId = w, OccId = party + "," + ceremony + "," + reception });
            Assert.Equal(new[] { "After party", "Ceremony", "Reception" }, Names(w));
            // A successful delete returns the deleted occasion's id as data. Deleting the same id
            // again must return success "0".
            Assert.Equal(party, (int)D(new { Function = "DeleteOccassion", OccId = party, AccountId = w, UserId = u }));
            foreach (string list in new[] { "EventMasterJson", "GetEventOcc", "GetWODateOccList" })
                Assert.DoesNotContain("After party", Names(w, list));
            Assert.Equal("0", S(new { Function = "DeleteOccassion", OccId = party, AccountId = w, UserId = u }));
            Assert.Equal(new[] { "Ceremony", "Reception" }, Names(w, "EventwiseOccDetails", u));
            // This function takes OccId as a string, unlike most others here. The occasion's
            // default date comes back in "yyyy-MM-dd HH:mm:ss" form.
            var picked = D(new { Function = "GetEventBrideGroomOccDate", AccountId = w, OccId = reception.ToString() });
            Assert.Equal("2027-06-13 00:00:00", (string)picked.Single()["EventDate"]);
            Assert.Equal(2, (int)Wed("GetEventCurrentStatus", w).Single()["OccCount"]);
        }

        [Fact]
        public void MenuRenamedOrDeletedInEveryOccasion()
        {
            var (u, w) = Wedding();
            int a = NewOcc(w, u, "Dinner"), b = NewOcc(w, u, "Lunch");
            Assert.All(new[] { a, b }, occ => Assert.Equal("1", S(new { Function = "StoreOccMenuNew", OccId = occ, MenuName = "Fish", UserId = u })));
            // "fish" differs from the existing "Fish" only in case and is still refused, so
            // duplicate menu names are compared without regard to case within an occasion.
            Assert.Equal("0", S(new { Function = "StoreOccMenuNew", OccId = a, MenuName = "fish", UserId = u }));
            // One row is expected for the shared name "Fish", with OccCount 2 because both
            // occasions use it.
            Assert.Equal(2, (int)Wed("GetOccMenuNew", w).Single()["OccCount"]);
            // The rename matches by old name across the whole wedding, so both occasions end up
            // with Salmon.
            C(new { Function = "UpdateOccasionMenuAll", AccountId = w, MenuName = "Salmon", OldMenuName = "Fish", UserId = u });
            Assert.All(new[] { a, b }, occ => Assert.Equal(new[] { "Salmon" }, Col(Menus(occ), "MenuName")));
            Assert.Single(D(new { Function = "GetOccMenuSearch", AccountId = w, SearchString = "alm" }));
            int id = (int)Menus(a).Single()["OccMenuId"];
            // Menu ids go out as MenuIds even for a single id. The rename and the invalid mark
            // affect only occasion a; Status 0 is the invalid state read back next.
            C(new { Function = "UpdateOccMenuNew", MenuIds = id, OccId = a, MenuName = "Trout", UserId = u });
            C(new { Function = "OccMenuStatusInValid", OccId = a, Menu = id });
            Assert.Equal(("Trout", 0), ((string)Of("GetOccMenu", a).Single()["MenuName"], (int)Menus(a).Single()["Status"]));
            C(new { Function = "DeleteOccMenuNew", MenuIds = id, OccId = a, UserId = u });
            Assert.Empty(Menus(a));
            // By now only occasion b still has a Salmon menu. Lower-case "salmon" still removes
            // it, leaving the wedding-wide list empty.
            C(new { Function = "DeleteOccMenuAll", AccountId = w, MenuName = "salmon", UserId = u });
            Assert.Empty(Wed("GetOccMenuNew", w));
        }

        [Fact]
        public void DrinksByNameAndMenuDrinkTypesPerOccasionOrWedding()
        {
            var (u, w) = Wedding();
            int a = NewOcc(w, u, "Dinner"), b = NewOcc(w, u, "Lunch");
            // Storing a named drink returns its new id, which is then used for the rename, the
            // invalid mark and the delete.
            int cola = (int)D(new { Function = "StoreOccDrinkNew", OccId = a, DrinkName = "Cola", UserId = u });
            C(new { Function = "UpdateOccDrinkNew", DrinkId = cola, OccId = a, DrinkName = "Lemonade", UserId = u });
            C(new { Function = "OccDrinkStatusInValid", OccId = a, DrinkId = cola });
            var l = Of("GetOccDrinkDataByOccId", a).Single();
            Assert.Equal(("Lemonade", 0), ((string)l["DrinkName"], (int)l["Status"]));
            C(new { Function = "StoreOccDrinkNew", OccId = b, DrinkName = "Lemonade", UserId = u });
            C(new { Function = "UpdateOccasionDrinkAll", AccountId = w, DrinkName = "Juice", OldDrinkName = "Lemonade", UserId = u });
            // "ui" matches Juice, which both occasions carry after the rename of Lemonade, so one
            // row with OccCount 2 is expected.
            Assert.Equal(2, (int)D(new { Function = "GetOccDrinkSearch", AccountId = w, SearchString = "ui" }).Single()["OccCount"]);
            C(new { Function = "DeleteOccDrinkNew", DrinkId = cola, OccId = a, UserId = u });
            C(new { Function = "DeleteOccDrinkAll", AccountId = w, DrinkName = "Juice", UserId = u });
            Assert.Empty(Wed("GetOccDrinkNew", w));
            // Flag 0 adds catalogue entries to the occasion. After these three calls, a holds menu
            // ids 2, 1 and 4 and drink ids 3 and 1, which read back as three menus and two drinks.
            C(new { Function = "StoreOccMenu", OccId = a, MenuIds = "2", Flag = 0, AccountId = w });
            C(new { Function = "StoreOccDrink", OccId = a, DrinkIds = "3", Flag = 0, AccountId = w });
            C(new { Function = "StoreOccMenuDrinkNew", OccId = a, MenuIds = "1,4", DrinkIds = "1", AccountId = w });
            var both = D(new { Function = "GetOccManuDrink", AccountId = w, OccId = a });
            Assert.Equal(new[] { "Fish", "Meat", "Vegan" }, Col(both["Menu"], "MenuName"));
            Assert.Equal(new[] { "Beer", "Red wine" }, Col(both["Drink"], "DrinkName"));
            // Flag 1 is the removal form of StoreOccMenu; in the guest test it reports how many
            // guests hold the menu. After it and the three Del...Yes calls, occasion a has no menu
            // left.
            C(new { Function = "StoreOccMenu", OccId = a, MenuIds = "2", Flag = 1, AccountId = w });
            C(new { Function = "DelOccMenuYes", OccId = a, MenuIds = "1", AccountId = w });
            C(new { Function = "DelOccDrinkYes", OccId = a, DrinkId = "3", AccountId = w });
            C(new { Function = "DelOccMenuDrinkYes", OccId = a, MenuIds = "4", DrinkIds = "1", AccountId = w });
            Assert.Empty(Menus(a));
            // Without OccId, the added menu 3 reaches every occasion of the wedding, a and b
            // alike. Drink ids are sent as "[5]" when adding and "5" when deleting.
            C(new { Function = "StoreOccMenuDrinkNew1", AddMenuIds = "3", AddDrinkIds = "[5]", AccountId = w });
            Assert.All(new[] { a, b }, occ => Assert.Equal(new[] { "Vegetarian" }, Col(Menus(occ), "MenuName")));
            C(new { Function = "StoreOccMenuDrinkNew1", DelMenuIds = "3", DelDrinkIds = "5", AccountId = w });
            Assert.Empty(Of("GetOccDrink", b));
        }

        [Fact]
        public void OccasionImageIsJoinedFromPartsOrPickedFromDefaults()
        {
            var (u, w) = Wedding();
            int occ = NewOcc(w, u, "Dinner");
            // 300 bytes counting 0 to 255 and wrapping to 0 to 43. Their base64 form is 400
            // characters, split below after the first 100.
            byte[] image = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            string b64 = Convert.ToBase64String(image), name = occ + "_IMG_0001.png";
            // Posts one chunk of the image. IdString ties the chunks together as occ_IMG_0001.png,
            // and ImagePart gives the chunk's place as "n/total".
            string Part(string part, string text) => (string)D(new { Function = "StoreEventImage", EventId = occ, ImageName = "IMG_0001.png", IdString = name, ImagePart = part, BaseImage = text });
            // The reply to the first part must not yet be the file name. Only the final "2/2" part
            // returns it, and the downloaded image must equal the original bytes, so the parts are
            // joined in order.
            Assert.NotEqual(name, Part("1/2", b64[..100]));
            Assert.Equal(name, Part("2/2", b64[100..]));
            Assert.Equal(image, App.Http.GetByteArrayAsync((string)Occ(occ, w)["ImageUrl"]).Result);
            // This request passes the wedding id, not the occasion id, as EventId.
            Assert.Contains("mehndi.png", Col(D(new { Function = "GetDefaultImages", EventId = w }), "ImageName"));
            var extra = D(new { Function = "GetAllDefImages" });
            Assert.Equal(new[] { "extra1.png", "extra2.png" }, Col(extra, "ImageName"));
            // extra[1] is the second default image, extra2.png by the check above. Only the text
            // after the last underscore of the stored name is compared with it.
            C(new { Function = "StoreEventDefaultImage", EventId = w, ImageUrl = (string)extra[1]["ImageUrl"], ImageName = "extra2.png", OccId = occ });
            Assert.Equal("extra2.png", ((string)Occ(occ, w)["ImageName"]).Split('_').Last());
        }

        [Fact]
        public void GuestsMenuIsReportedAndTheirOccasionListsFollow()
        {
            var (u, w) = Wedding();
            int occ = NewOcc(w, u, "Dinner");
            // The unique first name lets the guest be singled out from the occasion's user list
            // without knowing the id the guest service assigned.
            string first = "Gus" + App.Unique();
            App.Post(Guests, new { Function = "StoreGuestDetails", AccountId = w, UserId = u, Group = "0", GuestTypeId = "1",
                FirstName = first, LastName = "Guest", ContactNo = "5" + App.Unique(), Email = first + "@example.com", RoleId = "3", CompCount = "0",
                AdultStatus = "1", DialingCode = "+44", FStatus = "0" });
            int guest = (int)D(new { Function = "OccassionwiseUser", OccId = occ, AccountId = w }).Single(g => (string)g["FirstName"] == first)["UserId"];
            C(new { Function = "StoreOccMenu", OccId = occ, MenuIds = "2", Flag = 0, AccountId = w });
            // The occasion's only menu is the one just attached from catalogue id 2, read back as
            // Fish.
            int fish = (int)Menus(occ).Single()["OccMenuId"];
            App.Post(Guests, new { Function = "StoreGuestOccMenuDrink", GuestId = guest, OccId = occ, Menu = fish });
            Assert.Equal(guest, (int)D(new { Function = "CheckOccMenu", UserId = u, OccId = occ, Menu = fish }).Single()["UserId"]);
            // The check is by catalogue id 2, which counts the one guest who chose it.
            Assert.Equal(1, (int)D(new { Function = "CheckIsMenuAndDrinkAssigned", DelMenuIds = "2", AccountId = w })["Menu"].Single()["GuestCount"]);
            // The Flag 1 removal reports one assigned guest as Assigned. The menu is still listed
            // afterwards, as the filter on Fish shows.
            Assert.Equal(1, (int)D(new { Function = "StoreOccMenu", OccId = occ, MenuIds = "2", Flag = 1, AccountId = w })["Assigned"]);
            Assert.Equal("Fish", (string)D(new { Function = "GetFilterGuest", GuestStatus = "-1", Menu = fish, OccId = occ, AccountId = w }).Single()["MenuName"]);
            // GuestStatus "1" finds no one because the guest has not answered. The pending count
            // below is 1 for the same reason.
            Assert.Empty(D(new { Function = "GetFilterGuest", GuestStatus = "1", OccId = occ, AccountId = w }));
            Assert.Equal(1, (int)D(new { Function = "OccUserCount", OccId = occ, AccountId = w }).Single()["Pending"]);
            C(new { Function = "DelOccMenuYes", OccId = occ, MenuIds = "2", AccountId = w });
            // Deleting the occasion menu resets the guest's choice to MenuId 0.
            Assert.Equal(0, (int)D(new { Function = "OccassionwiseUser", OccId = occ, AccountId = w }).Single()["MenuId"]);
            Assert.Contains("Dinner", Names(w, "EventwiseOccDetails", guest));
            Assert.Equal(first, (string)Wed("GetEventBrideGroom", w).Single()["FirstName"]);
            // A push token is stored for the guest so the message about the changed occasion can
            // be read back under that token.
            App.Post("UserMasterWCF/UserMasterWCF/Login.svc/Login", new { Function = "StoreUserToken", UserId = guest, UserToken = "tok-" + guest });
            // Both the name and the date change; the guest's push body is expected to hold them as
            // "Gala on 1 Jul 2027".
            C(new { Function = "UpdateEventMaster", EventId = occ, VenueId = "1", EventDate = "2027-07-01", EventName = "Gala", UserId = u, AccountId = w });
            Assert.Contains("Gala on 1 Jul 2027", (string)App.LastMessage("tok-" + guest)["body"]);
        }

        [Fact]
        public void SaveTheDateCardIsKeptMarkedAndDeletedByWhoMay()
        {
            var (u, w) = Wedding();
            // The upload posts a three-byte file against base template 2. The reply is a JSON
            // array whose second element holds the new card's STDId.
            int card = (int)JArray.Parse(ImageUploadTests.Post("MySaveTheDate?EventId=" + w + "&UserId=" + u + "&bSTDId=2&STDId=0&OldFileName=",
                ("card" + w + ".png", new byte[] { 1, 2, 3 })))[1]["STDId"];
            // CurrentJson is sent as an object and read back as the compact string {"title":"We
            // do"}.
            C(new { Function = "StoreSaveTheDateJson", STDId = card, CurrentJson = new { title = "We do" } });
            Assert.Equal(1, (int)D(new { Function = "StoreSTDFavorite", STDId = card, AccountId = w }));
            C(new { Function = "StoreSTDSelect", STDId = card, AccountId = w });
            var row = D(new { Function = "GetEventSTDDetails", STDId = card, AccountId = w }).Single();
            Assert.Equal(("Floral", "{\"title\":\"We do\"}", 1, 1), ((string)row["STDName"], (string)row["STDJson"], (int)row["FavFlag"], (int)row["SelectFlag"]));
            Assert.Equal(new byte[] { 1, 2, 3 }, App.Http.GetByteArrayAsync((string)Wed("GetSaveTheDate", w).Single()["FileUrl"]).Result);
            // A different user id with role "3" is refused with "0". The wedding's own user with
            // role "1" can delete, after which the wedding has no save-the-date left.
            Assert.Equal("0", S(new { Function = "DeleteSaveTheDateTemplate", STDId = card, EventId = w, UserId = u + 1, RoleId = "3" }));
            C(new { Function = "DeleteSaveTheDateTemplate", STDId = card, EventId = w, UserId = u, RoleId = "1" });
            Assert.Empty(Wed("GetSaveTheDate", w));
        }
    }
}
