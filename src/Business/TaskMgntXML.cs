using System;
using Common;

namespace TaskMaster
{
    /// <summary>A wedding's tasks, their lists and calendar.</summary>
    public class TaskMgntXML : BusinessBase
    {
        public string GetCategoryMaster()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM TaskCategoryMaster ORDER BY TaskCatId"));
        }
    }
}
