/*
 * Runs PDFCore's Word, Excel and PowerPoint commands on the committed inputs and on files the
 * tests write. Results are checked by reading PDFs back with PdfPig or workbooks with NPOI.
 * Conversions go through ToPdf, which resolves the source, converts it and asserts one expected
 * word per page. Merge and extract jobs go through Operate, which picks Merge or Extract by the
 * command name; their outputs are then converted with ToPdf to read their pages.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NPOI.SS.UserModel;
using PDFCore.Entity;
using UglyToad.PdfPig;
using Xunit;

namespace PDFCore.Tests
{
    /// <summary>
    /// The Word, Excel and PowerPoint jobs through PDFCore, on the inputs in data/: two.doc(x) with
    /// pages WordOne and WordTwo, two.xls(x) with sheets First and Second holding SheetOne and
    /// SheetTwo, three.ppt(x) with slides SlideOne to SlideThree; enc.* are the same encrypted by
    /// LibreOffice with the password "secret" (NPOI 2.7.2's Encryptor cannot write).
    /// </summary>
    public class OfficeJobsTests
    {
        readonly PDFCore core = new PDFCore();
        /// <summary>
        /// Returning 1 from a progress callback lets a job go on; returning 0 makes it end as
        /// Abort, as PptExtractPages checks.
        /// </summary>
        static int Go(int page, int ptr) => 1;
        static int Refuse(int page, int ptr) => 0;

        static string Json(object o) => JsonConvert.SerializeObject(o);

        /// <summary>Asserts the PDF has one page per word, each holding its word.</summary>
        static void AssertPages(string pdf, params string[] words)
        {
            using (var doc = PdfDocument.Open(pdf))
            {
                // Each page's text comes from PdfPig; a word only has to occur somewhere in its
                // page's text.
                var texts = doc.GetPages().Select(p => p.Text).ToArray();
                Assert.Equal(words.Length, texts.Length);
                for (int i = 0; i < words.Length; i++)
                    Assert.Contains(words[i], texts[i]);
            }
        }

        /// <summary>Converts source (from data/ or a path) to a PDF and asserts its pages.</summary>
        void ToPdf(string cmd, string source, string pwd, int start, int end, params string[] words)
        {
            string dest = Path.Combine(Fixtures.Dir("office"), "out", "out.pdf");
            // A source that exists as a path, such as a merge output, is used as given, and any
            // other name is looked up in data/; pwd is sent as null for plain files.
            var parm = new { source_file = File.Exists(source) ? source : Fixtures.Data(source), pwd, dest_path = dest, start_page = start, end_page = end };
            int result = core.Convert(cmd, Json(parm), Go, out string error);
            // error is passed as the assertion's message, so a failed conversion shows its reason.
            Assert.True(result == (int)MethodResult.Success, error);
            AssertPages(dest, words);
        }

        int Operate(string cmd, object parm, out string error, ConvertProgress progress = null)
        {
            // Only commands ending in Merge, such as WordMerge and PPTMerge, go to core.Merge;
            // progress falls back to Go.
            return cmd.EndsWith("Merge") ? core.Merge(cmd, Json(parm), progress ?? Go, out error) : core.Extract(cmd, Json(parm), progress ?? Go, out error);
        }

        // Start 0 and end 99 are capped to the pages, slides or sheets; encrypted OOXML converts
        // with its password.
        [Fact]
        public void WordToPdf()
        {
            ToPdf("Doc2PDF", "two.doc", null, 0, 99, "WordOne", "WordTwo");
            // Start and end are 1-based and inclusive, so 2 to 2 gives only the second page of the
            // encrypted copy opened with its password.
            ToPdf("Docx2PDF", "enc.docx", "secret", 2, 2, "WordTwo");
        }

        [Fact]
        public void ExcelToPdf()
        {
            ToPdf("Xls2PDF", "two.xls", null, 0, 99, "SheetOne", "SheetTwo");
            ToPdf("Xlsx2PDF", "enc.xlsx", "secret", 2, 2, "SheetTwo");
            // A sheet too wide for one page gives several, all kept.
            string wide = Path.Combine(Fixtures.Dir("wide"), "wide.xlsx");
            // Forty cells of text in one row overflow a page's width, and the test needs the last
            // column on the last page of the output.
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var row = book.CreateSheet("Wide").CreateRow(0);
            for (int i = 0; i < 40; i++)
                row.CreateCell(i).SetCellValue("Column" + i + "Text");
            using (var stream = File.Create(wide))
                book.Write(stream);
            string dest = Path.ChangeExtension(wide, ".pdf");
            Assert.Equal((int)MethodResult.Success, core.Convert("Xlsx2PDF", Json(new { source_file = wide, dest_path = dest, start_page = 1, end_page = 99 }), Go, out string error));
            using (var doc = PdfDocument.Open(dest))
                Assert.Contains("Column39Text", doc.GetPages().Last().Text);
        }

        [Fact]
        public void PptToPdf()
        {
            // Start 2 drops the first slide, leaving slides two and three.
            ToPdf("Ppt2PDF", "three.ppt", null, 2, 99, "SlideTwo", "SlideThree");
            ToPdf("Pptx2PDF", "enc.pptx", "secret", 0, 99, "SlideOne", "SlideTwo", "SlideThree");
        }

        [Fact]
        public void PageCountEncryptionAndPasswordQueries()
        {
            string error;
            // Every plain input reports its page, sheet or slide count, is not encrypted, and
            // passes IsPwdCorrect whatever password is given.
            foreach (var (name, count) in new[] { ("two.doc", 2), ("two.docx", 2), ("two.xls", 2), ("two.xlsx", 2), ("three.ppt", 3), ("three.pptx", 3) })
            {
                string file = Fixtures.Data(name);
                Assert.Equal(count, core.GetPageCount(file, null, out error));
                Assert.Equal((int)MethodResult.False, core.IsEncrypted(file, out error));
                Assert.Equal((int)MethodResult.Success, core.IsPwdCorrect(file, "any", out error));
            }
            // The legacy formats' flags: the .doc FIB's fEncrypted, the .xls FILEPASS record.
            foreach (var name in new[] { "enc.doc", "enc.xls", "enc.docx", "enc.xlsx", "enc.pptx" })
                Assert.Equal((int)MethodResult.True, core.IsEncrypted(Fixtures.Data(name), out error));
            // For encrypted OOXML only the right password passes; a wrong or null one fails, and
            // GetPageCount returns -1 with an error.
            foreach (var name in new[] { "enc.docx", "enc.xlsx", "enc.pptx" })
            {
                string file = Fixtures.Data(name);
                Assert.Equal((int)MethodResult.Success, core.IsPwdCorrect(file, "secret", out error));
                Assert.Equal((int)MethodResult.Fail, core.IsPwdCorrect(file, "wrong", out error));
                Assert.Equal((int)MethodResult.Fail, core.IsPwdCorrect(file, null, out error));
                Assert.Equal(-1, core.GetPageCount(file, "wrong", out error));
                Assert.NotEmpty(error);
            }
            // With the right password, the encrypted workbook reports its two sheets.
            Assert.Equal(2, core.GetPageCount(Fixtures.Data("enc.xlsx"), "secret", out error));
        }

        // A missing source is left as an empty file (PDFUtil.IsFileWritable); it is no document.
        [Fact]
        public void MissingWordOrPptSourceFails()
        {
            string dir = Fixtures.Dir("missing");
            // The source does not exist; the conversion must fail and name the file in error.
            var parm = new { source_file = Path.Combine(dir, "none.docx"), dest_path = Path.Combine(dir, "out.pdf"), start_page = 1, end_page = 1 };
            Assert.Equal((int)MethodResult.Fail, core.Convert("Docx2PDF", Json(parm), Go, out string error));
            Assert.Contains("none.docx", error);
            // The same for a PowerPoint extraction, which takes a pages list instead of start and
            // end.
            var pick = new { source_file = Path.Combine(dir, "none.pptx"), dest_path = Path.Combine(dir, "out.pptx"), pages = new[] { 1 } };
            Assert.Equal((int)MethodResult.Fail, Operate("PptExtractPages", pick, out error));
            Assert.Contains("none.pptx", error);
        }

        // The listed 0-based sheets, in that order, into a workbook of the destination's format.
        [Fact]
        public void ExcelExtractPages()
        {
            // The destination is .xls for an .xlsx source, so the copy is written in the older
            // format; WorkbookFactory reads either one.
            string dest = Path.Combine(Fixtures.Dir("excel"), "picked.xls");
            var parm = new { source_file = Fixtures.Data("two.xlsx"), dest_path = dest, pages = new[] { 1, 0 } };
            Assert.Equal((int)MethodResult.Success, Operate("ExcelExtractPages", parm, out string error));
            using (var stream = File.OpenRead(dest))
            {
                var book = WorkbookFactory.Create(stream);
                // Sheets come out in the listed order, 1 then 0, with names and values kept: row 0
                // holds SheetTwo and the number 22.
                Assert.Equal(new[] { "Second", "First" }, Enumerable.Range(0, book.NumberOfSheets).Select(book.GetSheetName));
                Assert.Equal("SheetTwo", book.GetSheetAt(0).GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal(22, book.GetSheetAt(0).GetRow(0).GetCell(1).NumericCellValue);
            }
        }

        // A file without a page list gives all its pages; a wrong password fails the merge.
        [Fact]
        public void WordMerge()
        {
            string dir = Fixtures.Dir("wordmerge"), dest = Path.Combine(dir, "merged.docx");
            // The first file's empty pages list takes all its pages, and the second gives only
            // page 2 (1-based) of the encrypted copy, so three pages result.
            var files = new[] { new { path = Fixtures.Data("two.docx"), pwd = "", pages = new int[0] }, new { path = Fixtures.Data("enc.docx"), pwd = "secret", pages = new[] { 2 } } };
            Assert.Equal((int)MethodResult.Success, Operate("WordMerge", new { source_file_list = files, dest_path = dest }, out string error));
            // The merged .docx is turned into a PDF to read its pages: both of two.docx, then
            // WordTwo again.
            ToPdf("Docx2PDF", dest, null, 1, 99, "WordOne", "WordTwo", "WordTwo");

            // An element can be replaced by a new anonymous object because one with the same
            // property names, types and order is of the same type.
            files[1] = new { path = Fixtures.Data("enc.docx"), pwd = "wrong", pages = new[] { 2 } };
            Assert.Equal((int)MethodResult.Fail, Operate("WordMerge", new { source_file_list = files, dest_path = Path.Combine(dir, "bad.docx") }, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void WordExtractPages()
        {
            string dest = Path.Combine(Fixtures.Dir("wordextract"), "picked.doc");
            // Pages 2 then 1, written to a .doc, come out in that order.
            var parm = new { source_file = Fixtures.Data("two.docx"), dest_path = dest, pages = new[] { 2, 1 } };
            Assert.Equal((int)MethodResult.Success, Operate("WordExtractPages", parm, out string error));
            ToPdf("Doc2PDF", dest, null, 1, 99, "WordTwo", "WordOne");
        }

        [Fact]
        public void PptMerge()
        {
            string dest = Path.Combine(Fixtures.Dir("pptmerge"), "merged.pptx");
            // A null pages list, like an empty one, takes all slides, and a .ppt merges with a
            // .pptx into a .pptx.
            var files = new[] { new { path = Fixtures.Data("three.pptx"), pwd = "", pages = new[] { 3, 1 } }, new { path = Fixtures.Data("three.ppt"), pwd = "", pages = (int[])null } };
            Assert.Equal((int)MethodResult.Success, Operate("PPTMerge", new { source_file_list = files, dest_path = dest }, out string error));
            // Slides 3 and 1 of three.pptx, then all three of three.ppt, make five slides.
            ToPdf("Pptx2PDF", dest, null, 1, 99, "SlideThree", "SlideOne", "SlideOne", "SlideTwo", "SlideThree");
        }

        // A refused progress aborts before anything is saved.
        [Fact]
        public void PptExtractPages()
        {
            string dir = Fixtures.Dir("pptextract"), dest = Path.Combine(dir, "picked.ppt");
            var parm = new { source_file = Fixtures.Data("three.pptx"), dest_path = dest, pages = new[] { 2 } };
            Assert.Equal((int)MethodResult.Success, Operate("PptExtractPages", parm, out string error));
            ToPdf("Ppt2PDF", dest, null, 1, 99, "SlideTwo");

            var refused = new { source_file = Fixtures.Data("three.pptx"), dest_path = Path.Combine(dir, "refused.pptx"), pages = new[] { 1 } };
            // Refuse answers 0 to progress, so the job ends as Abort and no destination file is
            // made.
            Assert.Equal((int)MethodResult.Abort, Operate("PptExtractPages", refused, out error, Refuse));
            Assert.False(File.Exists(refused.dest_path));
        }
    }
}
