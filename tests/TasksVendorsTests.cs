/*
 * Runs the task and vendor jobs of the wedding management service and checks their answers. Call
 * posts each request to the tasks service after naming its Function and filling in any value that
 * is missing or null from Defaults, so each test sends only the values it cares about. Task and
 * Page make and read tasks for a wedding from LoginTests. Vendor signs up a vendor with the code
 * found in its mail and gives it an address. The tests depend on earlier calls in the same test,
 * for example reading back a task after storing it or searching vendors after they are made.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WeddingTests
{
    public class TasksVendorsTests
    {
        // Every call names the values its job reads, as the app does; these are the ones most calls leave at "none".
        static readonly JObject Defaults = JObject.FromObject(new { Limit = 0, PageNo = 0, TWDFlag = 0, RoleId = 0, SearchString = "", TStatus = 2,
            TaskDate = "1900-01-01", TaskTime = "1900-01-01", FromDate = "1900-01-01", ToDate = "1900-01-01", CapFrom = 0, CapTo = 0, UserId = 0, AssignToId = 0, TaskCatId = 0 });

        static JObject Call(string function, object request)
        {
            var json = JObject.FromObject(request);
            json["Function"] = function;
            // Only missing or null values are replaced; an explicit 0 or empty string is kept. For
            // example, Task with a null date sends TaskDate as the default, and the tests then
            // find that task among the undated ones.
            foreach (var d in Defaults.Properties())
                if (json[d.Name] == null || json[d.Name].Type == JTokenType.Null)
                    json[d.Name] = d.Value;
            return App.Post("WeddingManagementWCF/WeddingMgntWcf/wcfTasks.svc/Tasks", json);
        }

        static JToken Data(string function, object request) => Call(function, request)["data"];
        static string Ok(string function, object request) => (string)Call(function, request)["success"];
        static string[] Names(JToken rows) => rows.Select(r => (string)r["TaskName"]).ToArray();
        /// <summary>
        /// Takes the four digits after "code is". If the mail holds no such text, the result is an
        /// empty string.
        /// </summary>
        static string Otp(string mail) => Regex.Match(mail, @"code is (\d{4})").Groups[1].Value;

        /// <summary>
        /// Stores a task with priority 1, category 2 and not done, and returns its id from the
        /// answer.
        /// </summary>
        static int Task(int weddingId, string name, string date, int assignTo = 0) => (int)Data("StoreTaskMgnt",
            new { AccountId = weddingId, TaskName = name, TaskPriority = 1, TaskDate = date, TaskCatId = 2, AssignToId = assignTo, IsDone = 0 });

        /// <summary>
        /// Both years are fixed to the same year, so from and to select a range of months within
        /// it. Limit and page pick a page: with four dated tasks, limit 3 and page 2 give one row,
        /// the fourth task, with TotalCount 4.
        /// </summary>
        static JToken Page(int weddingId, int from, int to, int status = 2, int limit = 0, int page = 0) => Data("GetTaskDetails",
            new { FromMonth = from, ToMonth = to, FromYear = 2027, ToYear = 2027, AccountId = weddingId, TStatus = status, Limit = limit, PageNo = page });
        static string[] Months(int weddingId, int from, int to, int status = 2) => Names(Page(weddingId, from, to, status));

        [Fact]
        public void ItemMasterListsTheBudgetItems()
        {
            Assert.Contains(Data("GetItemMaster", new { }), i => (string)i["ItemName"] == "Catering");
        }

        [Fact]
        public void TaskIsStoredPushedToItsAssigneeUpdatedAndDeleted()
        {
            var user = LoginTests.NewUser();
            var (userId, weddingId) = LoginTests.NewWedding(user.UserId);
            string token = "device" + App.Unique();
            App.Post("UserMasterWCF/UserMasterWCF/Login.svc/Login", new { Function = "StoreUserToken", UserId = userId, UserToken = token });
            // The name searched is the mail's local part with "user" replaced by "Lee", and
            // exactly one member must match. An unknown name gives an empty list.
            var member = Data("GetGuestLike", new { AccountId = weddingId, GuestName = user.Email.Split('@')[0].Replace("user", "Lee") }).Single();
            Assert.Empty(Data("GetGuestLike", new { AccountId = weddingId, GuestName = "Nobody" }));
            Assert.Contains(Data("GetCategoryMaster", new { }), c => (string)c["CategoryName"] == "Catering");

            int taskId = Task(weddingId, "Book caterer", "2027-04-02", (int)member["UserId"]);
            // The push for the new task is read from the device token stored above.
            var push = App.LastMessage(token);
            Assert.Equal(("New task", "Book caterer"), ((string)push["title"], (string)push["body"]));
            (string, string) Read() { var t = Data("GetTaskdetailsByID", new { TaskId = taskId, AccountId = weddingId }).Single(); return ((string)t["CategoryName"], (string)t["TaskDate"]); }
            Assert.Equal(("Catering", "2027-04-02 00:00:00"), Read());

            Call("UpdateTaskMgnt", new { TaskId = taskId, AccountId = weddingId, TaskName = "Book the caterer", TaskPriority = 2,
                TaskDate = "2027-04-09", TaskCatId = 1, AssignToId = userId, IsDone = 0, UserId = userId });
            // The update's push is looked up by the task's new name. The category changes from 2
            // to 1, which reads back as "Venue".
            Assert.Equal("Task updated", (string)App.LastMessage("Book the caterer")["title"]);
            Assert.Equal(("Venue", "2027-04-09 00:00:00"), Read());

            // A wrong AccountId deletes nothing and answers 0. The right one answers 1, and
            // afterwards the task can't be read back.
            Assert.Equal(0, (int)Data("DeleteTaskMgnt", new { TaskId = taskId, AccountId = weddingId + 1 }));
            Assert.Equal(1, (int)Data("DeleteTaskMgnt", new { TaskId = taskId, AccountId = weddingId }));
            Assert.Empty(Data("GetTaskdetailsByID", new { TaskId = taskId, AccountId = weddingId }));
        }

        [Fact]
        public void DoneTaskLeavesThePendingLists()
        {
            var (userId, weddingId) = LoginTests.NewWedding();
            int done = Task(weddingId, "Cake", "2027-02-01");
            Task(weddingId, "Flowers", "2027-03-01");
            Task(weddingId, "Playlist", null);
            // IsDone is sent as the string "1".
            Call("UpdateIsDone", new { TaskId = done, IsDone = "1", AccountId = weddingId });
            var me = new { AccountId = weddingId, UserId = userId };
            // The done task drops out of the pending lists. The dated list holds only the dated
            // pending task, the no-date list only the undated one, and the mixed list both.
            Assert.Equal(new[] { "Flowers" }, Names(Data("GetTop5PenddingTask", me)));
            Assert.Equal(new[] { "Playlist" }, Names(Data("GetTop5PenddingTaskNoDate", me)));
            Assert.Equal(new[] { "Flowers", "Playlist" }, Names(Data("GetTop5PenddingTaskMix", me)));
            Assert.Equal(new[] { "Playlist" }, Names(Data("GetTaskWithoutDate", new { AccountId = weddingId, TStatus = 0 })));
            // Status 1 lists the done task and status 0 the pending dated one. The undated task
            // appears in neither month list.
            Assert.Equal(new[] { "Cake" }, Months(weddingId, 1, 12, 1));
            Assert.Equal(new[] { "Flowers" }, Months(weddingId, 1, 12, 0));
        }

        [Fact]
        public void MonthAndDateFiltersPagesAndCalendar()
        {
            var (userId, weddingId) = LoginTests.NewWedding();
            int guest = LoginTests.NewUser().UserId;
            int jan = Task(weddingId, "Jan", "2027-01-15"), feb = Task(weddingId, "Feb", "2027-02-10", guest);
            Task(weddingId, "Mar", "2027-03-05");
            Task(weddingId, "May", "2027-05-20");
            Task(weddingId, "Someday", null, guest);
            // Months 2 to 3 include only the tasks dated in those months.
            Assert.Equal(new[] { "Feb", "Mar" }, Months(weddingId, 2, 3));
            var page = Page(weddingId, 1, 12, 2, 3, 2);
            Assert.Equal((4, "May"), ((int)page.Single()["TotalCount"], (string)page[0]["TaskName"]));
            // The tasks dated on the end of the range are included.
            Assert.Equal(new[] { "Jan", "Feb" }, Names(Data("GetTaskDetailsRange", new { FromDate = "2027-01-01", ToDate = "2027-02-10",
                AccountId = weddingId, UserId = userId })));
            // Search "a" skips Feb and Someday has no date, so the months with matches are Jan,
            // Mar and May. Limit 2 on page 1 keeps the first two months.
            var months = Data("GetMonthlyTaskDetails", new { AccountId = weddingId, TStatus = "0", SearchString = "a", UserId = userId, Limit = 2, PageNo = 1 });
            Assert.Equal(new[] { "2027-01", "2027-03" }, months.Select(m => (string)m["Month"]));
            Assert.Equal(new[] { "Mar" }, Names(months[1]["Tasks"]));

            // Role 1 lists every dated task in the range. TWDFlag 1 adds the undated one, and role
            // 3 keeps only the tasks assigned to guest.
            string[] Filter(int role, int twd) => Names(Data("GetTaskFilterAllData", new { FromDate = "2027-02-01", ToDate = "2027-03-31",
                AccountId = weddingId, UserId = guest, RoleId = role, TWDFlag = twd }));
            Assert.Equal(new[] { "Feb", "Mar" }, Filter(1, 0));
            Assert.Equal(new[] { "Feb", "Mar", "Someday" }, Filter(1, 1));
            Assert.Equal(new[] { "Feb", "Someday" }, Filter(3, 1));

            // The job answers with an address, and the calendar text is fetched from it. Each
            // dated task becomes an all-day event, and the undated task is left out.
            string ics = App.Http.GetStringAsync((string)Data("CreateCalender", new { AccountId = weddingId })).Result;
            Assert.Contains("DTSTART;VALUE=DATE:20270210\r\nSUMMARY:Feb", ics);
            Assert.DoesNotContain("Someday", ics);

            Assert.Equal(new[] { "Feb", "Someday" }, Names(Data("GetUserTask", new { AssignToId = guest, AccountId = weddingId })));
            // This month view lists only the guest's dated task.
            Assert.Equal(new[] { "Feb" }, Names(Data("GetTaskDetailsUser", new { FromMonth = 1, ToMonth = 12, FromYear = 2027, ToYear = 2027,
                AccountId = weddingId, AssignToId = guest })));
            Assert.Equal(new[] { "Feb" }, Names(Data("GetMonthlyTaskDetailsUser", new { AccountId = weddingId, TStatus = 0, UserId = guest }).Single()["Tasks"]));
            Assert.Equal(new[] { "Feb" }, Names(Data("GetTop5PenddingTask", new { AccountId = weddingId, UserId = guest })));
            // The host sees four pending tasks: the five stored less the undated one.
            Assert.Equal(4, Data("GetTop5PenddingTask", new { AccountId = weddingId, UserId = userId }).Count());

            // The ids go as a JSON array, and the answer is the number deleted.
            Assert.Equal(2, (int)Data("DeleteBulkTaskMgnt", new { TaskIds = "[" + jan + "," + feb + "]", AccountId = weddingId }));
            Assert.Equal(new[] { "Mar", "May" }, Months(weddingId, 1, 12));
        }

        static int StoreVendor(string company, string email, int category, int capacity) => (int)Data("StoreVendor", new { CompanyName = company,
            FirstName = "Val", LastName = "Ray", Website = "w", Email = email, Address = "a", mobileno = "700", TaskCatId = category, Password = "pw1", CapacityIds = capacity });

        /// <summary>
        /// The town fills both Locality and PostTown. The stored function and country 12 are the
        /// defaults.
        /// </summary>
        static object Address(int id, string town, string lat, string lon, string function = "StoreVendorAddress", int country = 12) => Call(function,
            new { VendorId = id, BuildingName = "1", BuildingRoad = "Rd", Locality = town, CountryId = country, PostTown = town, PostCode = "P1", Latitude = lat, Logitude = lon });

        /// <summary>A verified vendor with an address at the point; answers its id.</summary>
        static int Vendor(string company, int capacity, string lat, string lon)
        {
            string email = company + "@example.com";
            int id = StoreVendor(company, email, 1, capacity);
            // Verifies with the code from the last mail to that address, then stores the vendor's
            // address under a town name built from the company.
            Assert.Equal("1", Ok("VendorOTPVerify", new { VendorId = id, OTP = Otp(App.LastMail(email)) }));
            Address(id, company + " town", lat, lon);
            return id;
        }

        [Fact]
        public void VendorSignsUpWithTheMailedOtpAndLogsInWithItsPassword()
        {
            string email = "vendor" + App.Unique() + "@example.com";
            int id = StoreVendor("Bloom", email, 4, 0);
            string otp = Otp(App.LastMail(email));
            // Picks a code that differs from the mailed one, so the check must fail.
            Assert.Equal("0", Ok("VendorOTPVerify", new { VendorId = id, OTP = otp == "1000" ? "1001" : "1000" }));
            // The password is refused until the mailed code has been verified.
            Assert.Equal("0", Ok("VendorPasswordVerify", new { Email = email, Password = "pw1" }));
            Assert.Equal(email, (string)Data("VendorOTPVerify", new { VendorId = id, OTP = otp })[0]["Email"]);
            Assert.Equal("0", Ok("VendorPasswordVerify", new { Email = email, Password = "pw2" }));
            Assert.Equal(id, (int)Data("VendorPasswordVerify", new { Email = email, Password = "pw1" })[0]["VendorId"]);

            Call("UpdateVendor", new { VendorId = id, FirstName = "Vi", LastName = "Roy", Website = "bloom.example", mobileno = "701" });
            Address(id, "Paris", "48.85", "2.35");
            // The update replaces the stored address, so only one row remains, and it reads back
            // with the new town and country.
            Address(id, "Lyon", "45.76", "4.83", "UpdateVendorAddress", 3);
            Assert.Equal("France", (string)Data("GetVendorAddress", new { VendorId = id }).Single()["CountryName"]);
            var details = Data("GetVendorDetails", new { VendorId = id })[0];
            Assert.Equal(("Vi", "Lyon", "Florists and decorators"), ((string)details["FirstName"], (string)details["PostTown"], (string)details["CategoryName"]));

            foreach (var day in new[] { "2027-05-01", "2027-05-20", "2027-06-01" })
                Call("StoreVendorAvail", new { VendorId = id, FromDate = day });
            // The range covers the first two stored days only, so the third is not listed.
            var avail = Data("GetVendorAvail", new { VendorId = id, FromDate = "2027-05-01", ToDate = "2027-05-31" });
            Assert.Equal(new[] { "2027-05-01", "2027-05-20" }, avail.Select(a => (string)a["AvailDate"]));
            Assert.Empty(Data("GetVendorImg", new { VendorId = id }));
            // An image part that doesn't exist answers "0".
            Assert.Equal("0", Ok("DeleteVendorImage", new { VendorId = id, ImagePart = "99999" }));
            Assert.Contains(Data("GetImageType", new { }), t => (string)t["ImageTypeName"] == "Gallery");
        }

        [Fact]
        public void DirectoryFiltersByNameCapacityAndDistanceAndMarksTheWeddingsVendors()
        {
            int n = App.Unique();
            // Both vendors are in category 1. near has capacity id 2 and far has capacity id 5.
            int near = Vendor("Hall" + n, 2, "51.5074", "-0.1278"), far = Vendor("Manor" + n, 5, "53.4808", "-2.2426");
            var (userId, weddingId) = LoginTests.NewWedding();
            // Keeps only these two vendors, because the directory also holds vendors made by other
            // tests.
            int[] Ids(string function, object request) => Data(function, request).Select(r => (int)r["VendorId"]).Where(i => i == near || i == far).ToArray();
            // SearchString carries the radius in kilometres around a point near near's address.
            int[] Around(int km) => Ids("SearchVendorLogiLati", new { Latitude = "51.52", Logitude = "-0.10", SearchString = km, TaskCatId = 1, AccountId = weddingId });

            Assert.Equal(new[] { near, far }, Ids("GetVendorByCateId", new { TaskCatId = 1 }));
            Assert.Equal(new[] { far }, Ids("GetVendorSearch", new { TaskCatId = 1, SearchString = "Manor" + n }));
            // The vendor with capacity id 2 passes the 60 to 90 filter, and the one with capacity
            // id 5 does not.
            Assert.Equal(new[] { near }, Ids("GetVendorsList", new { TaskCatId = 1, CapFrom = 60, CapTo = 90 }));
            Assert.Equal(new[] { near }, Around(50));
            // A 50 km radius finds only near; widening it to 300 km also reaches far.
            Assert.Equal(new[] { near, far }, Around(300));
            Assert.Contains(Data("GetCategoryVendor", new { }), c => (int)c["CategoryId"] == 1 && (int)c["VendorCount"] >= 2);

            var wedding = new { AccountId = weddingId, TaskCatId = 1, VendorId = near, UserId = userId, VenueId = near };
            Call("StoreEventVendor", wedding);
            // Adds near to the wedding and then books it, so the wedding's category count shows
            // one vendor and one booking.
            Call("StoreEventVendorBook", wedding);
            var mine = Data("GetEventUserVendorDetails", wedding).Single();
            Assert.Equal((near, 1), ((int)mine["VendorId"], (int)mine["IsBooked"]));
            var count = Data("GetEventUserVendorCount", wedding).Single(c => (int)c["CategoryId"] == 1);
            Assert.Equal((1, 1), ((int)count["VendorCount"], (int)count["BookedCount"]));
            // Removing the booking keeps the vendor added to the wedding but not booked. Removing
            // the vendor then empties the wedding's list.
            Call("DeleteEventVendorBook", wedding);
            var byId = Data("GetVendorDetailsById", wedding).Single();
            Assert.Equal((1, 0, "Hall" + n + " town"), ((int)byId["IsAdded"], (int)byId["IsBooked"], (string)byId["Locality"]));
            Call("DeleteEventVendor", wedding);
            Assert.Empty(Data("GetEventUserVendorDetails", wedding));
        }
    }
}
