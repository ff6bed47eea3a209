/*
 * Receives raw multipart upload bodies, saves each file part under a per-entity folder beneath the
 * web application's root, and records the file through the photo-album, save-the-date, vendor or
 * love-story helpers. Every public method runs the same pipeline: MyParser reads the whole stream
 * and cuts it into named parts, then the method writes each part's bytes to disk and calls a store
 * or update method on a helper object, turning an empty or false result into an exception.
 * Exceptions are caught per method, logged through ErrorHandlerClass, and turned into a JSON error
 * reply built by giveJson.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Common;
using ErrorHandler;

using System.Web.SessionState;

using Jayrock.Json;

using Jayrock.Json.Conversion;

using TableChairsMaster;
using Event;
using UserMaster;
using PhotoAlbum;
using Vendor;
using LoveStoryMaster;


namespace WeddingMgntWCF
{
    /// <summary>
    /// Implements IwcfImageUpload; IRequiresSessionState is the ASP.NET marker asking for session
    /// state access during the call.
    /// </summary>
    public class wcfImageUpload : IwcfImageUpload, IRequiresSessionState
    {
        /// <summary>
        /// Helper objects are created per service instance and shared by all methods on it; their
        /// ErrorFlag and ErrorLog members are read right after a failing call, so each check must
        /// follow its own call with no other call on the same helper in between.
        /// </summary>
        ErrorHandlerClass ocErrror = new ErrorHandlerClass();
        PAXmlJson ocPhoto = new PAXmlJson();
        SaveTheDate ocSTD = new SaveTheDate();
        VendorJson ocVendor = new VendorJson();
        clsComman ocCom = new clsComman();
        LoveStory ocLS = new LoveStory();
        PhotoAlbumCL ocPhotoAlb = new PhotoAlbumCL();
        /// <summary>
        /// Saves every part to AlbumImage/{AlbumId} and registers it with StoreAlbumImage. The
        /// reply is a JSON array whose first element is {"Success":"1"}, followed by one
        /// {"FileName": url} per saved part.
        /// </summary>
        public string MyUpload(Stream stream, int UserId, int AlbumId, int vEventId)
        {
            try
            {
                string retun = string.Empty;
                List<Dictionary<string, string>> MyReturn = new List<Dictionary<string, string>>();
                Dictionary<string, string> Obj;
                // The constructor parses the stream at once; Success tells whether at least one
                // part was extracted.
                MyParser parser = new MyParser(stream);

                var basePath = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, @"AlbumImage/");
                Dictionary<string, string> MyReturn1 = new Dictionary<string, string>();
                // The success marker is added before parsing is checked, but it is only sent when
                // parsing succeeded; otherwise the empty string from retun is returned.
                MyReturn1.Add("Success", "1");
                MyReturn.Add(MyReturn1);
                if (parser != null && parser.Success)
                {
                    foreach (MyParser.MyContent content in parser.MyContents)
                    {
                        Obj = new Dictionary<string, string>();
                        // AlbumId becomes the folder name, so uploads to different albums never
                        // share a directory.
                        string Path = basePath + @"//" + AlbumId;
                        if (!Directory.Exists(Path))
                        {
                            Directory.CreateDirectory(Path);
                        }
                        var filePath = System.IO.Path.Combine(Path, content.PropertyName);
                        // The file is written before the database call, so a failing
                        // StoreAlbumImage leaves the file on disk while the method throws.
                        System.IO.File.WriteAllBytes(filePath, content.Data);
                        // Rewrites filePath from a disk path to the public URL reported back to
                        // the client, using the base address from GetURL.
                        filePath = ocCom.GetURL() + "AlbumImage//" + AlbumId + "//" + content.PropertyName;
                        Obj.Add("FileName", filePath);
                        MyReturn.Add(Obj);
                        // An empty reply only counts as a failure when ErrorFlag is also set; an
                        // empty reply with the flag clear is ignored and the loop continues.
                        string jsonReturn = ocPhoto.StoreAlbumImage(AlbumId, content.PropertyName, UserId, vEventId);
                        if (jsonReturn == string.Empty)
                        {
                            if (ocPhoto.ErrorFlag)
                            {
                                throw new Exception(ocPhoto.ErrorLog);
                            }
                        }
                    }
                    retun = giveJson(MyReturn);

                    return retun;
                }
                else
                {
                    // A body with no parsable parts yields an empty string rather than JSON.
                    return retun;
                }
            }
            catch (Exception Err)
            {
                ocErrror.GetErrorMessage("ErrorLog :" + Err.Message, "Wedding");
                // Exporting a plain string yields a JSON string literal, not an object, so callers
                // see a different shape on error than on success.
                return giveJson("Error :" + Err.Message);
            }
        }
        /// <summary>
        /// Serializes any list, dictionary or string with Jayrock; every reply from this class
        /// passes through here.
        /// </summary>
        private string giveJson(object convertme)
        {
            string Json = JsonConvert.ExportToString(convertme);
            return Json;
        }

        /// <summary>
        /// Saves save-the-date images to SaveTheDate/{EventId}, stores each through
        /// StoreSaveTheDate, and then removes OldFileName from the same folder when one is given.
        /// Each reply entry carries the file URL and, when the store succeeded, the record ID as
        /// STDId.
        /// </summary>
        public string MySaveTheDate(Stream stream, int EventId, int UserId, int bSTDId, int STDId, string OldFileName)
        {
            try
            {
                string retun = string.Empty;
                List<Dictionary<string, string>> MyReturn = new List<Dictionary<string, string>>();
                Dictionary<string, string> Obj;
                MyParser parser = new MyParser(stream);
                var basePath = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, @"SaveTheDate/");
                Dictionary<string, string> MyReturn1 = new Dictionary<string, string>();
                MyReturn1.Add("Success", "1");
                MyReturn.Add(MyReturn1);
                if (parser != null && parser.Success)
                {
                    foreach (MyParser.MyContent content in parser.MyContents)
                    {
                        Obj = new Dictionary<string, string>();
                        // basePath already ends with a slash from Path.Combine, so concatenating
                        // EventId directly gives SaveTheDate/{EventId}.
                        string Path = basePath + @"" + EventId;
                        if (!Directory.Exists(Path))
                        {
                            Directory.CreateDirectory(Path);
                        }
                        string filePath1 = basePath + EventId + "//" + content.PropertyName;
                        System.IO.File.WriteAllBytes(filePath1, content.Data);
                        filePath1 = ocCom.GetURL() + "SaveTheDate//" + EventId + "//" + content.PropertyName;
                        Obj.Add("FileName", filePath1);
                        // bSTDId and STDId are passed through unchanged; how they pick insert or
                        // update lies inside StoreSaveTheDate.
                        string jsonReturn = ocSTD.StoreSaveTheDate(content.PropertyName, EventId, UserId, bSTDId, STDId);
                        if (jsonReturn == string.Empty)
                        {
                            if (ocSTD.ErrorFlag)
                            {
                                throw new Exception(ocSTD.ErrorLog);
                            }
                        }
                        // The store reply is JSON with "Success" and "data" keys (capitalised S
                        // here, unlike the album methods); data holds the saved record's ID.
                        JsonObject json = JsonConvert.Import<JsonObject>(jsonReturn);

                        string SuccessRet = Convert.ToString(json["Success"]);
                        string Retun = Convert.ToString(json["data"]);
                        // Any Success value other than "0", including a missing key that converts
                        // to an empty string, adds the STDId entry.
                        if (SuccessRet != "0")
                        {
                            Obj.Add("STDId", Retun);
                        }
                        MyReturn.Add(Obj);
                    }
                    retun = giveJson(MyReturn);
                }

                // Deletion runs even when parsing failed, so a call with an unreadable body can
                // still remove the old image while returning an empty string.
                if (OldFileName != string.Empty)
                {
                    string filePath2 = basePath + EventId + "//" + System.IO.Path.GetFileName(OldFileName);
                    if (System.IO.File.Exists(filePath2))
                    {
                        System.IO.File.Delete(filePath2);
                    }
                }
                return retun;
            }
            catch (Exception Err)
            {
                ocErrror.GetErrorMessage("MySaveTheDate :" + Err.Message, "Wedding");
                return giveJson("MySaveTheDate :" + Err.Message);
            }
        }

        /// <summary>
        /// Creates a new album when vAlbId is -1, otherwise updates album vAlbId; in both cases an
        /// optional cover image goes to AlbumCoverImage/{albumId}. The reply is always an object
        /// {"success","data"}, with data holding the album ID on success or the error text on
        /// failure, including from the catch block.
        /// </summary>
        public string StorePhotoAlbumWithImg(Stream stream, string AlbumName, int OccId, int EventId, int UserId, int vAlbId)
        {
            try
            {
                if (vAlbId != -1)
                {
                    // The album name is updated before the cover is read, so an unreadable image
                    // still leaves the new name saved.
                    bool Ret = ocPhotoAlb.UpdateAlbumDetails(vAlbId, AlbumName, UserId);
                    if (!Ret)
                    {
                        if (ocPhotoAlb.ErrorFlag)
                        {
                            throw new Exception(ocPhotoAlb.ErrorLog);
                        }
                    }

                    var basePath = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, @"AlbumCoverImage/");
                    string ReturnImage2 = string.Empty;
                    // A null stream skips the upload and ReturnImage2 stays empty, which is then
                    // passed to UpdateAlbumDet as the image name.
                    if (stream != null)
                    {
                        MyParser parser = new MyParser(stream);

                        if (parser != null && parser.Success)
                        {
                            foreach (MyParser.MyContent content in parser.MyContents)
                            {
                                string Path = basePath + @"//" + vAlbId;
                                if (!Directory.Exists(Path))
                                {
                                    Directory.CreateDirectory(Path);
                                }
                                var filePath = System.IO.Path.Combine(Path, content.PropertyName);
                                System.IO.File.WriteAllBytes(filePath, content.Data);
                                filePath = ocCom.GetURL() + "AlbumCoverImage//" + vAlbId + "//" + content.PropertyName;
                                // With several parts, each is written to disk but only the last
                                // part's name is kept as the cover.
                                ReturnImage2 = content.PropertyName;
                            }
                        }
                        else
                        {
                            Dictionary<string, string> retdata2 = new Dictionary<string, string>();
                            retdata2.Add("success", "0");
                            retdata2.Add("data", "The image could not be read");
                            return giveJson(retdata2);
                        }
                    }


                    bool RetImg = ocPhotoAlb.UpdateAlbumDet(vAlbId, ReturnImage2, UserId);
                    if (!RetImg)
                    {
                        if (ocPhotoAlb.ErrorFlag)
                        {
                            throw new Exception(ocPhotoAlb.ErrorLog);
                        }
                    }
                    Dictionary<string, string> retdata = new Dictionary<string, string>();
                    retdata.Add("success", "1");
                    retdata.Add("data", Convert.ToString(vAlbId));
                    return giveJson(retdata);
                }
                else
                {
                    // StorePhotoAlbum replies with JSON; an empty reply is treated as failure
                    // regardless of ErrorFlag, unlike the update branch.
                    string Ret = ocPhoto.StorePhotoAlbum(AlbumName, OccId, EventId, UserId);
                    if (Ret == string.Empty)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }
                    string Success = string.Empty;
                    string Data = string.Empty;
                    JsonObject json = JsonConvert.Import<JsonObject>(Ret);
                    // Keys are read only if present, so a reply missing "success" leaves Success
                    // empty and is not treated as failure.
                    if (json.Contains("success"))
                    {
                        Success = Convert.ToString(json["success"]);
                    }
                    if (json.Contains("data"))
                    {
                        Data = Convert.ToString(json["data"]);
                    }

                    if (Success == "0")
                    {
                        throw new Exception(Data);
                    }

                    // data carries the new album's ID on success; a non-numeric value makes
                    // Convert.ToInt32 throw, which reaches the catch block.
                    int AlbumId = Convert.ToInt32(Data);

                    var basePath = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, @"AlbumCoverImage/");
                    string ReturnImage = string.Empty;
                    bool ret;
                    string Ret2;
                    if (stream != null)
                    {
                        MyParser parser = new MyParser(stream);

                        if (parser != null && parser.Success)
                        {
                            foreach (MyParser.MyContent content in parser.MyContents)
                            {
                                string Path = basePath + @"//" + AlbumId;
                                if (!Directory.Exists(Path))
                                {
                                    Directory.CreateDirectory(Path);
                                }
                                var filePath = System.IO.Path.Combine(Path, content.PropertyName);
                                System.IO.File.WriteAllBytes(filePath, content.Data);
                                filePath = ocCom.GetURL() + "AlbumCoverImage//" + AlbumId + "//" + content.PropertyName;
                                ReturnImage = content.PropertyName;
                            }
                        }
                        else
                        {
                            // The album row was already created above, so it is removed again
                            // before reporting the unreadable image, leaving no album without a
                            // cover.
                            ocPhoto.DeleteAlbumWeb(AlbumId, OccId, EventId, UserId);
                            Dictionary<string, string> retdata = new Dictionary<string, string>();
                            retdata.Add("success", "0");
                            retdata.Add("data", "The image could not be read");
                            return giveJson(retdata);
                        }
                    }

                    // Runs even when no stream was sent, recording an empty cover name.
                    ret = ocPhoto.StoreAlbumCoverImageNew(AlbumId, ReturnImage, UserId);

                    if (!ret)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }

                    // Grants access on the new album after the cover is stored; its reply uses the
                    // same success/data JSON shape and reuses the Success and Data variables.
                    Ret2 = ocPhoto.StoreAlbumAccessAll(AlbumId, EventId, UserId, OccId);

                    if (Ret2 == string.Empty)
                    {
                        throw new Exception(ocPhoto.ErrorLog);
                    }

                    JsonObject json2 = JsonConvert.Import<JsonObject>(Ret2);
                    if (json2.Contains("success"))
                    {
                        Success = Convert.ToString(json2["success"]);
                    }
                    if (json2.Contains("data"))
                    {
                        Data = Convert.ToString(json2["data"]);
                    }

                    if (Success == "0")
                    {
                        throw new Exception(Data);
                    }

                    Dictionary<string, string> retdata2 = new Dictionary<string, string>();
                    retdata2.Add("success", "1");
                    retdata2.Add("data", Convert.ToString(AlbumId));
                    return giveJson(retdata2);
                }

            }
            catch (Exception Err)
            {
                ocErrror.GetErrorMessage("StorePhotoAlbumWithImg :" + Err.Message, "Wedding");
                // Unlike the other methods, this catch returns the same object shape as the
                // success path, with success set to "0".
                Dictionary<string, string> retdata = new Dictionary<string, string>();
                retdata.Add("success", "0");
                retdata.Add("data", "StorePhotoAlbumWithImg :" + Err.Message);
                return giveJson(retdata);
            }
        }

        /// <summary>
        /// Saves vendor images to Vendor/{VendorId}, inserting or updating an image record per
        /// part, and then deletes the images whose IDs are listed in DeleteImgIds.
        /// </summary>
        public string StoreVendorImg(Stream stream, int VendorId, string DeleteImgIds)
        {
            try
            {
                // Normalising null to empty lets the later comparison skip the delete pass for
                // callers that omit the parameter.
                if (DeleteImgIds == null)
                {
                    DeleteImgIds = string.Empty;
                }
                string retun = string.Empty;
                List<Dictionary<string, string>> MyReturn = new List<Dictionary<string, string>>();
                Dictionary<string, string> Obj;
                MyParser parser = new MyParser(stream);
                var basePath = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, @"Vendor/");
                Dictionary<string, string> MyReturn1 = new Dictionary<string, string>();
                MyReturn1.Add("Success", "1");
                MyReturn.Add(MyReturn1);
                if (parser != null && parser.Success)
                {
                    foreach (MyParser.MyContent content in parser.MyContents)
                    {
                        Obj = new Dictionary<string, string>();
                        string Path = basePath + @"//" + VendorId;
                        if (!Directory.Exists(Path))
                        {
                            Directory.CreateDirectory(Path);
                        }
                        string filename = content.PropertyName;
                        string filename1 = string.Empty;
                        int order = 0;
                        int Id = 0;
                        if (filename != string.Empty)
                        {
                            // Part names have the form "file|order|id", e.g. "a.jpg|2|0" gives
                            // file "a.jpg", order 2, id 0; a name with fewer than three pieces or
                            // non-numeric order or id throws and reaches the catch block.
                            string[] arr = filename.Split('|');
                            filename1 = Convert.ToString(arr[0]);
                            order = Convert.ToInt32(arr[1]);
                            Id = Convert.ToInt32(arr[2]);
                        }
                        var filePath = System.IO.Path.Combine(Path, filename1);
                        System.IO.File.WriteAllBytes(filePath, content.Data);
                        filePath = ocCom.GetURL() + "Vendor//" + VendorId + "//" + filename1;
                        Obj.Add("FileName", filePath);
                        MyReturn.Add(Obj);
                        // Id 0 means a new image record; any other Id updates that existing record
                        // with the new file and order.
                        if (Id == 0)
                        {
                            bool jsonReturn = ocVendor.StoreVendorImage(VendorId, filename1, order);
                            if (!jsonReturn)
                            {
                                throw new Exception(ocVendor.ErrorLog);
                            }
                        }
                        else
                        {
                            bool jsonReturn = ocVendor.UpdateVendorImage(VendorId, Id, filename1, order);
                            if (!jsonReturn)
                            {
                                throw new Exception(ocVendor.ErrorLog);
                            }
                        }
                    }
                    retun = giveJson(MyReturn);
                }
                if (DeleteImgIds != string.Empty)
                {
                    // IDs are pipe-separated, e.g. "4|9" deletes image 4 and then image 9;
                    // deletion stops at the first failure, leaving later IDs in place.
                    string[] Ids = DeleteImgIds.Split('|');
                    for (int i = 0; i <= Ids.Length - 1; i++)
                    {
                        int ImgId = Convert.ToInt32(Ids[i]);
                        string Ret = ocVendor.DeleteVendorImage(VendorId, ImgId);

                        string Success = string.Empty;
                        string Data = string.Empty;
                        JsonObject json = JsonConvert.Import<JsonObject>(Ret);
                        if (json.Contains("success"))
                        {
                            Success = Convert.ToString(json["success"]);
                        }
                        if (json.Contains("data"))
                        {
                            Data = Convert.ToString(json["data"]);
                        }

                        // A "0" success value aborts with the helper's data text as the error
                        // message.
                        if (Success == "0")
                        {
                            throw new Exception(Data);
                        }
                    }
                }
                return retun;
            }
            catch (Exception Err)
            {
                ocErrror.GetErrorMessage("StoreVendorImg :" + Err.Message, "Wedding");
                return giveJson("StoreVendorImg :" + Err.Message);
            }
        }

        /// <summary>
        /// Saves love-story images to LoveStory/{EventId} and records the file name on record LSMID
        /// through UpdateLSMImage.
        /// </summary>
        public string StoreLSDImage(Stream stream, int EventId, int UserId, int LSMID)
        {
            try
            {
                string retun = string.Empty;
                List<Dictionary<string, string>> MyReturn = new List<Dictionary<string, string>>();
                Dictionary<string, string> Obj;
                MyParser parser = new MyParser(stream);
                var basePath = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, @"LoveStory/");
                Dictionary<string, string> MyReturn1 = new Dictionary<string, string>();
                MyReturn1.Add("Success", "1");
                MyReturn.Add(MyReturn1);
                if (parser != null && parser.Success)
                {
                    foreach (MyParser.MyContent content in parser.MyContents)
                    {
                        Obj = new Dictionary<string, string>();
                        string Path = basePath + @"//" + EventId;
                        if (!Directory.Exists(Path))
                        {
                            Directory.CreateDirectory(Path);
                        }
                        string filename = content.PropertyName;
                        string filename1 = string.Empty;
                        if (filename != string.Empty)
                        {
                            string[] arr = filename.Split('|');
                            // Only the text before the first pipe is used as the file name; any
                            // further pipe-separated pieces are ignored here.
                            filename1 = Convert.ToString(arr[0]);
                        }
                        var filePath = System.IO.Path.Combine(Path, filename1);
                        System.IO.File.WriteAllBytes(filePath, content.Data);
                        // Called once per part with the same LSMID, so with several parts each
                        // call passes a different file name for that one record.
                        bool Ret = ocLS.UpdateLSMImage(LSMID, filename1, UserId);
                        if (!Ret)
                        {
                            if (ocLS.ErrorFlag)
                            {
                                throw new Exception(ocLS.ErrorLog);
                            }
                        }
                    }
                    // The reply holds only the {"Success":"1"} marker; no file URLs are added for
                    // this upload type.
                    retun = giveJson(MyReturn);
                }
                return retun;
            }
            catch (Exception Err)
            {
                ocErrror.GetErrorMessage("StoreLSDImage :" + Err.Message, "Wedding");
                return giveJson("StoreLSDImage :" + Err.Message);
            }
        }


        /// <summary>
        /// Splits a raw multipart body into MyContent parts, taking the first line as the boundary
        /// marker. Parsing happens entirely in the constructor; afterwards Success and MyContents
        /// hold the result.
        /// </summary>
        public class MyParser
        {
            ErrorHandlerClass ocErrror = new ErrorHandlerClass();
            /// <summary>
            /// The encoding is used only to turn the boundary into bytes for the byte search;
            /// header text is always decoded as UTF-8.
            /// </summary>
            public MyParser(Stream stream)
            {
                Parse(stream, Encoding.UTF8);
            }
            /// <summary>
            /// Set true as soon as one part is extracted, and reset to false if any later step
            /// throws.
            /// </summary>
            public bool Success
            {
                get;
                private set;
            }
            public string ContentType
            {
                get;
                private set;
            }
            public string Filename
            {
                get;
                private set;
            }
            public byte[] FileContents
            {
                get;
                private set;
            }
            // We are currently focusing on MIME content that has sufficient header and footer to be 
            // parsed.  Unlike standard MIME data, Silverlight binary uploads do not have additional headers 
            // that can be parsed.
            // This funcitons parses out the header and content.
            private bool Parse(Stream stream, Encoding encoding)
            {
                try
                {
                    // Parsing is designed so that the text copy is used to find headers, while
                    // payload bytes are cut from the original byte array.
                    Success = false;

                    // Read the stream into a byte array
                    byte[] data = ToByteArray(stream);
                    MyContents = new List<MyParser.MyContent>();
                    // Copy to a string for header parsing
                    string content = System.Text.Encoding.UTF8.GetString(data);

                    // Counter is the byte offset in data where the current segment's leading
                    // boundary starts, counted from the first boundary; it stays 0 for the first
                    // part.
                    int Counter = 0;
                    int CounterN = content.IndexOf("\r\n");

                    if (CounterN > -1)
                    {
                        // The first line, up to but not including CRLF, is taken as the boundary;
                        // a body with no CRLF produces no parts but still returns true with
                        // Success false.
                        string boundary = content.Substring(0, content.IndexOf("\r\n"));
                        // Empty pieces are dropped, so the empty text before the first boundary
                        // never forms a segment; each segment starts right after a boundary
                        // occurrence.
                        string[] arr = content.Split(new string[] { boundary }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string arrDet in arr)
                        {
                            // Examine the content header using the Regular Expression engine.
                            Regex r = new Regex("(?<=content\\-type:)(.*?)(?=\\r\\n)");
                            Match m = r.Match(arrDet);
                            r = new Regex("(?<=filename\\=\\\")(.*?)(?=\\\")");
                            Match m2 = r.Match(arrDet);
                            // Captures from the first name=" to the end of that line, so on a line
                            // containing name="x"; filename="y" the capture starts at x.
                            r = new Regex("(?<=name\\=\\\")(.*)");
                            Match m3 = r.Match(arrDet);
                            r = new Regex("(?<=content\\-disposition:)(.*?)(?=\\r\\n\\r\\n)");
                            Match m4 = r.Match(arrDet);

                            // A segment needs both a content-type and a name match; the closing
                            // "--" piece after the final boundary has neither and is skipped.
                            if (m.Success && m3.Success)
                            {
                                // Keeps only the text after the last slash or backslash, so a
                                // client path such as C:\pics\a.jpg ends up as a.jpg once trailing
                                // quotes are trimmed.
                                string[] SC = m3.Value.Split('\\', '/');
                                string Fname = SC[SC.Length - 1];
                                ContentType = m.Value.Trim();
                                byte[] boundaryBytes = encoding.GetBytes("\r\n" + boundary);
                                int startIndex = 0;
                                int endIndex = 0;
                                // The payload is assumed to start right after the blank line
                                // ending the content-disposition header; e.g. with a 3-character
                                // boundary and the match ending at segment offset 71, the first
                                // part's payload starts at byte 71 + 4 + 3 = 78.
                                int startPayloadIndex = m4.Index + m4.Length + boundary.Length + ("\r\n\r\n").Length;
                                int PayloadIndex = m4.Index + m4.Length + boundary.Length + ("\r\n\r\n").Length + Counter;
                                // The payload ends where CRLF followed by the boundary next
                                // appears.
                                startIndex = IndexOf(data, boundaryBytes, PayloadIndex);
                                endIndex = startIndex - PayloadIndex;
                                // Extract the data between the header and the footer, 
                                // save to class.
                                byte[] fileData = new byte[endIndex];
                                // If no closing boundary is found, IndexOf returns -1, the length
                                // turns negative and the allocation above throws, which the catch
                                // turns into Success = false.
                                Buffer.BlockCopy(data, PayloadIndex, fileData, 0, endIndex);

                                string jsonString = System.Text.Encoding.UTF8.GetString(fileData);
                                MyContent SubMy = new MyContent();
                                SubMy.Data = fileData;
                                SubMy.PropertyName = Fname.Trim().TrimEnd('"');
                                SubMy.StringData = jsonString;
                                MyContents.Add(SubMy);
                                Success = true;

                                // This moves Counter to the byte just past the payload's trailing
                                // CRLF, where the next boundary begins; segments skipped by the
                                // header check do not advance it.
                                Counter += endIndex + startPayloadIndex + "\r\n".Length;
                            }
                        }
                    }

                    // The return value is true even when no part matched; callers rely on Success
                    // instead.
                    return true;
                }
                catch (Exception er)
                {
                    // Parse errors are logged and swallowed, so callers see only Success false,
                    // and any parts added before the error remain in MyContents.
                    ocErrror.GetErrorMessage("parser:" + er.Message, "Wedding");
                    Success = false;
                    return false;
                }
            }
            // Helper method for finding the index of a sequence that starts within a given byte array. Taken from: 
            // http://stackoverflow.com/questions/283456/byte-array-pattern-search
            private int IndexOf(byte[] searchWithin, byte[] serachFor, int startIndex)
            {
                // Scans forward from startIndex for serachFor and returns where the match starts,
                // or -1 if none completes before the end of the array; index counts how many
                // pattern bytes have matched so far.
                int index = 0;
                int startPos = Array.IndexOf(searchWithin, serachFor[0], startIndex);
                if (startPos != -1)
                {
                    while ((startPos + index) < searchWithin.Length)
                    {
                        if (searchWithin[startPos + index] == serachFor[index])
                        {
                            index++;
                            if (index == serachFor.Length)
                            {
                                return startPos;
                            }
                        }
                        else
                        {
                            // On a mismatch the search restarts at the first occurrence of the
                            // pattern's first byte from the mismatching position onward, and the
                            // match count resets.
                            startPos = Array.IndexOf<byte>(searchWithin, serachFor[0], startPos + index);
                            if (startPos == -1)
                            {
                                return -1;
                            }
                            index = 0;
                        }
                    }
                }

                return -1;
            }

            /// <summary>
            /// Copies the whole stream into memory in 32 KB chunks, so the upload size is bounded
            /// only by available memory.
            /// </summary>
            private byte[] ToByteArray(Stream stream)
            {
                byte[] buffer = new byte[32768];
                using (MemoryStream ms = new MemoryStream())
                {
                    while (true)
                    {
                        // A read of zero bytes marks the end of the stream, and the accumulated
                        // bytes are returned.
                        int read = stream.Read(buffer, 0, buffer.Length);
                        if (read <= 0)
                            return ms.ToArray();
                        ms.Write(buffer, 0, read);
                    }
                }
            }
            /// <summary>
            /// Filled by Parse in the order parts appear in the body; the service methods process
            /// files in that order.
            /// </summary>
            public List<MyContent> MyContents { get; set; }
            /// <summary>
            /// One extracted part: Data holds the raw payload bytes, PropertyName the cleaned name
            /// taken from the part's header, and StringData the same payload decoded as UTF-8.
            /// </summary>
            public class MyContent
            {
                public byte[] Data { get; set; }
                public string PropertyName { get; set; }
                public string StringData { get; set; }
            }
        }

    }
}
