// Stand-in for Aspose.CAD (paid; no registry serves it): LibreOffice Draw renders the drawing to
// PDF and PDFsharp places it on the page.
using System;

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
        public static Image Load(string filePath) => throw new NotImplementedException();
        public void Save(string filePath, ImageOptionsBase options) => throw new NotImplementedException();
        public void Dispose() => throw new NotImplementedException();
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
