/*
 * Handles user accounts and their weddings through the UserMaster, MobileOTP, WeddingInfo and
 * EventUser tables, each public method passing its work to Run. Sign-up and password reset keep
 * their state in UserMaster columns: OTP holds the pending code, IsVerified marks a finished
 * sign-up, PasswordReset marks a verified reset, and HashKey holds the key from the latest log-in.
 * The calls therefore follow fixed orders: StoreUser then UserOTPVerify; SendOTPForget,
 * UserOTPVerifyForget, then StoreUserPasswordForget; and UserPasswordVerify before
 * UserHashKeyVerify. Mobile OTPs live in their own table, so a number can be checked before any
 * user has it.
 */
using System;
using System.Data;
using Common;

namespace UserMaster
{
    /// <summary>Users: sign-up, OTPs, log-in, forgotten password, and the user's weddings.</summary>
    public class UserJson : BusinessBase
    {
        /// <summary>
        /// Columns answered as a user's details; Password and OTP are left out, and HashKey is
        /// added only by the log-in answer.
        /// </summary>
        internal const string UserColumns =
            "UserId, FirstName, LastName, Email, MobileNo, DialingCode, Address, GenderId, DOB, AdultStatus, ImageName";

        /// <summary>Creates the unverified user (or renews an unverified one) and mails an OTP.</summary>
        public string StoreUser(string vMobileNo, string vEmail, string vFirstName, string vLastName, string vAddress,
            int vGenderId, DateTime vDob, int vParentId, int vCreatedBy, int vAdultStatus, string vDialingCode, string vPassword)
        {
            return Run(() =>
            {
                // Only a verified account blocks sign-up, so an unverified row with the same
                // e-mail is reused below rather than duplicated.
                if (SqlHelper.Scalar("SELECT UserId FROM UserMaster WHERE Email = ? AND IsVerified = 1", vEmail) != null)
                    return SqlHelper.Fail("Email already registered");
                string otp = clsComman.NewOTP();
                // This lookup ignores IsVerified and finds the unverified row, if any. On renewal,
                // Email, ParentId and CreatedBy keep their stored values while the other details
                // and the OTP are overwritten.
                object userId = SqlHelper.Scalar("SELECT UserId FROM UserMaster WHERE Email = ?", vEmail);
                if (userId == null)
                    userId = SqlHelper.Insert("INSERT INTO UserMaster (MobileNo, Email, FirstName, LastName, Address, GenderId, DOB, " +
                        "ParentId, CreatedBy, AdultStatus, DialingCode, Password, OTP) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?)",
                        vMobileNo, vEmail, vFirstName, vLastName, vAddress, vGenderId, vDob, vParentId, vCreatedBy,
                        vAdultStatus, vDialingCode, clsComman.Hash(vPassword), otp);
                else
                    SqlHelper.Execute("UPDATE UserMaster SET MobileNo = ?, FirstName = ?, LastName = ?, Address = ?, GenderId = ?, " +
                        "DOB = ?, AdultStatus = ?, DialingCode = ?, Password = ?, OTP = ? WHERE UserId = ?",
                        vMobileNo, vFirstName, vLastName, vAddress, vGenderId, vDob, vAdultStatus, vDialingCode, clsComman.Hash(vPassword), otp, userId);
                // The mail goes out only after the row holds this OTP, so the code the user gets
                // is the one UserOTPVerify compares.
                clsComman.SendMail(vEmail, "Your wedding app verification code", "Your verification code is " + otp);
                // userId is either the boxed Scalar result or the id from Insert, so it is
                // converted before answering.
                return SqlHelper.Success(Convert.ToInt32(userId));
            });
        }

        /// <summary>Checks the e-mailed OTP and verifies the user, with the details the app sends again.</summary>
        public string UserOTPVerify(int vUserId, string vOTP, string vEmail, string vFirstName, string vLastName, int vCreatedBy, string vPassword)
        {
            return Run(() =>
            {
                // The code must match the one stored for this user; because success sets OTP to
                // NULL and SQL's NULL = ? never matches, each code works once.
                if (SqlHelper.Scalar("SELECT UserId FROM UserMaster WHERE UserId = ? AND OTP = ?", vUserId, vOTP) == null)
                    return SqlHelper.Fail("Invalid OTP");
                // COALESCE keeps the stored value wherever the app sends null; an empty string is
                // not null and overwrites it. The password is hashed only when one is sent.
                SqlHelper.Execute("UPDATE UserMaster SET IsVerified = 1, OTP = NULL, Email = COALESCE(?, Email), " +
                    "FirstName = COALESCE(?, FirstName), LastName = COALESCE(?, LastName), Password = COALESCE(?, Password) WHERE UserId = ?",
                    vEmail, vFirstName, vLastName, vPassword == null ? null : clsComman.Hash(vPassword), vUserId);
                return SqlHelper.Json("SELECT " + UserColumns + " FROM UserMaster WHERE UserId = ?", vUserId);
            });
        }

        /// <summary>Sends an OTP by SMS to the mobile number.</summary>
        public string MobileOTPGenrate(string vMobileNo, string vDialingCode)
        {
            return Run(() =>
            {
                string otp = clsComman.NewOTP();
                SqlHelper.Execute("INSERT OR REPLACE INTO MobileOTP (MobileNo, DialingCode, OTP) VALUES (?,?,?)", vMobileNo, vDialingCode, otp);
                clsComman.SendSMS(vDialingCode + vMobileNo, "Your wedding app verification code is " + otp);
                return SqlHelper.Success("OTP sent");
            });
        }

        /// <summary>Checks the SMS OTP; answers the users already registered with that number.</summary>
        public string MobileOTPVerify(string vMobileNo, string vOTP, string vDialingCode)
        {
            return Run(() =>
            {
                // Deleting the matching row both checks and consumes the code: zero deleted rows
                // means a wrong code or number. On success the answer may be an empty list when no
                // user has the number.
                if (SqlHelper.Execute("DELETE FROM MobileOTP WHERE MobileNo = ? AND DialingCode = ? AND OTP = ?", vMobileNo, vDialingCode, vOTP) == 0)
                    return SqlHelper.Fail("Invalid OTP");
                return SqlHelper.Json("SELECT " + UserColumns + " FROM UserMaster WHERE MobileNo = ? AND DialingCode = ?", vMobileNo, vDialingCode);
            });
        }

        /// <summary>Logs in with e-mail and password: the user's details and a new HashKey.</summary>
        public string UserPasswordVerify(string vEmail, string vPassword)
        {
            return Run(() =>
            {
                // The query gives the verified rows for the e-mail, and a null from Verify is
                // taken as a failed log-in.
                object userId = clsComman.Verify(vPassword, SqlHelper.Query("SELECT UserId, Password FROM UserMaster WHERE Email = ? AND IsVerified = 1", vEmail));
                if (userId == null)
                    return SqlHelper.Fail("Invalid email or password");
                // Every successful log-in writes a new key, so the key from an earlier log-in
                // stops matching in UserHashKeyVerify.
                SqlHelper.Execute("UPDATE UserMaster SET HashKey = ? WHERE UserId = ?", Guid.NewGuid().ToString("N"), userId);
                return SqlHelper.Json("SELECT " + UserColumns + ", HashKey FROM UserMaster WHERE UserId = ?", userId);
            });
        }

        public string UserHashKeyVerify(int vUserId, string vHashKey)
        {
            return Run(() =>
            {
                // Id and key must both match. The answer carries the user's details but not the
                // key.
                DataTable user = SqlHelper.Query("SELECT " + UserColumns + " FROM UserMaster WHERE UserId = ? AND HashKey = ?", vUserId, vHashKey);
                return user.Rows.Count == 0 ? SqlHelper.Fail("Invalid hash key") : SqlHelper.Success(user);
            });
        }

        public string StoreUserToken(int vUserId, string vToken)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE UserMaster SET UserToken = ? WHERE UserId = ?", vToken, vUserId)));
        }

        /// <summary>Mails an OTP for a forgotten password; answers the user's id.</summary>
        public string SendOTPForget(string vEmail)
        {
            return Run(() =>
            {
                // Only verified users can reset a password; an unverified e-mail gets the same
                // failure as an unknown one.
                object userId = SqlHelper.Scalar("SELECT UserId FROM UserMaster WHERE Email = ? AND IsVerified = 1", vEmail);
                if (userId == null)
                    return SqlHelper.Fail("Email not registered");
                string otp = clsComman.NewOTP();
                // Overwrites any earlier code, so only the latest mailed code is accepted.
                SqlHelper.Execute("UPDATE UserMaster SET OTP = ? WHERE UserId = ?", otp, userId);
                clsComman.SendMail(vEmail, "Your wedding app password reset code", "Your password reset code is " + otp);
                return SqlHelper.Success(Convert.ToInt32(userId));
            });
        }

        public string UserOTPVerifyForget(int vUserId, string vOTP)
        {
            return Run(() =>
            {
                // Clearing the code and setting PasswordReset in one statement that matches only
                // the right code makes the check single-use and records it for
                // StoreUserPasswordForget.
                if (SqlHelper.Execute("UPDATE UserMaster SET OTP = NULL, PasswordReset = 1 WHERE UserId = ? AND OTP = ?", vUserId, vOTP) == 0)
                    return SqlHelper.Fail("Invalid OTP");
                return SqlHelper.Success(vUserId);
            });
        }

        /// <summary>Replaces the password once the forgotten-password OTP has been verified (UserOTPVerifyForget).</summary>
        public string StoreUserPasswordForget(int vUserId, string vPassword)
        {
            // The PasswordReset = 1 condition ties this call to a prior UserOTPVerifyForget;
            // setting it back to 0 allows one password change per verified code.
            return Run(() => SqlHelper.Execute("UPDATE UserMaster SET Password = ?, PasswordReset = 0 WHERE UserId = ? AND PasswordReset = 1",
                clsComman.Hash(vPassword), vUserId) == 0 ? SqlHelper.Fail("OTP not verified") : SqlHelper.Success(1));
        }

        public string GetWeddingInfo(int vWeddingInfoId)
        {
            return Run(() => SqlHelper.Json("SELECT * FROM WeddingInfo WHERE WeddingInfoId = ?", vWeddingInfoId));
        }

        /// <summary>Creates the wedding with its first occasion; the user becomes its host.</summary>
        public string StoreWeddingInfo(string vWeddingName, DateTime vWeddingDate, double vWeddingBudget, int vUserId, string vOccName, int vEventTypeId)
        {
            return Run(() =>
            {
                int weddingId = SqlHelper.Insert("INSERT INTO WeddingInfo (WeddingName, WeddingDate, WeddingBudget, EventTypeId, CreatedBy) " +
                    "VALUES (?,?,?,?,?)", vWeddingName, vWeddingDate, vWeddingBudget, vEventTypeId, vUserId);
                // The creator joins the new wedding with RoleId 1; the id from the insert links
                // the wedding, its membership and its occasion.
                SqlHelper.Execute("INSERT INTO EventUser (WeddingInfoId, UserId, RoleId, CreatedBy) VALUES (?,?,1,?)", weddingId, vUserId, vUserId);
                // The occasion is optional; when named, it takes the wedding date and Priority 1.
                if (!string.IsNullOrEmpty(vOccName))
                    SqlHelper.Execute("INSERT INTO EventMaster (WeddingInfoId, EventName, EventDate, Priority, CreatedBy) VALUES (?,?,?,1,?)",
                        weddingId, vOccName, vWeddingDate, vUserId);
                return SqlHelper.Success(weddingId);
            });
        }

        public string UpdateWeddingInfo(int vWeddingInfoId, string vWeddingName, DateTime vWeddingDate, double vWeddingBudget, int vUpdatedBy, int vEventTypeId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE WeddingInfo SET WeddingName = ?, WeddingDate = ?, WeddingBudget = ?, " +
                "UpdatedBy = ?, EventTypeId = ? WHERE WeddingInfoId = ?",
                vWeddingName, vWeddingDate, vWeddingBudget, vUpdatedBy, vEventTypeId, vWeddingInfoId)));
        }

        /// <summary>The weddings the user belongs to, with the user's role in each.</summary>
        public string GetUserEvent(int vUserId)
        {
            // Memberships marked deleted are left out, and the inner join to RoleMaster also drops
            // any membership whose RoleId has no RoleMaster row. Weddings come earliest date
            // first.
            return Run(() => SqlHelper.Json("SELECT w.*, eu.RoleId, r.RoleName FROM EventUser eu JOIN WeddingInfo w ON w.WeddingInfoId = eu.WeddingInfoId " +
                "JOIN RoleMaster r ON r.RoleId = eu.RoleId WHERE eu.UserId = ? AND eu.IsDeleted = 0 ORDER BY w.WeddingDate", vUserId));
        }

        /// <summary>Stores an error report from the app.</summary>
        public string GetErrorMessage(string vMessage, int vUserId, int vWeddingInfoId, int vRoleId)
        {
            // Stores the report and answers the new row's id.
            return Run(() => SqlHelper.Success(SqlHelper.Insert("INSERT INTO ErrorMessage (Message, UserId, WeddingInfoId, RoleId) VALUES (?,?,?,?)",
                vMessage, vUserId, vWeddingInfoId, vRoleId)));
        }
    }
}
