using System;
using PDFCore.Entity;
using PDFCore.App;
using PDFCore.JConvert;
using Aspose.Pdf;

namespace PDFCore.Operate
{
    public class PDFCompress : ProcessBase
    {
        public PDFCompress(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// Images are recompressed and unused or duplicate objects trimmed, with the same options
        /// as image conversion.
        /// </summary>
        public MethodResult Process(PDFCompressTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                using (Document document = PDFUtil.GetPDFDocument(input.SourcePath, input.Password))
                {
                    // Level 1, 2 or 3 (low, medium or high compression) gives image quality 80, 50
                    // or 20.
                    ImageToPDF.Compress(document, true, 110 - 30 * input.CompressLevel);
                    for (int page = 1; page <= document.Pages.Count; page++)
                    {
                        if (!SetProgress(page))
                            return MethodResult.Abort;
                    }
                    document.Save(input.DestPath);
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
    }
}
