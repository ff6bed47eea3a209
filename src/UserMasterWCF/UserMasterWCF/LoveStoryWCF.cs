/*
 * Dispatches encrypted love-story requests through the same steps as the login service. LoveStorys
 * decrypts the payload through Varification, validates it, routes on the function name to a
 * wrapper over the LoveStory helper, and encrypts the wrapper's string result. Every wrapper uses
 * the strict pattern: any empty result from the helper counts as failure, and the helper's
 * ErrorLog is returned behind a prefix. Failures in decryption, validation, argument conversion or
 * encryption come back as unencrypted "LoveStory :" text.
 */
namespace WeddingMgntWCF
{
    using System;
    using System.Runtime.Serialization.Json;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using System.Web;
    using System.Web.Configuration;
    using System.Web.SessionState;
    using Jayrock.Json;
    using Jayrock.Json.Conversion;
    using ErrorHandler;
    using LoveStoryMaster;
    using System.Collections.Generic;

        /// <summary>
        /// Requests session state through IRequiresSessionState. All three helpers are per-instance
        /// fields, and the properties of ocVerification feed the switch once validation has
        /// succeeded.
        /// </summary>
        public class wcfLoveStory : IwcfLoveStory, IRequiresSessionState
    {
            private ErrorHandlerClass ocErrror = new ErrorHandlerClass();
            private LoveStory ocLS = new LoveStory();
            private Varification ocVerification = new Varification();
            public string LoveStorys(LoveStoryInfo objLSM)
        {
            try
            {
                string strOutputI = string.Empty;
                Dictionary<string, string> ocDict = new Dictionary<string, string>();
                string strInputJson = ocVerification.DecryptCipherText(objLSM.encryptedJson);
                // A null result means decryption failed. ErrorFlag decides whether ErrorLog
                // supplies the reason.
                if (strInputJson == null)
                {
                    if (ocVerification.ErrorFlag == true)
                        throw new Exception("DecryptCipherText" + ocVerification.ErrorLog);
                    else
                        throw new Exception("Unknown Exception in GetEncryptedJson");
                }
                string strOutputJsonLoveStory;
                Boolean bret;
                // The switch below depends on the function name and values that are read after
                // this validation step.
                bret = ocVerification.CheckAndValidateJson(strInputJson);
                if (bret == false)
                {
                    if (ocVerification.ErrorFlag == true)
                        throw new Exception("CheckAndValidateJson" + ocVerification.ErrorLog);
                    else
                        throw new Exception("Unknown Exception in CheckAndValidateJson");
                }
                // No matching case leaves strOutputI empty, and that empty string is encrypted and
                // returned as a success. Convert calls turn null into 0 and throw FormatException
                // on text they cannot parse.
                switch (ocVerification.Function)
                {
                    case "StoreLoveStory":
                        strOutputI = StoreLoveStore(Convert.ToInt32(ocVerification.EventId), ocVerification.Title, ocVerification.Text, 
                             Convert.ToInt32(ocVerification.UserId),Convert.ToInt32(ocVerification.LSMId));
                        break;
                    case "UpdateLSMPublishStatus":
                        strOutputI = UpdateLSMPublishStatus(Convert.ToInt32(ocVerification.LSMId),Convert.ToInt32(ocVerification.Status), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "UpdateLSMPriority":
                        strOutputI = UpdateLSMPriority(Convert.ToInt32(ocVerification.EventId), ocVerification.JsonList, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "DeleteLoveStory":
                        strOutputI = DeleteLoveStory(Convert.ToInt32(ocVerification.LSMId), Convert.ToInt32(ocVerification.UserId),Convert.ToInt32(ocVerification.EventId));
                        break;
                    case "GetLSMDataById":
                        strOutputI = GetLSMDataById(Convert.ToInt32(ocVerification.LSMId), Convert.ToInt32(ocVerification.UserId),
                            Convert.ToInt32(ocVerification.EventId));
                        break;
                    case "GetAllLSMData":
                        // Flag is passed without Convert, unlike the other values, so its type has
                        // to fit the int parameter already.
                        strOutputI = GetAllLSMData(Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.UserId),ocVerification.Flag);
                        break;
                }

                // Wrapper error strings are encrypted like successful output. Only failures before
                // or during encryption reach the catch.
                strOutputJsonLoveStory = ocVerification.GetEncryptedJson(strOutputI);
                if (strOutputJsonLoveStory == null)
                {
                    if (ocVerification.ErrorFlag == true)
                        throw new Exception("GetEncryptedJson" + ocVerification.ErrorLog);
                    else
                        throw new Exception("Unknown Exception in GetEncryptedJson");
                }
                return strOutputJsonLoveStory;
            }
            catch (Exception ex)
            {
                // Unlike Login, this catch returns the failure without logging it through
                // ocErrror.
                return "LoveStory :" + ex.Message;
            }
        }

        /// <summary>
        /// Fills four of AddLoveStory's arguments with the fixed values "", 0, 0 and "". This
        /// service never takes them from the request.
        /// </summary>
        public string StoreLoveStore(int vEventId, string vTitle, string vDesc, int vUserId,int vLSMId)
        {
            try
            {
                string strLSJson = ocLS.AddLoveStory(vEventId, vTitle, vDesc, "",0,0,"",vUserId,vLSMId);
                // Strict pattern: an empty result from AddLoveStory becomes "StoreLoveStore :"
                // followed by the helper's ErrorLog.
                if (strLSJson == string.Empty)
                    throw new Exception(ocLS.ErrorLog);

                return strLSJson;
            }
            catch (Exception ex)
            {
                return "StoreLoveStore :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern. The publish status arrives as an int that Login-style conversion
        /// produced, so a missing value becomes 0.
        /// </summary>
        public string UpdateLSMPublishStatus(int vLSId, int vPublishStatus,int vUserId)
        {
            try
            {
                string strLSMJson = ocLS.UpdateLSMPublishStatus(vLSId, vPublishStatus, vUserId);
                if (strLSMJson == string.Empty)
                    throw new Exception(ocLS.ErrorLog);

                return strLSMJson;
            }
            catch (Exception ex)
            {
                return "UpdateLSMPublishStatus :" + ex.Message;
            }
        }
       
        /// <summary>
        /// The priority JSON text is forwarded unparsed. Any check on its contents happens in the
        /// LoveStory helper.
        /// </summary>
        public string UpdateLSMPriority(int vEventId,string vPriorityJson,int vUserId)
        {
            try
            {
                string strLSJson = ocLS.UpdateLSMPriority(vEventId,vPriorityJson, vUserId);
                if (strLSJson == string.Empty)
                    throw new Exception(ocLS.ErrorLog);

                return strLSJson;
            }
            catch (Exception ex)
            {
                return "UpdateLSMPriority :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern. Story, user and event ids are passed in that order to the helper.
        /// </summary>
        public string DeleteLoveStory(int vLSId,int vUserId,int vEventId)
        {
            try
            {
                string strLSJson = ocLS.DeleteLoveStory(vLSId,vUserId,vEventId);
                if (strLSJson == string.Empty)
                    throw new Exception(ocLS.ErrorLog);

                return strLSJson;
            }
            catch (Exception ex)
            {
                return "DeleteLoveStory :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern. The helper receives the story id first, then the event id, then the user
        /// id.
        /// </summary>
        public string GetLSMDataById(int vLSId,int vUserId,int vEventId)
        {
            try
            {
                string strLSJson = ocLS.GetLSMDataById(vLSId,vEventId,vUserId);
                if (strLSJson == string.Empty)
                    throw new Exception(ocLS.ErrorLog);

                return strLSJson;
            }
            catch (Exception ex)
            {
                return "DeleteLoveStory :" + ex.Message;
            }
        }

        /// <summary>
        /// Strict pattern: an empty list for the event is always reported as an error, not returned
        /// as an empty result.
        /// </summary>
        public string GetAllLSMData(int vEventId, int vUserId, int vFlag)
        {
            try
            {
                string strLSJson = ocLS.GetAllLSMData(vEventId,vUserId,vFlag);
                if (strLSJson == string.Empty)
                    throw new Exception(ocLS.ErrorLog);

                return strLSJson;
            }
            catch (Exception ex)
            {
                return "DeleteLoveStory :" + ex.Message;
            }
        }
    }
}
