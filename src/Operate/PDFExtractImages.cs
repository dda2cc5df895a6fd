using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using PDFCore.Entity;
using PDFCore.App;
using Aspose.Pdf;

namespace PDFCore.Operate
{
    public class PDFExtractImages : ProcessBase
    {
        public PDFExtractImages(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        /// <summary>
        /// Every image of the listed 1-based pages is saved as PNG into the DestPath folder, named
        /// source name_page_n.png, with n counting from 1 on each page.
        /// </summary>
        public MethodResult Extract(ExtractTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                string name = Path.GetFileNameWithoutExtension(input.SourcePath);
                var images = new Dictionary<string, byte[]>();
                using (Document document = PDFUtil.GetPDFDocument(input.SourcePath, input.Password))
                {
                    foreach (int page in input.ExtractPages)
                    {
                        int n = 1;
                        foreach (XImage image in document.Pages[page].Resources.Images)
                        {
                            using (var stream = new MemoryStream())
                            {
                                image.Save(stream, ImageFormat.Png);
                                images[string.Format("{0}_{1}_{2}.png", name, page, n++)] = stream.ToArray();
                            }
                        }
                        if (!SetProgress(page))
                            return MethodResult.Abort;
                    }
                }
                // The images are held in memory until every page is done, so cancelling writes
                // no file.
                Directory.CreateDirectory(input.DestPath);
                foreach (var image in images)
                {
                    File.WriteAllBytes(Path.Combine(input.DestPath, image.Key), image.Value);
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
