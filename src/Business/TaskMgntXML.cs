using System;
using Common;

namespace TaskMaster
{
    /// <summary>A wedding's tasks, their lists and calendar.</summary>
    public class TaskMgntXML
    {
        public bool ErrorFlag;
        public string ErrorLog;

        private string Error(Exception ex)
        {
            ErrorFlag = true;
            ErrorLog = ex.Message;
            return string.Empty;
        }

        public string GetCategoryMaster()
        {
            try
            {
                return SqlHelper.Json("SELECT * FROM TaskCategoryMaster ORDER BY TaskCatId");
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }
    }
}
