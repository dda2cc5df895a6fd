// Stand-in for Aspose.CAD (paid; no registry serves it): LibreOffice Draw renders the drawing to
// PDF and PDFsharp places it on the page.
using System;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;

namespace Aspose.CAD
{
    public struct Color
    {
        public int Argb { get; private set; }
        public static Color FromArgb(int argb) => new Color { Argb = argb };
        public static Color White => FromArgb(unchecked((int)0xFFFFFFFF));
    }

    public class Image : IDisposable
    {
        string _file;

        public static Image Load(string filePath)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException("Could not find file '" + filePath + "'.", filePath);
            return new Image { _file = filePath };
        }

        /// <summary>
        /// One page of PageWidth x PageHeight points filled with BackgroundColor, the drawing
        /// scaled to fit it, keeping its aspect, and centred.
        /// </summary>
        public void Save(string filePath, ImageOptionsBase options)
        {
            var raster = options.VectorRasterizationOptions;
            string dir = Tools.WorkDir(), rendered = Tools.Soffice(_file, "pdf", dir);
            // LibreOffice draws it at its own size on a white A4 page: that white fill (the first
            // f*) becomes a no-op, and the drawing's clip rectangle (the next re) is what is placed.
            double[] r;
            using (var lo = PdfReader.Open(rendered, PdfDocumentOpenMode.Modify))
            {
                var seq = ContentReader.ReadContent(lo.Pages[0]);
                Func<string, int, int> find = (name, from) =>
                    Enumerable.Range(from, seq.Count - from).First(i => (seq[i] as COperator)?.Name == name);
                int fill = find("f*", 0);
                seq[fill] = OpCodes.OperatorFromName("n");
                r = ((COperator)seq[find("re", fill)]).Operands
                    .Select(o => o is CReal d ? d.Value : ((CInteger)o).Value).ToArray();
                lo.Pages[0].Contents.ReplaceContent(seq);
                lo.Save(rendered);
            }
            using (var form = XPdfForm.FromFile(rendered))
            using (var doc = new PdfDocument())
            {
                var page = doc.AddPage();
                page.Width = XUnit.FromPoint(raster.PageWidth);
                page.Height = XUnit.FromPoint(raster.PageHeight);
                using (var gfx = XGraphics.FromPdfPage(page))
                {
                    gfx.DrawRectangle(new XSolidBrush(XColor.FromArgb(raster.BackgroundColor.Argb)), 0, 0, raster.PageWidth, raster.PageHeight);
                    // The clip (x, y up from the bottom, w, h) is scaled to fit and centred; the
                    // whole A4 form is drawn so that the clip lands there.
                    double s = Math.Min(raster.PageWidth / r[2], raster.PageHeight / r[3]);
                    double left = (raster.PageWidth - r[2] * s) / 2 - r[0] * s;
                    double top = (raster.PageHeight - r[3] * s) / 2 - (form.PointHeight - r[1] - r[3]) * s;
                    gfx.DrawImage(form, left, top, form.PointWidth * s, form.PointHeight * s);
                }
                doc.Save(filePath);
            }
            Directory.Delete(dir, true);
        }

        public void Dispose()
        {
        }
    }

    public abstract class ImageOptionsBase
    {
        public ImageOptions.CadRasterizationOptions VectorRasterizationOptions { get; set; }
    }
}

namespace Aspose.CAD.ImageOptions
{
    public class PdfOptions : ImageOptionsBase { }

    public class CadRasterizationOptions
    {
        public float PageWidth { get; set; }
        public float PageHeight { get; set; }
        public Color BackgroundColor { get; set; } = Color.White;
    }
}
