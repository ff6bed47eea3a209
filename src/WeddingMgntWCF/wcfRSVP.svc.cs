/*
 * Handles RSVP requests sent as one encrypted JSON string. RSVPS decrypts and validates the
 * request through ocVerification, picks a wrapper method by the request's Function value, then
 * encrypts whatever text that wrapper returns. Each wrapper passes its arguments to ocRSVP and
 * treats an empty result as failure, turning ocRSVP.ErrorLog into a prefixed message. Errors come
 * back as strings, not exceptions. Wrapper errors are encrypted like normal results, but errors
 * raised inside RSVPS itself are returned as plain text.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.IO;
using System.Web.SessionState;

namespace WeddingMgntWCF
{
     /// <summary>
     /// With Required mode, the host must enable ASP.NET compatibility or WCF refuses to activate
     /// the service; this mode also makes HttpRuntime.AppDomainAppPath below meaningful.
     /// </summary>
     [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class wcfRSVP : IwcfRSVP,IRequiresSessionState
     {
         /// <summary>
         /// Per-instance helpers: ocRSVP does the data work and reports failures through its
         /// ErrorLog property, which the wrappers read right after an empty result.
         /// </summary>
         RSVP.RSVPJson ocRSVP = new RSVP.RSVPJson();
         ErrorHandler.ErrorHandlerClass objErr = new ErrorHandler.ErrorHandlerClass();
         /// <summary>
         /// Carries request state between steps: after validation, RSVPS reads Function, AccountId,
         /// UserId and the other request values from this object.
         /// </summary>
         Varification ocVerification = new Varification();

        /// <summary>
        /// The order is fixed: decrypt, validate, dispatch, encrypt. Each step depends on the one
        /// before it, and any failure goes straight to the catch block.
        /// </summary>
        public string RSVPS(WeddingMgntWCF.RSVPInfo objRSVP)
        {
            try
            {
                string strResult = String.Empty;
              string  @File_Path = Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "GuestImage/");
              // Only RSVPEntryPoint receives this folder path, as its last argument.
              string gFile_Path = Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "GoogleJson/");
                Dictionary<string, string> dictListForFile = new Dictionary<string, string>();
                String IsGuestAdded = String.Empty;
                // A null result means decryption failed. ErrorFlag then tells apart a failure
                // logged in ErrorLog from one with no details.
                String Json = ocVerification.DecryptCipherText(objRSVP.encryptedJson);
                // The step name and ErrorLog are joined with no separator; for example, ErrorLog
                // "bad pad" gives "DecryptCipherTextbad pad".
                if (Json == null) { if (ocVerification.ErrorFlag) { throw new Exception("DecryptCipherText" + ocVerification.ErrorLog); } else { throw new Exception("Unknown Exception in GetEncryptedJson"); } }
                // The switch below reads its request values from ocVerification only after this
                // call, so validation must stay ahead of the dispatch.
                bool Result = ocVerification.CheckAndValidateJson(Json);
                if (!Result) { if (ocVerification.ErrorFlag) { throw new Exception("CheckAndValidateJson" + ocVerification.ErrorLog); } else { throw new Exception("Unknown Exception in CheckAndValidateJson"); } }
                // If Function matches no case, strResult stays String.Empty, and that empty string
                // is still encrypted and returned as if it succeeded.
                switch (ocVerification.Function)
                {
                    case "GetRSVPTemplateColumn": strResult = this.GetRSVPTemplateColumn(ocVerification.OccId, ocVerification.AccountId);
                        break;
                    // Convert.ToInt32 turns a null value into 0 and throws on a non-numeric
                    // string; the throw is caught below and returned as "RSVPS :" plus the
                    // message.
                    case "StoreRSVPEventTemp": strResult = this.StoreRSVPEventTemp(ocVerification.AccountId, ocVerification.cComment, Convert.ToInt32(ocVerification.UserId), ocVerification.Flag);
                        break;
                    case "GetRSVPEventTemp": strResult = this.GetRSVPEventTemp(ocVerification.AccountId,ocVerification.Flag);
                        break;
                    case "UpdateRSVPEventTemp": strResult = this.UpdateRSVPEventTemp(Convert.ToInt32(ocVerification.ETempId), ocVerification.AccountId, ocVerification.cComment);
                        break;
                    // RSVPSchId is passed as the ParentId argument here, along with the GoogleJson
                    // folder path.
                    case "RSVPEntryPoint": strResult = this.RSVPEntryPoint(ocVerification.CurrentJson, ocVerification.AccountId, Convert.ToInt32(ocVerification.UserId), ocVerification.RSVPSchId, ocVerification.Flag, gFile_Path);
                        break;
                    case "GetRSVPSchedule": strResult = this.GetRSVPSchedule(ocVerification.AccountId, ocVerification.Flag);
                        break;
                    case "UpdateRSVPSchduleStatus": strResult = this.UpdateRSVPSchduleStatus(ocVerification.RSVPSchId);
                        break;
                    // The request name GetGuestTemplateDetails maps to the GetGuestTemplate
                    // method.
                    case "GetGuestTemplateDetails": strResult = this.GetGuestTemplate(ocVerification.AccountId, Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.RoleId));
                        break;
                    // FAttend and RemFlag are passed in as the invitation-status and reminder-flag
                    // arguments, in that order.
                    case "GetRSVPScheduLeById": strResult = this.GetRSVPScheduLeById(ocVerification.AccountId, ocVerification.Flag, ocVerification.RSVPSchId, Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.FAttend), Convert.ToInt32(ocVerification.RemFlag));
                        break;
                    case "UpdateRSVPSchedule": strResult = this.UpdateRSVPSchedule(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.ETempId), ocVerification.AccountId, ocVerification.cComment, ocVerification.RSVPSchId, ocVerification.CurrentJson, ocVerification.Flag);
                        break;
                    case "UpdateRSVPSchOccAndGuest": strResult = this.UpdateRSVPSchOccAndGuest(ocVerification.CurrentJson, ocVerification.AccountId, Convert.ToInt32(ocVerification.UserId), ocVerification.RSVPSchId);
                        break;
                }
              // As with decryption, a null result means encryption failed and is reported through
              // ErrorFlag and ErrorLog.
              String EncyptedData=ocVerification.GetEncryptedJson(strResult);
              if (EncyptedData == null) { if (ocVerification.ErrorFlag) { throw new Exception("GetEncryptedJson" + ocVerification.ErrorLog); } else { throw new Exception("Unknown Exception in GetEncryptedJson"); } }
              return EncyptedData;
            }
            catch (Exception ex)
            {
                // This text is not encrypted, so callers get either an encrypted payload or a
                // plain message that starts with "RSVPS :".
                return ("RSVPS :" + ex.Message);
            }
        }
        
        /// <summary>
        /// Like every wrapper below, this one returns ocRSVP's result unchanged unless it is
        /// String.Empty.
        /// </summary>
        public string UpdateRSVPSchOccAndGuest(string vRSVPJson, int vEventId, int vUserId, int vRSVPSchId)
        {
            try
            {
                string strResult = ocRSVP.UpdateRSVPSchOccAndGuest(vRSVPJson, vEventId, vUserId, vRSVPSchId);
                if (strResult == String.Empty)
                {
                    // The exception is thrown and caught right here, so ErrorLog "timeout" comes
                    // back as "RSVPEntryPoint :timeout". RSVPS then encrypts that message like a
                    // normal result.
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("RSVPEntryPoint :" + ex.Message);
            }
        }
        /// <summary>
        /// All seven arguments are passed to ocRSVP in the same order; vFlag and vRSVPJson come
        /// from the request's Flag and CurrentJson.
        /// </summary>
        public string UpdateRSVPSchedule(int vUserId, int vEventTempId, int vEventId, String vRSVPTemplate, int vRSVPSchId, String vRSVPJson, int vFlag)
        {
            try
            {
                string strResult = ocRSVP.UpdateRSVPSchedule(vUserId,vEventTempId, vEventId, vRSVPTemplate, vRSVPSchId, vRSVPJson, vFlag);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("UpdateRSVPSchedule :" + ex.Message);
            }
        }
        /// <summary>
        /// The arguments keep their positions, so swapping vInvStatus and vReminderFlag here would
        /// swap their meaning in ocRSVP.
        /// </summary>
        public string GetRSVPScheduLeById(int vEventId, int vOccGuestFlagId, int RSVPSchId, int vLUserId, int vInvStatus, int vReminderFlag)
        {
            try
            {
                string strResult = ocRSVP.GetRSVPScheduLeById(vEventId, vOccGuestFlagId, RSVPSchId, vLUserId, vInvStatus, vReminderFlag);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("GetRSVPTemplateColumn :" + ex.Message);
            }
        }
        /// <summary>
        /// vRoleId comes from the request's RoleId, converted with Convert.ToInt32 in RSVPS.
        /// </summary>
        public string GetGuestTemplate(int vEventId, int vUserId, int vRoleId)
        {
            try
            {
                string strResult = ocRSVP.GetGuestTemplate(vEventId, vUserId, vRoleId);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("GetRSVPTemplateColumn :" + ex.Message);
            }
        }
        /// <summary>
        /// vOccIds stays a string and is passed to ocRSVP as-is, with no parsing here.
        /// </summary>
        public string GetRSVPTemplateColumn(string vOccIds, int vEventId)
        {
            try
            {
                string strResult = ocRSVP.GetRSVPTemplateColumn(vOccIds, vEventId);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("GetRSVPTemplateColumn :" + ex.Message);
            }
        }
        /// <summary>
        /// Callers supply four values; the fifth argument to ocRSVP is always the literal 3.
        /// </summary>
        public string StoreRSVPEventTemp(int vEventId, String vRSVPTemplate, int vCreatedBy, int vFlag)
        {
            try
            {
                string strResult = ocRSVP.StoreRSVPEventTemp(vEventId, vRSVPTemplate, vCreatedBy, vFlag, 3);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("StoreRSVPEventTemp :" + ex.Message);
            }
        }
        /// <summary>
        /// vFlag is passed through unchanged to select which stored templates ocRSVP returns.
        /// </summary>
        public string GetRSVPEventTemp(int vEventId, int vFlag)
        {
            try
            {
                string strResult = ocRSVP.GetRSVPEventTemp(vEventId, vFlag);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("GetRSVPEventTemp :" + ex.Message);
            }
        }
        /// <summary>
        /// vEventTempId comes from the request's ETempId, converted in RSVPS.
        /// </summary>
        public string UpdateRSVPEventTemp(int vEventTempId, int vEventId, string vRSVPTemplate)
        {
            try
            {
                string strResult = ocRSVP.UpdateRSVPEventTemp(vEventTempId,vEventId, vRSVPTemplate);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("UpdateRSVPEventTemp :" + ex.Message);
            }
        }
        /// <summary>
        /// vPath is the GoogleJson folder that RSVPS builds from the application root.
        /// </summary>
        public string RSVPEntryPoint(string vRSVPJson, int vEventId, int vUserId,int ParentId, int vFlag, string vPath)
        {
            try
            {
                string strResult = ocRSVP.RSVPEntryPoint(vRSVPJson, vEventId, vUserId,ParentId, vFlag, vPath);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("RSVPEntryPoint :" + ex.Message);
            }
        }
        /// <summary>
        /// vOccGuestFlag is taken from the request's Flag value.
        /// </summary>
        public string GetRSVPSchedule(int vEventId, int vOccGuestFlag)
        {
            try
            {
                string strResult = ocRSVP.GetRSVPSchedule(vEventId, vOccGuestFlag);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("GetRSVPSchedule :" + ex.Message);
            }
        }
        /// <summary>
        /// Takes only the schedule id; a failure comes back as "UpdateRSVPSchduleStatus :" followed
        /// by ocRSVP's ErrorLog.
        /// </summary>
        public string UpdateRSVPSchduleStatus(int vRSVPSchId)
        {
            try
            {
                string strResult = ocRSVP.UpdateRSVPSchduleStatus(vRSVPSchId);
                if (strResult == String.Empty)
                {
                    throw new Exception(ocRSVP.ErrorLog);
                }
                return strResult;

            }
            catch (Exception ex)
            {
                return ("UpdateRSVPSchduleStatus :" + ex.Message);
            }
        }
    }
}
