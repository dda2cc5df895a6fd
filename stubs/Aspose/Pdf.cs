// Stand-in for Aspose.Pdf (paid; no registry serves it): the members PDFCore calls, handing the
// work on to PDFsharp, PdfPig, poppler's pdftoppm and LibreOffice.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using PdfSharp.Pdf.IO;
using PS = PdfSharp.Pdf;
using PX = PdfSharp.Drawing;
using Pig = UglyToad.PdfPig;

namespace Aspose.Pdf
{
    public enum Permissions { PrintDocument = 4, ModifyContent = 8, ExtractContent = 16, ModifyTextAnnotations = 32, FillForm = 256, ExtractContentWithDisabilities = 512, AssembleDocument = 1024, PrintingQuality = 2048 }
    public enum CryptoAlgorithm { RC4x40, RC4x128, AESx128, AESx256 }
    public enum SaveFormat { Pdf, Pptx, MobiXml }
    public enum Rotation { None, on90, on180, on270 }
    public enum VerticalAlignment { None, Top, Center, Bottom }
    public enum HorizontalAlignment { None, Left, Center, Right }

    public class InvalidPasswordException : Exception
    {
        public InvalidPasswordException(string message) : base(message) { }
    }

    /// <summary>
    /// A PDF held twice: the plain (decrypted) bytes as opened, which PdfPig reads, pdftoppm
    /// renders and other documents import pages from; and a PDFsharp document in Modify mode,
    /// which page edits change and Save writes. Encryption is kept apart and applied on Save.
    /// </summary>
    public class Document : IDisposable
    {
        const Permissions AllPermissions = (Permissions)0xF3C;
        internal PS.PdfDocument Doc;
        byte[] bytes;
        PS.PdfDocument import;
        Pig.PdfDocument pig;
        string workDir;
        readonly PageCollection pages;
        // The encryption Save applies: an encrypted file keeps the password it was opened with
        // (as user and owner password) unless Encrypt or Decrypt changes it.
        string userPassword, ownerPassword;
        Permissions cryptPermissions;
        internal readonly List<Page> LaidOut = new List<Page>();

        public Document()
        {
            Doc = new PS.PdfDocument();
            pages = new PageCollection(this);
        }

        public Document(string fileName) : this(File.ReadAllBytes(fileName), null) { }

        /// <summary>A wrong password throws; a file that is not encrypted opens with any password.</summary>
        public Document(string fileName, string password) : this(File.ReadAllBytes(fileName), password) { }

        public Document(Stream stream) : this(ReadAll(stream), null) { }

        /// <summary>A file that needs a password throws InvalidPasswordException without it.</summary>
        Document(byte[] raw, string password)
        {
            pages = new PageCollection(this);
            Permissions = AllPermissions;
            var source = PdfReader.Open(new MemoryStream(raw), password, PdfDocumentOpenMode.Import, args => args.Abort = true);
            if (source == null)
                throw new InvalidPasswordException(string.IsNullOrEmpty(password) ? "The document is encrypted: a password is required to open it." : "The password is incorrect.");
            var security = source.SecurityHandler.Elements;
            if (security.ContainsKey("/Filter"))
            {
                IsEncrypted = true;
                Permissions = (Permissions)(security.GetInteger("/P") & (int)AllPermissions);
                if (!string.IsNullOrEmpty(password))
                    Encrypt(password, password, Permissions, CryptoAlgorithm.AESx128);
                // The pages, decrypted by the import, make the plain copy.
                var plain = new PS.PdfDocument();
                foreach (var page in source.Pages)
                    plain.AddPage(page);
                raw = SaveToBytes(plain);
                source = PdfReader.Open(new MemoryStream(raw), PdfDocumentOpenMode.Import);
            }
            bytes = raw;
            import = source;
            Doc = PdfReader.Open(new MemoryStream(raw), PdfDocumentOpenMode.Modify);
        }

        static byte[] ReadAll(Stream stream)
        {
            stream.Position = 0;
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }

        static byte[] SaveToBytes(PS.PdfDocument doc)
        {
            var ms = new MemoryStream();
            doc.Save(ms, false);
            return ms.ToArray();
        }

        public PageCollection Pages => pages;
        public bool IsEncrypted { get; }
        /// <summary>The source's permissions, all of them for a file that is not encrypted.</summary>
        public Permissions Permissions { get; }

        /// <summary>Always AES-128, the algorithm the callers ask for.</summary>
        public void Encrypt(string userPassword, string ownerPassword, Permissions permissions, CryptoAlgorithm cryptoAlgorithm)
        {
            this.userPassword = userPassword;
            this.ownerPassword = ownerPassword;
            cryptPermissions = permissions;
        }

        public void Decrypt() => userPassword = ownerPassword = null;

        /// <summary>
        /// Content streams are always compressed and PDFsharp drops unreferenced objects when it
        /// saves; with CompressImages, 8-bit RGB/Gray images (JPEG or Flate) are re-encoded as
        /// JPEG at ImageQuality when that is smaller.
        /// </summary>
        public void OptimizeResources(Optimization.OptimizationOptions options)
        {
            LayOut();
            Doc.Options.CompressContentStreams = true;
            Doc.Options.FlateEncodeMode = PS.PdfFlateEncodeMode.BestCompression;
            if (!options.ImageCompressionOptions.CompressImages)
                return;
            var done = new HashSet<PS.PdfDictionary>();
            foreach (var page in Doc.Pages)
            {
                var xobjects = page.Resources.Elements.GetDictionary("/XObject");
                if (xobjects == null)
                    continue;
                foreach (var key in xobjects.Elements.Keys.ToArray())
                {
                    var image = xobjects.Elements.GetDictionary(key);
                    if (image != null && image.Stream != null && done.Add(image) && image.Elements.GetName("/Subtype") == "/Image")
                        CompressImage(image, options.ImageCompressionOptions.ImageQuality);
                }
            }
        }

        static void CompressImage(PS.PdfDictionary image, int quality)
        {
            var e = image.Elements;
            string filter = e["/Filter"]?.ToString(), colors = e["/ColorSpace"]?.ToString();
            int width = e.GetInteger("/Width"), height = e.GetInteger("/Height");
            if (e.GetInteger("/BitsPerComponent") != 8 || (colors != "/DeviceRGB" && colors != "/DeviceGray"))
                return;
            Bitmap bitmap;
            if (filter == "/DCTDecode")
            {
                using (var jpeg = System.Drawing.Image.FromStream(new MemoryStream(image.Stream.Value)))
                    bitmap = new Bitmap(jpeg);
            }
            else if (filter == "/FlateDecode")
            {
                int n = colors == "/DeviceGray" ? 1 : 3;
                byte[] raw = image.Stream.UnfilteredValue;
                if (raw.Length != width * height * n)
                    return;
                bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                var data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                var row = new byte[width * 3];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width * 3; x++)
                        row[x] = raw[(y * width + x / 3) * n + (n == 1 ? 0 : 2 - x % 3)];
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
                bitmap.UnlockBits(data);
            }
            else
                return;
            byte[] jpg;
            using (bitmap)
                jpg = Jpeg(bitmap, quality);
            if (jpg.Length >= image.Stream.Value.Length)
                return;
            image.Stream.Value = jpg;
            e.SetName("/Filter", "/DCTDecode");
            e.SetName("/ColorSpace", "/DeviceRGB");
            e.Remove("/DecodeParms");
        }

        internal static byte[] Jpeg(System.Drawing.Image image, long quality)
        {
            var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            var parms = new EncoderParameters(1);
            parms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
            var ms = new MemoryStream();
            image.Save(ms, codec, parms);
            return ms.ToArray();
        }

        /// <summary>Draws the image paragraphs of the pages that have them; PDFsharp saves once.</summary>
        void LayOut()
        {
            foreach (var page in LaidOut)
            {
                using (var g = PX.XGraphics.FromPdfPage(page.P))
                {
                    foreach (var image in page.Paragraphs.List)
                    {
                        var margin = page.PageInfo.Margin;
                        double x = image.HorizontalAlignment == HorizontalAlignment.Center ? (page.P.Width.Point - image.FixWidth) / 2 : margin.Left;
                        using (var picture = LoadImage(image.File))
                            g.DrawImage(picture, x, margin.Top + image.Margin.Top, image.FixWidth, image.FixHeight);
                    }
                }
            }
            LaidOut.Clear();
        }

        /// <summary>JPEG and PNG as they are; anything else (BMP) through a PNG copy.</summary>
        internal static PX.XImage LoadImage(string file)
        {
            string ext = Path.GetExtension(file).ToLower();
            if (ext == ".jpg" || ext == ".jpeg" || ext == ".png")
                return PX.XImage.FromFile(file);
            var ms = new MemoryStream();
            using (var image = System.Drawing.Image.FromFile(file))
                image.Save(ms, ImageFormat.Png);
            ms.Position = 0;
            return PX.XImage.FromStream(ms);
        }

        /// <summary>The file as it stands; encrypted as set when encrypt is true.</summary>
        byte[] Snapshot(bool encrypt)
        {
            LayOut();
            if (encrypt && ownerPassword != null)
            {
                var s = Doc.SecuritySettings;
                s.UserPassword = userPassword;
                s.OwnerPassword = ownerPassword;
                Doc.SecurityHandler.SetEncryptionToV4UsingAES(true);
                Func<Permissions, bool> has = p => (cryptPermissions & p) != 0;
                s.PermitPrint = has(Permissions.PrintDocument);
                s.PermitModifyDocument = has(Permissions.ModifyContent);
                s.PermitExtractContent = has(Permissions.ExtractContent);
                s.PermitAnnotations = has(Permissions.ModifyTextAnnotations);
                s.PermitFormsFill = has(Permissions.FillForm);
                s.PermitAssembleDocument = has(Permissions.AssembleDocument);
                s.PermitFullQualityPrint = has(Permissions.PrintingQuality);
            }
            return SaveToBytes(Doc);
        }

        public void Save(string outputFileName) => File.WriteAllBytes(outputFileName, Snapshot(true));

        public void Save(Stream stream)
        {
            byte[] data = Snapshot(true);
            stream.Write(data, 0, data.Length);
        }

        /// <summary>Pptx through LibreOffice Impress; MobiXml: one Page element a page, holding its text.</summary>
        public void Save(string outputFileName, SaveFormat format)
        {
            if (format == SaveFormat.Pdf)
                Save(outputFileName);
            else if (format == SaveFormat.Pptx)
                Office(outputFileName, "pptx", "impress_pdf_import");
            else
                new XDocument(new XElement("Document", PageTexts(Snapshot(false)).Select((text, i) =>
                    new XElement("Page", new XAttribute("number", i + 1), text)))).Save(outputFileName);
        }

        /// <summary>
        /// DocSaveOptions: LibreOffice Writer's PDF import saved as doc or docx. ExcelSaveOptions: a
        /// workbook (xls by the file's extension, else xlsx), one row a text line.
        /// </summary>
        public void Save(string outputFileName, SaveOptions options)
        {
            if (options is DocSaveOptions doc)
            {
                Office(outputFileName, doc.Format == DocSaveOptions.DocFormat.Doc ? "doc" : "docx", "writer_pdf_import");
                return;
            }
            IWorkbook book = Path.GetExtension(outputFileName).ToLower() == ".xls" ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            int row = 0;
            foreach (var text in PageTexts(Snapshot(false)))
                foreach (var line in text.Split('\n'))
                    sheet.CreateRow(row++).CreateCell(0).SetCellValue(line.TrimEnd('\r'));
            using (var fs = File.Create(outputFileName))
                book.Write(fs);
        }

        /// <summary>The page count is read first: PDFsharp saves a document only once.</summary>
        void Office(string outputFileName, string convertTo, string infilter)
        {
            int pageCount = Doc.PageCount;
            File.WriteAllBytes(outputFileName, Tools.ImportPdf(Snapshot(false), pageCount, convertTo, infilter));
        }

        static List<string> PageTexts(byte[] pdf)
        {
            using (var doc = Pig.PdfDocument.Open(pdf))
                return doc.GetPages().Select(PageText).ToList();
        }

        static string PageText(Pig.Content.Page page) =>
            Pig.DocumentLayoutAnalysis.TextExtractor.ContentOrderTextExtractor.GetText(page, false);

        internal Pig.PdfDocument Parsed => pig ?? (pig = Pig.PdfDocument.Open(bytes));

        internal PS.PdfDocument Import => import;

        internal string Text(int number) => PageText(Parsed.GetPage(number));

        /// <summary>Renders page number of the file as opened: pdftoppm's -jpeg, -png or -tiff output.</summary>
        internal byte[] Render(int number, int dpi, string kind)
        {
            if (workDir == null)
            {
                workDir = Tools.WorkDir();
                File.WriteAllBytes(Path.Combine(workDir, "source.pdf"), bytes);
            }
            string output = Path.Combine(workDir, "page");
            Tools.Run("pdftoppm", string.Format("-r {0} -f {1} -l {1} -singlefile -{2} \"{3}\" \"{4}\"",
                dpi, number, kind, Path.Combine(workDir, "source.pdf"), output));
            return File.ReadAllBytes(output + (kind == "jpeg" ? ".jpg" : kind == "tiff" ? ".tif" : ".png"));
        }

        public void FreeMemory()
        {
            pig?.Dispose();
            pig = null;
        }

        public void Dispose()
        {
            FreeMemory();
            if (workDir != null)
                Directory.Delete(workDir, true);
            workDir = null;
        }
    }

    public class PageCollection : IEnumerable<Page>
    {
        readonly Document owner;

        internal PageCollection(Document owner) { this.owner = owner; }

        public int Count => owner.Doc.PageCount;
        /// <summary>1-based.</summary>
        public Page this[int index] => new Page(owner, owner.Doc.Pages[index - 1], index);
        public Page Add() => new Page(owner, owner.Doc.AddPage(), 0);

        /// <summary>Imports a page of another document.</summary>
        public Page Add(Page page) => new Page(owner, owner.Doc.AddPage(page.Owner.Import.Pages[page.Number - 1]), 0);

        /// <summary>1-based page numbers.</summary>
        public void Delete(int[] pages)
        {
            foreach (int number in pages.Distinct().OrderByDescending(n => n))
                owner.Doc.Pages.RemoveAt(number - 1);
        }

        public IEnumerator<Page> GetEnumerator()
        {
            for (int i = 1; i <= Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Page
    {
        internal readonly Document Owner;
        internal readonly PS.PdfPage P;
        /// <summary>The page's number in the file as opened (0 for a page added since), for text, images and rendering.</summary>
        internal readonly int Number;

        internal Page(Document owner, PS.PdfPage page, int number)
        {
            Owner = owner;
            P = page;
            Number = number;
            Paragraphs = new Paragraphs(this);
        }

        public PageInfo PageInfo { get; } = new PageInfo();
        public Paragraphs Paragraphs { get; }
        public Resources Resources => new Resources(this);
        public void SetPageSize(double width, double height) => P.MediaBox = new PS.PdfRectangle(new PX.XPoint(0, 0), new PX.XPoint(width, height));
        public void Accept(Text.TextAbsorber absorber) => absorber.Text = Owner.Text(Number);

        /// <summary>
        /// Draws the image at once, over the content: its box's lower-left corner at XIndent,
        /// YIndent from the page's lower-left, turned anticlockwise about its centre, with Opacity
        /// as the fill alpha.
        /// </summary>
        public void AddStamp(Stamp stamp)
        {
            var doc = Owner.Doc;
            var image = new PS.Advanced.PdfImage(doc, Document.LoadImage(((ImageStamp)stamp).File));
            doc.Internals.AddObject(image);
            var state = new PS.Advanced.PdfExtGState(doc) { NonStrokeAlpha = stamp.Opacity, StrokeAlpha = stamp.Opacity };
            doc.Internals.AddObject(state);
            string imageName = P.Resources.AddImage(image), stateName = P.Resources.AddExtGState(state);
            double angle = (int)stamp.Rotate * Math.PI / 2, cos = Math.Cos(angle), sin = Math.Sin(angle);
            double w = stamp.Width, h = stamp.Height, cx = stamp.XIndent + w / 2, cy = stamp.YIndent + h / 2;
            string ops = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "Q q {0} gs {1:0.####} {2:0.####} {3:0.####} {4:0.####} {5:0.####} {6:0.####} cm {7} Do Q\n",
                stateName, w * cos, w * sin, -h * sin, h * cos, cx - w / 2 * cos + h / 2 * sin, cy - w / 2 * sin - h / 2 * cos, imageName);
            // The page's own content goes inside q ... Q so that its graphics state cannot move the stamp.
            P.Contents.PrependContent().CreateStream(Encoding.ASCII.GetBytes("q\n"));
            P.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes(ops));
        }
    }

    public class PageInfo
    {
        public MarginInfo Margin { get; } = new MarginInfo();
    }

    public class MarginInfo
    {
        public double Top { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    /// <summary>Image paragraphs, drawn when the document is saved or optimised.</summary>
    public class Paragraphs
    {
        readonly Page page;
        internal readonly List<Image> List = new List<Image>();

        internal Paragraphs(Page page) { this.page = page; }

        public void Add(BaseParagraph paragraph)
        {
            if (List.Count == 0)
                page.Owner.LaidOut.Add(page);
            List.Add((Image)paragraph);
        }
    }

    public abstract class BaseParagraph
    {
        public VerticalAlignment VerticalAlignment { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public MarginInfo Margin { get; set; } = new MarginInfo();
    }

    /// <summary>Placed at the page's left margin (or centred), Margin.Top below its top margin, FixWidth x FixHeight.</summary>
    public class Image : BaseParagraph
    {
        public string File { get; set; }
        public double FixWidth { get; set; }
        public double FixHeight { get; set; }
    }

    /// <summary>Sizes in points.</summary>
    public class PageSize
    {
        public PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }
        public float Height { get; }
        public static PageSize A1 => new PageSize(1684, 2384);
        public static PageSize A2 => new PageSize(1191, 1684);
        public static PageSize A3 => new PageSize(842, 1191);
        public static PageSize A4 => new PageSize(595, 842);
        public static PageSize A5 => new PageSize(420, 595);
        public static PageSize A6 => new PageSize(298, 420);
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
        public ImageStamp(string imageFile) { File = imageFile; }
        internal string File { get; }
    }

    public class Resources
    {
        readonly Page page;

        internal Resources(Page page) { this.page = page; }

        /// <summary>The page's images as PdfPig finds them in the file as opened.</summary>
        public XImageCollection Images => new XImageCollection(page.Owner.Parsed.GetPage(page.Number).GetImages());
    }

    public class XImageCollection : IEnumerable<XImage>
    {
        readonly IEnumerable<Pig.Content.IPdfImage> images;

        internal XImageCollection(IEnumerable<Pig.Content.IPdfImage> images) { this.images = images; }

        public IEnumerator<XImage> GetEnumerator() => images.Select(i => new XImage(i)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class XImage
    {
        readonly Pig.Content.IPdfImage image;

        internal XImage(Pig.Content.IPdfImage image) { this.image = image; }

        /// <summary>Decoded to PNG where PdfPig can, else its raw bytes (JPEG), then saved in format.</summary>
        public void Save(Stream stream, ImageFormat format)
        {
            byte[] data = image.TryGetPng(out var png) ? png : image.RawMemory.ToArray();
            using (var picture = System.Drawing.Image.FromStream(new MemoryStream(data)))
                picture.Save(stream, format);
        }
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
    /// <summary>A page's text in content order (PdfPig), lines split by line breaks.</summary>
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

    /// <summary>
    /// Renders with pdftoppm in kind (jpeg, png or tiff); BMP and GIF are a PNG re-encoded
    /// through System.Drawing.
    /// </summary>
    public abstract class Device
    {
        readonly Resolution resolution;
        readonly string kind;
        readonly System.Drawing.Imaging.ImageFormat convert;

        internal Device(Resolution resolution, string kind, System.Drawing.Imaging.ImageFormat convert = null)
        {
            this.resolution = resolution;
            this.kind = kind;
            this.convert = convert;
        }

        public RenderingOptions RenderingOptions { get; set; }

        internal void Render(Document document, int number, Stream output)
        {
            byte[] data = document.Render(number, resolution.Value, kind);
            if (convert == null)
                output.Write(data, 0, data.Length);
            else
                using (var image = System.Drawing.Image.FromStream(new MemoryStream(data)))
                    image.Save(output, convert);
        }
    }

    public abstract class ImageDevice : Device
    {
        internal ImageDevice(Resolution resolution, string kind, System.Drawing.Imaging.ImageFormat convert = null) : base(resolution, kind, convert) { }

        public void Process(Page page, Stream output) => Render(page.Owner, page.Number, output);
    }

    public class JpegDevice : ImageDevice { public JpegDevice(Resolution resolution) : base(resolution, "jpeg") { } }
    public class PngDevice : ImageDevice { public PngDevice(Resolution resolution) : base(resolution, "png") { } }
    public class BmpDevice : ImageDevice { public BmpDevice(Resolution resolution) : base(resolution, "png", System.Drawing.Imaging.ImageFormat.Bmp) { } }
    public class GifDevice : ImageDevice { public GifDevice(Resolution resolution) : base(resolution, "png", System.Drawing.Imaging.ImageFormat.Gif) { } }

    public class TiffDevice : Device
    {
        public TiffDevice(Resolution resolution) : base(resolution, "tiff") { }

        /// <summary>The caller renders one page at a time (fromPage = toPage): fromPage is drawn.</summary>
        public void Process(Document document, int fromPage, int toPage, Stream output) => Render(document, fromPage, output);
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
