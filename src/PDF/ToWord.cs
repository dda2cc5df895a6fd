/*
 * Converts a range of PDF pages to a Word file by saving each page as its own DOCX or DOC file in
 * a temporary folder and then joining them with Aspose.Words. Process clamps the range, calls
 * SaveToFile per page and reports progress. After the source is closed, MergeDocFile appends the
 * page files in page order into DestPath. The finally block removes the temporary files and folder
 * whether the run succeeds, fails or aborts.
 */
using System;
using PDFCore.App;
using PDFCore.Entity;
using Aspose.Pdf;
using System.IO;
using System.Collections.Generic;
using Aspose.Words;
using Document = Aspose.Pdf.Document;

namespace PDFCore.PDF
{
    /// <summary>
    /// pdf转换为word 
    /// </summary>
    public class ToWord : ConvertBase
    {
        public ToWord(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        { 
        }

        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            TaskInput input = (TaskInput)iInput;
            JLog.WriteLog("enter ToWord Process ");
            
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            DocSaveOptions docSaveOption = new DocSaveOptions();
            docSaveOption.Format = DocSaveOptions.DocFormat.DocX;
            // Textbox recognition mode is set, and the format starts as DOCX; only PDF2Doc
            // switches it to DOC.
            docSaveOption.Mode = DocSaveOptions.RecognitionMode.Textbox;
            // Temp page files reuse DestPath's extension, for example 3.docx for page 3.
            string ext = Path.GetExtension(input.DestPath);
            if (cmd == JCmdType.PDF2Doc)
            {
                docSaveOption.Format = DocSaveOptions.DocFormat.Doc;
            }
            JLog.WriteLog("convert ready");
            // The folder is created before the try, so a failure here reaches the caller rather
            // than becoming Fail.
            string tempDir = GetTempDirectory(input.SourceFile);
            List<string> tempDocFiles = new List<string>();
            try
            {
                using (Document document = PDFUtil.GetPDFDocument(input.SourceFile, input.Password))
                {
                    JLog.WriteLog("open pdf file success");
                    if (input.StartPage <= 0)
                        input.StartPage = 1;
                    if (input.EndPage > document.Pages.Count)
                        input.EndPage = document.Pages.Count;
                    for (int i = input.StartPage; i <= input.EndPage; i++)
                    {
                        string fileName = string.Format("{0}/{1}{2}", tempDir, i, ext);
                        SaveToFile(document.Pages[i], fileName, docSaveOption);
                        tempDocFiles.Add(fileName);
                        // An abort returns before MergeDocFile, so no file is written at DestPath,
                        // while finally still deletes the page files.
                        if (!SetProgress(i))
                            return MethodResult.Abort;
                    }
                    JLog.WriteLog("word doc save success");
                }
                MergeDocFile(tempDocFiles, input.DestPath);
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                result = MethodResult.Fail;
                JLog.WriteLog(ex.ToString());
            }
            finally
            {
                try
                {
                    foreach (string fileName in tempDocFiles)
                        File.Delete(fileName);
                    Directory.Delete(tempDir, true);
                }
                catch { }
            }
            return result;
        }

        //merge docfile 
        private void MergeDocFile(List<string> fileList, string destFile)
        {
            // The first page file is the base and keeps its own settings, and the rest are
            // appended with their source formatting. With an empty list, fileList[0] throws and
            // Process reports Fail.
            Aspose.Words.Document comDoc = new Aspose.Words.Document(fileList[0]);
            for (int i = 1; i < fileList.Count; i++)
            {
                comDoc.AppendDocument(new Aspose.Words.Document(fileList[i]), ImportFormatMode.KeepSourceFormatting);
            }
            comDoc.Save(destFile);
        }

        /// <summary>
        /// Same naming as ToImage's helper: the source name plus the tick count, joined to
        /// PDFUtil's temp path with no separator.
        /// </summary>
        protected string GetTempDirectory(string sourcePath)
        {
            string fileName = Path.GetFileNameWithoutExtension(sourcePath);
            string dir = PDFUtil.GetTempDirectory();
            string path = dir + fileName + DateTime.Now.Ticks;
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// A page added to a fresh document is saved with the chosen Word options, so each temp
        /// file holds exactly one page.
        /// </summary>
        private void SaveToFile(Page page, string destFile, SaveOptions docSaveOption)
        {
            using (Document document = new Document())
            {
                document.Pages.Add(page);
                document.Save(destFile, docSaveOption);
            }
        }
    }
}
