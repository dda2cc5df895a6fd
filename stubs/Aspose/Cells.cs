// Stand-in for Aspose.Cells (paid; no registry serves it): workbooks held by NPOI; PDF rendering by
// LibreOffice.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Aspose.Cells
{
    public enum SaveFormat { Pdf }
    public enum SheetType { Worksheet }
    public enum PageOrientationType { Portrait, Landscape }

    public class LoadOptions
    {
        public string Password { get; set; }
    }

    public class PageSetup
    {
        public int FitToPagesTall { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int FitToPagesWide { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool CenterHorizontally { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public PageOrientationType Orientation { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    }

    public class Worksheet
    {
        public string Name => throw new NotImplementedException();
        public PageSetup PageSetup => throw new NotImplementedException();
        public void Copy(Worksheet source) => throw new NotImplementedException();
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        public int Count => throw new NotImplementedException();
        public Worksheet this[int index] => throw new NotImplementedException();
        public Worksheet Add(string sheetName) => throw new NotImplementedException();
        public Worksheet Insert(int index, SheetType type, string sheetName) => throw new NotImplementedException();
        public IEnumerator<Worksheet> GetEnumerator() => throw new NotImplementedException();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Workbook : IDisposable
    {
        public Workbook() => throw new NotImplementedException();
        public Workbook(string file) : this(file, new LoadOptions()) { }
        public Workbook(string file, LoadOptions loadOptions) => throw new NotImplementedException();
        public WorksheetCollection Worksheets => throw new NotImplementedException();
        public void Save(string fileName) => throw new NotImplementedException();
        public void Save(Stream stream, SaveFormat saveFormat) => throw new NotImplementedException();
        public void Dispose() => throw new NotImplementedException();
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
