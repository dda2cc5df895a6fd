// Stand-in for Aspose.Words (paid; no registry serves it): a document is held as the PDF that
// LibreOffice renders it to. Also holds what the Words, Slides and Cells stand-ins share: telling
// whether an Office file is encrypted, and opening it as pages of its rendered PDF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.POIFS.Crypt;
using NPOI.POIFS.FileSystem;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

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
        RenderedPages pages;

        public Document(string fileName) : this(fileName, new LoadOptions()) { }
        public Document(string fileName, LoadOptions loadOptions) { pages = new RenderedPages(fileName, loadOptions.Password); }
        Document(IEnumerable<RenderedPages.Page> pages) { this.pages = new RenderedPages(pages); }

        public int PageCount => pages.List.Count;

        public void AppendDocument(Document srcDoc, ImportFormatMode importFormatMode) => pages.List.AddRange(srcDoc.pages.List);

        /// <summary>index is 0-based.</summary>
        public Document ExtractPages(int index, int count) => new Document(pages.List.GetRange(index, count));

        /// <summary>The format follows the extension: .pdf writes the PDF, .docx/.doc import it back.</summary>
        public void Save(string fileName) => File.WriteAllBytes(fileName, pages.Export(Path.GetExtension(fileName).TrimStart('.').ToLower(), "writer_pdf_import"));

        public void Save(Stream stream, SaveFormat saveFormat)
        {
            byte[] pdf = pages.Export("pdf", null);
            stream.Write(pdf, 0, pdf.Length);
        }
    }

    public class FileFormatInfo
    {
        public bool IsEncrypted { get; internal set; }
    }

    public static class FileFormatUtil
    {
        public static FileFormatInfo DetectFileFormat(string fileName) => new FileFormatInfo { IsEncrypted = OfficeFile.IsEncrypted(fileName) };
    }
}

namespace Aspose
{
    internal static class OfficeFile
    {
        /// <summary>
        /// Reads the OLE2 container: OOXML with EncryptionInfo, .doc with the FIB's fEncrypted
        /// flag, .xls with a FILEPASS record before the first EOF, .ppt with EncryptedSummary.
        /// </summary>
        internal static bool IsEncrypted(string file) => IsEncrypted(Tools.OleRoot(File.ReadAllBytes(file)));

        internal static bool IsEncrypted(DirectoryNode root)
        {
            if (root == null)
                return false;
            if (root.HasEntry("EncryptionInfo") || root.HasEntry("EncryptedSummary"))
                return true;
            if (root.HasEntry("WordDocument"))
            {
                var fib = root.CreateDocumentInputStream("WordDocument");
                fib.Skip(0x0A);
                return (fib.ReadUShort() & 0x0100) != 0;
            }
            if (root.HasEntry("Workbook"))
            {
                var records = root.CreateDocumentInputStream("Workbook");
                while (records.Available() >= 4)
                {
                    int type = records.ReadUShort(), length = records.ReadUShort();
                    if (type == 0x002F || type == 0x000A)
                        return type == 0x002F;
                    records.Skip(length);
                }
            }
            return false;
        }

        /// <summary>
        /// The file as LibreOffice can open it. A file that is neither an OOXML package (a zip)
        /// nor an OLE2 container throws, as LibreOffice would open it as a new blank document. An
        /// encrypted OOXML file is checked against the password (a wrong or missing one throws)
        /// and, given a folder, decrypted into it under its own name; a password-protected .doc or
        /// .ppt throws.
        /// </summary>
        internal static string Readable(string file, string password, string dir)
        {
            byte[] bytes = File.ReadAllBytes(file);
            var root = Tools.OleRoot(bytes);
            if (root == null && !bytes.Take(4).SequenceEqual(new byte[] { 0x50, 0x4B, 0x03, 0x04 }))
                throw new InvalidDataException(Path.GetFileName(file) + " is neither an OOXML package nor an OLE2 compound file.");
            if (!IsEncrypted(root))
                return file;
            if (!root.HasEntry("EncryptionInfo"))
                throw new NotSupportedException("LibreOffice cannot open the password-protected file " + Path.GetFileName(file));
            var fs = root.FileSystem;
            var decryptor = new EncryptionInfo(fs).Decryptor;
            if (!decryptor.VerifyPassword(password ?? ""))
                throw new InvalidOperationException("The password of " + Path.GetFileName(file) + " is not correct.");
            if (dir == null)
                return file;
            string copy = Path.Combine(dir, Path.GetFileName(file));
            using (var data = decryptor.GetDataStream(fs))
            using (var output = File.Create(copy))
            {
                // NPOI's streams return -1 at their end, so Stream.CopyTo cannot be used.
                var buffer = new byte[65536];
                int n;
                while ((n = data.Read(buffer, 0, buffer.Length)) > 0)
                    output.Write(buffer, 0, n);
            }
            return copy;
        }
    }

    /// <summary>
    /// A Word document or presentation as a list of pages of the PDFs LibreOffice rendered, the
    /// source file rendered on first need.
    /// </summary>
    internal class RenderedPages
    {
        /// <summary>One page: a rendered PDF's bytes and the page's 0-based index there.</summary>
        internal class Page : Slides.ISlide
        {
            internal byte[] Pdf;
            internal int Index;
        }

        string file, password;
        List<Page> pages;

        /// <summary>Only checks the password; the file is rendered on first need.</summary>
        internal RenderedPages(string file, string password)
        {
            OfficeFile.Readable(file, password, null);
            this.file = file;
            this.password = password;
        }

        internal RenderedPages(IEnumerable<Page> pages) { this.pages = pages.ToList(); }

        internal List<Page> List
        {
            get
            {
                if (pages == null)
                {
                    string dir = Tools.WorkDir();
                    byte[] pdf = File.ReadAllBytes(Tools.Soffice(OfficeFile.Readable(file, password, dir), "pdf", dir));
                    Directory.Delete(dir, true);
                    int count = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Import).PageCount;
                    pages = Enumerable.Range(0, count).Select(i => new Page { Pdf = pdf, Index = i }).ToList();
                }
                return pages;
            }
        }

        /// <summary>
        /// The pages as a PDF file's bytes, or for another ext ("docx", "pptx", ...) imported back
        /// through LibreOffice with infilter.
        /// </summary>
        internal byte[] Export(string ext, string infilter)
        {
            var output = new PdfDocument();
            var opened = new Dictionary<byte[], PdfDocument>();
            foreach (var page in List)
            {
                if (!opened.TryGetValue(page.Pdf, out var doc))
                    opened[page.Pdf] = doc = PdfReader.Open(new MemoryStream(page.Pdf), PdfDocumentOpenMode.Import);
                output.AddPage(doc.Pages[page.Index]);
            }
            var ms = new MemoryStream();
            output.Save(ms, false);
            return ext == "pdf" ? ms.ToArray() : Tools.ImportPdf(ms.ToArray(), List.Count, ext, infilter);
        }
    }
}
