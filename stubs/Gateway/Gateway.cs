// Stand-in for the SMS gateway and the push-notification service: listens on 127.0.0.1,
// and writes the body of each message posted to /sms or /push as a file in the outbox folder,
// so that a person or a test can read the OTP or notification that would have gone out.
// Usage: mono Gateway.exe PORT OUTBOX
using System;
using System.IO;
using System.Net;
using System.Threading;

class Gateway
{
    static void Main(string[] args)
    {
        string outbox = args[1];
        Directory.CreateDirectory(outbox);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        long count = 0;
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string kind = context.Request.Url.AbsolutePath.Trim('/');
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
            {
                string name = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + Interlocked.Increment(ref count) + "-" + kind + ".json";
                File.WriteAllText(Path.Combine(outbox, name), reader.ReadToEnd());
            }
            context.Response.StatusCode = 200;
            context.Response.Close();
        }
    }
}
