// Stand-in for Aspose.Words (paid; no registry serves it): a document is held as the PDF that
// LibreOffice renders it to.
using System;
using System.IO;

namespace Aspose.Words
{
    public enum SaveFormat { Pdf }
    public enum ImportFormatMode { KeepSourceFormatting }

    public class LoadOptions
    {
        public LoadOptions() { }
        public LoadOptions(string password) { Password = password; }
        public string Password { get; set; }
    }

    public class Document
    {
        public Document(string fileName) : this(fileName, new LoadOptions()) { }
        public Document(string fileName, LoadOptions loadOptions) => throw new NotImplementedException();
        public int PageCount => throw new NotImplementedException();
        public void AppendDocument(Document srcDoc, ImportFormatMode importFormatMode) => throw new NotImplementedException();
        /// <summary>index is 0-based.</summary>
        public Document ExtractPages(int index, int count) => throw new NotImplementedException();
        public void Save(string fileName) => throw new NotImplementedException();
        public void Save(Stream stream, SaveFormat saveFormat) => throw new NotImplementedException();
    }

    public class FileFormatInfo
    {
        public bool IsEncrypted { get; internal set; }
    }

    public static class FileFormatUtil
    {
        public static FileFormatInfo DetectFileFormat(string fileName) => throw new NotImplementedException();
    }
}
