using System;
using Common;

namespace AccountUsers
{
    /// <summary>The country lists of sign-up.</summary>
    public class UserAccountJson
    {
        public bool ErrorFlag;
        public string ErrorLog;

        public string GetCountryListJson()
        {
            try
            {
                return SqlHelper.Json("SELECT * FROM CountryMaster ORDER BY CountryName");
            }
            catch (Exception ex)
            {
                ErrorFlag = true;
                ErrorLog = ex.Message;
                return string.Empty;
            }
        }

        public string GetCountryLikeJson(string vCountry)
        {
            try
            {
                return SqlHelper.Json("SELECT * FROM CountryMaster WHERE CountryName LIKE ? ORDER BY CountryName", vCountry + "%");
            }
            catch (Exception ex)
            {
                ErrorFlag = true;
                ErrorLog = ex.Message;
                return string.Empty;
            }
        }
    }
}
