using System;
using Common;

namespace ACLs
{
    /// <summary>What a role may do: its modules and their functions.</summary>
    public class ACL : BusinessBase
    {
        /// <summary>The modules open to the user's role in the wedding (the role handed in where the user has none there).</summary>
        public string GetModuleListJson(int vRoleId, int vUserId, int vWeddingInfoId)
        {
            return Run(() => SqlHelper.Json("SELECT DISTINCT m.ModuleId, m.ModuleName FROM ModuleMaster m " +
                "JOIN FunctionMaster f ON f.ModuleId = m.ModuleId JOIN RoleFunction rf ON rf.FunctionId = f.FunctionId " +
                "WHERE rf.RoleId = COALESCE((SELECT RoleId FROM EventUser WHERE UserId = ? AND WeddingInfoId = ? AND IsDeleted = 0), ?) " +
                "ORDER BY m.Priority", vUserId, vWeddingInfoId, vRoleId));
        }

        /// <summary>The functions of a module, each with Allowed 1 or 0 for the role.</summary>
        public string GetAclFunctionJson(int vRoleId, int vModuleId)
        {
            return Run(() => SqlHelper.Json("SELECT f.FunctionId, f.FunctionName, " +
                "EXISTS (SELECT 1 FROM RoleFunction rf WHERE rf.RoleId = ? AND rf.FunctionId = f.FunctionId) AS Allowed " +
                "FROM FunctionMaster f WHERE f.ModuleId = ? ORDER BY f.FunctionId", vRoleId, vModuleId));
        }
    }
}
