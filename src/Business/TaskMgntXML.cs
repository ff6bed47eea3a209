using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using Common;

namespace TaskMaster
{
    /// <summary>A wedding's tasks, their lists and calendar.</summary>
    public class TaskMgntXML : BusinessBase
    {
        /// <summary>
        /// COUNT(*) OVER () is worked out before LIMIT, so TotalCount is the full match count. For
        /// example, 23 matches at limit 10, page 3 gives 3 rows, each with 23. The first
        /// placeholder is the wedding.
        /// </summary>
        private const string TaskSelect = "SELECT t.*, c.CategoryName, u.FirstName AS AssignToFirstName, u.LastName AS AssignToLastName, " +
            "COUNT(*) OVER () AS TotalCount FROM TaskMgnt t LEFT JOIN TaskCategoryMaster c ON c.TaskCatId = t.TaskCatId " +
            "LEFT JOIN UserMaster u ON u.UserId = t.AssignToId WHERE t.WeddingInfoId = ?";
        /// <summary>
        /// Months and Days compare the leading "yyyy-MM" or "yyyy-MM-dd" text of TaskDate,
        /// inclusive at both ends. Seen takes the user twice: user 0 sees every task, and otherwise
        /// the assignee or a wedding member with RoleId below 3 does.
        /// </summary>
        private const string Dated = " AND t.TaskDate IS NOT NULL", NoDate = " AND t.TaskDate IS NULL", Mine = " AND t.AssignToId = ?",
            Months = " AND substr(t.TaskDate, 1, 7) BETWEEN ? AND ?", Days = " AND substr(t.TaskDate, 1, 10) BETWEEN ? AND ?",
            Seen = " AND (? IN (0, t.AssignToId) OR ? IN (SELECT UserId FROM EventUser WHERE WeddingInfoId = t.WeddingInfoId AND RoleId < 3 AND IsDeleted = 0))";

        /// <summary>
        /// The wedding's tasks that match where (its arguments in args), of status 0 pending, 1 done (any other: all),
        /// holding the search text; a page of them when limit > 0. Dated tasks come first, by date.
        /// </summary>
        private static DataTable Tasks(int vAccountId, string where, object[] args, int vTStatus, string vSearch = null, int vLimit = 0, int vPageNo = 1)
        {
            // The arguments must follow the placeholders: wedding, the caller's, status, search,
            // limit, offset.
            List<object> all = new List<object> { vAccountId };
            all.AddRange(args);
            if (vTStatus == 0 || vTStatus == 1)
            {
                where += " AND t.IsDone = ?";
                all.Add(vTStatus);
            }
            if (!string.IsNullOrEmpty(vSearch))
            {
                where += " AND (t.TaskName || ' ' || IFNULL(t.Note, '')) LIKE ?";
                // The text is wrapped in %, so % or _ in it act as wildcards.
                all.Add("%" + vSearch + "%");
            }
            where += " ORDER BY t.TaskDate IS NULL, t.TaskDate, t.TaskId";
            // The ORDER BY sits before LIMIT. TaskDate IS NULL is 0 for dated tasks, so they come
            // first.
            if (vLimit > 0)
            {
                where += " LIMIT ? OFFSET ?";
                all.Add(vLimit);
                // For example, page 3 at limit 10 skips 20. A page below 1 counts as page 1.
                all.Add((Math.Max(vPageNo, 1) - 1) * vLimit);
            }
            return SqlHelper.Query(TaskSelect + where, all.ToArray());
        }

        /// <summary>
        /// This gathers its arguments into an array; Args() gives an empty one.
        /// </summary>
        private static object[] Args(params object[] args)
        {
            return args;
        }

        private static string Month(int vYear, int vMonth)
        {
            // The padding to four and two digits keeps text comparison in date order; month 3
            // becomes "03".
            return vYear.ToString("0000") + "-" + vMonth.ToString("00");
        }

        /// <summary>Dates before 1901 (what the app sends for none) are kept as NULL.</summary>
        private static object DateOrNull(DateTime vDate)
        {
            return vDate.Year <= 1900 ? null : (object)vDate;
        }

        /// <summary>A time of day as "HH:mm"; none when nothing (or midnight of a date before 1901) is sent.</summary>
        private static object Time(DateTime vTime)
        {
            // A sentinel date carrying a time other than midnight still gives that time, for
            // example "14:05".
            return vTime.Year <= 1900 && vTime.TimeOfDay == TimeSpan.Zero ? null : vTime.ToString("HH:mm");
        }

        /// <summary>Dated tasks grouped by month: [{"Month":"yyyy-MM","Tasks":[...]}].</summary>
        private static string ByMonth(DataTable tasks)
        {
            // Rows must be dated and sorted by date. Only the last group is compared, so unsorted
            // rows split a month, and an undated row's empty text would make Substring throw.
            List<Dictionary<string, object>> months = new List<Dictionary<string, object>>();
            foreach (DataRow row in tasks.Rows)
            {
                // Clone copies only the columns; ImportRow then adds the row.
                string month = row["TaskDate"].ToString().Substring(0, 7);
                if (months.Count == 0 || (string)months[months.Count - 1]["Month"] != month)
                    months.Add(new Dictionary<string, object> { { "Month", month }, { "Tasks", tasks.Clone() } });
                ((DataTable)months[months.Count - 1]["Tasks"]).ImportRow(row);
            }
            return SqlHelper.Success(months);
        }

        private static void Notify(string vPath, int vAssignToId, string vTitle, string vTaskName)
        {
            // Assignee 0 means no push.
            if (vAssignToId > 0)
                clsComman.SendPush(vPath, (string)SqlHelper.Scalar("SELECT UserToken FROM UserMaster WHERE UserId = ?", vAssignToId), vTitle, vTaskName);
        }

        public string GetCategoryMaster()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM TaskCategoryMaster ORDER BY TaskCatId"));
        }

        /// <summary>Stores the task and tells the member it is assigned to by push; answers the new TaskId.</summary>
        public string StoreTaskMgnt(string vTaskName, int vTaskPriority, DateTime vTaskDate, int vTaskCatId, string vNote, int vAssignToId, int vIsDone,
            int vUserId, int vAccountId, DateTime vRemindMe, DateTime vTaskTime, DateTime vRemindDate, string vPath)
        {
            return Run(() =>
            {
                int taskId = SqlHelper.Insert("INSERT INTO TaskMgnt (WeddingInfoId, TaskName, TaskPriority, TaskDate, TaskCatId, Note, AssignToId, IsDone, " +
                    "RemindMe, TaskTime, RemindDate, CreatedBy) VALUES (?,?,?,?,?,?,?,?,?,?,?,?)", vAccountId, vTaskName, vTaskPriority, DateOrNull(vTaskDate),
                    vTaskCatId, vNote, vAssignToId, vIsDone, DateOrNull(vRemindMe), Time(vTaskTime), DateOrNull(vRemindDate), vUserId);
                Notify(vPath, vAssignToId, "New task", vTaskName);
                return SqlHelper.Success(taskId);
            });
        }

        /// <summary>Changes the task and tells the member it is assigned to by push.</summary>
        public string UpdateTaskMgnt(int vTaskId, string vTaskName, int vTaskPriority, DateTime vTaskDate, int vTaskCatId, string vNote, int vAssignToId,
            int vIsDone, int vUpdatedBy, int vAccountId, DateTime vRemindMe, DateTime vTaskTime, DateTime vRemindDate, string vPath)
        {
            return Run(() =>
            {
                // Scoping by WeddingInfoId leaves other weddings' tasks untouched. Changed is 0
                // for them, so no push is sent.
                int changed = SqlHelper.Execute("UPDATE TaskMgnt SET TaskName = ?, TaskPriority = ?, TaskDate = ?, TaskCatId = ?, Note = ?, AssignToId = ?, " +
                    "IsDone = ?, UpdatedBy = ?, RemindMe = ?, TaskTime = ?, RemindDate = ? WHERE TaskId = ? AND WeddingInfoId = ?", vTaskName, vTaskPriority,
                    DateOrNull(vTaskDate), vTaskCatId, vNote, vAssignToId, vIsDone, vUpdatedBy, DateOrNull(vRemindMe), Time(vTaskTime), DateOrNull(vRemindDate), vTaskId, vAccountId);
                if (changed > 0)
                    Notify(vPath, vAssignToId, "Task updated", vTaskName);
                return SqlHelper.Success(changed);
            });
        }

        public string UpdateIsDoneStatus(int vTaskId, int vStatus, int vAccountId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE TaskMgnt SET IsDone = ? WHERE TaskId = ? AND WeddingInfoId = ?",
                vStatus, vTaskId, vAccountId)));
        }

        public string DeleteTaskMgnt(int vTaskId, int vAccountId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("DELETE FROM TaskMgnt WHERE TaskId = ? AND WeddingInfoId = ?", vTaskId, vAccountId)));
        }

        /// <summary>Deletes the wedding's tasks whose ids are listed in vTaskIds ("1,2,3", "1|2|3" or "[1,2,3]").</summary>
        public string DeleteBulkTaskMgnt(string vTaskIds, int vAccountId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("DELETE FROM TaskMgnt WHERE WeddingInfoId = ? AND TaskId IN (" + IdList.Join(vTaskIds) + ")",
                vAccountId)));
        }

        public string GetTaskdetailsByID(int vTaskId, int vAccountId)
        {
            // Status -1 applies no IsDone filter.
            return Run(() => SqlHelper.Success(Tasks(vAccountId, " AND t.TaskId = ?", Args(vTaskId), -1)));
        }

        /// <summary>Members of the wedding whose name holds the text, to assign a task to (AssignToId is their UserId).</summary>
        public string GetGuestLike(string vGuestName, int vAccountId)
        {
            // IFNULL stops a missing first or last name from making the whole name NULL, which
            // would drop the member.
            return Run(() => SqlHelper.Json("SELECT u.UserId, u.FirstName, u.LastName, u.Email, u.MobileNo, u.ImageName, eu.RoleId, eu.GuestTypeId " +
                "FROM EventUser eu JOIN UserMaster u ON u.UserId = eu.UserId WHERE eu.WeddingInfoId = ? AND eu.IsDeleted = 0 " +
                "AND (IFNULL(u.FirstName, '') || ' ' || IFNULL(u.LastName, '')) LIKE ? ORDER BY u.FirstName, u.LastName",
                vAccountId, "%" + vGuestName + "%"));
        }

        /// <summary>Tasks dated from vFromMonth/vFromYear to vToMonth/vToYear.</summary>
        public string GetTaskDetails(int vFromMonth, int vToMonth, int vFromYear, int vToYear, int vAccountId, int vTStatus, string vSearchStr, int vLimit, int vPageNo)
        {
            return Run(() => SqlHelper.Success(Tasks(vAccountId, Months, Args(Month(vFromYear, vFromMonth), Month(vToYear, vToMonth)),
                vTStatus, vSearchStr, vLimit, vPageNo)));
        }

        /// <summary>Tasks assigned to the user, dated in the month range.</summary>
        public string GetTaskDetailsUser(int vFromMonth, int vToMonth, int vFromYear, int vToYear, int vAccountId, int vTStatus, int vUserId)
        {
            // The month bounds come before the user, as the placeholders need.
            return Run(() => SqlHelper.Success(Tasks(vAccountId, Months + Mine, Args(Month(vFromYear, vFromMonth), Month(vToYear, vToMonth), vUserId), vTStatus)));
        }

        public string GetUserTask(int vUserId, int vAccountId, int vTStatus)
        {
            return Run(() => SqlHelper.Success(Tasks(vAccountId, Mine, Args(vUserId), vTStatus)));
        }

        /// <summary>Dated tasks the user may see (hosts and partners all, others those assigned to them), grouped by month.</summary>
        public string GetMonthlyTaskDetailsNew(int vAccountId, int vTStatus, string vTSearch, int vLimit, int vPageNo, int vUserId)
        {
            return Run(() => ByMonth(Tasks(vAccountId, Dated + Seen, Args(vUserId, vUserId), vTStatus, vTSearch, vLimit, vPageNo)));
        }

        /// <summary>Dated tasks assigned to the user, grouped by month.</summary>
        public string GetMonthlyTaskDetailsUserNew(int vAccountId, int vTStatus, string vTSearch, int vUserId, int vLimit, int vPageNo)
        {
            return Run(() => ByMonth(Tasks(vAccountId, Dated + Mine, Args(vUserId), vTStatus, vTSearch, vLimit, vPageNo)));
        }

        /// <summary>Tasks the user may see dated from vFromDate to vToDate.</summary>
        public string GetTaskDetailsRange(DateTime vFromDate, DateTime vToDate, int vAccountId, int vTStatus, string vSearchStr, int vLimit, int vPageNo, int vUserId)
        {
            // Whole days are compared, so a task on vToDate is included whatever its time.
            return Run(() => SqlHelper.Success(Tasks(vAccountId, Days + Seen, Args(vFromDate.ToString("yyyy-MM-dd"), vToDate.ToString("yyyy-MM-dd"), vUserId, vUserId),
                vTStatus, vSearchStr, vLimit, vPageNo)));
        }

        public string GetTaskWithoutDate(int vAccountId, int vTStatus)
        {
            return Run(() => SqlHelper.Success(Tasks(vAccountId, NoDate, Args(), vTStatus)));
        }

        /// <summary>The first five pending dated tasks the user may see, soonest first.</summary>
        public string GetTop5PenddingTask(int vAccountId, int vUserId)
        {
            return Run(() => SqlHelper.Success(Tasks(vAccountId, Dated + Seen, Args(vUserId, vUserId), 0, null, 5)));
        }

        /// <summary>The first five pending tasks without a date the user may see.</summary>
        public string GetTop5PenddingTaskNoDate(int vAccountId, int vUserId)
        {
            return Run(() => SqlHelper.Success(Tasks(vAccountId, NoDate + Seen, Args(vUserId, vUserId), 0, null, 5)));
        }

        /// <summary>The first five pending tasks the user may see, dated ones first.</summary>
        public string GetTop5PenddingTaskMix(int vAccountId, int vUserId)
        {
            // With no date condition, Tasks' ordering still puts dated tasks first.
            return Run(() => SqlHelper.Success(Tasks(vAccountId, Seen, Args(vUserId, vUserId), 0, null, 5)));
        }

        /// <summary>
        /// Tasks dated from vFromDate to vToDate (all dated ones when no dates are sent), and those without a date too
        /// when vTWDFlag is 1; a guest (vRoleId 3) sees only the tasks assigned to them.
        /// </summary>
        public string GetTaskFilterAllData(DateTime vFromDate, DateTime vToDate, int vTaskStatus, int vLimit, int vPageNo, int vUserId, int vEventId,
            int vRoleId, int vTWDFlag, string vSearchStr)
        {
            return Run(() =>
            {
                List<object> args = new List<object>();
                string where = vRoleId == 3 ? Mine : "";
                // The user is added first because Mine's placeholder comes first.
                if (vRoleId == 3)
                    args.Add(vUserId);
                where += " AND (" + (vFromDate.Year > 1900 ? "substr(t.TaskDate, 1, 10) BETWEEN ? AND ?" : "t.TaskDate IS NOT NULL") +
                    (vTWDFlag == 1 ? " OR t.TaskDate IS NULL)" : ")");
                // The bounds are added only when the range was written. A sentinel vFromDate
                // ignores vToDate too. The parentheses keep OR TaskDate IS NULL from escaping the
                // other conditions.
                if (vFromDate.Year > 1900)
                    args.AddRange(Args(vFromDate.ToString("yyyy-MM-dd"), vToDate.ToString("yyyy-MM-dd")));
                // vEventId is passed as the wedding id.
                return SqlHelper.Success(Tasks(vEventId, where, args.ToArray(), vTaskStatus, vSearchStr, vLimit, vPageNo));
            });
        }

        /// <summary>Writes the wedding's dated tasks to an iCalendar file, Calendar/Wedding{id}.ics; answers its URL.</summary>
        public string CreateCalender(int vAccountId)
        {
            return Run(() =>
            {
                // iCalendar lines end in CRLF.
                StringBuilder ics = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//WeddingMgnt//Tasks//EN\r\n");
                foreach (DataRow task in Tasks(vAccountId, Dated, Args(), -1).Rows)
                {
                    // "yyyy-MM-dd" becomes "yyyyMMdd".
                    string day = task["TaskDate"].ToString().Substring(0, 10).Replace("-", "");
                    // UID is fixed per task. A stored "HH:mm" time gives a timed start, so "14:05"
                    // becomes T140500. DBNull is not a string, so a task without a time becomes an
                    // all-day date.
                    ics.Append("BEGIN:VEVENT\r\nUID:task" + task["TaskId"] + "@wedding\r\nDTSTAMP:" + DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'") +
                        "\r\nDTSTART" + (task["TaskTime"] is string ? ":" + day + "T" + task["TaskTime"].ToString().Replace(":", "") + "00" : ";VALUE=DATE:" + day) +
                        "\r\nSUMMARY:" + Ics(task["TaskName"]) + "\r\nDESCRIPTION:" + Ics(task["Note"]) + "\r\nEND:VEVENT\r\n");
                }
                string folder = Path.Combine(HttpRuntime.AppDomainAppPath, "Calendar");
                Directory.CreateDirectory(folder);
                // Each call overwrites the wedding's one file.
                File.WriteAllText(Path.Combine(folder, "Wedding" + vAccountId + ".ics"), ics.Append("END:VCALENDAR\r\n").ToString());
                return SqlHelper.Success(new clsComman().GetURL() + "Calendar/Wedding" + vAccountId + ".ics");
            });
        }

        private static string Ics(object text)
        {
            // Backslashes are escaped first, or the ones added before ; and , would be doubled. CR
            // is dropped and LF becomes \n. An empty Note gives an empty DESCRIPTION.
            return text.ToString().Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r", "").Replace("\n", "\\n");
        }
    }
}
