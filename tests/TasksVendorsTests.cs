using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WeddingTests
{
    public class TasksVendorsTests
    {
        const string Tasks = "WeddingManagementWCF/WeddingMgntWcf/wcfTasks.svc/Tasks";

        // The service keeps each key's value from the call before when a call leaves it out, so every call names these.
        static readonly JObject Defaults = JObject.FromObject(new { Limit = 0, PageNo = 0, TWDFlag = 0, RoleId = 0, SearchString = "", TStatus = 2,
            TaskDate = "1900-01-01", FromDate = "1900-01-01", ToDate = "1900-01-01", CapFrom = 0, CapTo = 0, UserId = 0, AssignToId = 0, TaskCatId = 0 });

        static JObject Call(object request)
        {
            var json = JObject.FromObject(request);
            foreach (var d in Defaults.Properties())
                if (json[d.Name] == null || json[d.Name].Type == JTokenType.Null)
                    json[d.Name] = d.Value;
            return App.Post(Tasks, json);
        }

        static JToken Data(object request) => Call(request)["data"];
        static string Ok(object request) => (string)Call(request)["success"];
        static string[] Names(JToken rows) => rows.Select(r => (string)r["TaskName"]).ToArray();
        static string Otp(string mail) => Regex.Match(mail, @"code is (\d{4})").Groups[1].Value;

        static int Task(int weddingId, string name, string date, int assignTo = 0, int userId = 0) =>
            (int)Data(new { Function = "StoreTaskMgnt", AccountId = weddingId, TaskName = name, TaskPriority = "1", TaskDate = date, TaskCatId = "2",
                Note = "note " + name, AssignToId = assignTo, IsDone = "0", UserId = userId });

        [Fact]
        public void TaskIsStoredPushedToItsAssigneeUpdatedAndDeleted()
        {
            var user = LoginTests.NewUser();
            var (userId, weddingId) = LoginTests.NewWedding(user.UserId);
            string token = "device-task-" + App.Unique(), last = user.Email.Split('@')[0].Replace("user", "Lee");
            App.Post("UserMasterWCF/UserMasterWCF/Login.svc/Login", new { Function = "StoreUserToken", UserId = userId, UserToken = token });
            var member = Data(new { Function = "GetGuestLike", AccountId = weddingId, GuestName = last }).Single();
            Assert.Equal(userId, (int)member["UserId"]);
            Assert.Empty(Data(new { Function = "GetGuestLike", AccountId = weddingId, GuestName = "Nobody" }));
            Assert.Contains(Data(new { Function = "GetCategoryMaster" }), c => (string)c["CategoryName"] == "Catering");

            int taskId = Task(weddingId, "Book caterer", "2027-04-02", (int)member["UserId"], userId);
            var push = App.LastMessage(token);
            Assert.Equal("New task", (string)push["title"]);
            Assert.Equal("Book caterer", (string)push["body"]);
            var task = Data(new { Function = "GetTaskdetailsByID", TaskId = taskId, AccountId = weddingId }).Single();
            Assert.Equal("Catering", (string)task["CategoryName"]);
            Assert.StartsWith("2027-04-02", (string)task["TaskDate"]);

            Call(new { Function = "UpdateTaskMgnt", TaskId = taskId, AccountId = weddingId, TaskName = "Book the caterer", TaskPriority = "2",
                TaskDate = "2027-04-09", TaskCatId = "1", Note = "n", AssignToId = userId, IsDone = "0", UserId = userId });
            Assert.Equal("Book the caterer", (string)App.LastMessage("Task updated")["body"]);
            task = Data(new { Function = "GetTaskdetailsByID", TaskId = taskId, AccountId = weddingId }).Single();
            Assert.Equal("Venue", (string)task["CategoryName"]);
            Assert.StartsWith("2027-04-09", (string)task["TaskDate"]);

            Assert.Equal(0, (int)Data(new { Function = "DeleteTaskMgnt", TaskId = taskId, AccountId = weddingId + 1 }));
            Assert.Equal(1, (int)Data(new { Function = "DeleteTaskMgnt", TaskId = taskId, AccountId = weddingId }));
            Assert.Empty(Data(new { Function = "GetTaskdetailsByID", TaskId = taskId, AccountId = weddingId }));
        }

        [Fact]
        public void DoneTaskLeavesThePendingLists()
        {
            var (userId, weddingId) = LoginTests.NewWedding();
            int done = Task(weddingId, "Cake", "2027-02-01"), dated = Task(weddingId, "Flowers", "2027-03-01");
            Task(weddingId, "Playlist", null);
            Call(new { Function = "UpdateIsDone", TaskId = done, IsDone = "1", AccountId = weddingId });
            var pending = new { AccountId = weddingId, UserId = userId };
            Assert.Equal(new[] { "Flowers" }, Names(Data(new { Function = "GetTop5PenddingTask", pending.AccountId, pending.UserId })));
            Assert.Equal(new[] { "Playlist" }, Names(Data(new { Function = "GetTop5PenddingTaskNoDate", pending.AccountId, pending.UserId })));
            Assert.Equal(new[] { "Flowers", "Playlist" }, Names(Data(new { Function = "GetTop5PenddingTaskMix", pending.AccountId, pending.UserId })));
            Assert.Equal(new[] { "Playlist" }, Names(Data(new { Function = "GetTaskWithoutDate", AccountId = weddingId, TStatus = "0" })));
            Assert.Empty(Data(new { Function = "GetTaskWithoutDate", AccountId = weddingId, TStatus = "1" }));
            var all = new { Function = "GetTaskDetails", FromMonth = 1, ToMonth = 12, FromYear = 2027, ToYear = 2027, AccountId = weddingId };
            Assert.Equal(new[] { "Cake" }, Names(Data(new { all.Function, all.FromMonth, all.ToMonth, all.FromYear, all.ToYear, all.AccountId, TStatus = "1" })));
            Assert.Equal(new[] { "Cake", "Flowers" }, Names(Data(new { all.Function, all.FromMonth, all.ToMonth, all.FromYear, all.ToYear, all.AccountId, TStatus = "2" })));
        }

        [Fact]
        public void MonthAndDateFiltersPagesAndCalendar()
        {
            var (userId, weddingId) = LoginTests.NewWedding();
            int guest = LoginTests.NewUser().UserId;
            int jan = Task(weddingId, "Jan", "2027-01-15"), feb = Task(weddingId, "Feb", "2027-02-10", guest);
            Task(weddingId, "Mar", "2027-03-05"); Task(weddingId, "May", "2027-05-20"); Task(weddingId, "Someday", null, guest);
            Assert.Equal(new[] { "Feb", "Mar" }, Names(Data(new { Function = "GetTaskDetails", FromMonth = 2, ToMonth = 3, FromYear = 2027, ToYear = 2027,
                AccountId = weddingId, TStatus = "2" })));
            var page = Data(new { Function = "GetTaskDetails", FromMonth = 1, ToMonth = 12, FromYear = 2027, ToYear = 2027, AccountId = weddingId,
                TStatus = "2", Limit = 3, PageNo = 2 });
            Assert.Equal(new[] { "May" }, Names(page));
            Assert.Equal(4, (int)page[0]["TotalCount"]);
            Assert.Equal(new[] { "Jan", "Feb" }, Names(Data(new { Function = "GetTaskDetailsRange", FromDate = "2027-01-01", ToDate = "2027-02-10",
                AccountId = weddingId, TStatus = "2", UserId = userId })));
            var months = Data(new { Function = "GetMonthlyTaskDetails", AccountId = weddingId, TStatus = "0", SearchString = "a", UserId = userId, Limit = 2, PageNo = 1 });
            Assert.Equal(new[] { "2027-01", "2027-03" }, months.Select(m => (string)m["Month"]));
            Assert.Equal(new[] { "Mar" }, Names(months[1]["Tasks"]));

            var filter = new { Function = "GetTaskFilterAllData", FromDate = "2027-02-01", ToDate = "2027-03-31", TStatus = "2", AccountId = weddingId, UserId = guest };
            Assert.Equal(new[] { "Feb", "Mar" }, Names(Data(new { filter.Function, filter.FromDate, filter.ToDate, filter.TStatus, filter.AccountId, filter.UserId, RoleId = "1" })));
            Assert.Equal(new[] { "Feb", "Mar", "Someday" }, Names(Data(new { filter.Function, filter.FromDate, filter.ToDate, filter.TStatus, filter.AccountId,
                filter.UserId, RoleId = "1", TWDFlag = "1" })));
            Assert.Equal(new[] { "Feb", "Someday" }, Names(Data(new { filter.Function, filter.FromDate, filter.ToDate, filter.TStatus, filter.AccountId,
                filter.UserId, RoleId = "3", TWDFlag = "1" })));

            string url = (string)Data(new { Function = "CreateCalender", AccountId = weddingId });
            string ics = App.Http.GetStringAsync(url).Result;
            Assert.Contains("DTSTART;VALUE=DATE:20270210\r\nSUMMARY:Feb", ics);
            Assert.DoesNotContain("Someday", ics);

            Assert.Equal(2, (int)Data(new { Function = "DeleteBulkTaskMgnt", TaskIds = jan + "|" + feb, AccountId = weddingId }));
            Assert.Equal(new[] { "Mar", "May" }, Names(Data(new { Function = "GetTaskDetails", FromMonth = 1, ToMonth = 12, FromYear = 2027, ToYear = 2027,
                AccountId = weddingId, TStatus = "2" })));
        }

        [Fact]
        public void MembersSeeTheTasksAssignedToThem()
        {
            var (hostId, weddingId) = LoginTests.NewWedding();
            int guest = LoginTests.NewUser().UserId;
            Task(weddingId, "Host job", "2027-06-01", hostId); Task(weddingId, "Guest job", "2027-06-02", guest);
            Assert.Equal(new[] { "Guest job" }, Names(Data(new { Function = "GetUserTask", AssignToId = guest, AccountId = weddingId, TStatus = "0" })));
            Assert.Equal(new[] { "Guest job" }, Names(Data(new { Function = "GetTaskDetailsUser", FromMonth = 6, ToMonth = 6, FromYear = 2027, ToYear = 2027,
                AccountId = weddingId, TStatus = "0", AssignToId = guest })));
            Assert.Equal(new[] { "Host job" }, Names(Data(new { Function = "GetMonthlyTaskDetailsUser", AccountId = weddingId, TStatus = "0", UserId = hostId })[0]["Tasks"]));
            Assert.Equal(new[] { "Guest job" }, Names(Data(new { Function = "GetTop5PenddingTask", AccountId = weddingId, UserId = guest })));
            Assert.Equal(2, Data(new { Function = "GetTop5PenddingTask", AccountId = weddingId, UserId = hostId }).Count());
        }

        /// <summary>A verified vendor with an address at the point; answers its id.</summary>
        static int Vendor(string company, string email, int category, int capacity, string lat, string lon, string password = "vendor-pw")
        {
            int id = (int)Data(new { Function = "StoreVendor", CompanyName = company, FirstName = "Val", LastName = "Ray", Website = "w", Email = email,
                Address = "a", mobileno = "700", UserCountryCode = "+44", TaskCatId = category, Password = password, CapacityIds = capacity });
            Assert.Equal("1", Ok(new { Function = "VendorOTPVerify", VendorId = id, OTP = Otp(App.LastMail(email)) }));
            Call(new { Function = "StoreVendorAddress", VendorId = id, BuildingName = "1", BuildingRoad = "High St", Locality = company + " town",
                CountryId = "12", PostTown = "T", PostCode = "P1", Latitude = lat, Logitude = lon });
            return id;
        }

        [Fact]
        public void VendorSignsUpWithTheMailedOtpAndLogsInWithItsPassword()
        {
            string email = "vendor" + App.Unique() + "@example.com";
            int id = (int)Data(new { Function = "StoreVendor", CompanyName = "Bloom", FirstName = "Val", LastName = "Ray", Website = "w", Email = email,
                Address = "a", mobileno = "700", UserCountryCode = "+44", TaskCatId = 4, Password = "pw1", CapacityIds = 0 });
            string otp = Otp(App.LastMail(email));
            Assert.Equal("0", Ok(new { Function = "VendorOTPVerify", VendorId = id, OTP = otp == "1000" ? "1001" : "1000" }));
            Assert.Equal("0", Ok(new { Function = "VendorPasswordVerify", Email = email, Password = "pw1" }));
            Assert.Equal(email, (string)Data(new { Function = "VendorOTPVerify", VendorId = id, OTP = otp })[0]["Email"]);
            Assert.Equal("0", Ok(new { Function = "VendorPasswordVerify", Email = email, Password = "pw2" }));
            Assert.Equal(id, (int)Data(new { Function = "VendorPasswordVerify", Email = email, Password = "pw1" })[0]["VendorId"]);

            Call(new { Function = "UpdateVendor", VendorId = id, FirstName = "Vi", LastName = "Roy", Website = "bloom.example", mobileno = "701", UserCountryCode = "+33" });
            Call(new { Function = "StoreVendorAddress", VendorId = id, BuildingName = "2", BuildingRoad = "Rue", Locality = "L", CountryId = "3", PostTown = "Paris",
                PostCode = "75001", Latitude = "48.85", Logitude = "2.35" });
            Call(new { Function = "UpdateVendorAddress", VendorId = id, BuildingName = "3", BuildingRoad = "Rue", Locality = "L", CountryId = "3", PostTown = "Lyon",
                PostCode = "69001", Latitude = "45.76", Logitude = "4.83" });
            Assert.Equal("France", (string)Data(new { Function = "GetVendorAddress", VendorId = id }).Single()["CountryName"]);
            var details = Data(new { Function = "GetVendorDetails", VendorId = id })[0];
            Assert.Equal(new[] { "Vi", "bloom.example", "Lyon", "Florists and decorators" },
                new[] { "FirstName", "Website", "PostTown", "CategoryName" }.Select(k => (string)details[k]));

            foreach (var day in new[] { "2027-05-01", "2027-05-20", "2027-06-01" })
                Call(new { Function = "StoreVendorAvail", VendorId = id, FromDate = day });
            var avail = Data(new { Function = "GetVendorAvail", VendorId = id, FromDate = "2027-05-01", ToDate = "2027-05-31" });
            Assert.Equal(new[] { "2027-05-01", "2027-05-20" }, avail.Select(a => (string)a["AvailDate"]));
            Assert.Empty(Data(new { Function = "GetVendorImg", VendorId = id }));
            Assert.Equal("0", Ok(new { Function = "DeleteVendorImage", VendorId = id, ImagePart = "99999" }));
            Assert.Contains(Data(new { Function = "GetImageType" }), t => (string)t["ImageTypeName"] == "Gallery");
        }

        [Fact]
        public void DirectoryFiltersByNameCapacityAndDistanceAndMarksTheWeddingsVendors()
        {
            int n = App.Unique();
            int near = Vendor("Hall" + n, "hall" + n + "@example.com", 1, 2, "51.5074", "-0.1278"),
                far = Vendor("Manor" + n, "manor" + n + "@example.com", 1, 5, "53.4808", "-2.2426");
            var (userId, weddingId) = LoginTests.NewWedding();
            int[] Ids(JToken rows) => rows.Select(r => (int)r["VendorId"]).Where(i => i == near || i == far).ToArray();

            Assert.Equal(new[] { near, far }, Ids(Data(new { Function = "GetVendorByCateId", TaskCatId = 1 })));
            Assert.Empty(Ids(Data(new { Function = "GetVendorByCateId", TaskCatId = 2 })));
            Assert.Equal(new[] { far }, Ids(Data(new { Function = "GetVendorSearch", TaskCatId = 1, SearchString = "Manor" + n, AccountId = weddingId, UserId = userId })));
            Assert.Equal(new[] { near }, Ids(Data(new { Function = "GetVendorsList", TaskCatId = 1, AccountId = weddingId, UserId = userId, CapFrom = 60, CapTo = 90 })));
            var around = Data(new { Function = "SearchVendorLogiLati", Latitude = "51.52", Logitude = "-0.10", SearchString = "50", TaskCatId = 1,
                AccountId = weddingId, UserId = userId });
            Assert.Equal(new[] { near }, Ids(around));
            Assert.True((double)around.First(r => (int)r["VendorId"] == near)["Distance"] < 5);
            Assert.Equal(new[] { near, far }, Ids(Data(new { Function = "SearchVendorLogiLati", Latitude = "51.52", Logitude = "-0.10", SearchString = "300",
                TaskCatId = 1, AccountId = weddingId, UserId = userId })));

            var wedding = new { AccountId = weddingId, TaskCatId = 1, VendorId = near, UserId = userId };
            Call(new { Function = "StoreEventVendor", wedding.AccountId, wedding.TaskCatId, wedding.VendorId, wedding.UserId });
            Call(new { Function = "StoreEventVendorBook", wedding.AccountId, wedding.TaskCatId, wedding.VendorId, wedding.UserId });
            var mine = Data(new { Function = "GetEventUserVendorDetails", TaskCatId = 0, AccountId = weddingId, UserId = userId, SearchString = "" }).Single();
            Assert.Equal((near, 1), ((int)mine["VendorId"], (int)mine["IsBooked"]));
            var count = Data(new { Function = "GetEventUserVendorCount", AccountId = weddingId, UserId = userId }).Single(c => (int)c["CategoryId"] == 1);
            Assert.Equal((1, 1), ((int)count["VendorCount"], (int)count["BookedCount"]));
            Call(new { Function = "DeleteEventVendorBook", wedding.AccountId, wedding.TaskCatId, wedding.VendorId });
            var byId = Data(new { Function = "GetVendorDetailsById", VenueId = near, TaskCatId = 1, AccountId = weddingId, UserId = userId }).Single();
            Assert.Equal((1, 0, "Hall" + n + " town"), ((int)byId["IsAdded"], (int)byId["IsBooked"], (string)byId["Locality"]));
            Call(new { Function = "DeleteEventVendor", wedding.AccountId, wedding.TaskCatId, wedding.VendorId });
            Assert.Empty(Data(new { Function = "GetEventUserVendorDetails", TaskCatId = 0, AccountId = weddingId, UserId = userId, SearchString = "" }));
        }
    }
}
