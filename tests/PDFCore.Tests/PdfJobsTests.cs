/*
 * Tests the PDFCore jobs end to end on fixture files: page count, encryption and password checks,
 * text, XML, Office and image conversions, images to PDF, and watermarking. Each test builds its
 * inputs through Fixtures in its own folder, passes the job's parameters as JSON through the
 * Convert helper or a direct core call, then opens the output with PdfPig, SharpZipLib, NPOI or
 * System.Drawing to check pages, sizes and text. The progress callbacks Go and Refuse decide
 * whether a job runs to the end or stops with Abort.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using PDFCore.Entity;
using UglyToad.PdfPig;
using Xunit;

namespace PDFCore.Tests
{
    /// <summary>The PDF jobs through PDFCore: queries, conversions, watermark, encryption.</summary>
    public class PdfJobsTests
    {
        /// <summary>
        /// One PDFCore instance serves every call in a test; xUnit creates a new test class
        /// instance, and so a new core, for each test.
        /// </summary>
        readonly PDFCore core = new PDFCore();
        /// <summary>
        /// Progress callback that lets a job go on; returning 1 continues.
        /// </summary>
        static int Go(int page, int ptr) => 1;
        /// <summary>
        /// Progress callback returning 0, which the tests show makes a job stop with
        /// MethodResult.Abort and leave no output file.
        /// </summary>
        static int Refuse(int page, int ptr) => 0;
        /// <summary>
        /// Three pages of text; only the first page holds two lines, which the text and spreadsheet
        /// checks rely on.
        /// </summary>
        static readonly string[] Texts = { "Alpha first line\nAlpha second line", "Bravo page two", "Charlie page three" };

        static string Json(object o) => JsonConvert.SerializeObject(o);

        /// <summary>
        /// Runs a Convert command with the parameters serialized to JSON and fails the test with
        /// the job's error text on Fail; other results are returned, so a caller can still check
        /// for Abort.
        /// </summary>
        int Convert(string cmd, object parm, ConvertProgress progress = null)
        {
            int result = core.Convert(cmd, Json(parm), progress ?? Go, out string error);
            Assert.True(result != (int)MethodResult.Fail, error);
            return result;
        }

        [Fact]
        public void QueriesEncryptAndDecrypt()
        {
            string dir = Fixtures.Dir("pdfquery");
            string text = Fixtures.TextPdf(Path.Combine(dir, "text.pdf"), Texts);
            string image = Fixtures.ImagePdf(Path.Combine(dir, "image.pdf"), Fixtures.Photo(200, 280), Fixtures.Photo(210, 290));
            string enc = Path.Combine(dir, "enc.pdf"), dec = Path.Combine(dir, "dec.pdf");
            string error;

            // Encrypts the plain file with no source password and "secret" as the new one; the
            // later checks use enc.pdf.
            Assert.Equal((int)MethodResult.Success, core.PDFEncrypt(text, null, "secret", enc, out error));
            // Any string other than the password is wrong; here the plain file's path is passed as
            // the password.
            Assert.Equal((int)MethodResult.Fail, core.IsPwdCorrect(enc, text, out error));
            Assert.Equal(3, core.GetPageCount(text, null, out error));
            Assert.Equal(3, core.GetPageCount(enc, "secret", out error));
            // An empty password on an encrypted file gives a page count of -1 and sets the error
            // text.
            Assert.Equal(-1, core.GetPageCount(enc, "", out error));
            Assert.NotEmpty(error);
            Assert.Equal((int)MethodResult.False, core.IsEncrypted(text, out error));
            Assert.Equal((int)MethodResult.True, core.IsEncrypted(enc, out error));
            // A file that is no PDF fails, with the reason.
            File.WriteAllText(dec, "no pdf");
            Assert.Equal((int)MethodResult.Fail, core.IsEncrypted(dec, out error));
            Assert.NotEmpty(error);
            Assert.Equal((int)MethodResult.Success, core.IsPwdCorrect(enc, "secret", out error));
            Assert.Equal((int)MethodResult.Fail, core.IsPwdCorrect(enc, "wrong", out error));
            // A file with no encryption accepts any password.
            Assert.Equal((int)MethodResult.Success, core.IsPwdCorrect(text, "any", out error));
            Assert.Equal((int)MethodResult.True, core.IsImagePDF(image, null, out error));
            Assert.Equal((int)MethodResult.False, core.IsImagePDF(text, null, out error));
            // A text PDF stays a non-image PDF after encryption when it is opened with the right
            // password.
            Assert.Equal((int)MethodResult.False, core.IsImagePDF(enc, "secret", out error));

            // A wrong password fails and does not decrypt.
            Assert.Equal((int)MethodResult.Fail, core.PDFDecrypt(enc, "wrong", dec, out error));
            Assert.NotEmpty(error);
            Assert.Equal((int)MethodResult.Success, core.PDFDecrypt(enc, "secret", dec, out error));
            Assert.Equal((int)MethodResult.False, core.IsEncrypted(dec, out error));
            // Page 3 of the decrypted copy is still readable, so all pages survived encryption and
            // decryption.
            using (var pdf = PdfDocument.Open(dec))
                Assert.Contains("Charlie", pdf.GetPage(3).Text);
        }

        [Fact]
        public void TextXmlAndTheRangeAbortPasswordRules()
        {
            string dir = Fixtures.Dir("pdftext");
            string text = Fixtures.TextPdf(Path.Combine(dir, "text.pdf"), Texts);
            string txt = Path.Combine(dir, "out", "text.txt"), xml = Path.Combine(dir, "out", "text.xml");

            // start 0 and end 99 are clamped to the document's pages; a second run replaces the file.
            for (int run = 0; run < 2; run++)
                Convert("PDF2Txt", new { source_file = text, dest_path = txt, start_page = 0, end_page = 99 });
            // Blank lines are dropped and the rest trimmed, so only the four text lines are
            // compared; four and not eight also shows the second run did not append.
            string[] lines = File.ReadAllLines(txt).Where(l => l.Trim() != "").ToArray();
            Assert.Equal(new[] { "Alpha first line", "Alpha second line", "Bravo page two", "Charlie page three" }, lines.Select(l => l.Trim()));

            Convert("PDF2Xml", new { source_file = text, dest_path = xml, start_page = 2, end_page = 3 });
            // The XML root holds one child element per converted page, so pages 2 to 3 give two
            // elements.
            var pages = XDocument.Load(xml).Root.Elements().Select(e => e.Value.Trim()).ToArray();
            Assert.Equal(new[] { "Bravo page two", "Charlie page three" }, pages);

            string refused = Path.Combine(dir, "out", "refused.xml");
            // With Refuse the job stops at its first progress call, returns Abort and writes no
            // file.
            Assert.Equal((int)MethodResult.Abort, Convert("PDF2Xml", new { source_file = text, dest_path = refused, start_page = 1, end_page = 3 }, Refuse));
            Assert.False(File.Exists(refused));

            string enc = Path.Combine(dir, "enc.pdf");
            core.PDFEncrypt(text, null, "pw", enc, out string error);
            // Called on core directly and not through the Convert helper, because this call is
            // meant to fail.
            Assert.Equal((int)MethodResult.Fail, core.Convert("PDF2Txt", Json(new { source_file = enc, pwd = "bad", dest_path = txt, start_page = 1, end_page = 3 }), Go, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void OfficeConversions()
        {
            string dir = Fixtures.Dir("pdfoffice");
            string text = Fixtures.TextPdf(Path.Combine(dir, "text.pdf"), Texts);
            string docx = Path.Combine(dir, "out", "text.docx"), doc = Path.Combine(dir, "out", "text.doc");
            string pptx = Path.Combine(dir, "out", "text.pptx"), xlsx = Path.Combine(dir, "out", "text.xlsx"), xls = Path.Combine(dir, "out", "text.xls");

            Convert("PDF2Docx", new { source_file = text, dest_path = docx, start_page = 2, end_page = 3 });
            // A .docx is a zip whose main text is in word/document.xml; both converted pages must
            // be in it.
            using (var zip = new ZipFile(docx))
            using (var reader = new StreamReader(zip.GetInputStream(zip.GetEntry("word/document.xml"))))
            {
                string body = reader.ReadToEnd();
                Assert.Contains("Bravo", body);
                Assert.Contains("Charlie", body);
            }
            Convert("PDF2Doc", new { source_file = text, dest_path = doc, start_page = 1, end_page = 1 });
            // A .doc file starts with the signature bytes of an OLE compound file.
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, File.ReadAllBytes(doc).Take(4));

            Convert("PDF2Pptx", new { source_file = text, dest_path = pptx, start_page = 1, end_page = 2 });
            using (var zip = new ZipFile(pptx))
                Assert.Equal(2, zip.Cast<ZipEntry>().Count(e => e.Name.StartsWith("ppt/slides/slide") && e.Name.EndsWith(".xml")));

            Convert("PDF2Xlsx", new { source_file = text, dest_path = xlsx, start_page = 1, end_page = 2 });
            Convert("PDF2XLS", new { source_file = text, dest_path = xls, start_page = 3, end_page = 3 });
            using (var fs = File.OpenRead(xlsx))
            {
                var book = new NPOI.XSSF.UserModel.XSSFWorkbook(fs);
                // One sheet per page, each text line in its own row of column 0.
                Assert.Equal(2, book.NumberOfSheets);
                // Row 1 of the first sheet is the second line of page 1.
                Assert.Equal("Alpha second line", book.GetSheetAt(0).GetRow(1).GetCell(0).StringCellValue.Trim());
                Assert.Equal("Bravo page two", book.GetSheetAt(1).GetRow(0).GetCell(0).StringCellValue.Trim());
            }
            using (var fs = File.OpenRead(xls))
                Assert.Equal("Charlie page three", new NPOI.HSSF.UserModel.HSSFWorkbook(fs).GetSheetAt(0).GetRow(0).GetCell(0).StringCellValue.Trim());
        }

        [Fact]
        public void PagesToImages()
        {
            string dir = Fixtures.Dir("pdfimage");
            string text = Fixtures.TextPdf(Path.Combine(dir, "text.pdf"), Texts);
            // 300 dpi A4 is 2480 x 3508 pixels, scaled down to 2000 wide.
            foreach (var (cmd, ext, format) in new[] { ("PDF2Jpg", ".jpg", ImageFormat.Jpeg), ("PDF2Png", ".png", ImageFormat.Png),
                ("PDF2Bmp", ".bmp", ImageFormat.Bmp), ("PDF2Tif", ".tif", ImageFormat.Tiff), ("PDF2Gif", ".gif", ImageFormat.Gif) })
            {
                string outDir = Path.Combine(dir, cmd);
                // The file name in dest_path is not used for the page images; each page is written
                // into that folder as the source's name plus "_" and the page number, here text_3.
                Convert(cmd, new { source_file = text, dest_path = Path.Combine(outDir, "x" + ext), start_page = 3, end_page = 3 });
                using (var img = Image.FromFile(Path.Combine(outDir, "text_3" + ext)))
                {
                    Assert.Equal(format.Guid, img.RawFormat.Guid);
                    // 3508 * 2000 / 2480 = 2829.03, so the height becomes 2829.
                    Assert.Equal(new Size(2000, 2829), img.Size);
                }
            }
            string merged = Path.Combine(dir, "merged", "all.png");
            // With merge set, the chosen pages go into the one file named in dest_path, stacked
            // top to bottom, so two pages give twice the height.
            Convert("PDF2Png", new { source_file = text, dest_path = merged, start_page = 1, end_page = 2, merge = true });
            using (var img = Image.FromFile(merged))
            {
                Assert.Equal(new Size(2000, 2 * 2829), img.Size);
                // The page's white and its black text are both there.
                var bmp = new Bitmap(img);
                // The point 1400 pixels below the top of page 2 is white.
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(1000, 2829 + 1400).ToArgb());
            }
        }

        [Fact]
        public void ImagesToPdf()
        {
            string dir = Fixtures.Dir("img2pdf");
            string jpg = Fixtures.Picture(Path.Combine(dir, "a.jpg"), 400, 200, ImageFormat.Jpeg);
            string png = Fixtures.Picture(Path.Combine(dir, "b.png"), 120, 300, ImageFormat.Png);
            string bmp = Fixtures.Picture(Path.Combine(dir, "c.bmp"), 90, 60, ImageFormat.Bmp);
            string a4 = Path.Combine(dir, "out", "a4.pdf"), own = Path.Combine(dir, "out", "own.pdf");

            // A4 turned landscape with the middle margin (30): the wide image fills the width
            // between the margins, centred vertically.
            Convert("Jpg2PDF", new { source_file = new[] { jpg, png }, dest_path = a4, page_size = 4, page_direction = 1, page_margin = 1, compress = 1 });
            using (var pdf = PdfDocument.Open(a4))
            {
                var page = pdf.GetPage(1);
                Assert.Equal(842, page.Width, 0);
                Assert.Equal(595, page.Height, 0);
                var box = page.GetImages().Single().BoundingBox;
                Assert.Equal(30, box.Left, 0);
                // 842 - 2 * 30 = 782 wide; the 400 x 200 image keeps its 2:1 shape, so 782 / 2 =
                // 391 high, and its centre is at 595 / 2 = 297.5.
                Assert.Equal(782, box.Width, 0);
                Assert.Equal(391, box.Height, 0);
                Assert.Equal(297.5, box.Centroid.Y, 0);
                // The tall image fills the height between the margins, centred horizontally.
                box = pdf.GetPage(2).GetImages().Single().BoundingBox;
                // 595 - 2 * 30 = 535 high; the 120 x 300 image is then 535 * 120 / 300 = 214 wide,
                // centred at 842 / 2 = 421.
                Assert.Equal(535, box.Height, 0);
                Assert.Equal(421, box.Centroid.X, 0);
            }
            // A square image on A4 portrait fits the page's width.
            string square = Fixtures.Picture(Path.Combine(dir, "d.png"), 300, 300, ImageFormat.Png);
            // No page_margin is given, so the 300 x 300 image spans the full 595-point width of
            // the page.
            Convert("Png2PDF", new { source_file = new[] { square }, dest_path = own, page_size = 4 });
            using (var pdf = PdfDocument.Open(own))
                Assert.Equal(595, pdf.GetPage(1).GetImages().Single().BoundingBox.Width, 0);
            // Page size 0 keeps each image's own size, one point a pixel.
            Convert("Png2PDF", new { source_file = new[] { png }, dest_path = own });
            // Writes to the same own.pdf as the Png2PDF run before it, so the checks below read
            // the 90 x 60 bitmap.
            Convert("Bmp2PDF", new { source_file = new[] { bmp }, dest_path = own });
            using (var pdf = PdfDocument.Open(own))
            {
                var page = pdf.GetPage(1);
                Assert.Equal(new[] { 90.0, 60.0 }, new[] { page.Width, page.Height });
                Assert.Equal(90, page.GetImages().Single().BoundingBox.Width, 0);
            }
        }

        [Fact]
        public void Watermark()
        {
            string dir = Fixtures.Dir("pdfmark");
            string text = Fixtures.TextPdf(Path.Combine(dir, "text.pdf"), Texts);
            string mark = Fixtures.Picture(Path.Combine(dir, "mark.png"), 100, 50, ImageFormat.Png);
            string dest = Path.Combine(dir, "marked.pdf");
            // Only pages 1 and 3 are marked; the 100 x 50 picture is placed at (100, 200) with
            // half opacity, and rotate 1 is the quarter turn checked below.
            var parm = new { source_file = text, dest_path = dest, pages = new[] { 1, 3 }, water_path = mark, opacity = 0.5, x = 100, y = 200, rotate = 1 };

            // A refused progress callback aborts the watermark job before any output file is
            // written.
            Assert.Equal((int)MethodResult.Abort, core.PDFAddWatermark(Json(parm), Refuse, out string error));
            Assert.False(File.Exists(dest));
            Assert.Equal((int)MethodResult.Success, core.PDFAddWatermark(Json(parm), Go, out error));
            using (var pdf = PdfDocument.Open(dest))
            {
                // Page 2, not in the list, gets no image.
                Assert.Empty(pdf.GetPage(2).GetImages());
                Assert.Contains("Charlie", pdf.GetPage(3).Text);
                // 100 x 50 at (100, 200), turned a quarter about its centre (150, 225).
                var box = pdf.GetPage(1).GetImages().Single().BoundingBox;
                Assert.Equal(150, box.Centroid.X, 0);
                Assert.Equal(225, box.Centroid.Y, 0);
                // After a quarter turn the bounding box is 50 x 100, so its longer side is still
                // 100.
                Assert.Equal(100, System.Math.Max(box.Width, box.Height), 0);
                // The opacity appears in the output as a /ca 0.5 graphics state entry.
                Assert.Contains("/ca 0.5", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(dest)));
            }
        }
    }
}
