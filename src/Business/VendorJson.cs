/*
 * Answers the wedding app's vendor requests as JSON strings: the vendor directory and its lookups,
 * vendors' own sign-up, log-in, profile, address, images and available dates, and the vendors a
 * wedding adds and books. Public methods run their work through Run, so an exception yields
 * string.Empty or false with ErrorFlag and ErrorLog set, rather than a Fail answer. Directory
 * reads share one SELECT built by Vendors, and Listing adds the verified, category and capacity
 * filters to it. Placeholders bind in text order, so Vendors puts its two values first and Listing
 * its five before any caller arguments. A sign-up shows in listings and can log in only after
 * VendorOTPVerify sets IsVerified.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using Common;

namespace Vendor
{
    /// <summary>The vendor directory, vendors' own accounts, and the vendors a wedding adds and books.</summary>
    public class VendorJson : BusinessBase
    {
        /// <summary>
        /// The first "?" is the image base URL and the second is the wedding id. The EventVendor
        /// condition sits in the ON clause, so vendors the wedding hasn't added still come through
        /// with IsAdded 0 and IsBooked 0. ImageUrl is the vendor's lowest-ordered image, with ties
        /// broken by id, or null when it has none. "WHERE 1 = 1" lets every filter start with "
        /// AND".
        /// </summary>
        private const string VendorSelect = "SELECT v.VendorId, v.CompanyName, v.FirstName, v.LastName, v.Website, v.Email, v.Address, v.MobileNo, " +
            "v.CountryCode, v.CategoryId, c.CategoryName, v.CapacityId, cm.CapacityName, a.BuildingName, a.BuildingRoad, a.Locality, a.PostTown, " +
            "a.PostCode, a.CountryId, co.CountryName, a.Latitude, a.Longitude, (SELECT ? || 'Vendor/' || v.VendorId || '/' || ImageName " +
            "FROM VendorImage WHERE VendorId = v.VendorId ORDER BY ImageOrder, VendorImageId LIMIT 1) AS ImageUrl, " +
            "ev.VendorId IS NOT NULL AS IsAdded, IFNULL(ev.IsBooked, 0) AS IsBooked " +
            "FROM VendorMaster v LEFT JOIN VendorCategoryMaster c ON c.CategoryId = v.CategoryId LEFT JOIN CapacityMaster cm ON cm.CapacityId = v.CapacityId " +
            "LEFT JOIN VendorAddress a ON a.VendorId = v.VendorId LEFT JOIN CountryMaster co ON co.CountryId = a.CountryId " +
            "LEFT JOIN EventVendor ev ON ev.VendorId = v.VendorId AND ev.WeddingInfoId = ? WHERE 1 = 1";
        /// <summary>
        /// A category of 0 passes every vendor. A bound of 0 skips its test. Otherwise the ranges
        /// must overlap: a request for 50..200 keeps a vendor of 100..300 (100 &lt;= 200 and 300
        /// &gt;= 50) but drops one of 250..400. A vendor with no capacity row has NULL bounds, so
        /// it fails whenever a bound is set.
        /// </summary>
        private const string Listed = " AND v.IsVerified = 1 AND ? IN (0, v.CategoryId) AND (? = 0 OR cm.CapFrom <= ?) AND (? = 0 OR cm.CapTo >= ?)";
        /// <summary>
        /// Joins the name and place fields with spaces, treating nulls as empty, so one pattern can
        /// match across them. For example "%Smith Kensington%" matches LastName Smith followed by
        /// Locality Kensington. Callers wrap the text in "%", so any "%" or "_" in it also acts as
        /// a wildcard.
        /// </summary>
        private const string Like = " AND (IFNULL(v.CompanyName, '') || ' ' || IFNULL(v.FirstName, '') || ' ' || IFNULL(v.LastName, '') || ' ' || " +
            "IFNULL(a.Locality, '') || ' ' || IFNULL(a.PostTown, '')) LIKE ?";

        /// <summary>Vendors matching where, with their first image and whether the wedding vEventId has added or booked them.</summary>
        private static DataTable Vendors(int vEventId, string where, params object[] args)
        {
            // These two values fill VendorSelect's placeholders ahead of any in where. Callers
            // pass wedding 0 where no wedding applies.
            List<object> all = new List<object> { new clsComman().GetURL(), vEventId };
            all.AddRange(args);
            // Ordering by id after the name keeps vendors with equal names in a fixed order.
            return SqlHelper.Query(VendorSelect + where + " ORDER BY v.CompanyName, v.VendorId", all.ToArray());
        }

        /// <summary>Verified vendors of the category (0: all) whose capacity range meets CapacityFrom..CapacityTo (0: open).</summary>
        private static DataTable Listing(int vEventId, int vCategoryId, int CapacityFrom, int CapacityTo, string where, params object[] args)
        {
            // The order follows Listed: category, CapacityTo twice for the CapFrom test, then
            // CapacityFrom twice for the CapTo test.
            List<object> all = new List<object> { vCategoryId, CapacityTo, CapacityTo, CapacityFrom, CapacityFrom };
            all.AddRange(args);
            return Vendors(vEventId, Listed + where, all.ToArray());
        }

        /// <summary>
        /// Empty text gives null, which is stored as NULL. Other text is parsed with the invariant
        /// culture, so "51.5" works whatever the server's locale. Text that doesn't parse throws,
        /// and Run turns that into an empty answer.
        /// </summary>
        private static object Number(string text)
        {
            return string.IsNullOrEmpty(text) ? null : (object)double.Parse(text, CultureInfo.InvariantCulture);
        }

        public string GetCategoryVendor()
        {
            // VendorCount counts only verified vendors, matching what the listings show.
            return Run(() => SqlHelper.Json("SELECT c.*, (SELECT COUNT(*) FROM VendorMaster WHERE CategoryId = c.CategoryId AND IsVerified = 1) AS VendorCount " +
                "FROM VendorCategoryMaster c ORDER BY c.CategoryId"));
        }

        public string GetCapacityMaster()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM CapacityMaster ORDER BY CapFrom"));
        }

        public string GetImageType()
        {
            return Run(() => SqlHelper.Json("SELECT * FROM ImageTypeMaster ORDER BY ImageTypeId"));
        }

        public string GetVendorByCateId(int vCategoryId)
        {
            // Passes wedding 0 and leaves both capacity bounds open.
            return Run(() => SqlHelper.Success(Listing(0, vCategoryId, 0, 0, "")));
        }

        /// <summary>Vendors of the category whose name or town holds the text, marked as added or booked by the wedding.</summary>
        public string GetVendorSearchNew(int vCategoryId, string vSearchStr, int vEventId, int vUserId)
        {
            return Run(() => SqlHelper.Success(Listing(vEventId, vCategoryId, 0, 0, Like, "%" + vSearchStr + "%")));
        }

        /// <summary>Vendors of the category within the capacity range, marked as added or booked by the wedding.</summary>
        public string GetVendorsListNew(int vCategoryId, int vEventId, int vUserId, int CapacityFrom, int CapacityTo)
        {
            return Run(() => SqlHelper.Success(Listing(vEventId, vCategoryId, CapacityFrom, CapacityTo, "")));
        }

        /// <summary>Vendors of the category and capacity within vDistance km of the point, nearest first, with their Distance.</summary>
        public string SearchVendorLogiLati(string vLogitude, string vLatitude, int vDistance, int vCategoryId, int vEventId, int vUserId, int CapacityFrom, int CapacityTo)
        {
            return Run(() =>
            {
                // Converts degrees to radians. An empty coordinate makes Number return null, and
                // the cast to double then throws.
                double lon = (double)Number(vLogitude) * Math.PI / 180, lat = (double)Number(vLatitude) * Math.PI / 180;
                // Vendors without a stored map point are left out in SQL, before any distance is
                // computed.
                DataTable vendors = Listing(vEventId, vCategoryId, CapacityFrom, CapacityTo, " AND a.Latitude IS NOT NULL AND a.Longitude IS NOT NULL");
                vendors.Columns.Add("Distance", typeof(double));
                // Select() returns an array of the rows, so rows can be deleted while this loop
                // runs.
                foreach (DataRow row in vendors.Select())
                {
                    double lat2 = Convert.ToDouble(row["Latitude"]) * Math.PI / 180, lon2 = Convert.ToDouble(row["Longitude"]) * Math.PI / 180;
                    // The haversine term, which is the square of half the chord between the points
                    // on a unit sphere.
                    double h = Math.Pow(Math.Sin((lat2 - lat) / 2), 2) + Math.Cos(lat) * Math.Cos(lat2) * Math.Pow(Math.Sin((lon2 - lon) / 2), 2);
                    // 12742 km is twice the Earth's mean radius of 6371 km. Min(1, …) stops
                    // rounding above 1 from making Asin return NaN. Points one degree of latitude
                    // apart give sqrt(h) ≈ 0.008727 and about 111.19 km.
                    double km = 12742 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
                    // The test uses the unrounded distance, and a vendor exactly vDistance away is
                    // kept.
                    if (km > vDistance)
                        row.Delete();
                    else
                        row["Distance"] = Math.Round(km, 2);
                }
                // Commits the deletions, so the rows outside the radius leave the table.
                vendors.AcceptChanges();
                // Sorts nearest first. ToTable then copies the rows in that order for the answer.
                vendors.DefaultView.Sort = "Distance";
                return SqlHelper.Success(vendors.DefaultView.ToTable());
            });
        }

        /// <summary>The vendor with its address and images, marked as added or booked by the wedding.</summary>
        public string GetVendorDetailsByIdNew(int vVendorId, int vCategoryId, int vEventId, int vUserId)
        {
            return Run(() =>
            {
                // Category 0 skips the category check. A vendor id under another category gives an
                // empty table, not a Fail.
                DataTable vendor = Vendors(vEventId, " AND v.VendorId = ? AND ? IN (0, v.CategoryId)", vVendorId, vCategoryId);
                // Each row carries a table of all the vendor's images, so the answer nests them
                // within the vendor.
                vendor.Columns.Add("Images", typeof(DataTable));
                foreach (DataRow row in vendor.Rows)
                    row["Images"] = Images(vVendorId);
                return SqlHelper.Success(vendor);
            });
        }

        /// <summary>The vendor's own account details with address (no password).</summary>
        public string GetVendorDetails(int vVendorId)
        {
            // Passes wedding 0 and no verified filter, so unverified sign-ups are answered too.
            // VendorSelect's columns don't include Password.
            return Run(() => SqlHelper.Success(Vendors(0, " AND v.VendorId = ?", vVendorId)));
        }

        private static DataTable Images(int vVendorId)
        {
            // Builds the URL as base URL + Vendor/{VendorId}/{ImageName}. This is the same pattern
            // as VendorSelect's ImageUrl and the same folder DeleteVendorImage removes files from.
            return SqlHelper.Query("SELECT VendorImageId, VendorId, ImageName, ImageOrder, ? || 'Vendor/' || VendorId || '/' || ImageName AS ImageUrl " +
                "FROM VendorImage WHERE VendorId = ? ORDER BY ImageOrder, VendorImageId", new clsComman().GetURL(), vVendorId);
        }

        public string GetVendorImg(int vVendorId)
        {
            return Run(() => SqlHelper.Success(Images(vVendorId)));
        }

        /// <summary>Removes the vendor's image row and its file under Vendor/{VendorId}/.</summary>
        public string DeleteVendorImage(int vVendorId, int vImgId)
        {
            return Run(() =>
            {
                // Both ids must match, so another vendor's image id answers "Image not found".
                object name = SqlHelper.Scalar("SELECT ImageName FROM VendorImage WHERE VendorImageId = ? AND VendorId = ?", vImgId, vVendorId);
                if (name == null)
                    return SqlHelper.Fail("Image not found");
                // The row goes first and then the file. Path.GetFileName drops any folder part of
                // the stored name, keeping the delete inside this vendor's folder.
                SqlHelper.Execute("DELETE FROM VendorImage WHERE VendorImageId = ?", vImgId);
                File.Delete(Path.Combine(HttpRuntime.AppDomainAppPath, "Vendor", vVendorId.ToString(), Path.GetFileName(name.ToString())));
                return SqlHelper.Success(vImgId);
            });
        }

        /// <summary>An image the upload service wrote to Vendor/{vendor}/, shown in place vOrder.</summary>
        public bool StoreVendorImage(int vVendorId, string vImageName, int vOrder)
        {
            // Insert answers last_insert_rowid, which is positive for a new row.
            return Run(() => SqlHelper.Insert("INSERT INTO VendorImage (VendorId, ImageName, ImageOrder) VALUES (?,?,?)", vVendorId, vImageName, vOrder) > 0);
        }

        /// <summary>Image vImgId replaced by a new file and moved to place vOrder.</summary>
        public bool UpdateVendorImage(int vVendorId, int vImgId, string vImageName, int vOrder)
        {
            // Returns false when no image of that id belongs to the vendor.
            return Run(() => SqlHelper.Execute("UPDATE VendorImage SET ImageName = ?, ImageOrder = ? WHERE VendorImageId = ? AND VendorId = ?",
                vImageName, vOrder, vImgId, vVendorId) > 0);
        }

        /// <summary>Signs the vendor up (or renews an unverified sign-up) and mails an OTP; answers the VendorId.</summary>
        public string StoreVendor(string vCompanyName, string vFirstName, string vLastName, string vWebsite, string vEmail, string vAddress, string vMobileNo,
            string vCountryCode, int vCategoryId, string vPassword, int vCapacityId)
        {
            return Run(() =>
            {
                // Only a verified account blocks the e-mail. An unverified row with the same
                // e-mail is reused below.
                if (SqlHelper.Scalar("SELECT VendorId FROM VendorMaster WHERE Email = ? AND IsVerified = 1", vEmail) != null)
                    return SqlHelper.Fail("Email already registered");
                string otp = clsComman.NewOTP();
                // Email comes last so one array serves both statements: the INSERT lists Email as
                // its last column, and the UPDATE uses it in WHERE after the SET values.
                object[] values = { vCompanyName, vFirstName, vLastName, vWebsite, vAddress, vMobileNo, vCountryCode, vCategoryId, clsComman.Hash(vPassword), vCapacityId, otp, vEmail };
                object vendorId = SqlHelper.Scalar("SELECT VendorId FROM VendorMaster WHERE Email = ?", vEmail);
                if (vendorId == null)
                    vendorId = SqlHelper.Insert("INSERT INTO VendorMaster (CompanyName, FirstName, LastName, Website, Address, MobileNo, CountryCode, CategoryId, " +
                        "Password, CapacityId, OTP, Email) VALUES (?,?,?,?,?,?,?,?,?,?,?,?)", values);
                else
                    SqlHelper.Execute("UPDATE VendorMaster SET CompanyName = ?, FirstName = ?, LastName = ?, Website = ?, Address = ?, MobileNo = ?, " +
                        "CountryCode = ?, CategoryId = ?, Password = ?, CapacityId = ?, OTP = ? WHERE Email = ?", values);
                // The mail goes out after the OTP is stored. If sending throws, the row keeps the
                // new OTP and Run answers empty.
                clsComman.SendMail(vEmail, "Your wedding app vendor verification code", "Your verification code is " + otp);
                // Insert answers an int, while Scalar gives SQLite's integer type. Convert.ToInt32
                // handles both.
                return SqlHelper.Success(Convert.ToInt32(vendorId));
            });
        }

        /// <summary>Checks the mailed OTP and verifies the vendor; answers its details.</summary>
        public string VendorOTPVerify(int vVendorId, int vOTP)
        {
            return Run(() =>
            {
                // Compares the OTP as text. Clearing it makes a code usable once. When no row
                // changes, the answer is "Invalid OTP".
                if (SqlHelper.Execute("UPDATE VendorMaster SET IsVerified = 1, OTP = NULL WHERE VendorId = ? AND OTP = ?", vVendorId, vOTP.ToString()) == 0)
                    return SqlHelper.Fail("Invalid OTP");
                // GetVendorDetails already answers through Run, so its JSON is passed on as it is.
                return GetVendorDetails(vVendorId);
            });
        }

        /// <summary>A verified vendor's log-in by e-mail and password; answers its details.</summary>
        public string VendorPasswordVerify(string vEmail, string vPassword)
        {
            return Run(() =>
            {
                // Only verified accounts are looked up. clsComman.Verify gets the rows and answers
                // a VendorId or null.
                object vendorId = clsComman.Verify(vPassword, SqlHelper.Query("SELECT VendorId, Password FROM VendorMaster WHERE Email = ? AND IsVerified = 1", vEmail));
                return vendorId == null ? SqlHelper.Fail("Invalid email or password") : GetVendorDetails(Convert.ToInt32(vendorId));
            });
        }

        public string UpdateVendor(int vVendorId, string vFirstName, string vLastName, string vWebsite, string vMobileNo, string vCountryCode)
        {
            // Answers the count of changed rows, which is 0 when there is no such vendor.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE VendorMaster SET FirstName = ?, LastName = ?, Website = ?, MobileNo = ?, CountryCode = ? " +
                "WHERE VendorId = ?", vFirstName, vLastName, vWebsite, vMobileNo, vCountryCode, vVendorId)));
        }

        /// <summary>Stores the vendor's address and map point (replacing the one it had).</summary>
        public string StoreVendorAddress(int vVendorId, string vBuildingName, string vBuildingRoad, string vLocality, string vCountry, string vPostTown,
            string vPostCode, string vLogitude, string vLatitude)
        {
            return Run(() =>
            {
                // Every column is rewritten, so fields sent empty are stored that way. An empty
                // coordinate becomes NULL, which drops the vendor from SearchVendorLogiLati.
                SqlHelper.Execute("INSERT OR REPLACE INTO VendorAddress (VendorId, BuildingName, BuildingRoad, Locality, CountryId, PostTown, PostCode, " +
                    "Longitude, Latitude) VALUES (?,?,?,?,?,?,?,?,?)", vVendorId, vBuildingName, vBuildingRoad, vLocality, vCountry, vPostTown, vPostCode,
                    Number(vLogitude), Number(vLatitude));
                return SqlHelper.Success(vVendorId);
            });
        }

        /// <summary>
        /// Behaves the same as StoreVendorAddress.
        /// </summary>
        public string UpdateVendorAddress(int vVendorId, string vBuildingName, string vBuildingRoad, string vLocality, string vCountry, string vPostTown,
            string vPostCode, string vLogitude, string vLatitude)
        {
            return StoreVendorAddress(vVendorId, vBuildingName, vBuildingRoad, vLocality, vCountry, vPostTown, vPostCode, vLogitude, vLatitude);
        }

        public string GetVendorAddress(int vVendorId)
        {
            return Run(() => SqlHelper.Json("SELECT a.*, co.CountryName FROM VendorAddress a LEFT JOIN CountryMaster co ON co.CountryId = a.CountryId " +
                "WHERE a.VendorId = ?", vVendorId));
        }

        /// <summary>Marks a date the vendor is available.</summary>
        public string StoreVendorAvail(int vVendorId, DateTime vAvailDate)
        {
            // Stores dates as yyyy-MM-dd text so GetVendorAvail's BETWEEN compares them in date
            // order. A date that is ignored answers 0.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("INSERT OR IGNORE INTO VendorAvail (VendorId, AvailDate) VALUES (?,?)",
                vVendorId, vAvailDate.ToString("yyyy-MM-dd"))));
        }

        /// <summary>The dates from vFromDate to vToDate the vendor is available.</summary>
        public string GetVendorAvail(int vVendorId, DateTime vFromDate, DateTime vToDate)
        {
            // Both ends are inclusive. The time of day is dropped from both bounds.
            return Run(() => SqlHelper.Json("SELECT AvailDate FROM VendorAvail WHERE VendorId = ? AND AvailDate BETWEEN ? AND ? ORDER BY AvailDate",
                vVendorId, vFromDate.ToString("yyyy-MM-dd"), vToDate.ToString("yyyy-MM-dd")));
        }

        /// <summary>Adds the vendor to the wedding's vendors.</summary>
        public string StoreEventVendor(int vEventId, int vCategoryId, int vVendorId, int vUserId)
        {
            // An ignored insert answers 0 rather than failing.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("INSERT OR IGNORE INTO EventVendor (WeddingInfoId, CategoryId, VendorId, CreatedBy) VALUES (?,?,?,?)",
                vEventId, vCategoryId, vVendorId, vUserId)));
        }

        public string DeleteEventVendor(int vEventId, int vCategoryId, int vVendorId)
        {
            // The category must match too. A vendor added under another category stays, and the
            // answer is 0.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("DELETE FROM EventVendor WHERE WeddingInfoId = ? AND CategoryId = ? AND VendorId = ?",
                vEventId, vCategoryId, vVendorId)));
        }

        /// <summary>Marks the vendor booked by the wedding (adding it to the wedding's vendors if need be).</summary>
        public string StoreEventVendorBook(int vEventId, int vCategoryId, int vVendorId, int vUserId)
        {
            // When the wedding already has the vendor, only IsBooked changes; CategoryId and
            // CreatedBy keep their stored values. The ON CONFLICT target needs a unique key on
            // (WeddingInfoId, VendorId).
            return Run(() => SqlHelper.Success(SqlHelper.Execute("INSERT INTO EventVendor (WeddingInfoId, CategoryId, VendorId, IsBooked, CreatedBy) " +
                "VALUES (?,?,?,1,?) ON CONFLICT (WeddingInfoId, VendorId) DO UPDATE SET IsBooked = 1", vEventId, vCategoryId, vVendorId, vUserId)));
        }

        /// <summary>Unbooks the vendor; it stays among the wedding's vendors.</summary>
        public string DeleteEventVendorBook(int vEventId, int vCategoryId, int vVendorId)
        {
            // The EventVendor row stays, so IsAdded remains 1.
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE EventVendor SET IsBooked = 0 WHERE WeddingInfoId = ? AND CategoryId = ? AND VendorId = ?",
                vEventId, vCategoryId, vVendorId)));
        }

        /// <summary>The wedding's vendors of the category (0: all) whose name or town holds the text.</summary>
        public string GetEventUserVendorDetails(int vCategoryId, int vEventId, int vUserId, string vSearchStr)
        {
            // Filters on the category stored when the vendor was added, not the vendor's own
            // CategoryId. There is no verified filter. The values bind as URL, wedding, category,
            // then pattern.
            return Run(() => SqlHelper.Success(Vendors(vEventId, " AND ev.VendorId IS NOT NULL AND ? IN (0, ev.CategoryId)" + Like,
                vCategoryId, "%" + vSearchStr + "%")));
        }

        /// <summary>For each vendor category, how many vendors the wedding has added and booked.</summary>
        public string GetEventUserVendorCount(int vEventId, int vUserId)
        {
            // The wedding id sits in the ON clause, so categories with no vendors still appear.
            // COUNT(ev.VendorId) counts only matched rows, and IFNULL turns their NULL sum into 0.
            return Run(() => SqlHelper.Json("SELECT c.CategoryId, c.CategoryName, COUNT(ev.VendorId) AS VendorCount, IFNULL(SUM(ev.IsBooked), 0) AS BookedCount " +
                "FROM VendorCategoryMaster c LEFT JOIN EventVendor ev ON ev.CategoryId = c.CategoryId AND ev.WeddingInfoId = ? " +
                "GROUP BY c.CategoryId ORDER BY c.CategoryId", vEventId));
        }
    }
}
