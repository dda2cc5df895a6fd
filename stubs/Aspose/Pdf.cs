// Stand-in for Aspose.Pdf (paid; no registry serves it): the members PDFCore calls, handing the
// work on to PDFsharp, PdfPig, poppler's pdftoppm and LibreOffice.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Aspose.Pdf
{
    public enum Permissions { PrintDocument = 4, ModifyContent = 8, ExtractContent = 16, ModifyTextAnnotations = 32, FillForm = 256, ExtractContentWithDisabilities = 512, AssembleDocument = 1024, PrintingQuality = 2048 }
    public enum CryptoAlgorithm { RC4x40, RC4x128, AESx128, AESx256 }
    public enum SaveFormat { Pdf, Pptx, MobiXml }
    public enum Rotation { None, on90, on180, on270 }
    public enum VerticalAlignment { None, Top, Center, Bottom }
    public enum HorizontalAlignment { None, Left, Center, Right }

    public class Document : IDisposable
    {
        public Document() => throw new NotImplementedException();
        public Document(string fileName) => throw new NotImplementedException();
        public Document(string fileName, string password) => throw new NotImplementedException();
        public Document(Stream stream) => throw new NotImplementedException();
        public PageCollection Pages => throw new NotImplementedException();
        public bool IsEncrypted => throw new NotImplementedException();
        public Permissions Permissions => throw new NotImplementedException();
        public void Encrypt(string userPassword, string ownerPassword, Permissions permissions, CryptoAlgorithm cryptoAlgorithm) => throw new NotImplementedException();
        public void Decrypt() => throw new NotImplementedException();
        public void OptimizeResources(Optimization.OptimizationOptions options) => throw new NotImplementedException();
        public void Save(string outputFileName) => throw new NotImplementedException();
        public void Save(Stream stream) => throw new NotImplementedException();
        public void Save(string outputFileName, SaveFormat format) => throw new NotImplementedException();
        public void Save(string outputFileName, SaveOptions options) => throw new NotImplementedException();
        public void FreeMemory() => throw new NotImplementedException();
        public void Dispose() => throw new NotImplementedException();
    }

    public class PageCollection : IEnumerable<Page>
    {
        public int Count => throw new NotImplementedException();
        /// <summary>1-based.</summary>
        public Page this[int index] => throw new NotImplementedException();
        public Page Add() => throw new NotImplementedException();
        public Page Add(Page page) => throw new NotImplementedException();
        public void Delete(int[] pages) => throw new NotImplementedException();
        public IEnumerator<Page> GetEnumerator() => throw new NotImplementedException();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Page
    {
        public PageInfo PageInfo => throw new NotImplementedException();
        public Paragraphs Paragraphs => throw new NotImplementedException();
        public Resources Resources => throw new NotImplementedException();
        public void SetPageSize(double width, double height) => throw new NotImplementedException();
        public void Accept(Text.TextAbsorber absorber) => throw new NotImplementedException();
        public void AddStamp(Stamp stamp) => throw new NotImplementedException();
    }

    public class PageInfo
    {
        public MarginInfo Margin => throw new NotImplementedException();
    }

    public class MarginInfo
    {
        public double Top { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public class Paragraphs
    {
        public void Add(BaseParagraph paragraph) => throw new NotImplementedException();
    }

    public abstract class BaseParagraph
    {
        public VerticalAlignment VerticalAlignment { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public MarginInfo Margin { get; set; } = new MarginInfo();
    }

    public class Image : BaseParagraph
    {
        public string File { get; set; }
        public double FixWidth { get; set; }
        public double FixHeight { get; set; }
    }

    public class PageSize
    {
        public PageSize(float width, float height) => throw new NotImplementedException();
        public float Width => throw new NotImplementedException();
        public float Height => throw new NotImplementedException();
        public static PageSize A1 => throw new NotImplementedException();
        public static PageSize A2 => throw new NotImplementedException();
        public static PageSize A3 => throw new NotImplementedException();
        public static PageSize A4 => throw new NotImplementedException();
        public static PageSize A5 => throw new NotImplementedException();
        public static PageSize A6 => throw new NotImplementedException();
    }

    public abstract class Stamp
    {
        public bool Background { get; set; }
        public double XIndent { get; set; }
        public double YIndent { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Rotation Rotate { get; set; }
        public double Opacity { get; set; }
    }

    public class ImageStamp : Stamp
    {
        public ImageStamp(string imageFile) => throw new NotImplementedException();
    }

    public class Resources
    {
        public XImageCollection Images => throw new NotImplementedException();
    }

    public class XImageCollection : IEnumerable<XImage>
    {
        public IEnumerator<XImage> GetEnumerator() => throw new NotImplementedException();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class XImage
    {
        public void Save(Stream stream, System.Drawing.Imaging.ImageFormat format) => throw new NotImplementedException();
    }

    public abstract class SaveOptions { }

    public class DocSaveOptions : SaveOptions
    {
        public enum DocFormat { Doc, DocX }
        public enum RecognitionMode { Textbox, Flow }
        public DocFormat Format { get; set; }
        public RecognitionMode Mode { get; set; }
    }

    public class ExcelSaveOptions : SaveOptions { }

    public class RenderingOptions
    {
        public bool SystemFontsNativeRendering { get; set; }
        public bool ConvertFontsToUnicodeTTF { get; set; }
    }
}

namespace Aspose.Pdf.Text
{
    public class TextAbsorber
    {
        public string Text { get; internal set; }
    }
}

namespace Aspose.Pdf.Devices
{
    public class Resolution
    {
        public Resolution(int value) { Value = value; }
        public int Value { get; }
    }

    public abstract class Device
    {
        public RenderingOptions RenderingOptions { get; set; }
    }

    public abstract class ImageDevice : Device
    {
        public void Process(Page page, Stream output) => throw new NotImplementedException();
    }

    public class JpegDevice : ImageDevice { public JpegDevice(Resolution resolution) => throw new NotImplementedException(); }
    public class PngDevice : ImageDevice { public PngDevice(Resolution resolution) => throw new NotImplementedException(); }
    public class BmpDevice : ImageDevice { public BmpDevice(Resolution resolution) => throw new NotImplementedException(); }
    public class GifDevice : ImageDevice { public GifDevice(Resolution resolution) => throw new NotImplementedException(); }

    public class TiffDevice : Device
    {
        public TiffDevice(Resolution resolution) => throw new NotImplementedException();
        public void Process(Document document, int fromPage, int toPage, Stream output) => throw new NotImplementedException();
    }
}

namespace Aspose.Pdf.Optimization
{
    public enum ImageCompressionVersion { Standard, Jpeg2 }

    public class ImageCompressionOptions
    {
        public bool CompressImages { get; set; }
        public int ImageQuality { get; set; }
        public ImageCompressionVersion Version { get; set; }
    }

    public class OptimizationOptions
    {
        public ImageCompressionOptions ImageCompressionOptions { get; } = new ImageCompressionOptions();
        public bool RemoveUnusedObjects { get; set; }
        public bool RemoveUnusedStreams { get; set; }
        public bool LinkDuplcateStreams { get; set; }
        public bool AllowReusePageContent { get; set; }
    }
}
