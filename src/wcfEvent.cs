/*
 * Runs an event-planning web service through one entry point, Events. Events takes an encrypted
 * JSON request, decrypts and validates it with a Varification object, and picks an operation by
 * the Function name that object reports. It returns that operation's string result encrypted
 * again. Each operation is a public wrapper that passes its arguments to one of five helper
 * objects held in fields: event data, tables and chairs, automatic table allocation, photo albums,
 * and save-the-date. Wrappers come in two forms: strict ones treat any empty result as a failure,
 * and flag-checked ones treat it as a failure only when the helper's ErrorFlag is set. Either way
 * the wrapper catches its own exception and returns the method label plus the message as plain
 * text, which Events encrypts like any other result. Failures in decryption, validation, argument
 * conversion or encryption reach Events' outer handler instead, which serialises the message to
 * JSON and encrypts that.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using Jayrock.Json.Conversion;
using ocErrLog = ErrorHandler.ErrorHandlerClass;
using comnEvent = Event;
using comnTabCha = TableChairsMaster;
using comnPhotoAlb = PhotoAlbum;

namespace WeddingMgntWCF
{
    /// <summary>
    /// Creates each helper once per instance of this class, so all calls made on one instance share
    /// the same helper objects and whatever ErrorFlag and ErrorLog values those helpers expose.
    /// Each wrapper reads those two properties straight after the helper call it has just made, so
    /// the call and the check must stay next to each other.
    /// </summary>
    public class wcfEvent : IwcfEvent, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Helper for events, venues, occasions, menus, drinks, dress codes, table edits and
        /// default images; most wrappers below call it and read its ErrorFlag and ErrorLog after an
        /// empty result.
        /// </summary>
        private comnEvent.EventMgntXMLJson ocEvent = new comnEvent.EventMgntXMLJson();
        /// <summary>
        /// Helper for seating: occasion and group tables, chair assignment and removal,
        /// unseated-guest lists, head tables and table notifications.
        /// </summary>
        private comnTabCha.TableChairsJson ocTaCha = new comnTabCha.TableChairsJson();
        /// <summary>
        /// Helper used only by AutoAssign; its ErrorFlag decides whether an empty allocation result
        /// counts as an error.
        /// </summary>
        private comnTabCha.AutoAllocateTable ocAutoAss = new comnTabCha.AutoAllocateTable();
        /// <summary>
        /// Request and response codec: it decrypts the incoming text, validates it, exposes the
        /// Function name and every parameter property the switch reads, and encrypts the reply.
        /// Events reads its properties only after CheckAndValidateJson has returned true.
        /// </summary>
        private Varification ocVerification = new Varification();
        /// <summary>
        /// Photo-album helper behind album creation, access lists, likes, comments, photo uploads
        /// and the publish-approval operations.
        /// </summary>
        private comnPhotoAlb.PAXmlJson ocPhoto = new comnPhotoAlb.PAXmlJson();
        /// <summary>
        /// Save-the-date helper behind template listing, details, favourites, selection, stored
        /// JSON and template deletion.
        /// </summary>
        private comnEvent.SaveTheDate ocSTD = new comnEvent.SaveTheDate();

        private ocErrLog ocErr = new ocErrLog();
        #region "Event Master"
        /// <summary>
        /// Single service operation. It decrypts objEvent.encryptedJson, validates it, runs the
        /// case named by ocVerification.Function, and encrypts the string that case produced. The
        /// steps must run in this order, because the switch reads parameters that are only read
        /// after validation succeeds. Whatever the outcome, the caller gets back text from
        /// GetEncryptedJson: either the encrypted result or an encrypted JSON error message.
        /// </summary>
        public string Events(EventInfo objEvent)
        {
            try
            {
                string strEvents = string.Empty;
                // Builds each folder path by appending a folder name with a trailing slash to the
                // application's physical root; an application root of C:\site\ gives
                // C:\site\Eventimage/. All seven paths are built on every request, whichever case
                // runs.
                string eventimage = Path.Combine(HttpRuntime.AppDomainAppPath, "Eventimage/");
                // Passed only to StoreEventMaster, together with eventimage and defaultImagePath.
                string defaultOccImagePath = Path.Combine(HttpRuntime.AppDomainAppPath, "DefaultOccImages/");
                // Destination folder for album photo uploads in the StoreAlbumPhotos case.
                string albumImagePath = Path.Combine(HttpRuntime.AppDomainAppPath, "AlbumImage/");
                string defaultImagePath = Path.Combine(HttpRuntime.AppDomainAppPath, "DefaultImage/");
                // Destination folder for album cover uploads in the StoreAlbumCoverImage case.
                string albumCoverImagePath = Path.Combine(HttpRuntime.AppDomainAppPath, "AlbumCoverImage/");
                // Folder passed to GetAllDefImages and StoreEventDefaultImage as their extra-image
                // location.
                string extraImagePath = Path.Combine(HttpRuntime.AppDomainAppPath, "-100/");
                // Folder passed to UpdateEventMaster and SendTableNotification as their last
                // argument.
                string gFolder = Path.Combine(HttpRuntime.AppDomainAppPath, "GoogleJson/");

                Dictionary<string, string> dict = new Dictionary<string, string>();
                string output = string.Empty;
                // A null return marks a decryption failure. ErrorFlag then separates a failure the
                // codec recorded in ErrorLog from one it did not. Either branch throws, so control
                // jumps to the catch below and no operation runs.
                string DecryptedJson = ocVerification.DecryptCipherText(objEvent.encryptedJson);
                if (DecryptedJson == null)
                {
                    if (ocVerification.ErrorFlag)
                    {
                        // The label and ErrorLog are joined with no separator, so a log of "bad
                        // key" yields the message "DecryptCipherTextbad key".
                        throw new Exception("DecryptCipherText" + ocVerification.ErrorLog);
                    }
                    else
                    {
                        throw new Exception("Unknown Exception in GetEncryptedJson");
                    }
                }
                // Validation gates the switch: a false result throws before
                // ocVerification.Function or any parameter property is read, so an invalid request
                // never reaches a helper.
                bool status = ocVerification.CheckAndValidateJson(DecryptedJson);

                if (status == false)
                {
                    if (ocVerification.ErrorFlag)
                    {
                        throw new Exception("CheckAndValidateJson" + ocVerification.ErrorLog);
                    }
                    else
                    {
                        throw new Exception("Unknown Exception in CheckAndValidateJson");
                    }
                }
                // String cases match exactly and are case-sensitive, so "getOccMenu" matches
                // nothing. An unmatched Function leaves strEvents empty, and that empty string is
                // still encrypted and returned without error. Convert.ToInt32 of a null gives 0,
                // while a non-numeric string throws FormatException and a number too large throws
                // OverflowException; both of those reach the outer catch.
                switch (ocVerification.Function)
                {
                    // The two master-list reads take no parameters from the request.
                    case "VenueMasterJson":
                        strEvents = GetVenueMasterJson();
                        break;
                    case "TableTypeJson":
                        strEvents = GetTableTypeJson();
                        break;
                    // UserId becomes the creator argument. The three folder paths let the helper
                    // store the event image and the default images. EventDate and EventTime are
                    // converted separately, and Convert.ToDateTime of a null gives
                    // DateTime.MinValue.
                    case "StoreEventDetails":
                        strEvents = StoreEventMaster(Convert.ToInt32(ocVerification.VenueId),
                            Convert.ToDateTime(ocVerification.EventDate),Convert.ToDateTime(ocVerification.EventTime),
                            ocVerification.EventName, ocVerification.Discription,
                            Convert.ToInt32(ocVerification.UserId),Convert.ToInt32(ocVerification.TableType),
                            Convert.ToInt32(ocVerification.NoOfTable),Convert.ToInt32(ocVerification.ChairsPerTable),
                                Convert.ToInt32(ocVerification.AccountId), ocVerification.VenueName,
                                    ocVerification.VenueAdd, defaultOccImagePath, eventimage, defaultImagePath
                            );
                        break;
                    case "EventMasterJson":
                        // AccountId is the only input here; most later cases pass AccountId into a
                        // parameter that the target method names vEventId.
                        strEvents = EventMasterJson(Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "EventDetailsByIdJson":
                        strEvents = EventDetailsByIdJson(Convert.ToInt32(ocVerification.EventId),Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "UpdateEventMaster":
                        string eDate = Convert.ToDateTime(ocVerification.EventDate).ToString("yyyy-MM-dd");
                        // The same field set as StoreEventDetails plus EventId, with gFolder in
                        // place of the three image folders.
                        strEvents = UpdateEventMaster(
                            Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.VenueId),
                            Convert.ToDateTime(ocVerification.EventDate), Convert.ToDateTime(ocVerification.EventTime),
                            ocVerification.EventName, ocVerification.Discription,
                            Convert.ToInt32(ocVerification.UserId),Convert.ToInt32(ocVerification.TableType),
                            Convert.ToInt32(ocVerification.NoOfTable),Convert.ToInt32(ocVerification.ChairsPerTable),
                            Convert.ToInt32(ocVerification.AccountId), ocVerification.VenueName,
                            ocVerification.VenueAdd, gFolder);
                        break;
                    case "StoreEventImage":
                        // Uploads arrive in parts described by ImageName, IdString, ImagePart and
                        // BaseImage; StoreAlbumPhotos and StoreAlbumCoverImage pass the same four
                        // fields with their own folders.
                        strEvents = StoreEventImage(Convert.ToInt32(ocVerification.EventId),
                            ocVerification.ImageName, ocVerification.IdString, ocVerification.ImagePart,
                                ocVerification.BaseImage, eventimage);
                        break;
                    case "StoreOccMenu":
                        // MenuIds is parsed as a single integer here, and Flag goes to the
                        // parameter named vDelFlag. StoreOccDrink below follows the same shape
                        // with DrinkIds.
                        strEvents = StoreOccMenu(Convert.ToInt32(ocVerification.OccId),Convert.ToInt32(ocVerification.MenuIds),
                            ocVerification.Flag, Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "StoreOccDrink":
                        strEvents = StoreOccDrink(Convert.ToInt32(ocVerification.OccId),
                            Convert.ToInt32(ocVerification.DrinkIds), ocVerification.Flag, Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "StoreOccDress":
                        // DressCodeIds is passed through as a string without parsing, unlike the
                        // menu and drink ids above.
                        strEvents = StoreOccDress(Convert.ToInt32(ocVerification.OccId), ocVerification.DressCodeIds);
                        break;
                    case "GetMenuTypeJson":
                        strEvents = GetMenuTypeJson();
                        break;
                    case "GetDrinkTypeJson":
                        strEvents = GetDrinkTypeJson();
                        break;
                    case "GetDressCodeJson":
                        strEvents = GetDressCodeJson();
                        break;
                    case "GetOccMenu":
                        strEvents = GetOccMenu(Convert.ToInt32(ocVerification.OccId));
                        break;
                    case "GetOccDrink":
                        strEvents = GetOccDrink(Convert.ToInt32(ocVerification.OccId));
                        break;
                    case "GetOccDressCode":
                        strEvents = GetOccDressCode(Convert.ToInt32(ocVerification.OccId));
                        break;
                    case "GetUserEventList":
                        // The mobile number is the lookup key and is passed raw; it is not
                        // converted.
                        strEvents = GetUserEventList(ocVerification.mobileno);
                        break;
                    case "OccassionwiseUser":
                        strEvents = OccassionwiseUser(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetFilterGuest":
                        // Five integers in this order: guest status, menu id (from the Menu
                        // property), drink id, occasion, account.
                        strEvents = GetFilterGuest(Convert.ToInt32(ocVerification.GuestStatus), Convert.ToInt32(ocVerification.Menu),
                            Convert.ToInt32(ocVerification.DrinkId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "VenueNameLike":
                        // Both lookups pass the raw search text from VenueName or VenueAdd.
                        strEvents = VenueNameLike(ocVerification.VenueName);
                        break;
                    case "VenueAddressLike":
                        strEvents = VenueAddressLike(ocVerification.VenueAdd);
                        break;
                    case "OccUserCount":
                        strEvents = OccUserCount(Convert.ToInt32(ocVerification.OccId),
                            Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetOccTableList":
                        // Table reads go to the seating helper. AccountId fills the vEventId
                        // parameter and NTableId fills the table id.
                        strEvents = GetOccTableList(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetTableDetailsById":
                        strEvents = GetTableDetailsById(Convert.ToInt32(ocVerification.NTableId),
                            Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId),Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "UpdateChairsDetails":
                        // ChairsIds is a string list of chairs handed whole to the seating helper
                        // along with the acting user.
                        strEvents = UpdateChairsDetails(Convert.ToString(ocVerification.ChairsIds),
                            Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "DeleteChairUser":
                        // GuestId fills the parameter named vUserId, and UserId fills vUpdatedBy,
                        // so the removed guest and the acting user are separate values.
                        strEvents = DeleteChairUser(Convert.ToInt32(ocVerification.ChairId),Convert.ToInt32(ocVerification.NTableId),
                            Convert.ToInt32(ocVerification.GuestId),Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "DeleteChairUserAll":
                        strEvents = DeleteChairUserAll(
                            Convert.ToString(ocVerification.JsonList), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "UpdateTable":
                        // UpdateTable and UpdateTableYes receive identical arguments and call
                        // different ocEvent methods; the case name alone decides which one runs.
                        strEvents = UpdateTable(Convert.ToInt32(ocVerification.NTableId),Convert.ToInt32(ocVerification.TableType),
                            Convert.ToInt32(ocVerification.ChairsPerTable),Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "UpdateTableYes":
                        strEvents = UpdateTableYes(Convert.ToInt32(ocVerification.NTableId),
                            Convert.ToInt32(ocVerification.TableType), Convert.ToInt32(ocVerification.ChairsPerTable), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "EventwiseOccDetails":
                        strEvents = EventwiseOccDetails(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetEventOcc":
                        strEvents = GetEventOcc(Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "OccMenuStatusInValid":
                        // The Menu property here, and DrinkId in the next case, identify the entry
                        // whose status is changed for the occasion.
                        strEvents = OccMenuStatusInValid(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.Menu));
                        break;
                    case "OccDrinkStatusInValid":
                        strEvents = OccDrinkStatusInValid(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.DrinkId));
                        break;
                    case "CheckOccMenu":
                        // CheckOccMenu and checkOccDrink take the user first, then occasion, then
                        // item. The second case name starts with a lowercase c and must be sent
                        // that way.
                        strEvents = CheckOccMenu(Convert.ToInt32(ocVerification.UserId),
                            Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.Menu));
                        break;
                    case "checkOccDrink":
                        strEvents = checkOccDrink(Convert.ToInt32(ocVerification.UserId),
                            Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.DrinkId));
                        break;
                    case "StorePhotoAlbum":
                        // Creates an album from AlbumName for an occasion. AccountId fills
                        // vEventId and UserId is the creator.
                        strEvents = StorePhotoAlbum(ocVerification.AlbumName,Convert.ToInt32(ocVerification.OccId),
                            Convert.ToInt32(ocVerification.AccountId),Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetPhotoAlbumDetails":
                        strEvents = GetPhotoAlbumDetails(Convert.ToInt32(ocVerification.AccountId),Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "StoreAlbumAccess":
                        strEvents = StoreAlbumAccess(Convert.ToInt32(ocVerification.AlbumId),
                            ocVerification.GuestIds, Convert.ToInt32(ocVerification.AccountId),Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "StoreAlbumLikeComment":
                        // UserId fills vGuestId and cLike is parsed to an int. AccountId is passed
                        // as the event id.
                        strEvents = StoreAlbumLikeComment(Convert.ToInt32(ocVerification.AlbumId),
                            Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.cLike),
                                Convert.ToInt32(ocVerification.AlbumPhotoId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "StoreAlbumComment":
                        // This case passes EventId, not AccountId, as the last argument, and the
                        // comment text cComment is passed raw.
                        strEvents = StoreAlbumComment(Convert.ToInt32(ocVerification.AlbumId),
                            Convert.ToInt32(ocVerification.UserId), ocVerification.cComment,
                                Convert.ToInt32(ocVerification.AlbumPhotoId), Convert.ToInt32(ocVerification.EventId));
                        break;
                    case "StoreAlbumPhotos":
                        // The request name is plural, StoreAlbumPhotos, but it dispatches to the
                        // singular StoreAlbumPhoto method, which writes into albumImagePath.
                        strEvents = StoreAlbumPhoto(Convert.ToInt32(ocVerification.AlbumId),
                            ocVerification.ImageName, ocVerification.IdString, ocVerification.ImagePart,
                                ocVerification.BaseImage, albumImagePath, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetAlbumPhotos":
                        strEvents = GetAlbumPhotos(Convert.ToInt32(ocVerification.AlbumId));
                        break;
                    case "GetAlbumUserLikeCommentCount":
                        strEvents = GetAlbumUserLikeCommentCount(Convert.ToInt32(ocVerification.AlbumId),
                            Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetAlbumUserView":
                        strEvents = GetAlbumUserView(Convert.ToInt32(ocVerification.AlbumId),
                            Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetAlbumPhotosWithLimit":
                        // PageNo and Limit go to the photo helper for paged reads. GetPhotoComment
                        // below takes the same pair after the photo id.
                        strEvents = GetAlbumPhotosWithLimit(Convert.ToInt32(ocVerification.AlbumId),
                            Convert.ToInt32(ocVerification.PageNo), Convert.ToInt32(ocVerification.Limit), Convert.ToInt32(ocVerification.UserId),
                            Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetPhotoComment":
                        strEvents = GetPhotoComment(Convert.ToInt32(ocVerification.AlbumId), Convert.ToInt32(ocVerification.AlbumPhotoId),
                            Convert.ToInt32(ocVerification.PageNo), Convert.ToInt32(ocVerification.Limit),
                            Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "DeleteComment":
                        // CommentId is passed without conversion, unlike AlbumId.
                        strEvents = DeleteComment(Convert.ToInt32(ocVerification.AlbumId), ocVerification.CommentId);
                        break;
                    case "GetAlbumUserAccess":
                        strEvents = GetAlbumUserAccess(Convert.ToInt32(ocVerification.AlbumId),
                            Convert.ToInt32(ocVerification.AccountId), ocVerification.SearchString);
                        break;
                    case "UpdateAlbumUserAccess":
                        // PhotoLike, PhotoComment and PhotoUpload are parsed to ints and given, in
                        // that order, as the user's album permissions.
                        strEvents = UpdateAlbumUserAccess(Convert.ToInt32(ocVerification.AlbumId), Convert.ToInt32(ocVerification.UserId),
                            Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.PhotoLike),
                            Convert.ToInt32(ocVerification.PhotoComment), Convert.ToInt32(ocVerification.PhotoUpload)
                            );
                        break;
                    case "GetPhotoLikes":
                        strEvents = GetPhotoLikes(Convert.ToInt32(ocVerification.AlbumId), Convert.ToInt32(ocVerification.AlbumPhotoId));
                        break;
                    case "GetEventBrideGroom":
                        strEvents = GetEventBrideGroom(Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetEventTypeMaster":
                        strEvents = GetEventTypeMaster();
                        break;
                    case "GetEventSubTypeMaster":
                        // EventTypeId picks the subtypes to list. The next case lists occasions by
                        // EventSubTypeId and EntityType.
                        strEvents = GetEventSubTypeMaster(Convert.ToInt32(ocVerification.EventTypeId));
                        break;
                    case "GetEventSubTypeOcc":
                        strEvents = GetEventSubTypeOcc(Convert.ToInt32(ocVerification.EventSubTypeId),
                            Convert.ToInt32(ocVerification.EntityType));
                        break;
                    case "GetGroupTableDetailsById":
                        // Unlike most table cases, this one passes EventId rather than AccountId
                        // as the third argument.
                        strEvents = GetGroupTableDetailsById(
                            Convert.ToInt32(ocVerification.NTableId),Convert.ToInt32(ocVerification.OccId),Convert.ToInt32(ocVerification.EventId));
                        break;
                    case "StoreOccWiseTable":
                        // The request name StoreOccWiseTable reaches StoreGroupOccWiseTable, not
                        // the StoreOccWiseTable method of this class. Flag becomes vHeadFlag and
                        // TableIds is passed as a string.
                        strEvents = StoreGroupOccWiseTable(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.TableType),
                            Convert.ToInt32(ocVerification.NoOfTable), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AccountId), 
                            Convert.ToInt32(ocVerification.Group), Convert.ToString(ocVerification.TableIds), ocVerification.Flag);
                        break;
                    case "GetEventOccGroupList":
                        // Flag is parsed to int here and in the next case, and passed as the last
                        // argument.
                        strEvents = GetEventOccGroupList(Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.OccId),
                            Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.Flag));
                        break;
                    case "GetTableListByGroup":
                        strEvents = GetTableListByGroup(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId),
                            Convert.ToInt32(ocVerification.Group), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.Flag));
                        break;
                    case "UpdateTableNew":
                        // Like UpdateTable, but also carries TableName and goes to the seating
                        // helper instead of ocEvent.
                        strEvents = UpdateTableNew(Convert.ToInt32(ocVerification.NTableId), Convert.ToInt32(ocVerification.TableType),
                            Convert.ToInt32(ocVerification.ChairsPerTable), Convert.ToInt32(ocVerification.UserId),
                            ocVerification.TableName);
                        break;
                    case "UpdateOccAndGroupWiseTable":
                        // DeletedTables is passed raw as the final string, alongside the TableIds
                        // list and the single NTableId.
                        strEvents = UpdateOccAndGroupWiseTable(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.TableType),
                            Convert.ToInt32(ocVerification.NoOfTable), Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.Group),
                            Convert.ToString(ocVerification.TableIds), Convert.ToInt32(ocVerification.NTableId), Convert.ToInt32(ocVerification.UserId),
                            ocVerification.DeletedTables);
                        break;
                    case "GetUnSeatedUserList":
                        // Group decides which seating query runs: see GetUnSeatedUserList, which
                        // treats group 0 differently.
                        strEvents = GetUnSeatedUserList(
                            Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId),
                            Convert.ToInt32(ocVerification.Group), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetEventCurrentStatus":
                        strEvents = GetEventCurrentStatus(Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetAlbumUserAccessGroup":
                        strEvents = GetAlbumUserAccessGroup(Convert.ToInt32(ocVerification.AlbumId), Convert.ToInt32(ocVerification.AccountId),
                            ocVerification.SearchString, Convert.ToInt32(ocVerification.Group));
                        break;
                    case "GetSaveTheDateMaster":
                        strEvents = GetSaveTheDateMaster();
                        break;
                    case "GetSaveTheDateDateils":
                        // STDId and AccountId are passed without Convert, so they must already
                        // have the types the parameters take.
                        strEvents = GetSaveTheDateDateils(ocVerification.STDId, ocVerification.AccountId);
                        break;
                    case "SendTableNotification":
                        // Group is passed as a raw string here, as the list of group ids to
                        // notify, while other cases parse Group as a single int.
                        strEvents = SendTableNotification(ocVerification.Group,Convert.ToInt32(ocVerification.OccId), 
                            ocVerification.AccountId, Convert.ToInt32(ocVerification.UserId), gFolder);
                        break;
                    case "GetSaveTheDate":
                        strEvents = GetSaveTheDate(ocVerification.AccountId);
                        break;
                    case "GetEventSTDDetails":
                        strEvents = GetEventSTDDetails(ocVerification.STDId, ocVerification.AccountId);
                        break;
                    case "StoreSaveTheDateJson":
                        // CurrentJson is stored whole against the template id, with no parsing
                        // here.
                        strEvents = StoreSaveTheDateJson(ocVerification.STDId, ocVerification.CurrentJson);
                        break;
                    case "GetTableDetailsUser":
                        strEvents = GetTableDetailsUser(Convert.ToInt32(ocVerification.NTableId),
                            Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId),Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetAlbumUserAccessCount":
                        strEvents = GetAlbumUserAccessCount(
                            Convert.ToInt32(ocVerification.AlbumId), ocVerification.AccountId,
                            Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "StoreAlbumAccessAll":
                        strEvents = StoreAlbumAccessAll(Convert.ToInt32(ocVerification.AlbumId),
                            Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "StoreAlbumAccessGroup":
                        // Group is passed raw as a string of group ids together with GuestIds and
                        // SearchString.
                        strEvents = StoreAlbumAccessGroup(Convert.ToInt32(ocVerification.AlbumId), Convert.ToInt32(ocVerification.AccountId),
                            ocVerification.SearchString, ocVerification.Group, Convert.ToInt32(ocVerification.UserId), ocVerification.GuestIds);
                        break;
                    case "StoreAlbumCoverImage":
                        strEvents = StoreAlbumCoverImage(Convert.ToInt32(ocVerification.AlbumId),
                            ocVerification.ImageName, ocVerification.IdString, ocVerification.ImagePart,
                                ocVerification.BaseImage, albumCoverImagePath, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "StorePhotoAlbumWithOutImg":
                        // AlbumId is the last argument, after the creator.
                        strEvents = StorePhotoAlbumWithOutImg(ocVerification.AlbumName, Convert.ToInt32(
                            ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId), 
                                Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.AlbumId));
                        break;
                    case "DeleteOccHeadTable":
                        strEvents = DeleteOccHeadTable(Convert.ToInt32(ocVerification.OccId), 
                            Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.NTableId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetEventBrideGroomOccDate":
                        // OccId is passed as the raw string to the parameter vOccIds, unlike the
                        // int parse used in most cases.
                        strEvents = GetEventBrideGroomOccDate(Convert.ToInt32(ocVerification.AccountId), ocVerification.OccId);
                        break;
                    case "EventwiseOccDetailsRSVP":
                        // RSVPSchId is passed without conversion as the third argument.
                        strEvents = EventwiseOccDetailsRSVP(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId), ocVerification.RSVPSchId);
                        break;
                    case "DeleteAlbumWeb":
                        strEvents = DeleteAlbumWeb(Convert.ToInt32(ocVerification.AlbumId), Convert.ToInt32(ocVerification.OccId), 
                            Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "StoreSTDFavorite":
                        strEvents = StoreSTDFavorite(Convert.ToInt32(ocVerification.STDId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "StoreSTDSelect":
                        strEvents = StoreSTDSelect(Convert.ToInt32(ocVerification.STDId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "DeleteOccassion":
                        strEvents = DeleteOccassion(Convert.ToInt32(ocVerification.OccId), 
                            Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "ShiftTableChairDetails":
                        // GuestId fills the parameter named vUserId; OldChairNo and NewChairNo are
                        // the two seat numbers; UserId is recorded as vCreatedBy.
                        strEvents = ShiftTableChairDetails(Convert.ToInt32(ocVerification.GuestId),
                            Convert.ToInt32(ocVerification.OldChairNo), Convert.ToInt32(ocVerification.NewChairNo), 
                            Convert.ToInt32(ocVerification.NTableId), Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetAlbumAllUserAccess":
                        strEvents = GetAlbumAllUserAccess(Convert.ToInt32(ocVerification.AlbumId),Convert.ToInt32(ocVerification.AccountId),  Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetWODateOccList":
                        strEvents = GetWODateOccList(Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "UpdateOccPriority":
                        // Convert.ToString keeps OccId as text, and the helper receives it as
                        // vOccIds to reorder occasions.
                        strEvents = UpdateOccPriority(Convert.ToInt32(ocVerification.AccountId), Convert.ToString(ocVerification.OccId));
                        break;

                    case "GetOccManuDrink":
                        // The menu-and-drink cases below take free-text names (MenuName,
                        // DrinkName) as well as numeric ids.
                        strEvents = GetOccManuDrink(Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.OccId));
                        break;
                    case "StoreOccMenuNew":
                        strEvents = StoreOccMenuNew(Convert.ToInt32(ocVerification.OccId), 
                            ocVerification.MenuName, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "StoreOccDrinkNew":
                        strEvents = StoreOccDrinkNew(Convert.ToInt32(ocVerification.OccId), 
                            ocVerification.DrinkName, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "UpdateOccMenuNew":
                        // MenuIds is parsed as the single menu id being renamed. The drink variant
                        // below uses DrinkId instead.
                        strEvents = UpdateOccMenuNew(Convert.ToInt32(ocVerification.MenuIds), Convert.ToInt32(ocVerification.OccId),
                            ocVerification.MenuName, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "UpdateOccDrinkNew":
                        strEvents = UpdateOccDrinkNew(Convert.ToInt32(ocVerification.DrinkId), Convert.ToInt32(ocVerification.OccId),
                            ocVerification.DrinkName, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "DeleteOccMenuNew":
                        strEvents = DeleteOccMenuNew(Convert.ToInt32(ocVerification.MenuIds), Convert.ToInt32(ocVerification.OccId),
                             Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "DeleteOccDrinkNew":
                        strEvents = DeleteOccDrinkNew(Convert.ToInt32(ocVerification.DrinkId), Convert.ToInt32(ocVerification.OccId),
                             Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "UpdateOccasionMenuAll":
                        // Renames across the whole account: OldMenuName picks the entries and
                        // MenuName is the new text.
                        strEvents = UpdateOccasionMenuAll(Convert.ToInt32(ocVerification.AccountId),
                            ocVerification.MenuName, Convert.ToInt32(ocVerification.UserId), ocVerification.OldMenuName);
                        break;
                    case "UpdateOccasionDrinkAll":
                        strEvents = UpdateOccasionDrinkAll(Convert.ToInt32(ocVerification.AccountId),
                            ocVerification.DrinkName, Convert.ToInt32(ocVerification.UserId), ocVerification.OldDrinkName);
                        break;
                    case "DeleteOccMenuAll":
                        // Deletes by name across the account, not by id.
                        strEvents = DeleteOccMenuAll(Convert.ToInt32(ocVerification.AccountId),
                              ocVerification.MenuName, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "DeleteOccDrinkAll":
                        strEvents = DeleteOccDrinkAll(Convert.ToInt32(ocVerification.AccountId),
                              ocVerification.DrinkName, Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "GetOccMenuNew":
                        strEvents = GetOccMenuNew(Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetOccDrinkNew":
                        strEvents = GetOccDrinkNew(Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "GetOccMenuDataByOccId":
                        strEvents = GetOccMenuDataByOccId(Convert.ToInt32(ocVerification.OccId));
                        break;
                    case "GetOccDrinkDataByOccId":
                        strEvents = GetOccDrinkDataByOccId(Convert.ToInt32(ocVerification.OccId));
                        break;
                    case "GetOccMenuSearch":
                        // SearchString filters the account's menu or drink names.
                        strEvents = GetOccMenuSearch(Convert.ToInt32(ocVerification.AccountId), ocVerification.SearchString);
                        break;
                    case "GetOccDrinkSearch":
                        strEvents = GetOccDrinkSearch(Convert.ToInt32(ocVerification.AccountId), ocVerification.SearchString);
                        break;
                    case "DelOccMenuYes":
                        strEvents = DelOccMenuYes(Convert.ToInt32(ocVerification.OccId),
                            Convert.ToInt32(ocVerification.MenuIds), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "DelOccDrinkYes":
                        strEvents = DelOccDrinkYes(Convert.ToInt32(ocVerification.OccId),
                            Convert.ToInt32(ocVerification.DrinkId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "StoreOccMenuDrinkNew":
                        // MenuIds and DrinkIds are passed as raw strings. Flag and MWFlag become
                        // the menu and drink delete flags.
                        strEvents = StoreOccMenuDrinkNew(Convert.ToInt32(ocVerification.OccId),
                            ocVerification.MenuIds,ocVerification.DrinkIds,ocVerification.Flag,ocVerification.MWFlag, Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "DelOccMenuDrinkYes":
                        strEvents = DelOccMenuDrinkYes(Convert.ToInt32(ocVerification.OccId), ocVerification.MenuIds,
                            ocVerification.DrinkIds,  Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "StoreOccMenuDrinkNew1":
                        // The request name StoreOccMenuDrinkNew1 reaches AddRemoveOccMenuAndDrink,
                        // which takes separate add and delete id lists for menus and drinks.
                        strEvents = AddRemoveOccMenuAndDrink(
                            ocVerification.AddMenuIds, ocVerification.DelMenuIds, ocVerification.AddDrinkIds, 
                            ocVerification.DelDrinkIds, Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "CheckIsMenuAndDrinkAssigned":
                        // Takes the same delete lists as the previous case, so a client can check
                        // assignments before removing items.
                        strEvents = CheckIsMenuAndDrinkAssigned(ocVerification.DelMenuIds, ocVerification.DelDrinkIds, Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "AutoAssign":
                        // EventGroupId, NoOfChair and RoleId are passed without conversion.
                        // TableType is parsed and becomes the table-type argument.
                        strEvents = AutoAssign(Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.EventId), 
                            ocVerification.EventGroupId, Convert.ToInt32(ocVerification.UserId), ocVerification.NoOfChair, 
                            Convert.ToInt32(ocVerification.TableType), ocVerification.RoleId);
                        break;
                    case "GetDefaultImages":
                        strEvents = GetDefaultImages(Convert.ToInt32(ocVerification.EventId));
                        break;
                    case "GetAllDefImages":
                        // The only input is the extra-image folder; the request supplies no
                        // parameters here.
                        strEvents = GetAllDefImages(extraImagePath);
                        break;
                    case "StoreEventDefaultImage":
                        // ImageUrl and ImageName identify the chosen default image. eventimage and
                        // extraImagePath are given as the target and extra folders, and OccId
                        // comes last.
                        strEvents = StoreEventDefaultImage(Convert.ToInt32(ocVerification.EventId),ocVerification.ImageUrl,
                            ocVerification.ImageName,eventimage,extraImagePath,Convert.ToInt32(ocVerification.OccId));
                        break;
                    case "StorePhotoAlbumWithOutImgP2":
                        // OccIds is taken as text, and CallFlag is parsed to an int and selects
                        // the helper's mode.
                        strEvents = StorePhotoAlbumWithOutImgP2(Convert.ToInt32(ocVerification.AlbumId), Convert.ToString(ocVerification.OccIds),  Convert.ToInt32(ocVerification.AccountId),
                            Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.CallFlag), ocVerification.GuestIds);
                        break;
                    case "GetAlbumDetByAlbumId":
                        strEvents = GetAlbumDetByAlbumId(Convert.ToInt32(ocVerification.AlbumId));
                        break;
                    case "DeleteAlbumImage":
                        // RoleId is passed unconverted with the album, photo, user and event ids.
                        strEvents = DeleteAlbumImage(Convert.ToInt32(ocVerification.AlbumId), Convert.ToInt32(ocVerification.AlbumPhotoId),
                            Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.EventId), ocVerification.RoleId);
                        break;
                    case "GetAlbumUserViewActivityLog":
                        strEvents = GetAlbumUserViewActivityLog(Convert.ToInt32(ocVerification.AlbumId),
                            Convert.ToInt32(ocVerification.AccountId), Convert.ToInt32(ocVerification.UserId));
                        break;
                    case "DeleteSaveTheDateTemplate":
                        // The request name DeleteSaveTheDateTemplate reaches DeleteSTDTemplate.
                        strEvents = DeleteSTDTemplate(Convert.ToInt32(ocVerification.STDId), Convert.ToInt32(ocVerification.EventId), 
                            Convert.ToInt32(ocVerification.UserId), ocVerification.RoleId);
                        break;
                    case "GetTableCountDataById":
                        strEvents = GetTableCountDataById(Convert.ToInt32(ocVerification.NTableId),
                            Convert.ToInt32(ocVerification.OccId), Convert.ToInt32(ocVerification.AccountId));
                        break;
                    case "UpdatePhotoPubApprStatus":
                        // JsonList carries the photo approval entries. The delete case below adds
                        // AlbumId as a fifth argument.
                        strEvents = UpdatePhotoPubApprStatus(ocVerification.JsonList, Convert.ToInt32(ocVerification.UserId), 
                            Convert.ToInt32(ocVerification.EventId), ocVerification.RoleId);
                        break;
                    case "DeletePhotoPubApprStatus":
                        strEvents = DeletePhotoPubApprStatus(ocVerification.JsonList, Convert.ToInt32(ocVerification.UserId), 
                            Convert.ToInt32(ocVerification.EventId), ocVerification.RoleId, Convert.ToInt32(ocVerification.AlbumId));
                        break;
                    case "GetPhotoPublishAppData":
                        // Status and Flag are passed unconverted; Status becomes the
                        // request-status filter.
                        strEvents = GetPhotoPublishAppData(ocVerification.Status,ocVerification.Flag, Convert.ToInt32(ocVerification.AlbumId), 
                            Convert.ToInt32(ocVerification.UserId), Convert.ToInt32(ocVerification.EventId));
                        break;
                    case "GetGuestPhotoPublAppData":
                        strEvents = GetGuestPhotoPublAppData(ocVerification.Status, Convert.ToInt32(ocVerification.UserId),
                             Convert.ToInt32(ocVerification.EventId), Convert.ToInt32(ocVerification.AlbumId));
                        break;
                    
                }

                // Encrypts whatever the case produced, including a wrapper's plain-text error
                // message or an empty string from an unmatched Function. A null return means
                // encryption failed, and it is turned into an exception.
                string encryptedJson = ocVerification.GetEncryptedJson(strEvents);
                if (encryptedJson == null)
                {
                    if (ocVerification.ErrorFlag)
                    {
                        throw new Exception("GetEncryptedJson" + ocVerification.ErrorLog);
                    }
                    else
                    {
                        throw new Exception("Unknown Exception in GetEncryptedJson");
                    }
                }

                return encryptedJson;
            }
            catch (Exception ex)
            {
                // Reached by failures in decryption, validation, argument conversion or
                // encryption, since wrappers catch their own errors. The message is prefixed with
                // "Events :", serialised to JSON by giveJson and encrypted, so the caller always
                // receives encrypted text.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                string output = string.Empty;
                output = giveJson("Events :" + ex.Message);
                return ocVerification.GetEncryptedJson(output);
            }
        }

        /// <summary>
        /// Strict form: any empty string from the photo helper becomes an exception carrying
        /// ocPhoto.ErrorLog. Status from the request arrives as vReqStatus. Error text begins with
        /// "StorePhotoPublishAppr :".
        /// </summary>
        public string GetGuestPhotoPublAppData(int vReqStatus,  int vUserId, int vEventId, int vAlbumId)
        {
            try
            {
                string output = ocPhoto.GetGuestPhotoPublAppData(vReqStatus, vUserId, vEventId, vAlbumId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "StorePhotoPublishAppr :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper over the photo helper; vFlag is the request Flag, passed after
        /// vReqStatus. Errors share the "StorePhotoPublishAppr :" prefix with
        /// GetGuestPhotoPublAppData.
        /// </summary>
        public string GetPhotoPublishAppData(int vReqStatus, int vFlag, int vAlbumId, int vUserId, int vEventId)
        {
            try
            {
                string output = ocPhoto.GetPhotoPublishAppData(vReqStatus, vFlag, vAlbumId, vUserId, vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "StorePhotoPublishAppr :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper. vPhPubApprJson is the request's JsonList, passed unparsed, and RoleId is
        /// forwarded so the helper can apply it.
        /// </summary>
        public string UpdatePhotoPubApprStatus(string vPhPubApprJson, int vUserId, int vEventId, int RoleId)
        {
            try
            {
                string output = ocPhoto.UpdatePhotoPubApprStatus(vPhPubApprJson, vUserId, vEventId, RoleId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "UpdatePhotoPubApprStatus :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper with the same inputs as UpdatePhotoPubApprStatus plus vAlbumId; an empty
        /// reply yields "DeletePhotoPubApprStatus :" plus ErrorLog.
        /// </summary>
        public string DeletePhotoPubApprStatus(string vPhPubApprJson, int vUserId, int vEventId, int RoleId, int vAlbumId)
        {
            try
            {
                string output = ocPhoto.DeletePhotoPubApprStatus(vPhPubApprJson, vUserId, vEventId, RoleId, vAlbumId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "DeletePhotoPubApprStatus :" + err.Message;
            }
        }


        /// <summary>
        /// Strict wrapper over the save-the-date helper; the template, event, user and role ids
        /// pass through unchanged.
        /// </summary>
        public string DeleteSTDTemplate(int vSTDId, int vEventId, int vUserId, int RoleId)
        {
            try
            {
                string output = ocSTD.DeleteSTDTemplate(vSTDId, vEventId, vUserId, RoleId);
                if (output == string.Empty)
                {
                    throw new Exception(ocSTD.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "DeleteSTDTemplate :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper over ocPhoto.DeleteAlbumImage. Its error text starts with "GetEventOcc
        /// :", the same prefix as GetEventOcc.
        /// </summary>
        public string DeleteAlbumImage(int vAlbumId, int vPhotoId, int vUserId, int vEventId, int vRoleId)
        {
            try
            {
                string output = ocPhoto.DeleteAlbumImage(vAlbumId,vPhotoId,vUserId,vEventId, vRoleId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetEventOcc :" + err.Message;
            }
        }
        
        /// <summary>
        /// Flag-checked form: an empty allocation result becomes an error only when
        /// ocAutoAss.ErrorFlag is set; otherwise the empty string is returned, and Events encrypts
        /// it like a success.
        /// </summary>
        public string AutoAssign(int vOccId, int vEventId, int vGroupId, int vUserId, int NoOfChair, int TblType, int vRoleId)
        {
            try
            {
                string output = ocAutoAss.AutoAssignTable(vOccId, vEventId, vGroupId, vUserId, NoOfChair, TblType, vRoleId);
                if (output == string.Empty)
                {
                    if (ocAutoAss.ErrorFlag)
                    {
                        throw new Exception(ocAutoAss.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "AutoAssign: " + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked wrapper over ocEvent.GetDefImgList. Error text uses the prefix "AutoAssign:
        /// ".
        /// </summary>
        public string GetDefaultImages(int vEventId)
        {
            try
            {
                string output = ocEvent.GetDefImgList(vEventId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "AutoAssign: " + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked wrapper over the photo helper. Error text also begins with "AutoAssign: ".
        /// </summary>
        public string GetAlbumDetByAlbumId(int vAlbumId)
        {
            try
            {
                string output = ocPhoto.GetAlbumDetByAlbumId(vAlbumId);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "AutoAssign: " + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked wrapper; vExtraImage is the extra-image folder built in Events and passed
        /// unchanged to the helper.
        /// </summary>
        public string GetAllDefImages(string vExtraImage)
        {
            try
            {

                string output = ocEvent.GetAllDefImages(vExtraImage);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetAllDefImages: " + err.Message;
            }
        }
        #endregion
        /// <summary>
        /// converts the object to string in the form of json
        /// </summary>
        private string giveJson(object convertme)
        {
            // Jayrock serialises a string argument as a quoted JSON string literal, so the message
            // Events :x becomes "Events :x" with surrounding quotes and escaped special
            // characters.
            string jsonServerData = JsonConvert.ExportToString(convertme);
            return jsonServerData;
        }

        /// <summary>
        /// Strict wrapper: the venue list must come back non-empty, otherwise ocEvent.ErrorLog is
        /// reported with the "GetVenueMasterJson :" prefix.
        /// </summary>
        public string GetVenueMasterJson()
        {
            try
            {
                string output = ocEvent.VenueMasterJson();
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetVenueMasterJson :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper for the table-type list, with the same empty-means-error rule as the
        /// venue list.
        /// </summary>
        public string GetTableTypeJson()
        {
            try
            {
                string output = ocEvent.TableTypeJson();
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetTableTypeJson :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked wrapper. The helper receives vVenueName and vVenueAdd before vAccountId, an
        /// order different from this method's own parameters, so keep the two lists in step when
        /// editing either signature.
        /// </summary>
        public string StoreEventMaster(int vVenueId, DateTime vEventDate,DateTime vEventTime, 
            string vEventName, string vDiscription, int vCreatedBy, int vTableType, int vNoOfTable, 
            int vChairsPerTable, int vAccountId, string vVenueName, string vVenueAdd, string vDefaultOccImagePath
            , string vImgPath, string DefaultPath)
        {
            try
            {
                string output = ocEvent.StoreEventMaster(vVenueId, vEventDate,vEventTime,vEventName, 
                vDiscription, vCreatedBy, vTableType, vNoOfTable, vChairsPerTable, vVenueName, vVenueAdd, vAccountId, vDefaultOccImagePath, vImgPath, DefaultPath);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreEventMaster: " + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper: an account with no events produces an empty string, which is reported as
        /// an error carrying ErrorLog.
        /// </summary>
        public string EventMasterJson(int vAccountId)
        {
            try
            {
                string output = ocEvent.EventMasterJson(vAccountId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "EventMasterJson :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper keyed by event and account; the arguments go to the helper in the same
        /// order.
        /// </summary>
        public string EventDetailsByIdJson(int vEventId,int vAccountId)
        {
            try
            {
                string output = ocEvent.EventDetailsByIdJson(vEventId, vAccountId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "EventDetailsByIdJson :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked wrapper. Unlike StoreEventMaster, the arguments go to the helper in this
        /// method's own order, ending with the Google JSON folder path.
        /// </summary>
        public string UpdateEventMaster(int vEventId, int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName,
            string vDiscription,int vCreatedBy, int vTableType, int vNoOfTable, int vChairsPerTable, int vAccountId, string vVenueName, string vVenueAdd,string vGFolderPath)
        {
            try
            {
                string output = ocEvent.UpdateEventMaster(vEventId,vVenueId, vEventDate, vEventTime, vEventName,
            vDiscription, vCreatedBy, vTableType, vNoOfTable, vChairsPerTable, vAccountId, vVenueName, vVenueAdd, vGFolderPath);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "UpdateEventMaster: " + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked wrapper for choosing a default image. Errors are labelled "StoreEventImage
        /// :", the same label as StoreEventImage.
        /// </summary>
        public string StoreEventDefaultImage(int vEventId, string ImageUrl, string vImageName, string vImgPath, string vExtraImage, int vOccId)
        {
            try
            {

                string output = ocEvent.StoreEventDefaultImage(
                    vEventId, ImageUrl, vImageName, vImgPath, vExtraImage,vOccId);
                 if (output == string.Empty)
                 {
                     if (ocEvent.ErrorFlag)
                     {
                         throw new Exception(ocEvent.ErrorLog);
                     }
                 }
                return output;
            }
            catch (Exception err)
            {

                return "StoreEventImage :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked wrapper. The image-part fields are handed to ocEvent unchanged with the
        /// event image folder.
        /// </summary>
        public string StoreEventImage(int vEventId, string vImageName, string IdString, string ImagePart, string vBaseImage, string vImgPath)
        {
            try
            {

                string output = ocEvent.StoreEventImage(
                    vEventId, vImageName, IdString, ImagePart, vBaseImage, vImgPath);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreEventImage :" + err.Message;
            }
        }

        /// <summary>
        /// Calls the four-argument ocEvent.StoreOccMenuNew, not the three-argument one used by this
        /// class's StoreOccMenuNew. The dispatcher fills vEventId with AccountId. Flag-checked.
        /// </summary>
        public string StoreOccMenu(int vOccId, int vMenuIds, int vDelFlag, int vEventId)
        {
            try
            {
                string output = ocEvent.StoreOccMenuNew(vOccId, vMenuIds, vDelFlag, vEventId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreOccMenu :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked wrapper; the dispatcher supplies AccountId as vEventId and MenuIds as
        /// vMenuId.
        /// </summary>
        public string DelOccMenuYes(int vOccId, int vMenuId, int vEventId)
        {
            try
            {
                string output = ocEvent.DelOccMenuYes(vOccId, vMenuId, vEventId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "DelOccMenuYes :" + err.Message;
            }
        }

        /// <summary>
        /// The drink counterpart of StoreOccMenu: it calls the four-argument
        /// ocEvent.StoreOccDrinkNew and is flag-checked.
        /// </summary>
        public string StoreOccDrink(int vOccId, int vDrinkIds, int vDelFlag, int vEventId)
        {
            try
            {
                string output = ocEvent.StoreOccDrinkNew(vOccId, vDrinkIds, vDelFlag, vEventId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreOccDrink :" + err.Message;
            }
        }


        /// <summary>
        /// Flag-checked drink counterpart of DelOccMenuYes, with the same argument order.
        /// </summary>
        public string DelOccDrinkYes(int vOccId, int vDrinkId, int vEventId)
        {
            try
            {
                string output = ocEvent.DelOccDrinkYes(vOccId, vDrinkId, vEventId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "DelOccDrinkYes :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked; the dress-code id list stays a string all the way to the helper.
        /// </summary>
        public string StoreOccDress(int vOccId, string vDressCodeIds)
        {
            try
            {
                string output = ocEvent.StoreOccDress(vOccId, vDressCodeIds);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreOccDress :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked read of menu types. An empty list with ErrorFlag clear is returned as an
        /// empty string.
        /// </summary>
        public string GetMenuTypeJson()
        {
            try
            {
                string output = ocEvent.GetMenuTypeJson();
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetMenuTypeJson :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked read of drink types, same rule as the menu types.
        /// </summary>
        public string GetDrinkTypeJson()
        {
            try
            {
                string output = ocEvent.GetDrinkTypeJson();
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetDrinkTypeJson :" + err.Message;
            }
        }


        /// <summary>
        /// Flag-checked read of dress codes.
        /// </summary>
        public string GetDressCodeJson()
        {
            try
            {
                string output = ocEvent.GetDressCodeJson();
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetDressCodeJson :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked read of one occasion's menus.
        /// </summary>
        public string GetOccMenu(int vOccId)
        {
            try
            {
                string output = ocEvent.GetOccMenu(vOccId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetOccMenu :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked read of one occasion's drinks.
        /// </summary>
        public string GetOccDrink(int vOccId)
        {
            try
            {
                string output = ocEvent.GetOccDrink(vOccId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetOccDrink :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked read of one occasion's dress codes.
        /// </summary>
        public string GetOccDressCode(int vOccId)
        {
            try
            {
                string output = ocEvent.GetOccDressCode(vOccId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetOccDressCode :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper: a mobile number with no events yields an empty string and so an error
        /// message, not an empty list.
        /// </summary>
        public string GetUserEventList(string vMobileNumber)
        {
            try
            {
                string output = ocEvent.GetUserEventList(vMobileNumber);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetUserEventList :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper listing users for an occasion within the account passed in vAccountId.
        /// </summary>
        public string OccassionwiseUser(int vOccId, int vAccountId)
        {
            try
            {
                string output = ocEvent.OccassionwiseUser(vOccId,vAccountId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "OccassionwiseUser :" + err.Message;
            }
        }


        /// <summary>
        /// Strict wrapper; all five filters go to ocEvent.GetFilterGuest in the order received.
        /// </summary>
        public string GetFilterGuest(int vGuestStatus, int vMenuId, int vDrinkId, int vOccId, int vAccountId)
        {
            try
            {
                string output = ocEvent.GetFilterGuest(vGuestStatus,  vMenuId,  vDrinkId,  vOccId,vAccountId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetFilterGuest :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked, so a venue-name search with no matches can return an empty string instead
        /// of an error.
        /// </summary>
        public string VenueNameLike(string vVenueName)
        {
            try
            {
                string output = ocEvent.VenueNameLike(vVenueName);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "VenueNameLike :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked address search; it follows the same empty-result rule as VenueNameLike.
        /// </summary>
        public string VenueAddressLike(string vVenueAdd)
        {
            try
            {
                string output = ocEvent.VenueAddressLike(vVenueAdd);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "VenueAddressLike :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper: the count must come back as a non-empty string.
        /// </summary>
        public string OccUserCount(int vOccId,int vAccountId)
        {
            try
            {
                string output = ocEvent.OccUserCount(vOccId,vAccountId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "OccUserCount :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked wrapper over ocEvent.StoreOccWiseTable. The dispatcher's StoreOccWiseTable
        /// case does not call it; that case runs StoreGroupOccWiseTable.
        /// </summary>
        public string StoreOccWiseTable(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vCreatedBy,int vEventId)
        {
            try
            {
                string output = ocEvent.StoreOccWiseTable(vOccId, vTableType, vNoOfTable, vChairsPerTable, vCreatedBy,vEventId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreOccWiseTable :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper over the seating helper; errors carry ocTaCha.ErrorLog.
        /// </summary>
        public string GetOccTableList(int vOccId,int vEventId)
        {
            try
            {
                string output = ocTaCha.GetOccTableList(vOccId,vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetOccTableList :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; table, occasion, event and user ids go to ocTaCha in this order.
        /// </summary>
        public string GetTableDetailsById(int vTableId, int vOccId, int vEventId, int vUserId)
        {
            try
            {
                string output = ocTaCha.GetTableDetailsById(vTableId, vOccId,vEventId,vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetTableDetailsById :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; vCreatedBy comes from the request UserId and vEventId from AccountId.
        /// </summary>
        public string UpdateChairsDetails(string vChairsIds, int vCreatedBy, int vOccId,int vEventId)
        {
            try
            {
                string output = ocTaCha.UpdateChairsDetails(vChairsIds,vCreatedBy,vOccId,vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "UpdateChairsDetails :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper for removing several chair assignments at once. Its error label is
        /// "DeleteChairUser :", shared with the single-chair method.
        /// </summary>
        public string DeleteChairUserAll(string vJsonList, int vUpdatedBy)
        {
            try
            {
                string output = ocTaCha.DeleteChairUserAll(vJsonList, vUpdatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "DeleteChairUser :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; vUserId is the guest being unseated and vUpdatedBy the acting user.
        /// </summary>
        public string DeleteChairUser(int vChairId, int vTableId, int vUserId, int vUpdatedBy)
        {
            try
            {
                string output = ocTaCha.DeleteChairUser(vChairId, vTableId,vUserId,vUpdatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "DeleteChairUser :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked table edit via ocEvent.UpdateTable.
        /// </summary>
        public string UpdateTable(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy)
        {
            try
            {
                string output = ocEvent.UpdateTable(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "UpdateTable :" + err.Message;
            }
        }
        /// <summary>
        /// Flag-checked; identical inputs to UpdateTable, but it calls ocEvent.UpdateTableYes.
        /// </summary>
        public string UpdateTableYes(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy)
        {
            try
            {
                string output = ocEvent.UpdateTableYes(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "UpdateTableYes :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; vEventId receives the request AccountId.
        /// </summary>
        public string EventwiseOccDetails(int vEventId, int vUserId)
        {
            try
            {
                string output = ocEvent.EventwiseOccDetails(vEventId,vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "EventwiseOccDetails :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper listing occasions for vEventId, which the dispatcher fills from
        /// AccountId.
        /// </summary>
        public string GetEventOcc(int vEventId)
        {
            try
            {
                string output = ocEvent.GetEventOcc(vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetEventOcc :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; the result must be a non-empty string.
        /// </summary>
        public string OccMenuStatusInValid(int vOccId, int vMenuId)
        {
            try
            {
                string output = ocEvent.OccMenuStatusInValid(vOccId,vMenuId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "OccMenuStatusInValid :" + err.Message;
            }
        }


        /// <summary>
        /// Strict drink counterpart of OccMenuStatusInValid.
        /// </summary>
        public string OccDrinkStatusInValid(int vOccId, int vDrinkId)
        {
            try
            {
                string output = ocEvent.OccDrinkStatusInValid(vOccId,vDrinkId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "OccDrinkStatusInValid :" + err.Message;
            }
        }


        /// <summary>
        /// Strict wrapper; the arguments go in user, occasion, menu order.
        /// </summary>
        public string CheckOccMenu(int vUserId, int vOccId, int vMenuId)
        {
            try
            {
                string output = ocEvent.CheckOccMenu(vUserId,vOccId,vMenuId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "CheckOccMenu :" + err.Message;
            }
        }


        /// <summary>
        /// Strict drink counterpart of CheckOccMenu, reached by the lowercase request name
        /// checkOccDrink.
        /// </summary>
        public string checkOccDrink(int vUserId, int vOccId, int vDrinkId)
        {
            try
            {
                string output = ocEvent.checkOccDrink(vUserId, vOccId, vDrinkId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "checkOccDrink :" + err.Message;
            }
        }


        /// <summary>
        /// Strict wrapper creating an album; errors carry ocPhoto.ErrorLog.
        /// </summary>
        public string StorePhotoAlbum(string vAlbumName, int vOccId, int vEventId, int vUserId)
        {
            try
            {
                string output = ocPhoto.StorePhotoAlbum(vAlbumName,vOccId,vEventId,vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "StorePhotoAlbum :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper listing albums for an event and user.
        /// </summary>
        public string GetPhotoAlbumDetails(int vEventId,int vUserId)
        {
            try
            {
                string output = ocPhoto.GetPhotoAlbumDetails(vEventId,vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetPhotoAlbumDetails :" + err.Message;
            }
        }


        /// <summary>
        /// Flag-checked, so an empty reply with ErrorFlag clear passes through as an empty string.
        /// </summary>
        public string StoreAlbumAccess(int vAlbumId, string vUserIds, int vEventId, int vUserId)
        {
            try
            {
                string output = ocPhoto.StoreAlbumAccess(vAlbumId, vUserIds,vEventId,vUserId);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreAlbumAccess :" + err.Message;
            }
        }

   #region Photo Album
   
        /// <summary>
        /// Flag-checked; vLike is the parsed cLike value and vGuestId the acting user.
        /// </summary>
        public string StoreAlbumLikeComment(int vAlbumId, int vGuestId,
            int vLike, int vAlbumPhotoId, int vEventId)
        {
            try
            {
                string output = ocPhoto.StoreAlbumLikeComment(vAlbumId, vGuestId,
                    vLike, vAlbumPhotoId, vEventId);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreAlbumLikeComment :" + err.Message;
            }
        }
        /// <summary>
        /// Flag-checked; the comment text is passed unchanged.
        /// </summary>
        public string StoreAlbumComment(int vAlbumId, int vGuestId,
          string vComment, int vAlbumPhotoId, int vEventId)
        {
            try
            {
                string output = ocPhoto.StoreAlbumComment(vAlbumId, vGuestId,
                    vComment, vAlbumPhotoId, vEventId);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreAlbumComment :" + err.Message;
            }
        }
        /// <summary>
        /// Flag-checked upload of one album photo part into the album image folder, with vCreatedBy
        /// from the request UserId.
        /// </summary>
        public string StoreAlbumPhoto(int vAlbumId, string vPhotoName, string IdString, string ImagePart, string vBaseImage, string vImgPath, int vCreatedBy)
        {
            try
            {

                string output = ocPhoto.StoreAlbumPhoto(
                    vAlbumId, vPhotoName, IdString, ImagePart, vBaseImage, vImgPath, vCreatedBy);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreAlbumPhoto :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked; same part fields as StoreAlbumPhoto, but it targets the album cover folder
        /// and calls StoreAlbumCoverImage.
        /// </summary>
        public string StoreAlbumCoverImage(int vAlbumId, string vPhotoName, string IdString, string ImagePart, string vBaseImage, string vImgPath, int vCreatedBy)
        {
            try
            {

                string output = ocPhoto.StoreAlbumCoverImage(
                    vAlbumId, vPhotoName, IdString, ImagePart, vBaseImage, vImgPath, vCreatedBy);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreAlbumCoverImage :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper: an album with no photos produces an error message, not an empty list.
        /// </summary>
        public string GetAlbumPhotos(int vAlbumId)
        {
            try
            {
                string output = ocPhoto.GetAlbumPhotos(vAlbumId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetAlbumPhotos :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper for an album's like and comment counts per user.
        /// </summary>
        public string GetAlbumUserLikeCommentCount(int vAlbumId, int vEventId, int vUserId)
        {
            try
            {
                string output = ocPhoto.GetAlbumUserLikeCommentCount(vAlbumId,vEventId,vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetAlbumUserLikeCommentCount :" + err.Message;
            }
        }


        /// <summary>
        /// Strict wrapper for the album view activity log.
        /// </summary>
        public string GetAlbumUserViewActivityLog(int vAlbumId, int vEventId, int vUserId)
        {
            try
            {
                string output = ocPhoto.GetAlbumUserViewActivityLog(vAlbumId, vEventId, vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetAlbumUserViewActivityLog :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper that calls ocPhoto.GetAlbumUserViewNew, not a method named
        /// GetAlbumUserView.
        /// </summary>
        public string GetAlbumUserView(int vAlbumId, int vEventId, int vUserId)
        {
            try
            {
                string output = ocPhoto.GetAlbumUserViewNew(vAlbumId, vEventId, vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetAlbumUserView :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper: a page beyond the last one returns an empty string and so an error
        /// message.
        /// </summary>
        public string GetAlbumPhotosWithLimit(int vAlbumId, int vPageNo, int vLimit, int vUserId, int vEventId)
        {
            try
            {
                string output = ocPhoto.GetAlbumPhotosWithLimit(vAlbumId,vPageNo,vLimit, vUserId,vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetAlbumPhotosWithLimit :" + err.Message;
            }
        }
        /// <summary>
        /// Strict paged comment read; page number and limit come after the album and photo ids.
        /// </summary>
        public string GetPhotoComment(int vAlbumId, int vAlbumPhotoId, int vPageNo, int vLimit, int vUserId)
        {
            try
            {
                string output = ocPhoto.GetPhotoComment(vAlbumId,vAlbumPhotoId,vPageNo,vLimit,vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetPhotoComment :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper removing one comment from an album.
        /// </summary>
        public string DeleteComment(int vAlbumId, int vCommentId)
        {
            try
            {
                string output = ocPhoto.DeleteComment(vAlbumId, vCommentId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "DeleteComment :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; vSearchStr narrows the access list.
        /// </summary>
        public string GetAlbumUserAccess(int vAlbumId, int vEventId, string vSearchStr)
        {
            try
            {
                string output = ocPhoto.GetAlbumUserAccess(vAlbumId,vEventId,vSearchStr);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetAlbumUserAccess :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; the three permission integers go in like, comment, upload order.
        /// </summary>
        public string UpdateAlbumUserAccess(int vAlbumId, int vUserId, int vEventId, int vPhotoLike, int vPhotoComment, int vPhotoUpload)
        {
            try
            {
                string output = ocPhoto.UpdateAlbumUserAccess(vAlbumId, vUserId, vEventId, vPhotoLike,vPhotoComment,vPhotoUpload);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "UpdateAlbumUserAccess :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper listing likes on one album photo.
        /// </summary>
        public string GetPhotoLikes(int vAlbumId, int vAlbumPhotoId)
        {
            try
            {
                string output = ocPhoto.GetPhotoLikes(vAlbumId,vAlbumPhotoId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetPhotoLikes :" + err.Message;
            }
        }
        #endregion
        /// <summary>
        /// Strict wrapper over ocTaCha.GetTableCountDataById. Error text is labelled
        /// "GetOccTableDetails :".
        /// </summary>
        public string GetTableCountDataById(int vTableId, int vOccId, int vEventId)
        {
            try
            {
                string output = ocTaCha.GetTableCountDataById(vTableId, vOccId, vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetOccTableDetails :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; vEventId receives the request AccountId.
        /// </summary>
        public string GetEventBrideGroom(int vEventId)
        {
            try
            {
                string output = ocEvent.GetEventBrideGroom(vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetEventBrideGroom :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper for the event type master list.
        /// </summary>
        public string GetEventTypeMaster()
        {
            try
            {
                string output = ocEvent.GetEventTypeMaster();
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetEventTypeMaster :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper listing subtypes of vEventTypeId.
        /// </summary>
        public string GetEventSubTypeMaster(int vEventTypeId)
        {
            try
            {
                string output = ocEvent.GetEventSubTypeMaster(vEventTypeId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetEventSubTypeMaster :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper listing occasions for a subtype and entity type.
        /// </summary>
        public string GetEventSubTypeOcc(int vEventSubTypeId, int vEntityType)
        {
            try
            {
                string output = ocEvent.GetEventSubTypeOcc(vEventSubTypeId, vEntityType);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetEventSubTypeOcc :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper; vEventId comes from the request EventId.
        /// </summary>
        public string GetGroupTableDetailsById(int vTableId, int vOccId, int vEventId)
        {
            try
            {
                string output = ocTaCha.GetGroupTableDetailsById(vTableId, vOccId, vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetGroupTableDetailsById :" + err.Message;
            }
        }
        /// <summary>
        /// Flag-checked wrapper over ocTaCha.StoreOccAndGroupWiseTable. vHeadFlag and the TableIds
        /// string are the last two arguments.
        /// </summary>
        public string StoreGroupOccWiseTable(int vOccId, int vTableType, int vNoOfTable, int vCreatedBy, int vEventId, int GroupId, string TableIds, int vHeadFlag)
        {
            try
            {
                string output = ocTaCha.StoreOccAndGroupWiseTable(vOccId, vTableType, vNoOfTable, vCreatedBy, vEventId,  GroupId, TableIds, vHeadFlag);
                if (output == string.Empty)
                {
                    if (ocTaCha.ErrorFlag)
                    {
                        throw new Exception(ocTaCha.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreGroupOccWiseTable :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; vFlag is passed last to the seating helper.
        /// </summary>
        public string GetEventOccGroupList(int userId, int vOccId, int vEventId, int vFlag)
        {
            try
            {
                string output = ocTaCha.GetEventOccGroupList(userId, vOccId, vEventId, vFlag);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetEventOccGroupList :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper listing a group's tables for an occasion.
        /// </summary>
        public string GetTableListByGroup(int vOccId, int vEventId, int grpid, int vUserId, int vFlag)
        {
            try
            {
                string output = ocTaCha.GetTableListByGroup(vOccId, vEventId, grpid, vUserId, vFlag);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetTableListByGroup :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked table edit through the seating helper. Its error label "UpdateTable :"
        /// matches UpdateTable's.
        /// </summary>
        public string UpdateTableNew(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy, string tablename)
        {
            try
            {
                string output = ocTaCha.UpdateTableNew(vTableId, vTableTypeId, vNoOfChair, vUpdatedBy, tablename);
                if (output == string.Empty)
                {
                    if (ocTaCha.ErrorFlag)
                    {
                        throw new Exception(ocTaCha.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "UpdateTable :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked. userid is passed twice, fourth and ninth in the helper call, with
        /// occtableid and vDelTable around it.
        /// </summary>
        public string UpdateOccAndGroupWiseTable(int vOccId, int vTableType, int vNoOfTable, int vEventId, int GroupId, string tablearray, int occtableid, int userid, string vDelTable)
        {
            try
            {
                string output = ocTaCha.UpdateOccAndGroupWiseTable(vOccId, vTableType, vNoOfTable,userid, vEventId, GroupId, tablearray,occtableid, userid, vDelTable);
                if (output == string.Empty)
                {
                    if (ocTaCha.ErrorFlag)
                    {
                        throw new Exception(ocTaCha.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "UpdateOccAndGroupWiseTable :" + err.Message;
            }
        }

        /// <summary>
        /// Chooses between two seating queries by group id; both branches apply the flag check to
        /// their result.
        /// </summary>
        public string GetUnSeatedUserList(int vOccId, int vEventId, int vGroupId, int vUserId)
        {
            try
            {
                // Group id 0 sends the call to GetUnSeatedUserListForFavorite; every other value,
                // negatives included, uses GetUnSeatedUserList.
                if (vGroupId == 0)
                {
                    string output = ocTaCha.GetUnSeatedUserListForFavorite(vOccId, vEventId, vGroupId, vUserId);
                    if (output == string.Empty)
                    {
                        if (ocTaCha.ErrorFlag)
                        {
                            throw new Exception(ocTaCha.ErrorLog);
                        }
                    }
                    return output;
                }
                else
                {
                    string output = ocTaCha.GetUnSeatedUserList(vOccId,vEventId,vGroupId,vUserId);
                    if (output == string.Empty)
                    {
                        if (ocTaCha.ErrorFlag)
                        {
                            throw new Exception(ocTaCha.ErrorLog);
                        }
                    }
                    return output;
                }
               
            }
            catch (Exception err)
            {

                return "GetUnSeatedUserList :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked status read for an event.
        /// </summary>
        public string GetEventCurrentStatus(int vEventId)
        {
            try
            {
                string output = ocEvent.GetEventCurrentStatus(vEventId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetEventCurrentStatus :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; same as GetAlbumUserAccess plus a group id filter.
        /// </summary>
        public string GetAlbumUserAccessGroup(int vAlbumId, int vEventId, string vSearchStr, int vGroupId)
        {
            try
            {
                string output = ocPhoto.GetAlbumUserAccessGroup(vAlbumId,vEventId,vSearchStr,vGroupId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetAlbumUserAccessGroup :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper for the save-the-date template list.
        /// </summary>
        public string GetSaveTheDateMaster()
        {
            try
            {
                string output = ocSTD.GetSaveTheDateMaster();
                if (output == string.Empty)
                {
                    throw new Exception(ocSTD.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetSaveTheDateMaster :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper for one template's details within an event.
        /// </summary>
        public string GetSaveTheDateDateils(int vSTDId, int vEventId)
        {
            try
            {
                string output = ocSTD.GetSaveTheDateDateils(vSTDId,vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocSTD.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetSaveTheDateDateils :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; vGroupIds is the raw group list and vPath the Google JSON folder.
        /// </summary>
        public string SendTableNotification(string vGroupIds, int vOccId, int vEventId, int vUserId, string vPath)
        {
            try
            {
                string output = ocTaCha.SendTableNotification(vGroupIds,vOccId, vEventId,vUserId, vPath);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "SendTableNotification :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper reading the event's save-the-date entries.
        /// </summary>
        public string GetSaveTheDate(int vEventId)
        {
            try
            {
                string output = ocSTD.GetSaveTheDate(vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocSTD.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetSaveTheDate :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper for one template's details as used by an event.
        /// </summary>
        public string GetEventSTDDetails(int vSTDId, int vEventId)
        {
            try
            {
                string output = ocSTD.GetEventSTDDetails(vSTDId, vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocSTD.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetEventSTDDetails :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; vSTDJson is stored unparsed.
        /// </summary>
        public string StoreSaveTheDateJson(int vSTDId, string vSTDJson)
        {
            try
            {
                string output = ocSTD.StoreSaveTheDateJson(vSTDId, vSTDJson);
                if (output == string.Empty)
                {
                    throw new Exception(ocSTD.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "StoreSaveTheDateJson :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper over ocTaCha.GetTableDetailsUser; the arguments match
        /// GetTableDetailsById.
        /// </summary>
        public string GetTableDetailsUser(int vTableId, int vOccId, int vEventId, int vUserId)
        {
            try
            {
                string output = ocTaCha.GetTableDetailsUser(vTableId, vOccId, vEventId,vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {

                return "GetTableDetailsUser :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper for the album access count.
        /// </summary>
        public string GetAlbumUserAccessCount(int vAlbumId, int vEventId, int vUserId)
        {
            try
            {
                string output = ocPhoto.GetAlbumUserAccessCount(vAlbumId,vEventId, vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetAlbumUserAccessCount :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked; the helper is called with a literal 0 as its fourth argument after the
        /// user id.
        /// </summary>
        public string StoreAlbumAccessAll(int vAlbumId, int vEventId, int vUserId)
        {
            try
            {
                string output = ocPhoto.StoreAlbumAccessAll(vAlbumId, vEventId,vUserId,0);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreAlbumAccessAll :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked; group and guest lists stay strings all the way to the helper.
        /// </summary>
        public string StoreAlbumAccessGroup(int vAlbumId, int vEventId, string vSearchStr, string vGroupIds, int vUserId, string vGuestIds)
        {
            try
            {
                string output = ocPhoto.StoreAlbumAccessGroup(vAlbumId, vEventId,vSearchStr, vGroupIds,vUserId,vGuestIds);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreAlbumAccessGroup :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked album create or update without an image; vAlbumId comes last.
        /// </summary>
        public string StorePhotoAlbumWithOutImg(string AlbumName, int OccId, int EventId, int UserId, int vAlbumId)
        {
            try
            {
                string output = ocPhoto.StorePhotoAlbumWithOutImg(AlbumName, 
                    OccId,EventId,UserId,vAlbumId);                 
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StorePhotoAlbumWithOutImg :" + err.Message;
            }
        }


        /// <summary>
        /// Flag-checked; OccIds and vGuestList are strings and vCallFlag selects the helper's mode.
        /// </summary>
        public string StorePhotoAlbumWithOutImgP2(int vAlbumId, string OccIds,  int EventId, int UserId, 
            int vCallFlag, string vGuestList)
        {
            try
            {
                string output = ocPhoto.StorePhotoAlbumWithOutImgP2(vAlbumId, OccIds,EventId, UserId, vCallFlag, vGuestList);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StorePhotoAlbumWithOutImgP2 :" + err.Message;
            }
        }



        /// <summary>
        /// Flag-checked removal of an occasion's head table.
        /// </summary>
        public string DeleteOccHeadTable(int vOccId, int vEventId, int vTableId, int vUserId)
        {
            try
            {
                string output = ocTaCha.DeleteOccHeadTable(vOccId,vEventId,vTableId,vUserId);
                if (output == string.Empty)
                {
                    if (ocTaCha.ErrorFlag)
                    {
                        throw new Exception(ocTaCha.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {
                return "DeleteOccHeadTable :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper; vOccIds is the raw OccId string from the request.
        /// </summary>
        public string GetEventBrideGroomOccDate(int vEventId, string vOccIds)
        {
            try
            {
                string output = ocEvent.GetEventBrideGroomOccDate(vEventId,vOccIds);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetEventBrideGroomOccDate :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; vRSVPSchId is forwarded after the user id.
        /// </summary>
        public string EventwiseOccDetailsRSVP(int vEventId, int vUserId, int vRSVPSchId)
        {
            try
            {
                string output = ocEvent.EventwiseOccDetailsRSVP(vEventId, vUserId, vRSVPSchId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "EventwiseOccDetailsRSVP :" + err.Message;
            }
        }
        /// <summary>
        /// Flag-checked album deletion; vCreatedBy is the acting user.
        /// </summary>
        public string DeleteAlbumWeb(int vAlbumId, int vOccId, int vEventId, int vCreatedBy)
        {
            try
            {
                string output = ocPhoto.DeleteAlbumWeb(vAlbumId,vOccId, vEventId, vCreatedBy);
                if (output == string.Empty)
                {
                    if (ocPhoto.ErrorFlag)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "DeleteAlbumWeb :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper marking a template as favourite for the event.
        /// </summary>
        public string StoreSTDFavorite(int vSTDId, int vEventId)
        {
            try
            {
                string output = ocSTD.StoreSTDFavorite(vSTDId,vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocSTD.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "StoreSTDFavorite :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper marking a template as selected for the event.
        /// </summary>
        public string StoreSTDSelect(int vSTDId, int vEventId)
        {
            try
            {
                string output = ocSTD.StoreSTDSelect(vSTDId, vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocSTD.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "StoreSTDSelect :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper deleting an occasion, with the acting user passed last.
        /// </summary>
        public string DeleteOccassion(int vOccId, int vEventId, int vUserId)
        {
            try
            {
                string output = ocEvent.DeleteOccassion(vOccId, vEventId, vUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "DeleteOccassion :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper; vUserId is the guest being moved from vOldChairNo to vNewChairNo and
        /// vCreatedBy the acting user.
        /// </summary>
        public string ShiftTableChairDetails(int vUserId, int vOldChairNo, int vNewChairNo, 
            int vTableId, int vCreatedBy, int vOccId, int vEventId)
        {
            try
            {
                string output = ocTaCha.ShiftTableChairDetails(vUserId, vOldChairNo, vNewChairNo,
                    vTableId, vCreatedBy, vOccId, vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocTaCha.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "ShiftTableChairDetails :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper; vLUserId is the request UserId.
        /// </summary>
        public string GetAlbumAllUserAccess(int vAlbumId, int vEventId, int vLUserId)
        {
            try
            {
                string output = ocPhoto.GetAlbumAllUserAccess(vAlbumId, vEventId,vLUserId);
                if (output == string.Empty)
                {
                    throw new Exception(ocPhoto.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetAlbumAllUserAccess :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper listing occasions for vEventId.
        /// </summary>
        public string GetWODateOccList(int vEventId)
        {
            try
            {
                string output = ocEvent.GetWODateOccList(vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetWODateOccList :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper; vOccIds is the OccId text, so the order it holds comes straight from the
        /// request.
        /// </summary>
        public string UpdateOccPriority(int vEventId, string vOccIds)
        {
            try
            {
                string output = ocEvent.UpdateOccPriority(vEventId, vOccIds);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "UpdateOccPriority :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper reading menus and drinks of one occasion.
        /// </summary>
        public string GetOccManuDrink(int vEventId, int vOccId)
        {
            try
            {
                string output = ocEvent.GetOccManuDrink(vEventId, vOccId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetOccManuDrink :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper calling the three-argument ocEvent.StoreOccMenuNew with a menu name
        /// rather than an id.
        /// </summary>
        public string StoreOccMenuNew(int vOccId, string vManuName, int vCreatedBy)
        {
            try
            {
                string output = ocEvent.StoreOccMenuNew(vOccId, vManuName, vCreatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "StoreOccMenuNew :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper adding a drink by name to an occasion.
        /// </summary>
        public string StoreOccDrinkNew(int vOccId, string vDrinkName, int vCreatedBy)
        {
            try
            {
                string output = ocEvent.StoreOccDrinkNew(vOccId, vDrinkName, vCreatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "StoreOccDrinkNew :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper renaming one occasion menu entry.
        /// </summary>
        public string UpdateOccMenuNew(int vOccMenuId, int vOccId, string vMenuName, int vUpdatedBy)
        {
            try
            {
                string output = ocEvent.UpdateOccMenuNew(vOccMenuId, vOccId, vMenuName, vUpdatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "UpdateOccMenuNew :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper renaming one occasion drink entry.
        /// </summary>
        public string UpdateOccDrinkNew(int vOccDrinkId, int vOccId, string vDrinkName, int vUpdatedBy)
        {
            try
            {
                string output = ocEvent.UpdateOccDrinkNew(vOccDrinkId, vOccId, vDrinkName, vUpdatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "UpdateOccDrinkNew :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper deleting one occasion menu entry.
        /// </summary>
        public string DeleteOccMenuNew(int vOccMenuId, int vOccId, int vUpdatedBy)
        {
            try
            {
                string output = ocEvent.DeleteOccMenuNew(vOccMenuId, vOccId, vUpdatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "DeleteOccMenuNew :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper deleting one occasion drink entry.
        /// </summary>
        public string DeleteOccDrinkNew(int vOccDrinkId, int vOccId, int vUpdatedBy)
        {
            try
            {
                string output = ocEvent.DeleteOccDrinkNew(vOccDrinkId, vOccId, vUpdatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "DeleteOccDrinkNew :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper; the new name comes before the updater and the old name comes last.
        /// </summary>
        public string UpdateOccasionMenuAll(int vEventId, string vMenuName, int vUpdatedBy, string vOldMenuName)
        {
            try
            {
                string output = ocEvent.UpdateOccasionMenuAll(vEventId,vMenuName,vUpdatedBy,vOldMenuName);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "UpdateOccasionMenuAll :" + err.Message;
            }
        }

        /// <summary>
        /// Strict drink counterpart of UpdateOccasionMenuAll, with the same argument order.
        /// </summary>
        public string UpdateOccasionDrinkAll(int vEventId, string vDrinkName, int vUpdatedBy, string vOldDrinkName)
        {
            try
            {
                string output = ocEvent.UpdateOccasionDrinkAll(vEventId, vDrinkName, vUpdatedBy, vOldDrinkName);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "UpdateOccasionDrinkAll :" + err.Message;
            }
        }


        /// <summary>
        /// Strict wrapper deleting a menu name across the event.
        /// </summary>
        public string DeleteOccMenuAll(int vEventId, string vMenuName, int vUpdatedBy)
        {
            try
            {
                string output = ocEvent.DeleteOccMenuAll(vEventId,vMenuName,vUpdatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "DeleteOccMenuAll :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper deleting a drink name across the event.
        /// </summary>
        public string DeleteOccDrinkAll(int vEventId, string vDrinkName, int vUpdatedBy)
        {
            try
            {
                string output = ocEvent.DeleteOccDrinkAll(vEventId, vDrinkName, vUpdatedBy);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "DeleteOccDrinkAll :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper listing the event's menus.
        /// </summary>
        public string GetOccMenuNew(int vEventId)
        {
            try
            {
                string output = ocEvent.GetOccMenuNew(vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetOccMenuNew :" + err.Message;
            }
        }


        /// <summary>
        /// Strict wrapper listing the event's drinks.
        /// </summary>
        public string GetOccDrinkNew(int vEventId)
        {
            try
            {
                string output = ocEvent.GetOccDrinkNew(vEventId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetOccDrinkNew :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper listing menu data for one occasion.
        /// </summary>
        public string GetOccMenuDataByOccId(int vOccId)
        {
            try
            {
                string output = ocEvent.GetOccMenuDataByOccId(vOccId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetOccMenuDataByOccId :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper listing drink data for one occasion.
        /// </summary>
        public string GetOccDrinkDataByOccId(int vOccId)
        {
            try
            {
                string output = ocEvent.GetOccDrinkDataByOccId(vOccId);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetOccDrinkDataByOccId :" + err.Message;
            }
        }

        /// <summary>
        /// Strict wrapper searching the event's menus by text.
        /// </summary>
        public string GetOccMenuSearch(int vEventId, string vSearchString)
        {
            try
            {
                string output = ocEvent.GetOccMenuSearch(vEventId, vSearchString);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetOccMenuSearch :" + err.Message;
            }
        }
        /// <summary>
        /// Strict wrapper searching the event's drinks by text.
        /// </summary>
        public string GetOccDrinkSearch(int vEventId, string vSearchString)
        {
            try
            {
                string output = ocEvent.GetOccDrinkSearch(vEventId, vSearchString);
                if (output == string.Empty)
                {
                    throw new Exception(ocEvent.ErrorLog);
                }
                return output;
            }
            catch (Exception err)
            {
                return "GetOccDrinkSearch :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked; the id lists stay strings and the two delete flags follow them.
        /// </summary>
        public string StoreOccMenuDrinkNew(int vOccId, string vMenuIds, string vDrinkIds, int vDelMenuFlag, int vDelDrinkFlag, int vEventId)
        {
            try
            {
                string output = ocEvent.StoreOccMenuDrinkNew(vOccId, vMenuIds, vDrinkIds,vDelMenuFlag,vDelDrinkFlag,vEventId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "StoreOccMenuDrinkNew :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked; the menu and drink id lists are forwarded as strings.
        /// </summary>
        public string DelOccMenuDrinkYes(int vOccId, string vMenuIds, string vDrinkIds, int vEventId)
        {
            try
            {
                string output = ocEvent.DelOccMenuDrinkYes(vOccId, vMenuIds, vDrinkIds, vEventId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "DelOccMenuDrinkYes :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked. The helper receives AddMenuIds, AddDrinkIds, DelMenuIds, DelDrinkIds in
        /// that order, which differs from this method's parameter order, so keep the two in step
        /// when editing either.
        /// </summary>
        public string AddRemoveOccMenuAndDrink(string AddMenuIds, string DelMenuIds, string AddDrinkIds, string DelDrinkIds, int AccountId)
        {
            try
            {
                string output = ocEvent.AddRemoveOccMenuAndDrink(AddMenuIds, AddDrinkIds, DelMenuIds, DelDrinkIds, AccountId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "AddRemoveOccMenuAndDrink :" + err.Message;
            }
        }

        /// <summary>
        /// Flag-checked; the delete id lists and the account go to
        /// ocEvent.CheckIsMenuAndDrinkAssigned in the same order as received.
        /// </summary>
        public string CheckIsMenuAndDrinkAssigned(string DelMenuIds, string DelDrinkIds, int AccountId)
        {
            try
            {
                string output = ocEvent.CheckIsMenuAndDrinkAssigned(DelMenuIds, DelDrinkIds,AccountId);
                if (output == string.Empty)
                {
                    if (ocEvent.ErrorFlag)
                    {
                        throw new Exception(ocEvent.ErrorLog);
                    }
                }
                return output;
            }
            catch (Exception err)
            {

                return "CheckIsMenuAndDrinkAssigned :" + err.Message;
            }
        }
    }
}
