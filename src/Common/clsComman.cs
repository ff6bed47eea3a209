using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common
{
    public class clsComman
    {
        /// <summary>The site's public base URL, ending in "/".</summary>
        public string GetURL()
        {
            return ConfigurationManager.AppSettings["SiteURL"];
        }

        /// <summary>
        /// The iteration count is not stored with the hash, so changing it makes every stored
        /// password stop verifying.
        /// </summary>
        private const int HashIterations = 100000;

        /// <summary>A password as it is stored: a new random salt and the password's PBKDF2 (HMAC-SHA256) with it, in base64, as "salt:hash".</summary>
        public static string Hash(string password)
        {
            // A fresh 16-byte salt is made on each call, so hashing one password twice gives
            // different strings.
            return Hash(password, RandomBytes(16));
        }

        private static string Hash(string password, byte[] salt)
        {
            // A null password hashes as "". The result is 69 characters: 24 of base64 salt, the
            // colon, then 44 of base64 hash.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password ?? "", salt, HashIterations, HashAlgorithmName.SHA256))
                return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(kdf.GetBytes(32));
        }

        /// <summary>The id (first column) of the row whose Password is a Hash of the password, or null.</summary>
        public static object Verify(string password, DataTable rows)
        {
            foreach (DataRow row in rows.Rows)
            {
                string stored = row["Password"] as string ?? "";
                int colon = stored.IndexOf(':');
                // Rows are tried in order and the first match wins. A salt part that is not base64
                // throws, which ends the whole search.
                if (colon > 0 && Hash(password, Convert.FromBase64String(stored.Substring(0, colon))) == stored)
                    return row[0];
            }
            return null;
        }

        private static byte[] RandomBytes(int count)
        {
            byte[] random = new byte[count];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(random);
            return random;
        }

        /// <summary>A four-digit one-time password from a cryptographic random source.</summary>
        public static string NewOTP()
        {
            // The result is always between 1000 and 9999. For example, a random value of
            // 4294967295 leaves 5295, which gives 6295.
            return (1000 + BitConverter.ToUInt32(RandomBytes(4), 0) % 9000).ToString();
        }

        /// <summary>Mails through web.config's mailSettings (a pickup folder here; Mono reads only host and sender from them).</summary>
        public static void SendMail(string to, string subject, string body)
        {
            SmtpSection settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            using (SmtpClient client = new SmtpClient())
            using (MailMessage mail = new MailMessage())
            {
                client.DeliveryMethod = settings.DeliveryMethod;
                client.PickupDirectoryLocation = settings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                mail.To.Add(to);
                mail.Subject = subject;
                mail.Body = body;
                client.Send(mail);
            }
        }

        /// <summary>Sends a text message through the SMS gateway.</summary>
        public static void SendSMS(string number, string text)
        {
            PostToGateway("sms", new { to = number, text = text });
        }

        /// <summary>Sends a push notification to a device token, with the push settings file in gFolder.</summary>
        public static void SendPush(string gFolder, string token, string title, string body)
        {
            if (string.IsNullOrEmpty(token))
                return;
            JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(gFolder, "push.json")));
            PostToGateway("push", new { project = (string)settings["project_id"], to = token, title = title, body = body });
        }

        /// <summary>
        /// Keeps one part of a base64 image that the app sends in parts: ImagePart is "part/count" (from 1),
        /// IdString names the upload. When the last part is in, the parts are joined, decoded and written
        /// to folder/imageName, and the answer is true.
        /// </summary>
        public static bool JoinImagePart(string folder, string imageName, string idString, string imagePart, string baseImage)
        {
            // "2/3" means part 2 of 3. Text without a slash throws here.
            string[] part = imagePart.Split('/');
            int count = Convert.ToInt32(part[1]);
            Directory.CreateDirectory(folder);
            // Only the last path segment of IdString is kept, so the part files stay in folder:
            // "abc" gives folder/abc.part1, folder/abc.part2 and so on.
            string prefix = Path.Combine(folder, Path.GetFileName(idString) + ".part");
            File.WriteAllText(prefix + Convert.ToInt32(part[0]), baseImage);
            StringBuilder image = new StringBuilder();
            // Parts may arrive in any order. Whichever call finds all of parts 1 to count present
            // does the join.
            for (int i = 1; i <= count; i++)
            {
                if (!File.Exists(prefix + i))
                    return false;
                image.Append(File.ReadAllText(prefix + i));
            }
            File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(imageName)), Convert.FromBase64String(image.ToString()));
            // Parts are deleted only after the image is written, so a decoding failure leaves them
            // in place.
            for (int i = 1; i <= count; i++)
                File.Delete(prefix + i);
            return true;
        }

        private static void PostToGateway(string path, object message)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Encoding = Encoding.UTF8;
                // GatewayURL must end in "/" because the path is appended directly. A failing
                // status throws WebException.
                client.UploadString(ConfigurationManager.AppSettings["GatewayURL"] + path, JsonConvert.SerializeObject(message));
            }
        }
    }
}
