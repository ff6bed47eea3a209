/*
 * Copies an uploaded stream into a file under a fixed folder, passing the file name, the running
 * byte total and any exception message to GetErrorMessage. UploadFile builds the target path from
 * FolderPath plus a MyFile subfolder, then reads the stream in chunks until Read returns zero. It
 * returns true once the copy completes and false if any exception is raised.
 */
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.IO;
using System.Web.SessionState;
using ErrorHandler;
  namespace WeddingMgntWCF
{
    public class wcfNewFileUpload : IwcfNewFileUpload, IRequiresSessionState
    {
        ErrorHandlerClass ocErrror = new ErrorHandlerClass();

        /// <summary>
        /// Below function will be used for upload   image.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="stream"></param>
        public bool UploadFile(string filename, System.IO.Stream stream)
        {
            try
            {
                ocErrror.GetErrorMessage("fileName1 :" + filename, "Wedding");
                // Path.GetFileName keeps only the last segment, so "a\b\photo.jpg" is written as
                // MyFile\photo.jpg.
                var targetFullName = Path.Combine(FolderPath() + @"\MyFile", Path.GetFileName(filename));

                var recCount = 0;
                // FileMode.Create replaces any existing file of the same name.
                using (var targetStream = new FileStream(targetFullName, FileMode.Create))
                {
                    int count;
                    var buffer = new byte[10000];
                    // Each Read fills up to 10000 bytes; a 25000-byte upload could arrive as
                    // 10000, 10000 and 5000, leaving recCount at 25000.
                    while ((count = stream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        targetStream.Write(buffer, 0, count);
                        recCount = recCount + count;
                        ocErrror.GetErrorMessage("fileName2 :" + recCount, "Wedding");
                    }
                }
                ocErrror.GetErrorMessage("fileName3 :" + recCount, "Wedding");
                return true;
            }
            catch (Exception ex)
            {
                ocErrror.GetErrorMessage("UploadFile4 :" + ex.Message, "Wedding");
                return false;
            }
        }

        /// <summary>
        /// Below function will link to the folder where uploaded images will be stored.
        /// </summary>
        /// <returns></returns>
        public string FolderPath()
        {
            return @"G:\WeddingMgnt_New";
        }


    }
}
