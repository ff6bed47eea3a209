/*
 * Tests the login service: sign-up, OTP checks by mail and SMS, password login and hash keys,
 * password reset, weddings, role-based module lists, error reports, a raw encrypted body and a
 * stream upload. Most calls go through App.Post with a Function field; two tests post directly
 * with HttpClient to reach behaviour that helper does not cover. NewUser and NewWedding are shared
 * helpers that other test classes use for setup. NewUser depends on reading the OTP from the
 * latest captured mail.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WeddingTests
{
    public class LoginTests
    {
        const string Login = "UserMasterWCF/UserMasterWCF/Login.svc/Login";

        static JObject Call(object request) => App.Post(Login, request);

        /// <summary>
        /// Takes the four digits after "code is ". With no match it returns an empty string, and
        /// the verify call then fails.
        /// </summary>
        static string Otp(string text) => Regex.Match(text, @"code is (\d{4})").Groups[1].Value;

        /// <summary>Signs up and verifies a user by the e-mailed OTP; answers its id, e-mail and mobile number.</summary>
        public static (int UserId, string Email, string Mobile) NewUser(string password = "secret1")
        {
            // n goes into the last name, the e-mail and the mobile number, and the same "7" + n
            // mobile is returned to callers.
            int n = App.Unique();
            string email = "user" + n + "@example.com";
            var signUp = Call(new { Function = "SignUp", FirstName = "Ann", LastName = "Lee" + n, dob = "1990-05-01", mobileno = "7" + n,
                emailAddress = email, Address = "1 Road", Gender = "2", ParentId = "0", AdultStatus = "1", DialingCode = "+44", Password = password });
            Assert.Equal("1", (string)signUp["success"]);
            int userId = (int)signUp["data"];
            // Verifying is required: the sign-up test shows an unverified user cannot log in.
            var verify = Call(new { Function = "UserOTPVerify", UserId = userId, OTP = Otp(App.LastMail(email)) });
            Assert.Equal("1", (string)verify["success"]);
            return (userId, email, "7" + n);
        }

        /// <summary>A new user's new wedding; answers user and wedding ids.</summary>
        public static (int UserId, int WeddingId) NewWedding() => NewWedding(NewUser().UserId);

        public static (int UserId, int WeddingId) NewWedding(int userId)
        {
            // The reply's data is the new wedding id, paired with the given user id.
            var wedding = Call(new { Function = "StoreWeddingInfo", WeddingName = "Ann and Bob", WeddingDate = "2027-06-12",
                WeddingBudget = "20000", UserId = userId, OccName = "Ceremony", EventTypeId = "1" });
            return (userId, (int)wedding["data"]);
        }

        [Fact]
        public void SignUpListsAnswerReferenceData()
        {
            Assert.Contains(Call(new { Function = "EventList" })["data"], e => (string)e["EventTypeName"] == "Wedding");
            Assert.Contains(Call(new { Function = "CountryList" })["data"], c => (string)c["CountryName"] == "United Kingdom");
            var like = Call(new { Function = "CountryLike", SearchString = "Uni" })["data"];
            // A prefix search: "Uni" gives exactly three countries, in this order.
            Assert.Equal(new[] { "United Arab Emirates", "United Kingdom", "United States" }, like.Select(c => (string)c["CountryName"]));
        }

        [Fact]
        public void SignUpMailsAnOtpThatVerifiesOnlyWhenRight()
        {
            int n = App.Unique();
            string email = "signup" + n + "@example.com";
            var signUp = Call(new { Function = "SignUp", FirstName = "Cy", LastName = "Ng", dob = "1991-01-01", mobileno = "8" + n,
                emailAddress = email, Address = "", Gender = "1", ParentId = "0", AdultStatus = "1", DialingCode = "+44", Password = "pw" });
            int userId = (int)signUp["data"];
            string otp = Otp(App.LastMail(email));
            // Picks a four-digit code that differs from the real one: "1001" if the real one is
            // "1000", else "1000".
            string wrong = otp == "1000" ? "1001" : "1000";
            Assert.Equal("0", (string)Call(new { Function = "UserOTPVerify", UserId = userId, OTP = wrong })["success"]);
            // Logging in before the OTP is verified is refused.
            Assert.Equal("0", (string)Call(new { Function = "UserPasswordverify", Email = email, Password = "pw" })["success"]);
            var verified = Call(new { Function = "UserOTPVerify", UserId = userId, OTP = otp });
            Assert.Equal(email, (string)verified["data"][0]["Email"]);
            // Signing up again with the same e-mail and number is refused.
            var again = Call(new { Function = "SignUp", FirstName = "Cy", LastName = "Ng", dob = "1991-01-01", mobileno = "8" + n,
                emailAddress = email, Address = "", Gender = "1", ParentId = "0", AdultStatus = "1", DialingCode = "+44", Password = "pw" });
            Assert.Equal("0", (string)again["success"]);
        }

        [Fact]
        public void MobileOtpGoesOutBySmsAndVerifiesOnce()
        {
            string mobile = "9" + App.Unique();
            Assert.Equal("1", (string)Call(new { Function = "MobileOTPGenrate", mobileno = mobile, DialingCode = "+91" })["success"]);
            string otp = Otp((string)App.LastMessage("+91" + mobile)["text"]);
            string wrong = otp == "1000" ? "1001" : "1000";
            Assert.Equal("0", (string)Call(new { Function = "MobileOTPVerify", mobileno = mobile, OTP = wrong, DialingCode = "+91" })["success"]);
            Assert.Equal("1", (string)Call(new { Function = "MobileOTPVerify", mobileno = mobile, OTP = otp, DialingCode = "+91" })["success"]);
            // An OTP that has already been used once is refused.
            Assert.Equal("0", (string)Call(new { Function = "MobileOTPVerify", mobileno = mobile, OTP = otp, DialingCode = "+91" })["success"]);
        }

        [Fact]
        public void LogInGivesAHashKeyAndStoresTheDeviceToken()
        {
            var user = NewUser("right-pw");
            Assert.Equal("0", (string)Call(new { Function = "UserPasswordverify", Email = user.Email, Password = "wrong-pw" })["success"]);
            var login = Call(new { Function = "UserPasswordverify", Email = user.Email, Password = "right-pw" });
            // The login row carries a HashKey. Only that key verifies for this user, and any other
            // string is refused.
            string hashKey = (string)login["data"][0]["HashKey"];
            Assert.Equal(user.UserId, (int)login["data"][0]["UserId"]);
            Assert.Equal("1", (string)Call(new { Function = "UserHashKeyVerify", UserId = user.UserId, HashKey = hashKey })["success"]);
            Assert.Equal("0", (string)Call(new { Function = "UserHashKeyVerify", UserId = user.UserId, HashKey = "other" })["success"]);
            Assert.Equal(1, (int)Call(new { Function = "StoreUserToken", UserId = user.UserId, UserToken = "device-1" })["data"]);
        }

        [Fact]
        public void ForgottenPasswordIsReplacedAfterTheMailedOtp()
        {
            var user = NewUser("old-pw");
            // An e-mail with no account gets success "0". A known one answers the user's id in
            // data.
            Assert.Equal("0", (string)Call(new { Function = "SendOTPForget", Email = "nobody" + App.Unique() + "@example.com" })["success"]);
            var sent = Call(new { Function = "SendOTPForget", Email = user.Email });
            Assert.Equal(user.UserId, (int)sent["data"]);
            // Setting a new password before the reset OTP is verified is refused.
            Assert.Equal("0", (string)Call(new { Function = "StoreUserPasswordForget", UserId = user.UserId, Password = "new-pw" })["success"]);
            string otp = Otp(App.LastMail(user.Email));
            Assert.Equal("0", (string)Call(new { Function = "UserOTPVerifyForget", UserId = user.UserId, OTP = otp == "1000" ? "1001" : "1000" })["success"]);
            Assert.Equal("1", (string)Call(new { Function = "UserOTPVerifyForget", UserId = user.UserId, OTP = otp })["success"]);
            // After verification the change goes through: the new password logs in and the old one
            // is refused.
            Call(new { Function = "StoreUserPasswordForget", UserId = user.UserId, Password = "new-pw" });
            Assert.Equal("1", (string)Call(new { Function = "UserPasswordverify", Email = user.Email, Password = "new-pw" })["success"]);
            Assert.Equal("0", (string)Call(new { Function = "UserPasswordverify", Email = user.Email, Password = "old-pw" })["success"]);
        }

        [Fact]
        public void WeddingIsStoredUpdatedAndListedForItsHost()
        {
            var (userId, weddingId) = NewWedding();
            Call(new { Function = "UpdateWeddingInfo", WeddinginfoId = weddingId, WeddingName = "A & B", WeddingDate = "2027-07-01",
                WeddingBudget = "25000", UserId = userId, EventTypeId = "1" });
            var info = Call(new { Function = "WeddingInfoJson", EventId = weddingId })["data"][0];
            Assert.Equal("A & B", (string)info["WeddingName"]);
            Assert.Equal(25000.0, (double)info["WeddingBudget"]);
            var events = Call(new { Function = "GetUserEvent", UserId = userId })["data"];
            // The wedding's creator appears in their own event list with RoleId 1.
            Assert.Equal(1, (int)events.Single(e => (int)e["WeddingInfoId"] == weddingId)["RoleId"]);
        }

        [Fact]
        public void CheckBrideGroomDetailsFindsTheHostOnlyByPhoneAndType()
        {
            var user = NewUser();
            var (_, weddingId) = NewWedding(user.UserId);
            // The host is found only when both the phone and GuestTypeId "3" match. Type "1" or
            // another number gives an empty list.
            var host = Call(new { Function = "CheckBrideGroomDetails", AccountId = weddingId, ContactNo = user.Mobile, GuestTypeId = "3" });
            Assert.Equal(user.UserId, (int)host["data"].Single()["UserId"]);
            Assert.Empty(Call(new { Function = "CheckBrideGroomDetails", AccountId = weddingId, ContactNo = user.Mobile, GuestTypeId = "1" })["data"]);
            Assert.Empty(Call(new { Function = "CheckBrideGroomDetails", AccountId = weddingId, ContactNo = "000", GuestTypeId = "3" })["data"]);
        }

        [Fact]
        public void WeddingImageSentInPartsIsJoinedIntoOneFile()
        {
            var (_, weddingId) = NewWedding();
            // The (byte) cast wraps, so values 0 to 299 become 0 to 255 and then 0 to 43.
            byte[] image = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            // 300 bytes give 400 base64 characters. The split at 200 is a multiple of 4, so each
            // half is whole base64 groups.
            string b64 = Convert.ToBase64String(image);
            string name = weddingId + "_wedding.png", id = "up" + weddingId;
            // Both parts share IdString, and "1/2" and "2/2" give each part's place. Only the last
            // reply answers the final weddingId_wedding.png name.
            var first = Call(new { Function = "StoreWeddingImage", WeddinginfoId = weddingId, ImageName = "wedding.png", IdString = id, ImagePart = "1/2", BaseImage = b64.Substring(0, 200) });
            Assert.NotEqual(name, (string)first["data"]);
            var last = Call(new { Function = "StoreWeddingImage", WeddinginfoId = weddingId, ImageName = "wedding.png", IdString = id, ImagePart = "2/2", BaseImage = b64.Substring(200) });
            Assert.Equal(name, (string)last["data"]);
            // The served file must equal the original 300 bytes, so the joined parts were decoded
            // in order.
            Assert.Equal(image, App.Http.GetByteArrayAsync(App.Url + "WeddingImage/" + name).Result);
            Assert.Equal(name, (string)Call(new { Function = "WeddingInfoJson", EventId = weddingId })["data"][0]["ImageName"]);
        }

        [Fact]
        public void ModulesAndFunctionsFollowTheRole()
        {
            // With UserId and EventId "0" the role alone decides the list: role 1 gets Budget and
            // role 3 does not.
            var hostModules = Call(new { Function = "ModuleListJson", RoleId = "1", UserId = "0", EventId = "0" })["data"];
            var guestModules = Call(new { Function = "ModuleListJson", RoleId = "3", UserId = "0", EventId = "0" })["data"];
            Assert.Contains(hostModules, m => (string)m["ModuleName"] == "Budget");
            Assert.DoesNotContain(guestModules, m => (string)m["ModuleName"] == "Budget");
            var (userId, weddingId) = NewWedding();
            // RoleId "3" is sent, but for the wedding's own host the list matches the role-1
            // length.
            var asHost = Call(new { Function = "ModuleListJson", RoleId = "3", UserId = userId, EventId = weddingId })["data"];
            Assert.Equal(hostModules.Count(), asHost.Count());
            var guestAlbum = Call(new { Function = "AclFunctionJson", RoleId = "3", ModuleId = "7" })["data"];
            // Module 7 for role 3 answers four function flags, the first two allowed.
            Assert.Equal(new[] { 1, 1, 0, 0 }, guestAlbum.Select(f => (int)f["Allowed"]));
        }

        [Fact]
        public void ErrorReportIsStored()
        {
            var answer = Call(new { Function = "GetErrorMessage", Message = "crash on screen 3", UserId = "1", AccountId = 2, RoleId = "1" });
            Assert.Equal("1", (string)answer["success"]);
            // The stored report answers a positive id in data.
            Assert.True((int)answer["data"] > 0);
        }

        [Fact]
        public void RequestThatDoesNotDecryptIsRefused()
        {
            // Posted directly rather than through App.Post, with an encryptedJson value the
            // service cannot decrypt.
            string body = "{\"encryptedJson\":\"bm90IGVuY3J5cHRlZA==\"}";
            var response = App.Http.PostAsync(App.Url + Login, new StringContent(body, System.Text.Encoding.UTF8, "application/json")).Result;
            string answer = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(response.Content.ReadAsStringAsync().Result);
            // The reply is a JSON string beginning with the login service's decrypt error text.
            Assert.StartsWith("Login :DecryptCipherText", answer);
        }

        [Fact]
        public void UploadFileWritesTheStream()
        {
            string name = "upload" + App.Unique() + ".bin";
            // The DCIM/ folder in the filename is dropped on save. The body is sent as raw
            // octet-stream bytes.
            var response = App.Http.PostAsync(App.Url + "UserMasterWCF/UserMasterWCF/NewFileUpload.svc/UploadFile?filename=DCIM/" + name,
                new ByteArrayContent(new byte[] { 1, 2, 3 }) { Headers = { { "Content-Type", "application/octet-stream" } } }).Result;
            Assert.Equal("true", response.Content.ReadAsStringAsync().Result);
            // The file must sit directly in the WEDDING_UPLOADS directory and hold exactly the
            // three bytes sent.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("WEDDING_UPLOADS"), name)));
        }
    }
}
