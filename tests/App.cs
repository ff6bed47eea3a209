using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WeddingTests
{
    /// <summary>Calls the site as the phone app does: AES-encrypted JSON posted to a .svc endpoint, the answer decrypted.</summary>
    public static class App
    {
        /// <summary>
        /// The URL ends in "/" because service paths are appended to it directly.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("WEDDING_URL") ?? "http://127.0.0.1:8080/";
        public static readonly string Outbox = Environment.GetEnvironmentVariable("WEDDING_OUTBOX");
        public static readonly string MailFolder = Environment.GetEnvironmentVariable("WEDDING_MAIL") ?? "/tmp/wedding-mail";
        public static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };
        private static readonly byte[] Key, IV;
        /// <summary>
        /// The seed is masked to 20 bits (0 to 1048575) so each run starts elsewhere and the
        /// numbers stay short. A TickCount of 0x12345678 starts at 284280, and the first Unique()
        /// is 284281.
        /// </summary>
        private static int unique = Environment.TickCount & 0xFFFFF;

        static App()
        {
            // The path goes four levels up from the test output folder. The tests read the
            // server's own key and IV so both sides agree.
            string config = Path.Combine(AppContext.BaseDirectory, "../../../../src/web.config");
            var settings = XDocument.Load(config).Descendants("appSettings").Elements("add")
                .ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));
            Key = Encoding.UTF8.GetBytes(settings["AESKey"]);
            IV = Encoding.UTF8.GetBytes(settings["AESIV"]);
        }

        /// <summary>A number no other call of this run has had, for unique e-mails and phones.</summary>
        public static int Unique() => Interlocked.Increment(ref unique);

        public static string Encrypt(string plain)
        {
            using var aes = Aes.Create();
            byte[] bytes = Encoding.UTF8.GetBytes(plain);
            return Convert.ToBase64String(aes.CreateEncryptor(Key, IV).TransformFinalBlock(bytes, 0, bytes.Length));
        }

        public static string Decrypt(string cipher)
        {
            using var aes = Aes.Create();
            byte[] bytes = Convert.FromBase64String(cipher);
            return Encoding.UTF8.GetString(aes.CreateDecryptor(Key, IV).TransformFinalBlock(bytes, 0, bytes.Length));
        }

        /// <summary>Posts {"encryptedJson": …} to service/operation and answers the decrypted text.</summary>
        public static string PostRaw(string service, object request)
        {
            string body = JsonConvert.SerializeObject(new { encryptedJson = Encrypt(JsonConvert.SerializeObject(request)) });
            var response = Http.PostAsync(Url + service, new StringContent(body, Encoding.UTF8, "application/json")).Result;
            // The body is a JSON string that holds base64 ciphertext.
            string answer = JsonConvert.DeserializeObject<string>(response.Content.ReadAsStringAsync().Result);
            // Text that is not base64, such as an error message, is returned as it came. A failed
            // decryption still throws.
            try { return Decrypt(answer); } catch (FormatException) { return answer; }
        }

        /// <summary>Posts and parses the answer, which must be JSON.</summary>
        public static JObject Post(string service, object request)
        {
            string text = PostRaw(service, request);
            try { return JObject.Parse(text); }
            catch (JsonException) { throw new Exception(service + " answered: " + text); }
        }

        /// <summary>The newest stand-in message (SMS or push) whose text holds the given words, or null.</summary>
        public static JObject LastMessage(string holding)
        {
            // This polls for up to 50 × 100 ms, about 5 s, to give the message file time to
            // appear. A null answer always costs that full wait.
            for (int i = 0; i < 50; i++)
            {
                var file = new DirectoryInfo(Outbox).GetFiles().OrderByDescending(f => f.Name)
                    .FirstOrDefault(f => File.ReadAllText(f.FullName).Contains(holding));
                if (file != null) return JObject.Parse(File.ReadAllText(file.FullName));
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>The text of the newest mail sent to the address, or null.</summary>
        public static string LastMail(string to)
        {
            // Unlike LastMessage, this looks once and does not wait.
            var file = new DirectoryInfo(MailFolder).GetFiles("*.eml").OrderByDescending(f => f.LastWriteTimeUtc)
                .FirstOrDefault(f => File.ReadAllText(f.FullName).Contains("To: " + to));
            return file == null ? null : File.ReadAllText(file.FullName);
        }
    }
}
