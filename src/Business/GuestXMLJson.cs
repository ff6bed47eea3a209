using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Common;
using Event;
using UserMaster;
using Newtonsoft.Json.Linq;

namespace Guest
{
    /// <summary>Guests of a wedding: members, invitations, companions, groups.</summary>
    public partial class GuestXMLJson : BusinessBase
    {
        /// <summary>The wedding's member of that guest type (bride or groom) with that phone number; empty when there is none.</summary>
        public string CheckBrideGroomDetails(int vWeddingInfoId, string vPhoneNumber, int vGuestTypeId)
        {
            return Run(() => SqlHelper.Json("SELECT u.UserId, u.FirstName, u.LastName, u.Email, u.MobileNo, u.DialingCode, eu.RoleId, eu.GuestTypeId " +
                "FROM EventUser eu JOIN UserMaster u ON u.UserId = eu.UserId " +
                "WHERE eu.WeddingInfoId = ? AND u.MobileNo = ? AND eu.GuestTypeId = ? AND eu.IsDeleted = 0",
                vWeddingInfoId, vPhoneNumber, vGuestTypeId));
        }

        private const string MemberColumns = "u.UserId, u.FirstName, u.LastName, u.Email, u.MobileNo, u.DialingCode, u.Address, u.GenderId, " +
            "u.DOB, u.AdultStatus, u.ImageName, eu.RoleId, eu.GuestTypeId, eu.EventGroupId, g.GroupName, eu.ParentId, eu.FavFlag, " +
            "(SELECT group_concat(o.OccId) FROM OccGuest o WHERE o.UserId = eu.UserId AND o.WeddingInfoId = eu.WeddingInfoId) AS OccIds";

        private const string Guests = " AND eu.RoleId = 3";

        private const string ByName = " ORDER BY u.FirstName, u.LastName";

        private const string AlbumColumn = ", EXISTS (SELECT 1 FROM AlbumAccess aa WHERE aa.AlbumId = ? AND aa.UserId = eu.UserId) AS AlbumAccess";

        private static readonly string[] Orders = { "u.FirstName, u.LastName", "u.FirstName DESC, u.LastName DESC", "eu.EventUserId DESC" };

        /// <summary>SQL built in pieces, with its "?" arguments in the same order.</summary>
        private sealed class Sql
        {
            private readonly StringBuilder text = new StringBuilder();
            private readonly List<object> args = new List<object>();

            /// <summary>
            /// Arguments are appended in call order, so pieces must be added in the order their "?"
            /// marks appear in the final text. Column and join arguments therefore come before the
            /// WHERE arguments.
            /// </summary>
            public Sql Add(string sql, params object[] values)
            {
                text.Append(sql);
                args.AddRange(values);
                return this;
            }

            public string Json()
            {
                return SqlHelper.Json(text.ToString(), args.ToArray());
            }
        }

        /// <summary>
        /// An unset DateTime (MinValue) becomes null, so inserts store NULL and updates keep the
        /// old DOB.
        /// </summary>
        private static object Date(DateTime date)
        {
            return date == DateTime.MinValue ? null : (object)date;
        }

        /// <summary>
        /// Condition (two arguments: the viewer twice) that a member (alias "eu") or group (alias "g") is one the viewer may see:
        /// a user given access to some groups sees only those; everyone else sees all.
        /// </summary>
        private static string Visible(string alias)
        {
            // A viewer with no group grants in the wedding sees every row; a viewer with grants
            // sees only those groups. Viewer 0 sees all rows unless grants are stored for user id
            // 0. Granting a member an empty set of groups leaves them with no grants, so they see
            // everything.
            return string.Format(" AND ({0}.EventGroupId IN (SELECT ItemId FROM UserGroupAccess a WHERE a.WeddingInfoId = {0}.WeddingInfoId AND a.UserId = ? " +
                "AND a.ItemType = 1) OR NOT EXISTS (SELECT 1 FROM UserGroupAccess a WHERE a.WeddingInfoId = {0}.WeddingInfoId AND a.UserId = ? AND a.ItemType = 1))", alias);
        }

        /// <summary>The members of a wedding the viewer may see, with extra columns and joins (and their arguments).</summary>
        private static Sql Members(int weddingId, int viewerId, string columns = "", string joins = "", params object[] args)
        {
            // Arguments for the extra columns and joins go first because those placeholders come
            // before the WHERE. The wedding id and the viewer twice follow, matching Visible.
            return new Sql().Add("SELECT " + MemberColumns + columns + " FROM EventUser eu JOIN UserMaster u ON u.UserId = eu.UserId " +
                "LEFT JOIN EventGroup g ON g.EventGroupId = eu.EventGroupId" + joins, args)
                .Add(" WHERE eu.IsDeleted = 0 AND eu.WeddingInfoId = ?" + Visible("eu"), weddingId, viewerId, viewerId);
        }

        private static Sql Member(int weddingId, int userId)
        {
            // Viewer 0 means no group restriction.
            return Members(weddingId, 0).Add(" AND eu.UserId = ?", userId);
        }

        /// <summary>
        /// Members narrowed to those invited to the occasions listed (none: any) with that attendance (1 attending, 2 not attending,
        /// 3 maybe, 4 pending; 0 any), matching the search in name, e-mail or phone, in the group (0: any) and among the user ids
        /// listed (none: all); ordered 1 by name, 2 by name backwards, 3 newest first.
        /// </summary>
        private static string Filtered(Sql members, string occIds, int attend, string search, int groupId, string userIds, int orderBy)
        {
            string occ = IdList.Join(occIds), users = IdList.Join(userIds), like = "%" + search + "%";
            // The occasion subquery is added when occasions are listed or an attendance is asked.
            // With attendance but no occasions, an invitation to any occasion of the wedding with
            // that status qualifies.
            if (occ != "" || attend > 0)
                members.Add(" AND eu.UserId IN (SELECT UserId FROM OccGuest o WHERE o.WeddingInfoId = eu.WeddingInfoId" +
                    (occ == "" ? "" : " AND o.OccId IN (" + occ + ")") + " AND (? = 0 OR o.GuestStatus = ? % 4))", attend, attend);
            if (!string.IsNullOrEmpty(search))
                members.Add(" AND (IFNULL(u.FirstName, '') || ' ' || IFNULL(u.LastName, '') LIKE ? OR u.Email LIKE ? OR u.MobileNo LIKE ?)", like, like, like);
            if (groupId > 0)
                members.Add(" AND eu.EventGroupId = ?", groupId);
            if (users != "")
                members.Add(" AND eu.UserId IN (" + users + ")");
            // Clamps the order code to the three orders. For example, 1 gives index 0, 3 gives
            // index 2, 7 gives index 2, and 0 or a negative gives index 0 (by name).
            return members.Add(" ORDER BY " + Orders[Math.Max(0, Math.Min(orderBy, Orders.Length) - 1)]).Json();
        }

        /// <summary>A count column for GroupCounts: the group's members meeting the condition.</summary>
        private static string Count(string name, string condition)
        {
            // The alias eu here names the subquery's own EventUser, so conditions passed in refer
            // to the counted member.
            return ", (SELECT COUNT(*) FROM EventUser eu WHERE eu.IsDeleted = 0 AND eu.WeddingInfoId = g.WeddingInfoId " +
                "AND eu.EventGroupId = g.EventGroupId" + condition + ") AS " + name;
        }

        /// <summary>Each group of the wedding the viewer may see, "No group" (0) first, with the count columns given.</summary>
        private static string GroupCounts(int weddingId, int viewerId, string counts, params object[] args)
        {
            // The "No group" row carries the wedding id so the count subqueries correlate on it as
            // they do for real groups. Sorting by EventGroupId puts it first. For a viewer with
            // grants, it shows only when a grant for item 0 exists. "1 = 1" lets the condition
            // from Visible start with AND. The count arguments precede the wedding id, the wedding
            // id again, and the viewer twice.
            return new Sql().Add("SELECT g.EventGroupId, g.GroupName" + counts, args)
                .Add(" FROM (SELECT ? AS WeddingInfoId, 0 AS EventGroupId, 'No group' AS GroupName UNION ALL SELECT WeddingInfoId, EventGroupId, GroupName " +
                    "FROM EventGroup WHERE WeddingInfoId = ? AND IsDeleted = 0) g WHERE 1 = 1" + Visible("g") + " ORDER BY g.EventGroupId",
                    weddingId, weddingId, viewerId, viewerId).Json();
        }

        /// <summary>
        /// Joins a person to the wedding: the user with that e-mail or phone, or a new unverified user (who becomes theirs on
        /// signing up with that e-mail). Answers the user id, or 0 when they already belong to the wedding.
        /// </summary>
        private static int AddMember(int weddingId, int createdBy, int roleId, int guestTypeId, int groupId, int parentId, int favFlag, string firstName,
            string lastName, string email, string mobileNo, string dialingCode, string address = null, int gender = 0, object dob = null, int adultStatus = 1)
        {
            // The "? <> ''" guards keep a missing e-mail or phone from matching users whose value
            // is empty; null is passed as '' for those guards. When several users match, a
            // verified one wins, then the lowest id. The phone only matches together with the same
            // dialing code, with a missing code treated as ''.
            object userId = SqlHelper.Scalar("SELECT UserId FROM UserMaster WHERE (? <> '' AND Email = ?) OR (? <> '' AND MobileNo = ? AND IFNULL(DialingCode, '') = ?) " +
                "ORDER BY IsVerified DESC, UserId LIMIT 1", email ?? "", email, mobileNo ?? "", mobileNo, dialingCode ?? "");
            // Only a live membership (IsDeleted 0) counts as already belonging, so a removed
            // member can be added again.
            if (userId != null && SqlHelper.Scalar("SELECT 1 FROM EventUser WHERE WeddingInfoId = ? AND UserId = ? AND IsDeleted = 0", weddingId, userId) != null)
                return 0;
            // A new user row is created only when no user matches. An existing user's details are
            // left as they are.
            if (userId == null)
                userId = SqlHelper.Insert("INSERT INTO UserMaster (FirstName, LastName, Email, MobileNo, DialingCode, Address, GenderId, DOB, AdultStatus, " +
                    "ParentId, CreatedBy) VALUES (?,?,?,?,?,?,?,?,?,?,?)", firstName, lastName, email, mobileNo, dialingCode, address, gender, dob, adultStatus,
                    parentId, createdBy);
            // On a conflict with a unique constraint, the existing row is replaced rather than the
            // insert failing. Role and guest type 0 become 3.
            SqlHelper.Execute("INSERT OR REPLACE INTO EventUser (WeddingInfoId, UserId, RoleId, GuestTypeId, EventGroupId, ParentId, FavFlag, CreatedBy) " +
                "VALUES (?,?,?,?,?,?,?,?)", weddingId, userId, roleId > 0 ? roleId : 3, guestTypeId > 0 ? guestTypeId : 3, groupId, parentId, favFlag, createdBy);
            // The id is either the value Scalar answered or Insert's int, so it is converted
            // either way.
            return Convert.ToInt32(userId);
        }

        /// <summary>Invites the member to the wedding's occasions listed (null: all), with the occasion's menu of that type if it offers one.</summary>
        private static void Invite(int weddingId, int userId, string occIds, int compCount, int menuType, int createdBy)
        {
            // Already-invited occasions are skipped by INSERT OR IGNORE, keeping their status and
            // menu. MenuId is the occasion's OccMenu row for that menu type; it is 0 when the type
            // is 0 or the occasion does not offer it. A null list means every live occasion, so
            // callers that mean "none when missing" pass "" instead.
            SqlHelper.Execute("INSERT OR IGNORE INTO OccGuest (OccId, UserId, WeddingInfoId, CompCount, MenuId, CreatedBy) SELECT OccId, ?, WeddingInfoId, ?, " +
                "IFNULL((SELECT OccMenuId FROM OccMenu m WHERE m.OccId = e.OccId AND m.MenuId = ? AND m.MenuId > 0 AND m.IsDeleted = 0), 0), ? " +
                "FROM EventMaster e WHERE e.WeddingInfoId = ? AND e.IsDeleted = 0" + (occIds == null ? "" : " AND e.OccId IN (" + IdList.Join(occIds) + ")"),
                userId, compCount, menuType, createdBy, weddingId);
        }

        /// <summary>Takes the members and their companions out of the wedding: out of every occasion, group access and chair.</summary>
        private static int Remove(int weddingId, string userIds)
        {
            string ids = IdList.Join(userIds), gone = "(SELECT UserId FROM EventUser WHERE WeddingInfoId = ? AND IsDeleted = 1)";
            // Companions go with their parent through ParentId. The count answered covers both
            // parents and companions.
            int count = SqlHelper.Execute("UPDATE EventUser SET IsDeleted = 1 WHERE WeddingInfoId = ? AND IsDeleted = 0 AND (UserId IN (" + ids +
                ") OR ParentId IN (" + ids + "))", weddingId);
            // "gone" selects every removed member of the wedding, not only those just removed, so
            // cleanup also covers earlier removals. It must run after the soft delete above. Each
            // "gone" brings its own wedding argument: four in all here, two in the chair update.
            SqlHelper.Execute("DELETE FROM OccGuest WHERE WeddingInfoId = ? AND UserId IN " + gone + "; DELETE FROM UserGroupAccess WHERE WeddingInfoId = ? " +
                "AND UserId IN " + gone, weddingId, weddingId, weddingId, weddingId);
            // Freed chairs get UserId 0, which seat counts treat as empty.
            SqlHelper.Execute("UPDATE OccChair SET UserId = 0 WHERE OccTableId IN (SELECT OccTableId FROM OccTable WHERE WeddingInfoId = ?) AND UserId IN " + gone,
                weddingId, weddingId);
            return count;
        }

        /// <summary>Updates a member's details (null: unchanged) and group.</summary>
        private static void UpdateMember(int weddingId, int userId, int groupId, string firstName, string lastName, string address, string mobileNo,
            string dialingCode, string email, object gender, object dob, int adultStatus)
        {
            // COALESCE keeps a field when null is passed. AdultStatus and the group are always
            // overwritten, so a group of 0 moves the member to "No group". A boxed int gender is
            // never null and always overwrites.
            SqlHelper.Execute("UPDATE UserMaster SET FirstName = COALESCE(?, FirstName), LastName = COALESCE(?, LastName), Address = COALESCE(?, Address), " +
                "MobileNo = COALESCE(?, MobileNo), DialingCode = COALESCE(?, DialingCode), Email = COALESCE(?, Email), GenderId = COALESCE(?, GenderId), " +
                "DOB = COALESCE(?, DOB), AdultStatus = ? WHERE UserId = ?; UPDATE EventUser SET EventGroupId = ? WHERE WeddingInfoId = ? AND UserId = ?",
                firstName, lastName, address, mobileNo, dialingCode, email, gender, dob, adultStatus, userId, groupId, weddingId, userId);
        }

        /// <summary>
        /// Sets a member's invitations: to exactly the occasions listed (when listed; chairs at the others freed), all with that
        /// invitation status, attendance and number of companions. Answers the member.
        /// </summary>
        private static string Reinvite(int weddingId, int userId, int by, string occIds, int invitation, int status, int compCount)
        {
            // With no list, invitations stay as they are and only their status and companions
            // change below.
            if (occIds != null)
            {
                string ids = IdList.Join(occIds);
                // Invitations and chairs outside the list are cleared before the listed occasions
                // are added.
                SqlHelper.Execute("DELETE FROM OccGuest WHERE WeddingInfoId = ? AND UserId = ? AND OccId NOT IN (" + ids + "); UPDATE OccChair SET UserId = 0 " +
                    "WHERE UserId = ? AND OccTableId IN (SELECT OccTableId FROM OccTable WHERE WeddingInfoId = ? AND OccId NOT IN (" + ids + "))",
                    weddingId, userId, userId, weddingId);
                // New invitations get menu 0; existing ones keep theirs.
                Invite(weddingId, userId, ids, compCount, 0, by);
            }
            // This applies to every remaining invitation, old and new alike.
            SqlHelper.Execute("UPDATE OccGuest SET InvitationStatus = ?, GuestStatus = ?, CompCount = ? WHERE WeddingInfoId = ? AND UserId = ?",
                invitation, status, compCount, weddingId, userId);
            return Member(weddingId, userId).Json();
        }

        /// <summary>The wedding's occasions with the member's invitation to each (all: also those they are not invited to).</summary>
        private static string Occasions(int userId, int weddingId, bool all)
        {
            // With all set, the LEFT JOIN keeps occasions without an invitation, giving Invited 0
            // and null invitation fields. Otherwise only invited occasions are returned.
            return SqlHelper.Json("SELECT e.OccId, e.EventName, e.EventDate, e.EventTime, e.ImageName, o.OccGuestId IS NOT NULL AS Invited, o.GuestStatus, " +
                "o.InvitationStatus, o.CompCount, o.MenuId, m.MenuName, o.DrinkId, d.DrinkName FROM EventMaster e " + (all ? "LEFT " : "") +
                "JOIN OccGuest o ON o.OccId = e.OccId AND o.UserId = ? LEFT JOIN OccMenu m ON m.OccMenuId = o.MenuId LEFT JOIN OccDrink d ON d.OccDrinkId = o.DrinkId " +
                "WHERE e.WeddingInfoId = ? AND e.IsDeleted = 0 ORDER BY e.Priority, e.OccId", userId, weddingId);
        }

        /// <summary>
        /// Sets the group of the members listed and, when companions is set, of members whose
        /// parent is listed. Answers the count of rows changed.
        /// </summary>
        private static string Move(int weddingId, string userIds, int groupId, bool companions)
        {
            string ids = IdList.Join(userIds);
            return SqlHelper.Success(SqlHelper.Execute("UPDATE EventUser SET EventGroupId = ? WHERE WeddingInfoId = ? AND IsDeleted = 0 AND (UserId IN (" + ids +
                ")" + (companions ? " OR ParentId IN (" + ids + ")" : "") + ")", groupId, weddingId));
        }

        /// <summary>
        /// Onboarding: the user (details updated) and partner become hosts of a new wedding of that type, subtype, budget and currency,
        /// with the occasions listed (OccasionMaster ids), each with its default image copied into the occasion image folder.
        /// </summary>
        public string EventEntryPoint(string vUserName, string vUserPhone, string vUserCountryCode, string vUserType, string vPartnerName,
            string vPartnerPhone, string vPartnerCountryCode, string vPartnerType, string vEventType, string vEventSubType, string vBudgetAmt,
            string CurrencyCode, string OccList, int vUserId, string vOccImagePath, string vDefImagePath, string vDefOccImagePath,
            string vUsrLastName, string vPartnerLastName)
        {
            return Run(() =>
            {
                SqlHelper.Execute("UPDATE UserMaster SET FirstName = COALESCE(?, FirstName), LastName = COALESCE(?, LastName), MobileNo = COALESCE(?, MobileNo), " +
                    "DialingCode = COALESCE(?, DialingCode) WHERE UserId = ?", vUserName, vUsrLastName, vUserPhone, vUserCountryCode, vUserId);
                // The name is "first & partner" with spaces and '&' trimmed from both ends, so a
                // missing name leaves only the other. For example, "Sam" and "" give "Sam & ",
                // then "Sam". The budget is read with invariant culture, so "1500.50" parses the
                // same on any server.
                int weddingId = SqlHelper.Insert("INSERT INTO WeddingInfo (WeddingName, WeddingBudget, CurrencyCode, EventTypeId, EventSubTypeId, CreatedBy) " +
                    "VALUES (?,?,?,?,?,?)", (vUserName + " & " + vPartnerName).Trim(' ', '&'), Convert.ToDouble(vBudgetAmt, CultureInfo.InvariantCulture),
                    CurrencyCode, Convert.ToInt32(vEventType), Convert.ToInt32(vEventSubType), vUserId);
                // The user joins as role 1; the partner below is added as role 2.
                SqlHelper.Execute("INSERT INTO EventUser (WeddingInfoId, UserId, RoleId, GuestTypeId, CreatedBy) VALUES (?,?,1,?,?)",
                    weddingId, vUserId, Convert.ToInt32(vUserType), vUserId);
                // The partner is matched or created by phone only, since no e-mail is passed.
                if (!string.IsNullOrEmpty(vPartnerName) || !string.IsNullOrEmpty(vPartnerPhone))
                    AddMember(weddingId, vUserId, 2, Convert.ToInt32(vPartnerType), 0, 0, 0, vPartnerName, vPartnerLastName, null, vPartnerPhone, vPartnerCountryCode);
                // Occasions get priorities 1, 2, 3 and so on, in OccasionMasterId order.
                int priority = 0;
                foreach (DataRow occasion in SqlHelper.Query("SELECT OccName, DefaultImage FROM OccasionMaster WHERE OccasionMasterId IN (" +
                    IdList.Join(OccList) + ") ORDER BY OccasionMasterId").Rows)
                {
                    int occId = SqlHelper.Insert("INSERT INTO EventMaster (WeddingInfoId, EventName, Priority, CreatedBy) VALUES (?,?,?,?)",
                        weddingId, occasion["OccName"], ++priority, vUserId);
                    string source = Path.Combine(vDefOccImagePath, occasion["DefaultImage"].ToString());
                    // An empty DefaultImage combines to the folder path itself, which File.Exists
                    // reports false, so it also falls back to default1.png.
                    if (!File.Exists(source))
                        source = Path.Combine(vDefImagePath, "default1.png");
                    EventMgntXMLJson.SetOccImage(occId, source, vOccImagePath);
                }
                return SqlHelper.Success(weddingId);
            });
        }

        /// <summary>The user's membership of the wedding (empty when not a member).</summary>
        public string GetUserEventId(int vUserId, int vEventId)
        {
            return Run(() => SqlHelper.Json("SELECT EventUserId, WeddingInfoId, UserId, RoleId, GuestTypeId, EventGroupId FROM EventUser " +
                "WHERE UserId = ? AND WeddingInfoId = ? AND IsDeleted = 0", vUserId, vEventId));
        }

        /// <summary>The wedding, its type and subtype names, and the user's role in it.</summary>
        public string GetUserEventDetails(int vUserId, int vEventId)
        {
            return Run(() => SqlHelper.Json("SELECT w.*, eu.RoleId, eu.GuestTypeId, t.EventTypeName, s.EventSubTypeName FROM WeddingInfo w " +
                "JOIN EventUser eu ON eu.WeddingInfoId = w.WeddingInfoId AND eu.UserId = ? AND eu.IsDeleted = 0 LEFT JOIN EventTypeMaster t ON t.EventTypeId = w.EventTypeId " +
                "LEFT JOIN EventSubTypeMaster s ON s.EventSubTypeId = w.EventSubTypeId WHERE w.WeddingInfoId = ?", vUserId, vEventId));
        }

        /// <summary>What the guest form picks from: the wedding's groups and occasions, guest types, roles, menu and drink types.</summary>
        public string MasterJson(int vEventId)
        {
            return Run(() => SqlHelper.Success(new
            {
                Groups = SqlHelper.Query("SELECT EventGroupId, GroupName FROM EventGroup WHERE WeddingInfoId = ? AND IsDeleted = 0 ORDER BY GroupName", vEventId),
                Occasions = SqlHelper.Query("SELECT OccId, EventName, EventDate, ImageName FROM EventMaster WHERE WeddingInfoId = ? AND IsDeleted = 0 " +
                    "ORDER BY Priority, OccId", vEventId),
                GuestTypes = SqlHelper.Query("SELECT * FROM GuestTypeMaster"),
                Roles = SqlHelper.Query("SELECT * FROM RoleMaster"),
                Menus = SqlHelper.Query("SELECT * FROM MenuTypeMaster"),
                Drinks = SqlHelper.Query("SELECT * FROM DrinkTypeMaster")
            }));
        }

        /// <summary>Adds a guest (or, with a parent, a companion) invited to the occasions listed with that menu type; answers the user id.</summary>
        public string StoreGuestData(string vFirstName, string vLastName, string vAddress, string vContactNo, string vEmail, int vGender, int vMenu, int vGroup,
            int vRole, int vCreatedBy, int vAccountId, string vEventIds, int vGuestTypeId, int vParentId, DateTime vDOB, int vCompCount, int vAdultStatus,
            string vDialingCode)
        {
            return Run(() =>
            {
                int userId = AddMember(vAccountId, vCreatedBy, vRole, vGuestTypeId, vGroup, vParentId, 0, vFirstName, vLastName, vEmail, vContactNo,
                    vDialingCode, vAddress, vGender, Date(vDOB), vAdultStatus);
                // AddMember answers 0 when the person is already a live member of the wedding.
                if (userId == 0)
                    return SqlHelper.Fail("Guest already added");
                // A missing list invites to no occasion rather than to all.
                Invite(vAccountId, userId, vEventIds ?? "", vCompCount, vMenu, vCreatedBy);
                return SqlHelper.Success(userId);
            });
        }

        /// <summary>Adds a guest invited to every occasion of the wedding with that number of companions; answers the user id.</summary>
        public string AddGuestDetails(int vEventId, int vLUserId, int vGroupId, int vGuestTypeId, string vFirstName, string vLastName, string vContactNo,
            string vEmail, int vRole, int vCompCount, int vAdultStatus, string vDialingCode, int vFavFlag)
        {
            return Run(() =>
            {
                int userId = AddMember(vEventId, vLUserId, vRole, vGuestTypeId, vGroupId, 0, vFavFlag, vFirstName, vLastName, vEmail, vContactNo,
                    vDialingCode, adultStatus: vAdultStatus);
                if (userId == 0)
                    return SqlHelper.Fail("Guest already added");
                // A null list invites the guest to every occasion of the wedding.
                Invite(vEventId, userId, null, vCompCount, 0, vLUserId);
                return SqlHelper.Success(userId);
            });
        }

        /// <summary>
        /// Adds phone contacts (a list of {FirstName, LastName, ContactNo, DialingCode, Email}) as guests invited to the occasions listed,
        /// each with vCompFlag companions; contacts already in the wedding are skipped. Answers how many were added.
        /// </summary>
        public string ImportContactUser(string vUserList, int vUserId, int vEventId, string vOccIds, int vCompFlag)
        {
            return Run(() =>
            {
                int added = 0;
                // A contact without a field yields null for it, and is then matched on the
                // remaining e-mail or phone. A repeat of an earlier contact in the same list finds
                // that one already a member and is skipped.
                foreach (JObject contact in JArray.Parse(vUserList))
                {
                    int userId = AddMember(vEventId, vUserId, 3, 3, 0, 0, 0, (string)contact["FirstName"], (string)contact["LastName"],
                        (string)contact["Email"], (string)contact["ContactNo"], (string)contact["DialingCode"]);
                    // Only newly joined contacts are invited and counted.
                    if (userId > 0)
                    {
                        Invite(vEventId, userId, vOccIds ?? "", vCompFlag, 0, vUserId);
                        added++;
                    }
                }
                return SqlHelper.Success(added);
            });
        }

        public string GetGuestListJson(int vAccountId)
        {
            // Guests only (role 3), ordered by name, with no viewer restriction.
            return Run(() => Members(vAccountId, 0).Add(Guests + ByName).Json());
        }

        public string GetGuestDetailsByIdJson(int vUserId, int vAccountId)
        {
            return Run(() => Member(vAccountId, vUserId).Json());
        }

        /// <summary>The guest's invitations: each occasion with status, companions, menu and drink.</summary>
        public string GetEvGuestDetailsByIdJson(int vUserId, int vAccountId)
        {
            return Run(() => Occasions(vUserId, vAccountId, false));
        }

        /// <summary>Updates a guest's details and group, and invites them to exactly the occasions listed with that status and companions.</summary>
        public string UpdateGuestDetails(int vUserId, string vFirstName, string vLastName, string vAddress, string vContactNo, string vEmail, int vGender,
            int vGroup, int vInvitationStatus, int vGuestStatus, int vUpdatedBy, DateTime vDOB, int vCompCount, string vEventIds, int vAccountId, int vAdultStatus)
        {
            return Run(() =>
            {
                UpdateMember(vAccountId, vUserId, vGroup, vFirstName, vLastName, vAddress, vContactNo, null, vEmail, vGender, Date(vDOB), vAdultStatus);
                return Reinvite(vAccountId, vUserId, vUpdatedBy, vEventIds, vInvitationStatus, vGuestStatus, vCompCount);
            });
        }

        /// <summary>Updates a guest's details and group, and invites them to exactly the occasions listed with that status and companions.</summary>
        public string UpdateEventGuest(int vUserId, int vEventId, string vFirstName, string vLastName, string vUserAddress, int vGenderId, int vAdultStatus,
            int vUpdatedBy, int vGroup, int vInvitationStatus, int vGuestStatus, int vCompCount, string vEventIds, string vDialingCode, string vEmail)
        {
            return Run(() =>
            {
                UpdateMember(vEventId, vUserId, vGroup, vFirstName, vLastName, vUserAddress, null, vDialingCode, vEmail, vGenderId, null, vAdultStatus);
                return Reinvite(vEventId, vUserId, vUpdatedBy, vEventIds, vInvitationStatus, vGuestStatus, vCompCount);
            });
        }

        /// <summary>
        /// Updates a guest's details and group and, unless vLockFlag is set, their menu and drink (of those types) at each of their
        /// occasions whose menu is not locked. Answers the guest.
        /// </summary>
        public string UpdateEventGuestDetails(int vUserId, int vEventId, string vFirstName, string vLastName, int vAdultStatus, int vUpdatedBy, int vGoup,
            string vDialingCode, string vEmail, string vPhoneNo, int vFoodPref, int vDrinkPref, int vLockFlag)
        {
            return Run(() =>
            {
                UpdateMember(vEventId, vUserId, vGoup, vFirstName, vLastName, null, vPhoneNo, vDialingCode, vEmail, null, null, vAdultStatus);
                // Each occasion gets the OccMenu and OccDrink rows of the chosen types, or 0 when
                // it does not offer them. Occasions with MenuLock set keep theirs.
                if (vLockFlag == 0)
                    SqlHelper.Execute("UPDATE OccGuest SET MenuId = IFNULL((SELECT OccMenuId FROM OccMenu m WHERE m.OccId = OccGuest.OccId AND m.MenuId = ? " +
                        "AND m.MenuId > 0 AND m.IsDeleted = 0), 0), DrinkId = IFNULL((SELECT OccDrinkId FROM OccDrink d WHERE d.OccId = OccGuest.OccId " +
                        "AND d.DrinkId = ? AND d.DrinkId > 0 AND d.IsDeleted = 0), 0) WHERE WeddingInfoId = ? AND UserId = ? " +
                        "AND OccId IN (SELECT OccId FROM EventMaster WHERE MenuLock = 0)", vFoodPref, vDrinkPref, vEventId, vUserId);
                return Member(vEventId, vUserId).Json();
            });
        }

        /// <summary>Takes the guests listed, and their companions, out of the wedding; answers how many.</summary>
        public string DeleteBulkGuest(string vGuestIds, int vAccountId, int vCretedBy)
        {
            return Run(() => SqlHelper.Success(Remove(vAccountId, vGuestIds)));
        }

        /// <summary>
        /// Takes a guest off one occasion (freeing their chair there), or with no occasion out of the wedding with their companions.
        /// A guest (role 3) may do so only for their own companions.
        /// </summary>
        public string DeleteGuest(int vGuestId, int vParentId, int vOccId, int vEventId, int vRoleId, int vLUserId)
        {
            return Run(() =>
            {
                // A guest (role 3) may remove only members whose ParentId is themselves. A missing
                // membership converts to 0, which does not match a logged-in user id.
                if (vRoleId == 3 && Convert.ToInt32(SqlHelper.Scalar("SELECT ParentId FROM EventUser WHERE UserId = ? AND WeddingInfoId = ?", vGuestId, vEventId)) != vLUserId)
                    return SqlHelper.Fail("Not allowed");
                // Occasion 0 means the whole wedding, companions included.
                if (vOccId == 0)
                    return SqlHelper.Success(Remove(vEventId, vGuestId.ToString()));
                // Only the chair at this occasion's tables is freed.
                return SqlHelper.Success(SqlHelper.Execute("DELETE FROM OccGuest WHERE OccId = ? AND UserId = ? AND WeddingInfoId = ?; UPDATE OccChair SET UserId = 0 " +
                    "WHERE UserId = ? AND OccTableId IN (SELECT OccTableId FROM OccTable WHERE OccId = ?)", vOccId, vGuestId, vEventId, vGuestId, vOccId));
            });
        }

        public string UpdateFavGuestFlag(int fGuest, int fStatus, int fEventId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE EventUser SET FavFlag = ? WHERE UserId = ? AND WeddingInfoId = ?", fStatus, fGuest, fEventId)));
        }

        /// <summary>The occasion's tables whose name holds the text, with how many of their chairs are taken.</summary>
        public string GetTableLike(int vEventId, string vTableLike, int vAccountId)
        {
            // vEventId is the occasion id. Chairs with UserId 0 are free and are not counted as
            // seated.
            return Run(() => SqlHelper.Json("SELECT t.OccTableId, t.TableName, t.TableTypeId, t.NoOfChair, t.EventGroupId, t.HeadFlag, (SELECT COUNT(*) FROM OccChair c " +
                "WHERE c.OccTableId = t.OccTableId AND c.UserId > 0) AS Seated FROM OccTable t WHERE t.OccId = ? AND t.WeddingInfoId = ? AND t.IsDeleted = 0 " +
                "AND t.TableName LIKE ? ORDER BY t.TableName", vEventId, vAccountId, "%" + vTableLike + "%"));
        }

        /// <summary>The user's details with their role and guest type in the wedding.</summary>
        public string GetUserDetails(int vUserId, int vAccountId)
        {
            return Run(() => Members(vAccountId, 0, ", r.RoleName, t.GuestTypeName", " LEFT JOIN RoleMaster r ON r.RoleId = eu.RoleId " +
                "LEFT JOIN GuestTypeMaster t ON t.GuestTypeId = eu.GuestTypeId").Add(" AND eu.UserId = ?", vUserId).Json());
        }

        public string GetUserDetailsById(int vUserId)
        {
            return Run(() => SqlHelper.Json("SELECT " + UserJson.UserColumns + " FROM UserMaster WHERE UserId = ?", vUserId));
        }

        /// <summary>A member's details, with CanEdit 1 when the viewer is a host or partner, the member or the member's parent guest.</summary>
        public string GetUserBasicDetails(int vUserId, int vEventId, int vLUserId)
        {
            // The CanEdit argument comes before the wedding and viewer arguments because its
            // placeholder sits in the column list. Roles below 3 are the host and partner.
            return Run(() => Members(vEventId, 0, ", EXISTS (SELECT 1 FROM EventUser v WHERE v.WeddingInfoId = eu.WeddingInfoId AND v.UserId = ? AND v.IsDeleted = 0 " +
                "AND (v.RoleId < 3 OR v.UserId IN (eu.UserId, eu.ParentId))) AS CanEdit", "", vLUserId).Add(" AND eu.UserId = ?", vUserId).Json());
        }

        public string UpdateUserDetails(int vUserId, string vFirstName, string vLastName, string vEmail, string vContactNo, string vDialingCode, int vAdultStatus)
        {
            return Run(() =>
            {
                // Unlike UpdateMember, every field is overwritten, nulls included.
                SqlHelper.Execute("UPDATE UserMaster SET FirstName = ?, LastName = ?, Email = ?, MobileNo = ?, DialingCode = ?, AdultStatus = ? WHERE UserId = ?",
                    vFirstName, vLastName, vEmail, vContactNo, vDialingCode, vAdultStatus, vUserId);
                return SqlHelper.Json("SELECT " + UserJson.UserColumns + " FROM UserMaster WHERE UserId = ?", vUserId);
            });
        }

        /// <summary>Who created the wedding.</summary>
        public string GetUserCreatedName(int vEventId)
        {
            return Run(() => SqlHelper.Json("SELECT u.UserId, u.FirstName, u.LastName FROM WeddingInfo w JOIN UserMaster u ON u.UserId = w.CreatedBy " +
                "WHERE w.WeddingInfoId = ?", vEventId));
        }

        /// <summary>The guests, each with the occasions they are invited to, whose name, e-mail or phone holds the text.</summary>
        public string GetGuestOccListJson(int vAccountId, string vSearchStr)
        {
            return Run(() => Filtered(Members(vAccountId, 0).Add(Guests), null, 0, vSearchStr, 0, null, 1));
        }

        /// <summary>The guests filtered by occasion, attendance and search, in the order asked.</summary>
        public string GetGuestOccListJsonWithFilterNew(int vAccountId, int vOrderBy, string vFOccId, int vFAttend, string vSearchstr)
        {
            return Run(() => Filtered(Members(vAccountId, 0).Add(Guests), vFOccId, vFAttend, vSearchstr, 0, null, vOrderBy));
        }

        /// <summary>The guests the user may see, filtered by occasion and attendance, in the order asked.</summary>
        public string GetGuestOccListFilter(int vAccountId, int vOrderBy, string vFOccId, int vFAttend, int vUserId)
        {
            return Run(() => Filtered(Members(vAccountId, vUserId).Add(Guests), vFOccId, vFAttend, null, 0, null, vOrderBy));
        }

        /// <summary>The guests of a group that the user may see, filtered by occasion and attendance, in the order asked.</summary>
        public string GetGuestOccListFilterGroup(int vAccountId, int vOrderBy, string vFOccId, int vFAttend, int vGroupId, int vUserId)
        {
            return Run(() => Filtered(Members(vAccountId, vUserId).Add(Guests), vFOccId, vFAttend, null, vGroupId, null, vOrderBy));
        }

        /// <summary>The guests the user may see, filtered by occasion, attendance, search and (when listed) user ids, in the order asked.</summary>
        public string GetGuestOccListFilterSearch(int vEventId, int vOrderBy, string vFOccId, int vFAttend, string vSearchStr, int vUserId, string vFilterUserId = "")
        {
            return Run(() => Filtered(Members(vEventId, vUserId).Add(Guests), vFOccId, vFAttend, vSearchStr, 0, vFilterUserId, vOrderBy));
        }

        /// <summary>All members the user may see (hosts too), filtered by occasion, attendance and (when listed) user ids, in the order asked.</summary>
        public string GetEventAllUser(int vEventId, int vUserId, string vFOccId, int vOrderBy, int vFAttend, string vFilterUserId = "")
        {
            return Run(() => Filtered(Members(vEventId, vUserId), vFOccId, vFAttend, null, 0, vFilterUserId, vOrderBy));
        }

        public string GetEventUserGroup(int vAccountId, int vUserId, int vGroupId)
        {
            return Run(() => Filtered(Members(vAccountId, vUserId), null, 0, null, vGroupId, null, 1));
        }

        public string GetEventUserSearch(int vAccountId, int vUserId, string vSearchStr)
        {
            return Run(() => Filtered(Members(vAccountId, vUserId), null, 0, vSearchStr, 0, null, 1));
        }

        /// <summary>The members of a group the user may see, with AlbumAccess 1 for those who may see the album.</summary>
        public string GetEventUserGroupAlbum(int vAccountId, int vUserId, int vGroupId, int vAlbumId)
        {
            // The album id fills AlbumColumn's placeholder, ahead of the wedding arguments.
            return Run(() => Filtered(Members(vAccountId, vUserId, AlbumColumn, "", vAlbumId), null, 0, null, vGroupId, null, 1));
        }

        /// <summary>The members the user may see, with AlbumAccess 1 for those who may see the album.</summary>
        public string GetEventUserAlbum(int vAccountId, int vUserId, int vAlbumId)
        {
            return Run(() => Filtered(Members(vAccountId, vUserId, AlbumColumn, "", vAlbumId), null, 0, null, 0, null, 1));
        }

        /// <summary>Per group the user may see: its members, and how many of them may see the album.</summary>
        public string GetEventUserCountAlbum(int vAccountId, int vUserId, int vAlbumId)
        {
            // The album id fills the AccessCount condition.
            return Run(() => GroupCounts(vAccountId, vUserId, Count("GuestCount", "") +
                Count("AccessCount", " AND eu.UserId IN (SELECT UserId FROM AlbumAccess WHERE AlbumId = ?)"), vAlbumId));
        }

        /// <summary>Per group the user may see: how many members it has.</summary>
        public string GetEventUserCount(int vAccountId, int vUserId)
        {
            return Run(() => GroupCounts(vAccountId, vUserId, Count("GuestCount", "")));
        }

        /// <summary>Per group the user may see: how many of its members are invited to the occasion with that attendance (0: any).</summary>
        public string GetEventOccGroupFilterCount(int userid, int vOccId, int vEventId, int vFAttend)
        {
            // The occasion and the attendance (twice) fill the count condition, ahead of the
            // wedding arguments.
            return Run(() => GroupCounts(vEventId, userid, Count("GuestCount", " AND eu.UserId IN (SELECT UserId FROM OccGuest WHERE OccId = ? " +
                "AND (? = 0 OR GuestStatus = ? % 4))"), vOccId, vFAttend, vFAttend));
        }

        /// <summary>Per group the user may see: how many of its members are not yet invited to the occasion.</summary>
        public string GetEventUserGroupRemCountNew(int vUserId, int vEventId, int vOccId)
        {
            return Run(() => GroupCounts(vEventId, vUserId, Count("GuestCount", " AND eu.UserId NOT IN (SELECT UserId FROM OccGuest WHERE OccId = ?)"), vOccId));
        }

        /// <summary>All members of the wedding, each with their invitation to the occasion (Invited 0 when none).</summary>
        public string GetAllUser(int vOccId, int vEventId)
        {
            // The occasion argument goes with the join and precedes the wedding id. A member
            // without an invitation shows Invited 0 and nulls.
            return Run(() => Members(vEventId, 0, ", o.OccGuestId IS NOT NULL AS Invited, o.GuestStatus, o.InvitationStatus, o.CompCount",
                " LEFT JOIN OccGuest o ON o.UserId = eu.UserId AND o.OccId = ?", vOccId).Add(ByName).Json());
        }

        /// <summary>Of the members the user may see: how many, how many are invited to the occasion, and how many give each answer.</summary>
        public string GetAllUserCount(int vOccId, int vEventId, int vUserId)
        {
            // COUNT skips the NULL from an unmatched CASE, so each column counts only its status.
            // Total counts members whether invited or not. Pending is GuestStatus 0, the value
            // attendance 4 maps to.
            return Run(() => SqlHelper.Json("SELECT COUNT(*) AS Total, COUNT(o.OccGuestId) AS Invited, COUNT(CASE o.GuestStatus WHEN 1 THEN 1 END) AS Attending, " +
                "COUNT(CASE o.GuestStatus WHEN 2 THEN 1 END) AS NotAttending, COUNT(CASE o.GuestStatus WHEN 3 THEN 1 END) AS Maybe, " +
                "COUNT(CASE o.GuestStatus WHEN 0 THEN 1 END) AS Pending FROM EventUser eu LEFT JOIN OccGuest o ON o.UserId = eu.UserId AND o.OccId = ? " +
                "WHERE eu.IsDeleted = 0 AND eu.WeddingInfoId = ?" + Visible("eu"), vOccId, vEventId, vUserId, vUserId));
        }

        /// <summary>Every occasion of the wedding with the member's invitation to it (Invited 0 when none).</summary>
        public string GetUserWithAllOccassion(int vUserId, int vAccountId)
        {
            return Run(() => Occasions(vUserId, vAccountId, true));
        }

        /// <summary>The guests (not companions) the user may see, to pick from by hand.</summary>
        public string GetGuestListForManually(int vUserId, int vEventId)
        {
            return Run(() => Members(vEventId, vUserId).Add(Guests + " AND eu.GuestTypeId <> 4" + ByName).Json());
        }

        /// <summary>The guests (not companions) the user may see, with Scheduled 1 for those already in a schedule of that type for the RSVP template.</summary>
        public string GetGuestList(int vTempId, int vUserId, int vEventId, int vScheduleType)
        {
            // The template and schedule type fill the Scheduled column, ahead of the wedding
            // arguments.
            return Run(() => Members(vEventId, vUserId, ", EXISTS (SELECT 1 FROM RSVPScheduleGuest sg JOIN RSVPSchedule s ON s.RSVPSchId = sg.RSVPSchId " +
                "WHERE s.WeddingInfoId = eu.WeddingInfoId AND s.EventTempId = ? AND s.ScheduleType = ? AND sg.UserId = eu.UserId) AS Scheduled", "",
                vTempId, vScheduleType).Add(Guests + " AND eu.GuestTypeId <> 4" + ByName).Json());
        }

        /// <summary>Adds a group (EventGroupId 0) or renames one; a name the wedding already has is refused. Answers the group id.</summary>
        public string AddEditGuestGroupMaster(int EventGroupId, string GroupName, int UserId, int vEventId, int vIsDeleted)
        {
            return Run(() =>
            {
                // Excluding the group's own id lets a group keep its name on edit. A new group (id
                // 0) is compared with all groups.
                if (SqlHelper.Scalar("SELECT 1 FROM EventGroup WHERE WeddingInfoId = ? AND GroupName = ? AND IsDeleted = 0 AND EventGroupId <> ?",
                    vEventId, GroupName, EventGroupId) != null)
                    return SqlHelper.Fail("Group already exists");
                if (EventGroupId == 0)
                    return SqlHelper.Success(SqlHelper.Insert("INSERT INTO EventGroup (WeddingInfoId, GroupName, IsDeleted, CreatedBy) VALUES (?,?,?,?)",
                        vEventId, GroupName, vIsDeleted, UserId));
                // vIsDeleted is written as given, so an edit can also delete the group.
                SqlHelper.Execute("UPDATE EventGroup SET GroupName = ?, IsDeleted = ? WHERE EventGroupId = ? AND WeddingInfoId = ?",
                    GroupName, vIsDeleted, EventGroupId, vEventId);
                return SqlHelper.Success(EventGroupId);
            });
        }

        /// <summary>Deletes a group: its members, tables and access grants are left without a group. Answers the rows changed.</summary>
        public string DeleteGuestGroupMaster(int EventGroupId, int UserId, int vEventId)
        {
            return Run(() =>
            {
                // Members of the group move to "No group" (0).
                int deleted = SqlHelper.Execute("UPDATE EventGroup SET IsDeleted = 1 WHERE EventGroupId = ? AND WeddingInfoId = ?; " +
                    "UPDATE EventUser SET EventGroupId = 0 WHERE EventGroupId = ? AND WeddingInfoId = ?", EventGroupId, vEventId, EventGroupId, vEventId);
                SqlHelper.Execute("UPDATE OccTable SET EventGroupId = 0 WHERE EventGroupId = ? AND WeddingInfoId = ?; " +
                    "DELETE FROM UserGroupAccess WHERE ItemType = 1 AND ItemId = ? AND WeddingInfoId = ?", EventGroupId, vEventId, EventGroupId, vEventId);
                return SqlHelper.Success(deleted);
            });
        }

        /// <summary>The wedding's groups ("No group" first) with their member counts; Selected 1 for the guest's group.</summary>
        public string GetGuestGroupDetails(int vGuestId, int vEventId)
        {
            return Run(() => GroupCounts(vEventId, 0, Count("GuestCount", "") + ", EXISTS (SELECT 1 FROM EventUser s WHERE s.WeddingInfoId = g.WeddingInfoId " +
                "AND s.UserId = ? AND s.IsDeleted = 0 AND s.EventGroupId = g.EventGroupId) AS Selected", vGuestId));
        }

        /// <summary>Moves the guests listed and their companions into the group; answers how many moved.</summary>
        public string GuestGroupMove(int vEventId, string vGuestIds, int vGroupId, int vCreatedBy)
        {
            return Run(() => Move(vEventId, vGuestIds, vGroupId, true));
        }

        /// <summary>Moves only the guests listed (not their companions) into the group; answers how many moved.</summary>
        public string GetGroupOnlyMove(int vEventId, string vGuestIds, int vGroupId, int vCreatedBy)
        {
            return Run(() => Move(vEventId, vGuestIds, vGroupId, false));
        }

        /// <summary>Whether any of the guests listed has companions (the user may see), so the app asks whether to move them too.</summary>
        public string GetGuestMovePopUpFlag(string vGuestId, int vEventId, int vUserId)
        {
            // Flag is 1 when at least one visible companion has a listed guest as parent.
            return Run(() => SqlHelper.Json("SELECT COUNT(*) > 0 AS Flag, COUNT(*) AS Companions FROM EventUser eu WHERE eu.WeddingInfoId = ? AND eu.IsDeleted = 0 " +
                "AND eu.ParentId IN (" + IdList.Join(vGuestId) + ")" + Visible("eu"), vEventId, vUserId, vUserId));
        }

        /// <summary>The groups of the wedding the user may see.</summary>
        public string UserGroupAccess(int vUserId, int vEventId)
        {
            return Run(() => SqlHelper.Json("SELECT g.EventGroupId, g.GroupName FROM EventGroup g WHERE g.WeddingInfoId = ? AND g.IsDeleted = 0" + Visible("g") +
                " ORDER BY g.GroupName", vEventId, vUserId, vUserId));
        }

        /// <summary>A member's role and, for every group and occasion of the wedding, whether they were given access to it.</summary>
        public string GetUserGroupAccess(int vUserId, int vEventId)
        {
            return Run(() => SqlHelper.Success(new
            {
                RoleId = SqlHelper.Scalar("SELECT RoleId FROM EventUser WHERE WeddingInfoId = ? AND UserId = ? AND IsDeleted = 0", vEventId, vUserId),
                Groups = SqlHelper.Query("SELECT g.EventGroupId, g.GroupName, EXISTS (SELECT 1 FROM UserGroupAccess a WHERE a.WeddingInfoId = g.WeddingInfoId AND a.UserId = ? " +
                    "AND a.ItemType = 1 AND a.ItemId = g.EventGroupId) AS Access FROM EventGroup g WHERE g.WeddingInfoId = ? AND g.IsDeleted = 0 ORDER BY g.GroupName",
                    vUserId, vEventId),
                Occasions = SqlHelper.Query("SELECT e.OccId, e.EventName, EXISTS (SELECT 1 FROM UserGroupAccess a WHERE a.WeddingInfoId = e.WeddingInfoId AND a.UserId = ? " +
                    "AND a.ItemType = 2 AND a.ItemId = e.OccId) AS Access FROM EventMaster e WHERE e.WeddingInfoId = ? AND e.IsDeleted = 0 ORDER BY e.Priority, e.OccId",
                    vUserId, vEventId)
            }));
        }

        /// <summary>Gives a member access to exactly the groups and occasions listed, and the role (0: unchanged); answers their access.</summary>
        public string StoreUserGroupAccess(int vUserId, int vEventId, string vGroupAcess, int vLUserId, string vOccList, int vRoleId)
        {
            return Run(() =>
            {
                // All grants of the member, groups and occasions alike, are replaced. Only live
                // groups and occasions of this wedding are granted. The positional INSERT writes
                // wedding, user, item type (1 group, 2 occasion), item and granter in the table's
                // column order.
                SqlHelper.Execute("DELETE FROM UserGroupAccess WHERE WeddingInfoId = ? AND UserId = ?; INSERT INTO UserGroupAccess SELECT WeddingInfoId, ?, 1, " +
                    "EventGroupId, ? FROM EventGroup WHERE WeddingInfoId = ? AND IsDeleted = 0 AND EventGroupId IN (" + IdList.Join(vGroupAcess) + ")",
                    vEventId, vUserId, vUserId, vLUserId, vEventId);
                // The role changes only when vRoleId is above 0.
                SqlHelper.Execute("INSERT INTO UserGroupAccess SELECT WeddingInfoId, ?, 2, OccId, ? FROM EventMaster WHERE WeddingInfoId = ? AND IsDeleted = 0 " +
                    "AND OccId IN (" + IdList.Join(vOccList) + "); UPDATE EventUser SET RoleId = ? WHERE WeddingInfoId = ? AND UserId = ? AND ? > 0",
                    vUserId, vLUserId, vEventId, vRoleId, vEventId, vUserId, vRoleId);
                return GetUserGroupAccess(vUserId, vEventId);
            });
        }
    }
}
