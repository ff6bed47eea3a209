using System;
using System.IO;
using Common;

namespace Event
{
    /// <summary>Occasions of a wedding and the lists around them.</summary>
    public class EventMgntXMLJson : BusinessBase
    {
        /// <summary>The event types a user picks from at sign-up.</summary>
        public string GetEventListForSignUpJson()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM EventTypeMaster ORDER BY EventTypeId"));
        }

        /// <summary>Keeps one part of the wedding's image; the whole image becomes the wedding's picture.</summary>
        public string StoreWeddingImage(int vWeddingInfoId, string vImageName, string IdString, string ImagePart, string vBaseImage, string vImgPath)
        {
            return Run(() =>
            {
                if (!clsComman.JoinImagePart(vImgPath, vImageName, IdString, ImagePart, vBaseImage))
                    return SqlHelper.Success("Part " + ImagePart + " received");
                SqlHelper.Execute("UPDATE WeddingInfo SET ImageName = ? WHERE WeddingInfoId = ?", Path.GetFileName(vImageName), vWeddingInfoId);
                return SqlHelper.Success(Path.GetFileName(vImageName));
            });
        }

        /// <summary>Keeps one part of a guest's image; the whole image becomes the guest's picture.</summary>
        public string StoreGuestImage(int vUserId, string vImageName, string IdString, string ImagePart, string vBaseImage, string vImgPath)
        {
            return Run(() =>
            {
                if (!clsComman.JoinImagePart(vImgPath, vImageName, IdString, ImagePart, vBaseImage))
                    return SqlHelper.Success("Part " + ImagePart + " received");
                SqlHelper.Execute("UPDATE UserMaster SET ImageName = ? WHERE UserId = ?", Path.GetFileName(vImageName), vUserId);
                return SqlHelper.Success(Path.GetFileName(vImageName));
            });
        }

        /// <summary>The members of a wedding invited to an occasion, with their attendance.</summary>
        public string GetOccWiseUser(int vOccId, int vWeddingInfoId)
        {
            return Run(() => SqlHelper.Json("SELECT u.UserId, u.FirstName, u.LastName, u.Email, u.MobileNo, u.ImageName, eu.RoleId, eu.GuestTypeId, " +
                "eu.EventGroupId, og.GuestStatus, og.InvitationStatus, og.MenuId, og.DrinkId, og.CompCount FROM OccGuest og " +
                "JOIN UserMaster u ON u.UserId = og.UserId JOIN EventUser eu ON eu.UserId = og.UserId AND eu.WeddingInfoId = og.WeddingInfoId " +
                "WHERE og.OccId = ? AND og.WeddingInfoId = ? AND eu.IsDeleted = 0 ORDER BY u.FirstName, u.LastName", vOccId, vWeddingInfoId));
        }
    }
}
