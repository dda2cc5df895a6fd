using System;
using PDFCore.Entity;
using PDFCore.App;
using Aspose.Slides;
using Aspose.Slides.Export;

namespace PDFCore.Operate
{
    /// <summary>
    /// ppt操作类
    /// </summary>
    public class PptOperator : OperateBase
    {
        public PptOperator(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// Joins the listed files in order, each opened with its own password. A file's 1-based
        /// slide list picks its slides; an empty or missing list takes them all.
        /// </summary>
        public override MethodResult Merge(MergeTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                Presentation destPpt = new Presentation();
                foreach (var item in input.SourceFileList)
                {
                    Presentation ppt = PDFUtil.GetPresentation(item.FilePath, item.Password);
                    if (!CopySlides(ppt, PagesOrAll(item.Pages, ppt.Slides.Count), destPpt))
                        return MethodResult.Abort;
                }
                Save(destPpt, input.DestPath);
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
        /// Copies the listed 1-based slides of the source, in the order given, into DestPath.
        /// </summary>
        public override MethodResult Extract(ExtractTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                Presentation ppt = PDFUtil.GetPresentation(input.SourcePath, input.Password);
                Presentation destPpt = new Presentation();
                if (!CopySlides(ppt, input.ExtractPages, destPpt))
                    return MethodResult.Abort;
                Save(destPpt, input.DestPath);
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
        /// Progress reports each source slide number; false means the caller cancelled.
        /// </summary>
        private bool CopySlides(Presentation ppt, int[] pages, Presentation destPpt)
        {
            foreach (int page in pages)
            {
                destPpt.Slides.AddClone(ppt.Slides[page - 1]);
                if (!SetProgress(page))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A new presentation starts with one blank slide, removed here. A .ppt destination is
        /// saved as Ppt, anything else as Pptx.
        /// </summary>
        private void Save(Presentation destPpt, string destPath)
        {
            destPpt.Slides.RemoveAt(0);
            SaveFormat format = destPath.ToLower().EndsWith(".ppt") ? SaveFormat.Ppt : SaveFormat.Pptx;
            destPpt.Save(destPath, format);
        }
    }
}
