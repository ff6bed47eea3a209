/*
 * Receives an encrypted JSON request, decrypts and validates it through a shared Varification
 * object, and uses the function name found there to pick one of many task, vendor and budget
 * operations. Each operation is a thin wrapper: it calls a backend object (TaskMgntXML, VendorJson
 * or BudgetMgntXML), treats an empty result as failure by throwing that backend's ErrorLog, and
 * catches this to return a plain error string prefixed with its own name. Whatever string the
 * chosen wrapper returns, data or error text, is then encrypted by the same Varification object
 * and sent back. The request's fields live on that one Varification instance, so decrypt,
 * validate, dispatch and encrypt must run in that order on it.
 */
using System;
using System.ServiceModel;
using System.IO;
using System.ServiceModel.Web;
using System.Collections.Generic;
using System.Web;
using ErrorHandler;
using Jayrock.Json;
using Common;
using LoveStoryMaster;
using TableChairsMaster;
using TaskMaster;
using RSVP;
using PhotoAlbum;
using Budgets;
using Guest;
using Event;
using Vendor;
using UserMaster;
using ACLs;
using AccountUsers;

namespace WeddingMgntWCF
{
    /// <summary>
    /// Service class behind the IwcfTasks contract; Tasks is the routing entry point, and the
    /// public methods below do no decryption or validation of their own, so code that calls them
    /// directly passes plain values.
    /// </summary>
    public class wcfTasks : IwcfTasks, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Writes diagnostic text through GetErrorMessage under the "Wedding" tag; used by the
        /// catch in Tasks and by the wrappers that log before returning their error string.
        /// </summary>
        ErrorHandlerClass ocErrror = new ErrorHandlerClass();
        /// <summary>
        /// Backend for every task operation and GetTop5PenddingTaskMix; its ErrorLog supplies the
        /// exception message whenever one of its calls returns an empty string.
        /// </summary>
        TaskMgntXML ocTask = new TaskMgntXML();
        /// <summary>
        /// Holds the state of one request: after DecryptCipherText and CheckAndValidateJson, the
        /// switch in Tasks reads Function and the field values from it, and ErrorFlag with ErrorLog
        /// describe a failed step. GetEncryptedJson is called on this same instance at the end.
        /// </summary>
        Varification ocVerification = new Varification();
        /// <summary>
        /// Backend for all vendor operations, from category lookups to addresses, images,
        /// availability and login checks; its ErrorLog becomes the message when a call returns an
        /// empty string.
        /// </summary>
        VendorJson ocVendor = new VendorJson();
        /// <summary>
        /// Budget backend; in this class only GetItemMaster calls it.
        /// </summary>
        BudgetMgntXML ocBudget = new BudgetMgntXML();

        #region Common
        ///------------------------------------------------------------------------------------
        /// <summary>
        /// Tasks
        /// </summary>
        /// <param name="objTask">TaskInfo</param>
        /// <returns>String</returns>
        /// <purpose>Submit a Json encrip string and return Json encrip string to the caller.
        /// This is the base method of this class.</purpose>
        ///------------------------------------------------------------------------------------
        public string Tasks(TaskInfo objTask)
        {
            // Any exception from decryption, validation, a Convert call in the switch or
            // encryption lands in the single catch at the end, which returns plain text instead of
            // an encrypted reply.
            try
            {
                string callFuncReturn = string.Empty;
                // Absolute path of a GoogleJson folder under the application root, built once per
                // request; only StoreTaskMgnt and UpdateTaskMgnt receive it.
                string physicalpath = Path.Combine(HttpRuntime.AppDomainAppPath, "GoogleJson/"); 
                Dictionary<string, string> dic = new Dictionary<string, string>();
                String Googleresult = string.Empty;

                // A null return marks failure. When ErrorFlag is set, ErrorLog is appended to the
                // step name to form the message; otherwise a fixed generic message is thrown.
                string decryptedText = ocVerification.DecryptCipherText(objTask.encryptedJson);
                if (decryptedText == null)
                {
                    if (ocVerification.ErrorFlag == true)
                        throw new Exception("DecryptCipherText" + ocVerification.ErrorLog);
                    else
                        throw new Exception("Unknown Exception in GetEncryptedJson");
                }
                // Runs after decryption and before the switch. Nothing in this method sets
                // Function or the field values between here and the switch, so they come from
                // these two calls on ocVerification; a false result stops the request before any
                // backend is touched.
                bool b = ocVerification.CheckAndValidateJson(decryptedText);
                if (b == false)
                {
                    if (ocVerification.ErrorFlag == true)
                        throw new Exception("CheckAndValidateJson" + ocVerification.ErrorLog);
                    else
                        throw new Exception("Unknown Exception in CheckAndValidateJson");
                }

                
                // Matches Function exactly and case-sensitively. A name with no case leaves
                // callFuncReturn as an empty string, which is still encrypted and returned as if
                // it were a result. All Convert calls in a case run before the target method, so
                // an unconvertible field throws here and ends up as a "Tasks :" message.
                switch (ocVerification.Function)
                {
                    case "StoreTaskMgnt":
                        // UserId is passed as the creating user and physicalpath as the GoogleJson
                        // folder; RemindMe, TaskTime and RemindDate go through without conversion.
                        callFuncReturn = StoreTaskMgnt(ocVerification.TaskName, Convert.ToInt32(ocVerification.TaskPriority), Convert.ToDateTime(ocVerification.TaskDate), Convert.ToInt32(ocVerification.TaskCatId), ocVerification.Note, Convert.ToInt32(ocVerification.AssignToId), Convert.ToInt32(ocVerification.IsDone), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId),ocVerification.RemindMe,ocVerification.TaskTime,ocVerification.RemindDate,physicalpath);
                        break;
                    case "GetTaskDetails":
                        // Month and year bounds plus status, page size and page number; the
                        // wrapper adds an empty search text for the backend.
                        callFuncReturn = GetTaskDetails(Convert.ToInt32(ocVerification.FromMonth), Convert.ToInt32(ocVerification.ToMonth), Convert.ToInt32(ocVerification.FromYear), Convert.ToInt32(ocVerification.ToYear), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TStatus), Convert.ToInt32(ocVerification.Limit), Convert.ToInt32(ocVerification.PageNo));
                        break;
                    case "GetTaskdetailsByID":
                        // Fetches one task, scoped by both TaskId and AccountId.
                        callFuncReturn = GetTaskdetailsByID(Convert.ToInt32(ocVerification.TaskId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetCategoryMaster":
                        callFuncReturn=GetCategoryMaster();
                        break;
                    case "GetGuestLike":
                        // GuestName is passed through as text for the backend's guest name match
                        // within the account.
                        callFuncReturn =GetGuestLike(ocVerification.GuestName, Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "CreateCalender":
                        callFuncReturn=CreateCalender(Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "UpdateTaskMgnt":                        
                        // Same field set as StoreTaskMgnt plus TaskId; here UserId fills the
                        // wrapper's vUpdatedBy parameter.
                        callFuncReturn = UpdateTaskMgnt(Convert.ToInt32(ocVerification.TaskId), ocVerification.TaskName, Convert.ToInt32(ocVerification.TaskPriority), Convert.ToDateTime(ocVerification.TaskDate), Convert.ToInt32(ocVerification.TaskCatId), ocVerification.Note, Convert.ToInt32(ocVerification.AssignToId), Convert.ToInt32(ocVerification.IsDone), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId), ocVerification.RemindMe, ocVerification.TaskTime, ocVerification.RemindDate,physicalpath);
                        break;
                    case "DeleteTaskMgnt":
                        callFuncReturn = DeleteTaskMgnt(Convert.ToInt32(ocVerification.TaskId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "UpdateIsDone":
                        // The IsDone field becomes the vStatus argument of UpdateIsDoneStatus.
                        callFuncReturn = UpdateIsDoneStatus(Convert.ToInt32(ocVerification.TaskId), Convert.ToInt32(ocVerification.IsDone), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "DeleteBulkTaskMgnt":
                        // TaskIds goes through as one string, so its format is whatever
                        // ocTask.DeleteBulkTaskMgnt accepts; AccountId is passed without
                        // conversion.
                        callFuncReturn = DeleteBulkTaskMgnt(ocVerification.TaskIds, ocVerification.AccountId);
                        break;
                    case "GetTop5PenddingTask":
                        // AccountId goes through unconverted while UserId is converted; the NoDate
                        // and Mix variants below use the same argument pattern.
                        callFuncReturn = GetTop5PenddingTask(ocVerification.AccountId, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetUserTask":
                        // AssignToId, not UserId, fills the user parameter, so the user filter
                        // here is the assignee id.
                        callFuncReturn = GetUserTask(Convert.ToInt32(ocVerification.AssignToId), ocVerification.AccountId, Convert.ToInt32(ocVerification.TStatus));
                        break;
                    case "GetTaskDetailsUser":
                        // Like GetTaskDetails but with a user filter, again taken from AssignToId,
                        // and without paging values.
                        callFuncReturn = GetTaskDetailsUser(Convert.ToInt32(ocVerification.FromMonth), Convert.ToInt32(ocVerification.ToMonth), Convert.ToInt32(ocVerification.FromYear), Convert.ToInt32(ocVerification.ToYear), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TStatus), Convert.ToInt32(ocVerification.AssignToId));
                        break;
                    case "GetMonthlyTaskDetails":
                        // Argument order is account, status, search text, page size, page number,
                        // then user.
                        callFuncReturn = GetMonthlyTaskDetails(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TStatus), ocVerification.SearchString, Convert.ToInt32(ocVerification.Limit), Convert.ToInt32(ocVerification.PageNo), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetTaskDetailsRange":
                        // FromDate and ToDate are taken with .Date, so any time of day is dropped
                        // before the wrapper is called.
                        callFuncReturn = GetTaskDetailsRange(ocVerification.FromDate.Date, ocVerification.ToDate.Date, Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TStatus), Convert.ToInt32(ocVerification.Limit), Convert.ToInt32(ocVerification.PageNo), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetTaskWithoutDate":
                        callFuncReturn = GetTaskWithoutDate(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TStatus));
                        break;
                    case "GetTop5PenddingTaskNoDate":
                        callFuncReturn = GetTop5PenddingTaskNoDate(ocVerification.AccountId, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetMonthlyTaskDetailsUser":
                        // Argument order differs from GetMonthlyTaskDetails: UserId comes before
                        // Limit and PageNo here.
                        callFuncReturn = GetMonthlyTaskDetailsUser(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TStatus), ocVerification.SearchString, Convert.ToInt32(ocVerification.UserId),Convert.ToInt32(ocVerification.Limit), Convert.ToInt32(ocVerification.PageNo));
                        break;
                    case "GetTaskFilterAllData":
                        // AccountId fills the wrapper's vEventId parameter and UserId is passed
                        // before it; TWDFlag and SearchString pass through unconverted, and both
                        // dates are cut to midnight.
                        callFuncReturn = GetTaskFilterAllData(ocVerification.FromDate.Date, ocVerification.ToDate.Date, Convert.ToInt32(ocVerification.TStatus), Convert.ToInt32(ocVerification.Limit), Convert.ToInt32(ocVerification.PageNo), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId),Convert.ToInt32(ocVerification.RoleId),ocVerification.TWDFlag,ocVerification.SearchString);
                        break;

                    case "GetVendorByCateId":
                        // TaskCatId doubles as the vendor category id in every vendor case.
                        callFuncReturn = GetVendorByCateId(Convert.ToInt32(ocVerification.TaskCatId));
                        break;
                    case "StoreEventVendor":
                        // The account id is passed as the event id of the vendor link, with
                        // TaskCatId as category and UserId as the acting user.
                        callFuncReturn = StoreEventVendor(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TaskCatId), Convert.ToInt32(ocVerification.VendorId),Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "DeleteEventVendor":
                        // Takes the same event, category and vendor triple as StoreEventVendor,
                        // without a user id.
                        callFuncReturn = DeleteEventVendor(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TaskCatId), Convert.ToInt32(ocVerification.VendorId));
                        break;
                    case "GetVendorSearch":
                        // SearchString is passed as text here, unlike SearchVendorLogiLati where
                        // the same field is converted to a number.
                        callFuncReturn = GetVendorSearch(Convert.ToInt32(ocVerification.TaskCatId), ocVerification.SearchString,Convert.ToInt32(ocVerification.AccountId),Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetEventUserVendorDetails":
                        callFuncReturn = GetEventUserVendorDetails(Convert.ToInt32(ocVerification.TaskCatId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), ocVerification.SearchString);
                        break;
                    case "GetEventUserVendorCount":
                        callFuncReturn = GetEventUserVendorCount(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetVendorDetailsById":
                        // The vendor id argument is read from the VenueId field, while the other
                        // vendor cases read VendorId.
                        callFuncReturn = GetVendorDetailsById(Convert.ToInt32(ocVerification.VenueId), Convert.ToInt32(ocVerification.TaskCatId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetVendorsList":
                        // CapFrom and CapTo are passed without conversion as the capacity bounds.
                        callFuncReturn = GetVendorsList(Convert.ToInt32(ocVerification.TaskCatId),Convert.ToInt32(ocVerification.AccountId),Convert.ToInt32(ocVerification.UserId),ocVerification.CapFrom,ocVerification.CapTo);
                        break;
                    case "GetCapacityMaster":
                        callFuncReturn = GetCapacityMaster();
                        break;
                    case "StoreEventVendorBook":
                        // Same argument pattern as StoreEventVendor but routed to the booking call
                        // on the backend.
                        callFuncReturn = StoreEventVendorBook(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TaskCatId), Convert.ToInt32(ocVerification.VendorId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "DeleteEventVendorBook":
                        callFuncReturn = DeleteEventVendorBook(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.TaskCatId), Convert.ToInt32(ocVerification.VendorId));  
                        break;
                    case "GetCategoryVendor":
                        callFuncReturn = GetCategoryVendor();
                        break;
                    case "StoreVendor":
                        // CapacityIds goes through Convert.ToInt32, so it must hold a single value
                        // convertible to an int; the other fields pass through as they are.
                        callFuncReturn = StoreVendor(ocVerification.CompanyName, ocVerification.FirstName, ocVerification.LastName, ocVerification.Website, ocVerification.Email, ocVerification.Address, ocVerification.mobileno, ocVerification.UserCountryCode, Convert.ToInt32(ocVerification.TaskCatId), ocVerification.Password , Convert.ToInt32(ocVerification.CapacityIds));
                        break;
                    case "UpdateVendor":
                        // Only names, website, mobile number and country code can change through
                        // this case; company name, email and password are not passed.
                        callFuncReturn = UpdateVendor(Convert.ToInt32(ocVerification.VendorId), ocVerification.FirstName, ocVerification.LastName, ocVerification.Website, ocVerification.mobileno, ocVerification.UserCountryCode);
                        break;
                    case "VendorOTPVerify":
                        // OTP is converted to an int before it reaches the backend check.
                        callFuncReturn = VendorOTPVerify(Convert.ToInt32(ocVerification.VendorId), Convert.ToInt32(ocVerification.OTP));
                        break;
                    case "VendorPasswordVerify":
                        // Email and Password are passed unconverted to the backend check.
                        callFuncReturn = VendorPasswordVerify(ocVerification.Email, ocVerification.Password);
                        break;
                    case "GetImageType":
                        callFuncReturn = GetImageType();
                        break;
                    case "GetVendorImg":
                        callFuncReturn = GetVendorImg(Convert.ToInt32(ocVerification.VendorId));
                        break;
                    case "StoreVendorAddress":
                        // Address parts, including CountryId, Logitude and Latitude, go through as
                        // text; only VendorId is converted.
                        callFuncReturn = StoreVendorAddress(Convert.ToInt32(ocVerification.VendorId), ocVerification.BuildingName, ocVerification.BuildingRoad, ocVerification.Locality, ocVerification.CountryId, ocVerification.PostTown, ocVerification.PostCode, ocVerification.Logitude, ocVerification.Latitude); 
                        break;
                    case "GetVendorAddress":
                        callFuncReturn = GetVendorAddress(Convert.ToInt32(ocVerification.VendorId)); 
                        break;
                    case "UpdateVendorAddress":
                        callFuncReturn = UpdateVendorAddress(Convert.ToInt32(ocVerification.VendorId), ocVerification.BuildingName, ocVerification.BuildingRoad, ocVerification.Locality, ocVerification.CountryId, ocVerification.PostTown, ocVerification.PostCode, ocVerification.Logitude, ocVerification.Latitude); 
                        break;
                    case "GetVendorDetails":
                        callFuncReturn = GetVendorDetails(Convert.ToInt32(ocVerification.VendorId)); 
                        break;
                    case "DeleteVendorImage":
                        // The ImagePart field becomes the wrapper's vImgId argument.
                        callFuncReturn = DeleteVendorImage(Convert.ToInt32(ocVerification.VendorId), Convert.ToInt32(ocVerification.ImagePart));
                        break;
                    case "SearchVendorLogiLati":
                        // SearchString is reused as the distance: text such as "10" becomes 10,
                        // while text that is not a whole number makes Convert.ToInt32 throw, which
                        // the outer catch turns into a "Tasks :" reply. Logitude and Latitude are
                        // passed through Convert.ToString.
                        callFuncReturn = SearchVendorLogiLati(Convert.ToString(ocVerification.Logitude), Convert.ToString(ocVerification.Latitude),Convert.ToInt32(ocVerification.SearchString), Convert.ToInt32(ocVerification.TaskCatId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), ocVerification.CapFrom, ocVerification.CapTo); 
                        break;
                    case "StoreVendorAvail":
                        // Passes FromDate with its time of day intact, unlike GetVendorAvail,
                        // whose wrapper cuts its dates to midnight.
                        callFuncReturn = StoreVendorAvail(Convert.ToInt32(ocVerification.VendorId), Convert.ToDateTime(ocVerification.FromDate));
                        break;
                    case "GetVendorAvail":
                        // Both bounds are converted here, and the wrapper then takes .Date of
                        // each.
                        callFuncReturn = GetVendorAvail(Convert.ToInt32(ocVerification.VendorId), Convert.ToDateTime(ocVerification.FromDate), Convert.ToDateTime(ocVerification.ToDate)); 
                        break;
                    case "GetItemMaster":
                        callFuncReturn = GetItemMaster();
                        break;
                    case "GetTop5PenddingTaskMix":
                        // AccountId unconverted and UserId converted, as in the other top-five
                        // task cases.
                        callFuncReturn = GetTop5PenddingTaskMix(ocVerification.AccountId, Convert.ToInt32(ocVerification.UserId));
                        break;
                }

                // Encrypts whatever the dispatched method returned, including its own "Name :"
                // error text, so a wrapper failure reaches the caller as an ordinary encrypted
                // reply and not as a failure of Tasks.
                string finalResponse = ocVerification.GetEncryptedJson(callFuncReturn);
                if (finalResponse == null)
                {
                    if (ocVerification.ErrorFlag == true)
                        throw new Exception("GetEncryptedJson" + ocVerification.ErrorLog);
                    else
                        throw new Exception("Unknown Exception in GetEncryptedJson");
                }

                return finalResponse;
            }
            catch (Exception ex)
            {
                // Logs the request's TaskDate and the server's current time for every failure,
                // whichever step threw; the exception message itself is only returned, not logged
                // here.
                ocErrror.GetErrorMessage("date :  "+ocVerification.TaskDate,"Wedding");
                ocErrror.GetErrorMessage("CurrentDate :  " + DateTime.Now, "Wedding");
                // This reply is not encrypted, unlike every other path through Tasks; a caller can
                // tell it apart by the "Tasks :" prefix.
                return "Tasks :" + ex.Message;
            }
        }
        
        #endregion

        #region TaskManagement
        /// <summary>
        /// Stores a new task through ocTask; vPath is forwarded as the GoogleJson folder. Only an
        /// exactly empty return counts as failure: a null return is not equal to string.Empty and
        /// passes through unchanged, as in every wrapper below.
        /// </summary>
        public string StoreTaskMgnt(string vTaskName, int vTaskPriority, DateTime vTaskDate, int vTaskCatId, string vNote, int vAssignToId, int vIsDone, int vUserId, int vAccountId, DateTime vRemindMe, DateTime vTaskTime, DateTime vRemindDate,string vPath)
        {
            try
            {
                string callFuncReturn = ocTask.StoreTaskMgnt(vTaskName, vTaskPriority, vTaskDate, vTaskCatId, vNote, vAssignToId, vIsDone, vUserId, vAccountId, vRemindMe, vTaskTime, vRemindDate,vPath);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                // Errors are returned rather than thrown, so Tasks encrypts this message exactly
                // like a normal result; the same holds for every wrapper in this class.
                return "StoreTaskMgnt :" + ex.Message;
            }
        }

        /// <summary>
        /// Month and year range query that supplies an empty search string to the backend, so this
        /// route never sends a text filter; status, page size and page number pass through.
        /// </summary>
        public string GetTaskDetails(int vFromMonth, int vToMonth, int vFromYear, int vToYear, int vAccountId,int vTStatus,int vLimit,int vPageNo)
        {
            try
            {
                string callFuncReturn = ocTask.GetTaskDetails(vFromMonth, vToMonth, vFromYear, vToYear, vAccountId,vTStatus,"",vLimit,vPageNo);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetTaskDetails :" + ex.Message;
            }
        }

        /// <summary>
        /// Returns one task's details, with the account id limiting the lookup; an empty backend
        /// result becomes the "GetTaskdetailsByID :" message carrying ocTask.ErrorLog.
        /// </summary>
        public string GetTaskdetailsByID(int vTaskId, int vAccountId)
        {
            try
            {
                string callFuncReturn = ocTask.GetTaskdetailsByID(vTaskId, vAccountId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetTaskdetailsByID :" + ex.Message;
            }
        }
        
        /// <summary>
        /// Takes no arguments and returns the task category list; an empty result is reported with
        /// ocTask.ErrorLog under this method's name.
        /// </summary>
        public string GetCategoryMaster()
        {
            try
            {
                string callFuncReturn = ocTask.GetCategoryMaster();
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetCategoryMaster :" + ex.Message;
            }
        }


        /// <summary>
        /// Forwards the guest name text and account id to ocTask.GetGuestLike; an empty result,
        /// which may just mean nothing matched, is returned as an error message.
        /// </summary>
        public string GetGuestLike(string vLGuestName, int vAccountId)
        {
            try
            {
                string callFuncReturn = ocTask.GetGuestLike(vLGuestName, vAccountId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetGuestLike :" + ex.Message;
            }
        }

        /// <summary>
        /// Forwards only the account id to ocTask.CreateCalender and follows the shared
        /// empty-means-failure rule.
        /// </summary>
        public string CreateCalender(int vAccountId)
        {
            try
            {
                string callFuncReturn = ocTask.CreateCalender(vAccountId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "CreateCalender :" + ex.Message;
            }
        }
        
        /// <summary>
        /// Updates an existing task; vUpdatedBy receives the acting user's id and vPath the
        /// GoogleJson folder, both forwarded to ocTask.UpdateTaskMgnt in the same order as
        /// StoreTaskMgnt.
        /// </summary>
        public string UpdateTaskMgnt(int vTaskId, string vTaskName, int vTaskPriority, DateTime vTaskDate, int vTaskCatId, string vNote, int vAssignToId, int vIsDone, int vUpdatedBy, int vAccountId, DateTime vRemindMe, DateTime vTaskTime, DateTime vRemindDate,string vPath)
        {
            try
            {
                string callFuncReturn = ocTask.UpdateTaskMgnt(vTaskId, vTaskName, vTaskPriority, vTaskDate, vTaskCatId, vNote, vAssignToId, vIsDone, vUpdatedBy, vAccountId, vRemindMe, vTaskTime, vRemindDate,vPath);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                // Concatenating the exception calls its ToString, so the log entry includes the
                // exception type and stack trace while the caller gets only the message.
                ocErrror.GetErrorMessage("Error" + ex, "Wedding");
                return "UpdateTaskMgnt :" + ex.Message;
            }
        }

        /// <summary>
        /// Deletes a single task by id within an account; success text is whatever
        /// ocTask.DeleteTaskMgnt returns.
        /// </summary>
        public string DeleteTaskMgnt(int vTaskId, int vAccountId)
        {
            try
            {
                string callFuncReturn = ocTask.DeleteTaskMgnt(vTaskId, vAccountId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "DeleteTaskMgnt :" + ex.Message;
            }
        }

        /// <summary>
        /// vStatus is the done flag from the request, forwarded with the task and account ids to
        /// ocTask.UpdateIsDoneStatus.
        /// </summary>
        public string UpdateIsDoneStatus(int vTaskId, int vStatus, int vAccountId)
        {
            try
            {
                string callFuncReturn = ocTask.UpdateIsDoneStatus(vTaskId, vStatus, vAccountId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "UpdateIsDoneStatus :" + ex.Message;
            }
        }

        /// <summary>
        /// vTaskIds is handed to the backend as one string, so parsing and validating the list
        /// happen there and not here.
        /// </summary>
        public string DeleteBulkTaskMgnt(string vTaskIds, int vAccountId)
        {
            try
            {
                string callFuncReturn = ocTask.DeleteBulkTaskMgnt(vTaskIds, vAccountId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "DeleteBulkTaskMgnt :" + ex.Message;
            }
        }

        /// <summary>
        /// Account and user id go straight to ocTask.GetTop5PenddingTask; the "Top5" limit, if any,
        /// is applied by the backend.
        /// </summary>
        public string GetTop5PenddingTask(int vAccountId,int vUserId)
        {
            try
            {
                string callFuncReturn = ocTask.GetTop5PenddingTask(vAccountId,vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetTop5PenddingTask :" + ex.Message;
            }
        }

        /// <summary>
        /// Here vUserId carries whatever the caller supplies; Tasks passes the assignee id into it.
        /// </summary>
        public string GetUserTask(int vUserId, int vAccountId, int vTStatus)
        {
            try
            {                
                string callFuncReturn = ocTask.GetUserTask(vUserId, vAccountId, vTStatus);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetUserTask :" + ex.Message;
            }
        }

        /// <summary>
        /// Month and year range filtered by status and by vUserId, which Tasks fills from the
        /// assignee id; no paging values are sent.
        /// </summary>
        public string GetTaskDetailsUser(int vFromMonth, int vToMonth, int vFromYear, int vToYear, int vAccountId, int vTStatus,int vUserId)
        {
            try
            {
                string callFuncReturn = ocTask.GetTaskDetailsUser(vFromMonth, vToMonth, vFromYear, vToYear, vAccountId, vTStatus,vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetTaskDetailsUser :" + ex.Message;
            }
        }

        /// <summary>
        /// Calls GetMonthlyTaskDetailsNew on the backend, not a method of the same name, while
        /// keeping this method's name in its error prefix.
        /// </summary>
        public string GetMonthlyTaskDetails(int vAccountId,int vTStatus,string vTSearch,int vLimit,int vPageNo,int vUserId)
        {
            try
            {
                string callFuncReturn = ocTask.GetMonthlyTaskDetailsNew(vAccountId, vTStatus, vTSearch, vLimit, vPageNo, vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
               return "GetMonthlyTaskDetails :" + ex.Message;
            }
        }

        /// <summary>
        /// Cuts both dates to midnight again even though Tasks already passes .Date values; a
        /// direct caller passing 14:30 gets 00:00 of that day. The backend receives an empty search
        /// string, then page size, page number and user id.
        /// </summary>
        public string GetTaskDetailsRange(DateTime vFromDate, DateTime vToDate, int vAccountId, int vTStatus,int vLimit,int vPageNo,int vUserId)
        {
            try
            {
                string callFuncReturn = ocTask.GetTaskDetailsRange(vFromDate.Date, vToDate.Date, vAccountId, vTStatus, "",vLimit,vPageNo,vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetTaskDetailsRange :" + ex.Message;
            }
        }

        /// <summary>
        /// Forwards only account and status to ocTask.GetTaskWithoutDate and follows the shared
        /// empty-means-failure rule.
        /// </summary>
        public string GetTaskWithoutDate(int vAccountId, int vTStatus)
        {
            try
            {               
                string callFuncReturn = ocTask.GetTaskWithoutDate(vAccountId, vTStatus);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetTaskWithoutDate :" + ex.Message;
            }
        }

        /// <summary>
        /// Same account and user pair as GetTop5PenddingTask, sent to the backend's NoDate variant.
        /// </summary>
        public string GetTop5PenddingTaskNoDate(int vAccountId,int vUserId)
        {
            try
            {
                string callFuncReturn = ocTask.GetTop5PenddingTaskNoDate(vAccountId,vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetTop5PenddingTaskNoDate :" + ex.Message;
            }
        }

        /// <summary>
        /// Calls GetMonthlyTaskDetailsUserNew and forwards the arguments in its own order: account,
        /// status, search, user, page size, page number.
        /// </summary>
        public string GetMonthlyTaskDetailsUser(int vAccountId, int vTStatus, string vTSearch, int vUserId,int vLimit, int vPageNo)
        {
            try
            {
                string callFuncReturn = ocTask.GetMonthlyTaskDetailsUserNew(vAccountId, vTStatus, vTSearch, vUserId,vLimit,vPageNo);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetMonthlyTaskDetailsUser :" + ex.Message;
            }
        }

        /// <summary>
        /// Both dates are cut to midnight before forwarding; vEventId, vRoleId, vTWDFlag and
        /// vSearchStr pass through untouched to ocTask.GetTaskFilterAllData.
        /// </summary>
        public string GetTaskFilterAllData(DateTime vFromDate, DateTime vToDate,int vTaskStatus,int vLimit,int vPageNo,int vUserId,int vEventId,int vRoleId,int vTWDFlag,string vSearchStr)
        {
            try
            {
                string callFuncReturn = ocTask.GetTaskFilterAllData(vFromDate.Date, vToDate.Date, vTaskStatus, vLimit, vPageNo, vUserId, vEventId, vRoleId, vTWDFlag, vSearchStr);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetTaskFilterAllData :" + ex.Message;
            }
        }

        /// <summary>
        /// First of the vendor wrappers; these call ocVendor and take the failure message from
        /// ocVendor.ErrorLog instead of ocTask.ErrorLog.
        /// </summary>
        public string GetVendorByCateId(int vCategoryId)
        {
            try
            {
                string callFuncReturn = ocVendor.GetVendorByCateId(vCategoryId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetVendorByCateId :" + ex.Message;
            }
        }

        /// <summary>
        /// Links a vendor to an event within a category on behalf of vUserId; an empty result from
        /// ocVendor is reported as "StoreEventVendor :" with its ErrorLog.
        /// </summary>
        public string StoreEventVendor(int vEventId, int vCategoryId, int vVendorId,int vUserId)
        {
            try
            {
                string callFuncReturn = ocVendor.StoreEventVendor(vEventId, vCategoryId, vVendorId,vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "StoreEventVendor :" + ex.Message;
            }
        }

        /// <summary>
        /// Removes the event, category and vendor link; no user id is involved in this call.
        /// </summary>
        public string DeleteEventVendor(int vEventId, int vCategoryId, int vVendorId)
        {
            try
            {
                string callFuncReturn = ocVendor.DeleteEventVendor(vEventId, vCategoryId, vVendorId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "DeleteEventVendor :" + ex.Message;
            }
        }

        /// <summary>
        /// Routes to GetVendorSearchNew on the backend with category, search text, event and user.
        /// </summary>
        public string GetVendorSearch(int vCategoryId, string vSearchStr , int vEventId,int vUserId)
        {
            try
            {
                string callFuncReturn = ocVendor.GetVendorSearchNew(vCategoryId, vSearchStr, vEventId,vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetVendorSearch :" + ex.Message;
            }
        }

        /// <summary>
        /// Forwards category, event, user and search text in that order to
        /// ocVendor.GetEventUserVendorDetails.
        /// </summary>
        public string GetEventUserVendorDetails(int vCategoryId,int vEventId,int vUserId,string vSearchStr)
        {
            try
            {
                string callFuncReturn = ocVendor.GetEventUserVendorDetails(vCategoryId, vEventId, vUserId, vSearchStr);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetEventUserVendorDetails :" + ex.Message;
            }
        }

        /// <summary>
        /// Forwards event and user ids to ocVendor.GetEventUserVendorCount; the count comes back as
        /// the backend's string.
        /// </summary>
        public string GetEventUserVendorCount(int vEventId,int vUserId)
        {
            try
            {
                string callFuncReturn = ocVendor.GetEventUserVendorCount(vEventId, vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetEventUserVendorCount :" + ex.Message;
            }
        }

        /// <summary>
        /// Calls GetVendorDetailsByIdNew; through Tasks, vVendorId is filled from the request's
        /// VenueId field.
        /// </summary>
        public string GetVendorDetailsById(int vVendorId,int vCategoryId, int vEventId, int vUserId)
        {
            try
            {
                string callFuncReturn = ocVendor.GetVendorDetailsByIdNew(vVendorId, vCategoryId, vEventId, vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetVendorDetailsById :" + ex.Message;
            }
        }

        /// <summary>
        /// Calls GetVendorsListNew with CapacityFrom and CapacityTo as the capacity bounds,
        /// forwarded without checks here.
        /// </summary>
        public string GetVendorsList(int vCategoryId,int vEventId,int vUserId,int CapacityFrom,int CapacityTo)
        {
            try
            {
                string callFuncReturn = ocVendor.GetVendorsListNew(vCategoryId, vEventId, vUserId,CapacityFrom,CapacityTo);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetVendorsList :" + ex.Message;
            }
        }

        /// <summary>
        /// Takes no arguments; note that its error text carries the "GetVendorsList :" prefix, so
        /// log searches for capacity failures should use that name.
        /// </summary>
        public string GetCapacityMaster()
        {
            try
            {
                string callFuncReturn = ocVendor.GetCapacityMaster();
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetVendorsList :" + ex.Message;
            }
        }

        /// <summary>
        /// Same arguments as StoreEventVendor but sent to ocVendor.StoreEventVendorBook.
        /// </summary>
        public string StoreEventVendorBook(int vEventId, int vCategoryId, int vVendorId, int vUserId)
        {
            try
            {
                string callFuncReturn = ocVendor.StoreEventVendorBook(vEventId, vCategoryId, vVendorId, vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "StoreEventVendorBook :" + ex.Message;
            }
        }

        /// <summary>
        /// Counterpart of StoreEventVendorBook, taking the event, category and vendor triple
        /// without a user id.
        /// </summary>
        public string DeleteEventVendorBook(int vEventId, int vCategoryId, int vVendorId)
        {
            try
            {
                string callFuncReturn = ocVendor.DeleteEventVendorBook(vEventId, vCategoryId, vVendorId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "DeleteEventVendorBook :" + ex.Message;
            }
        }

        /// <summary>
        /// Takes no arguments and returns the vendor category list from ocVendor.
        /// </summary>
        public string GetCategoryVendor()
        {
            try
            {
                string callFuncReturn = ocVendor.GetCategoryVendor();
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetCategoryVendor :" + ex.Message;
            }
        }

        /// <summary>
        /// Forwards all registration fields, including the password text and a single capacity id,
        /// to ocVendor.StoreVendor unchanged.
        /// </summary>
        public string StoreVendor(string vCompanyName,string vFirstName,string vLastName,string vWebsite,string vEmail,string vAddress,string vMobileNo,string vCountryCode, int vCategoryId,string  vPassword, int vCapacityId)
        {
            try
            {
                string callFuncReturn = ocVendor.StoreVendor(vCompanyName,vFirstName,vLastName,vWebsite,vEmail,vAddress,vMobileNo,vCountryCode, vCategoryId,vPassword,vCapacityId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "StoreVendor :" + ex.Message;
            }
        }

        /// <summary>
        /// Forwards the vendor id and numeric OTP to ocVendor.VendorOTPVerify; an empty reply
        /// becomes the error message.
        /// </summary>
        public string VendorOTPVerify(int vVendorId, int vOTP)
        {
            try
            {
                string callFuncReturn = ocVendor.VendorOTPVerify(vVendorId, vOTP);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "VendorOTPVerify :" + ex.Message;
            }
        }

        /// <summary>
        /// Passes email and password text to ocVendor.VendorPasswordVerify; the comparison itself
        /// happens in the backend.
        /// </summary>
        public string VendorPasswordVerify(string vEmail, string vPassword)
        {
            try
            {
                string callFuncReturn = ocVendor.VendorPasswordVerify(vEmail, vPassword);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "VendorPasswordVerify :" + ex.Message;
            }
        }

        /// <summary>
        /// Takes no arguments and returns the image type list from ocVendor.
        /// </summary>
        public string GetImageType()
        {
            try
            {
                string callFuncReturn = ocVendor.GetImageType();
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetImageType :" + ex.Message;
            }
        }

        /// <summary>
        /// Unlike most vendor wrappers, it also logs the failure message under the "Wedding" tag
        /// before returning it.
        /// </summary>
        public string GetVendorImg(int vVendorId)
        {
            try
            {
                string callFuncReturn = ocVendor.GetVendorImg(vVendorId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                ocErrror.GetErrorMessage("GetVendorImg:" + ex.Message, "Wedding");
                return "GetVendorImg :" + ex.Message;
            }
        }

        /// <summary>
        /// Forwards the vendor id and address text, including longitude and latitude strings, to
        /// ocVendor.StoreVendorAddress and logs any failure before returning it.
        /// </summary>
        public string StoreVendorAddress(int vVendorId, string vBuildingName, string vBuildingRoad, string vLocality, string vCountry, string vPostTown, string vPostCode,string vLogitude,string vLatitude)
        {
            try
            {
                string callFuncReturn = ocVendor.StoreVendorAddress(vVendorId, vBuildingName, vBuildingRoad, vLocality, vCountry, vPostTown, vPostCode,vLogitude,vLatitude);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                ocErrror.GetErrorMessage("StoreVendorAddress:" + ex.Message, "Wedding");
                return "StoreVendorAddress :" + ex.Message;
            }
        }

        /// <summary>
        /// Reads one vendor's address; failures are logged and returned with the "GetVendorAddress
        /// :" prefix.
        /// </summary>
        public string GetVendorAddress(int vVendorId)
        {
            try
            {
                string callFuncReturn = ocVendor.GetVendorAddress(vVendorId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                ocErrror.GetErrorMessage("GetVendorAddress:"+ex.Message,"Wedding");
                return "GetVendorAddress :" + ex.Message;
            }
        }

        /// <summary>
        /// Same parameters as StoreVendorAddress, routed to the update call, with the same
        /// log-then-return error handling.
        /// </summary>
        public string UpdateVendorAddress(int vVendorId, string vBuildingName, string vBuildingRoad, string vLocality, string vCountry, string vPostTown, string vPostCode,string vLogitude,string vLatitude)
        {
            try
            {
                string callFuncReturn = ocVendor.UpdateVendorAddress(vVendorId, vBuildingName, vBuildingRoad, vLocality, vCountry, vPostTown, vPostCode,vLogitude,vLatitude);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                ocErrror.GetErrorMessage("UpdateVendorAddress:"+ex.Message,"Wedding");
                return "UpdateVendorAddress :" + ex.Message;
            }
        }

        /// <summary>
        /// Returns one vendor's details by id; failures are logged under the "Wedding" tag before
        /// being returned.
        /// </summary>
        public string GetVendorDetails(int vVendorId)
        {
            try
            {
                string callFuncReturn = ocVendor.GetVendorDetails(vVendorId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                ocErrror.GetErrorMessage("GetVendorDetails:" + ex.Message, "Wedding");
                return "GetVendorDetails :" + ex.Message;
            }
        }

        /// <summary>
        /// Forwards only names, website, mobile number and country code for the given vendor; an
        /// empty reply is the failure case.
        /// </summary>
        public string UpdateVendor(int vVendorId, string vFirstName, string vLastName, string vWebsite, string vMobileNo, string vCountryCode)
        {
            try
            {
                string callFuncReturn = ocVendor.UpdateVendor(vVendorId, vFirstName, vLastName, vWebsite, vMobileNo,vCountryCode);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "UpdateVendor :" + ex.Message;
            }
        }

        /// <summary>
        /// vImgId identifies which image of the vendor to remove; through Tasks it comes from the
        /// ImagePart field.
        /// </summary>
        public string DeleteVendorImage(int vVendorId, int vImgId)
        {
            try
            {
                string callFuncReturn = ocVendor.DeleteVendorImage(vVendorId, vImgId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "DeleteVendorImage :" + ex.Message;
            }
        }        
        
        /// <summary>
        /// vDistance is numeric here; Tasks derives it from the request's search text, while
        /// longitude, latitude and the capacity bounds pass through unchanged.
        /// </summary>
        public string SearchVendorLogiLati(string vLogitude, string vLatitude, int vDistance, int vCategoryId, int vEventId, int vUserId,int CapacityFrom,int CapacityTo)
        {
            try
            {
                string callFuncReturn = ocVendor.SearchVendorLogiLati(vLogitude, vLatitude, vDistance, vCategoryId, vEventId, vUserId,CapacityFrom,CapacityTo);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "SearchVendorLogiLati :" + ex.Message;
            }
        }    

        /// <summary>
        /// Stores one availability date for a vendor exactly as given, time of day included.
        /// </summary>
        public string StoreVendorAvail(int vVendorId, DateTime vAvailDate)
        {
            try
            {
                string callFuncReturn = ocVendor.StoreVendorAvail(vVendorId, vAvailDate);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "StoreVendorAvail :" + ex.Message;
            }
        }

        /// <summary>
        /// Cuts both bounds to midnight before forwarding, so a To date at 18:00 is sent as 00:00
        /// of the same day; failures are logged and returned.
        /// </summary>
        public string GetVendorAvail(int vVendorId, DateTime vFromDate, DateTime vToDate)
        {
            try
            {
                string callFuncReturn = ocVendor.GetVendorAvail(vVendorId, vFromDate.Date, vToDate.Date);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocVendor.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                ocErrror.GetErrorMessage("GetVendorAvail:"+ex.Message,"Wedding");
                return "GetVendorAvail :" + ex.Message;
            }
        }
        #endregion
        /// <summary>
        /// Only method here that calls ocBudget; takes no arguments, and its failure message comes
        /// from ocBudget.ErrorLog.
        /// </summary>
        public string GetItemMaster()
        {
            try
            {
                string callFuncReturn = ocBudget.GetItemMaster();
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocBudget.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetItemMaster :" + ex.Message;
            }
        }

        /// <summary>
        /// Same account and user pair as the other top-five task methods, sent to
        /// ocTask.GetTop5PenddingTaskMix with the shared empty-means-failure rule.
        /// </summary>
        public string GetTop5PenddingTaskMix(int vAccountId, int vUserId)
        {
            try
            {
                string callFuncReturn = ocTask.GetTop5PenddingTaskMix(vAccountId, vUserId);
                if (callFuncReturn == string.Empty)
                {
                    // No Data Exists
                    throw new Exception(ocTask.ErrorLog);
                }
                return callFuncReturn;
            }
            catch (Exception ex)
            {
                return "GetTop5PenddingTaskMix :" + ex.Message;
            }
        }

    }
}
