using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common;
using Newtonsoft.Json.Linq;

namespace Guest
{
    /// <summary>Guests' attendance per occasion, companions, menu and drink choices, invitations, RSVP requests and notifications.</summary>
    public partial class GuestXMLJson
    {
        private const string Person = "u.UserId, u.FirstName, u.LastName, u.Email, u.MobileNo, u.DialingCode, u.ImageName, u.AdultStatus, " +
            "eu.RoleId, eu.GuestTypeId, eu.EventGroupId, eu.ParentId, eu.FavFlag";

        // One guest's invitation to one occasion; MenuStatus/DrinkStatus 1 valid, 0 the chosen one was marked invalid, null none chosen.
        private const string InviteColumns = "og.OccGuestId, og.OccId, e.EventName, e.EventDate, e.EventTime, e.MenuLock, og.GuestStatus, og.InvitationStatus, " +
            "og.MenuId, m.MenuName, CASE WHEN og.MenuId > 0 THEN COALESCE(m.Status = 1 AND m.IsDeleted = 0, 0) END AS MenuStatus, " +
            "og.DrinkId, d.DrinkName, CASE WHEN og.DrinkId > 0 THEN COALESCE(d.Status = 1 AND d.IsDeleted = 0, 0) END AS DrinkStatus, og.CompCount, " +
            "(SELECT COUNT(*) FROM OccGuest c JOIN EventUser ce ON ce.UserId = c.UserId AND ce.WeddingInfoId = c.WeddingInfoId AND ce.IsDeleted = 0 " +
            "WHERE c.OccId = og.OccId AND ce.ParentId = og.UserId) AS CompanionCount";

        private const string From = " FROM OccGuest og JOIN EventMaster e ON e.OccId = og.OccId AND e.IsDeleted = 0 JOIN UserMaster u ON u.UserId = og.UserId " +
            "JOIN EventUser eu ON eu.UserId = og.UserId AND eu.WeddingInfoId = og.WeddingInfoId AND eu.IsDeleted = 0 " +
            "LEFT JOIN OccMenu m ON m.OccMenuId = og.MenuId LEFT JOIN OccDrink d ON d.OccDrinkId = og.DrinkId";

        private const string Order = " ORDER BY e.EventDate, e.Priority, og.OccId, u.FirstName, u.LastName";

        // The invitation still lacks a valid menu or drink where the occasion offers some.
        private const string Pending = " AND ((og.MenuId NOT IN (SELECT OccMenuId FROM OccMenu WHERE Status = 1 AND IsDeleted = 0) " +
            "AND EXISTS (SELECT 1 FROM OccMenu WHERE OccId = og.OccId AND Status = 1 AND IsDeleted = 0)) " +
            "OR (og.DrinkId NOT IN (SELECT OccDrinkId FROM OccDrink WHERE Status = 1 AND IsDeleted = 0) " +
            "AND EXISTS (SELECT 1 FROM OccDrink WHERE OccId = og.OccId AND Status = 1 AND IsDeleted = 0)))";

        /// <summary>
        /// The index is the GuestStatus value: 0 not answered, 1 attending, 2 not attending, 3
        /// maybe, as in Attend.
        /// </summary>
        private static readonly string[] StatusWords = { "has not answered for", "is attending", "is not attending", "may attend" };

        /// <summary>The condition " AND column IN (ids)" for the listed ids ("" when none are listed).</summary>
        private static string InList(string column, string list)
        {
            string ids = IdList.Join(list);
            // Without ids the condition is empty, so callers then cover every occasion.
            return ids == "" ? "" : " AND " + column + " IN (" + ids + ")";
        }

        /// <summary>FAttend: 0 all, 1 attending, 2 not attending, 3 maybe, 4 not answered; a reminder asks only those who have not answered.</summary>
        private static string Attend(int fAttend, int reminderFlag)
        {
            // Values outside 0..4 add no filter. The reminder adds its own condition, so a
            // reminder with fAttend 1 to 3 asks for two different GuestStatus values and matches
            // no row.
            return (fAttend >= 1 && fAttend <= 3 ? " AND og.GuestStatus = " + fAttend : fAttend == 4 ? " AND og.GuestStatus = 0" : "") +
                (reminderFlag == 1 ? " AND og.GuestStatus = 0" : "");
        }

        // The push goes only to users who have not turned that kind of notification off for the wedding.
        internal static string NotifyOn(string member, int notiTypeId)
        {
            // member must be an alias with UserId and WeddingInfoId. With no setting row the
            // COALESCE counts the notification as on, and any stored Status other than 1 counts as
            // off.
            return "COALESCE((SELECT Status FROM UserNotification n WHERE n.UserId = " + member + ".UserId AND n.WeddingInfoId = " + member +
                ".WeddingInfoId AND n.NotiTypeId = " + notiTypeId + "), 1) = 1";
        }

        private string Invitations(string where, params object[] args)
        {
            return Run(() => SqlHelper.Json("SELECT " + Person + ", " + InviteColumns + From + " WHERE " + where + Order, args));
        }

        /// <summary>The guests invited to the chosen occasions (all when none chosen), one row per guest and occasion, filtered by attendance;
        /// Selected tells whether the RSVP schedule asks that guest for that occasion.</summary>
        private string OccWise(int vEventId, string vOccIds, int fAttend, int reminderFlag, int rsvpSchId, int exceptUserId, bool perGuest,
            string where, params object[] args)
        {
            return Run(() =>
            {
                // The placeholders run rsvpSchId (Selected), then WeddingInfoId, then the excluded
                // user, so any ? in the caller's where must come after these. With rsvpSchId 0,
                // Selected is 1 only where a schedule with id 0 lists the guest.
                string sql = "SELECT " + Person + ", " + InviteColumns + ", EXISTS (SELECT 1 FROM RSVPScheduleGuest s WHERE s.RSVPSchId = ? AND s.OccId = og.OccId " +
                    "AND s.UserId = og.UserId) AS Selected" + From + " WHERE og.WeddingInfoId = ? AND og.UserId <> ?" + InList("og.OccId", vOccIds) +
                    Attend(fAttend, reminderFlag) + where + Order;
                // The outer query reads the inner columns by name, so Person must keep them. GROUP
                // BY UserId gives one row per guest. For example, invitations to occasions 3 and 5
                // give OccIds "3,5", and Selected is 1 if the schedule asks for either. The other
                // columns are per user, so any row of the group supplies them.
                if (perGuest)
                    sql = "SELECT UserId, FirstName, LastName, Email, MobileNo, DialingCode, ImageName, RoleId, GuestTypeId, EventGroupId, ParentId, " +
                        "GROUP_CONCAT(OccId) AS OccIds, MAX(Selected) AS Selected FROM (" + sql + ") GROUP BY UserId ORDER BY FirstName, LastName";
                return SqlHelper.Json(sql, new object[] { rsvpSchId, vEventId, exceptUserId }.Concat(args).ToArray());
            });
        }

        private static string Group(int vGroupId)
        {
            return vGroupId > 0 ? " AND eu.EventGroupId = " + vGroupId : "";
        }

        /// <summary>Sets the attendance on one invitation: OccTableId is the guest's OccGuestId.</summary>
        public string UpdateGuestStatus(int vOccTableId, int vOccId, int vGuestSatus)
        {
            // The OccId check answers 0 when the OccGuestId belongs to another occasion.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE OccGuest SET GuestStatus = ? WHERE OccGuestId = ? AND OccId = ?",
                vGuestSatus, vOccTableId, vOccId)));
        }

        /// <summary>Sets the guest's attendance at the occasion and tells the wedding's hosts by push.</summary>
        public string UpdateGuestStatusUserId(int vUserId, int vOccId, int vGuestSatus, string vGFolderPath)
        {
            return Run(() =>
            {
                int changed = SqlHelper.Execute("UPDATE OccGuest SET GuestStatus = ? WHERE UserId = ? AND OccId = ?", vGuestSatus, vUserId, vOccId);
                // A status outside 0..3 falls back to neutral words instead of indexing out of
                // range.
                string words = vGuestSatus >= 0 && vGuestSatus < StatusWords.Length ? StatusWords[vGuestSatus] : "answered for";
                // The query repeats the update's UserId/OccId condition, so without an invitation
                // no host gets a push. Each host with RoleId 1 who has not turned type 1 off gets
                // one push. The push is sent even when the status is unchanged.
                foreach (DataRow r in SqlHelper.Query("SELECT h.UserToken, g.FirstName || ' ' || COALESCE(g.LastName, '') AS Name, e.EventName FROM OccGuest og " +
                    "JOIN EventMaster e ON e.OccId = og.OccId JOIN UserMaster g ON g.UserId = og.UserId JOIN EventUser hu ON hu.WeddingInfoId = og.WeddingInfoId " +
                    "AND hu.RoleId = 1 AND hu.IsDeleted = 0 JOIN UserMaster h ON h.UserId = hu.UserId WHERE og.UserId = ? AND og.OccId = ? AND " + NotifyOn("hu", 1),
                    vUserId, vOccId).Rows)
                    clsComman.SendPush(vGFolderPath, r["UserToken"] as string, "Guest reply", r["Name"] + " " + words + " " + r["EventName"]);
                // This answers the rows updated, not the pushes sent.
                return SqlHelper.Success(changed);
            });
        }

        /// <summary>The occasions the guest is invited to, with the answer given.</summary>
        public string GetGuestOccassion(int vUserId, int vAccountId)
        {
            // OccTableId is the OccGuestId that UpdateGuestStatus takes.
            return Run(() => SqlHelper.Json("SELECT og.OccGuestId AS OccTableId, og.OccId, e.EventName, e.EventDate, e.EventTime, e.ImageName, og.GuestStatus, " +
                "og.InvitationStatus FROM OccGuest og JOIN EventMaster e ON e.OccId = og.OccId AND e.IsDeleted = 0 WHERE og.UserId = ? AND og.WeddingInfoId = ? " +
                "ORDER BY e.EventDate, e.Priority", vUserId, vAccountId));
        }

        public string GetGuestOccDetails(int vUserId, int vOccId, int vAccountId)
        {
            return Invitations("og.UserId = ? AND og.OccId = ? AND og.WeddingInfoId = ?", vUserId, vOccId, vAccountId);
        }

        /// <summary>Every occasion of the wedding, with Invited and the guest's answer where invited.</summary>
        public string GetGuestOccassionDetails(int vUserId, int vAccountId)
        {
            // The user condition sits in the ON clause, so every live occasion appears. Uninvited
            // ones have Invited 0 and null answers.
            return Run(() => SqlHelper.Json("SELECT e.OccId, e.EventName, e.EventDate, e.EventTime, e.ImageName, og.OccGuestId IS NOT NULL AS Invited, " +
                "og.GuestStatus, og.InvitationStatus, og.CompCount FROM EventMaster e LEFT JOIN OccGuest og ON og.OccId = e.OccId AND og.UserId = ? " +
                "WHERE e.WeddingInfoId = ? AND e.IsDeleted = 0 ORDER BY e.EventDate, e.Priority", vUserId, vAccountId));
        }

        public string GetGuestAllOccDetails(int vUserId, int vEventId)
        {
            return Invitations("og.UserId = ? AND og.WeddingInfoId = ?", vUserId, vEventId);
        }

        /// <summary>The guest and the guest's companions at one occasion.</summary>
        public string GetGuestOccAllDetails(int vUserId, int vEventId, int vOccId)
        {
            // The first condition matches the guest's own invitation and those of members whose
            // ParentId is the guest.
            return Invitations("? IN (og.UserId, eu.ParentId) AND og.WeddingInfoId = ? AND og.OccId = ?", vUserId, vEventId, vOccId);
        }

        public string GetOccWiseGuestStatus(int vEventId, string vOccIds, int vInvStatus)
        {
            return OccWise(vEventId, vOccIds, vInvStatus, 0, 0, 0, false, "");
        }

        public string GetOccWiseGuestStatusGroup(int vEventId, string vOccIds, int vInvStatus, int vGroupId)
        {
            return OccWise(vEventId, vOccIds, vInvStatus, 0, 0, 0, false, Group(vGroupId));
        }

        /// <summary>The same list narrowed to guests whose name, e-mail or phone holds the search text.</summary>
        public string GetOccWiseGuestStatusGroupSearch(int vEventId, string vOccIds, int vInvStatus, string vSearchStr)
        {
            // COALESCE keeps a null last name, e-mail or number from making the whole text NULL,
            // which no LIKE matches. SQLite's LIKE ignores ASCII case.
            return OccWise(vEventId, vOccIds, vInvStatus, 0, 0, 0, false, " AND (u.FirstName || ' ' || COALESCE(u.LastName, '') || ' ' || " +
                "COALESCE(u.Email, '') || ' ' || COALESCE(u.MobileNo, '')) LIKE ?", "%" + vSearchStr + "%");
        }

        public string GetOccWiseGuestStatusGroupRSVP(int vEventId, string vOccIds, int vInvStatus, int vGroupId, int vRSVPSchId, int vReminderFlag)
        {
            return OccWise(vEventId, vOccIds, vInvStatus, vReminderFlag, vRSVPSchId, 0, false, Group(vGroupId));
        }

        public string GetOccWiseGuestStatusRSVP(int vEventId, string vOccIds, int vInvStatus, int vRSVPSchId, int vUserId, int vReminderFlag)
        {
            return OccWise(vEventId, vOccIds, vInvStatus, vReminderFlag, vRSVPSchId, vUserId, false, "");
        }

        /// <summary>One row per guest (OccIds: the chosen occasions the guest is invited to); group 0 is every group.</summary>
        public string GetOccGuestStatusRSVP(int vEventId, string vOccIds, int vInvStatus, int vRSVPSchId, int vUserId, int vGroupId, int vReminderFlag)
        {
            return OccWise(vEventId, vOccIds, vInvStatus, vReminderFlag, vRSVPSchId, vUserId, true, Group(vGroupId));
        }

        /// <summary>How many guests each group (and "No group") has among those the list would show.</summary>
        public string GetOccWiseGuestStatusGroupCount(int vEventId, string vOccIds, int vInvStatus, int vUserId, int vReminderFlag)
        {
            // The UNION ALL adds a pseudo group 0 "No group" that collects members whose
            // EventGroupId is 0. A member whose group is deleted is counted under no row. COUNT
            // DISTINCT counts a guest invited to several occasions once. The parameters run
            // vEventId and vUserId for the subquery, then vEventId for EventGroup.
            return Run(() => SqlHelper.Json("SELECT g.EventGroupId, g.GroupName, (SELECT COUNT(DISTINCT og.UserId)" + From +
                " WHERE og.WeddingInfoId = ? AND og.UserId <> ? AND eu.EventGroupId = g.EventGroupId" + InList("og.OccId", vOccIds) +
                Attend(vInvStatus, vReminderFlag) + ") AS GuestCount FROM (SELECT 0 AS EventGroupId, 'No group' AS GroupName UNION ALL " +
                "SELECT EventGroupId, GroupName FROM EventGroup WHERE WeddingInfoId = ? AND IsDeleted = 0) g", vEventId, vUserId, vEventId));
        }

        /// <summary>An existing user with that e-mail or mobile number, or a new one.</summary>
        private static int UserFor(string first, string last, string contact, string email, string dialing, int adult, int createdBy)
        {
            // An empty or null e-mail or number never matches, so blank contacts do not merge
            // different people. A user found here keeps the stored names, not the ones passed.
            object id = SqlHelper.Scalar("SELECT UserId FROM UserMaster WHERE IsDeleted = 0 AND ((? <> '' AND Email = ?) OR (? <> '' AND MobileNo = ?)) LIMIT 1",
                email ?? "", email, contact ?? "", contact);
            return id != null ? Convert.ToInt32(id) : SqlHelper.Insert("INSERT INTO UserMaster (FirstName, LastName, MobileNo, Email, DialingCode, AdultStatus, " +
                "CreatedBy) VALUES (?,?,?,?,?,?,?)", first, last, contact, email, dialing, adult, createdBy);
        }

        /// <summary>Makes the user a member of the wedding beside its guest, invited to exactly the listed occasions. A user found by
        /// contact (byContact) who is already another kind of member there is left as is, and the answer is 0.</summary>
        private static int Join(int weddingId, int userId, int roleId, int guestTypeId, int groupId, int parentId, int favFlag, string occIds, int createdBy,
            bool byContact = false)
        {
            string ids = IdList.Join(occIds);
            // The upsert's DO UPDATE applies only when its WHERE holds. When byContact is false
            // (last parameter 0) an existing membership is always overwritten. When it is true,
            // the row is only revived if deleted or updated if it already has the same ParentId.
            // Otherwise no row changes, Execute answers 0 and the user is left as is.
            if (SqlHelper.Execute("INSERT INTO EventUser (WeddingInfoId, UserId, RoleId, GuestTypeId, EventGroupId, ParentId, FavFlag, CreatedBy) VALUES (?,?,?,?,?,?,?,?) " +
                "ON CONFLICT (WeddingInfoId, UserId) DO UPDATE SET RoleId = excluded.RoleId, GuestTypeId = excluded.GuestTypeId, EventGroupId = excluded.EventGroupId, " +
                "ParentId = excluded.ParentId, FavFlag = excluded.FavFlag, IsDeleted = 0 WHERE ? = 0 OR EventUser.IsDeleted = 1 OR EventUser.ParentId = excluded.ParentId",
                weddingId, userId, roleId, guestTypeId, groupId, parentId, favFlag, createdBy, byContact ? 1 : 0) == 0)
                return 0;
            // Invitations outside the list are removed before Invite runs, so stale occasions do
            // not survive an edit.
            SqlHelper.Execute("DELETE FROM OccGuest WHERE WeddingInfoId = ? AND UserId = ? AND OccId NOT IN (" + ids + ")", weddingId, userId);
            Invite(weddingId, userId, ids, 0, 0, createdBy);
            return userId;
        }

        /// <summary>Gives the guest, at each listed occasion whose choices are not locked, that occasion's valid menu (or drink)
        /// of the same name as the chosen one; answers how many invitations it set.</summary>
        private static int SetChoiceByName(string kind, int choiceId, int userId, int weddingId, string occIds)
        {
            // The chosen option p is matched by name, case-insensitively, to a valid option o of
            // the occasion of the OccGuest row being updated. For example, chosen OccMenuId 12
            // named "Vegan", with "vegan" valid as 31 at another occasion, gives that invitation
            // 31. If several share the name, the scalar subquery takes the first row.
            string same = "(SELECT o.Occ{0}Id FROM Occ{0} o JOIN Occ{0} p ON p.{0}Name = o.{0}Name COLLATE NOCASE WHERE p.Occ{0}Id = ? AND o.OccId = OccGuest.OccId " +
                "AND o.Status = 1 AND o.IsDeleted = 0)";
            // The subquery appears twice, so choiceId is bound first and last, around UserId and
            // WeddingInfoId. The IS NOT NULL test keeps the current choice at an occasion without
            // a same-named option instead of setting it to NULL. The one MenuLock flag locks
            // drinks as well. An empty occIds reaches every occasion of the guest in the wedding.
            return choiceId <= 0 ? 0 : SqlHelper.Execute(string.Format("UPDATE OccGuest SET {0}Id = " + same + " WHERE UserId = ? AND WeddingInfoId = ?" +
                InList("OccId", occIds) + " AND OccId IN (SELECT OccId FROM EventMaster WHERE MenuLock = 0) AND " + same + " IS NOT NULL", kind),
                choiceId, userId, weddingId, choiceId);
        }

        public string GetGuestCompanions(int vGuestId, int vAccountId)
        {
            return Run(() => SqlHelper.Json("SELECT " + Person + " FROM EventUser eu JOIN UserMaster u ON u.UserId = eu.UserId " +
                "WHERE eu.WeddingInfoId = ? AND eu.ParentId = ? AND eu.IsDeleted = 0 ORDER BY u.FirstName, u.LastName", vAccountId, vGuestId));
        }

        /// <summary>The guest's companions invited to the occasion, with their answers and choices.</summary>
        public string GetGuestCompanionsOccWise(int vGuestId, int vAccountId, int vOccId)
        {
            return Invitations("eu.ParentId = ? AND og.WeddingInfoId = ? AND og.OccId = ?", vGuestId, vAccountId, vOccId);
        }

        /// <summary>Adds a companion of guest vParentId to the wedding, invited to the listed occasions with the menu and drink
        /// of those names there (vFoodPref/vDrinkPref are OccMenu/OccDrink ids); answers the companion's UserId.</summary>
        public string AddCompanion(int vEventId, int vLUserId, int vGroupId, int vParentId, int vGuestTypeId, string vFirstName, string vLastName,
            string vContactNo, string vEmail, int vRole, string vOccIds, int vAdultStatus, string vDialingCode, int vFavFlag, int vFoodPref, int vDrinkPref)
        {
            return Run(() =>
            {
                int id = Join(vEventId, UserFor(vFirstName, vLastName, vContactNo, vEmail, vDialingCode, vAdultStatus, vLUserId),
                    vRole, vGuestTypeId, vGroupId, vParentId, vFavFlag, vOccIds, vLUserId, true);
                if (id == 0)
                    return SqlHelper.Fail("Guest already added");
                SetChoiceByName("Menu", vFoodPref, id, vEventId, vOccIds);
                SetChoiceByName("Drink", vDrinkPref, id, vEventId, vOccIds);
                return SqlHelper.Success(id);
            });
        }

        /// <summary>Puts the companion in the wedding beside its guest (or updates it there) and invites it to exactly the listed occasions;
        /// answers how many occasions it is invited to.</summary>
        public string AddOrUpdateCompOcc(int vGuestId, int vParentId, string vOccId, int vLUserId, int vEventId, int vCompGuestType, int vRoleId,
            int vFavFlag, int vGroupId)
        {
            // Join runs while the arguments are evaluated, before the count, so the count already
            // reflects the new invitations. byContact is left false, so an existing membership is
            // overwritten.
            return Run(() => SqlHelper.Success(SqlHelper.Scalar("SELECT COUNT(*) FROM OccGuest WHERE WeddingInfoId = ? AND UserId = ?", vEventId,
                Join(vEventId, vGuestId, vRoleId, vCompGuestType, vGroupId, vParentId, vFavFlag, vOccId, vLUserId))));
        }

        /// <summary>The occasions a companion may go to (those of its guest, or all when the guest is a host), Selected where it is invited.</summary>
        public string GetCompOccDetails(int vGuestId, int vEventId, int vCompId, int vCompGuestType)
        {
            // Occasions are limited to those the guest is invited to, unless the guest has role 1
            // or 2 in the wedding.
            return Run(() => SqlHelper.Json("SELECT e.OccId, e.EventName, e.EventDate, e.MenuLock, c.OccGuestId IS NOT NULL AS Selected, c.GuestStatus, " +
                "c.MenuId, c.DrinkId FROM EventMaster e LEFT JOIN OccGuest c ON c.OccId = e.OccId AND c.UserId = ? WHERE e.WeddingInfoId = ? AND e.IsDeleted = 0 " +
                "AND (EXISTS (SELECT 1 FROM OccGuest p WHERE p.OccId = e.OccId AND p.UserId = ?) OR EXISTS (SELECT 1 FROM EventUser h " +
                "WHERE h.WeddingInfoId = e.WeddingInfoId AND h.UserId = ? AND h.RoleId IN (1, 2))) ORDER BY e.EventDate, e.Priority",
                vCompId, vEventId, vGuestId, vGuestId));
        }

        /// <summary>Per occasion of the guest: the companions said to come (CompCount), those named (CompanionCount, CompanionNames)
        /// and whether the user may change them.</summary>
        public string GetGuestOccWiseCompList(int fGuest, int fEventId, int vLUserId)
        {
            // CompCount is the number the guest declared. CompanionCount counts named companions
            // invited to that occasion, so the two may differ.
            return Run(() => SqlHelper.Json("SELECT og.OccId, e.EventName, e.EventDate, og.CompCount, (SELECT COUNT(*) FROM OccGuest c JOIN EventUser ce " +
                "ON ce.UserId = c.UserId AND ce.WeddingInfoId = c.WeddingInfoId AND ce.IsDeleted = 0 WHERE c.OccId = og.OccId AND ce.ParentId = og.UserId) " +
                "AS CompanionCount, (SELECT GROUP_CONCAT(cu.FirstName || ' ' || COALESCE(cu.LastName, ''), ', ') FROM OccGuest c JOIN EventUser ce " +
                "ON ce.UserId = c.UserId AND ce.WeddingInfoId = c.WeddingInfoId AND ce.IsDeleted = 0 JOIN UserMaster cu ON cu.UserId = c.UserId " +
                "WHERE c.OccId = og.OccId AND ce.ParentId = og.UserId) AS CompanionNames, (? = og.UserId OR EXISTS (SELECT 1 FROM EventUser h " +
                "WHERE h.WeddingInfoId = og.WeddingInfoId AND h.UserId = ? AND h.RoleId IN (1, 2))) AS EditFlag FROM OccGuest og " +
                "JOIN EventMaster e ON e.OccId = og.OccId AND e.IsDeleted = 0 WHERE og.UserId = ? AND og.WeddingInfoId = ? ORDER BY e.EventDate, e.Priority",
                vLUserId, vLUserId, fGuest, fEventId));
        }

        /// <summary>Every companion of the guest with each of its invitations (a companion invited nowhere has one row without an occasion).</summary>
        public string GetGuestAllCompDetails(int fGuest, int vEventId)
        {
            // The LEFT JOINs keep a companion with no invitations as one row whose occasion
            // columns are null.
            return Run(() => SqlHelper.Json("SELECT " + Person + ", " + InviteColumns + " FROM EventUser eu JOIN UserMaster u ON u.UserId = eu.UserId " +
                "LEFT JOIN OccGuest og ON og.UserId = eu.UserId AND og.WeddingInfoId = eu.WeddingInfoId LEFT JOIN EventMaster e ON e.OccId = og.OccId " +
                "LEFT JOIN OccMenu m ON m.OccMenuId = og.MenuId LEFT JOIN OccDrink d ON d.OccDrinkId = og.DrinkId " +
                "WHERE eu.WeddingInfoId = ? AND eu.ParentId = ? AND eu.IsDeleted = 0 ORDER BY u.FirstName, u.LastName, e.EventDate", vEventId, fGuest));
        }

        /// <summary>Sets how many companions the guest brings to the occasion.</summary>
        public string UpdateGuestCompCountOccWise(int vGuestId, int vOccId, int vCompCont, int vUserId, int vEventId, int vRoleId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE OccGuest SET CompCount = ? WHERE UserId = ? AND OccId = ? AND WeddingInfoId = ?",
                vCompCont, vGuestId, vOccId, vEventId)));
        }

        /// <summary>The guest's occasions, each with the valid menus and drinks it offers, to choose a companion's.</summary>
        public string GetGuestDrinkMenuOccListForComp(int vGuestId, int vEventId)
        {
            return Run(() =>
            {
                // Newtonsoft turns the DataTable into one object per row, each then given its
                // valid Menu and Drink lists. That costs two queries per occasion.
                JArray occasions = JArray.FromObject(SqlHelper.Query("SELECT og.OccId, e.EventName, e.EventDate, e.MenuLock FROM OccGuest og " +
                    "JOIN EventMaster e ON e.OccId = og.OccId AND e.IsDeleted = 0 WHERE og.UserId = ? AND og.WeddingInfoId = ? ORDER BY e.EventDate, e.Priority",
                    vGuestId, vEventId));
                foreach (JObject occasion in occasions)
                    foreach (string kind in new[] { "Menu", "Drink" })
                        occasion[kind] = JArray.FromObject(SqlHelper.Query(string.Format("SELECT Occ{0}Id, {0}Id, {0}Name FROM Occ{0} " +
                            "WHERE OccId = ? AND Status = 1 AND IsDeleted = 0 ORDER BY {0}Name", kind), (int)occasion["OccId"]));
                return SqlHelper.Success(occasions);
            });
        }

        private string ImportCompanions(string vUserList, int vUserId, int vEventId, string vOccIds, bool hostsOwn)
        {
            return Run(() =>
            {
                // A user who is not a member gets group 0, "No group".
                int group = Convert.ToInt32(SqlHelper.Scalar("SELECT EventGroupId FROM EventUser WHERE WeddingInfoId = ? AND UserId = ?", vEventId, vUserId) ?? 0);
                List<int> ids = new List<int>();
                foreach (JObject c in JArray.Parse(vUserList))
                {
                    // ContactNo falls back to MobileNo, and a missing AdultStatus counts as adult
                    // (1).
                    int id = UserFor((string)c["FirstName"], (string)c["LastName"], (string)(c["ContactNo"] ?? c["MobileNo"]), (string)c["Email"],
                        (string)c["DialingCode"], (int?)c["AdultStatus"] ?? 1, vUserId);
                    // ParentId is set only while 0, so a contact another host already keeps stays
                    // with that host.
                    if (hostsOwn)
                        SqlHelper.Execute("UPDATE UserMaster SET ParentId = ? WHERE UserId = ? AND ParentId = 0", vUserId, id);
                    // byContact true skips a contact already in the wedding under another parent,
                    // and such a contact is left out of the answer.
                    int joined = Join(vEventId, id, 3, 4, group, vUserId, 0, vOccIds, vUserId, true);
                    if (joined > 0)
                        ids.Add(joined);
                }
                return SqlHelper.Success(ids);
            });
        }

        /// <summary>Adds phone contacts (a JSON array of FirstName, LastName, ContactNo, Email, DialingCode, AdultStatus) as the user's
        /// companions in the wedding, in the user's group, invited to the listed occasions (contacts already there otherwise are skipped); answers their UserIds.</summary>
        public string ImportCompContactUser(string vUserList, int vUserId, int vEventId, string vOccIds)
        {
            return ImportCompanions(vUserList, vUserId, vEventId, vOccIds, false);
        }

        /// <summary>The same for a host, whose imported companions are also kept among the host's own (GetHostCompDetails).</summary>
        public string ImportHostComp(string vUserList, int vUserId, int vEventId, string vOccIds)
        {
            return ImportCompanions(vUserList, vUserId, vEventId, vOccIds, true);
        }

        /// <summary>Adds (vCompanionId 0) or edits one of the host's own companions, kept as users whose ParentId is the host; the type, role and
        /// favourite flag go to the weddings the companion already attends beside the host. Answers the companion's UserId.</summary>
        public string AddHostCompanion(int vLUserId, int vGuestTypeId, string vFirstName, string vLastName, string vContactNo, string vEmail, int vRole,
            int vAdultStatus, string vDialingCode, int vFavFlag, int vCompanionId, int vCompanionType)
        {
            return Run(() =>
            {
                int id = vCompanionId;
                if (id == 0)
                    id = UserFor(vFirstName, vLastName, vContactNo, vEmail, vDialingCode, vAdultStatus, vLUserId);
                else
                    SqlHelper.Execute("UPDATE UserMaster SET FirstName = ?, LastName = ?, MobileNo = ?, Email = ?, DialingCode = ?, AdultStatus = ? WHERE UserId = ?",
                        vFirstName, vLastName, vContactNo, vEmail, vDialingCode, vAdultStatus, id);
                // An existing user already kept by another host is not taken over, but its id is
                // still answered.
                SqlHelper.Execute("UPDATE UserMaster SET ParentId = ? WHERE UserId = ? AND ParentId = 0", vLUserId, id);
                // Only the weddings where the companion's ParentId is this host are changed.
                SqlHelper.Execute("UPDATE EventUser SET GuestTypeId = ?, RoleId = ?, FavFlag = ? WHERE UserId = ? AND ParentId = ?",
                    vGuestTypeId, vRole, vFavFlag, id, vLUserId);
                return SqlHelper.Success(id);
            });
        }

        public string GetHostCompDetails(int fGuest)
        {
            // These are the host's own companions by UserMaster.ParentId, unlike wedding
            // companions, which use EventUser.ParentId.
            return Run(() => SqlHelper.Json("SELECT UserId, FirstName, LastName, Email, MobileNo, DialingCode, AdultStatus, ImageName FROM UserMaster " +
                "WHERE ParentId = ? AND IsDeleted = 0 ORDER BY FirstName, LastName", fGuest));
        }

        /// <summary>The companion's details, with a row for each wedding where it accompanies the user with that guest type.</summary>
        public string GetCompDetails(int vCompanionId, int vCompType, int LUserId)
        {
            // The LEFT JOIN returns the details even when no membership matches, with the wedding
            // columns null.
            return Run(() => SqlHelper.Json("SELECT u.UserId, u.FirstName, u.LastName, u.Email, u.MobileNo, u.DialingCode, u.AdultStatus, u.ImageName, " +
                "eu.WeddingInfoId, eu.RoleId, eu.GuestTypeId, eu.EventGroupId, eu.FavFlag, eu.ParentId FROM UserMaster u LEFT JOIN EventUser eu " +
                "ON eu.UserId = u.UserId AND eu.ParentId = ? AND eu.GuestTypeId = ? AND eu.IsDeleted = 0 WHERE u.UserId = ?", LUserId, vCompType, vCompanionId));
        }

        /// <summary>CompanionTabFlag 1 when the member may have companions (not a companion itself) and the user is that member or a host.</summary>
        public string GetCompanionTabFlag(int vGuestId, int vEventId, int vUserId)
        {
            // No row comes back when the guest is not a live member. A companion (ParentId not 0)
            // never gets the tab.
            return Run(() => SqlHelper.Json("SELECT g.UserId, (g.ParentId = 0 AND (g.UserId = ? OR EXISTS (SELECT 1 FROM EventUser h WHERE h.WeddingInfoId = " +
                "g.WeddingInfoId AND h.UserId = ? AND h.RoleId IN (1, 2) AND h.IsDeleted = 0))) AS CompanionTabFlag, (SELECT COUNT(*) FROM EventUser c " +
                "WHERE c.WeddingInfoId = g.WeddingInfoId AND c.ParentId = g.UserId AND c.IsDeleted = 0) AS CompanionCount FROM EventUser g " +
                "WHERE g.WeddingInfoId = ? AND g.UserId = ? AND g.IsDeleted = 0", vUserId, vUserId, vEventId, vGuestId));
        }

        /// <summary>Stores the guest's menu (or drink) at the occasion, refused while the occasion's choices are locked.</summary>
        private string StoreChoice(string kind, int vGuestId, int vOccId, int choiceId)
        {
            // A missing occasion reads as unlocked, and the update then changes 0 rows. kind
            // becomes part of a column name, so it must be "Menu" or "Drink".
            return Run(() => Convert.ToInt32(SqlHelper.Scalar("SELECT MenuLock FROM EventMaster WHERE OccId = ?", vOccId) ?? 0) == 1
                ? SqlHelper.Fail("Menu and drink choices are locked for this occasion")
                : SqlHelper.Success(SqlHelper.Execute("UPDATE OccGuest SET " + kind + "Id = ? WHERE UserId = ? AND OccId = ?", choiceId, vGuestId, vOccId)));
        }

        /// <summary>The occasion's menus (or drinks) with Selected for the guest's choice; an invalid one (Status 0) is listed only when chosen.</summary>
        private string Choices(string kind, int vGuestId, int vOccId)
        {
            // An invalid option is listed only when it is the guest's choice, so the guest sees
            // what to replace. Deleted options are never listed. Without an invitation Selected is
            // NULL.
            return Run(() => SqlHelper.Json(string.Format("SELECT o.Occ{0}Id, o.{0}Id, o.{0}Name, o.Status, o.Occ{0}Id = og.{0}Id AS Selected, e.MenuLock " +
                "FROM Occ{0} o JOIN EventMaster e ON e.OccId = o.OccId LEFT JOIN OccGuest og ON og.OccId = o.OccId AND og.UserId = ? " +
                "WHERE o.OccId = ? AND o.IsDeleted = 0 AND (o.Status = 1 OR o.Occ{0}Id = og.{0}Id) ORDER BY o.{0}Name", kind), vGuestId, vOccId));
        }

        /// <summary>Clears the guest's menu (or drink) at the occasion when it is that one and no longer valid, so a new one can be chosen.</summary>
        private string ClearInvalid(string kind, int vGuestId, int vOccId, int choiceId)
        {
            // Only clears when the stored id is still this one and no longer valid, so a late call
            // after a new choice changes nothing. 0 means none chosen.
            return Run(() => SqlHelper.Success(SqlHelper.Execute(string.Format("UPDATE OccGuest SET {0}Id = 0 WHERE UserId = ? AND OccId = ? AND {0}Id = ? " +
                "AND {0}Id NOT IN (SELECT Occ{0}Id FROM Occ{0} WHERE Status = 1 AND IsDeleted = 0)", kind), vGuestId, vOccId, choiceId)));
        }

        public string StoreGuestOccMenuDrink(int vGuestId, int vOccId, int vMenuId)
        {
            return StoreChoice("Menu", vGuestId, vOccId, vMenuId);
        }

        public string StoreGuestOccDrink(int vGuestId, int vOccId, int vDrinkId)
        {
            return StoreChoice("Drink", vGuestId, vOccId, vDrinkId);
        }

        public string GetGuestOccMenuDrink(int vGuestId, int vOccId)
        {
            return Choices("Menu", vGuestId, vOccId);
        }

        public string GetGuestOccDrink(int vGuestId, int vOccId)
        {
            return Choices("Drink", vGuestId, vOccId);
        }

        public string GuestMenuInvalid(int vGuestId, int vOccId, int vMenuId)
        {
            return ClearInvalid("Menu", vGuestId, vOccId, vMenuId);
        }

        public string GuestDrinkInvalid(int vGuestId, int vOccId, int vDrinkId)
        {
            return ClearInvalid("Drink", vGuestId, vOccId, vDrinkId);
        }

        /// <summary>The user's menu and drink at each occasion, MenuStatus/DrinkStatus 0 where the chosen one was marked invalid.</summary>
        public string GetUserMenuDrinkOccDetails(int vUserId, int vEventId)
        {
            return Invitations("og.UserId = ? AND og.WeddingInfoId = ?", vUserId, vEventId);
        }

        /// <summary>Gives the user, at each listed occasion not locked, the menu and drink named as the chosen ones;
        /// answers how many occasion choices it set.</summary>
        public string StoreUserMenuDrinkOccDetails(int vUserId, int vEventId, int vMenuId, int vDrinkId, string OccIds, int vCreatedBy)
        {
            // The answer sums both counts. For example, a menu set at 3 occasions and a drink at 2
            // gives 5.
            return Run(() => SqlHelper.Success(SetChoiceByName("Menu", vMenuId, vUserId, vEventId, OccIds) +
                SetChoiceByName("Drink", vDrinkId, vUserId, vEventId, OccIds)));
        }

        /// <summary>How many of the occasion's guests chose each menu and drink (OccMenuId/OccDrinkId 0: none chosen yet).</summary>
        public string GetOccMenuDrinkUserCountNew(int vOccId, int vEventId)
        {
            return Run(() =>
            {
                // Each kind gets one row per option that is not deleted, invalid ones included,
                // plus a row 0 "Not chosen" counting {0}Id = 0. Choices of a deleted option fall
                // in no row. The parameters follow the ? order: wedding, occasion, occasion,
                // wedding.
                Func<string, DataTable> count = kind => SqlHelper.Query(string.Format("SELECT o.Occ{0}Id, o.{0}Name, o.Status, COUNT(og.OccGuestId) AS UserCount " +
                    "FROM Occ{0} o LEFT JOIN OccGuest og ON og.{0}Id = o.Occ{0}Id AND og.OccId = o.OccId AND og.WeddingInfoId = ? WHERE o.OccId = ? AND o.IsDeleted = 0 " +
                    "GROUP BY o.Occ{0}Id UNION ALL SELECT 0, 'Not chosen', 1, COUNT(*) FROM OccGuest WHERE OccId = ? AND WeddingInfoId = ? AND {0}Id = 0", kind),
                    vEventId, vOccId, vOccId, vEventId);
                return SqlHelper.Success(new { Menu = count("Menu"), Drink = count("Drink") });
            });
        }

        /// <summary>The guest's and companions' menu and drink at each occasion; EditFlag 1 where the user may change it
        /// (not locked, and the user is a host or that guest or its guest).</summary>
        public string GetGuestMenuDrinkJson(int vGuestId, int vEventId, int vLUserId, int vRoleId)
        {
            // The role comes from the caller; 1 or 2 may edit any row of the list. Otherwise only
            // the row's guest or its ParentId may edit, and a locked occasion never.
            return Run(() => SqlHelper.Json("SELECT " + Person + ", " + InviteColumns + ", (e.MenuLock = 0 AND (? IN (1, 2) OR ? IN (og.UserId, eu.ParentId))) AS EditFlag" +
                From + " WHERE ? IN (og.UserId, eu.ParentId) AND og.WeddingInfoId = ?" + Order, vRoleId, vLUserId, vGuestId, vEventId));
        }

        /// <summary>For the guest's preferences: the valid menus and drinks its occasions offer, by name (ChosenCount: at how many
        /// occasions the guest has that one), and the occasions with EditFlag.</summary>
        public string GetGuestMenuDrinkForMyPrefJson(int vGuestId, int vEventId, int vLUserId, int vRoleId)
        {
            return Run(() =>
            {
                // Options are merged by name across the guest's occasions, with MIN as a
                // representative id. StoreUserMenuDrinkOccDetails matches by name, so any id of
                // the name works. For example, "Vegan" offered at 3 occasions and chosen at 2
                // gives OccCount 3 and ChosenCount 2.
                Func<string, DataTable> offered = kind => SqlHelper.Query(string.Format("SELECT MIN(o.Occ{0}Id) AS Occ{0}Id, o.{0}Name, COUNT(*) AS OccCount, " +
                    "SUM(og.{0}Id = o.Occ{0}Id) AS ChosenCount FROM OccGuest og JOIN Occ{0} o ON o.OccId = og.OccId AND o.Status = 1 AND o.IsDeleted = 0 " +
                    "WHERE og.UserId = ? AND og.WeddingInfoId = ? GROUP BY o.{0}Name COLLATE NOCASE ORDER BY o.{0}Name", kind), vGuestId, vEventId);
                // Here only a host role or the guest itself may edit; a parent is not considered.
                DataTable occasions = SqlHelper.Query("SELECT og.OccId, e.EventName, e.MenuLock, (e.MenuLock = 0 AND (? IN (1, 2) OR ? = og.UserId)) AS EditFlag " +
                    "FROM OccGuest og JOIN EventMaster e ON e.OccId = og.OccId AND e.IsDeleted = 0 WHERE og.UserId = ? AND og.WeddingInfoId = ? " +
                    "ORDER BY e.EventDate, e.Priority", vRoleId, vLUserId, vGuestId, vEventId);
                return SqlHelper.Success(new { Menu = offered("Menu"), Drink = offered("Drink"), Occ = occasions });
            });
        }

        /// <summary>The occasion's lock flag, how many guests it has (the user aside) and how many still lack a valid menu or drink.</summary>
        public string CheckLockMenuDrink(int vEventId, int vOccId, int vUserId)
        {
            // Both counts leave the user out. Pending counts a missing choice only where the
            // occasion offers valid options.
            return Run(() => SqlHelper.Json("SELECT e.OccId, e.MenuLock, (SELECT COUNT(*) FROM OccGuest og WHERE og.OccId = e.OccId AND og.UserId <> ?) AS GuestCount, " +
                "(SELECT COUNT(*) FROM OccGuest og WHERE og.OccId = e.OccId AND og.UserId <> ?" + Pending + ") AS RemainingCount FROM EventMaster e " +
                "WHERE e.OccId = ? AND e.WeddingInfoId = ?", vUserId, vUserId, vOccId, vEventId));
        }

        /// <summary>Locks the occasion's menu and drink choices.</summary>
        public string LockMenuDrink(int vOccId, int vUserId)
        {
            // The lock is set whatever RemainingCount says, so the caller checks
            // CheckLockMenuDrink first.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE EventMaster SET MenuLock = 1 WHERE OccId = ?", vOccId)));
        }

        public string GetLockFlag(int vOccId)
        {
            return Run(() => SqlHelper.Json("SELECT OccId, MenuLock FROM EventMaster WHERE OccId = ?", vOccId));
        }

        /// <summary>The occasion's guests (the user aside) who still lack a valid menu or drink.</summary>
        public string GetRemainingGuestListForMenuDrink(int vUserId, int vEventId, int vOccId)
        {
            // Pending has no placeholders, so the arguments still match the three ? in order.
            return Invitations("og.OccId = ? AND og.WeddingInfoId = ? AND og.UserId <> ?" + Pending, vOccId, vEventId, vUserId);
        }

        /// <summary>Keeps the wedding's invitation mail (one per wedding); answers its ETempId.</summary>
        public string StoreMailTemplate(int vEventId, string vESubject, string vEBody)
        {
            return Run(() =>
            {
                // This relies on one MailTemplate per WeddingInfoId. The id is read back because
                // on update the insert creates no new row.
                SqlHelper.Execute("INSERT INTO MailTemplate (WeddingInfoId, ESubject, EBody) VALUES (?,?,?) ON CONFLICT (WeddingInfoId) " +
                    "DO UPDATE SET ESubject = excluded.ESubject, EBody = excluded.EBody", vEventId, vESubject, vEBody);
                return SqlHelper.Success(SqlHelper.Scalar("SELECT ETempId FROM MailTemplate WHERE WeddingInfoId = ?", vEventId));
            });
        }

        /// <summary>The wedding's invitation mail (ETempId 0: whichever it has).</summary>
        public string GetMailTemplateDetails(int vEventId, int vETempId)
        {
            // ETempId 0 matches any template of the wedding.
            return Run(() => SqlHelper.Json("SELECT * FROM MailTemplate WHERE WeddingInfoId = ? AND ? IN (0, ETempId)", vEventId, vETempId));
        }

        /// <summary>Invites the chosen guests to the chosen occasions and mails each guest who has an e-mail the wedding's template with those
        /// occasions, marking their invitations sent; answers how many mails went out.</summary>
        public string SendGuestInvitation(string vGuestIds, string vOccIds, int vUserId, int vAccountId)
        {
            return Run(() =>
            {
                string occ = " AND OccId IN (" + IdList.Join(vOccIds) + ")";
                DataTable template = SqlHelper.Query("SELECT t.ESubject, t.EBody, w.WeddingName FROM WeddingInfo w LEFT JOIN MailTemplate t " +
                    "ON t.WeddingInfoId = w.WeddingInfoId WHERE w.WeddingInfoId = ?", vAccountId);
                // A wedding without a template gets a subject from its name, and a null body adds
                // nothing to the mail.
                string subject = template.Rows[0]["ESubject"] as string ?? "Invitation: " + template.Rows[0]["WeddingName"];
                // The text before the first space of the stored date is kept, which drops a time
                // part. TrimEnd removes the space left by an empty time.
                string occasions = string.Join("\n", SqlHelper.Query("SELECT EventName, EventDate, EventTime FROM EventMaster WHERE WeddingInfoId = ? AND IsDeleted = 0" +
                    occ + " ORDER BY EventDate, Priority", vAccountId).Rows.Cast<DataRow>().Select(r => ("- " + r["EventName"] + ", " + (r["EventDate"] + " ").Split(' ')[0] + " " + r["EventTime"]).TrimEnd()));
                int sent = 0;
                // Ids that are not live members of this wedding are ignored.
                foreach (DataRow g in SqlHelper.Query("SELECT u.UserId, u.FirstName, u.LastName, u.Email FROM EventUser eu JOIN UserMaster u ON u.UserId = eu.UserId " +
                    "WHERE eu.WeddingInfoId = ? AND eu.IsDeleted = 0 AND eu.UserId IN (" + IdList.Join(vGuestIds) + ")", vAccountId).Rows)
                {
                    // Every listed guest is invited, even one without an e-mail.
                    Invite(vAccountId, Convert.ToInt32(g["UserId"]), vOccIds ?? "", 0, 0, vUserId);
                    // Convert.ToString turns a null e-mail into "", so such guests get no mail and
                    // no InvitationStatus.
                    if (Convert.ToString(g["Email"]) == "")
                        continue;
                    // The status is set before sending, so a SendMail failure leaves that guest
                    // already marked.
                    SqlHelper.Execute("UPDATE OccGuest SET InvitationStatus = 1 WHERE UserId = ? AND WeddingInfoId = ?" + occ, g["UserId"], vAccountId);
                    clsComman.SendMail((string)g["Email"], subject, "Dear " + g["FirstName"] + " " + g["LastName"] + ",\n\n" + template.Rows[0]["EBody"] +
                        "\n\n" + occasions);
                    sent++;
                }
                return SqlHelper.Success(sent);
            });
        }

        /// <summary>Asks the chosen guests and the members of the chosen groups, by push, to answer for those of the chosen occasions they are
        /// invited to, and records the request as a sent RSVP schedule; answers its RSVPSchId and how many guests were asked.</summary>
        public string SendRSVP(int vEventId, string vOccIds, string vGuestIds, int vLUserID, string vGroupIds, string vGFolderPath)
        {
            return Run(() =>
            {
                string guests = IdList.Join(vGuestIds), groups = IdList.Join(vGroupIds);
                DataTable asked = SqlHelper.Query("SELECT og.UserId, og.OccId, e.EventName, u.UserToken, " + NotifyOn("eu", 2) + " AS Push" +
                    " FROM OccGuest og JOIN EventMaster e ON e.OccId = og.OccId AND e.IsDeleted = 0 JOIN UserMaster u ON u.UserId = og.UserId JOIN EventUser eu " +
                    "ON eu.UserId = og.UserId AND eu.WeddingInfoId = og.WeddingInfoId AND eu.IsDeleted = 0 WHERE og.WeddingInfoId = ?" + InList("og.OccId", vOccIds) +
                    " AND (og.UserId IN (" + guests + ") OR eu.EventGroupId IN (" + groups + ")) ORDER BY e.EventDate, e.Priority", vEventId);
                // The schedule is recorded even when no guest matches; GuestCount is then 0.
                int schedule = SqlHelper.Insert("INSERT INTO RSVPSchedule (WeddingInfoId, ScheduleStatus, CreatedBy) VALUES (?, 1, ?)", vEventId, vLUserID);
                // Grouping by guest gives one push per guest that lists the occasions in date
                // order. ToList avoids enumerating twice.
                var byGuest = asked.Rows.Cast<DataRow>().GroupBy(r => Convert.ToInt32(r["UserId"])).ToList();
                foreach (var guest in byGuest)
                {
                    // INSERT OR IGNORE keeps one row should the same occasion and guest repeat.
                    foreach (DataRow r in guest)
                        SqlHelper.Execute("INSERT OR IGNORE INTO RSVPScheduleGuest (RSVPSchId, OccId, UserId) VALUES (?,?,?)", schedule, r["OccId"], guest.Key);
                    DataRow first = guest.First();
                    // Push comes from the guest's membership, so every row of the guest holds the
                    // same value.
                    if (Convert.ToInt32(first["Push"]) == 1)
                        clsComman.SendPush(vGFolderPath, first["UserToken"] as string, "RSVP",
                            "Please let us know if you are coming to " + string.Join(", ", guest.Select(r => r["EventName"])));
                }
                // GuestCount includes guests who got no push.
                return SqlHelper.Success(new { RSVPSchId = schedule, GuestCount = byGuest.Count });
            });
        }

        /// <summary>Turns a kind of notification on (1) or off (0) for the user in the wedding.</summary>
        public string StoreUserNotification(int vUserId, int vNotiTypeId, int vStatus, int vEventId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("INSERT INTO UserNotification (UserId, WeddingInfoId, NotiTypeId, Status) VALUES (?,?,?,?) " +
                "ON CONFLICT (UserId, WeddingInfoId, NotiTypeId) DO UPDATE SET Status = excluded.Status", vUserId, vEventId, vNotiTypeId, vStatus)));
        }

        /// <summary>Every kind of notification with the user's setting in the wedding (on unless turned off).</summary>
        public string GetUserNotificationJson(int vUserId, int vEventId)
        {
            // A missing setting shows as 1, the same default NotifyOn uses.
            return Run(() => SqlHelper.Json("SELECT t.NotiTypeId, t.NotiTypeName, COALESCE(n.Status, 1) AS Status FROM NotificationTypeMaster t " +
                "LEFT JOIN UserNotification n ON n.NotiTypeId = t.NotiTypeId AND n.UserId = ? AND n.WeddingInfoId = ? ORDER BY t.NotiTypeId", vUserId, vEventId));
        }
    }
}
