/*
 * Appends one timestamped line per error to a text log in App_Data, and drops the entry silently
 * if the write fails.
 */
using System;
using System.IO;
using System.Web;

namespace ErrorHandler
{
    public class ErrorHandlerClass
    {
        /// <summary>Appends time, app name and message to App_Data/ErrorLog.txt.</summary>
        public void GetErrorMessage(string message, string appName)
        {
            try
            {
                string folder = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
                // CreateDirectory does nothing when the folder already exists, so only the first
                // write creates it.
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "ErrorLog.txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + appName + " " + message + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
