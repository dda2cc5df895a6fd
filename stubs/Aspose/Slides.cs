// Stand-in for Aspose.Slides (paid; no registry serves it): a presentation is held as the PDF that
// LibreOffice renders it to, one page a slide (RenderedPages, in Words.cs).
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Aspose.Slides
{
    public class LoadOptions
    {
        public string Password { get; set; }
    }

    public interface ISlide { }

    public class SlideCollection
    {
        readonly RenderedPages pages;

        internal SlideCollection(RenderedPages pages) { this.pages = pages; }

        public int Count => pages.List.Count;
        public ISlide this[int index] => pages.List[index];

        public ISlide AddClone(ISlide sourceSlide)
        {
            var source = (RenderedPages.Page)sourceSlide;
            var clone = new RenderedPages.Page { Pdf = source.Pdf, Index = source.Index };
            pages.List.Add(clone);
            return clone;
        }

        public void RemoveAt(int index) => pages.List.RemoveAt(index);
    }

    public class Presentation : System.IDisposable
    {
        readonly RenderedPages pages;

        /// <summary>Holds one blank slide, as the library's does.</summary>
        public Presentation()
        {
            var blank = new PdfDocument();
            var page = blank.AddPage();
            page.Width = XUnit.FromPoint(720);
            page.Height = XUnit.FromPoint(540);
            var ms = new MemoryStream();
            blank.Save(ms, false);
            pages = new RenderedPages(new[] { new RenderedPages.Page { Pdf = ms.ToArray(), Index = 0 } });
        }

        public Presentation(string file) : this(file, new LoadOptions()) { }
        public Presentation(string file, LoadOptions loadOptions) { pages = new RenderedPages(file, loadOptions.Password); }

        public SlideCollection Slides => new SlideCollection(pages);

        public void Save(Stream stream, Export.SaveFormat format)
        {
            byte[] data = Export(format);
            stream.Write(data, 0, data.Length);
        }

        public void Save(string fileName, Export.SaveFormat format) => File.WriteAllBytes(fileName, Export(format));

        byte[] Export(Export.SaveFormat format) => pages.Export(format.ToString().ToLower(), "impress_pdf_import");

        /// <summary>The rendered pages are managed memory: nothing else to release.</summary>
        public void Dispose() { }
    }

    public interface IPresentationInfo
    {
        bool IsEncrypted { get; }
    }

    public class PresentationFactory
    {
        class Info : IPresentationInfo
        {
            public bool IsEncrypted { get; set; }
        }

        public static PresentationFactory Instance { get; } = new PresentationFactory();
        public IPresentationInfo GetPresentationInfo(string file) => new Info { IsEncrypted = OfficeFile.IsEncrypted(file) };
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat { Pdf, Ppt, Pptx }
}
