using System;
using System.Data;
using System.IO;
using System.Linq;
using Common;
using TableChairsMaster;

namespace Event
{
    /// <summary>Occasions of a wedding and the lists around them: venues, images, menus, drinks, dress codes, guests, tables.</summary>
    public class EventMgntXMLJson : BusinessBase
    {
        /// <summary>SQL true when the column's id is in the comma list given as the next argument.</summary>
        internal static string InList(string column)
        {
            // Both the list and the column get commas around them, so only whole entries match.
            // For the list "3,14", id 14 gives ",14," and is found in ",3,14,", while id 4 gives
            // ",4," and is not. An empty list or a NULL column matches no row.
            return "instr(',' || ? || ',', ',' || " + column + " || ',') > 0";
        }

        /// <summary>The BrideName and GroomName columns of the wedding in the given column.</summary>
        internal static string Couple(string wedding)
        {
            // IFNULL keeps a missing last name from making the whole name NULL, since || with NULL
            // gives NULL. The name then ends in a space. Several people of one type are joined
            // with ", ".
            string name = "(SELECT group_concat(u.FirstName || ' ' || IFNULL(u.LastName, ''), ', ') FROM EventUser eu JOIN UserMaster u ON u.UserId = eu.UserId " +
                "WHERE eu.WeddingInfoId = " + wedding + " AND eu.IsDeleted = 0 AND eu.GuestTypeId = ";
            // The same subquery runs twice, with type 1 for BrideName and type 2 for GroomName.
            // The wedding is SQL text, not a parameter.
            return name + "1) AS BrideName, " + name + "2) AS GroomName";
        }

        private static string Url
        {
            get { return new clsComman().GetURL(); }
        }

        private static object Date(DateTime value, string format = null)
        {
            // MinValue means "not given" and is stored as NULL. With a format the value is stored
            // as text: 18:30 with "HH:mm" gives "18:30".
            if (value == DateTime.MinValue)
                return null;
            return format == null ? (object)value : value.ToString(format);
        }

        /// <summary>The wedding's occasions in priority order, with venue and image URL, plus the extra columns and joins.</summary>
        private static string Occasions(string columns, string joins, string where, params object[] args)
        {
            // The URL fills the first ?, in the select list, so it goes in front of args. The args
            // must then follow the placeholders in the order columns, joins, where. ImageUrl is
            // NULL when ImageName is NULL.
            return SqlHelper.Json("SELECT e.OccId, e.WeddingInfoId, e.EventName, e.EventDate, e.EventTime, e.VenueId, v.VenueName, v.VenueAddress, " +
                "e.Discription, e.ImageName, ? || 'Eventimage/' || e.ImageName AS ImageUrl, e.Priority, e.MenuLock" + columns +
                " FROM EventMaster e LEFT JOIN VenueMaster v ON v.VenueId = e.VenueId" + joins +
                " WHERE e.IsDeleted = 0 AND " + where + " ORDER BY e.Priority, e.OccId", new object[] { Url }.Concat(args).ToArray());
        }

        /// <summary>The venue's id; a typed-in venue without an id is found by name and address or added.</summary>
        private static int Venue(int vVenueId, string vVenueName, string vVenueAdd, int vUserId)
        {
            // A given id wins. With neither an id nor a name, vVenueId goes back as it came.
            if (vVenueId > 0 || string.IsNullOrEmpty(vVenueName))
                return vVenueId;
            // Names match case-insensitively. A NULL address is compared as "", so a venue without
            // an address matches an empty one.
            object id = SqlHelper.Scalar("SELECT VenueId FROM VenueMaster WHERE VenueName = ? COLLATE NOCASE AND IFNULL(VenueAddress, '') = ? COLLATE NOCASE",
                vVenueName, vVenueAdd ?? "");
            return id != null ? Convert.ToInt32(id) : SqlHelper.Insert("INSERT INTO VenueMaster (VenueName, VenueAddress, CreatedBy) VALUES (?,?,?)",
                vVenueName, vVenueAdd, vUserId);
        }

        /// <summary>Copies an image into the occasion images folder and makes it the occasion's image; answers the file name.</summary>
        internal static string SetOccImage(int vOccId, string source, string vImgPath)
        {
            // The OccId prefix keeps occasions that share the folder from overwriting each other's
            // images. Copying again overwrites the occasion's own file.
            string file = vOccId + "_" + Path.GetFileName(source);
            Directory.CreateDirectory(vImgPath);
            File.Copy(source, Path.Combine(vImgPath, file), true);
            SqlHelper.Execute("UPDATE EventMaster SET ImageName = ? WHERE OccId = ?", file, vOccId);
            return file;
        }

        /// <summary>Joins the image's parts into a file named with the row's id in front (the folder is shared by every wedding).</summary>
        private string StoreImage(string table, string key, int id, string vImageName, string IdString, string ImagePart, string vBaseImage, string vImgPath)
        {
            return Run(() =>
            {
                string file = id + "_" + Path.GetFileName(vImageName);
                // A false answer is taken as more parts to come; the row keeps its old image until
                // the last part.
                if (!clsComman.JoinImagePart(vImgPath, file, IdString, ImagePart, vBaseImage))
                    return SqlHelper.Success("Part " + ImagePart + " received");
                // The table and key go into the SQL text as given, not as parameters.
                SqlHelper.Execute("UPDATE " + table + " SET ImageName = ? WHERE " + key + " = ?", file, id);
                return SqlHelper.Success(file);
            });
        }

        /// <summary>The event types a user picks from at sign-up.</summary>
        public string GetEventListForSignUpJson()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM EventTypeMaster ORDER BY EventTypeId"));
        }

        /// <summary>Keeps one part of the wedding's image; the whole image becomes the wedding's picture.</summary>
        public string StoreWeddingImage(int vWeddingInfoId, string vImageName, string IdString, string ImagePart, string vBaseImage, string vImgPath)
        {
            return StoreImage("WeddingInfo", "WeddingInfoId", vWeddingInfoId, vImageName, IdString, ImagePart, vBaseImage, vImgPath);
        }

        /// <summary>Keeps one part of a guest's image; the whole image becomes the guest's picture.</summary>
        public string StoreGuestImage(int vUserId, string vImageName, string IdString, string ImagePart, string vBaseImage, string vImgPath)
        {
            return StoreImage("UserMaster", "UserId", vUserId, vImageName, IdString, ImagePart, vBaseImage, vImgPath);
        }

        /// <summary>Keeps one part of an occasion's image; the whole image becomes the occasion's picture.</summary>
        public string StoreEventImage(int vEventId, string vImageName, string IdString, string ImagePart, string vBaseImage, string vImgPath)
        {
            return StoreImage("EventMaster", "OccId", vEventId, vImageName, IdString, ImagePart, vBaseImage, vImgPath);
        }

        /// <summary>The members of a wedding invited to an occasion, with their attendance.</summary>
        public string GetOccWiseUser(int vOccId, int vWeddingInfoId)
        {
            // The join on the wedding drops members removed from it, even when their invitation
            // row stays.
            return Run(() => SqlHelper.Json("SELECT u.UserId, u.FirstName, u.LastName, u.Email, u.MobileNo, u.ImageName, eu.RoleId, eu.GuestTypeId, " +
                "eu.EventGroupId, og.GuestStatus, og.InvitationStatus, og.MenuId, og.DrinkId, og.CompCount FROM OccGuest og " +
                "JOIN UserMaster u ON u.UserId = og.UserId JOIN EventUser eu ON eu.UserId = og.UserId AND eu.WeddingInfoId = og.WeddingInfoId " +
                "WHERE og.OccId = ? AND og.WeddingInfoId = ? AND eu.IsDeleted = 0 ORDER BY u.FirstName, u.LastName", vOccId, vWeddingInfoId));
        }

        // Reference lists.

        public string VenueMasterJson()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM VenueMaster ORDER BY VenueName"));
        }

        public string VenueNameLike(string vVenueName)
        {
            // A null name is taken as "", which matches every venue with a name.
            return Run(() => SqlHelper.Json("SELECT * FROM VenueMaster WHERE VenueName LIKE '%' || ? || '%' ORDER BY VenueName", vVenueName ?? ""));
        }

        public string VenueAddressLike(string vVenueAdd)
        {
            return Run(() => SqlHelper.Json("SELECT * FROM VenueMaster WHERE VenueAddress LIKE '%' || ? || '%' ORDER BY VenueName", vVenueAdd ?? ""));
        }

        public string TableTypeJson()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM TableTypeMaster ORDER BY TableTypeId"));
        }

        public string GetEventTypeMaster()
        {
            // This returns the same list the sign-up screen uses.
            return GetEventListForSignUpJson();
        }

        public string GetEventSubTypeMaster(int vEventTypeId)
        {
            return Run(() => SqlHelper.Json("SELECT * FROM EventSubTypeMaster WHERE EventTypeId = ? ORDER BY EventSubTypeId", vEventTypeId));
        }

        /// <summary>The occasions an event subtype starts with (EntityType 1 main, 2 extra), with their default image.</summary>
        public string GetEventSubTypeOcc(int vEventSubTypeId, int vEntityType)
        {
            return Run(() => SqlHelper.Json("SELECT *, ? || 'DefaultOccImages/' || DefaultImage AS ImageUrl FROM OccasionMaster " +
                "WHERE EventSubTypeId = ? AND EntityType = ? ORDER BY OccasionMasterId", Url, vEventSubTypeId, vEntityType));
        }

        public string GetMenuTypeJson()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM MenuTypeMaster ORDER BY MenuId"));
        }

        public string GetDrinkTypeJson()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM DrinkTypeMaster ORDER BY DrinkId"));
        }

        public string GetDressCodeJson()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM DressCodeMaster ORDER BY DressCodeId"));
        }

        // Occasions.

        /// <summary>
        /// Adds an occasion to the wedding (last in priority) at its venue (a typed-in venue is added), with the default image
        /// for its name (or a general default image) and its tables and chairs; answers the new OccId.
        /// </summary>
        public string StoreEventMaster(int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription, int vCreatedBy,
            int vTableType, int vNoOfTable, int vChairsPerTable, string vVenueName, string vVenueAdd, int vAccountId,
            string vDefaultOccImagePath, string vImgPath, string DefaultPath)
        {
            return Run(() =>
            {
                // The priority is worked out inside the insert as the highest live priority of the
                // wedding plus 1; the first occasion gets 1. vAccountId is the wedding and is
                // bound twice. Venue runs while the arguments are built, so a typed-in venue is
                // added before the occasion.
                int occId = SqlHelper.Insert("INSERT INTO EventMaster (WeddingInfoId, EventName, EventDate, EventTime, VenueId, Discription, Priority, CreatedBy) " +
                    "VALUES (?,?,?,?,?,?,(SELECT IFNULL(MAX(Priority), 0) + 1 FROM EventMaster WHERE WeddingInfoId = ? AND IsDeleted = 0),?)",
                    vAccountId, vEventName, Date(vEventDate), Date(vEventTime, "HH:mm"), Venue(vVenueId, vVenueName, vVenueAdd, vCreatedBy),
                    vDiscription, vAccountId, vCreatedBy);
                // With no OccasionMaster row of that name, Scalar gives null and Convert.ToString
                // gives "". The path is then the folder itself, which File.Exists rejects, so the
                // fallback below runs.
                string source = Path.Combine(vDefaultOccImagePath, Convert.ToString(SqlHelper.Scalar(
                    "SELECT DefaultImage FROM OccasionMaster WHERE OccName = ? COLLATE NOCASE", vEventName ?? "")));
                if (!File.Exists(source) && Directory.Exists(DefaultPath))
                {
                    // The files are sorted so the pick does not depend on the order the file
                    // system lists them in.
                    string[] files = Directory.GetFiles(DefaultPath).OrderBy(f => f).ToArray();
                    // The same OccId always picks the same file. For example, with 3 files and
                    // OccId 7, index 1 (the second file) is used. An empty folder gives no image.
                    source = files.Length == 0 ? null : files[occId % files.Length];
                }
                // The check repeats because a missing DefaultPath leaves the unmatched source in
                // place.
                if (source != null && File.Exists(source))
                    SetOccImage(occId, source, vImgPath);
                TableChairsJson.AddTables(occId, vTableType, vNoOfTable, vChairsPerTable, 0, 0, vCreatedBy);
                return SqlHelper.Success(occId);
            });
        }

        public string EventMasterJson(int vAccountId)
        {
            return Run(() => Occasions("", "", "e.WeddingInfoId = ?", vAccountId));
        }

        /// <summary>One occasion, with the number of its tables and chairs and the type and chairs of its first table.</summary>
        public string EventDetailsByIdJson(int vEventId, int vAccountId)
        {
            // {0} is both the column and its alias. The lowest OccTableId counts as the first
            // table; without tables the value is NULL.
            const string first = "(SELECT {0} FROM OccTable WHERE OccId = e.OccId AND IsDeleted = 0 ORDER BY OccTableId LIMIT 1) AS {0}";
            // Chairs of deleted tables are not counted.
            return Run(() => Occasions(", (SELECT COUNT(*) FROM OccTable WHERE OccId = e.OccId AND IsDeleted = 0) AS NoOfTable, " +
                "(SELECT COUNT(*) FROM OccChair c JOIN OccTable t ON t.OccTableId = c.OccTableId WHERE t.OccId = e.OccId AND t.IsDeleted = 0) AS Chairs, " +
                string.Format(first, "TableTypeId") + ", " + string.Format(first, "NoOfChair"), "", "e.OccId = ? AND e.WeddingInfoId = ?", vEventId, vAccountId));
        }

        /// <summary>
        /// Changes an occasion (a typed-in venue is added), adds tables up to the number asked for, and tells the occasion's
        /// invited guests by push notification.
        /// </summary>
        public string UpdateEventMaster(int vEventId, int vVenueId, DateTime vEventDate, DateTime vEventTime, string vEventName, string vDiscription,
            int vCreatedBy, int vTableType, int vNoOfTable, int vChairsPerTable, int vAccountId, string vVenueName, string vVenueAdd, string vGFolderPath)
        {
            return Run(() =>
            {
                int venueId = Venue(vVenueId, vVenueName, vVenueAdd, vCreatedBy);
                // No row changed means the occasion is deleted or belongs to another wedding.
                if (SqlHelper.Execute("UPDATE EventMaster SET VenueId = ?, EventDate = ?, EventTime = ?, EventName = ?, Discription = ? " +
                    "WHERE OccId = ? AND WeddingInfoId = ? AND IsDeleted = 0", venueId, Date(vEventDate), Date(vEventTime, "HH:mm"), vEventName, vDiscription,
                    vEventId, vAccountId) == 0)
                    return SqlHelper.Fail("Occasion not found");
                int tables = Convert.ToInt32(SqlHelper.Scalar("SELECT COUNT(*) FROM OccTable WHERE OccId = ? AND IsDeleted = 0", vEventId));
                // Only the difference is passed, so existing tables and the guests seated on them
                // stay. For example, 10 asked with 8 present gives 2 added.
                TableChairsJson.AddTables(vEventId, vTableType, vNoOfTable - tables, vChairsPerTable, 0, 0, vCreatedBy);
                // A missing venue, or one with no name, gives "", and the body then leaves the
                // venue out.
                string venue = Convert.ToString(SqlHelper.Scalar("SELECT VenueName FROM VenueMaster WHERE VenueId = ?", venueId));
                // For example: "Sangeet at 18:30, Grand Hall has been updated." The month name
                // follows the current culture.
                string body = vEventName + (vEventDate == DateTime.MinValue ? "" : " on " + vEventDate.ToString("d MMM yyyy")) +
                    (vEventTime == DateTime.MinValue ? "" : " at " + vEventTime.ToString("HH:mm")) + (venue == "" ? "" : ", " + venue) + " has been updated.";
                // The user who made the change gets no push. Each invitation row sends one push.
                foreach (DataRow guest in SqlHelper.Query("SELECT u.UserToken FROM OccGuest og JOIN UserMaster u ON u.UserId = og.UserId " +
                    "WHERE og.OccId = ? AND og.UserId <> ?", vEventId, vCreatedBy).Rows)
                    clsComman.SendPush(vGFolderPath, Convert.ToString(guest["UserToken"]), "Occasion updated", body);
                return SqlHelper.Success(vEventId);
            });
        }

        /// <summary>Deletes an occasion with its invitations, dress codes, menus, drinks, tables and chairs.</summary>
        public string DeleteOccassion(int vOccId, int vEventId, int vUserId)
        {
            return Run(() =>
            {
                // vEventId is the wedding here. An occasion already deleted gives "not found", so
                // a second call fails.
                if (SqlHelper.Execute("UPDATE EventMaster SET IsDeleted = 1 WHERE OccId = ? AND WeddingInfoId = ? AND IsDeleted = 0", vOccId, vEventId) == 0)
                    return SqlHelper.Fail("Occasion not found");
                // Invitations, dress codes and chairs are removed for good; menus, drinks and
                // tables are only marked deleted. Every ? is the OccId.
                SqlHelper.Execute("DELETE FROM OccGuest WHERE OccId = ?; DELETE FROM OccDressCode WHERE OccId = ?; " +
                    "UPDATE OccMenu SET IsDeleted = 1 WHERE OccId = ?; UPDATE OccDrink SET IsDeleted = 1 WHERE OccId = ?; " +
                    "DELETE FROM OccChair WHERE OccTableId IN (SELECT OccTableId FROM OccTable WHERE OccId = ?); UPDATE OccTable SET IsDeleted = 1 WHERE OccId = ?",
                    vOccId, vOccId, vOccId, vOccId, vOccId, vOccId);
                return SqlHelper.Success(vOccId);
            });
        }

        /// <summary>Puts the wedding's occasions in the order of the comma list of OccIds.</summary>
        public string UpdateOccPriority(int vEventId, string vOccIds)
        {
            return Run(() =>
            {
                // Empty entries are dropped, so "3,,5," gives 3 and 5. Priority follows position
                // from 1: "12,9" gives OccId 12 priority 1 and OccId 9 priority 2. Ids not in the
                // wedding change nothing and are not counted, but they still use up their position
                // number. Occasions left out keep their old priority and may tie with others; the
                // OccId order breaks ties.
                string[] ids = IdList.Join(vOccIds).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                int changed = 0;
                for (int i = 0; i < ids.Length; i++)
                    changed += SqlHelper.Execute("UPDATE EventMaster SET Priority = ? WHERE OccId = ? AND WeddingInfoId = ?", i + 1, ids[i], vEventId);
                return SqlHelper.Success(changed);
            });
        }

        /// <summary>The wedding's occasions with the number of guests invited to and attending each.</summary>
        public string GetEventOcc(int vEventId)
        {
            return Run(() => Occasions(", (SELECT COUNT(*) FROM OccGuest WHERE OccId = e.OccId) AS Invited, " +
                "(SELECT COUNT(*) FROM OccGuest WHERE OccId = e.OccId AND GuestStatus = 1) AS Attending", "", "e.WeddingInfoId = ?", vEventId));
        }

        private const string UserOccColumns = ", og.GuestStatus, og.InvitationStatus, og.MenuId, m.MenuName, og.DrinkId, d.DrinkName, og.CompCount";
        /// <summary>
        /// This ? is the user and comes before the where arguments.
        /// </summary>
        private const string UserOccJoins = " LEFT JOIN OccGuest og ON og.OccId = e.OccId AND og.UserId = ? " +
            "LEFT JOIN OccMenu m ON m.OccMenuId = og.MenuId LEFT JOIN OccDrink d ON d.OccDrinkId = og.DrinkId";
        /// <summary>
        /// Roles 1 and 2 of the wedding see every occasion. Anyone else sees only the occasions
        /// with an invitation row. The where takes the wedding, then the user.
        /// </summary>
        private const string UserOccWhere = "e.WeddingInfoId = ? AND (og.OccGuestId IS NOT NULL OR EXISTS (SELECT 1 FROM EventUser " +
            "WHERE WeddingInfoId = e.WeddingInfoId AND UserId = ? AND RoleId IN (1, 2) AND IsDeleted = 0))";

        /// <summary>The occasions the user may see (hosts all, guests those they are invited to), with the user's own invitation.</summary>
        public string EventwiseOccDetails(int vEventId, int vUserId)
        {
            // The argument order is: user for the join, then wedding and user for the where.
            return Run(() => Occasions(UserOccColumns, UserOccJoins, UserOccWhere, vUserId, vEventId, vUserId));
        }

        /// <summary>As EventwiseOccDetails, limited to the occasions an RSVP schedule asks about.</summary>
        public string EventwiseOccDetailsRSVP(int vEventId, int vUserId, int vRSVPSchId)
        {
            // The RSVP schedule id fills the last ?, after the three arguments the shared parts
            // need.
            return Run(() => Occasions(UserOccColumns, UserOccJoins, UserOccWhere + " AND e.OccId IN (SELECT OccId FROM RSVPScheduleGuest WHERE RSVPSchId = ?)",
                vUserId, vEventId, vUserId, vRSVPSchId));
        }

        /// <summary>The wedding's occasions that have no date yet.</summary>
        public string GetWODateOccList(int vEventId)
        {
            // A NULL and an empty date both count as no date.
            return Run(() => Occasions("", "", "e.WeddingInfoId = ? AND IFNULL(e.EventDate, '') = ''", vEventId));
        }

        /// <summary>Where the wedding stands: days left, occasions, guests and their answers, seated guests.</summary>
        public string GetEventCurrentStatus(int vEventId)
        {
            // Distinct guests are counted over all live occasions of the wedding. A guest
            // attending two occasions counts once in Attending. A guest who answered differently
            // at two occasions counts under both answers.
            const string answers = "(SELECT COUNT(DISTINCT og.UserId) FROM OccGuest og JOIN EventMaster e ON e.OccId = og.OccId " +
                "WHERE e.WeddingInfoId = w.WeddingInfoId AND e.IsDeleted = 0 AND og.GuestStatus = {0}) AS {1}";
            // date() drops the time of day. 'now' is UTC in SQLite. DaysLeft is negative after the
            // wedding and NULL without a date. Seated counts chairs, so a guest seated at two
            // occasions counts twice.
            return Run(() => SqlHelper.Json("SELECT w.WeddingInfoId, w.WeddingName, w.WeddingDate, " +
                "CAST(julianday(date(w.WeddingDate)) - julianday(date('now')) AS INTEGER) AS DaysLeft, " +
                "(SELECT COUNT(*) FROM EventMaster WHERE WeddingInfoId = w.WeddingInfoId AND IsDeleted = 0) AS OccCount, " +
                "(SELECT COUNT(*) FROM EventUser WHERE WeddingInfoId = w.WeddingInfoId AND RoleId = 3 AND IsDeleted = 0) AS GuestCount, " +
                string.Format(answers, 1, "Attending") + ", " + string.Format(answers, 2, "NotAttending") + ", " +
                string.Format(answers, 3, "Maybe") + ", " + string.Format(answers, 0, "Pending") + ", " +
                "(SELECT COUNT(*) FROM OccChair c JOIN OccTable t ON t.OccTableId = c.OccTableId WHERE t.WeddingInfoId = w.WeddingInfoId " +
                "AND t.IsDeleted = 0 AND c.UserId > 0) AS Seated FROM WeddingInfo w WHERE w.WeddingInfoId = ?", vEventId));
        }

        /// <summary>
        /// Ordering by GuestTypeId puts the bride (1) before the groom (2).
        /// </summary>
        private const string BrideGroom = "SELECT u.UserId, u.FirstName, u.LastName, u.Email, u.MobileNo, u.DialingCode, u.ImageName, eu.RoleId, " +
            "eu.GuestTypeId, w.WeddingName, w.WeddingDate, w.ImageName AS WeddingImage FROM EventUser eu JOIN UserMaster u ON u.UserId = eu.UserId " +
            "JOIN WeddingInfo w ON w.WeddingInfoId = eu.WeddingInfoId WHERE eu.WeddingInfoId = ? AND eu.GuestTypeId IN (1, 2) AND eu.IsDeleted = 0 ORDER BY eu.GuestTypeId";

        /// <summary>The bride and groom of the wedding.</summary>
        public string GetEventBrideGroom(int vEventId)
        {
            return Run(() => SqlHelper.Json(BrideGroom, vEventId));
        }

        /// <summary>The listed occasions of the wedding with their dates, venues and the names of the bride and groom.</summary>
        public string GetEventBrideGroomOccDate(int vEventId, string vOccIds)
        {
            return Run(() => Occasions(", " + Couple("e.WeddingInfoId"), "", "e.WeddingInfoId = ? AND " + InList("e.OccId"), vEventId, IdList.Join(vOccIds)));
        }

        /// <summary>The weddings that the user with this mobile number (with or without dialing code) belongs to.</summary>
        public string GetUserEventList(string vMobileNumber)
        {
            // The number matches as stored or with the dialing code in front: code 44 and number
            // 123456 match "123456" and "44123456". Null matches only empty numbers.
            return Run(() => SqlHelper.Json("SELECT eu.WeddingInfoId, w.WeddingName, w.WeddingDate, w.ImageName, eu.UserId, eu.RoleId, eu.GuestTypeId " +
                "FROM UserMaster u JOIN EventUser eu ON eu.UserId = u.UserId AND eu.IsDeleted = 0 JOIN WeddingInfo w ON w.WeddingInfoId = eu.WeddingInfoId " +
                "WHERE ? IN (u.MobileNo, IFNULL(u.DialingCode, '') || u.MobileNo) ORDER BY w.WeddingDate", vMobileNumber ?? ""));
        }

        // Occasion images.

        /// <summary>The default occasion images of the wedding's event type.</summary>
        public string GetDefImgList(int vEventId)
        {
            // DISTINCT is there because one image can serve several subtypes; the rows are ordered
            // by ImageName.
            return Run(() => SqlHelper.Json("SELECT DISTINCT o.DefaultImage AS ImageName, ? || 'DefaultOccImages/' || o.DefaultImage AS ImageUrl " +
                "FROM OccasionMaster o JOIN EventSubTypeMaster s ON s.EventSubTypeId = o.EventSubTypeId " +
                "JOIN WeddingInfo w ON w.EventTypeId = s.EventTypeId WHERE w.WeddingInfoId = ? ORDER BY 1", Url, vEventId));
        }

        /// <summary>The images in the folder handed in, with their URLs.</summary>
        public string GetAllDefImages(string vExtraImage)
        {
            return Run(() =>
            {
                // The URL's last folder is the physical folder's name. TrimEnd keeps a trailing
                // slash from giving an empty name.
                string url = Url + Path.GetFileName(vExtraImage.TrimEnd('/', '\\')) + "/";
                return SqlHelper.Success(Directory.GetFiles(vExtraImage).Select(Path.GetFileName).OrderBy(f => f)
                    .Select(f => new { ImageName = f, ImageUrl = url + f }));
            });
        }

        /// <summary>Makes a default image (from the extra images folder or a default images folder) the occasion's image.</summary>
        public string StoreEventDefaultImage(int vEventId, string ImageUrl, string vImageName, string vImgPath, string vExtraImage, int vOccId)
        {
            return Run(() =>
            {
                // GetFileName strips any folders, so only a bare file name is looked for in the
                // folders below.
                string name = Path.GetFileName(string.IsNullOrEmpty(vImageName) ? new Uri(ImageUrl).LocalPath : vImageName);
                // This is the parent of the image folder: ".../Uploads/Eventimage/" gives
                // ".../Uploads".
                string root = Path.GetDirectoryName(vImgPath.TrimEnd('/', '\\'));
                // The first folder holding the file wins: extra images, then DefaultOccImages,
                // then DefaultImage.
                string source = new[] { vExtraImage, Path.Combine(root, "DefaultOccImages"), Path.Combine(root, "DefaultImage") }
                    .Select(folder => Path.Combine(folder, name)).FirstOrDefault(File.Exists);
                if (source == null)
                    return SqlHelper.Fail("Image not found");
                // EventMaster is checked only after the image is found, so a missing image is
                // reported first.
                if (SqlHelper.Scalar("SELECT OccId FROM EventMaster WHERE OccId = ? AND WeddingInfoId = ?", vOccId, vEventId) == null)
                    return SqlHelper.Fail("Occasion not found");
                return SqlHelper.Success(SetOccImage(vOccId, source, vImgPath));
            });
        }

        // Dress codes.

        /// <summary>Replaces the occasion's dress codes with the comma list.</summary>
        public string StoreOccDress(int vOccId, string vDressCodeIds)
        {
            // The insert follows the delete in the same call. Only ids found in DressCodeMaster
            // are added, and an empty list leaves no dress codes.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("DELETE FROM OccDressCode WHERE OccId = ?; INSERT INTO OccDressCode (OccId, DressCodeId) " +
                "SELECT ?, DressCodeId FROM DressCodeMaster WHERE " + InList("DressCodeId"), vOccId, vOccId, IdList.Join(vDressCodeIds))));
        }

        public string GetOccDressCode(int vOccId)
        {
            return Run(() => SqlHelper.Json("SELECT o.OccId, o.DressCodeId, d.DressCodeName FROM OccDressCode o " +
                "JOIN DressCodeMaster d ON d.DressCodeId = o.DressCodeId WHERE o.OccId = ? ORDER BY d.DressCodeId", vOccId));
        }

        // Menus and drinks: one implementation for both, {T} the table, {I} its id, {C} the type id (and the guest's choice
        // column in OccGuest), {N} the name, {M} the type list.

        private static string MenuOrDrink(bool drink, string sql)
        {
            string[] names = drink ? new[] { "OccDrink", "OccDrinkId", "DrinkId", "DrinkName", "DrinkTypeMaster" }
                : new[] { "OccMenu", "OccMenuId", "MenuId", "MenuName", "MenuTypeMaster" };
            // The five names match the placeholders in order. "{I}s" becomes OccMenuIds or
            // OccDrinkIds.
            return sql.Replace("{T}", names[0]).Replace("{I}", names[1]).Replace("{C}", names[2]).Replace("{N}", names[3]).Replace("{M}", names[4]);
        }

        /// <summary>The wedding's live rows of the listed types, in one occasion or (vOccId 0) all; arguments: wedding, occasion twice, ids.</summary>
        private const string OfTypes = "SELECT x.{I} FROM {T} x JOIN EventMaster e ON e.OccId = x.OccId WHERE e.WeddingInfoId = ? " +
            "AND (x.OccId = ? OR ? = 0) AND x.IsDeleted = 0 AND instr(',' || ? || ',', ',' || x.{C} || ',') > 0";

        /// <summary>The rows among those of the listed types that guests chose, with how many chose each.</summary>
        private static DataTable AssignedTypes(bool drink, int vEventId, int vOccId, string ids)
        {
            // The guest's choice column holds the row id (OccMenuId or OccDrinkId), not the type
            // id. The inner join keeps only rows some guest chose. The arguments are: wedding,
            // occasion twice, ids.
            return SqlHelper.Query(MenuOrDrink(drink, "SELECT x.{I}, x.OccId, x.{C}, x.{N}, COUNT(*) AS GuestCount FROM {T} x JOIN OccGuest g ON g.{C} = x.{I} " +
                "WHERE x.{I} IN (" + OfTypes + ") GROUP BY x.{I} ORDER BY x.OccId, x.{N}"), vEventId, vOccId, vOccId, IdList.Join(ids));
        }

        /// <summary>Adds the listed types to one occasion or (vOccId 0) all of the wedding's, where not there yet.</summary>
        private static int AddTypes(bool drink, int vEventId, int vOccId, string ids)
        {
            // The join has no ON, so every listed type pairs with every live occasion chosen. NOT
            // EXISTS makes a repeat call add nothing. A type whose row was deleted is added again
            // as a new row.
            return SqlHelper.Execute(MenuOrDrink(drink, "INSERT INTO {T} (OccId, {C}, {N}) SELECT e.OccId, t.{C}, t.{N} FROM EventMaster e JOIN {M} t " +
                "WHERE e.WeddingInfoId = ? AND (e.OccId = ? OR ? = 0) AND e.IsDeleted = 0 AND instr(',' || ? || ',', ',' || t.{C} || ',') > 0 " +
                "AND NOT EXISTS (SELECT 1 FROM {T} x WHERE x.OccId = e.OccId AND x.{C} = t.{C} AND x.IsDeleted = 0)"), vEventId, vOccId, vOccId, IdList.Join(ids));
        }

        /// <summary>Deletes the rows the condition selects and clears the guests' choice of them.</summary>
        private static int Remove(bool drink, string select, params object[] args)
        {
            // The guests' choices are cleared first, while the rows are still live. The select
            // filters on IsDeleted = 0, so once the rows are marked deleted it would find nothing
            // and guests would keep pointing at deleted rows. The same args are bound to both
            // statements. The answer is the count of rows marked deleted.
            SqlHelper.Execute(MenuOrDrink(drink, "UPDATE OccGuest SET {C} = 0 WHERE {C} IN (" + select + ")"), args);
            return SqlHelper.Execute(MenuOrDrink(drink, "UPDATE {T} SET IsDeleted = 1 WHERE {I} IN (" + select + ")"), args);
        }

        private static int RemoveTypes(bool drink, int vEventId, int vOccId, string ids)
        {
            return Remove(drink, OfTypes, vEventId, vOccId, vOccId, IdList.Join(ids));
        }

        /// <summary>
        /// Adds (vDelMenuFlag/vDelDrinkFlag 0) or removes (1) the listed menu and drink types of an occasion. A removal that
        /// guests' choices rest on is refused with those menus and drinks (DelOccMenuDrinkYes removes them anyway).
        /// </summary>
        public string StoreOccMenuDrinkNew(int vOccId, string vMenuIds, string vDrinkIds, int vDelMenuFlag, int vDelDrinkFlag, int vEventId)
        {
            return Run(() =>
            {
                // The check runs only for removals; additions never need it.
                DataTable menus = vDelMenuFlag == 1 ? AssignedTypes(false, vEventId, vOccId, vMenuIds) : new DataTable();
                DataTable drinks = vDelDrinkFlag == 1 ? AssignedTypes(true, vEventId, vOccId, vDrinkIds) : new DataTable();
                // Any chosen row refuses the whole request. Neither the menus nor the drinks
                // change, even when only one of them has guests.
                if (menus.Rows.Count + drinks.Rows.Count > 0)
                    return SqlHelper.Success(new { Assigned = 1, Menu = menus, Drink = drinks });
                int changed = (vDelMenuFlag == 1 ? RemoveTypes(false, vEventId, vOccId, vMenuIds) : AddTypes(false, vEventId, vOccId, vMenuIds)) +
                    (vDelDrinkFlag == 1 ? RemoveTypes(true, vEventId, vOccId, vDrinkIds) : AddTypes(true, vEventId, vOccId, vDrinkIds));
                return SqlHelper.Success(new { Assigned = 0, Changed = changed });
            });
        }

        /// <summary>Adds (vDelFlag 0) or removes (1) one menu type of an occasion; a removal refused as in StoreOccMenuDrinkNew.</summary>
        public string StoreOccMenuNew(int vOccId, int vMenuIds, int vDelFlag, int vEventId)
        {
            // The empty drink list with flag 0 goes to AddTypes, which adds nothing for an empty
            // list.
            return StoreOccMenuDrinkNew(vOccId, vMenuIds.ToString(), "", vDelFlag, 0, vEventId);
        }

        /// <summary>Adds (vDelFlag 0) or removes (1) one drink type of an occasion; a removal refused as in StoreOccMenuDrinkNew.</summary>
        public string StoreOccDrinkNew(int vOccId, int vDrinkIds, int vDelFlag, int vEventId)
        {
            return StoreOccMenuDrinkNew(vOccId, "", vDrinkIds.ToString(), 0, vDelFlag, vEventId);
        }

        /// <summary>Removes the listed menu and drink types of an occasion even when guests chose them (their choice is cleared).</summary>
        public string DelOccMenuDrinkYes(int vOccId, string vMenuIds, string vDrinkIds, int vEventId)
        {
            return Run(() => SqlHelper.Success(RemoveTypes(false, vEventId, vOccId, vMenuIds) + RemoveTypes(true, vEventId, vOccId, vDrinkIds)));
        }

        public string DelOccMenuYes(int vOccId, int vMenuId, int vEventId)
        {
            return DelOccMenuDrinkYes(vOccId, vMenuId.ToString(), "", vEventId);
        }

        public string DelOccDrinkYes(int vOccId, int vDrinkId, int vEventId)
        {
            return DelOccMenuDrinkYes(vOccId, "", vDrinkId.ToString(), vEventId);
        }

        /// <summary>Which of the listed menu and drink types guests of the wedding chose (in any occasion), with how many.</summary>
        public string CheckIsMenuAndDrinkAssigned(string DelMenuIds, string DelDrinkIds, int AccountId)
        {
            return Run(() => SqlHelper.Success(new { Menu = AssignedTypes(false, AccountId, 0, DelMenuIds), Drink = AssignedTypes(true, AccountId, 0, DelDrinkIds) }));
        }

        /// <summary>Adds the listed menu and drink types to every occasion of the wedding and removes the others listed from all of them.</summary>
        public string AddRemoveOccMenuAndDrink(string AddMenuIds, string AddDrinkIds, string DelMenuIds, string DelDrinkIds, int AccountId)
        {
            // Removals run before additions. AddTypes ignores deleted rows, so a type in both a
            // Del and an Add list ends up removed, its guests' choices cleared, and then added
            // back as a new row.
            return Run(() => SqlHelper.Success(RemoveTypes(false, AccountId, 0, DelMenuIds) + RemoveTypes(true, AccountId, 0, DelDrinkIds) +
                AddTypes(false, AccountId, 0, AddMenuIds) + AddTypes(true, AccountId, 0, AddDrinkIds)));
        }

        /// <summary>The occasion's menus or drinks, with how many guests chose each.</summary>
        private static string OccItems(bool drink, int vOccId)
        {
            // Only guests of this occasion are counted.
            return SqlHelper.Json(MenuOrDrink(drink, "SELECT x.*, (SELECT COUNT(*) FROM OccGuest g WHERE g.OccId = x.OccId AND g.{C} = x.{I}) AS GuestCount " +
                "FROM {T} x WHERE x.OccId = ? AND x.IsDeleted = 0 ORDER BY x.{N}"), vOccId);
        }

        public string GetOccMenu(int vOccId)
        {
            return Run(() => OccItems(false, vOccId));
        }

        public string GetOccDrink(int vOccId)
        {
            return Run(() => OccItems(true, vOccId));
        }

        public string GetOccMenuDataByOccId(int vOccId)
        {
            return Run(() => OccItems(false, vOccId));
        }

        public string GetOccDrinkDataByOccId(int vOccId)
        {
            return Run(() => OccItems(true, vOccId));
        }

        /// <summary>The menus and drinks of one of the wedding's occasions.</summary>
        public string GetOccManuDrink(int vEventId, int vOccId)
        {
            // The join on the wedding gives empty lists for another wedding's occasion.
            const string sql = "SELECT x.* FROM {T} x JOIN EventMaster e ON e.OccId = x.OccId WHERE e.WeddingInfoId = ? AND x.OccId = ? AND x.IsDeleted = 0 ORDER BY x.{N}";
            return Run(() => SqlHelper.Success(new { Menu = SqlHelper.Query(MenuOrDrink(false, sql), vEventId, vOccId), Drink = SqlHelper.Query(MenuOrDrink(true, sql), vEventId, vOccId) }));
        }

        /// <summary>The wedding's menus or drinks by name, with the occasions offering each; optionally those whose name holds the search.</summary>
        private static string WeddingItems(bool drink, int vEventId, string search)
        {
            // Names are grouped case-insensitively, so "Wine" and "wine" share a row. An empty
            // search matches every name. Deleted occasions are left out.
            return SqlHelper.Json(MenuOrDrink(drink, "SELECT x.{N}, COUNT(*) AS OccCount, group_concat(x.OccId) AS OccIds, group_concat(x.{I}) AS {I}s, " +
                "group_concat(e.EventName, ', ') AS OccNames FROM {T} x JOIN EventMaster e ON e.OccId = x.OccId WHERE e.WeddingInfoId = ? AND e.IsDeleted = 0 " +
                "AND x.IsDeleted = 0 AND x.{N} LIKE '%' || ? || '%' GROUP BY x.{N} COLLATE NOCASE ORDER BY x.{N} COLLATE NOCASE"), vEventId, search ?? "");
        }

        public string GetOccMenuNew(int vEventId)
        {
            return Run(() => WeddingItems(false, vEventId, ""));
        }

        public string GetOccDrinkNew(int vEventId)
        {
            return Run(() => WeddingItems(true, vEventId, ""));
        }

        public string GetOccMenuSearch(int vEventId, string vSearchString)
        {
            return Run(() => WeddingItems(false, vEventId, vSearchString));
        }

        public string GetOccDrinkSearch(int vEventId, string vSearchString)
        {
            return Run(() => WeddingItems(true, vEventId, vSearchString));
        }

        /// <summary>Adds a named menu or drink to an occasion (linked to the type of that name, if any); refuses a name the occasion has.</summary>
        private string StoreItem(bool drink, int vOccId, string name, int vCreatedBy)
        {
            return Run(() =>
            {
                // Only live rows of this occasion count, compared case-insensitively, so "Wine"
                // refuses "wine".
                if (SqlHelper.Scalar(MenuOrDrink(drink, "SELECT 1 FROM {T} WHERE OccId = ? AND {N} = ? COLLATE NOCASE AND IsDeleted = 0"), vOccId, name) != null)
                    return SqlHelper.Fail(name + " already exists");
                // The type id comes from the type list by name, or 0 when no type has that name.
                // The name is bound twice.
                return SqlHelper.Success(SqlHelper.Insert(MenuOrDrink(drink, "INSERT INTO {T} (OccId, {C}, {N}, CreatedBy) VALUES (?, IFNULL((SELECT {C} FROM {M} " +
                    "WHERE {N} = ? COLLATE NOCASE), 0), ?, ?)"), vOccId, name, name, vCreatedBy));
            });
        }

        public string StoreOccMenuNew(int vOccId, string vManuName, int vCreatedBy)
        {
            return StoreItem(false, vOccId, vManuName, vCreatedBy);
        }

        public string StoreOccDrinkNew(int vOccId, string vDrinkName, int vCreatedBy)
        {
            return StoreItem(true, vOccId, vDrinkName, vCreatedBy);
        }

        /// <summary>Renames one of an occasion's menus or drinks; refuses a name another of them has.</summary>
        private string UpdateItem(bool drink, int id, int vOccId, string name)
        {
            return Run(() =>
            {
                // The row itself is left out, so changing only the case of its own name is
                // allowed.
                if (SqlHelper.Scalar(MenuOrDrink(drink, "SELECT 1 FROM {T} WHERE OccId = ? AND {N} = ? COLLATE NOCASE AND {I} <> ? AND IsDeleted = 0"), vOccId, name, id) != null)
                    return SqlHelper.Fail(name + " already exists");
                return SqlHelper.Success(SqlHelper.Execute(MenuOrDrink(drink, "UPDATE {T} SET {N} = ? WHERE {I} = ? AND OccId = ?"), name, id, vOccId));
            });
        }

        public string UpdateOccMenuNew(int vOccMenuId, int vOccId, string vMenuName, int vUpdatedBy)
        {
            return UpdateItem(false, vOccMenuId, vOccId, vMenuName);
        }

        public string UpdateOccDrinkNew(int vOccDrinkId, int vOccId, string vDrinkName, int vUpdatedBy)
        {
            return UpdateItem(true, vOccDrinkId, vOccId, vDrinkName);
        }

        /// <summary>Deletes one of an occasion's menus; guests who chose it have no menu any more.</summary>
        public string DeleteOccMenuNew(int vOccMenuId, int vOccId, int vUpdatedBy)
        {
            return Run(() => SqlHelper.Success(Remove(false, "SELECT OccMenuId FROM OccMenu WHERE OccMenuId = ? AND OccId = ?", vOccMenuId, vOccId)));
        }

        /// <summary>Deletes one of an occasion's drinks; guests who chose it have no drink any more.</summary>
        public string DeleteOccDrinkNew(int vOccDrinkId, int vOccId, int vUpdatedBy)
        {
            return Run(() => SqlHelper.Success(Remove(true, "SELECT OccDrinkId FROM OccDrink WHERE OccDrinkId = ? AND OccId = ?", vOccDrinkId, vOccId)));
        }

        /// <summary>
        /// The arguments are the wedding, then the name; names match case-insensitively.
        /// </summary>
        private const string NamedInWedding = "SELECT x.{I} FROM {T} x JOIN EventMaster e ON e.OccId = x.OccId WHERE e.WeddingInfoId = ? " +
            "AND x.{N} = ? COLLATE NOCASE AND x.IsDeleted = 0";

        /// <summary>Renames a menu in every occasion of the wedding.</summary>
        public string UpdateOccasionMenuAll(int vEventId, string vMenuName, int vUpdatedBy, string vOldMenuName)
        {
            // The new name fills the SET ? first, then the wedding and the old name. Other names
            // are not checked for clashes.
            return Run(() => SqlHelper.Success(SqlHelper.Execute(MenuOrDrink(false, "UPDATE {T} SET {N} = ? WHERE {I} IN (" + NamedInWedding + ")"), vMenuName, vEventId, vOldMenuName)));
        }

        /// <summary>Renames a drink in every occasion of the wedding.</summary>
        public string UpdateOccasionDrinkAll(int vEventId, string vDrinkName, int vUpdatedBy, string vOldDrinkName)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute(MenuOrDrink(true, "UPDATE {T} SET {N} = ? WHERE {I} IN (" + NamedInWedding + ")"), vDrinkName, vEventId, vOldDrinkName)));
        }

        /// <summary>Deletes a menu from every occasion of the wedding; guests who chose it have no menu any more.</summary>
        public string DeleteOccMenuAll(int vEventId, string vMenuName, int vUpdatedBy)
        {
            // NamedInWedding is filled in here; Remove's second pass finds no placeholders left.
            // The arguments are the wedding, then the name.
            return Run(() => SqlHelper.Success(Remove(false, MenuOrDrink(false, NamedInWedding), vEventId, vMenuName)));
        }

        /// <summary>Deletes a drink from every occasion of the wedding; guests who chose it have no drink any more.</summary>
        public string DeleteOccDrinkAll(int vEventId, string vDrinkName, int vUpdatedBy)
        {
            return Run(() => SqlHelper.Success(Remove(true, MenuOrDrink(true, NamedInWedding), vEventId, vDrinkName)));
        }

        /// <summary>Marks one of an occasion's menus (OccMenuId) invalid.</summary>
        public string OccMenuStatusInValid(int vOccId, int vMenuId)
        {
            // Only Status changes. Lists that check IsDeleted alone still show the row.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE OccMenu SET Status = 0 WHERE OccMenuId = ? AND OccId = ?", vMenuId, vOccId)));
        }

        /// <summary>Marks one of an occasion's drinks (OccDrinkId) invalid.</summary>
        public string OccDrinkStatusInValid(int vOccId, int vDrinkId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE OccDrink SET Status = 0 WHERE OccDrinkId = ? AND OccId = ?", vDrinkId, vOccId)));
        }

        // Guests of an occasion.

        /// <summary>The guests invited to the occasion with their answer, menu, drink and seat, narrowed by the extra condition.</summary>
        private static string OccGuests(string where, params object[] args)
        {
            // The occasion id is the first argument; the where's arguments follow. A table shows
            // only when the guest has a chair at a live table of this occasion; otherwise the seat
            // columns are NULL. A guest with chairs at two tables of the occasion appears twice.
            return SqlHelper.Json("SELECT u.UserId, u.FirstName, u.LastName, u.Email, u.MobileNo, u.DialingCode, u.ImageName, eu.RoleId, eu.GuestTypeId, " +
                "eu.EventGroupId, eu.ParentId, og.GuestStatus, og.InvitationStatus, og.MenuId, m.MenuName, og.DrinkId, d.DrinkName, og.CompCount, " +
                "t.OccTableId, t.TableName, c.ChairNo FROM OccGuest og JOIN UserMaster u ON u.UserId = og.UserId " +
                "JOIN EventUser eu ON eu.UserId = og.UserId AND eu.WeddingInfoId = og.WeddingInfoId AND eu.IsDeleted = 0 " +
                "LEFT JOIN OccMenu m ON m.OccMenuId = og.MenuId LEFT JOIN OccDrink d ON d.OccDrinkId = og.DrinkId " +
                "LEFT JOIN OccTable t ON t.OccId = og.OccId AND t.IsDeleted = 0 AND t.OccTableId IN (SELECT OccTableId FROM OccChair WHERE UserId = og.UserId) " +
                "LEFT JOIN OccChair c ON c.OccTableId = t.OccTableId AND c.UserId = og.UserId " +
                "WHERE og.OccId = ? AND " + where + " ORDER BY u.FirstName, u.LastName", args);
        }

        public string OccassionwiseUser(int vOccId, int vAccountId)
        {
            return Run(() => OccGuests("og.WeddingInfoId = ?", vOccId, vAccountId));
        }

        /// <summary>The occasion's guests with that answer (any when negative), menu and drink (OccMenuId/OccDrinkId, any when 0).</summary>
        public string GetFilterGuest(int vGuestStatus, int vMenuId, int vDrinkId, int vOccId, int vAccountId)
        {
            // Each value is bound twice. A negative status means any answer; a 0 menu or drink
            // means any.
            return Run(() => OccGuests("og.WeddingInfoId = ? AND (og.GuestStatus = ? OR ? < 0) AND (og.MenuId = ? OR ? = 0) AND (og.DrinkId = ? OR ? = 0)",
                vOccId, vAccountId, vGuestStatus, vGuestStatus, vMenuId, vMenuId, vDrinkId, vDrinkId));
        }

        /// <summary>The occasion's guests (other than the user asking) who chose this menu (OccMenuId); none means it is free to change.</summary>
        public string CheckOccMenu(int vUserId, int vOccId, int vMenuId)
        {
            // Only the occasion narrows this; the wedding is not checked. The arguments are
            // occasion, menu, user.
            return Run(() => OccGuests("og.MenuId = ? AND og.UserId <> ?", vOccId, vMenuId, vUserId));
        }

        /// <summary>The occasion's guests (other than the user asking) who chose this drink (OccDrinkId); none means it is free to change.</summary>
        public string checkOccDrink(int vUserId, int vOccId, int vDrinkId)
        {
            return Run(() => OccGuests("og.DrinkId = ? AND og.UserId <> ?", vOccId, vDrinkId, vUserId));
        }

        /// <summary>How many guests the occasion invited, how they answered, their companions and how many are seated.</summary>
        public string OccUserCount(int vOccId, int vAccountId)
        {
            // A comparison is 0 or 1 in SQLite, so SUM counts the matches. IFNULL turns the NULL
            // from no rows into 0.
            return Run(() => SqlHelper.Json("SELECT COUNT(*) AS Invited, IFNULL(SUM(og.GuestStatus = 1), 0) AS Attending, " +
                "IFNULL(SUM(og.GuestStatus = 2), 0) AS NotAttending, IFNULL(SUM(og.GuestStatus = 3), 0) AS Maybe, IFNULL(SUM(og.GuestStatus = 0), 0) AS Pending, " +
                "IFNULL(SUM(og.InvitationStatus = 1), 0) AS InvitationSent, IFNULL(SUM(og.CompCount), 0) AS Companions, " +
                "IFNULL(SUM(EXISTS (SELECT 1 FROM OccChair c JOIN OccTable t ON t.OccTableId = c.OccTableId WHERE t.OccId = og.OccId AND t.IsDeleted = 0 " +
                "AND c.UserId = og.UserId)), 0) AS Seated FROM OccGuest og JOIN EventUser eu ON eu.UserId = og.UserId AND eu.WeddingInfoId = og.WeddingInfoId " +
                "AND eu.IsDeleted = 0 WHERE og.OccId = ? AND og.WeddingInfoId = ?", vOccId, vAccountId));
        }

        // Tables.

        /// <summary>Adds tables of a type, each with its chairs, to the occasion; answers the occasion's tables.</summary>
        public string StoreOccWiseTable(int vOccId, int vTableType, int vNoOfTable, int vChairsPerTable, int vCreatedBy, int vEventId)
        {
            return Run(() =>
            {
                TableChairsJson.AddTables(vOccId, vTableType, vNoOfTable, vChairsPerTable, 0, 0, vCreatedBy);
                // The answer is all the occasion's live tables, not only the new ones.
                return SqlHelper.Json("SELECT * FROM OccTable WHERE OccId = ? AND WeddingInfoId = ? AND IsDeleted = 0 ORDER BY OccTableId", vOccId, vEventId);
            });
        }

        private static string SetTable(int vTableId, int vTableTypeId, int vNoOfChair)
        {
            // The row is updated before the chairs, so NoOfChair and the chair rows agree.
            SqlHelper.Execute("UPDATE OccTable SET TableTypeId = ?, NoOfChair = ? WHERE OccTableId = ?", vTableTypeId, vNoOfChair, vTableId);
            TableChairsJson.SetChairs(vTableId, vNoOfChair);
            // Chairs counts the chair rows actually present, next to the NoOfChair column.
            return SqlHelper.Json("SELECT t.*, (SELECT COUNT(*) FROM OccChair WHERE OccTableId = t.OccTableId) AS Chairs FROM OccTable t WHERE t.OccTableId = ?", vTableId);
        }

        /// <summary>Changes a table's type and chairs; refused when guests sit on chairs that would go (UpdateTableYes goes ahead).</summary>
        public string UpdateTable(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy)
        {
            return Run(() =>
            {
                // Only chairs numbered past the new count are checked. For example, going from 10
                // to 8 chairs with a guest on chair 9 is refused.
                int seated = Convert.ToInt32(SqlHelper.Scalar("SELECT COUNT(*) FROM OccChair WHERE OccTableId = ? AND ChairNo > ? AND UserId > 0", vTableId, vNoOfChair));
                return seated > 0 ? SqlHelper.Fail(seated + " guests sit on the chairs to be removed") : SetTable(vTableId, vTableTypeId, vNoOfChair);
            });
        }

        /// <summary>Changes a table's type and chairs; guests on the chairs that go are unseated.</summary>
        public string UpdateTableYes(int vTableId, int vTableTypeId, int vNoOfChair, int vUpdatedBy)
        {
            // There is no seat check here.
            return Run(() => SetTable(vTableId, vTableTypeId, vNoOfChair));
        }
    }
}
