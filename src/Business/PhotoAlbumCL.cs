using Common;

namespace PhotoAlbum
{
    /// <summary>An album renamed, and its cover replaced, by the image-upload service.</summary>
    public class PhotoAlbumCL : BusinessBase
    {
        public bool UpdateAlbumDetails(int vAlbumId, string vAlbumName, int vUserId)
        {
            return Run(() => SqlHelper.Execute("UPDATE PhotoAlbum SET AlbumName = ? WHERE AlbumId = ?", vAlbumName, vAlbumId) > 0);
        }

        /// <summary>The new cover written to AlbumCoverImage/{album}/; the old one stays when no file came (vCoverImage empty).</summary>
        public bool UpdateAlbumDet(int vAlbumId, string vCoverImage, int vUserId)
        {
            return Run(() => SqlHelper.Execute("UPDATE PhotoAlbum SET CoverImage = COALESCE(NULLIF(?, ''), CoverImage) WHERE AlbumId = ?",
                vCoverImage, vAlbumId) > 0);
        }
    }
}
