using Event;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Web.SessionState;
using Guest;
using Vendor;

namespace WeddingMgntWCF
{
    public class wcfGuest : IwcfGuest, IRequiresSessionState
    {

        Guest.GuestXMLJson ocGuest = new Guest.GuestXMLJson();
        Event.EventMgntXMLJson ocEvent = new Event.EventMgntXMLJson();
        Varification ocVerification = new Varification();
        ErrorHandler.ErrorHandlerClass objErr = new ErrorHandler.ErrorHandlerClass();
        public string Guests(GuestInfo objGuest)
        {
            try
            {

                string output = string.Empty;
                string appPath = Path.Combine(HttpRuntime.AppDomainAppPath, "GuestImage/");
                string FullDefImgPath = Path.Combine(HttpRuntime.AppDomainAppPath, "DefaultImage/");
                string eventimagePath = Path.Combine(HttpRuntime.AppDomainAppPath, "Eventimage/");
                string FullDefOccImgPath = Path.Combine(HttpRuntime.AppDomainAppPath, "DefaultOccImages/");
                string fullJsonPath = Path.Combine(HttpRuntime.AppDomainAppPath, "GoogleJson/");

                Dictionary<string, string> data = new Dictionary<string, string>();

                string multi = string.Empty;
                string decryptedString = ocVerification.DecryptCipherText(objGuest.encryptedJson);
                if (decryptedString == null)
                {
                    if (ocVerification.ErrorFlag)
                        throw new System.Exception("DecryptCipherText" + ocVerification.ErrorLog);
                    else
                        throw new System.Exception("Unknown Exception in GetEncryptedJson");
                }

                bool check = ocVerification.CheckAndValidateJson(decryptedString);
                if (!check)
                {
                    if (ocVerification.ErrorFlag)
                        throw new System.Exception("CheckAndValidateJson" + ocVerification.ErrorLog);
                    else
                        throw new System.Exception("Unknown Exception in CheckAndValidateJson");
                }
                switch (ocVerification.Function)
                {

                    case "MasterJson":
                        output = MasterJson(Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "StoreGuestData":
                        output = StoreGuestData(ocVerification.FirstName, ocVerification.LastName, ocVerification.Address, ocVerification.ContactNo, ocVerification.Email
                            , Convert.ToInt32(ocVerification.Gender), Convert.ToInt32(ocVerification.Menu), Convert.ToInt32(ocVerification.Group), Convert.ToInt32(ocVerification.RoleId)
                            , Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId), ocVerification.EventIds
                            , Convert.ToInt32(ocVerification.GuestTypeId), Convert.ToInt32(ocVerification.ParentId), Convert.ToDateTime(ocVerification.dob)
                            , Convert.ToInt32(ocVerification.CompCount), Convert.ToInt32(ocVerification.AdultStatus), ocVerification.DialingCode);
                        break;

                    case "GetGuestListJson":
                        output = GetGuestListJson(Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "GetGuestOccListJson":
                        output = GetGuestOccListJson(Convert.ToInt32(ocVerification.AccountId), ocVerification.SearchString);
                        break;

                    case "GetGuestDetailsByIdJson":
                        output = GetGuestDetailsByIdJson(Convert.ToInt32(ocVerification.GUserId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "GetEvGuestDetailsByIdJson":
                        output = GetEvGuestDetailsByIdJson(Convert.ToInt32(ocVerification.GUserId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "UpdateGuestDetails":
                        output = UpdateGuestDetails(Convert.ToInt32(ocVerification.GUserId), ocVerification.FirstName, ocVerification.LastName, ocVerification.Address, ocVerification.ContactNo, ocVerification.Email
                            , Convert.ToInt32(ocVerification.Gender), Convert.ToInt32(ocVerification.Group), Convert.ToInt32(ocVerification.InvitationStatus), Convert.ToInt32(ocVerification.GuestStatus)
                            , Convert.ToInt32(ocVerification.UserId), Convert.ToDateTime(ocVerification.dob), Convert.ToInt32(ocVerification.CompCount), ocVerification.EventIds
                            , Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.AdultStatus));
                        break;

                    case "UpdateEventGuest":
                        output = UpdateEventGuest(Convert.ToInt32(ocVerification.GUserId), ocVerification.AccountId, ocVerification.FirstName,
                            ocVerification.LastName, ocVerification.Address, Convert.ToInt32(ocVerification.Gender), Convert.ToInt32(ocVerification.AdultStatus)
                            , Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Group), Convert.ToInt32(ocVerification.InvitationStatus), Convert.ToInt32(ocVerification.GuestStatus)
                            , Convert.ToInt32(ocVerification.CompCount), ocVerification.EventIds,
                            ocVerification.DialingCode, ocVerification.Email);
                        break;

                    case "GetGuestCompanions":
                        output = GetGuestCompanions(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "GetTableLike":
                        output = GetTableLike(Convert.ToInt32(ocVerification.EventId), ocVerification.TableLike, ocVerification.AccountId);
                        break;

                    case "DeleteBulkGuest":
                        output = DeleteBulkGuest(ocVerification.GuestIds, ocVerification.AccountId,Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "StoreGuestOccMenuDrink":
                        output = StoreGuestOccMenuDrink(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.Menu));
                        break;

                    case "GetGuestOccMenuDrink":
                        output = GetGuestOccMenuDrink(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.OccId));
                        break;

                    case "StoreGuestOccDrink":
                        output = StoreGuestOccDrink(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.DrinkId));
                        break;

                    case "GetGuestOccDrink":
                        output = GetGuestOccDrink(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.OccId));
                        break;

                    case "StoreGuestImage":
                        output = StoreGuestImage(Convert.ToInt32(ocVerification.GuestId), ocVerification.ImageName, ocVerification.IdString, ocVerification.ImagePart, ocVerification.BaseImage, appPath);
                        break;

                    case "GetUserDetails":
                        output = GetUserDetails(Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId);
                        break;

                    case "UpdateGuestStatus":
                        output = UpdateGuestStatus(Convert.ToInt32(ocVerification.OccTableId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.GuestStatus));
                        break;

                    case "UpdateGuestStatusUserId":
                        output = UpdateGuestStatusUserId(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.GuestStatus), fullJsonPath);
                        break;

                    case "GetGuestOccassion":
                        output = GetGuestOccassion(Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId);
                        break;
                        
                    case "GetGuestOccDetails":
                        output = GetGuestOccDetails(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.OccId), ocVerification.AccountId);
                        break;

                    case "SendGuestInvitation":
                        output = SendGuestInvitation(ocVerification.GuestIds, ocVerification.EventIds, Convert.ToInt32(ocVerification.UserId),ocVerification.AccountId);
                        break;

                    case "GetGuestOccassionDetails":
                        output = GetGuestOccassionDetails(Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId);
                        break;
                        
                    case "GetGuestCompanionsOccWise":
                        output = GetGuestCompanionsOccWise(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.OccId));
                        break;

                    case "GetAllUser":
                        output = GetAllUser(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.EventId));
                        break;

                    case "GetAllUserCount":
                        output = GetAllUserCount(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "GetGuestOccListJsonWithFilter":
                        output = GetGuestOccListJsonWithFilter(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.MOrderBy), ocVerification.OccId+""
                            , Convert.ToInt32(ocVerification.FAttend),ocVerification.SearchString);
                        break;

                    case "GetOccWiseUser":
                        output = GetOccWiseUser(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "GetOccWiseGuestStatus":
                        output = GetOccWiseGuestStatus(Convert.ToInt32(ocVerification.AccountId), ocVerification.OccId, Convert.ToInt32(ocVerification.FAttend));
                        break;

                    case "SendRSVP":
                        output = SendRSVP(Convert.ToInt32(ocVerification.AccountId), ocVerification.EventIds, ocVerification.GuestIds, Convert.ToInt32(ocVerification.UserId), ocVerification.Group,fullJsonPath);
                        break;

                    case "StoreMailTemplate":
                        output = StoreMailTemplate(Convert.ToInt32(ocVerification.AccountId), ocVerification.ESubject, ocVerification.EBody);
                        break;

                    case "GetMailTemplateDetails":
                        output = GetMailTemplateDetails(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.ETempId));
                        break;

                    case "GuestMenuInvalid":
                        output = GuestMenuInvalid(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.Menu));
                        break;

                    case "GuestDrinkInvalid":
                        output = GuestDrinkInvalid(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.DrinkId));
                        break;

                    case "StoreUserNotification":
                        output = StoreUserNotification(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.NotiTypeId), ocVerification.Status, Convert.ToInt32(ocVerification.EventId));
                        break;

                    case "GetUserNotificationJson":
                        output = GetUserNotificationJson(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.EventId));
                        break;

                    case "GetGuestAllOccDetails":
                        output = GetGuestAllOccDetails(Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId);
                        break;

                    case "GetGuestOccAllDetails":
                        output = GetGuestOccAllDetails(Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId,Convert.ToInt32(ocVerification.OccId));
                        break;

                    case "ImportContactUser":
                        output = ImportContactUser(ocVerification.GuestData, Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId, ocVerification.EventIds,Convert.ToInt32(ocVerification.Flag));
                        break;

                    case "EventEntryPoint":
                        output = EventEntryPoint(ocVerification.UserName, ocVerification.UserPhone, ocVerification.UserCountryCode, ocVerification.UserType
                           , ocVerification.PartnerName, ocVerification.PartnerPhone, ocVerification.PartnerCountryCode, ocVerification.PartnerType
                           , ocVerification.EventType, ocVerification.EventSubType, ocVerification.BudgetAmount, ocVerification.CurrencyCode
                           , ocVerification.EventIds
                           , Convert.ToInt32(ocVerification.UserId), eventimagePath, FullDefImgPath, FullDefOccImgPath, ocVerification.UserLastName, ocVerification.PartnerLastName);
                        break;
                        
                    case "GetGuestOccListFilterGroup":
                        output = GetGuestOccListFilterGroup(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.MOrderBy), ocVerification.OccId+""
                            , Convert.ToInt32(ocVerification.FAttend), Convert.ToInt32(ocVerification.Group), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "GetUserDetailsById":
                        output = GetUserDetailsById(Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "StoreGuestDetails":
                        output = StoreGuestDetails(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Group)
                            , Convert.ToInt32(ocVerification.GuestTypeId), ocVerification.FirstName, ocVerification.LastName, ocVerification.ContactNo
                            , ocVerification.Email, Convert.ToInt32(ocVerification.RoleId), Convert.ToInt32(ocVerification.CompCount)
                            , Convert.ToInt32(ocVerification.AdultStatus), ocVerification.DialingCode, Convert.ToInt32(ocVerification.FStatus));
                        break;

                    case "GetUserGroupAccess":
                        output = GetUserGroupAccess(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "GetUserBasicDetails":
                        output = GetUserBasicDetails(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "GetUserMenuDrinkOccDetails":
                        output = GetUserMenuDrinkOccDetails(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "StoreUserGroupAccess":
                        output = StoreUserGroupAccess(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.AccountId), ocVerification.GroupAccess
                            , Convert.ToInt32(ocVerification.UserId), ocVerification.OccId+"", Convert.ToInt32(ocVerification.RoleId));
                        break;

                    case "GetGuestOccListFilterSearch":
                        output = GetGuestOccListFilterSearch(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.MOrderBy), ocVerification.OccId+""
                            , Convert.ToInt32(ocVerification.FAttend), ocVerification.SearchString, Convert.ToInt32(ocVerification.UserId),ocVerification.GuestIds);
                        break;

                    case "StoreUserMenuDrinkOccDetails":
                        output = StoreUserMenuDrinkOccDetails(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.AccountId)
                            , Convert.ToInt32(ocVerification.Menu), Convert.ToInt32(ocVerification.DrinkId), ocVerification.EventIds, Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "UpdateEventGuestDetails":
                        output = UpdateEventGuestDetails(Convert.ToInt32(ocVerification.GUserId), ocVerification.AccountId, ocVerification.FirstName,
                            ocVerification.LastName, Convert.ToInt32(ocVerification.AdultStatus), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Group), ocVerification.DialingCode, ocVerification.Email, ocVerification.ContactNo, Convert.ToInt32(ocVerification.Menu), Convert.ToInt32(ocVerification.DrinkId),Convert.ToInt32(ocVerification.Flag));
                        break;

                    case "GuestGroupMove":
                        output = GuestGroupMove(Convert.ToInt32(ocVerification.AccountId), ocVerification.GuestIds, Convert.ToInt32(ocVerification.Group), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "AddEditGuestGroupMaster":
                        output = AddEditGuestGroupMaster(Convert.ToInt32(ocVerification.EventGroupId), ocVerification.GroupName, Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "DeleteGuestGroupMaster":
                        output = DeleteGuestGroupMaster(Convert.ToInt32(ocVerification.EventGroupId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "GetEventOccGroupFilterCount":
                        output = GetEventOccGroupFilterCount(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.FAttend));
                        break;

                    case "GetEventUserGroupRemCount":
                        output = GetEventUserGroupRemCount(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.OccId));
                        break;

                    case "GetUserCreatedName":
                        output = GetUserCreatedName(Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "GetUserWithAllOccassion":
                        output = GetUserWithAllOccassion(Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId);
                        break;

                    case "GetOccWiseGuestStatusGroupCount":
                        output = GetOccWiseGuestStatusGroupCount(Convert.ToInt32(ocVerification.AccountId), ocVerification.OccId, Convert.ToInt32(ocVerification.FAttend), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Flag));
                        break;

                    case "GetOccWiseGuestStatusGroup":
                        output = GetOccWiseGuestStatusGroup(Convert.ToInt32(ocVerification.AccountId), ocVerification.OccId, Convert.ToInt32(ocVerification.FAttend)
                            , Convert.ToInt32(ocVerification.Group));
                        break;

                    case "GetOccWiseGuestStatusGroupSearch":
                        output = GetOccWiseGuestStatusGroupSearch(Convert.ToInt32(ocVerification.AccountId), ocVerification.OccId, Convert.ToInt32(ocVerification.FAttend)
                            , ocVerification.SearchString);
                        break;

                    case "GetEventUserCount":
                        output = GetEventUserCount(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "GetEventUserGroup":
                        output = GetEventUserGroup(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Group));
                        break;

                    case "GetEventUserSearch":
                        output = GetEventUserSearch(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), ocVerification.SearchString);
                        break;

                    case "GetUserEventDetails":
                        output = GetUserEventDetails(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "UpdateUserDetails":
                        output = UpdateUserDetails(Convert.ToInt32(ocVerification.UserId), ocVerification.FirstName, ocVerification.LastName,
                            ocVerification.Email, ocVerification.mobileno, ocVerification.DialingCode, Convert.ToInt32(ocVerification.AdultStatus));
                        break;

                    case "GetOccWiseGuestStatusGroupRSVP":
                        output = GetOccWiseGuestStatusGroupRSVP(Convert.ToInt32(ocVerification.AccountId), ocVerification.OccId, Convert.ToInt32(ocVerification.FAttend)
                            , Convert.ToInt32(ocVerification.Group), ocVerification.RSVPSchId
                            , Convert.ToInt32(ocVerification.Flag)
                            );
                        break;

                    case "GetEventUserGroupAlbum":
                        output = GetEventUserGroupAlbum(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Group), Convert.ToInt32(ocVerification.AlbumId));
                        break;

                    case "GetEventUserCountAlbum":
                        output = GetEventUserCountAlbum(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AlbumId));
                        break;

                    case "GetEventAllUser":
                        output = GetEventAllUser(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId)
                            , ocVerification.OccId+"", Convert.ToInt32(ocVerification.MOrderBy), Convert.ToInt32(ocVerification.FAttend), ocVerification.GuestIds);
                        break;

                    case "GetOccWiseGuestStatusRSVP":
                        output = GetOccWiseGuestStatusRSVP(Convert.ToInt32(ocVerification.AccountId), ocVerification.OccId, Convert.ToInt32(ocVerification.FAttend)
                            , ocVerification.RSVPSchId, Convert.ToInt32(ocVerification.UserId)
                            , Convert.ToInt32(ocVerification.Flag)
                            );
                        break;

                    case "GetEventUserAlbum":
                        output = GetEventUserAlbum(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId)
                            , Convert.ToInt32(ocVerification.AlbumId));
                        break;

                    case "GetGuestOccListFilter":
                        output = GetGuestOccListFilter(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.MOrderBy), ocVerification.OccId+""
                            , Convert.ToInt32(ocVerification.FAttend), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "UserGroupAccess":
                        output = UserGroupAccess(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "GetGroupOnlyMove":
                        output = GetGroupOnlyMove(Convert.ToInt32(ocVerification.AccountId), ocVerification.GuestIds, Convert.ToInt32(ocVerification.Group), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "GetOccMenuDrinkUserCount":
                        output = GetOccMenuDrinkUserCount(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId));
                        break;

                    case "GetGuestMenuDrinkJson":
                        output = GetGuestMenuDrinkJson(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.RoleId));
                        break;

                    case "UpdateFavGstFlag":
                        output = UpdateFavGstFlag(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.FStatus), Convert.ToInt32(ocVerification.EventId));
                        break;

                    case "GetGuestOccWiseCompList":
                        output = GetGuestOccWiseCompList(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "GetGuestAllCompDetails":
                        output = GetGuestAllCompDetails(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.EventId));
                        break;
                        
                    case "UpdateGuestCompCountOccWise":
                        output = UpdateGuestCompCountOccWise(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.OccId)
                            , Convert.ToInt32(ocVerification.CompCount), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.RoleId));
                        break;

                    case "GetGuestDrinkMenuOccListForComp":
                        output = GetGuestDrinkMenuOccListForComp(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.EventId));
                        break;
                        
                    case "AddCompanion":
                        output = AddCompanion(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Group)
                            , Convert.ToInt32(ocVerification.ParentId), Convert.ToInt32(ocVerification.GuestTypeId), ocVerification.FirstName, ocVerification.LastName
                            , ocVerification.ContactNo, ocVerification.Email, Convert.ToInt32(ocVerification.RoleId), ocVerification.OccIds
                            , Convert.ToInt32(ocVerification.AdultStatus), ocVerification.DialingCode, Convert.ToInt32(ocVerification.FStatus), Convert.ToInt32(ocVerification.Menu)
                            , Convert.ToInt32(ocVerification.DrinkId));
                        break;

                    case "GetCompOccDetails":
                        output = GetCompOccDetails(Convert.ToInt32(ocVerification.ParentId), Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.GuestType));
                        break;

                    case "DeleteGuestDetails":
                        output = DeleteGuestDetails(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.ParentId), Convert.ToInt32(ocVerification.OccId)
                            , Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.RoleId), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "UpdateOccDetails":
                        output = UpdateOccDetails(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.ParentId), ocVerification.OccIds, Convert.ToInt32(ocVerification.UserId)
                            , Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.GuestType), Convert.ToInt32(ocVerification.RoleId), Convert.ToInt32(ocVerification.FStatus), Convert.ToInt32(ocVerification.Group));
                        break;
                        
                    case "ImportCompContactUser":
                        output = ImportCompContactUser(ocVerification.GuestData, Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId, ocVerification.EventIds);
                        break;

                    case "AddHostComp":
                        output = AddHostComp(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.GuestTypeId), ocVerification.FirstName, ocVerification.LastName
                            , ocVerification.ContactNo, ocVerification.Email, Convert.ToInt32(ocVerification.RoleId), Convert.ToInt32(ocVerification.AdultStatus), ocVerification.DialingCode
                            , Convert.ToInt32(ocVerification.FStatus), Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.GuestType));
                        break;

                    case "GetHostCompDetails":
                        output = GetHostCompDetails(Convert.ToInt32(ocVerification.GuestId));
                        break;

                    case "GetGuestGroupDetails":
                        output = GetGuestGroupDetails(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.EventId));
                        break;

                    case "ImportHostComp":
                        output = ImportHostComp(ocVerification.GuestData, Convert.ToInt32(ocVerification.UserId), ocVerification.AccountId, ocVerification.EventIds);
                        break;

                    case "GetGuestMenuDrinkForMyPrefJson":
                        output = GetGuestMenuDrinkForMyPrefJson(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.RoleId));
                        break;

                    case "GetGuestForTemplet":
                        output = GetGuestList(Convert.ToInt32(ocVerification.ETempId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.EventId)
                            , Convert.ToInt32(ocVerification.ScheduleType)
                            );
                        break;

                    case "GetGuestListForManually":
                        output = GetGuestListForManually(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.EventId));
                        break;

                    case "CheckLockMenuDrink":
                        output = CheckLockMenuDrink(Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "LockMenuDrink":
                        output = LockMenuDrink(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.UserId));
                        break;

                    case "GetRemaingGuest":
                        output = GetRemaingGuest(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.OccId));
                        break;

                    case "CheckLockFlag":
                        output = CheckLockFlag(Convert.ToInt32(ocVerification.OccId));
                        break;

                    case "GetUserEventId":
                        output = GetUserEventId(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.EventId));
                        break;

                    case "GetCompanionDetails":
                        output = GetCompDetails(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.GuestTypeId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetCompanionTabFlag":
                        output = GetCompanionTabFlag(Convert.ToInt32(ocVerification.GuestId), Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetOccGuestStatusRSVP":
                        output = GetOccGuestStatusRSVP(Convert.ToInt32(ocVerification.AccountId), ocVerification.OccIds, Convert.ToInt32(ocVerification.FAttend)
                         , ocVerification.RSVPSchId, Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Flag)
                         );
                        break;
                    case "GetGuestMovePopUpFlag":
                        output = GetGuestMovePopUpFlag(ocVerification.GuestIds, Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    default:
                        break;
                }
                string returnDataString = ocVerification.GetEncryptedJson(output);
                if (returnDataString == null)
                {
                    if (ocVerification.ErrorFlag)
                        throw new System.Exception("GetEncryptedJson" + ocVerification.ErrorLog);
                    else
                        throw new System.Exception("Unknown Exception in GetEncryptedJson");
                }
                return returnDataString;
            }

            catch (Exception er)
            {
                return "Guests :" + er.Message;
            }

        }

        public string GetGuestMovePopUpFlag(string vGuestId, int vEventId, int vUserId)
        {
            try
            {
                string result = ocGuest.GetGuestMovePopUpFlag(vGuestId, vEventId, vUserId);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "GetCompanionTabFlag :" + err.Message;
            }
        }

        public string GetCompanionTabFlag(int vGuestId, int vEventId, int vUserId)
        {
            try
            {
                string result = ocGuest.GetCompanionTabFlag(vGuestId, vEventId, vUserId);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "GetCompanionTabFlag :" + err.Message;
            }
        }

        public string GetCompDetails(int vCompanionId, int vCompType, int LUserId)
        {
            try
            {
                string result = ocGuest.GetCompDetails(vCompanionId, vCompType, LUserId);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "GetCompDetails :" + err.Message;
            }
        }

        public string GetUserEventId(int vUserId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetUserEventId(vUserId, vEventId);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "CheckLockFlag :" + err.Message;
            }
        }

        public string CheckLockFlag(int vOccId)
        {
            try
            {
                string result = ocGuest.GetLockFlag(vOccId);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "CheckLockFlag :" + err.Message;
            }
        }

        public string LockMenuDrink(int vOccId, int vUserId)
        {
            try
            {
                string result = ocGuest.LockMenuDrink(vOccId, vUserId);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "LockMenuDrink :" + err.Message;
            }
        }

        public string GetRemaingGuest(int vUserId, int vEventId, int vOccId)
        {
            try
            {
                string result = ocGuest.GetRemainingGuestListForMenuDrink(vUserId, vEventId, vOccId);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "CheckLockMenuDrink :" + err.Message;
            }
        }

        public string CheckLockMenuDrink(int vEventId, int vOccId, int vUserId)
        {
            try
            {
                string result = ocGuest.CheckLockMenuDrink(vEventId, vOccId,vUserId);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "CheckLockMenuDrink :" + err.Message;
            }
        }

        public string GetGuestListForManually(int vUserId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetGuestListForManually(vUserId, vEventId);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "GetGuestList :" + err.Message;
            }
        }

        public string GetGuestList(int vTempId, int vUserId, int vEventId, int vScheduleType)
        {
            try
            {
                string result = ocGuest.GetGuestList(vTempId, vUserId, vEventId, vScheduleType);
                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "GetGuestList :" + err.Message;
            }
        }

        public string AddHostComp(int vLUserId, int vGuestTypeId, string vFirstName, string vLastName, string vContactNo, string vEmail
            , int vRole, int vAdultStatus, string vDialingCode, int vFavFlag, int vCompanionId, int vCompanionType)
        {
            try
            {
                string result = ocGuest.AddHostCompanion(vLUserId, vGuestTypeId, vFirstName, vLastName, vContactNo, vEmail, vRole
                    , vAdultStatus, vDialingCode, vFavFlag, vCompanionId, vCompanionType);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "AddHostComp :" + err.Message;
            }
        }

        public string UpdateOccDetails(int vGuestId, int vParentId, string vOccId, int vLUserId, int vEventId, int vCompGuestType, int vRoleId, int vFavFlag, int vGroupId)
        {
            try
            {
                string result = ocGuest.AddOrUpdateCompOcc(vGuestId, vParentId, vOccId, vLUserId, vEventId, vCompGuestType, vRoleId, vFavFlag,vGroupId);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "UpdateOccDetails :" + err.Message;
            }
        }

        public string DeleteGuestDetails(int vGuestId, int vParentId, int vOccId, int vEventId, int vRoleId, int vLUserId)
        {
            try
            {
                string result = ocGuest.DeleteGuest(vGuestId, vParentId, vOccId, vEventId, vRoleId, vLUserId);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "DeleteGuestDetails :" + err.Message;
            }
        }

        public string GetCompOccDetails(int vGuestId, int vEventId, int vCompId, int vCompGuestType)
        {
            try
            {
                string result = ocGuest.GetCompOccDetails(vGuestId, vEventId, vCompId, vCompGuestType);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "GetCompOccDetails :" + err.Message;
            }
        }

        public string AddCompanion(int vEventId, int vLUserId, int vGroupId, int vParentId, int vGuestTypeId, string vFirstName, string vLastName, string vContactNo, string vEmail
            , int vRole, string vOccIds, int vAdultStatus, string vDialingCode, int vFavFlag, int vFoodPref, int vDrinkPref)
        {
            try
            {
                string result = ocGuest.AddCompanion(vEventId, vLUserId, vGroupId, vParentId, vGuestTypeId, vFirstName, vLastName, vContactNo, vEmail
                    , vRole, vOccIds, vAdultStatus, vDialingCode, vFavFlag, vFoodPref, vDrinkPref);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "AddCompanion :" + err.Message;
            }
        }

        public string GetGuestGroupDetails(int vGuestId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetGuestGroupDetails(vGuestId, vEventId);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "GetGuestGroupDetails :" + err.Message;
            }
        }

        public string GetGuestDrinkMenuOccListForComp(int vGuestId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetGuestDrinkMenuOccListForComp(vGuestId, vEventId);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "UpdateGuestCompCountOccWise :" + err.Message;
            }
        }

        public string UpdateGuestCompCountOccWise(int vGuestId, int vOccId, int vCompCont, int vUserId, int vEventId, int vRoleId)
        {
            try
            {
                string result = ocGuest.UpdateGuestCompCountOccWise(vGuestId, vOccId, vCompCont, vUserId, vEventId, vRoleId);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "UpdateGuestCompCountOccWise :" + err.Message;
            }
        }

        public string GetHostCompDetails(int fGuest)
        {
            try
            {
                string result = ocGuest.GetHostCompDetails(fGuest);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "GetHostCompDetails :" + err.Message;
            }
        }

        public string GetGuestAllCompDetails(int fGuest, int vEventId)
        {
            try
            {
                string result = ocGuest.GetGuestAllCompDetails(fGuest, vEventId);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "GetGuestAllCompDetails :" + err.Message;
            }
        }

        public string GetGuestOccWiseCompList(int fGuest, int fEventId, int vLUserId)
        {
            try
            {
                string result = ocGuest.GetGuestOccWiseCompList(fGuest, fEventId, vLUserId);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "UpdateFavGstFlag :" + err.Message;
            }
        }

        public string UpdateFavGstFlag(int fGuest, int fStatus, int fEventId)
        {
            try
            {
                string result = ocGuest.UpdateFavGuestFlag(fGuest, fStatus, fEventId);

                if (result == string.Empty)
                {
                    if (ocGuest.ErrorFlag)
                        throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "UpdateFavGstFlag :" + err.Message;
            }
        }

        public string MasterJson(int vEventId)
        {
            try
            {
                string result = ocGuest.MasterJson(vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "MasterJson :" + ex.Message;
            }
        }

        public string StoreGuestData(string vFirstName, string vLastName, string vAddress, string vContactNo, string vEmail, int vGender,
        int vMenu, int vGroup, int vRole, int vCreatedBy, int vAccountId, string vEventIds
            , int vGuestTypeId, int vParentId, DateTime vDOB, int vCompCount, int vAdultStatus, string vDialingCode)
        {
            try
            {
                string result = ocGuest.StoreGuestData(vFirstName, vLastName, vAddress, vContactNo, vEmail, vGender,
             vMenu, vGroup, vRole, vCreatedBy, vAccountId, vEventIds, vGuestTypeId, vParentId, vDOB, vCompCount, vAdultStatus, vDialingCode);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "StoreGuestData :" + ex.Message;
            }
        }

        public string GetGuestListJson(int vAccountId)
        {
            try
            {
                string result = ocGuest.GetGuestListJson(vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestListJson :" + ex.Message;
            }
        }

        public string GetGuestOccListJson(int vAccountId,string vSearchStr)
        {
            try
            {
                string result = ocGuest.GetGuestOccListJson(vAccountId, vSearchStr);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccListJson :" + ex.Message;
            }
        }

        public string GetGuestDetailsByIdJson(int vUserId, int vAccountId)
        {
            try
            {
                string result = ocGuest.GetGuestDetailsByIdJson(vUserId, vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestDetailsByIdJson :" + ex.Message;
            }
        }

        public string GetEvGuestDetailsByIdJson(int vUserId, int vAccountId)
        {
            try
            {
                string result = ocGuest.GetEvGuestDetailsByIdJson(vUserId, vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEvGuestDetailsByIdJson :" + ex.Message;
            }
        }

        public string UpdateGuestDetails(int vUserId, string vFirstName, string vLastName, string vAddress, string vContactNo, string vEmail, int vGender, int vGroup,
            int vInvitationStatus, int vGuestStatus, int vUpdatedBy, DateTime vDOB, int vCompCount, string vEventIds, int vAccountId, int vAdultStatus)
        {
            try
            {
                string result = ocGuest.UpdateGuestDetails(vUserId, vFirstName, vLastName, vAddress, vContactNo, vEmail, vGender, vGroup,
             vInvitationStatus, vGuestStatus, vUpdatedBy, vDOB, vCompCount, vEventIds, vAccountId, vAdultStatus);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "UpdateGuestDetails :" + ex.Message;
            }
        }

        public string UpdateEventGuest(int vUserId, int vEventId, string vFirstName, string vLastName, string vUserAddress, int vGenderId, int vAdultStatus, int vUpdatedBy, int vGroup, int vInvitationStatus, int vGuestStatus, int vCompCount, string vEventIds, string vDialingCode, string vEmail)
        {
            try
            {
                string result = ocGuest.UpdateEventGuest(vUserId, vEventId, vFirstName, vLastName, vUserAddress, vGenderId, vAdultStatus, vUpdatedBy, vGroup, vInvitationStatus, vGuestStatus, vCompCount, vEventIds,
                    vDialingCode, vEmail);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "UpdateEventGuest :" + ex.Message;
            }
        }

        public string GetGuestCompanions(int vGuestId, int vAccountId)
        {
            try
            {
                string result = ocGuest.GetGuestCompanions(vGuestId, vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestCompanions :" + ex.Message;
            }
        }

        public string GetTableLike(int vEventId, string vTableLike, int vAccountId)
        {
            try
            {
                string result = ocGuest.GetTableLike(vEventId, vTableLike, vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetTableLike :" + ex.Message;
            }
        }

        public string DeleteBulkGuest(string vGuestIds, int vAccountId,int vCretedBy)
        {
            try
            {
                string result = ocGuest.DeleteBulkGuest(vGuestIds,vAccountId,vCretedBy);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "DeleteBulkGuest :" + ex.Message;
            }
        }

        public string StoreGuestOccMenuDrink(int vGuestId, int vOccId, int vMenuId)
        {
            try
            {
                string result = ocGuest.StoreGuestOccMenuDrink(vGuestId, vOccId, vMenuId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "StoreGuestOccMenuDrink :" + ex.Message;
            }
        }

        public string GetGuestOccMenuDrink(int vGuestId, int vOccId)
        {
            try
            {
                string result = ocGuest.GetGuestOccMenuDrink(vGuestId, vOccId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccMenuDrink :" + ex.Message;
            }
        }

        public string StoreGuestImage(int vGuestId, string vImageName,string IdString, string ImagePart, string vBaseImage, string vImgPath)
        {
            try
            {
                string result = ocEvent.StoreGuestImage(vGuestId, vImageName, IdString, ImagePart, vBaseImage, vImgPath);
                if (result == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                        throw new System.Exception(ocEvent.ErrorLog);
                }
                return result;
            }
            catch (Exception err)
            {
                return "StoreGuestImage :" + err.Message;
            }
        }

        public string GetUserDetails(int vUserId, int vAccountId)
        {
            try
            {
                string result = ocGuest.GetUserDetails(vUserId, vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetUserDetails :" + ex.Message;
            }
        }

        public string StoreGuestOccDrink(int vGuestId, int vOccId, int vDrinkId)
        {
            try
            {
                string result = ocGuest.StoreGuestOccDrink(vGuestId, vOccId, vDrinkId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "StoreGuestOccDrink :" + ex.Message;
            }
        }

        public string GetGuestOccDrink(int vGuestId, int vOccId)
        {
            try
            {
                string result = ocGuest.GetGuestOccDrink(vGuestId, vOccId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccDrink :" + ex.Message;
            }
        }

        public string UpdateGuestStatus(int vOccTableId, int vOccId, int vGuestSatus)
        {
            try
            {
                string result = ocGuest.UpdateGuestStatus(vOccTableId, vOccId, vGuestSatus);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "UpdateGuestStatus :" + ex.Message;
            }
        }

        public string UpdateGuestStatusUserId(int vUserId, int vOccId, int vGuestSatus,string vGFolderPath)
        {
            try
            {
                string result = ocGuest.UpdateGuestStatusUserId(vUserId, vOccId, vGuestSatus,vGFolderPath);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "UpdateGuestStatusUserId :" + ex.Message;
            }
        }

        public string GetGuestOccassion(int vUserId, int vAccountId)
        {
            try
            {
                string result = ocGuest.GetGuestOccassion(vUserId, vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccassion :" + ex.Message;
            }
        }

        public string GetGuestOccDetails(int vUserId, int vOccId, int vAccountId)
        {
            try
            {
                string result = ocGuest.GetGuestOccDetails(vUserId, vOccId, vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccDetails :" + ex.Message;
            }
        }

        public string SendGuestInvitation(string vGuestIds, string vOccIds, int vUserId, int vAccountId)
        {
            try
            {
                string result = ocGuest.SendGuestInvitation(vGuestIds, vOccIds, vUserId, vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "SendGuestInvitation :" + ex.Message;
            }
        }
        
        public string GetGuestOccassionDetails(int vUserId, int vAccountId)
        {
            try
            {
                string result = ocGuest.GetGuestOccassionDetails(vUserId, vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccassionDetails :" + ex.Message;
            }
        }
        
        public string GetGuestCompanionsOccWise(int vGuestId, int vAccountId, int vOccId)
        {
            try
            {
                string result = ocGuest.GetGuestCompanionsOccWise(vGuestId, vAccountId, vOccId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestCompanionsOccWise :" + ex.Message;
            }
        }

        public string GetAllUser(int vOccId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetAllUser(vOccId, vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetAllUser :" + ex.Message;
            }
        }

        public string GetAllUserCount(int vOccId, int vEventId, int vUserId)
        {
            try
            {
                string result = ocGuest.GetAllUserCount(vOccId, vEventId, vUserId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetAllUserCount :" + ex.Message;
            }
        }

        public string GetGuestOccListJsonWithFilter(int vAccountId, int vOrderBy, string vFOccId, int vFAttend, string vSearchstr)
        {
            try
            {
                string result = ocGuest.GetGuestOccListJsonWithFilterNew(vAccountId, vOrderBy, vFOccId, vFAttend, vSearchstr);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccListJsonWithFilter :" + ex.Message;
            }
        }

        public string GetOccWiseUser(int vOccId, int vEventId)
        {
            try
            {
                string result = ocEvent.GetOccWiseUser(vOccId, vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocEvent.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetOccWiseUser :" + ex.Message;
            }
        }

        public string GetOccWiseGuestStatus(int vEventId, string vOccIds, int vInvStatus)
        {
            try
            {
                string result = ocGuest.GetOccWiseGuestStatus(vEventId, vOccIds, vInvStatus);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetOccWiseGuestStatus :" + ex.Message;
            }
        }

        public string GetOccWiseGuestStatusGroupCount(int vEventId, string vOccIds, int vInvStatus, int vUserId, int vReminderFlag = 0)
        {
            try
            {
                string result = ocGuest.GetOccWiseGuestStatusGroupCount(vEventId, vOccIds, vInvStatus, vUserId, vReminderFlag);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetOccWiseGuestStatusGroupCount :" + ex.Message;
            }
        }

        public string GetOccWiseGuestStatusGroup(int vEventId, string vOccIds, int vInvStatus, int vGroupId)
        {
            try
            {
                string result = ocGuest.GetOccWiseGuestStatusGroup(vEventId, vOccIds, vInvStatus, vGroupId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetOccWiseGuestStatusGroup :" + ex.Message;
            }
        }

        public string GetOccWiseGuestStatusGroupSearch(int vEventId, string vOccIds, int vInvStatus, string vSearchStr)
        {
            try
            {
                string result = ocGuest.GetOccWiseGuestStatusGroupSearch(vEventId, vOccIds, vInvStatus, vSearchStr);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetOccWiseGuestStatusGroupSearch :" + ex.Message;
            }
        }
        
        public string SendRSVP(int vEventId, string vOccIds, string vGuestIds, int vLUserID, string vGroupIds,string vGFolderPath)
        {
            try
            {
                string result = ocGuest.SendRSVP(vEventId, vOccIds, vGuestIds, vLUserID, vGroupIds,vGFolderPath);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "SendRSVP :" + ex.Message;
            }
        }

        public string StoreMailTemplate(int vEventId, string vESubject, string vEBody)
        {
            try
            {
                string result = ocGuest.StoreMailTemplate(vEventId, vESubject, vEBody);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "StoreMailTemplate :" + ex.Message;
            }
        }

        public string GetMailTemplateDetails(int vEventId, int vETempId)
        {
            try
            {
                string result = ocGuest.GetMailTemplateDetails(vEventId, vETempId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetMailTemplateDetails :" + ex.Message;
            }
        }

        public string GuestMenuInvalid(int vGuestId, int vOccId, int vMenuId)
        {
            try
            {
                string result = ocGuest.GuestMenuInvalid(vGuestId, vOccId, vMenuId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GuestMenuInvalid :" + ex.Message;
            }
        }

        public string GuestDrinkInvalid(int vGuestId, int vOccId, int vDrinkId)
        {
            try
            {
                string result = ocGuest.GuestDrinkInvalid(vGuestId, vOccId, vDrinkId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GuestDrinkInvalid :" + ex.Message;
            }
        }

        public string StoreUserNotification(int vUserId, int vNotiTypeId,int vStatus, int vEventId)
        {
            try
            {
                string result = ocGuest.StoreUserNotification(vUserId, vNotiTypeId, vStatus, vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "StoreUserNotification :" + ex.Message;
            }
        }

        public string GetUserNotificationJson(int vUserId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetUserNotificationJson(vUserId, vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetUserNotificationJson :" + ex.Message;
            }
        }

        public string GetGuestAllOccDetails(int vUserId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetGuestAllOccDetails(vUserId, vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestAllOccDetails :" + ex.Message;
            }
        }
        
        public string GetGuestOccAllDetails(int vUserId, int vEventId, int vOccId)
        {
            try
            {
                string result = ocGuest.GetGuestOccAllDetails(vUserId, vEventId,vOccId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccAllDetails :" + ex.Message;
            }
        }
        
        public string ImportCompContactUser(string vUserList, int vUserId, int vEventId, string vOccIds)
        {
            try
            {
                string result = ocGuest.ImportCompContactUser(vUserList, vUserId, vEventId, vOccIds);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "ImportCompContactUser :" + ex.Message;
            }
        }

        public string ImportHostComp(string vUserList, int vUserId, int vEventId, string vOccIds)
        {
            try
            {
                string result = ocGuest.ImportHostComp(vUserList, vUserId, vEventId, vOccIds);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "ImportCompContactUser :" + ex.Message;
            }
        }
        
        public string ImportContactUser(string vUserList, int vUserId, int vEventId, string vOccIds,int vCompFlag)
        {
            try
            {
                string result = ocGuest.ImportContactUser(vUserList, vUserId, vEventId, vOccIds,vCompFlag);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "ImportContactUser :" + ex.Message;
            }
        }

        public string EventEntryPoint(string vUserName, string vUserPhone, string vUserCountryCode
            , string vUserType, string vPartnerName, string vPartnerPhone, string vPartnerCountryCode, string vPartnerType
            , string vEventType, string vEventSubType, string vBudgetAmt, string CurrencyCode, string OccList, int vUserId
            , string vOccImagePath, string vDefImagePath, string vDefOccImagePath, string vUsrLastName, string vPartnerLastName)
        {
            try
            {
                string result = ocGuest.EventEntryPoint(vUserName, vUserPhone, vUserCountryCode
                    , vUserType, vPartnerName, vPartnerPhone, vPartnerCountryCode, vPartnerType
                    , vEventType, vEventSubType, vBudgetAmt, CurrencyCode, OccList, vUserId, vOccImagePath, vDefImagePath, vDefOccImagePath, vUsrLastName, vPartnerLastName);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "EventEntryPoint :" + ex.Message;
            }
        }

        public string GetGuestOccListFilterGroup(int vAccountId, int vOrderBy, string vFOccId, int vFAttend, int vGroupId, int vUserId)
        {
            try
            {
                string result = ocGuest.GetGuestOccListFilterGroup(vAccountId, vOrderBy, vFOccId, vFAttend, vGroupId, vUserId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccListFilterGroup :" + ex.Message;
            }
        }

        public string GetUserDetailsById(int vUserId)
        {
            try
            {
                string result = ocGuest.GetUserDetailsById(vUserId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetUserDetailsById :" + ex.Message;
            }
        }

        public string StoreGuestDetails(int vEventId, int vLUserId, int vGroupId, int vGuestTypeId, string vFirstName,
            string vLastName, string vContactNo, string vEmail, int vRole, int vCompCount, int vAdultStatus, string vDialingCode, int vFavFlag)
        {
            try
            {
                string result = ocGuest.AddGuestDetails(vEventId, vLUserId, vGroupId, vGuestTypeId, vFirstName,
            vLastName, vContactNo, vEmail, vRole, vCompCount, vAdultStatus, vDialingCode, vFavFlag);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "StoreGuestDetails :" + ex.Message;
            }
        }

        public string GetUserGroupAccess(int vUserId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetUserGroupAccess(vUserId, vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetUserGroupAccess :" + ex.Message;
            }
        }

        public string GetUserBasicDetails(int vUserId, int vEventId, int vLUserId)
        {
            try
            {
                string result = ocGuest.GetUserBasicDetails(vUserId, vEventId,vLUserId);

                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetUserBasicDetails :" + ex.Message;
            }
        }

        public string GetUserMenuDrinkOccDetails(int vUserId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetUserMenuDrinkOccDetails(vUserId, vEventId);

                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetUserMenuDrinkOccDetails :" + ex.Message;
            }
        }

        public string StoreUserGroupAccess(int vUserId, int vEventId, string vGroupAcess, int vLUserId, string vOccList, int vRoleId)
        {
            try
            {
                string result = ocGuest.StoreUserGroupAccess(vUserId, vEventId, vGroupAcess, vLUserId, vOccList, vRoleId);

                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "StoreUserGroupAccess :" + ex.Message;
            }
        }

        public string GetGuestOccListFilterSearch(int vEventId, int vOrderBy, string vFOccId, int vFAttend, string vSearchStr, int vUserId,string vFilterUserId="")
        {
            try
            {
                string result = ocGuest.GetGuestOccListFilterSearch(vEventId, vOrderBy, vFOccId, vFAttend, vSearchStr, vUserId,vFilterUserId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccListFilterSearch :" + ex.Message;
            }
        }
        
        public string StoreUserMenuDrinkOccDetails(int vUserId, int vEventId, int vMenuId, int vDrinkId, string OccIds, int vCreatedBy)
        {
            try
            {
                string result = ocGuest.StoreUserMenuDrinkOccDetails(vUserId, vEventId, vMenuId, vDrinkId, OccIds, vCreatedBy);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "StoreUserMenuDrinkOccDetails :" + ex.Message;
            }
        }

        public string UpdateEventGuestDetails(int vUserId, int vEventId, string vFirstName, string vLastName, int vAdultStatus
            , int vUpdatedBy, int vGoup, string vDialingCode, string vEmail, string vPhoneNo, int vFoodPref, int vDrinkPref, int vLockFlag)
        {
            try
            {
                string result = ocGuest.UpdateEventGuestDetails(vUserId, vEventId, vFirstName, vLastName, vAdultStatus,
                    vUpdatedBy, vGoup, vDialingCode, vEmail, vPhoneNo, vFoodPref, vDrinkPref,vLockFlag);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "UpdateEventGuestDetails :" + ex.Message;
            }
        }

        public string GuestGroupMove(int vEventId, string vGuestIds, int vGroupId, int vCreatedBy)
        {
            try
            {
                string result = ocGuest.GuestGroupMove(vEventId, vGuestIds, vGroupId, vCreatedBy);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GuestGroupMove :" + ex.Message;
            }
        }
                
        public string GetGroupOnlyMove(int vEventId, string vGuestIds, int vGroupId, int vCreatedBy)
        {
            try
            {
                string result = ocGuest.GetGroupOnlyMove(vEventId, vGuestIds, vGroupId, vCreatedBy);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGroupOnlyMove :" + ex.Message;
            }
        }

        public string AddEditGuestGroupMaster(int EventGroupId, string GroupName, int UserId, int vEventId)
        {
            try
            {
                string result = ocGuest.AddEditGuestGroupMaster(EventGroupId, GroupName, UserId, vEventId,0);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "AddEditGuestGroupMaster :" + ex.Message;
            }
        }

        public string DeleteGuestGroupMaster(int EventGroupId, int UserId, int vEventId)
        {
            try
            {
                string result = ocGuest.DeleteGuestGroupMaster(EventGroupId, UserId, vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "DeleteGuestGroupMaster :" + ex.Message;
            }
        }

        public string GetEventOccGroupFilterCount(int userid,int vOccId, int vEventId, int vFAttend)
        {
            try
            {
                string result = ocGuest.GetEventOccGroupFilterCount(userid,vOccId, vEventId, vFAttend);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEventOccGroupFilterCount :" + ex.Message;
            }
        }

        public string GetEventUserGroupRemCount(int vUserId, int vEventId,int vOccId)
        {
            try
            {
                string result = ocGuest.GetEventUserGroupRemCountNew(vUserId, vEventId, vOccId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEventUserGroupRemCount :" + ex.Message;
            }
        }
        
        public string GetUserCreatedName(int vEventId)
        {
            try
            {
                string result = ocGuest.GetUserCreatedName(vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetUserCreatedName :" + ex.Message;
            }
        }

        public string GetUserWithAllOccassion(int vUserId,int vAccountId)
        {
            try
            {
                string result = ocGuest.GetUserWithAllOccassion(vUserId,vAccountId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetUserWithAllOccassion :" + ex.Message;
            }
        }

        public string GetEventUserCount(int vAccountId, int vUserId)
        {
            try
            {
                string result = ocGuest.GetEventUserCount(vAccountId, vUserId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEventUserCount :" + ex.Message;
            }
        }

        public string GetEventUserGroup(int vAccountId, int vUserId, int vGroupId)
        {
            try
            {
                string result = ocGuest.GetEventUserGroup(vAccountId, vUserId, vGroupId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEventUserGroup :" + ex.Message;
            }
        }

        public string GetEventUserSearch(int vAccountId, int vUserId, string vSearchStr)
        {
            try
            {
                string result = ocGuest.GetEventUserSearch(vAccountId, vUserId, vSearchStr);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEventUserSearch :" + ex.Message;
            }
        }

        public string GetUserEventDetails(int vUserId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetUserEventDetails(vUserId, vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetUserEventDetails :" + ex.Message;
            }
        }

        public string UpdateUserDetails(int vUserId, string vFirstName, string vLastName, string vEmail, string vContactNo, string vDialingCode, int vAdultStatus)
        {
            try
            {
                string result = ocGuest.UpdateUserDetails(vUserId, vFirstName, vLastName, vEmail, vContactNo, vDialingCode, vAdultStatus);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "UpdateUserDetails :" + ex.Message;
            }
        }

        public string GetOccWiseGuestStatusGroupRSVP(int vEventId, string vOccIds, int vInvStatus, int vGroupId, int vRSVPSchId, int vReminderFlag = 0)
        {
            try
            {
                string result = ocGuest.GetOccWiseGuestStatusGroupRSVP(vEventId, vOccIds, vInvStatus, vGroupId, vRSVPSchId, vReminderFlag);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetOccWiseGuestStatusGroupRSVP :" + ex.Message;
            }
        }

        public string GetEventUserGroupAlbum(int vAccountId, int vUserId, int vGroupId, int vAlbumId)
        {
            try
            {
                string result = ocGuest.GetEventUserGroupAlbum(vAccountId, vUserId, vGroupId, vAlbumId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEventUserGroupAlbum :" + ex.Message;
            }
        }

        public string GetEventUserCountAlbum(int vAccountId, int vUserId, int vAlbumId)
        {
            try
            {
                string result = ocGuest.GetEventUserCountAlbum(vAccountId, vUserId, vAlbumId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEventUserCountAlbum :" + ex.Message;
            }
        }

        public string GetEventAllUser(int vEventId, int vUserId, string vFOccId, int vOrderBy, int vFAttend,string vFilterUserId="")
        {
            try
            {
                string result = ocGuest.GetEventAllUser(vEventId, vUserId, vFOccId, vOrderBy, vFAttend, vFilterUserId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEventAllUser :" + ex.Message;
            }
        }

        public string GetOccGuestStatusRSVP(int vEventId, string vOccIds, int vInvStatus, int vRSVPSchId, int vUserId, int vReminderFlag = 0)
        {
            try
            {
                string result = ocGuest.GetOccGuestStatusRSVP(vEventId, vOccIds, vInvStatus, vRSVPSchId, vUserId,0, vReminderFlag);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetOccGuestStatusRSVP :" + ex.Message;
            }
        }

        public string GetOccWiseGuestStatusRSVP(int vEventId, string vOccIds, int vInvStatus,int vRSVPSchId, int vUserId, int vReminderFlag = 0)
        {
            try
            {
                string result = ocGuest.GetOccWiseGuestStatusRSVP(vEventId, vOccIds, vInvStatus,vRSVPSchId,vUserId, vReminderFlag);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetOccWiseGuestStatusRSVP :" + ex.Message;
            }
        }

        public string GetEventUserAlbum(int vAccountId, int vUserId, int vAlbumId)
        {
            try
            {
                string result = ocGuest.GetEventUserAlbum(vAccountId, vUserId, vAlbumId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetEventUserAlbum :" + ex.Message;
            }
        }

        public string GetGuestOccListFilter(int vAccountId, int vOrderBy, string vFOccId, int vFAttend, int vUserId)
        {
            try
            {
                string result = ocGuest.GetGuestOccListFilter(vAccountId, vOrderBy, vFOccId, vFAttend, vUserId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestOccListFilter :" + ex.Message;
            }
        }

        public string UserGroupAccess(int vUserId, int vEventId)
        {
            try
            {
                string result = ocGuest.UserGroupAccess(vUserId, vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "UserGroupAccess :" + ex.Message;
            }
        }

        public string GetOccMenuDrinkUserCount(int vOccId, int vEventId)
        {
            try
            {
                string result = ocGuest.GetOccMenuDrinkUserCountNew(vOccId,vEventId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetOccMenuDrinkUserCount :" + ex.Message;
            }
        }

        public string GetGuestMenuDrinkForMyPrefJson(int vGuestId, int vEventId, int vLUserId, int vRoleId)
        {
            try
            {
                string result = ocGuest.GetGuestMenuDrinkForMyPrefJson(vGuestId, vEventId, vLUserId, vRoleId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestMenuDrinkForMyPrefJson :" + ex.Message;
            }
        }

        public string GetGuestMenuDrinkJson(int vGuestId, int vEventId, int vLUserId, int vRoleId)
        {
            try
            {
                string result = ocGuest.GetGuestMenuDrinkJson(vGuestId, vEventId, vLUserId, vRoleId);
                if (result == string.Empty)
                {
                    throw new System.Exception(ocGuest.ErrorLog);
                }
                return result;
            }
            catch (Exception ex)
            {
                return "GetGuestMenuDrinkJson :" + ex.Message;
            }
        }
    }
}
