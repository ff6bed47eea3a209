/*
 * Runs an encrypted request dispatcher for the login and account service. Login hands the
 * encrypted JSON payload to the shared Varification object to decrypt and validate. It then routes
 * on the requested function name to one of the wrapper methods below and encrypts whatever string
 * that wrapper returns. Each wrapper forwards its arguments to a domain helper for events,
 * accounts, users, ACLs or guests, and turns a failed call into a prefixed error string. The order
 * decrypt, validate, dispatch, encrypt matters, because the switch reads the function name and
 * argument values from Varification only after CheckAndValidateJson has run on the decrypted text.
 */
namespace WeddingMgntWCF
{
    using System;
    using System.IO;
    using System.Runtime.Serialization.Json;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using System.Web;
    using System.Web.Configuration;
    using System.Web.SessionState;
    using Jayrock.Json;
    using Jayrock.Json.Conversion;
    using Event;
    using AccountUsers;
    using UserMaster;
    using ACLs;
    using ErrorHandler;
    using TaskMaster;
    using Guest;

    /// <summary>
    /// IRequiresSessionState is the ASP.NET marker interface that makes the runtime load session
    /// state for the request served by this instance.
    /// </summary>
    public class wcfLogin : IwcfLogin, IRequiresSessionState
    {
        /// <summary>
        /// Domain helpers the wrappers delegate to. After a call returns an empty string, the
        /// wrappers read the helper's ErrorLog, and for some helpers its ErrorFlag, to decide
        /// whether that call failed.
        /// </summary>
        private EventMgntXMLJson ocEvent = new EventMgntXMLJson();
        private UserAccountJson ocUserAcc = new UserAccountJson();
        private GuestXMLJson ocGuest = new GuestXMLJson();
        private UserJson ocUser = new UserJson();
        private ACL ocACL = new ACL();
        /// <summary>
        /// Shared by Login for decryption, validation and encryption. Its ErrorFlag and ErrorLog
        /// describe the last failing step, and its properties supply the function name and
        /// arguments that are dispatched.
        /// </summary>
        private Varification ocVerification = new Varification();
        private int cAccountid;
        /// <summary>
        /// Only Login's catch block uses this, to record a failure message with the tag "Wedding"
        /// before replying.
        /// </summary>
        ErrorHandlerClass ocErrror = new ErrorHandlerClass();

        readonly HttpContext context;
        /// <summary>
        /// Captures HttpContext.Current when the instance is created. That value is null if
        /// construction happens outside an ASP.NET request.
        /// </summary>
        public wcfLogin()
        {
            context = HttpContext.Current;
        }

        /// <summary>
        /// Returns one of two things: the encrypted output of the dispatched wrapper, or, if any
        /// step here throws, the plain unencrypted text "Login :" followed by the exception
        /// message. A caller has to tell the two apart by content.
        /// </summary>
        public string Login(UserInfo objUser)
        {
            try
            {
                string strOutputI = string.Empty;
                string strParent = string.Empty;
                // Absolute path of the WeddingImage folder under the application root, built on
                // every request. Only the StoreWeddingImage case uses it.
                string sImg = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, "WeddingImage/");
                string strInputJson = ocVerification.DecryptCipherText(objUser.encryptedJson);
                // A null result means decryption failed. ErrorFlag decides whether ErrorLog
                // supplies the reason or a fixed message is thrown instead.
                if (strInputJson == null)
                {
                    if (ocVerification.ErrorFlag == true)
                        throw new Exception("DecryptCipherText" + ocVerification.ErrorLog);
                    else
                        throw new Exception("Unknown Exception in GetEncryptedJson");
                }
                string strOutputJsonLogin;
                Boolean bret;
                // Validation has to succeed before the switch, because the function name and every
                // argument below are read from the Varification object afterwards.
                bret = ocVerification.CheckAndValidateJson(strInputJson);
                if (bret == false)
                {
                    if (ocVerification.ErrorFlag == true)
                        throw new Exception("CheckAndValidateJson" + ocVerification.ErrorLog);
                    else
                        throw new Exception("Unknown Exception in CheckAndValidateJson");
                }
                // An unknown or missing function name matches no case, so strOutputI stays empty
                // and an encrypted empty string goes back as a normal reply. The Convert calls
                // turn null into 0 or DateTime.MinValue and throw FormatException on text they
                // cannot parse; that exception ends in the catch below.
                switch (ocVerification.Function)
                {
                    case "EventList":
                        strOutputI = EventList();
                        break;
                    case "CountryList":
                        strOutputI = GetCountryList();
                        break;
                    case "SignUp":
                        // Converts date of birth, gender, parent id and adult status from the
                        // request values before the user is stored.
                        strOutputI = StoreAccountDetails(ocVerification.FirstName, ocVerification.LastName,
                            Convert.ToDateTime(ocVerification.dob), ocVerification.mobileno,
                            ocVerification.emailAddress, ocVerification.Address, Convert.ToInt32(ocVerification.Gender),
                            Convert.ToInt32(ocVerification.ParentId), Convert.ToInt32(ocVerification.AdultStatus), ocVerification.DialingCode, ocVerification.Password);
                        break;
                    case "CountryLike":
                        strOutputI = GetCountryLike(ocVerification.SearchString);
                        break;
                    case "MobileOTPGenrate":
                        strOutputI = MobileOTPGenrate(ocVerification.mobileno, ocVerification.DialingCode);
                        break;
                    case "MobileOTPVerify":
                        strOutputI = MobileOTPVerify(ocVerification.mobileno, ocVerification.OTP, ocVerification.DialingCode);
                        break;
                    case "ModuleListJson":
                        strOutputI = ModuleListJson(Convert.ToInt32(ocVerification.RoleId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.EventId));
                        break;
                    case "AclFunctionJson":
                        strOutputI = AclFunctionJson(Convert.ToInt32(ocVerification.RoleId), Convert.ToInt32(ocVerification.ModuleId));
                        break;
                    case "WeddingInfoJson":
                        strOutputI = GetWeddingInfo(Convert.ToInt32(ocVerification.EventId));
                        break;
                    case "StoreWeddingInfo":
                        strOutputI = StoreWeddingInfo(ocVerification.WeddingName, Convert.ToDateTime(ocVerification.WeddingDate),
                            Convert.ToDouble(ocVerification.WeddingBudget), Convert.ToInt32(ocVerification.UserId), ocVerification.OccName, 
                            Convert.ToInt32(ocVerification.EventTypeId));
                        break;
                    case "UpdateWeddingInfo":
                        strOutputI = UpdateWeddingInfo(Convert.ToInt32(ocVerification.WeddinginfoId), ocVerification.WeddingName, 
                            Convert.ToDateTime(ocVerification.WeddingDate),
                            Convert.ToDouble(ocVerification.WeddingBudget), Convert.ToInt32(ocVerification.UserId),
                            Convert.ToInt32(ocVerification.EventTypeId));
                        break;
                    case "CheckBrideGroomDetails":
                        strOutputI = CheckBrideGroomDetails(Convert.ToInt32(ocVerification.AccountId), ocVerification.ContactNo,
                            Convert.ToInt32(ocVerification.GuestTypeId));
                        break;
                    case "UserHashKeyVerify":
                        strOutputI = UserHashKeyVerify(Convert.ToInt32(ocVerification.UserId), ocVerification.HashKey);
                        break;
                    case "StoreWeddingImage":
                        // sImg is passed as the target directory, so the image is handled under
                        // the application's WeddingImage folder.
                        strOutputI = StoreWeddingImage(Convert.ToInt32(ocVerification.WeddinginfoId), ocVerification.ImageName, 
                            ocVerification.IdString, ocVerification.ImagePart, ocVerification.BaseImage, sImg);
                        break;
                    case "GetUserEvent":
                        strOutputI = GetUserEvent(Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "StoreUserToken":
                        strOutputI = StoreUserToken(Convert.ToInt32(ocVerification.UserId), ocVerification.UserToken);
                        break;
                    case "UserPasswordverify":
                        strOutputI = UserPasswordVerify(ocVerification.Email, ocVerification.Password);
                        break;
                    case "UserOTPVerify":
                        strOutputI = UserOTPVerify(Convert.ToInt32(ocVerification.UserId), ocVerification.OTP, ocVerification.emailAddress, 
                            ocVerification.FirstName, ocVerification.LastName, Convert.ToInt32(ocVerification.UserId), ocVerification.Password); 
                        break;
                    case "SendOTPForget":
                        strOutputI = SendOTPForget(ocVerification.Email);
                        break;
                    case "UserOTPVerifyForget":
                        strOutputI = UserOTPVerifyForget(Convert.ToInt32(ocVerification.UserId), ocVerification.OTP);
                        break;
                    case "StoreUserPasswordForget":
                        strOutputI = StoreUserPasswordForget(Convert.ToInt32(ocVerification.UserId), ocVerification.Password);
                        break;
                    // Calls the local GetErrorMessage wrapper, which forwards to the user helper,
                    // not the error handler method used in the catch block.
                    case "GetErrorMessage":
                        strOutputI = GetErrorMessage(ocVerification.Message, Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.RoleId));
                        break;
                }
                
                // Wrapper error strings such as "ModuleListJson :reason" are encrypted here just
                // like real results. Only failures in decryption, validation, argument conversion
                // or encryption reach the catch below.
                strOutputJsonLogin = ocVerification.GetEncryptedJson(strOutputI);
                if (strOutputJsonLogin == null)
                {
                    if (ocVerification.ErrorFlag == true)
                        throw new Exception("GetEncryptedJson" + ocVerification.ErrorLog);
                    else
                        throw new Exception("Unknown Exception in GetEncryptedJson");
                }
                return strOutputJsonLogin;
            }
            catch (Exception ex)
            {
                // Records the failure and then returns it. This reply is not encrypted, unlike
                // every reply that reaches the return above.
                ocErrror.GetErrorMessage("Loginerror :" + ex.Message, "Wedding");
                return "Login :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern: any empty result from the helper counts as failure, and its ErrorLog
        /// becomes the message. For example, an ErrorLog of "timeout" yields "EventList :timeout".
        /// </summary>
        public string EventList()
        {
            try
            {
                string EventListJson = ocEvent.GetEventListForSignUpJson();
                if (EventListJson == string.Empty)
                    throw new Exception(ocEvent.ErrorLog);
                return EventListJson;
            }
            catch (Exception ex)
            {
                return "EventList :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern over the account helper's country list. An empty list is always reported
        /// as an error and never returned as empty.
        /// </summary>
        public string GetCountryList()
        {
            try
            {
                string CountryList = ocUserAcc.GetCountryListJson();
                if (CountryList == string.Empty)
                    throw new Exception(ocUserAcc.ErrorLog);
                return CountryList;
            }
            catch (Exception ex)
            {
                return "GetCountryList :" + ex.Message;
            }
        }

        /// <summary>
        /// Passes a fixed 0 to StoreUser between the parent id and the adult status. StoreUser
        /// takes mobile number and email first, so its argument order differs from this method's
        /// parameter order.
        /// </summary>
        public string StoreAccountDetails(string vFirstName, string vLastName, DateTime vdob, string vmobileno, 
            string vemailAddress, string vAddress, int vGenderId, int vParentId, int vAdultStatus, string vDialingCode, string vPassword)
        {
           
            try
            {
                string strRetSignup = ocUser.StoreUser(vmobileno, vemailAddress, vFirstName, vLastName, vAddress, 
                   vGenderId, vdob, vParentId, 0, vAdultStatus, vDialingCode, vPassword);
                // Strict pattern: an empty result from StoreUser always becomes
                // "StoreAccountDetails :" followed by the user helper's ErrorLog.
                if (strRetSignup == string.Empty)
                    throw new Exception(ocUser.ErrorLog);

                return strRetSignup;
            }
            catch (Exception ex)
            {
                return "StoreAccountDetails :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern. The search text is passed unchanged to the account helper, so a search
        /// with no matches is reported as an error whenever the helper returns an empty string.
        /// </summary>
        public string GetCountryLike(string vCountry)
        {
            try
            {
                string CountryList = ocUserAcc.GetCountryLikeJson(vCountry);
                if (CountryList == string.Empty)
                    throw new Exception(ocUserAcc.ErrorLog);
                return CountryList;
            }
            catch (Exception ex)
            {
                return "GetCountryLike :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern: an empty result raises only when ErrorFlag is set. Otherwise the empty
        /// string is returned as a normal answer and encrypted by Login.
        /// </summary>
        public string MobileOTPGenrate(string vMobileNumber,string vDialingCode)
        {
            
            try
            {
                string MobileOTP = ocUser.MobileOTPGenrate(vMobileNumber, vDialingCode);
                // The inner if is the only statement of the outer one, so both conditions must
                // hold before anything is thrown.
                if (MobileOTP == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return MobileOTP;
            }
            catch (Exception ex)
            {
                return "MobileOTPGenrate :" + ex.Message;
            }
        }

        public string MobileOTPVerify(string vMobileNumber, string vUOTP, string vDialingCode)
        {

            try
            {
               
                // Mobile number, OTP and dialing code go to the user helper as received. An empty
                // answer with ErrorFlag clear passes through as a non-error result.
                string MobileOTP = ocUser.MobileOTPVerify(vMobileNumber, vUOTP, vDialingCode);
                if (MobileOTP == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return MobileOTP;
            }
            catch (Exception ex)
            {
                return "MobileOTPVerify :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern over the ACL helper. Role, user and event ids arrive already converted by
        /// Login, so a missing value shows up here as 0.
        /// </summary>
        public string ModuleListJson(int vRoleId, int vUserId, int vEventId)
        {
            try
            {
                string ModuleJson = ocACL.GetModuleListJson(vRoleId,vUserId,vEventId);
                if (ModuleJson == string.Empty)
                    throw new Exception(ocACL.ErrorLog);
                return ModuleJson;
            }
            catch (Exception ex)
            {
                return "ModuleListJson :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern. An empty function list for the given role and module is reported as an
        /// error, not as an empty permission set.
        /// </summary>
        public string AclFunctionJson(int vRoleId, int vModuleId)
        {
            try
            {
                string AclJson = ocACL.GetAclFunctionJson(vRoleId, vModuleId);
                if (AclJson == string.Empty)
                    throw new Exception(ocACL.ErrorLog);
                return AclJson;
            }
            catch (Exception ex)
            {
                return "AclFunctionJson :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern: an empty wedding-info result from the user helper is always turned into
        /// an error string.
        /// </summary>
        public string GetWeddingInfo(int vEventId)
        {
            try
            {
                string WeddingJson = ocUser.GetWeddingInfo(vEventId);
                if (WeddingJson == string.Empty)
                    throw new Exception(ocUser.ErrorLog);
                return WeddingJson;
            }
            catch (Exception ex)
            {
                return "GetWeddingInfo :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern. Login has already converted the date and budget, so a bad date or number
        /// fails there, before this method runs.
        /// </summary>
        public string StoreWeddingInfo(string vWeddingName,DateTime vWeddingDate,double vWeddingBudget, int vUserId,string vOccName,
            int vEventTypeId)
        {
            try
            {
                string WeddingJson = ocUser.StoreWeddingInfo(vWeddingName,vWeddingDate,vWeddingBudget,vUserId,vOccName,
                    vEventTypeId);
                if (WeddingJson == string.Empty)
                    throw new Exception(ocUser.ErrorLog);
                return WeddingJson;
            }
            catch (Exception ex)
            {
                return "StoreWeddingInfo :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern. Login fills vUpdtaedBy from the request's UserId.
        /// </summary>
        public string UpdateWeddingInfo(int vWedInfoId, string vWeddingName, DateTime vWeddingDate, double vWeddingBudget,
            int vUpdtaedBy, int vEventTypeId)
        {
            try
            {
                string WeddingJson = ocUser.UpdateWeddingInfo(vWedInfoId, vWeddingName, vWeddingDate, vWeddingBudget,
                    vUpdtaedBy , vEventTypeId);
                if (WeddingJson == string.Empty)
                    throw new Exception(ocUser.ErrorLog);
                return WeddingJson;
            }
            catch (Exception ex)
            {
                return "UpdateWeddingInfo :" + ex.Message;
            }
        }

        /// <summary>
        /// Uses the guest helper, so failure details come from ocGuest.ErrorLog rather than from
        /// the user helper.
        /// </summary>
        public string CheckBrideGroomDetails(int vAccountId, string vPhoneNumber, int vGuestTypeId)
        {
            try
            {
                string BrideJson = ocGuest.CheckBrideGroomDetails(vAccountId, vPhoneNumber, vGuestTypeId);
                if (BrideJson == string.Empty)
                    throw new Exception(ocGuest.ErrorLog);
                return BrideJson;
            }
            catch (Exception ex)
            {
                return "CheckBrideGroomDetails :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern: an empty result with the user helper's ErrorFlag clear is returned as
        /// is.
        /// </summary>
        public string UserHashKeyVerify(int vUserId, string vHashKey)
        {
            try
            {
                string UserHashKey = ocUser.UserHashKeyVerify(vUserId, vHashKey);
                if (UserHashKey == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return UserHashKey;
            }
            catch (Exception ex)
            {
                return "UserHashKeyVerify :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern on the event helper. An empty result with ocEvent.ErrorFlag clear is
        /// returned unchanged, and the image data and path go through untouched.
        /// </summary>
        public string StoreWeddingImage(int vWeddingInfoId,string vImageName, string IdString, 
            string ImagePart, string vBaseImage,string vImgPath)
        {
            try
            {
            
                string WeddingImg = ocEvent.StoreWeddingImage(vWeddingInfoId,vImageName,IdString,ImagePart,vBaseImage,
                    vImgPath);
                if (WeddingImg == string.Empty)
                    if (ocEvent.ErrorFlag == true)
                        throw new Exception(ocEvent.ErrorLog);
                return WeddingImg;
            }
            catch (Exception ex)
            {
                return "StoreWeddingImage :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern: an empty event list for the user is always reported as an error.
        /// </summary>
        public string GetUserEvent(int vUserId)
        {
            try
            {
                string UserEvent = ocUser.GetUserEvent(vUserId);
                if (UserEvent == string.Empty)
                    throw new Exception(ocUser.ErrorLog);
                return UserEvent;
            }
            catch (Exception ex)
            {
                return "GetUserEvent :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern. The token string is forwarded as received.
        /// </summary>
        public string StoreUserToken(int vUserId, string vToken)
        {
            try
            {
                string Token = ocUser.StoreUserToken(vUserId, vToken);
                if (Token == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return Token;
            }
            catch (Exception ex)
            {
                return "StoreUserToken :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern: an empty result without ErrorFlag set is returned to Login as an
        /// ordinary empty reply.
        /// </summary>
        public string UserPasswordVerify(string vEmail, string vPassword)
        {
            try
            {
                string Password = ocUser.UserPasswordVerify(vEmail, vPassword);
                if (Password == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return Password;
            }
            catch (Exception ex)
            {
                return "UserPasswordVerify :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern. Every value is forwarded in the order the user helper expects.
        /// </summary>
        public string UserOTPVerify(int vUserId, string vUOTP, string vUserEmail, string vFirstName,string vLastName, int vCreatedBy ,string vPassword)
        {
            try
            {   
                string MailOtp = ocUser.UserOTPVerify(vUserId, vUOTP,vUserEmail,vFirstName,vLastName,vCreatedBy,vPassword);
                if (MailOtp == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return MailOtp;
            }
            catch (Exception ex)
            {
                return "UserOTPVerify :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern: whether an empty result is an error depends only on the user helper's
        /// ErrorFlag.
        /// </summary>
        public string SendOTPForget(string vEmail)
        {
            try
            {
                string Mail = ocUser.SendOTPForget(vEmail);
                if (Mail == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return Mail;
            }
            catch (Exception ex)
            {
                return "SendOTPForget :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern. It checks the OTP for the given user id through the user helper.
        /// </summary>
        public string UserOTPVerifyForget(int vUserId, string vUOTP)
        {
            try
            {
                string MailOtp = ocUser.UserOTPVerifyForget(vUserId, vUOTP);
                if (MailOtp == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return MailOtp;
            }
            catch (Exception ex)
            {
                return "UserOTPVerifyForget :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern. The new password is forwarded as received.
        /// </summary>
        public string StoreUserPasswordForget(int vUserId, string vPassword)
        {
            try
            {
                string Password = ocUser.StoreUserPasswordForget(vUserId, vPassword);
                if (Password == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return Password;
            }
            catch (Exception ex)
            {
                return "StoreUserPasswordForget :" + ex.Message;
            }
        }

        /// <summary>
        /// Lenient pattern. The message and ids go to the user helper's GetErrorMessage.
        /// </summary>
        public string GetErrorMessage(string message, int vUserId, int vEventId, int vRoleId)
        {
            try
            {
                string Error = ocUser.GetErrorMessage(message, vUserId, vEventId, vRoleId);
                if (Error == string.Empty)
                    if (ocUser.ErrorFlag == true)
                        throw new Exception(ocUser.ErrorLog);
                return Error;
            }
            catch (Exception ex)
            {
                return "StoreUserPasswordForget :" + ex.Message;
            }
        }
    }
}
