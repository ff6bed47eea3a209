using System;
using System.Data;
using System.IO;
using System.Linq;
using Common;

namespace PhotoAlbum
{
    /// <summary>
    /// Photo albums of a wedding: their photos (a guest's wait for the hosts' approval), who may see each album and like,
    /// comment or upload there, and the likes, comments and views.
    /// </summary>
    public class PAXmlJson : BusinessBase
    {
        /// <summary>Whether the user (the ? argument) is a host or the partner of album a's wedding.</summary>
        const string Host = "EXISTS (SELECT 1 FROM EventUser h WHERE h.WeddingInfoId = a.WeddingInfoId AND h.UserId = ? AND h.RoleId IN (1, 2) AND h.IsDeleted = 0)";
        /// <summary>
        /// The single placeholder is the user whose AlbumAccess row fills the me columns, so it
        /// always comes first in the arguments. PhotoCount counts only published photos that are
        /// not deleted.
        /// </summary>
        const string Albums = "SELECT a.AlbumId, a.WeddingInfoId, a.OccId, e.EventName, a.AlbumName, a.CoverImage, a.CreatedBy, a.CreatedDate, " +
            "me.PhotoLike, me.PhotoComment, me.PhotoUpload, (SELECT COUNT(*) FROM AlbumPhoto p WHERE p.AlbumId = a.AlbumId AND p.Status = 1 AND p.IsDeleted = 0) AS PhotoCount " +
            "FROM PhotoAlbum a LEFT JOIN EventMaster e ON e.OccId = a.OccId LEFT JOIN AlbumAccess me ON me.AlbumId = a.AlbumId AND me.UserId = ? WHERE a.IsDeleted = 0 ";
        /// <summary>
        /// The single placeholder is the user behind Liked and comes first in the arguments.
        /// Callers with no user pass 0, which makes Liked false on every row unless a user 0 liked
        /// the photo.
        /// </summary>
        const string Photos = "SELECT p.AlbumPhotoId, p.AlbumId, a.AlbumName, p.PhotoName, p.Status, p.CreatedBy, u.FirstName, u.LastName, p.CreatedDate, " +
            "(SELECT COUNT(*) FROM AlbumLike l WHERE l.AlbumPhotoId = p.AlbumPhotoId) AS LikeCount, " +
            "(SELECT COUNT(*) FROM AlbumComment m WHERE m.AlbumPhotoId = p.AlbumPhotoId) AS CommentCount, " +
            "EXISTS (SELECT 1 FROM AlbumLike l WHERE l.AlbumPhotoId = p.AlbumPhotoId AND l.UserId = ?) AS Liked FROM AlbumPhoto p " +
            "JOIN PhotoAlbum a ON a.AlbumId = p.AlbumId LEFT JOIN UserMaster u ON u.UserId = p.CreatedBy WHERE p.IsDeleted = 0 AND a.IsDeleted = 0 ";
        /// <summary>The album's guests (album id, search text), with whether and how each may use the album.</summary>
        const string Guests = "SELECT u.UserId, u.FirstName, u.LastName, u.ImageName, eu.EventGroupId, g.GroupName, x.UserId IS NOT NULL AS HasAccess, " +
            "x.PhotoLike, x.PhotoComment, x.PhotoUpload FROM PhotoAlbum a JOIN EventUser eu ON eu.WeddingInfoId = a.WeddingInfoId " +
            "JOIN UserMaster u ON u.UserId = eu.UserId LEFT JOIN EventGroup g ON g.EventGroupId = eu.EventGroupId " +
            "LEFT JOIN AlbumAccess x ON x.AlbumId = a.AlbumId AND x.UserId = eu.UserId " +
            "WHERE a.AlbumId = ? AND eu.RoleId = 3 AND eu.IsDeleted = 0 AND u.FirstName || ' ' || IFNULL(u.LastName, '') LIKE ? ";
        /// <summary>The album's likes, comments and views (album id three times).</summary>
        const string Activity = "SELECT UserId, 'Like' AS Activity, AlbumPhotoId, NULL AS Comment, CreatedDate FROM AlbumLike WHERE AlbumId = ? " +
            "UNION ALL SELECT UserId, 'Comment', AlbumPhotoId, Comment, CreatedDate FROM AlbumComment WHERE AlbumId = ? " +
            "UNION ALL SELECT UserId, 'View', 0, NULL, CreatedDate FROM AlbumView WHERE AlbumId = ?";

        /// <summary>
        /// vEventId is stored as the album's WeddingInfoId. The answer is the new album's id.
        /// </summary>
        public string StorePhotoAlbum(string vAlbumName, int vOccId, int vEventId, int vUserId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Insert("INSERT INTO PhotoAlbum (WeddingInfoId, OccId, AlbumName, CreatedBy) VALUES (?,?,?,?)",
                vEventId, vOccId, vAlbumName, vUserId)));
        }

        /// <summary>Stores a new album (vAlbumId 0) or renames an album and moves it to another occasion; answers the album's id.</summary>
        public string StorePhotoAlbumWithOutImg(string AlbumName, int OccId, int EventId, int UserId, int vAlbumId)
        {
            if (vAlbumId == 0)
                return StorePhotoAlbum(AlbumName, OccId, EventId, UserId);
            return Run(() =>
            {
                // Only the name and occasion change. The wedding and creator stay as they were.
                SqlHelper.Execute("UPDATE PhotoAlbum SET AlbumName = ?, OccId = ? WHERE AlbumId = ?", AlbumName, OccId, vAlbumId);
                return SqlHelper.Success(vAlbumId);
            });
        }

        /// <summary>
        /// The album's second step: its occasion (when OccIds names one) and who may see it: with vCallFlag 1 the guests invited
        /// to the occasions in OccIds (or all guests when none), otherwise exactly the guests in vGuestList. Answers how many were given access.
        /// </summary>
        public string StorePhotoAlbumWithOutImgP2(int vAlbumId, string OccIds, int EventId, int UserId, int vCallFlag, string vGuestList)
        {
            return Run(() =>
            {
                // The list may be empty. The occasion is then cleared, and with vCallFlag 1 every
                // guest of the wedding is chosen.
                int[] occs = IdList.Parse(OccIds, "OccId");
                // An album belongs to an occasion only when exactly one is named. Zero or several
                // occasions store 0.
                SqlHelper.Execute("UPDATE PhotoAlbum SET OccId = ? WHERE AlbumId = ?", occs.Length == 1 ? occs[0] : 0, vAlbumId);
                // Only guests (role 3) who are not deleted are chosen. With occasions named, a
                // guest must also be invited to at least one of them.
                int[] guests = vCallFlag != 1 ? IdList.Parse(vGuestList, "UserId") : SqlHelper.Query("SELECT eu.UserId FROM PhotoAlbum a " +
                    "JOIN EventUser eu ON eu.WeddingInfoId = a.WeddingInfoId WHERE a.AlbumId = ? AND eu.RoleId = 3 AND eu.IsDeleted = 0" +
                    (occs.Length > 0 ? " AND eu.UserId IN (SELECT UserId FROM OccGuest WHERE OccId IN (" + IdList.In(occs) + "))" : ""), vAlbumId)
                    .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["UserId"])).ToArray();
                // With no scope, anyone not in the list loses access to the album, hosts' rows
                // included.
                return SqlHelper.Success(SetAccess(vAlbumId, guests, null));
            });
        }

        /// <summary>Keeps one part of the album's cover image; the whole image becomes the cover.</summary>
        public string StoreAlbumCoverImage(int vAlbumId, string vPhotoName, string IdString, string ImagePart, string vBaseImage, string vImgPath, int vCreatedBy)
        {
            return Run(() =>
            {
                // Path.GetFileName drops any folders from the client's name, so the file always
                // lands in vImgPath. The album prefix keeps equal names in different albums apart.
                string name = vAlbumId + "_" + Path.GetFileName(vPhotoName);
                // While JoinImagePart answers false, the caller is told which part arrived and
                // keeps sending. The cover changes only once it answers true.
                if (!clsComman.JoinImagePart(vImgPath, name, IdString, ImagePart, vBaseImage))
                    return SqlHelper.Success("Part " + ImagePart + " received");
                SqlHelper.Execute("UPDATE PhotoAlbum SET CoverImage = ? WHERE AlbumId = ?", name, vAlbumId);
                return SqlHelper.Success(name);
            });
        }

        /// <summary>
        /// Keeps one part of a photo; the whole photo joins the album, published when a host uploads it and waiting for
        /// approval when a guest does. Refused to a guest without the right to upload there. Answers the photo's id.
        /// </summary>
        public string StoreAlbumPhoto(int vAlbumId, string vPhotoName, string IdString, string ImagePart, string vBaseImage, string vImgPath, int vCreatedBy)
        {
            return Run(() =>
            {
                // The right is checked before each part is kept, so a refused guest never has a
                // part written.
                if (!May(vAlbumId, vCreatedBy, "PhotoUpload"))
                    return SqlHelper.Fail("Not allowed to add photos to this album");
                string name = vAlbumId + "_" + Path.GetFileName(vPhotoName);
                if (!clsComman.JoinImagePart(vImgPath, name, IdString, ImagePart, vBaseImage))
                    return SqlHelper.Success("Part " + ImagePart + " received");
                return AddPhoto(vAlbumId, name, vCreatedBy);
            });
        }

        /// <summary>
        /// A photo the upload service wrote to AlbumImage/{album}/ joins the album, published when a host uploads it and
        /// waiting for approval when a guest does. Answers the photo's id; a guest without the right to upload there gets
        /// the empty answer with ErrorFlag and ErrorLog set, which is what the upload service checks.
        /// </summary>
        public string StoreAlbumImage(int vAlbumId, string vPhotoName, int vUserId, int vEventId)
        {
            return Run(() =>
            {
                // This throws rather than answering Fail, so Run gives the empty answer with
                // ErrorFlag and ErrorLog set, which the upload service checks.
                if (!May(vAlbumId, vUserId, "PhotoUpload"))
                    throw new Exception("Not allowed to add photos to this album");
                return AddPhoto(vAlbumId, vPhotoName, vUserId);
            });
        }

        /// <summary>Adds the photo to the album, published when a host adds it; answers its id.</summary>
        private static string AddPhoto(int albumId, string name, int userId)
        {
            // The right "0" makes the AlbumAccess test read "0 = 1", which never holds. Only the
            // host test decides, so a host's photo gets Status 1 and anyone else's gets Status 0.
            return SqlHelper.Success(SqlHelper.Insert("INSERT INTO AlbumPhoto (AlbumId, PhotoName, Status, CreatedBy) VALUES (?,?,?,?)",
                albumId, name, May(albumId, userId, "0") ? 1 : 0, userId));
        }

        /// <summary>The cover the upload service wrote to AlbumCoverImage/{album}/.</summary>
        public bool StoreAlbumCoverImageNew(int vAlbumId, string vImageName, int vUserId)
        {
            return Run(() => SqlHelper.Execute("UPDATE PhotoAlbum SET CoverImage = ? WHERE AlbumId = ?", vImageName, vAlbumId) > 0);
        }

        /// <summary>Whether the user is a host of the album's wedding or has the right (an AlbumAccess column) there.</summary>
        private static bool May(int albumId, int userId, string right)
        {
            // right is spliced into the SQL text, so it must be a column name or a constant. The
            // arguments follow the placeholders: album and user for the host test, then album and
            // user for the access row. A host passes whatever the access row holds.
            return Convert.ToInt32(SqlHelper.Scalar("SELECT EXISTS (SELECT 1 FROM PhotoAlbum a WHERE a.AlbumId = ? AND " + Host + ") " +
                "OR EXISTS (SELECT 1 FROM AlbumAccess WHERE AlbumId = ? AND UserId = ? AND " + right + " = 1)", albumId, userId, albumId, userId)) == 1;
        }

        /// <summary>The wedding's albums the user may see: all for a host, those shared with them (or made by them) for a guest.</summary>
        public string GetPhotoAlbumDetails(int vEventId, int vUserId)
        {
            // The arguments follow the placeholders: user for the me join, wedding, user as
            // creator, user for the host test. A guest also sees an album they made even without
            // an access row.
            return Run(() => SqlHelper.Json(Albums + "AND a.WeddingInfoId = ? AND (me.UserId IS NOT NULL OR a.CreatedBy = ? OR " + Host + ") ORDER BY a.AlbumId DESC",
                vUserId, vEventId, vUserId, vUserId));
        }

        public string GetAlbumDetByAlbumId(int vAlbumId)
        {
            // User 0 leaves the me rights columns null unless a user 0 has an access row.
            return Run(() => SqlHelper.Json(Albums + "AND a.AlbumId = ?", 0, vAlbumId));
        }

        public string DeleteAlbumWeb(int vAlbumId, int vOccId, int vEventId, int vCreatedBy)
        {
            // The wedding condition stops an album id of another wedding from matching. The answer
            // is 0 then. The album's photos are not touched, but Photos skips deleted albums, so
            // they stop being listed.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE PhotoAlbum SET IsDeleted = 1 WHERE AlbumId = ? AND WeddingInfoId = ?", vAlbumId, vEventId)));
        }

        /// <summary>The album's published photos, newest first.</summary>
        public string GetAlbumPhotos(int vAlbumId)
        {
            // User 0 makes Liked false.
            return Run(() => SqlHelper.Json(Photos + "AND p.AlbumId = ? AND p.Status = 1 ORDER BY p.AlbumPhotoId DESC", 0, vAlbumId));
        }

        /// <summary>A page (from 1) of the album's published photos, with whether the user liked each; opening the first page counts as a view of the album.</summary>
        public string GetAlbumPhotosWithLimit(int vAlbumId, int vPageNo, int vLimit, int vUserId, int vEventId)
        {
            return Run(() =>
            {
                // A page of 0 or less also counts as the first page. Each opening adds a row, so
                // repeated openings count again.
                if (vPageNo <= 1)
                    SqlHelper.Execute("INSERT INTO AlbumView (AlbumId, UserId) VALUES (?,?)", vAlbumId, vUserId);
                // In SQLite, LIMIT -1 means no limit, so a limit of 0 or less gives every photo
                // with offset 0. Page 3 with limit 20 skips 40 photos.
                return SqlHelper.Json(Photos + "AND p.AlbumId = ? AND p.Status = 1 ORDER BY p.AlbumPhotoId DESC LIMIT ? OFFSET ?",
                    vUserId, vAlbumId, vLimit > 0 ? vLimit : -1, Math.Max(vPageNo - 1, 0) * Math.Max(vLimit, 0));
            });
        }

        /// <summary>A host or the photo's uploader deletes a photo.</summary>
        public string DeleteAlbumImage(int vAlbumId, int vPhotoId, int vUserId, int vEventId, int vRoleId)
        {
            // The role is the one the caller passes: 1 or 2 may delete any photo of the album,
            // anyone else only their own. The album condition leaves a photo of another album
            // untouched.
            return Run(() => Changed(SqlHelper.Execute("UPDATE AlbumPhoto SET IsDeleted = 1 WHERE AlbumPhotoId = ? AND AlbumId = ? AND (? IN (1, 2) OR CreatedBy = ?)",
                vPhotoId, vAlbumId, vRoleId, vUserId)));
        }

        /// <summary>
        /// A count of 0 can mean the rights were missing or no row matched. The answer does not
        /// tell which.
        /// </summary>
        private static string Changed(int n)
        {
            return n > 0 ? SqlHelper.Success(n) : SqlHelper.Fail("Not allowed, or nothing to change");
        }

        /// <summary>Exactly the guests in vUserIds may see the album ([{"UserId":…}] or ids); answers how many newly may.</summary>
        public string StoreAlbumAccess(int vAlbumId, string vUserIds, int vEventId, int vUserId)
        {
            return Run(() => SqlHelper.Success(SetAccess(vAlbumId, IdList.Parse(vUserIds, "UserId"), null)));
        }

        /// <summary>All the wedding's guests (vOccId: those invited to that occasion) may see the album; answers how many newly may.</summary>
        public string StoreAlbumAccessAll(int vAlbumId, int vEventId, int vUserId, int vOccId)
        {
            // Rows already there are left as they are, rights included, so the count holds only
            // users added now. A vOccId of 0 takes every guest of the wedding.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("INSERT OR IGNORE INTO AlbumAccess (AlbumId, UserId) SELECT a.AlbumId, eu.UserId FROM PhotoAlbum a " +
                "JOIN EventUser eu ON eu.WeddingInfoId = a.WeddingInfoId WHERE a.AlbumId = ? AND eu.RoleId = 3 AND eu.IsDeleted = 0 " +
                "AND (? = 0 OR eu.UserId IN (SELECT UserId FROM OccGuest WHERE OccId = ?))", vAlbumId, vOccId, vOccId)));
        }

        /// <summary>Of the guests of the groups in vGroupIds (all groups when none) whose name holds vSearchStr, exactly those in vGuestIds may see the album.</summary>
        public string StoreAlbumAccessGroup(int vAlbumId, int vEventId, string vSearchStr, string vGroupIds, int vUserId, string vGuestIds)
        {
            return Run(() =>
            {
                // No groups named means the scope covers all groups.
                int[] groups = IdList.Parse(vGroupIds, "EventGroupId");
                // The scope is the Guests query narrowed to the groups and search. Only guests
                // inside it who are not in vGuestIds lose access; guests outside the scope keep
                // theirs. The album id and search fill Guests' two placeholders.
                return SqlHelper.Success(SetAccess(vAlbumId, IdList.Parse(vGuestIds, "UserId"), "SELECT UserId FROM (" + Guests +
                    (groups.Length > 0 ? "AND eu.EventGroupId IN (" + IdList.In(groups) + ")" : "") + ")", vAlbumId, Like(vSearchStr)));
            });
        }

        /// <summary>Of the users in scope (a query of UserIds; null: everyone), exactly those in ids may see the album; answers how many newly may.</summary>
        private static int SetAccess(int albumId, int[] ids, string scope, params object[] scopeArgs)
        {
            // Removal comes first, so the insert's count holds only users who newly may see the
            // album. The album id comes before the scope's arguments because its placeholder comes
            // first in the text.
            SqlHelper.Execute("DELETE FROM AlbumAccess WHERE AlbumId = ? AND UserId NOT IN (" + IdList.In(ids) + ")" +
                (scope == null ? "" : " AND UserId IN (" + scope + ")"), new object[] { albumId }.Concat(scopeArgs).ToArray());
            // INSERT OR IGNORE keeps the rights of users who already had access. Ids outside the
            // album's wedding, or deleted there, are dropped.
            return SqlHelper.Execute("INSERT OR IGNORE INTO AlbumAccess (AlbumId, UserId) SELECT a.AlbumId, eu.UserId FROM PhotoAlbum a " +
                "JOIN EventUser eu ON eu.WeddingInfoId = a.WeddingInfoId AND eu.IsDeleted = 0 WHERE a.AlbumId = ? AND eu.UserId IN (" + IdList.In(ids) + ")", albumId);
        }

        /// <summary>
        /// Concatenating null in C# gives "%%", so a null search matches every name. A % or _ typed
        /// by the user works as a wildcard.
        /// </summary>
        private static string Like(string search)
        {
            return "%" + search + "%";
        }

        /// <summary>The wedding's guests whose name holds vSearchStr, with whether each may see the album.</summary>
        public string GetAlbumUserAccess(int vAlbumId, int vEventId, string vSearchStr)
        {
            // Names match on "FirstName LastName", and a null LastName counts as empty. A guest
            // whose FirstName is null gives a null name, which LIKE never matches.
            return Run(() => SqlHelper.Json(Guests + "ORDER BY u.FirstName, u.LastName", vAlbumId, Like(vSearchStr)));
        }

        /// <summary>The group's guests whose name holds vSearchStr, with whether each may see the album.</summary>
        public string GetAlbumUserAccessGroup(int vAlbumId, int vEventId, string vSearchStr, int vGroupId)
        {
            return Run(() => SqlHelper.Json(Guests + "AND eu.EventGroupId = ? ORDER BY u.FirstName, u.LastName", vAlbumId, Like(vSearchStr), vGroupId));
        }

        /// <summary>The guests who may see the album.</summary>
        public string GetAlbumAllUserAccess(int vAlbumId, int vEventId, int vLUserId)
        {
            // "%" matches every name that is not null.
            return Run(() => SqlHelper.Json(Guests + "AND x.UserId IS NOT NULL ORDER BY u.FirstName, u.LastName", vAlbumId, "%"));
        }

        /// <summary>How many of the wedding's guests may see the album, of how many.</summary>
        public string GetAlbumUserAccessCount(int vAlbumId, int vEventId, int vUserId)
        {
            // HasAccess is 0 or 1, so its sum counts guests with access. IFNULL turns the null sum
            // of a wedding without guests into 0. With 12 guests, 5 of them with access, the
            // answer is 5 of 12.
            return Run(() => SqlHelper.Json("SELECT IFNULL(SUM(HasAccess), 0) AS AccessCount, COUNT(*) AS GuestCount FROM (" + Guests + ")", vAlbumId, "%"));
        }

        /// <summary>Sets what the guest may do in the album (and so lets them see it).</summary>
        public string UpdateAlbumUserAccess(int vAlbumId, int vUserId, int vEventId, int vPhotoLike, int vPhotoComment, int vPhotoUpload)
        {
            // OR REPLACE writes the whole row, so any column not named here takes its default
            // again. A row is made if none existed, which also lets the guest see the album.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("INSERT OR REPLACE INTO AlbumAccess (AlbumId, UserId, PhotoLike, PhotoComment, PhotoUpload) " +
                "VALUES (?,?,?,?,?)", vAlbumId, vUserId, vPhotoLike, vPhotoComment, vPhotoUpload)));
        }

        /// <summary>The guest likes (vLike 1) or no longer likes (0) the photo; refused without the right to like there. Answers the photo's likes.</summary>
        public string StoreAlbumLikeComment(int vAlbumId, int vGuestId, int vLike, int vAlbumPhotoId, int vEventId)
        {
            return Run(() =>
            {
                // Hosts always pass, even without an access row.
                if (!May(vAlbumId, vGuestId, "PhotoLike"))
                    return SqlHelper.Fail("Not allowed to like photos in this album");
                // Any vLike other than 1 removes the like.
                SqlHelper.Execute(vLike == 1 ? "INSERT OR IGNORE INTO AlbumLike (AlbumPhotoId, UserId, AlbumId) VALUES (?,?,?)"
                    : "DELETE FROM AlbumLike WHERE AlbumPhotoId = ? AND UserId = ? AND AlbumId = ?", vAlbumPhotoId, vGuestId, vAlbumId);
                // The answer counts every user's likes of the photo after the change.
                return SqlHelper.Success(SqlHelper.Scalar("SELECT COUNT(*) FROM AlbumLike WHERE AlbumPhotoId = ?", vAlbumPhotoId));
            });
        }

        /// <summary>Stores the guest's comment on the photo; refused without the right to comment there. Answers the comment's id.</summary>
        public string StoreAlbumComment(int vAlbumId, int vGuestId, string vComment, int vAlbumPhotoId, int vEventId)
        {
            return Run(() => May(vAlbumId, vGuestId, "PhotoComment")
                ? SqlHelper.Success(SqlHelper.Insert("INSERT INTO AlbumComment (AlbumId, AlbumPhotoId, UserId, Comment) VALUES (?,?,?,?)",
                    vAlbumId, vAlbumPhotoId, vGuestId, vComment))
                : SqlHelper.Fail("Not allowed to comment in this album"));
        }

        /// <summary>A page (from 1) of the photo's comments, newest first, the user's own marked IsMine.</summary>
        public string GetPhotoComment(int vAlbumId, int vAlbumPhotoId, int vPageNo, int vLimit, int vUserId)
        {
            // Paging works as for photos: a limit of 0 or less gives all, and page 2 with limit 10
            // skips 10. IsMine is 1 or 0.
            return Run(() => SqlHelper.Json("SELECT m.CommentId, m.Comment, m.UserId, u.FirstName, u.LastName, u.ImageName, m.CreatedDate, m.UserId = ? AS IsMine " +
                "FROM AlbumComment m JOIN UserMaster u ON u.UserId = m.UserId WHERE m.AlbumId = ? AND m.AlbumPhotoId = ? ORDER BY m.CommentId DESC LIMIT ? OFFSET ?",
                vUserId, vAlbumId, vAlbumPhotoId, vLimit > 0 ? vLimit : -1, Math.Max(vPageNo - 1, 0) * Math.Max(vLimit, 0)));
        }

        public string DeleteComment(int vAlbumId, int vCommentId)
        {
            // The answer is the number of rows deleted, 0 when the comment belongs to another
            // album.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("DELETE FROM AlbumComment WHERE AlbumId = ? AND CommentId = ?", vAlbumId, vCommentId)));
        }

        /// <summary>Who liked the photo.</summary>
        public string GetPhotoLikes(int vAlbumId, int vAlbumPhotoId)
        {
            return Run(() => SqlHelper.Json("SELECT l.UserId, u.FirstName, u.LastName, u.ImageName, l.CreatedDate FROM AlbumLike l " +
                "JOIN UserMaster u ON u.UserId = l.UserId WHERE l.AlbumId = ? AND l.AlbumPhotoId = ? ORDER BY l.CreatedDate DESC", vAlbumId, vAlbumPhotoId));
        }

        /// <summary>Each user who liked or commented in the album, with how many likes and comments.</summary>
        public string GetAlbumUserLikeCommentCount(int vAlbumId, int vEventId, int vUserId)
        {
            // Activity repeats its placeholder in each of its three parts, so the album id is
            // passed three times even though views are filtered out. Comparisons give 1 or 0 in
            // SQLite, so the sums count likes and comments, and the order is by the two together:
            // 3 likes and 2 comments rank as 5.
            return Run(() => SqlHelper.Json("SELECT u.UserId, u.FirstName, u.LastName, u.ImageName, SUM(x.Activity = 'Like') AS LikeCount, " +
                "SUM(x.Activity = 'Comment') AS CommentCount FROM (" + Activity + ") x JOIN UserMaster u ON u.UserId = x.UserId " +
                "WHERE x.Activity <> 'View' GROUP BY u.UserId ORDER BY COUNT(*) DESC", vAlbumId, vAlbumId, vAlbumId));
        }

        /// <summary>Who viewed the album, how often and when last.</summary>
        public string GetAlbumUserViewNew(int vAlbumId, int vEventId, int vUserId)
        {
            // Each opening of the first page of photos is a row, so ViewCount counts openings, not
            // distinct days.
            return Run(() => SqlHelper.Json("SELECT u.UserId, u.FirstName, u.LastName, u.ImageName, COUNT(*) AS ViewCount, MAX(v.CreatedDate) AS LastView " +
                "FROM AlbumView v JOIN UserMaster u ON u.UserId = v.UserId WHERE v.AlbumId = ? GROUP BY u.UserId ORDER BY LastView DESC", vAlbumId));
        }

        /// <summary>The album's views, likes and comments, newest first.</summary>
        public string GetAlbumUserViewActivityLog(int vAlbumId, int vEventId, int vUserId)
        {
            // View rows carry AlbumPhotoId 0 and a null Comment.
            return Run(() => SqlHelper.Json("SELECT x.*, u.FirstName, u.LastName, u.ImageName FROM (" + Activity + ") x JOIN UserMaster u ON u.UserId = x.UserId " +
                "ORDER BY x.CreatedDate DESC", vAlbumId, vAlbumId, vAlbumId));
        }

        /// <summary>A host publishes the waiting photos in vPhPubApprJson ([{"AlbumPhotoId":…}] or ids).</summary>
        public string UpdatePhotoPubApprStatus(string vPhPubApprJson, int vUserId, int vEventId, int RoleId)
        {
            // The role is the one the caller passes. Only photos of the wedding's albums change,
            // and no match answers Fail.
            return Run(() => RoleId == 1 || RoleId == 2 ? Changed(SqlHelper.Execute("UPDATE AlbumPhoto SET Status = 1 WHERE AlbumPhotoId IN (" +
                IdList.In(IdList.Parse(vPhPubApprJson, "AlbumPhotoId")) + ") AND AlbumId IN (SELECT AlbumId FROM PhotoAlbum WHERE WeddingInfoId = ?)", vEventId))
                : SqlHelper.Fail("Only the hosts can approve photos"));
        }

        /// <summary>A host turns down the waiting photos in vPhPubApprJson (of the album, or of any when vAlbumId is 0).</summary>
        public string DeletePhotoPubApprStatus(string vPhPubApprJson, int vUserId, int vEventId, int RoleId, int vAlbumId)
        {
            // Only waiting photos (Status 0) can be turned down. Published ones in the list stay
            // as they are.
            return Run(() => RoleId == 1 || RoleId == 2 ? Changed(SqlHelper.Execute("UPDATE AlbumPhoto SET IsDeleted = 1 WHERE Status = 0 AND AlbumPhotoId IN (" +
                IdList.In(IdList.Parse(vPhPubApprJson, "AlbumPhotoId")) + ") AND AlbumId IN (SELECT AlbumId FROM PhotoAlbum WHERE WeddingInfoId = ? " +
                "AND (? = 0 OR AlbumId = ?))", vEventId, vAlbumId, vAlbumId)) : SqlHelper.Fail("Only the hosts can turn down photos"));
        }

        /// <summary>For the hosts: the photos with that status (0 waiting, 1 published) in the album, or in all the wedding's albums when vFlag is 1.</summary>
        public string GetPhotoPublishAppData(int vReqStatus, int vFlag, int vAlbumId, int vUserId, int vEventId)
        {
            // The arguments follow the placeholders: user for Liked, wedding, status, flag, album.
            // With vFlag 1 the album is ignored.
            return Run(() => SqlHelper.Json(Photos + "AND a.WeddingInfoId = ? AND p.Status = ? AND (? = 1 OR p.AlbumId = ?) ORDER BY p.AlbumPhotoId DESC",
                vUserId, vEventId, vReqStatus, vFlag, vAlbumId));
        }

        /// <summary>The guest's own photos with that status in the album (all the wedding's albums when vAlbumId is 0).</summary>
        public string GetGuestPhotoPublAppData(int vReqStatus, int vUserId, int vEventId, int vAlbumId)
        {
            // Six placeholders: user for Liked, wedding, status, user as uploader, then the album
            // twice for the "0 means all" test.
            return Run(() => SqlHelper.Json(Photos + "AND a.WeddingInfoId = ? AND p.Status = ? AND p.CreatedBy = ? AND (? = 0 OR p.AlbumId = ?) " +
                "ORDER BY p.AlbumPhotoId DESC", vUserId, vEventId, vReqStatus, vUserId, vAlbumId, vAlbumId));
        }
    }
}
