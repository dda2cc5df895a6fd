/*
 * Converts a page range of a PDF into one Excel workbook. Process clamps the range to the document
 * and saves each page as its own workbook in a fresh temp folder through SaveToFile. It reports
 * each page number to the progress callback, then MergeDocFile copies every sheet into the first
 * workbook and saves it at DestPath. Any exception becomes Fail with its message, and the finally
 * block removes the temp folder whatever the outcome.
 */
using PDFCore.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PDFCore.PDF
{
    public class ToExcel : ConvertBase
    {
        public ToExcel(ConvertProgress callBack, int sourcePtr)
            :base(callBack, sourcePtr)
        {
        }

        public override MethodResult Process(App.JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            // The cast and the temp folder creation are outside the try, so failures there reach
            // the caller and no cleanup runs for them.
            var input = (TaskInput)iInput;
            errorInfo = string.Empty;
            var result = MethodResult.Success;
            string destFolder = GetTempDirectory(input.SourceFile);

            var fileList = new List<string>();

            var saveOption = new Aspose.Pdf.ExcelSaveOptions();
            // Page files take the destination's extension, but every page is written with the same
            // ExcelSaveOptions.
            string ext = System.IO.Path.GetExtension(input.DestPath);
            try
            {
                using (var doc = App.PDFUtil.GetPDFDocument(input.SourceFile, input.Password))
                {
                    // A start of 0 or less becomes page 1, and an end past the last page becomes
                    // the page count; the clamped values are written back into input. For example,
                    // StartPage 0 and EndPage 99 on a 5-page PDF convert pages 1 to 5. If the end
                    // is below the start the loop does not run, MergeDocFile gets an empty list
                    // and throws, and the result is Fail.
                    if (input.StartPage <= 0)
                    {
                        input.StartPage = 1;
                    }
                    if (input.EndPage > doc.Pages.Count)
                    {
                        input.EndPage = doc.Pages.Count;
                    }
                    for (int i = input.StartPage; i <= input.EndPage; i++)
                    {
                        // Names each page file by its page number: page 3 with a DestPath of
                        // out.xlsx gives 3.xlsx inside the temp folder.
                        string inputFilePath = string.Format("{0}/{1}{2}", destFolder, i, ext);
                        SaveToFile(doc.Pages[i], inputFilePath, saveOption);
                        fileList.Add(inputFilePath);
                        if (!SetProgress(i))
                        {
                            // On abort the temporary page files go with the temp folder, below.
                            return MethodResult.Abort;
                        }
                    }
                    // Merging starts only after every page has been converted, and the page files
                    // are deleted only after the merged workbook is saved.
                    MergeDocFile(fileList, input.DestPath);
                    foreach(var item in fileList)
                    {
                        File.Delete(item);
                    }
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                result = MethodResult.Fail;
                App.JLog.WriteLog(ex.ToString());
            }
            finally
            {
                // The temp folder goes in every case; cleanup errors never change the result.
                try { Directory.Delete(destFolder, true); } catch { }
            }
            return result;
        }

        /// <summary>
        /// Uses the first file as the base workbook and appends copies of every sheet from the
        /// rest. New sheets are named from a counter that starts at 2 and runs across all later
        /// files, so three one-sheet files give the first file's sheet plus sheets "2" and "3". An
        /// empty list throws on fileList[0].
        /// </summary>
        private void MergeDocFile(List<string> fileList, string destFile)
        {
            var firstWorkBook = new Aspose.Cells.Workbook(fileList[0]);
            int index = 1;
            for (int i = 1; i < fileList.Count; i++)
            {
                var workBook = new Aspose.Cells.Workbook(fileList[i]);
                foreach(Aspose.Cells.Worksheet sheet in workBook.Worksheets)
                {
                    firstWorkBook.Worksheets.Add(++index + "").Copy(sheet);
                }
            }
            firstWorkBook.Save(destFile);
        }

        /// <summary>
        /// Builds a folder path from App.PDFUtil.GetTempDirectory, the source file name and the
        /// current tick count, joined with no separator added, and creates the folder.
        /// </summary>
        protected string GetTempDirectory(string sourcePath)
        {
            var fileName = System.IO.Path.GetFileNameWithoutExtension(sourcePath);

            var tempFolder = App.PDFUtil.GetTempDirectory();
            var directory = tempFolder + fileName + DateTime.Now.Ticks;
            System.IO.Directory.CreateDirectory(directory);
            return directory;
        }

        /// <summary>
        /// Wraps one page in a new single-page document so that page can be saved alone with the
        /// given options.
        /// </summary>
        private void SaveToFile(Aspose.Pdf.Page page, string destFile, Aspose.Pdf.SaveOptions docSaveOption)
        {
            using (Aspose.Pdf.Document doc = new Aspose.Pdf.Document())
            {
                doc.Pages.Add(page);
                doc.Save(destFile, docSaveOption);
            }
        }
    }
}
