/*
 * Runs a session-enabled WCF budget service whose single entry point, Budgets, takes one encrypted
 * JSON request and returns one encrypted string. The shared Varification instance decrypts the
 * request, then validates it, then exposes its fields, and finally encrypts the reply, and these
 * calls must happen in that order. A switch on the request's Function value picks one public
 * wrapper method. Each wrapper forwards typed arguments to the shared BudgetMgntXML instance and
 * turns failure, or an empty result in most wrappers, into a message string prefixed with the
 * wrapper's name. That message travels back to the client like ordinary data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using Budgets;
using ErrorHandler;
using Jayrock.Json;
using Jayrock.Json.Conversion;
namespace WeddingMgntWCF
{
      /// <summary>
      /// ASP.NET compatibility is required, and together with IRequiresSessionState this gives
      /// calls access to HttpContext and session state; WCF refuses to activate the service if the
      /// host does not enable ASP.NET compatibility.
      /// </summary>
      [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class wcfBudget :IwcfBudget, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Shared by every wrapper method; after each call the wrappers read its ErrorFlag and
        /// ErrorLog to find out why a call returned an empty string.
        /// </summary>
        Budgets.BudgetMgntXML ocBudget = new BudgetMgntXML();
        /// <summary>
        /// Carries state across one request: DecryptCipherText and CheckAndValidateJson leave
        /// ErrorFlag and ErrorLog set, and the switch in Budgets reads request values such as
        /// Function and AccountId from it.
        /// </summary>
        Varification ocVerification = new Varification();

        #region IServiceFunctions Members

        //To Budget Function

        public string Budgets(BudgetInfo objBudget)
        {
            // Every step sits inside this try, so a failed Convert call or an exception from a
            // wrapper becomes an encrypted error reply and not a WCF fault.
            try
            {
                // Stays empty when Function matches no case, so an unknown function name still
                // produces an encrypted reply, built from an empty string.
                string mData = string.Empty;
                string path = "";
                path = Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "Eventimage/");
                Dictionary<string, string> rtnResult = new Dictionary<string, string>();
                string JsonToReturn = string.Empty;
                // A null result means decryption failed; ErrorFlag tells whether ErrorLog holds a
                // reason that can be put into the exception message.
                string mDecryptJson = ocVerification.DecryptCipherText(objBudget.encryptedJson);
                if (mDecryptJson == null)
                {
                    if (ocVerification.ErrorFlag)
                    {
                        throw new Exception("DecryptCipherText" + ocVerification.ErrorLog);
                    }
                    else
                    {
                        throw new Exception("Unknown Exception in DecryptCipherText");
                    }
                }
                // This runs before the switch because the switch reads ocVerification's
                // properties; a false result is reported the same way as a failed decryption.
                bool mStatus = ocVerification.CheckAndValidateJson(mDecryptJson);
                if (mStatus == false)
                {
                    if (ocVerification.ErrorFlag)
                    {
                        throw new Exception("CheckAndValidateJson" + ocVerification.ErrorLog);
                    }
                    else
                    {
                        throw new Exception("Unknown Exception in CheckAndValidateJson");
                    }
                }
                // Dispatch is an exact, case-sensitive string match on Function. Where a
                // Varification property holds null, the Convert calls give 0 or DateTime.MinValue,
                // while non-numeric text throws a FormatException that the catch below turns into
                // an error reply.
                switch (ocVerification.Function)
                {
                    case "StoreBudget":
                        // The request's ItemId, BudgetAmount, ActualAmount and UnpaidAmount become
                        // typed arguments here, and UserId is passed as the creator.
                        mData = StoreBudget(Convert.ToString(ocVerification.BudgetName), Convert.ToInt32(ocVerification.ItemId), Convert.ToDouble(ocVerification.BudgetAmount), Convert.ToDouble(ocVerification.ActualAmount), Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId, ocVerification.Note, Convert.ToDouble(ocVerification.UnpaidAmount), Convert.ToDateTime(ocVerification.PaymentReminderDate));
                        break;
                    case "GetBudgetData":
                        mData = GetBudgetData(ocVerification.AccountId);
                        break;
                    case "GetBudgetDataById":
                        mData = GetBudgetDataById(Convert.ToInt32(ocVerification.BudgetId), ocVerification.AccountId);
                        break;
                    case "StoreBudgetPayment":
                        // Flag is passed as the wrapper's reminder flag without conversion;
                        // UpdateBudgetPayment below receives it the same way.
                        mData = StoreBudgetPayment(Convert.ToInt32(ocVerification.BudgetItemId), Convert.ToDouble(ocVerification.BAmount), Convert.ToDateTime(ocVerification.BDateOfPayment), Convert.ToInt32(ocVerification.BPayMethod), Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId, ocVerification.PaymentName, Convert.ToInt32(ocVerification.PaymentStatus), ocVerification.Flag);
                        break;
                    case "UpdateBudgetMaster":
                        mData = UpdateBudgetMaster(Convert.ToInt32(ocVerification.BudgetId), ocVerification.BudgetName, Convert.ToInt32(ocVerification.ItemId), Convert.ToDouble(ocVerification.BudgetAmount), Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId, ocVerification.Note, Convert.ToDateTime(ocVerification.PaymentReminderDate));
                        break;
                    case "GetBudgetPayment":
                        mData = GetBudgetPayment(Convert.ToInt32(ocVerification.BudgetItemId), ocVerification.AccountId);
                        break;
                    case "UpdateBudgetPayment":
                        mData = UpdateBudgetPayment(Convert.ToInt32(ocVerification.BPaymentId), Convert.ToInt32(ocVerification.BudgetItemId), Convert.ToDouble(ocVerification.BAmount), Convert.ToDateTime(ocVerification.BDateOfPayment), Convert.ToInt32(ocVerification.BPayMethod), ocVerification.PaymentName, Convert.ToInt32(ocVerification.PaymentStatus), Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId, ocVerification.Flag);
                        break;
                    case "DeleteBudget":
                        // BudgetIds is forwarded as a single string, and BudgetMgntXML decides how
                        // the ids inside it are separated.
                        mData = DeleteBudget(ocVerification.BudgetIds, Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId);
                        break;
                    case "GetBudgetPersenDetails":
                        mData = GetBudgetPersenDetails(ocVerification.AccountId);
                        break;
                    case "GetBudgetTotalDetails":
                        mData = GetBudgetTotalDetails(ocVerification.AccountId);
                        break;
                    case "GetBudgetFullDetails":
                        // AccountId fills the wrapper's vEventId parameter here and in the other
                        // wrappers that name their first argument that way.
                        mData = GetBudgetFullDetails(ocVerification.AccountId);
                        break;
                    case "GetBudgetDetails":
                        mData = GetBudgetDetails(Convert.ToInt32(ocVerification.BudgetId), ocVerification.AccountId);
                        break;
                    case "AddBudgetMaster":
                        mData = AddBudgetMaster(ocVerification.BudgetName, ocVerification.AccountId, Convert.ToInt32(ocVerification.UserId),ocVerification.ColorName);
                        break;
                    case "GetBudgetMaster":
                        mData = GetBudgetMaster(ocVerification.AccountId);
                        break;
                    case "GetBudgetItemData":
                        mData = GetBudgetItemData(ocVerification.AccountId, Convert.ToInt32(ocVerification.ItemId));
                        break;
                    case "UpdateWeddingBudget":
                        // Here Flag is converted with Convert.ToInt32 and becomes the default
                        // flag, whereas the payment cases pass it unchanged as a reminder flag.
                        mData = UpdateWeddingBudget(ocVerification.AccountId, Convert.ToDouble(ocVerification.BAmount), ocVerification.CurrencyCode, Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Flag));
                        break;
                    case "GetBudgetItemDetails":
                        mData = GetBudgetItemDetails(Convert.ToInt32(ocVerification.BudgetId), ocVerification.AccountId);
                        break;
                    case "DeleteBudgetPayment":
                        mData = DeleteBudgetPayment(Convert.ToInt32(ocVerification.BPaymentId), ocVerification.AccountId);
                        break;
                    case "GetBudgetAllData":
                        mData = GetBudgetAllData(ocVerification.AccountId);
                        break;
                }
                // The wrapper's string, whether real data or a prefixed error message, is
                // encrypted in the same way; a null return means encryption failed.
                string mJson = ocVerification.GetEncryptedJson(mData);
                if (mJson == null)
                {
                    if (ocVerification.ErrorFlag)
                    {
                        throw new Exception("GetEncryptedJson" + ocVerification.ErrorLog);
                    }
                    else
                    {
                        throw new Exception("Unknown Exception in GetEncryptedJson");
                    }
                }
                return mJson;
            }
            catch (Exception ex)
            {
                // The exception text is prefixed with "Budgets :" and turned into a JSON string
                // literal before encryption, so a decryption failure with no log becomes the JSON
                // text "Budgets :Unknown Exception in DecryptCipherText" in quotes.
                Dictionary<string, string> rtnResult = new Dictionary<string, string>();
                string JsonToReturn = string.Empty;
                JsonToReturn = giveJson("Budgets :" + ex.Message);
                return ocVerification.GetEncryptedJson(JsonToReturn);
            }
        }

        /// <summary>
        /// Calls GetBudgetAllDataNew and treats an empty result as failure, throwing ErrorLog so
        /// the catch can return "GetBudgetAllData :" followed by that text. Budgets then encrypts
        /// this message like data, so a client can tell an error apart only by the prefix.
        /// </summary>
        public string GetBudgetAllData(int vEventId)
       {
           try
           {
               string FnResult = ocBudget.GetBudgetAllDataNew(vEventId);
               // An empty string is the only failure signal checked here, so a lookup that
               // legitimately yields nothing is reported as an error carrying ErrorLog's text.
               if (FnResult == string.Empty)
               {
                   throw new Exception(ocBudget.ErrorLog);
               }
               return FnResult;
           }
           catch (Exception ex)
           {
               return "GetBudgetAllData :" + ex.Message;
           }
       }
        /// <summary>
        /// Receives the item id before the budget amount, while BudgetMgntXML.StoreBudget expects
        /// the amount first, which is why the call below reorders them.
        /// </summary>
        public string StoreBudget(string vBudgetName, int vItemId, double vBudgetAmount, double vActualAmount, int vCreatedBy, int vAccountId, string vNote, double vUnpaidAmount, DateTime vPaymentReminderDate)
        {
            try
            {
                string FnResult = ocBudget.StoreBudget(vBudgetName, vBudgetAmount, vItemId, vActualAmount, vCreatedBy, vAccountId, vNote, vUnpaidAmount, vPaymentReminderDate);
                // An exception is thrown only when ErrorFlag is set as well, so an empty result
                // without that flag is returned to the caller as an empty string and not as an
                // error message.
                if (FnResult == string.Empty)
                {
                    if (ocBudget.ErrorFlag)
                    {
                        throw new Exception(ocBudget.ErrorLog);
                    }
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                // The prefix is followed by a space, "StoreBudget: ", unlike most wrappers, which
                // put the space before the colon.
                return "StoreBudget: " + ex.Message;
            }
        }
        public string GetBudgetData(int vAccountId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetData(vAccountId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetData :" + ex.Message;
            }
        }
        public string GetBudgetDataById(int vBudgetId, int vAccountId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetDataById(vBudgetId, vAccountId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetDataById :" + ex.Message;
            }
        }
        /// <summary>
        /// Takes the same arguments as BudgetMgntXML.StoreBudgetPayment, in the same order;
        /// vReminderFlag comes from the request's Flag value.
        /// </summary>
        public string StoreBudgetPayment(int vBudgetItemId, double vBAmount, DateTime vBDateOfPayment, Int32 vBPayMethod, int vCreatedBy, int vAccountId, string vPaymentName, int vPaymentStatus, int vReminderFlag)
        {
            try
            {
                string FnResult = ocBudget.StoreBudgetPayment(vBudgetItemId, vBAmount, vBDateOfPayment, vBPayMethod, vCreatedBy, vAccountId, vPaymentName, vPaymentStatus, vReminderFlag);
                // As in StoreBudget, an empty result counts as an error only when ErrorFlag is
                // set, otherwise the empty string is returned unchanged.
                if (FnResult == string.Empty)
                {
                    if (ocBudget.ErrorFlag)
                    {
                        throw new Exception(ocBudget.ErrorLog);
                    }
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "StoreBudgetPayment :" + ex.Message;
            }
        }
        /// <summary>
        /// Updates a budget master row without the actual or unpaid amounts that StoreBudget sends;
        /// vPayRemainDate is filled from PaymentReminderDate.
        /// </summary>
        public string UpdateBudgetMaster(int vBudgetId, string vBudgetName, int vItemId, double vBudgetAmount, int vCreatedBy, int vAccountId, string vNote, DateTime vPayRemainDate)
        {
            try
            {
                // Every parameter is forwarded in its declared order, and an empty result always
                // becomes an error message, whatever ErrorFlag holds.
                string FnResult = ocBudget.UpdateBudgetMaster(vBudgetId, vBudgetName, vItemId, vBudgetAmount, vCreatedBy, vAccountId, vNote, vPayRemainDate);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "UpdateBudgetMaster: " + ex.Message;
            }
        }
        public string GetBudgetPayment(int vBudgetItemId, int vAccountId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetPayment(vBudgetItemId, vAccountId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetPayment :" + ex.Message;
            }
        }
        /// <summary>
        /// Both the payment id and the budget item id are passed, and payment status comes before
        /// the creator id, matching the order BudgetMgntXML.UpdateBudgetPayment uses.
        /// </summary>
        public string UpdateBudgetPayment(Int32 vBPaymentId, Int32 vBudgetItemId, double vBAmount, DateTime vBDateOfPayment, Int32 vBPayMethod, string vPaymentName, int vPaymentStatus, int vCreatedBy, int vAccountId, int vReminderFlag)
        {
            try
            {
                string FnResult = ocBudget.UpdateBudgetPayment(vBPaymentId, vBudgetItemId, vBAmount, vBDateOfPayment, vBPayMethod, vPaymentName, vPaymentStatus, vCreatedBy, vAccountId, vReminderFlag);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "UpdateBudgetPayment :" + ex.Message;
            }
        }
        /// <summary>
        /// Forwards the id list string unchanged together with the updating user and the account;
        /// any empty result is reported through ErrorLog.
        /// </summary>
        public string DeleteBudget(string vBudgetIds, int vUpdatedBy, int vAccountId)
        {
            try
            {
                string FnResult = ocBudget.DeleteBudget(vBudgetIds, vUpdatedBy, vAccountId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "DeleteBudget :" + ex.Message;
            }
        }
        /// <summary>
        /// Serialises any object to JSON text with Jayrock's JsonConvert.ExportToString; the catch
        /// in Budgets passes it only strings, which come out as quoted JSON string literals.
        /// </summary>
        private string giveJson(object convertme)
        {
            string ret = JsonConvert.ExportToString(convertme);
            return ret;
        }
        /// <summary>
        /// Returns whatever BudgetMgntXML.GetBudgetPersenDetails produces for the account, or
        /// "GetBudgetPersenDetails :" followed by ErrorLog when that result is empty.
        /// </summary>
        public string GetBudgetPersenDetails(int vAccountId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetPersenDetails(vAccountId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetPersenDetails :" + ex.Message;
            }
        }
        /// <summary>
        /// Follows the same empty-means-failure rule as the other read wrappers, passing only the
        /// account id.
        /// </summary>
        public string GetBudgetTotalDetails(int vAccountId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetTotalDetails(vAccountId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetTotalDetails :" + ex.Message;
            }
        }
        /// <summary>
        /// Budgets passes AccountId as vEventId here, and the value goes to GetBudgetFullDetails
        /// unchanged.
        /// </summary>
        public string GetBudgetFullDetails(int vEventId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetFullDetails(vEventId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetFullDetails :" + ex.Message;
            }
        }
        /// <summary>
        /// Takes a budget id and an account id passed as vEventId; an empty result from
        /// GetBudgetDetails becomes a prefixed error string.
        /// </summary>
        public string GetBudgetDetails(int vBudgetId, int vEventId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetDetails(vBudgetId, vEventId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetDetails :" + ex.Message;
            }
        }
        /// <summary>
        /// Creates a budget master entry from a name, the account passed as vEventId, the creating
        /// user and a colour name; any empty result counts as failure.
        /// </summary>
        public string AddBudgetMaster(string vBudgetName, int vEventId, int vCreatedBy, string vColorName)
        {
            try
            {
                string FnResult = ocBudget.AddBudgetMaster(vBudgetName, vEventId, vCreatedBy,vColorName);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "AddBudgetMaster :" + ex.Message;
            }
        }
        /// <summary>
        /// Reads the budget master entries for the account passed as vEventId, using the same error
        /// handling as the other read wrappers.
        /// </summary>
        public string GetBudgetMaster(int vEventId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetMaster(vEventId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetMaster :" + ex.Message;
            }
        }
        /// <summary>
        /// The argument order is account first, then item id, which matches the call in the Budgets
        /// switch and the call to BudgetMgntXML.
        /// </summary>
        public string GetBudgetItemData(int vEventId, int vItemId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetItemData(vEventId, vItemId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetItemData :" + ex.Message;
            }
        }
        /// <summary>
        /// Works like GetBudgetDetails but calls GetBudgetItemDetails, again with the account
        /// passed as vEventId.
        /// </summary>
        public string GetBudgetItemDetails(int vBudgetId, int vEventId)
        {
            try
            {
                string FnResult = ocBudget.GetBudgetItemDetails(vBudgetId, vEventId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "GetBudgetItemDetails :" + ex.Message;
            }
        }
        /// <summary>
        /// Sets the overall budget amount and currency code for the account; vDefaultFlag is the
        /// request's Flag converted to an int in Budgets.
        /// </summary>
        public string UpdateWeddingBudget(int vEventId, double vBudgetAmt, string vCurrencyCode, int vUserId, int vDefaultFlag)
        {
            try
            {
                string FnResult = ocBudget.UpdateWeddingBudget(vEventId, vBudgetAmt, vCurrencyCode, vUserId, vDefaultFlag);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "UpdateWeddingBudget :" + ex.Message;
            }
        }
        /// <summary>
        /// Deletes a single payment by id within the account passed as vEventId; the request's
        /// BPaymentId supplies vPaymentId.
        /// </summary>
        public string DeleteBudgetPayment(int vPaymentId, int vEventId)
        {
            try
            {
                string FnResult = ocBudget.DeleteBudgetPayment(vPaymentId, vEventId);
                if (FnResult == string.Empty)
                {
                    throw new Exception(ocBudget.ErrorLog);
                }
                return FnResult;
            }
            catch (Exception ex)
            {
                return "DeleteBudgetPayment :" + ex.Message;
            }
        }
        #endregion
    }
}
