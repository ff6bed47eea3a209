using System;
using System.IO;
using System.Web;
using Common;

namespace Event
{
    /// <summary>Save-the-date cards: the templates (BaseSTDId) and each wedding's cards (STDId) made from them.</summary>
    public class SaveTheDate : BusinessBase
    {
        private static string WeddingColumns
        {
            get { return "w.WeddingInfoId, w.WeddingName, w.WeddingDate, " + EventMgntXMLJson.Couple("w.WeddingInfoId"); }
        }

        public string GetSaveTheDateMaster()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM SaveTheDateMaster ORDER BY BaseSTDId"));
        }

        /// <summary>
        /// A card the upload service wrote to SaveTheDate/{wedding}/: a new card from template bSTDId (STDId 0), or the new
        /// file of card STDId. Answers {"Success":"1","data":STDId}, the keys its caller reads.
        /// </summary>
        public string StoreSaveTheDate(string vFileName, int vEventId, int vUserId, int bSTDId, int STDId)
        {
            return Run(() =>
            {
                if (STDId > 0)
                    SqlHelper.Execute("UPDATE EventSTD SET FileName = ? WHERE STDId = ? AND WeddingInfoId = ?", vFileName, STDId, vEventId);
                else
                    STDId = SqlHelper.Insert("INSERT INTO EventSTD (WeddingInfoId, BaseSTDId, FileName, STDJson, CreatedBy) " +
                        "SELECT ?, ?, ?, (SELECT STDJson FROM SaveTheDateMaster WHERE BaseSTDId = ?), ?", vEventId, bSTDId, vFileName, bSTDId, vUserId);
                return Newtonsoft.Json.JsonConvert.SerializeObject(new { Success = "1", data = STDId });
            });
        }

        /// <summary>A template with the wedding's names and date to fill it with.</summary>
        public string GetSaveTheDateDateils(int vSTDId, int vEventId)
        {
            return Run(() => SqlHelper.Json("SELECT m.*, " + WeddingColumns + " FROM SaveTheDateMaster m, WeddingInfo w " +
                "WHERE m.BaseSTDId = ? AND w.WeddingInfoId = ?", vSTDId, vEventId));
        }

        private const string Cards = "SELECT s.STDId, s.BaseSTDId, s.FileName, ? || 'SaveTheDate/' || s.WeddingInfoId || '/' || s.FileName AS FileUrl, " +
            "s.STDJson, s.FavFlag, s.SelectFlag, s.CreatedBy, s.CreatedDate, m.STDName, m.STDJson AS BaseSTDJson, ";

        /// <summary>The wedding's cards, newest first.</summary>
        public string GetSaveTheDate(int vEventId)
        {
            return Run(() => SqlHelper.Json(Cards + WeddingColumns + " FROM EventSTD s JOIN WeddingInfo w ON w.WeddingInfoId = s.WeddingInfoId " +
                "LEFT JOIN SaveTheDateMaster m ON m.BaseSTDId = s.BaseSTDId WHERE s.WeddingInfoId = ? ORDER BY s.STDId DESC", new clsComman().GetURL(), vEventId));
        }

        /// <summary>One of the wedding's cards with its template and the wedding's names and date.</summary>
        public string GetEventSTDDetails(int vSTDId, int vEventId)
        {
            return Run(() => SqlHelper.Json(Cards + WeddingColumns + " FROM EventSTD s JOIN WeddingInfo w ON w.WeddingInfoId = s.WeddingInfoId " +
                "LEFT JOIN SaveTheDateMaster m ON m.BaseSTDId = s.BaseSTDId WHERE s.STDId = ? AND s.WeddingInfoId = ?", new clsComman().GetURL(), vSTDId, vEventId));
        }

        /// <summary>Keeps the card's current layout JSON.</summary>
        public string StoreSaveTheDateJson(int vSTDId, string vSTDJson)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE EventSTD SET STDJson = ? WHERE STDId = ?", vSTDJson, vSTDId)));
        }

        /// <summary>Turns the card's favourite mark on or off; answers the new mark.</summary>
        public string StoreSTDFavorite(int vSTDId, int vEventId)
        {
            return Run(() =>
            {
                SqlHelper.Execute("UPDATE EventSTD SET FavFlag = 1 - FavFlag WHERE STDId = ? AND WeddingInfoId = ?", vSTDId, vEventId);
                object flag = SqlHelper.Scalar("SELECT FavFlag FROM EventSTD WHERE STDId = ? AND WeddingInfoId = ?", vSTDId, vEventId);
                return flag == null ? SqlHelper.Fail("Card not found") : SqlHelper.Success(Convert.ToInt32(flag));
            });
        }

        /// <summary>Makes the card the wedding's selected one (and no other).</summary>
        public string StoreSTDSelect(int vSTDId, int vEventId)
        {
            return Run(() =>
            {
                if (SqlHelper.Scalar("SELECT 1 FROM EventSTD WHERE STDId = ? AND WeddingInfoId = ?", vSTDId, vEventId) == null)
                    return SqlHelper.Fail("Card not found");
                SqlHelper.Execute("UPDATE EventSTD SET SelectFlag = (STDId = ?) WHERE WeddingInfoId = ?", vSTDId, vEventId);
                return SqlHelper.Success(vSTDId);
            });
        }

        /// <summary>Deletes the card and its image, when the role may delete save-the-dates or the user made the card.</summary>
        public string DeleteSTDTemplate(int vSTDId, int vEventId, int vUserId, int RoleId)
        {
            return Run(() =>
            {
                object file = SqlHelper.Scalar("SELECT IFNULL(FileName, '') FROM EventSTD WHERE STDId = ? AND WeddingInfoId = ?", vSTDId, vEventId);
                if (file == null)
                    return SqlHelper.Fail("Card not found");
                if (SqlHelper.Scalar("SELECT 1 FROM RoleFunction r JOIN FunctionMaster f ON f.FunctionId = r.FunctionId WHERE r.RoleId = ? " +
                    "AND f.ModuleId = 10 AND f.FunctionName = 'Delete' UNION SELECT 1 FROM EventSTD WHERE STDId = ? AND CreatedBy = ?", RoleId, vSTDId, vUserId) == null)
                    return SqlHelper.Fail("Not allowed");
                SqlHelper.Execute("DELETE FROM EventSTD WHERE STDId = ?", vSTDId);
                string path = Path.Combine(HttpRuntime.AppDomainAppPath, "SaveTheDate", vEventId.ToString(), Path.GetFileName((string)file));
                if ((string)file != "" && File.Exists(path))
                    File.Delete(path);
                return SqlHelper.Success(vSTDId);
            });
        }
    }
}
