/*
 * Lists CountryMaster rows as JSON, sorted by CountryName: either all of them, or only those whose
 * name begins with the given text.
 */
using System;
using Common;

namespace AccountUsers
{
    /// <summary>The country lists of sign-up.</summary>
    public class UserAccountJson : BusinessBase
    {
        public string GetCountryListJson()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM CountryMaster ORDER BY CountryName"));
        }

        public string GetCountryLikeJson(string vCountry)
        {
            // The added % makes this a prefix match, so "Ind" finds only names that start with
            // Ind.
            return Run(() => SqlHelper.Json("SELECT * FROM CountryMaster WHERE CountryName LIKE ? ORDER BY CountryName", vCountry + "%"));
        }
    }
}
