/*
 * Renders a range of PDF pages to image files at 300 dpi, either one file per page or, when Merge
 * is set, stacked vertically into one or more large images. Process clamps the page range, renders
 * each page into memory with the device that matches the command, shrinks pages wider than 2000
 * pixels and writes each page file. In merge mode those files go to a temporary folder, are then
 * drawn top to bottom into big bitmaps, and are deleted with the folder in the finally block.
 * SetProgress is called once per rendered page, and a false reply aborts.
 */
using System;
using System.IO;
using PDFCore.App;
using PDFCore.Entity;
using Aspose.Pdf.Devices;
using Aspose.Pdf;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;
using ImageFormat = System.Drawing.Imaging.ImageFormat;

namespace PDFCore.PDF
{
    /// <summary>
    /// pdf转换为图片
    /// </summary>
    public class ToImage : ConvertBase
    {
        //excel生成的图片最大宽度
        private const int CELL_IMAGE_MAX_WIDTH = 2000;

        public ToImage(ConvertProgress callBack, int sourcePtr) 
            : base(callBack, sourcePtr)
        { 
        }

        /// <summary>
        /// Builds a fresh folder name from the source file name plus the current tick count, so
        /// repeated conversions of one file get separate folders. The parts are joined without a
        /// separator, so the result sits inside PDFUtil's temp folder only when that path ends with
        /// one.
        /// </summary>
        protected string GetTempDirectory(string sourcePath)
        {
            string fileName = Path.GetFileNameWithoutExtension(sourcePath);
            string dir = PDFUtil.GetTempDirectory();
            string path = dir + fileName + DateTime.Now.Ticks;
            Directory.CreateDirectory(path);
            return path;
        }

        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            PDFToImageTaskInput input = (PDFToImageTaskInput)iInput;
            errorInfo = string.Empty;
            // GetFormatByCmdType throws for an unknown command before the try block, so that
            // exception reaches the caller instead of becoming Fail.
            string ext = PDFUtil.GetExtByCmdType(cmd);
            ImageFormat imageFormat = GetFormatByCmdType(cmd);
            string fileName = Path.GetFileNameWithoutExtension(input.SourceFile);
            MethodResult result = MethodResult.Success;
            List<string> fileList = new List<string>();
            // Without merging, page files land next to DestPath, named from the source file name
            // and page number, for example report_3.png; DestPath itself is written only when
            // merging.
            string destDir = Path.GetDirectoryName(input.DestPath);
            if (input.Merge)
            {
                destDir = GetTempDirectory(input.SourceFile);
            }
            try
            {
                using (Document document = PDFUtil.GetPDFDocument(input.SourceFile, input.Password))
                {
                    // The clamped values are written back to input, so the caller sees them. An
                    // EndPage below StartPage renders no page.
                    if (input.StartPage <= 0)
                        input.StartPage = 1;
                    if (input.EndPage > document.Pages.Count)
                        input.EndPage = document.Pages.Count;
                    Device device = GetDeviceByCmdType(cmd);
                    //合并图片时所需最大宽度与最大高度
                    int maxWidth = 0;
                    int maxHeight = 0;
                    int totalHeight = 0;
                    for (int i = input.StartPage; i <= input.EndPage; i++)
                    {
                        string destPath = string.Format("{0}_{1}{2}", fileName, i, ext);
                        destPath = Path.Combine(destDir, destPath);
                        int width = 0;
                        int height = 0;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // TIFF output goes through TiffDevice, which takes the document and a
                            // page range, here just page i; the other formats render one Page
                            // object.
                            if (cmd == JCmdType.PDF2Tif)
                            {
                                TiffDevice tifDevice = (TiffDevice)device;
                                tifDevice.Process(document, i, i, ms);
                            }
                            else
                            {
                                ImageDevice imageDevice = (ImageDevice)device;
                                imageDevice.Process(document.Pages[i], ms);
                            }
                            using (Image img = Image.FromStream(ms))
                            {
                                //图片宽度大于2000时将按2000设定图片大小
                                if (img.Width > CELL_IMAGE_MAX_WIDTH)
                                {
                                    width = CELL_IMAGE_MAX_WIDTH;
                                    // Height is scaled by the same ratio, multiplying before
                                    // dividing to keep integer precision: a 2480 x 3508 render
                                    // becomes 2000 x 7016000 / 2480 = 2829.
                                    height = CELL_IMAGE_MAX_WIDTH * img.Height / img.Width;
                                    using (Bitmap smallImg = new Bitmap(width, height))
                                    {
                                        Graphics graphics = Graphics.FromImage(smallImg);
                                        graphics.DrawImage(img, new Rectangle(0, 0, width, height),
                                            0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                                        graphics.Dispose();
                                        smallImg.Save(destPath, imageFormat);
                                    }
                                }
                                else
                                {
                                    width = img.Width;
                                    height = img.Height;
                                    img.Save(destPath, imageFormat);
                                }
                            }
                        }
                        // Only merge mode tracks sizes and files; maxWidth sets the big image
                        // width and maxHeight the slot height reserved per page.
                        if (input.Merge)
                        {//需要合并的话，则保存小图，并且供后面大图使用
                            maxWidth = Math.Max(maxWidth, width);
                            maxHeight = Math.Max(maxHeight, height);
                            totalHeight += height;
                            fileList.Add(destPath);
                        }
                        // Returning here still runs the finally block, so merge-mode page files
                        // are removed even on abort.
                        if (!SetProgress(i))
                            return MethodResult.Abort;
                    }
                    if (input.Merge)
                    {//需要合并时
                        // Each big image holds as many full-height page slots as fit in 20000
                        // pixels, and at least one. Example: a maxHeight of 2829 gives 7 pages per
                        // image, so 20 pages give 3 images of 7, 7 and 6 pages; no page gives none.
                        int pageCountInBigImg = Math.Max(1, 20000 / Math.Max(1, maxHeight));
                        // bigCount is the page file count divided by pages per image, rounded up.
                        int bigCount = fileList.Count / pageCountInBigImg;//大图数量
                        if (fileList.Count % pageCountInBigImg > 0)
                            bigCount++;
                        int index = 0;
                        JLog.WriteLog(string.Format("宽，高：{0},{1}", maxWidth, totalHeight));
                        for (int j = 0; j < bigCount; j++)
                        {
                            // A single big image is written to DestPath itself; with more than
                            // one, GetBigImgFileName adds a 1-based suffix.
                            string bigImagePath = input.DestPath;
                            if (bigCount > 1)
                            {
                                bigImagePath = GetBigImgFileName(input.DestPath, j);
                            }
                            int tempPageCount = pageCountInBigImg;//大图包含小图的数量
                            if (fileList.Count - index < pageCountInBigImg)
                            {
                                tempPageCount = fileList.Count - index;
                            }
                            // The bitmap is sized for full slots, but pages are packed at their
                            // own heights, so shorter pages leave white space at the bottom from
                            // the Clear below.
                            totalHeight = maxHeight * tempPageCount;
                            using (Bitmap bigImg = new Bitmap(maxWidth, totalHeight))
                            {
                                Graphics graphics = Graphics.FromImage(bigImg);
                                graphics.Clear(Color.White);
                                int tempHeight = 0;//当前图片的绘制高度
                                for (int i = 0; i < tempPageCount; i++)
                                {
                                    using (Image img = Image.FromFile(fileList[index]))
                                    {
                                        // Pages are drawn at their own size from the left edge, so
                                        // narrower pages leave a white strip on the right.
                                        graphics.DrawImage(img, new Rectangle(0, tempHeight,
                                            img.Width, img.Height), 0, 0, img.Width, img.Height,
                                            GraphicsUnit.Pixel);
                                        tempHeight += img.Height;
                                    }
                                    index++;
                                    // index runs across all big images; this check ends the inner
                                    // loop once every page file is drawn.
                                    if (index >= fileList.Count)
                                        break;
                                }
                                graphics.Dispose();
                                bigImg.Save(bigImagePath, imageFormat);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            finally
            {
                try
                {
                    // Only merge mode cleans up. Directory.Delete without recursion needs the
                    // folder empty, which the deletes above handle for files this method wrote.
                    // Failures here are ignored so they cannot replace the result.
                    if (input.Merge)
                    {
                        foreach (string pageFile in fileList)
                            File.Delete(pageFile);
                        Directory.Delete(destDir);
                    }
                }
                catch { }
            }
            return result;
        }

        private string GetBigImgFileName(string destPath, int page)
        {
            // Example: a destination book.png with page 0 gives book_1.png in the same folder.
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(destPath), string.Format("{0}_{1}{2}",
                System.IO.Path.GetFileNameWithoutExtension(destPath), page + 1, System.IO.Path.GetExtension(destPath)));
        }

        /// <summary>
        /// 获取Image格式
        /// </summary>
        private static ImageFormat GetFormatByCmdType(JCmdType cmd)
        {
            // Maps each supported command to the System.Drawing format used to save both page and
            // big images; any other command throws.
            switch (cmd)
            {
                case JCmdType.PDF2Jpg:
                    return ImageFormat.Jpeg;
                case JCmdType.PDF2Png:
                    return ImageFormat.Png;
                case JCmdType.PDF2Bmp:
                    return ImageFormat.Bmp;
                case JCmdType.PDF2Tif:
                    return ImageFormat.Tiff;
                case JCmdType.PDF2Gif:
                    return ImageFormat.Gif;
                default:
                    throw new Exception("unkown cmd");
            }
        }

        /// <summary>
        /// 获取输出设备 
        /// </summary>
        private Device GetDeviceByCmdType(JCmdType cmd)
        {
            // Every device renders at 300 dpi with the same options: system fonts rendered
            // natively and fonts converted to Unicode TrueType.
            Resolution resolution = new Resolution(300);
            //添加渲染选项
            RenderingOptions renderingOpts = new RenderingOptions();
            renderingOpts.SystemFontsNativeRendering = true;
            renderingOpts.ConvertFontsToUnicodeTTF = true;
            switch (cmd)
            {
                case JCmdType.PDF2Jpg:
                    JpegDevice jpgDevice = new JpegDevice(resolution);
                    jpgDevice.RenderingOptions = renderingOpts;
                    return jpgDevice;
                case JCmdType.PDF2Png:
                    PngDevice pngDevice = new PngDevice(resolution);
                    pngDevice.RenderingOptions = renderingOpts;
                    return pngDevice;
                case JCmdType.PDF2Bmp:
                    BmpDevice bmpDevice = new BmpDevice(resolution);
                    bmpDevice.RenderingOptions = renderingOpts;
                    return bmpDevice;
                case JCmdType.PDF2Tif:
                    TiffDevice tiffDevice = new TiffDevice(resolution);
                    tiffDevice.RenderingOptions = renderingOpts;
                    return tiffDevice;
                case JCmdType.PDF2Gif:
                    GifDevice gifDevice = new GifDevice(resolution);
                    gifDevice.RenderingOptions = renderingOpts;
                    return gifDevice;
                default:
                    throw new Exception("unkown cmd");
            }
        }
    }
}
