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
                    int[] pages = item.Pages;
                    if (pages == null || pages.Length == 0)
                    {
                        pages = new int[ppt.Slides.Count];
                        for (int i = 0; i < pages.Length; i++)
                            pages[i] = i + 1;
                    }
                    foreach (int page in pages)
                    {
                        destPpt.Slides.AddClone(ppt.Slides[page - 1]);
                        if (!SetProgress(page))
                            return MethodResult.Abort;
                    }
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
                foreach (int page in input.ExtractPages)
                {
                    destPpt.Slides.AddClone(ppt.Slides[page - 1]);
                    if (!SetProgress(page))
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
