/*
 * Turns one JSON request into one PDFCore call and one reply. The cmd string picks the operation,
 * and its parsed value is stored in the JCmdType member before any work runs. The parm object is
 * passed on whole as JSON text to the job-style calls, or read field by field for encryption,
 * decryption and the queries. SendProgress is handed in as the progress callback, and SendResult
 * is called once at the end whatever happened.
 */
using Newtonsoft.Json.Linq;
using PDFCore.Entity;
using System;
using Cmd = PDFCore.App.JCmdType;

namespace Piper
{
    public partial class TaskDigest
    {
        /// <summary>
        /// Runs one task through PDFCore, reporting progress per page, then sends one result. A cmd
        /// that is not handled here is sent as Fail with "unknown cmd".
        /// </summary>
        public void Process(JObject jReq)
        {
            Cmd cmd;
            // TryParse fails on a null or unknown name, which gives None, and no case handles
            // None; it also accepts a numeric string and takes it as that enum value.
            if (!Enum.TryParse(jReq.Value<string>("cmd"), out cmd))
            {
                cmd = Cmd.None;
            }
            JCmdType = cmd;

            // A request needs a parm object: any other JSON value fails the cast, and a missing
            // one gives null, on which ToString throws.
            JObject parm = (JObject)jReq["parm"];
            string strParm = parm.ToString();
            var core = new PDFCore.PDFCore();
            ConvertProgress progress = SendProgress;
            // These defaults are what is sent when no case below runs.
            string errorInfo = "unknown cmd";
            int result = (int)MethodResult.Fail;
            // The queries report their answer in result; status says only whether they failed.
            bool query = false;

            switch (cmd)
            {
                // PDF2Doc to Pptx2PDF are the commands Convert has a case for (Xml2PDF is not).
                case var c when c >= Cmd.PDF2Doc && c <= Cmd.Pptx2PDF:
                    result = core.Convert(cmd.ToString(), strParm, progress, out errorInfo);
                    break;
                case Cmd.PDFMerge:
                case Cmd.WordMerge:
                case Cmd.PPTMerge:
                    result = core.Merge(cmd.ToString(), strParm, progress, out errorInfo);
                    break;
                case Cmd.PDFExtractPages:
                case Cmd.PDFExtractImages:
                case Cmd.WordExtractPages:
                case Cmd.PptExtractPages:
                case Cmd.ExcelExtractPages:
                    result = core.Extract(cmd.ToString(), strParm, progress, out errorInfo);
                    break;
                case Cmd.PDFDeletePages:
                    result = core.PDFDeletePages(strParm, progress, out errorInfo);
                    break;
                case Cmd.PDFCompress:
                    result = core.PDFCompress(strParm, progress, out errorInfo);
                    break;
                case Cmd.PDFAddWatermark:
                    result = core.PDFAddWatermark(strParm, progress, out errorInfo);
                    break;
                // Encryption, decryption and the queries get their fields as separate strings; a
                // missing field reads as null.
                case Cmd.PDFEncrypt:
                    result = core.PDFEncrypt(parm.Value<string>("source_file"), parm.Value<string>("pwd"), parm.Value<string>("new_pwd"), parm.Value<string>("dest_path"), out errorInfo);
                    break;
                case Cmd.PDFDecrypt:
                    result = core.PDFDecrypt(parm.Value<string>("source_file"), parm.Value<string>("pwd"), parm.Value<string>("dest_path"), out errorInfo);
                    break;
                case Cmd.GetPageCount:
                    result = core.GetPageCount(parm.Value<string>("source_file"), parm.Value<string>("pwd"), out errorInfo);
                    query = true;
                    break;
                case Cmd.IsImagePDF:
                    result = core.IsImagePDF(parm.Value<string>("source_file"), parm.Value<string>("pwd"), out errorInfo);
                    query = true;
                    break;
                case Cmd.IsEncrypted:
                    // The encryption check takes no password, unlike the other queries.
                    result = core.IsEncrypted(parm.Value<string>("source_file"), out errorInfo);
                    query = true;
                    break;
                case Cmd.IsPwdCorrect:
                    result = core.IsPwdCorrect(parm.Value<string>("source_file"), parm.Value<string>("pwd"), out errorInfo);
                    query = true;
                    break;
            }

            // For jobs, status is the job's result. For a query such as GetPageCount returning 12
            // with an empty errorInfo, status is Success and 12 goes out as the result; any
            // errorInfo text makes status Fail whatever the count.
            int status = !query ? result : (int)(string.IsNullOrEmpty(errorInfo) ? MethodResult.Success : MethodResult.Fail);
            SendResult(status, result, errorInfo);
        }
    }
}
