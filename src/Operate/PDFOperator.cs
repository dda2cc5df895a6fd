using System;
using PDFCore.Entity;
using PDFCore.App;
using Aspose.Pdf;

namespace PDFCore.Operate
{
    /// <summary>
    /// pdf操作类
    /// </summary>
    public class PDFOperator : OperateBase
    {
        public PDFOperator(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// The files are joined in the order listed, each opened with its own password. A file's
        /// 1-based page list picks and orders its pages; an empty or missing list takes them all.
        /// </summary>
        public override MethodResult Merge(MergeTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                using (Document destDoc = new Document())
                {
                    foreach (var file in input.SourceFileList)
                    {
                        using (Document document = PDFUtil.GetPDFDocument(file.FilePath, file.Password))
                        {
                            if (!CopyPages(document, PagesOrAll(file.Pages, document.Pages.Count), destDoc))
                                return MethodResult.Abort;
                        }
                    }
                    // Cancelling returns before this line, so a partial merge is never saved.
                    destDoc.Save(input.DestPath);
                }
                return MethodResult.Success;
            }
            catch (Exception e)
            {
                errorInfo = e.Message;
                JLog.WriteLog(e.ToString());
                return MethodResult.Fail;
            }
        }

        /// <summary>
        /// The listed 1-based pages are copied in the order given, so a page may also be repeated.
        /// </summary>
        public override MethodResult Extract(ExtractTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                using (Document document = PDFUtil.GetPDFDocument(input.SourcePath, input.Password))
                using (Document destDoc = new Document())
                {
                    if (!CopyPages(document, input.ExtractPages, destDoc))
                        return MethodResult.Abort;
                    destDoc.Save(input.DestPath);
                }
                return MethodResult.Success;
            }
            catch (Exception e)
            {
                errorInfo = e.Message;
                JLog.WriteLog(e.ToString());
                return MethodResult.Fail;
            }
        }

        /// <summary>
        /// Progress reports each source page number; false means the caller cancelled.
        /// </summary>
        private bool CopyPages(Document document, int[] pages, Document destDoc)
        {
            foreach (int page in pages)
            {
                destDoc.Pages.Add(document.Pages[page]);
                if (!SetProgress(page))
                    return false;
            }
            return true;
        }
    }
}
