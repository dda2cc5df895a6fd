/*
 * Checks PDFCore's PDF commands (merge, page extraction, image extraction, page deletion and
 * compression) on PDFs made by Fixtures, reading the results back with PdfPig. Each page carries a
 * distinct word, so the order of the result's page texts shows which pages it holds. The tests
 * expect the raw codes 0 for success, 1 for failure and 2 for a refused progress report.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PDFCore.Entity;
using UglyToad.PdfPig;
using Xunit;

namespace PDFCore.Tests
{
    public class OperateTests
    {
        /// <summary>
        /// Always answers 1, so no job is stopped by progress.
        /// </summary>
        static readonly ConvertProgress Go = (page, ptr) => 1;
        static string Json(object parm) => JsonConvert.SerializeObject(parm);

        static string[] Texts(string pdf)
        {
            // One string per page, in page order, so it can be compared directly with the expected
            // words.
            using (var doc = PdfDocument.Open(pdf))
                return doc.GetPages().Select(p => p.Text).ToArray();
        }

        [Fact]
        public void MergeJoinsFilesInOrderWithTheirPageLists()
        {
            string dir = Fixtures.Dir("merge");
            string a = Fixtures.TextPdf(Path.Combine(dir, "a.pdf"), "A1", "A2", "A3");
            string b = Fixtures.TextPdf(Path.Combine(dir, "b.pdf"), "B1", "B2");
            string all = Path.Combine(dir, "all.pdf"), picked = Path.Combine(dir, "picked.pdf");
            var core = new PDFCore();

            // Files are joined in list order, b before a, and a file given without pages
            // contributes all of them.
            Assert.Equal(0, core.Merge("PDFMerge", Json(new { source_file_list = new[] { new { path = b }, new { path = a } }, dest_path = all }), Go, out string error));
            Assert.Equal(new[] { "B1", "B2", "A1", "A2", "A3" }, Texts(all));

            // Pages pick and order a file's pages; an empty list takes them all.
            var files = new object[] { new { path = a, pages = new[] { 3, 1 } }, new { path = b, pages = new int[0] } };
            Assert.Equal(0, core.Merge("PDFMerge", Json(new { source_file_list = files, dest_path = picked }), Go, out error));
            Assert.Equal(new[] { "A3", "A1", "B1", "B2" }, Texts(picked));
        }

        [Fact]
        public void ExtractPagesKeepsTheOrderGiven()
        {
            string dir = Fixtures.Dir("extract");
            string source = Fixtures.TextPdf(Path.Combine(dir, "s.pdf"), "P1", "P2", "P3"), dest = Path.Combine(dir, "d.pdf");

            // Pages are 1-based and taken in the order listed: 3 then 1.
            Assert.Equal(0, new PDFCore().Extract("PDFExtractPages", Json(new { source_file = source, dest_path = dest, pages = new[] { 3, 1 } }), Go, out string error));
            Assert.Equal(new[] { "P3", "P1" }, Texts(dest));
        }

        [Fact]
        public void ExtractImagesSavesEachImageOfTheListedPagesAsPng()
        {
            string dir = Fixtures.Dir("images");
            // Page two has text but no photo, so only pages one and three should give an image.
            string source = Fixtures.Pdf(Path.Combine(dir, "photos.pdf"), new[] { ("one", Fixtures.Photo(40, 30)), ("two", null), ("three", Fixtures.Photo(20, 50)) });
            string dest = Path.Combine(dir, "out");

            Assert.Equal(0, new PDFCore().Extract("PDFExtractImages", Json(new { source_file = source, dest_path = dest, pages = new[] { 1, 2, 3 } }), Go, out string error));
            // Each PNG is named from the source file's name and the page, with 1 for that page's
            // only image.
            Assert.Equal(new[] { "photos_1_1.png", "photos_3_1.png" }, Directory.GetFiles(dest).Select(Path.GetFileName).OrderBy(f => f));
            using (var png = Image.FromFile(Path.Combine(dest, "photos_3_1.png")))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, png.RawFormat);
                // The image keeps its 20 by 50 pixel size while going from JPEG to PNG.
                Assert.Equal(new Size(20, 50), png.Size);
            }
        }

        [Fact]
        public void DeletePagesRemovesTheListedPages()
        {
            string dir = Fixtures.Dir("delete");
            string source = Fixtures.TextPdf(Path.Combine(dir, "s.pdf"), "P1", "P2", "P3", "P4"), dest = Path.Combine(dir, "d.pdf");

            // The listed pages are removed whatever their order, leaving pages 2 and 4.
            Assert.Equal(0, new PDFCore().PDFDeletePages(Json(new { source_file = source, dest_path = dest, pages = new[] { 3, 1 } }), Go, out string error));
            Assert.Equal(new[] { "P2", "P4" }, Texts(dest));
        }

        [Fact]
        public void CompressShrinksThePhotos()
        {
            string dir = Fixtures.Dir("compress");
            // Two noisy quality-100 JPEGs make a large source for compression to shrink.
            string source = Fixtures.ImagePdf(Path.Combine(dir, "s.pdf"), Fixtures.Photo(400, 300, 100), Fixtures.Photo(300, 400, 100));
            string dest = Path.Combine(dir, "d.pdf");

            Assert.Equal(0, new PDFCore().PDFCompress(Json(new { source_file = source, dest_path = dest, level = 2 }), Go, out string error));
            // Level 2 must cut the file to under 80 percent of its size and keep both pages; these
            // pages have no text, so Texts serves only as a page count.
            Assert.True(new FileInfo(dest).Length < new FileInfo(source).Length * 0.8);
            Assert.Equal(2, Texts(dest).Length);
        }

        [Fact]
        public void OtherCommandsFileErrorsAndCancellingFail()
        {
            string dir = Fixtures.Dir("errors");
            string source = Fixtures.TextPdf(Path.Combine(dir, "s.pdf"), "P1", "P2"), dest = Path.Combine(dir, "d.pdf");
            string extract = Json(new { source_file = source, dest_path = dest, pages = new[] { 1, 2 } });
            var core = new PDFCore();

            // Merge rejects a command that is not a merge, and Extract one that is not an
            // extraction, each with code 1 and its own message.
            Assert.Equal(1, core.Merge("PDFDeletePages", Json(new { source_file_list = new object[0], dest_path = dest }), Go, out string error));
            Assert.Equal("unknown cmd", error);
            Assert.Equal(1, core.Extract("PDFMerge", extract, Go, out error));
            Assert.Equal("unkown command", error);

            // A page that is not there: the exception's message comes back.
            Assert.Equal(1, core.Extract("PDFExtractPages", Json(new { source_file = source, dest_path = dest, pages = new[] { 5 } }), Go, out error));
            Assert.NotEmpty(error);

            // A refused progress report aborts before anything is saved.
            Assert.Equal(2, core.Extract("PDFExtractPages", extract, (page, ptr) => 0, out error));
            Assert.False(File.Exists(dest));
        }
    }
}
