using System;
using Common;
using Newtonsoft.Json.Linq;

namespace LoveStoryMaster
{
    /// <summary>The couple's love story: entries of a wedding in Priority order, shown to guests once published.</summary>
    public class LoveStory : BusinessBase
    {
        /// <summary>Entry columns, with the URL of the entry's image (stored under LoveStory/{wedding}/ by the upload service).</summary>
        private static string Entries(string where, int vFlag, params object[] args)
        {
            object[] all = new object[args.Length + 1];
            all[0] = new clsComman().GetURL() + "LoveStory/";
            args.CopyTo(all, 1);
            return SqlHelper.Json("SELECT LSMId, WeddingInfoId, Title, Description, ImageName, ? || WeddingInfoId || '/' || ImageName AS ImageUrl, " +
                "PublishStatus, Priority, CreatedBy, CreatedDate FROM LoveStory WHERE IsDeleted = 0 AND " + where +
                (vFlag == 1 ? " AND PublishStatus = 1" : "") + " ORDER BY Priority, LSMId", all);
        }

        /// <summary>
        /// Stores a new entry, last in order unless a priority is given (vLSMId 0), or rewrites the title and text of
        /// entry vLSMId; answers the entry's id. Images live in the upload service's folder, so vImagePath is not kept.
        /// </summary>
        public string AddLoveStory(int vEventId, string vTitle, string vDesc, string vImageName, int vPublishStatus, int vPriority,
            string vImagePath, int vUserId, int vLSMId)
        {
            return Run(() =>
            {
                if (vLSMId > 0)
                {
                    SqlHelper.Execute("UPDATE LoveStory SET Title = ?, Description = ?, UpdatedBy = ? WHERE LSMId = ? AND WeddingInfoId = ?",
                        vTitle, vDesc, vUserId, vLSMId, vEventId);
                    return SqlHelper.Success(vLSMId);
                }
                return SqlHelper.Success(SqlHelper.Insert("INSERT INTO LoveStory (WeddingInfoId, Title, Description, ImageName, PublishStatus, " +
                    "Priority, CreatedBy) SELECT ?, ?, ?, NULLIF(?, ''), ?, CASE WHEN ? > 0 THEN ? ELSE IFNULL(MAX(Priority), 0) + 1 END, ? " +
                    "FROM LoveStory WHERE WeddingInfoId = ? AND IsDeleted = 0",
                    vEventId, vTitle, vDesc, vImageName, vPublishStatus, vPriority, vPriority, vUserId, vEventId));
            });
        }

        /// <summary>The entry's picture, written by the upload service to LoveStory/{wedding}/.</summary>
        public bool UpdateLSMImage(int vLSMId, string vImageName, int vUserId)
        {
            return Run(() => SqlHelper.Execute("UPDATE LoveStory SET ImageName = ?, UpdatedBy = ? WHERE LSMId = ?", vImageName, vUserId, vLSMId) > 0);
        }

        /// <summary>Publishes (1) or hides (0) an entry from guests.</summary>
        public string UpdateLSMPublishStatus(int vLSId, int vPublishStatus, int vUserId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE LoveStory SET PublishStatus = ?, UpdatedBy = ? WHERE LSMId = ?",
                vPublishStatus, vUserId, vLSId)));
        }

        /// <summary>
        /// Reorders the wedding's entries from a JSON list: [{"LSMId":n,"Priority":n},...], or the ids alone in
        /// their new order.
        /// </summary>
        public string UpdateLSMPriority(int vEventId, string vPriorityJson, int vUserId)
        {
            return Run(() =>
            {
                int changed = 0, place = 0;
                foreach (JToken entry in JArray.Parse(vPriorityJson))
                {
                    place++;
                    changed += SqlHelper.Execute("UPDATE LoveStory SET Priority = ?, UpdatedBy = ? WHERE LSMId = ? AND WeddingInfoId = ?",
                        entry.Type == JTokenType.Object ? (int)entry["Priority"] : place, vUserId,
                        entry.Type == JTokenType.Object ? (int)entry["LSMId"] : (int)entry, vEventId);
                }
                return SqlHelper.Success(changed);
            });
        }

        public string DeleteLoveStory(int vLSId, int vUserId, int vEventId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE LoveStory SET IsDeleted = 1, UpdatedBy = ? WHERE LSMId = ? AND WeddingInfoId = ?",
                vUserId, vLSId, vEventId)));
        }

        public string GetLSMDataById(int vLSId, int vEventId, int vUserId)
        {
            return Run(() => Entries("LSMId = ? AND WeddingInfoId = ?", 0, vLSId, vEventId));
        }

        /// <summary>The wedding's entries in order; with vFlag 1 (a guest's view) only the published ones.</summary>
        public string GetAllLSMData(int vEventId, int vUserId, int vFlag)
        {
            return Run(() => Entries("WeddingInfoId = ?", vFlag, vEventId));
        }
    }
}
