using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WeddingMgntWCF
{
    /// <summary>
    /// Decrypts the app's request (AES-256-CBC, PKCS7, base64, key and IV in web.config),
    /// reads its JSON into the properties below and encrypts the answer the same way.
    /// </summary>
    public class Varification
    {
        public bool ErrorFlag;
        public string ErrorLog;

        public int AccountId { get; set; }
        public string ActualAmount { get; set; }
        public string AddDrinkIds { get; set; }
        public string AddMenuIds { get; set; }
        public string Address { get; set; }
        public string AdultStatus { get; set; }
        public string AlbumId { get; set; }
        public string AlbumName { get; set; }
        public string AlbumPhotoId { get; set; }
        public string AssignToId { get; set; }
        public string BAmount { get; set; }
        public string BDateOfPayment { get; set; }
        public string BPayMethod { get; set; }
        public string BPaymentId { get; set; }
        public string BaseImage { get; set; }
        public string BudgetAmount { get; set; }
        public string BudgetId { get; set; }
        public string BudgetIds { get; set; }
        public string BudgetItemId { get; set; }
        public string BudgetName { get; set; }
        public string BuildingName { get; set; }
        public string BuildingRoad { get; set; }
        public string CallFlag { get; set; }
        public string CapFrom { get; set; }
        public string CapTo { get; set; }
        public string CapacityIds { get; set; }
        public string ChairId { get; set; }
        public string ChairsIds { get; set; }
        public string ChairsPerTable { get; set; }
        public string ColorName { get; set; }
        public string CommentId { get; set; }
        public string CompCount { get; set; }
        public string CompanyName { get; set; }
        public string ContactNo { get; set; }
        public string CountryId { get; set; }
        public string CurrencyCode { get; set; }
        public string CurrentJson { get; set; }
        public string DelDrinkIds { get; set; }
        public string DelMenuIds { get; set; }
        public string DeletedTables { get; set; }
        public string DialingCode { get; set; }
        public string Discription { get; set; }
        public string DressCodeIds { get; set; }
        public string DrinkId { get; set; }
        public string DrinkIds { get; set; }
        public string DrinkName { get; set; }
        public string EBody { get; set; }
        public string ESubject { get; set; }
        public string ETempId { get; set; }
        public string Email { get; set; }
        public string EntityType { get; set; }
        public string EventDate { get; set; }
        public string EventGroupId { get; set; }
        public string EventId { get; set; }
        public string EventIds { get; set; }
        public string EventName { get; set; }
        public string EventSubType { get; set; }
        public string EventSubTypeId { get; set; }
        public string EventTime { get; set; }
        public string EventType { get; set; }
        public string EventTypeId { get; set; }
        public string FAttend { get; set; }
        public string FStatus { get; set; }
        public string FirstName { get; set; }
        public int Flag { get; set; }
        public string FromDate { get; set; }
        public string FromMonth { get; set; }
        public string FromYear { get; set; }
        public string Function { get; set; }
        public string GUserId { get; set; }
        public string Gender { get; set; }
        public string Group { get; set; }
        public string GroupAccess { get; set; }
        public string GroupName { get; set; }
        public string GuestData { get; set; }
        public string GuestId { get; set; }
        public string GuestIds { get; set; }
        public string GuestName { get; set; }
        public string GuestStatus { get; set; }
        public string GuestType { get; set; }
        public string GuestTypeId { get; set; }
        public string HashKey { get; set; }
        public string IdString { get; set; }
        public string ImageName { get; set; }
        public string ImagePart { get; set; }
        public string ImageUrl { get; set; }
        public string InvitationStatus { get; set; }
        public string IsDone { get; set; }
        public string ItemId { get; set; }
        public string JsonList { get; set; }
        public string LSMId { get; set; }
        public string LastName { get; set; }
        public string Latitude { get; set; }
        public string Limit { get; set; }
        public string Locality { get; set; }
        public string Logitude { get; set; }
        public string MOrderBy { get; set; }
        public string MWFlag { get; set; }
        public string Menu { get; set; }
        public string MenuIds { get; set; }
        public string MenuName { get; set; }
        public string Message { get; set; }
        public string ModuleId { get; set; }
        public string NTableId { get; set; }
        public string NewChairNo { get; set; }
        public string NoOfChair { get; set; }
        public string NoOfTable { get; set; }
        public string Note { get; set; }
        public string NotiTypeId { get; set; }
        public string OTP { get; set; }
        public string OccId { get; set; }
        public string OccIds { get; set; }
        public string OccName { get; set; }
        public string OccTableId { get; set; }
        public string OldChairNo { get; set; }
        public string OldDrinkName { get; set; }
        public string OldMenuName { get; set; }
        public string PageNo { get; set; }
        public string ParentId { get; set; }
        public string PartnerCountryCode { get; set; }
        public string PartnerLastName { get; set; }
        public string PartnerName { get; set; }
        public string PartnerPhone { get; set; }
        public string PartnerType { get; set; }
        public string Password { get; set; }
        public string PaymentName { get; set; }
        public string PaymentReminderDate { get; set; }
        public string PaymentStatus { get; set; }
        public string PhotoComment { get; set; }
        public string PhotoLike { get; set; }
        public string PhotoUpload { get; set; }
        public string PostCode { get; set; }
        public string PostTown { get; set; }
        public int RSVPSchId { get; set; }
        public string RemFlag { get; set; }
        public string RemindDate { get; set; }
        public string RemindMe { get; set; }
        public string RoleId { get; set; }
        public int STDId { get; set; }
        public string ScheduleType { get; set; }
        public string SearchString { get; set; }
        public int Status { get; set; }
        public string TStatus { get; set; }
        public string TWDFlag { get; set; }
        public string TableIds { get; set; }
        public string TableLike { get; set; }
        public string TableName { get; set; }
        public string TableType { get; set; }
        public string TaskCatId { get; set; }
        public string TaskDate { get; set; }
        public string TaskId { get; set; }
        public string TaskIds { get; set; }
        public string TaskName { get; set; }
        public string TaskPriority { get; set; }
        public string TaskTime { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public string ToDate { get; set; }
        public string ToMonth { get; set; }
        public string ToYear { get; set; }
        public string UnpaidAmount { get; set; }
        public string UserCountryCode { get; set; }
        public string UserId { get; set; }
        public string UserLastName { get; set; }
        public string UserName { get; set; }
        public string UserPhone { get; set; }
        public string UserToken { get; set; }
        public string UserType { get; set; }
        public string VendorId { get; set; }
        public string VenueAdd { get; set; }
        public string VenueId { get; set; }
        public string VenueName { get; set; }
        public string Website { get; set; }
        public string WeddingBudget { get; set; }
        public string WeddingDate { get; set; }
        public string WeddingName { get; set; }
        public string WeddinginfoId { get; set; }
        public string cComment { get; set; }
        public string cLike { get; set; }
        public string dob { get; set; }
        public string emailAddress { get; set; }
        public string mobileno { get; set; }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["AESKey"]);
            aes.IV = Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["AESIV"]);
            return aes;
        }

        public string DecryptCipherText(string cipherText)
        {
            try
            {
                using (Aes aes = CreateAes())
                {
                    byte[] cipher = Convert.FromBase64String(cipherText);
                    byte[] plain = aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
            catch (Exception ex)
            {
                ErrorFlag = true;
                ErrorLog = ex.Message;
                return null;
            }
        }

        public string GetEncryptedJson(string plainText)
        {
            try
            {
                using (Aes aes = CreateAes())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(plainText);
                    return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
                }
            }
            catch (Exception ex)
            {
                ErrorFlag = true;
                ErrorLog = ex.Message;
                return null;
            }
        }

        /// <summary>Reads each key of the request JSON into the property of that name; arrays and objects stay JSON text.</summary>
        public bool CheckAndValidateJson(string json)
        {
            try
            {
                JsonReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
                foreach (JProperty item in JObject.Load(reader).Properties())
                {
                    PropertyInfo property = GetType().GetProperty(item.Name,
                        BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (property == null || item.Value.Type == JTokenType.Null)
                        continue;
                    string value = item.Value is JValue ? Convert.ToString(((JValue)item.Value).Value) : item.Value.ToString(Formatting.None);
                    property.SetValue(this, property.PropertyType == typeof(int) ? (object)Convert.ToInt32(value) : value);
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorFlag = true;
                ErrorLog = ex.Message;
                return false;
            }
        }
    }
}
