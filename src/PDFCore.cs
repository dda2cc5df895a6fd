/*
 * Exposes the library's entry points through IPDFCore. Queries cover the version, page count,
 * whether a PDF is image-only, encryption and password checks; jobs cover convert, merge, extract,
 * delete pages, compress, watermark, encrypt and decrypt. Each query and job catches every
 * exception and returns an int, either a count or a MethodResult cast to int, with failure text in
 * the out errorInfo. Job methods parse the command string into App.JCmdType and turn the JSON
 * parameter into a task input. They then build a worker that gets the caller's progress callback
 * and a source pointer of 0, and return that worker's result.
 */
using PDFCore.Entity;
using PDFCore.JConvert;
using PDFCore.Operate;
using Newtonsoft.Json;
using System;
using System.IO;

namespace PDFCore
{
    public class PDFCore : IPDFCore
    {
        /// <summary>
        /// Static, so every instance reports the same version.
        /// </summary>
        static int _CoreVersion = 2;
        public int GetVersion()
        {
            return _CoreVersion;
        }

        /// <summary>
        /// Counts in the unit of the file type: PDF pages, Word pages, Excel worksheets, PowerPoint
        /// slides, and 1 for any other type.
        /// </summary>
        public int GetPageCount(string sourceFile, string pwd, out string errorInfo)
        {
            errorInfo = string.Empty;
            int pageCount = 0;
            // A missing file returns -1 with errorInfo still empty, while an exception also gives
            // -1 but fills errorInfo. The return value alone does not tell the two cases apart.
            if(!File.Exists(sourceFile))
            {
                return -1;
            }

            try
            {
                JFileType fileType = App.PDFUtil.GetFileType(sourceFile);
                if (fileType == JFileType.PDF)
                {
                    // The count is read before FreeMemory and Dispose release the document.
                    var doc = App.PDFUtil.GetPDFDocument(sourceFile, pwd);
                    pageCount = doc.Pages.Count;
                    doc.FreeMemory();
                    doc.Dispose();
                }
                else if (fileType == JFileType.Word)
                {
                    var doc = App.PDFUtil.GetWordDocument(sourceFile, pwd);
                    pageCount = doc.PageCount;
                }
                else if (fileType == JFileType.Excel)
                {
                    using (var doc = App.PDFUtil.GetWorkbook(sourceFile, pwd))
                    {
                        pageCount = doc.Worksheets.Count;
                    }
                }
                else if (fileType == JFileType.Ppt)
                {
                    using (var doc = App.PDFUtil.GetPresentation(sourceFile, pwd))
                    {
                        pageCount = doc.Slides.Count;
                    }
                }
                else
                {
                    // Any type outside PDF, Word, Excel and PowerPoint counts as a single page
                    // without the file being opened.
                    pageCount = 1;
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                pageCount = -1;
            }
            return pageCount;
        }

        public void Init()
        {
            // Only calls App.JLicense.SetTotal.
            App.JLicense.SetTotal();
        }
        

        /// <summary>
        /// Returns True or False from App.PDFUtil.IsImagePDF, or Fail with the message if that call
        /// throws. Unlike the other queries, it does not check first that the file exists.
        /// </summary>
        public int IsImagePDF(string sourceFile, string pwd, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            try
            {
                result = App.PDFUtil.IsImagePDF(sourceFile, pwd) ? MethodResult.True : MethodResult.False;
            }
            catch(Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Returns False for a missing file, True or False from the format's own encryption flag,
        /// and Fail with the message for other exceptions.
        /// </summary>
        public int IsEncrypted(string sourceFile, out string errorInfo)
        {
            errorInfo = string.Empty;
            if(!File.Exists(sourceFile))
            {
                return (int)MethodResult.False;
            }

            // Starts at Fail, so a file type outside the four handled ones keeps Fail and
            // errorInfo stays empty.
            MethodResult result = MethodResult.Fail;
            try
            {
                JFileType fileType = App.PDFUtil.GetFileType(sourceFile);
                if (fileType == JFileType.PDF)
                {
                    // Opened without a password: a file that needs one throws, one with only an
                    // owner password opens and shows the flag.
                    using (var doc = new Aspose.Pdf.Document(sourceFile))
                    {
                        result = doc.IsEncrypted ? MethodResult.True : MethodResult.False;
                    }
                }
                else if (fileType == JFileType.Word)
                {
                    // Word and Excel read the flag through FileFormatUtil.DetectFileFormat, and
                    // PowerPoint through GetPresentationInfo; these calls are given no password.
                    result = Aspose.Words.FileFormatUtil.DetectFileFormat(sourceFile).IsEncrypted ? MethodResult.True : MethodResult.False;
                }
                else if (fileType == JFileType.Excel)
                {
                    result = Aspose.Cells.FileFormatUtil.DetectFileFormat(sourceFile).IsEncrypted ? MethodResult.True : MethodResult.False;
                }
                else if (fileType == JFileType.Ppt)
                {
                    result = Aspose.Slides.PresentationFactory.Instance.GetPresentationInfo(sourceFile).IsEncrypted ? MethodResult.True : MethodResult.False;
                }
            }
            catch (Aspose.Pdf.InvalidPasswordException)
            {
                // Only a PDF that needs a password refuses to open without one.
                result = MethodResult.True;
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Tries to open the file with pwd using the library for its type. It returns Success when
        /// the file opens, Fail on any exception and False when the file is missing.
        /// </summary>
        public int IsPwdCorrect(string sourceFile, string pwd, out string errorInfo)
        {
            errorInfo = string.Empty;
            if (!File.Exists(sourceFile))
            {
                return (int)MethodResult.False;
            }

            // Starts at Success, so a file type outside the four handled ones returns Success
            // without being opened.
            MethodResult result = MethodResult.Success;
            try
            {
                JFileType fileType = App.PDFUtil.GetFileType(sourceFile);
                if (fileType == JFileType.PDF)
                {
                    // The empty using blocks only open and close the document, because a
                    // successful open is the whole test.
                    using (var doc = new Aspose.Pdf.Document(sourceFile, pwd))
                    {
                    }
                }
                else if (fileType == JFileType.Word)
                {
                    // The Word document is built only to see whether loading throws and is not
                    // kept.
                    var doc = new Aspose.Words.Document(sourceFile, new Aspose.Words.LoadOptions(pwd));
                }
                else if (fileType == JFileType.Excel)
                {
                    using (var doc = new Aspose.Cells.Workbook(sourceFile, new Aspose.Cells.LoadOptions() { Password = pwd }))
                    {
                    }
                }
                else if (fileType == JFileType.Ppt)
                {
                    using (var doc = new Aspose.Slides.Presentation(sourceFile, new Aspose.Slides.LoadOptions() { Password = pwd }))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is neither logged nor copied into errorInfo, so a wrong password
                // and an unreadable file both give Fail with an empty errorInfo.
                result = MethodResult.Fail;
            }
            return (int)result;
        }


        /// <summary>
        /// Unlike the other members, on failure errorInfo gets ex.ToString(), so it carries the
        /// stack trace as well as the message. The entry log line records the whole cmd and parm
        /// strings.
        /// </summary>
        public int Convert(String strCmd, String parm, ConvertProgress process, out String errorInfo)
        {
            MethodResult result = MethodResult.Success;
            int sourcePtr = 0;
            try
            {
                App.JLog.WriteLog(string.Format("enter, cmd:{0}, parm:{1}", strCmd, parm));
                errorInfo = string.Empty;
                // Enum.Parse throws for a name not in App.JCmdType, which ends in the catch as
                // Fail. A numeric string parses even when no member has that value, and then falls
                // to default.
                App.JCmdType cmd = (App.JCmdType)System.Enum.Parse(typeof(App.JCmdType), strCmd);
                ConvertBase convertBase;
                // A command with no matching case fails with "unknown cmd", as in Merge.
                switch (cmd)
                {
                    case App.JCmdType.PDF2Doc:
                    case App.JCmdType.PDF2Docx:
                        // Paired commands such as Doc and Docx share one converter type and pass
                        // cmd on to Process.
                        convertBase = new PDF.ToWord(process, sourcePtr);
                        var toWordInput = TaskInput.Parse(parm);
                        // Creates the destination's parent folder before processing. A DestPath
                        // with no folder part yields an empty or null directory name,
                        // CreateDirectory throws, and the job ends as Fail.
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(toWordInput.DestPath));
                        result = convertBase.Process(cmd, toWordInput, out errorInfo);
                        break;
                    case App.JCmdType.PDF2Pptx:
                        convertBase = new PDF.ToPpt(process, sourcePtr);
                        var toPptInput = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(toPptInput.DestPath));
                        result = convertBase.Process(cmd, toPptInput, out errorInfo);
                        break;
                    case App.JCmdType.PDF2XLS:
                    case App.JCmdType.PDF2Xlsx:
                        convertBase = new PDF.ToExcel(process, sourcePtr);
                        var toExcelInput = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(toExcelInput.DestPath));
                        result = convertBase.Process(cmd, toExcelInput, out errorInfo);
                        break;
                    case App.JCmdType.PDF2Jpg:
                    case App.JCmdType.PDF2Png:
                    case App.JCmdType.PDF2Bmp:
                    case App.JCmdType.PDF2Tif:
                    case App.JCmdType.PDF2Gif:
                        convertBase = new PDF.ToImage(process, sourcePtr);
                        // Image output deserializes parm directly into PDFToImageTaskInput with
                        // Json.NET, while most other cases use their input type's Parse.
                        var toImageInput = JsonConvert.DeserializeObject<PDFToImageTaskInput>(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(toImageInput.DestPath));
                        result = convertBase.Process(cmd, toImageInput, out errorInfo);
                        break;
                    case App.JCmdType.PDF2Xml:
                        convertBase = new PDF.ToXml(process, sourcePtr);
                        var toXMLInput = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(toXMLInput.DestPath));
                        result = convertBase.Process(cmd, toXMLInput, out errorInfo);
                        break;
                    case App.JCmdType.PDF2Txt:
                        convertBase = new PDF.ToTxt(process, sourcePtr);
                        var toTxtInput = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(toTxtInput.DestPath));
                        result = convertBase.Process(cmd, toTxtInput, out errorInfo);
                        break;
                    case App.JCmdType.PDF2Cad:
                        convertBase = new PDF.ToCad(process, sourcePtr);
                        var toCadInput = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(toCadInput.DestPath));
                        result = convertBase.Process(cmd, toCadInput, out errorInfo);
                        break;
                    case App.JCmdType.Cad2PDF:
                        convertBase = new CadToPDF(process, sourcePtr);
                        var cadToPDFInput = CadToPDFTaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(cadToPDFInput.DestPath));
                        result = convertBase.Process(cmd, cadToPDFInput, out errorInfo);
                        break;
                    case App.JCmdType.Doc2PDF:
                    case App.JCmdType.Docx2PDF:
                        convertBase = new WordToPDF(process, sourcePtr);
                        var wordToPDFInput = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(wordToPDFInput.DestPath));
                        result = convertBase.Process(cmd, wordToPDFInput, out errorInfo);
                        break;
                    case App.JCmdType.Ppt2PDF:
                    case App.JCmdType.Pptx2PDF:
                        convertBase = new PptToPDF(process, sourcePtr);
                        var pptToPDFInput = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(pptToPDFInput.DestPath));
                        result = convertBase.Process(cmd, pptToPDFInput, out errorInfo);
                        break;
                    case App.JCmdType.Xlsx2PDF:
                    case App.JCmdType.Xls2PDF:
                        convertBase = new ExcelToPDF(process, sourcePtr);
                        var excelToPDFInput = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(excelToPDFInput.DestPath));
                        result = convertBase.Process(cmd, excelToPDFInput, out errorInfo);
                        break;
                    case App.JCmdType.Jpg2PDF:
                    case App.JCmdType.Png2PDF:
                    case App.JCmdType.Bmp2PDF:
                        convertBase = new ImageToPDF(process, sourcePtr);
                        // The only case that creates no destination folder before calling Process.
                        var imageToPDFInput = ImageToPDFTaskInput.Parse(parm);
                        result = convertBase.Process(cmd, imageToPDFInput, out errorInfo);
                        break;
                    default:
                        errorInfo = "unknown cmd";
                        result = MethodResult.Fail;
                        break;
                }
                // Logged for every switch outcome, including an unknown command, but skipped when
                // an exception is thrown.
                App.JLog.WriteLog("convert complete");
            }
            catch (Exception ex)
            {
                errorInfo = ex.ToString();
                result = MethodResult.Fail;
                App.JLog.WriteLog("error:" + ex.ToString());
            }
            return (int)result;
        }

        /// <summary>
        /// Parses the command and deserializes MergeTaskInput before choosing a worker, so
        /// malformed JSON fails even for a command Merge does not handle. Only PDF, Word and
        /// PowerPoint merges have a worker, and errorInfo comes from that worker or from the
        /// exception message.
        /// </summary>
        public int Merge(string strCmd, string parm, ConvertProgress process, out string errorInfo)
        {
            errorInfo = string.Empty;
            int sourcePtr = 0;
            MethodResult result = MethodResult.Success;
            try
            {
                App.JCmdType cmd = (App.JCmdType)System.Enum.Parse(typeof(App.JCmdType), strCmd);
                var mergeInput = JsonConvert.DeserializeObject<MergeTaskInput>(parm);
                // Stays null for any command outside the three merge cases, which leads to the
                // failure branch below.
                Operate.OperateBase operateBase = null;

                switch (cmd)
                {
                    case App.JCmdType.PDFMerge:
                        operateBase = new PDFOperator(process, sourcePtr);
                        break;
                    case App.JCmdType.WordMerge:
                        operateBase = new WordOperator(process, sourcePtr);
                        break;
                    case App.JCmdType.PPTMerge:
                        operateBase = new PptOperator(process, sourcePtr);
                        break;
                }

                if (operateBase != null)
                {
                    result = operateBase.Merge(mergeInput, out errorInfo);
                }
                else
                {
                    errorInfo = "unknown cmd";
                    result = MethodResult.Fail;
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Follows the same pattern as Merge, but with ExtractTaskInput. Page extraction for Word,
        /// PowerPoint, Excel and PDF goes through an OperateBase worker, while image extraction
        /// from a PDF calls PDFExtractImages directly.
        /// </summary>
        public int Extract(string strCmd, string parm, ConvertProgress process, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            int sourcePtr = 0;
            try
            {
                App.JCmdType cmd = (App.JCmdType)System.Enum.Parse(typeof(App.JCmdType), strCmd);
                var input = JsonConvert.DeserializeObject<ExtractTaskInput>(parm);
                Operate.OperateBase operateBase = null;

                switch(cmd)
                {
                    case App.JCmdType.WordExtractPages:
                        operateBase = new WordOperator(process, sourcePtr);
                        break;
                    case App.JCmdType.PptExtractPages:
                        operateBase = new PptOperator(process, sourcePtr);
                        break;
                    case App.JCmdType.ExcelExtractPages:
                        operateBase = new ExcelOperator(process, sourcePtr);
                        break;
                    case App.JCmdType.PDFExtractImages:
                        // Sets result here and leaves operateBase null, so the shared Extract call
                        // below is skipped for this case.
                        result = new PDFExtractImages(process, sourcePtr).Extract(input, out errorInfo);
                        break;
                    case App.JCmdType.PDFExtractPages:
                        operateBase = new PDFOperator(process, sourcePtr);
                        break;
                    default:
                        // operateBase stays null here too, so this Fail and its message are
                        // returned as set.
                        errorInfo = "unkown command";
                        result = MethodResult.Fail;
                        break;
                }
                if (operateBase != null)
                {
                    result = operateBase.Extract(input, out errorInfo);
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Deserializes PDFDeletePagesTaskInput and runs Operate.PDFDeletePages. The worker fills
        /// errorInfo on the normal path, and the catch fills it with the message otherwise.
        /// </summary>
        public int PDFDeletePages(string parm, ConvertProgress process, out string errorInfo)
        {
            MethodResult result = MethodResult.Success;
            int iSourcePtr = 0;
            try
            {
                var input = JsonConvert.DeserializeObject<PDFDeletePagesTaskInput>(parm);
                var operate = new Operate.PDFDeletePages(process, iSourcePtr);
                result = operate.Process(input, out errorInfo);
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Same pattern as PDFDeletePages, with PDFCompressTaskInput and Operate.PDFCompress.
        /// </summary>
        public int PDFCompress(string parm, ConvertProgress process, out string errorInfo)
        {
            MethodResult result = MethodResult.Success;
            int iSourcePtr = 0;
            try
            {
                var input = JsonConvert.DeserializeObject<PDFCompressTaskInput>(parm);
                var operate = new Operate.PDFCompress(process, iSourcePtr);
                result = operate.Process(input, out errorInfo);
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Same pattern as PDFDeletePages, with PDFAddWatermarkTaskInput and
        /// Operate.PDFAddWatermark.
        /// </summary>
        public int PDFAddWatermark(string parm, ConvertProgress process, out string errorInfo)
        {
            MethodResult result = MethodResult.Success;
            int iSourcePtr = 0;
            try
            {
                var input = JsonConvert.DeserializeObject<PDFAddWatermarkTaskInput>(parm);
                var operate = new Operate.PDFAddWatermark(process, iSourcePtr);
                result = operate.Process(input, out errorInfo);
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Opens sourceFile with its current password and saves an encrypted copy to destPath.
        /// </summary>
        public int PDFEncrypt(string sourceFile, string pwd, string newPwd, string destPath, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            try
            {
                using (var pdfDocument = App.PDFUtil.GetPDFDocument(sourceFile, pwd))
                {
                    // newPwd becomes both the user and the owner password, and the cipher is
                    // 128-bit AES. The document's current permission flags are passed through by
                    // casting Permissions.
                    pdfDocument.Encrypt(newPwd, newPwd, (Aspose.Pdf.Permissions)pdfDocument.Permissions, Aspose.Pdf.CryptoAlgorithm.AESx128);
                    pdfDocument.Save(destPath);
                }
            }
            catch(Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Opens the file with pwd, removes its encryption with Decrypt and saves the result to
        /// destPath.
        /// </summary>
        public int PDFDecrypt(string sourceFile, string pwd, string destPath, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            try
            {
                using (var pdfDocument = App.PDFUtil.GetPDFDocument(sourceFile, pwd))
                {
                    pdfDocument.Decrypt();
                    pdfDocument.Save(destPath);
                }
            }
            catch(Exception ex)
            {
                errorInfo = ex.Message;
                App.JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }
    }
}
