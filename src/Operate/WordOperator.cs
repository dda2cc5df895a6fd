using System;
using PDFCore.Entity;
using PDFCore.App;
using Aspose.Words;

namespace PDFCore.Operate
{
    /// <summary>
    /// word操作类
    /// </summary>
    public class WordOperator : OperateBase
    {
        public WordOperator(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// Joins the listed files in order, each opened with its own password. A file's 1-based
        /// page list picks its pages; an empty or missing list takes them all.
        /// </summary>
        public override MethodResult Merge(MergeTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                Document destDoc = null;
                foreach (var item in input.SourceFileList)
                {
                    Document doc = PDFUtil.GetWordDocument(item.FilePath, item.Password);
                    if (!CopyPages(doc, PagesOrAll(item.Pages, doc.PageCount), ref destDoc))
                        return MethodResult.Abort;
                }
                // Cancelling returns before this line, so a partial document is never saved.
                destDoc.Save(input.DestPath);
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
        /// Copies the listed 1-based pages of the source, in the order given, into DestPath.
        /// </summary>
        public override MethodResult Extract(ExtractTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                Document doc = PDFUtil.GetWordDocument(input.SourcePath, input.Password);
                Document destDoc = null;
                if (!CopyPages(doc, input.ExtractPages, ref destDoc))
                    return MethodResult.Abort;
                destDoc.Save(input.DestPath);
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
        /// The first page copied becomes destDoc; later pages are appended keeping their
        /// formatting. Progress reports each source page number; false means the caller cancelled.
        /// </summary>
        private bool CopyPages(Document doc, int[] pages, ref Document destDoc)
        {
            foreach (int page in pages)
            {
                Document pageDoc = doc.ExtractPages(page - 1, 1);
                if (destDoc == null)
                    destDoc = pageDoc;
                else
                    destDoc.AppendDocument(pageDoc, ImportFormatMode.KeepSourceFormatting);
                if (!SetProgress(page))
                    return false;
            }
            return true;
        }
    }
}
