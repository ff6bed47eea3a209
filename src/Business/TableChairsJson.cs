using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common;
using Newtonsoft.Json.Linq;

namespace TableChairsMaster
{
    /// <summary>The tables of an occasion, their chairs and the guests seated on them.</summary>
    public class TableChairsJson : BusinessBase
    {
        /// <summary>
        /// Every caller appends "AND …" to this, so it must keep ending inside the WHERE with a
        /// trailing space. Deleted tables are never listed. Seated counts only chairs whose UserId
        /// is above 0.
        /// </summary>
        const string Tables = "SELECT t.OccTableId, t.OccId, t.TableName, t.TableTypeId, tt.TableTypeName, t.NoOfChair, t.EventGroupId, g.GroupName, t.HeadFlag, " +
            "(SELECT COUNT(*) FROM OccChair c WHERE c.OccTableId = t.OccTableId AND c.UserId > 0) AS Seated FROM OccTable t " +
            "LEFT JOIN TableTypeMaster tt ON tt.TableTypeId = t.TableTypeId LEFT JOIN EventGroup g ON g.EventGroupId = t.EventGroupId WHERE t.IsDeleted = 0 ";
        /// <summary>
        /// The two placeholders take the viewing user first and the table second. IsMe also needs
        /// UserId &gt; 0, so passing user 0 marks no chair as IsMe.
        /// </summary>
        const string Chairs = "SELECT c.ChairId, c.ChairNo, c.OccTableId, c.UserId, u.FirstName, u.LastName, u.ImageName, eu.GuestTypeId, eu.EventGroupId, " +
            "c.UserId = ? AND c.UserId > 0 AS IsMe FROM OccChair c JOIN OccTable t ON t.OccTableId = c.OccTableId LEFT JOIN UserMaster u ON u.UserId = c.UserId " +
            "LEFT JOIN EventUser eu ON eu.UserId = c.UserId AND eu.WeddingInfoId = t.WeddingInfoId WHERE c.OccTableId = ? ORDER BY c.ChairNo";
        /// <summary>The guests invited to an occasion who have not declined, with the occasion's OccId as its one argument.</summary>
        internal const string ToSeat = "FROM OccGuest og JOIN EventUser eu ON eu.UserId = og.UserId AND eu.WeddingInfoId = og.WeddingInfoId AND eu.IsDeleted = 0 " +
            "JOIN UserMaster u ON u.UserId = og.UserId WHERE og.OccId = ? AND og.GuestStatus <> 2 ";
        /// <summary>
        /// This refers to the alias og, so it only works inside a query built on ToSeat. A chair on
        /// a deleted table does not count as a seat.
        /// </summary>
        const string Seated = "EXISTS (SELECT 1 FROM OccChair c JOIN OccTable t ON t.OccTableId = c.OccTableId " +
            "WHERE t.OccId = og.OccId AND t.IsDeleted = 0 AND c.UserId = og.UserId)";

        public string GetOccTableList(int vOccId, int vEventId)
        {
            // HeadFlag DESC puts head tables first, then the others in creation order.
            return Run(() => SqlHelper.Json(Tables + "AND t.OccId = ? ORDER BY t.HeadFlag DESC, t.OccTableId", vOccId));
        }

        /// <summary>The group's tables at the occasion; vFlag 1 lists its head tables, 0 the others.</summary>
        public string GetTableListByGroup(int vOccId, int vEventId, int grpid, int vUserId, int vFlag)
        {
            // The arguments follow the placeholders: occasion, group, then head flag.
            return Run(() => SqlHelper.Json(Tables + "AND t.OccId = ? AND t.EventGroupId = ? AND t.HeadFlag = ? ORDER BY t.OccTableId", vOccId, grpid, vFlag));
        }

        /// <summary>A table with its chairs and who sits on each.</summary>
        public string GetTableDetailsById(int vTableId, int vOccId, int vEventId, int vUserId)
        {
            return Run(() => Details(vTableId, vUserId, false));
        }

        /// <summary>A table with its chairs and the guests of the table's group still waiting for a seat.</summary>
        public string GetGroupTableDetailsById(int vTableId, int vOccId, int vEventId)
        {
            return Run(() => Details(vTableId, 0, true));
        }

        /// <summary>For a guest: the table (vTableId, or else the one the guest sits at in the occasion) with its chairs, the guest's marked IsMe.</summary>
        public string GetTableDetailsUser(int vTableId, int vOccId, int vEventId, int vUserId)
        {
            // A guest with no chair in the occasion makes Scalar give null, and Convert.ToInt32
            // turns that into 0, so Details looks up table 0.
            return Run(() => Details(vTableId > 0 ? vTableId : Convert.ToInt32(SqlHelper.Scalar("SELECT c.OccTableId FROM OccChair c JOIN OccTable t " +
                "ON t.OccTableId = c.OccTableId WHERE t.OccId = ? AND t.IsDeleted = 0 AND c.UserId = ?", vOccId, vUserId)), vUserId, false));
        }

        private string Details(int tableId, int userId, bool unseated)
        {
            DataTable table = SqlHelper.Query(Tables + "AND t.OccTableId = ?", tableId);
            // An unknown or deleted table fails here, before any chairs are read.
            if (table.Rows.Count == 0)
                return SqlHelper.Fail("No such table");
            DataRow t = table.Rows[0];
            // Chairs takes the user before the table. A table whose EventGroupId is 0 gets the
            // favourite guests as Unseated, because Unseated reads group 0 that way.
            return SqlHelper.Success(new
            {
                Table = table,
                Chairs = SqlHelper.Query(Chairs, userId, tableId),
                Unseated = unseated ? Unseated(Convert.ToInt32(t["OccId"]), Convert.ToInt32(t["EventGroupId"])) : null
            });
        }

        /// <summary>The table's chairs: how many, taken and free.</summary>
        public string GetTableCountDataById(int vTableId, int vOccId, int vEventId)
        {
            // The outer query is needed so the Seated alias can be used. For example, NoOfChair 10
            // with 7 seated gives FreeChairs 3.
            return Run(() => SqlHelper.Json("SELECT *, NoOfChair - Seated AS FreeChairs FROM (" + Tables + "AND t.OccTableId = ?)", vTableId));
        }

        /// <summary>The wedding's groups with, for the occasion, their guests, seated guests and tables; vFlag 1 leaves out groups with no guest there.</summary>
        public string GetEventOccGroupList(int userId, int vOccId, int vEventId, int vFlag)
        {
            // The placeholders run: ToSeat's occasion twice, the TableCount occasion, the wedding,
            // then vFlag. The outer SELECT lets the GuestCount alias be filtered. SeatedCount
            // never exceeds GuestCount, since it is GuestCount narrowed by Seated.
            return Run(() => SqlHelper.Json("SELECT * FROM (SELECT g.EventGroupId, g.GroupName, (SELECT COUNT(*) " + ToSeat +
                "AND eu.EventGroupId = g.EventGroupId) AS GuestCount, (SELECT COUNT(*) " + ToSeat + "AND eu.EventGroupId = g.EventGroupId AND " + Seated +
                ") AS SeatedCount, (SELECT COUNT(*) FROM OccTable t WHERE t.OccId = ? AND t.IsDeleted = 0 AND t.EventGroupId = g.EventGroupId) AS TableCount " +
                "FROM EventGroup g WHERE g.WeddingInfoId = ? AND g.IsDeleted = 0) WHERE ? = 0 OR GuestCount > 0 ORDER BY GroupName",
                vOccId, vOccId, vOccId, vEventId, vFlag));
        }

        /// <summary>The group's guests at the occasion who have no chair yet.</summary>
        public string GetUnSeatedUserList(int vOccId, int vEventId, int vGroupId, int vUserId)
        {
            return Run(() => SqlHelper.Success(Unseated(vOccId, vGroupId)));
        }

        /// <summary>The favourite guests (FavFlag 1) at the occasion who have no chair yet.</summary>
        public string GetUnSeatedUserListForFavorite(int vOccId, int vEventId, int vGroupId, int vUserId)
        {
            // Group 0 makes Unseated select FavFlag = 1 instead of a group.
            return Run(() => SqlHelper.Success(Unseated(vOccId, 0)));
        }

        /// <summary>Guests of the group (0: the favourite guests) at the occasion without a chair, each companion after its guest.</summary>
        internal static DataTable Unseated(int occId, int groupId)
        {
            // The column name comes from one of two fixed strings, and group 0 binds 1 against
            // FavFlag. The sort key groups a guest with its companions. For example, guest 7
            // (ParentId 0) and companion 12 (ParentId 7) both sort under 7, and 7 comes first
            // because 0 sorts before 7.
            return SqlHelper.Query("SELECT u.UserId, u.FirstName, u.LastName, u.ImageName, eu.GuestTypeId, eu.ParentId, eu.EventGroupId, og.GuestStatus " +
                ToSeat + "AND NOT " + Seated + " AND eu." + (groupId == 0 ? "FavFlag" : "EventGroupId") + " = ? " +
                "ORDER BY COALESCE(NULLIF(eu.ParentId, 0), eu.UserId), eu.ParentId, u.UserId", occId, groupId == 0 ? 1 : groupId);
        }

        /// <summary>
        /// Gives the group the occasion's tables in TableIds and vNoOfTable new tables of the type (with the type's chairs);
        /// vHeadFlag 1 makes them head tables. Answers the new tables' ids.
        /// </summary>
        public string StoreOccAndGroupWiseTable(int vOccId, int vTableType, int vNoOfTable, int vCreatedBy, int vEventId, int GroupId, string TableIds, int vHeadFlag)
        {
            return Run(() =>
            {
                // Limiting the update to OccId leaves listed ids that belong to other occasions
                // untouched.
                SqlHelper.Execute("UPDATE OccTable SET EventGroupId = ?, HeadFlag = ? WHERE OccId = ? AND OccTableId IN (" +
                    IdList.In(IdList.Parse(TableIds, "OccTableId")) + ")", GroupId, vHeadFlag, vOccId);
                // Passing 0 chairs makes AddTables use the type's MaxChairs.
                return SqlHelper.Success(AddTables(vOccId, vTableType, vNoOfTable, 0, GroupId, vHeadFlag, vCreatedBy));
            });
        }

        /// <summary>
        /// Sets the group's tables at the occasion: those in tablearray (and occtableid) are the group's, its others go back to no group,
        /// those in vDelTable are deleted with their chairs, and vNoOfTable new tables of the type are added.
        /// </summary>
        public string UpdateOccAndGroupWiseTable(int vOccId, int vTableType, int vNoOfTable, int vCreatedBy, int vEventId, int GroupId,
            string tablearray, int occtableid, int userid, string vDelTable)
        {
            return Run(() =>
            {
                // occtableid is kept as the group's even when tablearray leaves it out.
                string keep = IdList.In(IdList.Parse(tablearray, "OccTableId").Concat(new[] { occtableid }));
                // Order matters here. The group's tables outside the list drop to group 0 first,
                // then the listed ones join the group. The arguments follow the two statements:
                // occasion and group, then group and occasion.
                SqlHelper.Execute("UPDATE OccTable SET EventGroupId = 0 WHERE OccId = ? AND EventGroupId = ? AND OccTableId NOT IN (" + keep + "); " +
                    "UPDATE OccTable SET EventGroupId = ? WHERE OccId = ? AND OccTableId IN (" + keep + ")", vOccId, GroupId, GroupId, vOccId);
                // Deleting runs after regrouping, so a table that is both kept and deleted still
                // ends up deleted.
                DeleteTables("OccId = ? AND OccTableId IN (" + IdList.In(IdList.Parse(vDelTable, "OccTableId")) + ")", vOccId);
                return SqlHelper.Success(AddTables(vOccId, vTableType, vNoOfTable, 0, GroupId, 0, userid));
            });
        }

        /// <summary>Adds tables with their chairs (chairs 0: as many as the type holds) to the occasion; answers their ids.</summary>
        internal static List<int> AddTables(int occId, int typeId, int count, int chairs, int groupId, int headFlag, int createdBy)
        {
            // An unknown type yields null, which becomes 0, so its tables get no chairs.
            if (chairs <= 0)
                chairs = Convert.ToInt32(SqlHelper.Scalar("SELECT MaxChairs FROM TableTypeMaster WHERE TableTypeId = ?", typeId) ?? 0);
            // The count includes deleted tables, so numbering continues. For example, with 4
            // existing rows, adding 2 names them "Table 5" and "Table 6". Head tables are all
            // named "Head table".
            int n = Convert.ToInt32(SqlHelper.Scalar("SELECT COUNT(*) FROM OccTable WHERE OccId = ?", occId));
            List<int> ids = new List<int>();
            for (int i = 1; i <= count; i++)
            {
                // WeddingInfoId is copied from the occasion's EventMaster row.
                int id = SqlHelper.Insert("INSERT INTO OccTable (OccId, WeddingInfoId, TableTypeId, TableName, NoOfChair, EventGroupId, HeadFlag, CreatedBy) " +
                    "SELECT OccId, WeddingInfoId, ?, ?, ?, ?, ?, ? FROM EventMaster WHERE OccId = ?",
                    typeId, headFlag == 1 ? "Head table" : "Table " + (n + i), chairs, groupId, headFlag, createdBy, occId);
                SetChairs(id, chairs);
                ids.Add(id);
            }
            return ids;
        }

        /// <summary>Gives the table chairs numbered 1..count, removing higher ones (their guests lose the seat).</summary>
        internal static void SetChairs(int tableId, int count)
        {
            // Chairs above count are deleted first, freeing their guests. Then numbers 1..count
            // that are missing are added, and existing chairs keep their guests. For example,
            // chairs 1..8 set to 6 drop 7 and 8, while set to 10 they gain 9 and 10. A count of 0
            // removes every numbered chair. The arguments are table, count, count, table, count,
            // table.
            SqlHelper.Execute("DELETE FROM OccChair WHERE OccTableId = ? AND ChairNo > ?; WITH RECURSIVE n(x) AS (SELECT 1 UNION ALL SELECT x + 1 FROM n WHERE x < ?) " +
                "INSERT INTO OccChair (OccTableId, ChairNo) SELECT ?, x FROM n WHERE x <= ? AND x NOT IN (SELECT ChairNo FROM OccChair WHERE OccTableId = ?)",
                tableId, count, count, tableId, count, tableId);
        }

        private static int DeleteTables(string where, params object[] args)
        {
            // The IsDeleted = 0 guard keeps an already deleted table from being counted again.
            int n = SqlHelper.Execute("UPDATE OccTable SET IsDeleted = 1 WHERE IsDeleted = 0 AND " + where, args);
            // This clears the chairs of every deleted table, not only these, so their guests show
            // as unseated again.
            SqlHelper.Execute("DELETE FROM OccChair WHERE OccTableId IN (SELECT OccTableId FROM OccTable WHERE IsDeleted = 1)");
            return n;
        }

        /// <summary>Changes a table's type, name and number of chairs; guests on chairs taken away lose their seat.</summary>
        public string UpdateTableNew(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy, string tablename)
        {
            return Run(() =>
            {
                // An empty name keeps the old one, because NULLIF turns '' into NULL and COALESCE
                // falls back to TableName.
                int n = SqlHelper.Execute("UPDATE OccTable SET TableTypeId = ?, NoOfChair = ?, TableName = COALESCE(NULLIF(?, ''), TableName) " +
                    "WHERE OccTableId = ? AND IsDeleted = 0", vTableTypeId, vNoOfChair, tablename, vTableId);
                // Chairs change only when a live table was updated.
                if (n > 0)
                    SetChairs(vTableId, vNoOfChair);
                return SqlHelper.Success(n);
            });
        }

        /// <summary>Deletes the occasion's head table and its chairs.</summary>
        public string DeleteOccHeadTable(int vOccId, int vEventId, int vTableId, int vUserId)
        {
            // The HeadFlag = 1 condition means an ordinary table is never deleted here; the answer
            // is then 0.
            return Run(() => SqlHelper.Success(DeleteTables("OccTableId = ? AND OccId = ? AND HeadFlag = 1", vTableId, vOccId)));
        }

        /// <summary>
        /// Seats guests: vChairsIds is [{"ChairId":…,"UserId":…}]. A chair holds one guest, so a chair another guest holds is refused;
        /// a guest keeps one chair in the occasion, so any other chair of theirs there is freed.
        /// </summary>
        public string UpdateChairsDetails(string vChairsIds, int vCreatedBy, int vOccId, int vEventId)
        {
            return Run(() =>
            {
                var seats = JArray.Parse(vChairsIds).Select(s => new { Chair = (int)s["ChairId"], Guest = (int)(s["UserId"] ?? s["GuestId"]) }).ToList();
                // Every chair is checked before any guest is seated, so a refusal changes nothing.
                foreach (var s in seats)
                {
                    // A chair that is missing or free reads as 0. A chair the same guest already
                    // holds passes.
                    int holder = Convert.ToInt32(SqlHelper.Scalar("SELECT UserId FROM OccChair WHERE ChairId = ?", s.Chair) ?? 0);
                    if (holder != 0 && holder != s.Guest)
                        return SqlHelper.Fail("Chair " + s.Chair + " already has a guest");
                }
                // Seat frees a guest's earlier chair, so when a guest appears twice only their
                // last entry keeps a chair.
                foreach (var s in seats)
                    Seat(vOccId, s.Chair, s.Guest);
                return SqlHelper.Success(seats.Count);
            });
        }

        internal static void Seat(int occId, int chairId, int userId)
        {
            // The guest's old chairs are freed before the new one is taken. Reversed, the first
            // statement would empty the chair just given. This does not check who holds the chair;
            // callers do.
            SqlHelper.Execute("UPDATE OccChair SET UserId = 0 WHERE UserId = ? AND OccTableId IN (SELECT OccTableId FROM OccTable WHERE OccId = ?); " +
                "UPDATE OccChair SET UserId = ? WHERE ChairId = ?", userId, occId, userId, chairId);
        }

        /// <summary>Frees the chair of the guest (vUserId) at the table.</summary>
        public string DeleteChairUser(int vChairId, int vTableId, int vUserId, int vUpdatedBy)
        {
            // The UserId condition frees the chair only if that guest holds it; the answer is 0 or
            // 1.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE OccChair SET UserId = 0 WHERE ChairId = ? AND OccTableId = ? AND UserId = ?",
                vChairId, vTableId, vUserId)));
        }

        /// <summary>Frees the chairs listed in vJsonList ([{"ChairId":…}] or ids).</summary>
        public string DeleteChairUserAll(string vJsonList, int vUpdatedBy)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE OccChair SET UserId = 0 WHERE ChairId IN (" +
                IdList.In(IdList.Parse(vJsonList, "ChairId")) + ")")));
        }

        /// <summary>Moves the guest (vUserId) from their chair in the occasion to chair vNewChairNo of the table; a guest already there takes the old chair.</summary>
        public string ShiftTableChairDetails(int vUserId, int vOldChairNo, int vNewChairNo, int vTableId, int vCreatedBy, int vOccId, int vEventId)
        {
            return Run(() =>
            {
                // The target chair is found by its number at the table. The guest's current chair
                // is searched across the occasion's live tables.
                DataTable to = SqlHelper.Query("SELECT ChairId, UserId FROM OccChair WHERE OccTableId = ? AND ChairNo = ?", vTableId, vNewChairNo);
                object from = SqlHelper.Scalar("SELECT c.ChairId FROM OccChair c JOIN OccTable t ON t.OccTableId = c.OccTableId " +
                    "WHERE t.OccId = ? AND t.IsDeleted = 0 AND c.UserId = ?", vOccId, vUserId);
                if (to.Rows.Count == 0)
                    return SqlHelper.Fail("No such chair");
                int other = Convert.ToInt32(to.Rows[0]["UserId"]);
                // A guest with no chair may only take a free chair, since there is nowhere to move
                // its holder.
                if (from == null && other != 0)
                    return SqlHelper.Fail("The chair already has a guest");
                // This swaps the two guests, old chair first. If the guest already sits on the
                // target chair, the first write puts them there and the second keeps them. An
                // unseated guest's first write aims at ChairId 0.
                SqlHelper.Execute("UPDATE OccChair SET UserId = ? WHERE ChairId = ?; UPDATE OccChair SET UserId = ? WHERE ChairId = ?",
                    other, from ?? 0, vUserId, to.Rows[0]["ChairId"]);
                return SqlHelper.Success(1);
            });
        }

        /// <summary>Pushes to each guest seated at the occasion (of the groups in vGroupIds, or all) their table and chair; answers how many were sent.</summary>
        public string SendTableNotification(string vGroupIds, int vOccId, int vEventId, int vUserId, string vPath)
        {
            return Run(() =>
            {
                // An empty list sends to every seated guest of the occasion.
                int[] groups = IdList.Parse(vGroupIds, "EventGroupId");
                int sent = 0;
                // Only live tables, taken chairs and non-empty tokens are included. With a group
                // filter, a guest without an EventUser row drops out.
                foreach (DataRow r in SqlHelper.Query("SELECT u.UserToken, t.TableName, c.ChairNo, e.EventName FROM OccChair c " +
                    "JOIN OccTable t ON t.OccTableId = c.OccTableId JOIN EventMaster e ON e.OccId = t.OccId JOIN UserMaster u ON u.UserId = c.UserId " +
                    "LEFT JOIN EventUser eu ON eu.UserId = c.UserId AND eu.WeddingInfoId = t.WeddingInfoId WHERE t.OccId = ? AND t.IsDeleted = 0 " +
                    "AND c.UserId > 0 AND u.UserToken <> ''" + (groups.Length > 0 ? " AND eu.EventGroupId IN (" + IdList.In(groups) + ")" : ""), vOccId).Rows)
                {
                    clsComman.SendPush(vPath, (string)r["UserToken"], "Your seat at " + r["EventName"],
                        "You are seated at " + r["TableName"] + ", chair " + r["ChairNo"] + ".");
                    // This counts SendPush calls, one per row.
                    sent++;
                }
                return SqlHelper.Success(sent);
            });
        }
    }
}
