/*
 * Runs PDFCore's Cad2PDF command on a DXF drawing written on the spot and reads the result back
 * with PdfPig. A good drawing should give a one-page PDF of the requested width and height. A
 * missing one should give code 1, an error naming the file, and no output.
 */
using System.IO;
using Newtonsoft.Json;
using UglyToad.PdfPig;
using Xunit;

namespace PDFCore.Tests
{
    public class CadTests
    {
        static int Convert(string source, string dest, out string error)
        {
            // The JSON job carries bgcolor, width and height along with the source and
            // destination, and the progress callback always returns 1, so the job is never
            // stopped.
            string parm = JsonConvert.SerializeObject(new { source_file = source, dest_path = dest, bgcolor = "#FFFFE0", width = 800, height = 500 });
            return new PDFCore().Convert("Cad2PDF", parm, (page, ptr) => 1, out error);
        }

        [Fact]
        public void DrawingBecomesOnePageOfTheGivenSize()
        {
            string dir = Fixtures.Dir("cad");
            // The PDF goes into an out folder that Dir did not create, so the conversion has to
            // succeed with that folder not yet there.
            string dxf = Path.Combine(dir, "lines.dxf"), pdf = Path.Combine(dir, "out", "lines.pdf");
            // Two crossing LINEs: code 8 layer, 10/20 start, 11/21 end.
            File.WriteAllText(dxf, "0\nSECTION\n2\nENTITIES\n0\nLINE\n8\n0\n10\n0\n20\n0\n11\n100\n21\n50\n"
                + "0\nLINE\n8\n0\n10\n0\n20\n50\n11\n100\n21\n0\n0\nENDSEC\n0\nEOF\n");

            Assert.Equal(0, Convert(dxf, pdf, out string error));
            using (var doc = PdfDocument.Open(pdf))
            {
                Assert.Equal(1, doc.NumberOfPages);
                var page = doc.GetPage(1);
                Assert.Equal(800, page.Width, 1);
                Assert.Equal(500, page.Height, 1);
            }
        }

        [Fact]
        public void MissingDrawingFails()
        {
            string dir = Fixtures.Dir("cad");
            Assert.Equal(1, Convert(Path.Combine(dir, "none.dxf"), Path.Combine(dir, "none.pdf"), out string error));
            Assert.Contains("none.dxf", error);
            Assert.False(File.Exists(Path.Combine(dir, "none.pdf")));
        }
    }
}
