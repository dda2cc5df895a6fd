/*
 * Removes the listed pages from a PDF, which may be password-protected, and writes the result to
 * DestPath. It returns Success, Abort or Fail, and on failure errorInfo carries the exception's
 * message.
 */
using System;
using PDFCore.Entity;
using PDFCore.App;
using Aspose.Pdf;

namespace PDFCore.Operate
{
    public class PDFDeletePages : ProcessBase
    {
        public PDFDeletePages(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// The listed 1-based pages are deleted in one call, so every number refers to the source
        /// document's pages.
        /// </summary>
        public MethodResult Process(PDFDeletePagesTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                using (Document document = PDFUtil.GetPDFDocument(input.SourcePath, input.Password))
                {
                    // Progress is reported for every listed page before anything is deleted, so a
                    // cancel returns before the delete and the save and writes no file.
                    foreach (int page in input.DeletePages)
                    {
                        if (!SetProgress(page))
                            return MethodResult.Abort;
                    }
                    document.Pages.Delete(input.DeletePages.ToArray());
                    document.Save(input.DestPath);
                }
                return MethodResult.Success;
            }
            catch (Exception e)
            {
                // Any exception from opening, deleting or saving lands here: the full text goes to
                // the log, and only the message goes back to the caller.
                errorInfo = e.Message;
                JLog.WriteLog(e.ToString());
                return MethodResult.Fail;
            }
        }
    }
}
