using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common;

namespace TableChairsMaster
{
    /// <summary>Seats a group's unseated guests at the occasion's tables by itself.</summary>
    public class AutoAllocateTable : BusinessBase
    {
        /// <summary>
        /// Seats the unseated guests of the group (0: the favourite guests) at the occasion on the free chairs of the group's tables,
        /// each companion beside its guest, adding tables of type TblType with NoOfChair chairs while guests are left over.
        /// Only hosts (roles 1 and 2) may do it. Answers how many guests were seated.
        /// </summary>
        public string AutoAssignTable(int vOccId, int vEventId, int vGroupId, int vUserId, int NoOfChair, int TblType, int vRoleId)
        {
            return Run(() =>
            {
                if (vRoleId != 1 && vRoleId != 2)
                    return SqlHelper.Fail("Only the hosts can seat guests");
                Queue<int> chairs = new Queue<int>(Free(vOccId, "t.EventGroupId = ?", vGroupId));
                int seated = 0;
                foreach (DataRow guest in TableChairsJson.Unseated(vOccId, vGroupId).Rows)
                {
                    if (chairs.Count == 0)
                        foreach (int table in TableChairsJson.AddTables(vOccId, TblType, 1, NoOfChair, vGroupId, 0, vUserId))
                            chairs = new Queue<int>(Free(vOccId, "t.OccTableId = ?", table));
                    if (chairs.Count == 0)
                        break;
                    TableChairsJson.Seat(vOccId, chairs.Dequeue(), Convert.ToInt32(guest["UserId"]));
                    seated++;
                }
                return SqlHelper.Success(seated);
            });
        }

        private static IEnumerable<int> Free(int occId, string where, int id)
        {
            return SqlHelper.Query("SELECT c.ChairId FROM OccChair c JOIN OccTable t ON t.OccTableId = c.OccTableId WHERE t.OccId = ? AND t.IsDeleted = 0 " +
                "AND c.UserId = 0 AND " + where + " ORDER BY t.HeadFlag DESC, t.OccTableId, c.ChairNo", occId, id).Rows.Cast<DataRow>()
                .Select(r => Convert.ToInt32(r["ChairId"]));
        }
    }
}
