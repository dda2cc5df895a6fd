// Stand-in for Aspose.Slides (paid; no registry serves it): a presentation is held as the PDF that
// LibreOffice renders it to, one page a slide.
using System;
using System.IO;

namespace Aspose.Slides
{
    public class LoadOptions
    {
        public string Password { get; set; }
    }

    public interface ISlide { }

    public class SlideCollection
    {
        public int Count => throw new NotImplementedException();
        public ISlide this[int index] => throw new NotImplementedException();
        public ISlide AddClone(ISlide sourceSlide) => throw new NotImplementedException();
        public void RemoveAt(int index) => throw new NotImplementedException();
    }

    public class Presentation
    {
        /// <summary>Holds one blank slide, as the library's does.</summary>
        public Presentation() => throw new NotImplementedException();
        public Presentation(string file) : this(file, new LoadOptions()) { }
        public Presentation(string file, LoadOptions loadOptions) => throw new NotImplementedException();
        public SlideCollection Slides => throw new NotImplementedException();
        public void Save(Stream stream, Export.SaveFormat format) => throw new NotImplementedException();
        public void Save(string fileName, Export.SaveFormat format) => throw new NotImplementedException();
    }

    public interface IPresentationInfo
    {
        bool IsEncrypted { get; }
    }

    public class PresentationFactory
    {
        public static PresentationFactory Instance { get; } = new PresentationFactory();
        public IPresentationInfo GetPresentationInfo(string file) => throw new NotImplementedException();
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat { Pdf, Ppt, Pptx }
}
