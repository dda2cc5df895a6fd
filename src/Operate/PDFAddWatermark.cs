/*
 * Stamps one image onto chosen pages of a PDF and saves the result to a new path. Process opens
 * the source with its password, builds a single ImageStamp from the task input, adds that same
 * stamp to each listed page and then saves. An abort from SetProgress returns before saving, and
 * any exception becomes Fail with its message in errorInfo.
 */
using System;
using PDFCore.Entity;
using PDFCore.App;
using Aspose.Pdf;
using System.Drawing;
using Image = System.Drawing.Image;

namespace PDFCore.Operate
{
    public class PDFAddWatermark : ProcessBase
    {
        public PDFAddWatermark(ConvertProgress callBack, int sourcePtr) 
            : base(callBack, sourcePtr) 
        {
        }

        public MethodResult Process(PDFAddWatermarkTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                using (Document document = PDFUtil.GetPDFDocument(input.SourcePath, input.Password))
                {
                    Stamp waterStamp = CreateImageStamp(input);
                    // Pages are used as Aspose.Pdf page numbers, which start at 1.
                    foreach (int page in input.Pages)
                    {
                        document.Pages[page].AddStamp(waterStamp);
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

        protected ImageStamp CreateImageStamp(PDFAddWatermarkTaskInput input)
        {
            // The file is opened only to read its pixel size, which becomes the stamp's size; the
            // stamp itself loads the image from the path.
            using (Image img = Image.FromFile(input.WaterMarkPath))
            {
                Rotation[] rotation = { Rotation.None, 
                                                    Rotation.on90, 
                                                    Rotation.on180,
                                                    Rotation.on270};
                // Rotate picks by index: 0 is none, 1 is 90, 2 is 180 and 3 is 270 degrees. Any
                // other value, such as 4 or -1, falls back to none.
                int rotationIndex = input.Rotate;
                if (rotationIndex < 0 || rotationIndex >= rotation.Length)
                    rotationIndex = 0;
                return new ImageStamp(input.WaterMarkPath)
                {
                    Background = false,
                    XIndent = input.X,
                    YIndent = input.Y,
                    Height = img.Height,
                    Width = img.Width,
                    Rotate = rotation[rotationIndex],
                    Opacity = input.Opacity
                };
            }
        }
    }
}
