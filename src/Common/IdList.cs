using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Common
{
    /// <summary>Id lists as the app sends them: "1,2", "[1,2]" or [{"key":1},…].</summary>
    public static class IdList
    {
        public static int[] Parse(string list, string key)
        {
            string s = (list ?? "").Trim();
            if (s.StartsWith("["))
                return JArray.Parse(s).Select(t => Convert.ToInt32((string)(t is JObject ? t[key] : t))).ToArray();
            return s.Split(',').Where(x => x.Trim() != "").Select(x => Convert.ToInt32(x.Trim())).ToArray();
        }

        /// <summary>The positive ids in a list sent as plain text or a JSON array, comma-joined for an SQL "IN (…)".</summary>
        public static string Join(string list)
        {
            return string.Join(",", Regex.Matches(list ?? "", @"\d+").Cast<Match>().Select(m => long.Parse(m.Value)).Where(id => id > 0));
        }

        /// <summary>The ids for an SQL "IN (…)"; "0" for none.</summary>
        public static string In(IEnumerable<int> ids)
        {
            return ids.Any() ? string.Join(",", ids) : "0";
        }
    }
}
