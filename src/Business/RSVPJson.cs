using System.Data;
using System.Linq;
using Common;
using Event;
using Guest;
using Newtonsoft.Json.Linq;

namespace RSVP
{
    /// <summary>
    /// RSVP templates of a wedding and the schedules that send them. A schedule's RSVPJson (the app's CurrentJson) is
    /// {"EventTempId":n,"RSVPTemplate":"text","ScheduleType":n,"Occasions":[{"OccId":n,"GuestIds":[userId,...]}]};
    /// its occasion and guest pairs are the RSVPScheduleGuest rows.
    /// </summary>
    public class RSVPJson : BusinessBase
    {
        /// <summary>
        /// These columns are shared by both shapes that Schedules answers.
        /// </summary>
        private const string Schedule = "SELECT s.RSVPSchId, s.WeddingInfoId, s.EventTempId, s.RSVPTemplate, s.RSVPJson, s.ScheduleType, " +
            "s.ReminderFlag, s.ParentId, s.ScheduleStatus, s.CreatedBy, s.CreatedDate";

        /// <summary>
        /// The text starts with a comma and ends with WHERE, so it must come after Schedule and
        /// before a condition. A pair without an OccGuest row shows GuestStatus 0, the same as not
        /// answered. The inner joins drop pairs whose occasion or user has no row.
        /// </summary>
        private const string Pairs = ", g.OccId, e.EventName, e.EventDate, e.EventTime, g.UserId, u.FirstName, u.LastName, " +
            "IFNULL(og.GuestStatus, 0) AS GuestStatus FROM RSVPSchedule s JOIN RSVPScheduleGuest g ON g.RSVPSchId = s.RSVPSchId " +
            "JOIN EventMaster e ON e.OccId = g.OccId JOIN UserMaster u ON u.UserId = g.UserId " +
            "LEFT JOIN OccGuest og ON og.OccId = g.OccId AND og.UserId = g.UserId WHERE ";

        /// <summary>
        /// Schedules matching the condition: one row each with counts when no guest condition is given, else one row
        /// per occasion and guest asked that matches it.
        /// </summary>
        private static string Schedules(string where, object[] args, string guests = null, params object[] guestArgs)
        {
            // Counts are distinct, so a guest asked for three occasions counts once in GuestCount.
            if (guests == null)
                return SqlHelper.Json(Schedule + ", (SELECT COUNT(DISTINCT OccId) FROM RSVPScheduleGuest WHERE RSVPSchId = s.RSVPSchId) AS OccCount, " +
                    "(SELECT COUNT(DISTINCT UserId) FROM RSVPScheduleGuest WHERE RSVPSchId = s.RSVPSchId) AS GuestCount " +
                    "FROM RSVPSchedule s WHERE " + where + " ORDER BY s.RSVPSchId DESC", args);
            // Arguments of the schedule condition come before those of the guest condition,
            // matching their order in the text.
            return SqlHelper.Json(Schedule + Pairs + where + " AND " + guests + " ORDER BY s.RSVPSchId DESC, e.EventDate, g.OccId, u.FirstName",
                args.Concat(guestArgs).ToArray());
        }

        /// <summary>Replaces the schedule's occasion and guest pairs with those of the JSON.</summary>
        private static void StorePairs(int vRSVPSchId, JObject json)
        {
            // Everything is deleted before the insert, so pairs missing from the new JSON
            // disappear.
            SqlHelper.Execute("DELETE FROM RSVPScheduleGuest WHERE RSVPSchId = ?", vRSVPSchId);
            // A missing Occasions or GuestIds key reads as null and is taken as an empty list.
            foreach (JToken occ in json["Occasions"] ?? new JArray())
                foreach (JToken guest in occ["GuestIds"] ?? new JArray())
                    SqlHelper.Execute("INSERT OR IGNORE INTO RSVPScheduleGuest (RSVPSchId, OccId, UserId) VALUES (?,?,?)",
                        vRSVPSchId, (int)occ["OccId"], (int)guest);
        }

        /// <summary>
        /// What a template can name for the chosen occasions (all the wedding's when none are named):
        /// wedding name and date, bride and groom, each occasion's name, date, time and description.
        /// </summary>
        public string GetRSVPTemplateColumn(string vOccIds, int vEventId)
        {
            // The joined list is passed twice: once for the empty test and once for the
            // placeholder that follows it in the text.
            return Run(() => SqlHelper.Json("SELECT w.WeddingName, w.WeddingDate, " + EventMgntXMLJson.Couple("w.WeddingInfoId") + ", " +
                "e.OccId, e.EventName, e.EventDate, e.EventTime, e.Discription FROM WeddingInfo w " +
                "JOIN EventMaster e ON e.WeddingInfoId = w.WeddingInfoId AND e.IsDeleted = 0 " +
                "WHERE w.WeddingInfoId = ? AND (? = '' OR " + EventMgntXMLJson.InList("e.OccId") + ") ORDER BY e.Priority, e.EventDate",
                vEventId, IdList.Join(vOccIds), IdList.Join(vOccIds)));
        }

        /// <summary>Stores a template of the kind Flag names, keeping the wedding's newest vKeepCount of that kind; answers its id.</summary>
        public string StoreRSVPEventTemp(int vEventId, string vRSVPTemplate, int vCreatedBy, int vFlag, int vKeepCount)
        {
            return Run(() =>
            {
                // The new template is stored before the trim, so it counts among those kept.
                // Keeping 5 with 6 stored deletes the oldest one. A keep count of 0 deletes every
                // one, the new one too, and a negative count means no limit in SQLite and keeps
                // them all.
                int id = SqlHelper.Insert("INSERT INTO RSVPEventTemp (WeddingInfoId, RSVPTemplate, CreatedBy, Flag) VALUES (?,?,?,?)",
                    vEventId, vRSVPTemplate, vCreatedBy, vFlag);
                SqlHelper.Execute("DELETE FROM RSVPEventTemp WHERE WeddingInfoId = ? AND Flag = ? AND EventTempId NOT IN " +
                    "(SELECT EventTempId FROM RSVPEventTemp WHERE WeddingInfoId = ? AND Flag = ? ORDER BY EventTempId DESC LIMIT ?)",
                    vEventId, vFlag, vEventId, vFlag, vKeepCount);
                return SqlHelper.Success(id);
            });
        }

        /// <summary>The wedding's templates of the kind Flag names, newest first.</summary>
        public string GetRSVPEventTemp(int vEventId, int vFlag)
        {
            return Run(() => SqlHelper.Json("SELECT * FROM RSVPEventTemp WHERE WeddingInfoId = ? AND Flag = ? ORDER BY EventTempId DESC", vEventId, vFlag));
        }

        public string UpdateRSVPEventTemp(int vEventTempId, int vEventId, string vRSVPTemplate)
        {
            // The wedding condition leaves another wedding's template unchanged. The answer is
            // then 0.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE RSVPEventTemp SET RSVPTemplate = ? WHERE EventTempId = ? AND WeddingInfoId = ?",
                vRSVPTemplate, vEventTempId, vEventId)));
        }

        /// <summary>
        /// Stores a schedule (vFlag its ReminderFlag, ParentId the schedule it follows up, 0 for a first ask) for the
        /// occasions and guests of the JSON, sends its template by push to those guests (but those who turned RSVP requests off)
        /// and marks it sent; answers its id.
        /// </summary>
        public string RSVPEntryPoint(string vRSVPJson, int vEventId, int vUserId, int ParentId, int vFlag, string vPath)
        {
            return Run(() =>
            {
                // A malformed JSON throws here, before anything is stored.
                JObject json = JObject.Parse(vRSVPJson);
                string template = (string)json["RSVPTemplate"];
                // A missing EventTempId or ScheduleType is stored as 0. The JSON text is kept
                // exactly as given.
                int id = SqlHelper.Insert("INSERT INTO RSVPSchedule (WeddingInfoId, EventTempId, RSVPTemplate, RSVPJson, ScheduleType, ReminderFlag, " +
                    "ParentId, CreatedBy) VALUES (?,?,?,?,?,?,?,?)", vEventId, (int?)json["EventTempId"] ?? 0, template, vRSVPJson,
                    (int?)json["ScheduleType"] ?? 0, vFlag, ParentId, vUserId);
                // The pairs must be stored before the push query, which reads them.
                StorePairs(id, json);
                // A null WeddingName leaves the title as just "RSVP: ".
                string title = "RSVP: " + SqlHelper.Scalar("SELECT WeddingName FROM WeddingInfo WHERE WeddingInfoId = ?", vEventId);
                // DISTINCT sends one push per device token even when a guest is asked for several
                // occasions. A guest with no EventUser row in this wedding gets none.
                foreach (DataRow guest in SqlHelper.Query("SELECT DISTINCT u.UserToken FROM RSVPScheduleGuest g JOIN UserMaster u ON u.UserId = g.UserId " +
                    "JOIN EventUser eu ON eu.UserId = g.UserId AND eu.WeddingInfoId = ? WHERE g.RSVPSchId = ? AND " + GuestXMLJson.NotifyOn("eu", 2),
                    vEventId, id).Rows)
                    clsComman.SendPush(vPath, guest[0] as string, title, template);
                // The schedule is marked sent only after the pushes, so a failure partway leaves
                // it unmarked.
                SqlHelper.Execute("UPDATE RSVPSchedule SET ScheduleStatus = 1 WHERE RSVPSchId = ?", id);
                return SqlHelper.Success(id);
            });
        }

        /// <summary>The wedding's schedules; vOccGuestFlag 1 lists each occasion and guest they ask.</summary>
        public string GetRSVPSchedule(int vEventId, int vOccGuestFlag)
        {
            // The guest condition "1" lists every pair.
            return Run(() => Schedules("s.WeddingInfoId = ?", new object[] { vEventId }, vOccGuestFlag == 1 ? "1" : null));
        }

        /// <summary>
        /// One schedule; with vOccGuestFlag 1 its occasions and guests with their answers: only those of vInvStatus, the app's
        /// FAttend (0 all, 1 attending, 2 not attending, 3 maybe, 4 not answered), only the unanswered when vReminderFlag is 1,
        /// and only the caller's own when not host or partner.
        /// </summary>
        public string GetRSVPScheduLeById(int vEventId, int vOccGuestFlagId, int RSVPSchId, int vLUserId, int vInvStatus, int vReminderFlag)
        {
            // "% 4" maps vInvStatus 4 (not answered) to GuestStatus 0, while 1 to 3 map to
            // themselves; 0 turns the filter off. Hosts and the partner see all pairs, anyone else
            // only their own. The arguments follow the placeholders in order.
            return Run(() => Schedules("s.RSVPSchId = ? AND s.WeddingInfoId = ?", new object[] { RSVPSchId, vEventId }, vOccGuestFlagId != 1 ? null :
                "(? = 0 OR IFNULL(og.GuestStatus, 0) = ? % 4) AND (? = 0 OR IFNULL(og.GuestStatus, 0) = 0) AND (g.UserId = ? OR EXISTS " +
                "(SELECT 1 FROM EventUser WHERE WeddingInfoId = s.WeddingInfoId AND UserId = ? AND RoleId IN (1, 2) AND IsDeleted = 0))",
                vInvStatus, vInvStatus, vReminderFlag, vLUserId, vLUserId));
        }

        /// <summary>The sent RSVPs with the occasions they ask: a guest (role 3) sees those asking them, hosts see all.</summary>
        public string GetGuestTemplate(int vEventId, int vUserId, int vRoleId)
        {
            // The role is the one the caller passes: any role other than 3 sees every pair. Only
            // sent schedules are listed.
            return Run(() => Schedules("s.WeddingInfoId = ? AND s.ScheduleStatus = 1", new object[] { vEventId }, "(? <> 3 OR g.UserId = ?)", vRoleId, vUserId));
        }

        /// <summary>Replaces the schedule's template, JSON, ReminderFlag and, from the JSON, its occasions and guests.</summary>
        public string UpdateRSVPSchedule(int vUserId, int vEventTempId, int vEventId, string vRSVPTemplate, int vRSVPSchId, string vRSVPJson, int vFlag)
        {
            return Run(() =>
            {
                JObject json = JObject.Parse(vRSVPJson);
                // The JSON is parsed before the update, so a malformed one changes nothing. The
                // template comes from the argument, while ScheduleType comes from the JSON.
                int changed = SqlHelper.Execute("UPDATE RSVPSchedule SET EventTempId = ?, RSVPTemplate = ?, RSVPJson = ?, ScheduleType = ?, " +
                    "ReminderFlag = ? WHERE RSVPSchId = ? AND WeddingInfoId = ?", vEventTempId, vRSVPTemplate, vRSVPJson,
                    (int?)json["ScheduleType"] ?? 0, vFlag, vRSVPSchId, vEventId);
                // Pairs are replaced only when a schedule of this wedding matched.
                if (changed > 0)
                    StorePairs(vRSVPSchId, json);
                return SqlHelper.Success(changed);
            });
        }

        /// <summary>Replaces the schedule's occasions and guests with those of the JSON.</summary>
        public string UpdateRSVPSchOccAndGuest(string vRSVPJson, int vEventId, int vUserId, int vRSVPSchId)
        {
            return Run(() =>
            {
                int changed = SqlHelper.Execute("UPDATE RSVPSchedule SET RSVPJson = ? WHERE RSVPSchId = ? AND WeddingInfoId = ?",
                    vRSVPJson, vRSVPSchId, vEventId);
                // Pairs are replaced only when a schedule of this wedding matched.
                if (changed > 0)
                    StorePairs(vRSVPSchId, JObject.Parse(vRSVPJson));
                return SqlHelper.Success(changed);
            });
        }

        /// <summary>Marks the schedule sent.</summary>
        public string UpdateRSVPSchduleStatus(int vRSVPSchId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE RSVPSchedule SET ScheduleStatus = 1 WHERE RSVPSchId = ?", vRSVPSchId)));
        }
    }
}
