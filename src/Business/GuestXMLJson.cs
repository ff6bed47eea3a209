using System;
using Common;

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
    }
}
