// Stand-in for Aspose.Cells (paid; no registry serves it): workbooks held by NPOI; PDF rendering by
// LibreOffice.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Aspose.Cells
{
    public enum SaveFormat { Pdf }
    public enum SheetType { Worksheet }
    public enum PageOrientationType { Portrait, Landscape }

    public class LoadOptions
    {
        public string Password { get; set; }
    }

    /// <summary>The sheet's NPOI print setup.</summary>
    public class PageSetup
    {
        readonly ISheet sheet;

        internal PageSetup(ISheet sheet) { this.sheet = sheet; }

        public int FitToPagesTall
        {
            get => sheet.PrintSetup.FitHeight;
            set { sheet.FitToPage = true; sheet.PrintSetup.FitHeight = (short)value; }
        }

        public int FitToPagesWide
        {
            get => sheet.PrintSetup.FitWidth;
            set { sheet.FitToPage = true; sheet.PrintSetup.FitWidth = (short)value; }
        }

        public bool CenterHorizontally { get => sheet.HorizontallyCenter; set => sheet.HorizontallyCenter = value; }

        public PageOrientationType Orientation
        {
            get => sheet.PrintSetup.Landscape ? PageOrientationType.Landscape : PageOrientationType.Portrait;
            set => sheet.PrintSetup.Landscape = value == PageOrientationType.Landscape;
        }
    }

    public class Worksheet
    {
        internal readonly ISheet Sheet;

        internal Worksheet(ISheet sheet) { Sheet = sheet; }

        public string Name => Sheet.SheetName;
        public PageSetup PageSetup => new PageSetup(Sheet);

        /// <summary>Copies source's cell values and types and its column widths; source may be in
        /// another workbook, of the other format.</summary>
        public void Copy(Worksheet source) => CopySheet(source.Sheet, Sheet);

        /// <summary>
        /// Unlike Aspose.Cells, whose Worksheet.Copy copies formats as well, this stub copies no
        /// cell styles, merged regions or row heights. Column widths are copied only up to the
        /// widest row's last cell.
        /// </summary>
        internal static void CopySheet(ISheet from, ISheet to)
        {
            int columns = 0;
            foreach (IRow row in from)
            {
                var newRow = to.CreateRow(row.RowNum);
                foreach (ICell cell in row)
                {
                    var copy = newRow.CreateCell(cell.ColumnIndex);
                    switch (cell.CellType)
                    {
                        case CellType.Numeric: copy.SetCellValue(cell.NumericCellValue); break;
                        case CellType.String: copy.SetCellValue(cell.StringCellValue); break;
                        case CellType.Boolean: copy.SetCellValue(cell.BooleanCellValue); break;
                        case CellType.Formula: copy.SetCellFormula(cell.CellFormula); break;
                        case CellType.Error: copy.SetCellErrorValue(cell.ErrorCellValue); break;
                    }
                }
                columns = Math.Max(columns, row.LastCellNum);
            }
            for (int i = 0; i < columns; i++)
                to.SetColumnWidth(i, from.GetColumnWidth(i));
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        readonly IWorkbook book;

        internal WorksheetCollection(IWorkbook book) { this.book = book; }

        public int Count => book.NumberOfSheets;
        public Worksheet this[int index] => new Worksheet(book.GetSheetAt(index));
        public Worksheet Add(string sheetName) => new Worksheet(book.CreateSheet(sheetName));

        public void Clear()
        {
            while (book.NumberOfSheets > 0)
                book.RemoveSheetAt(0);
        }

        public Worksheet Insert(int index, SheetType type, string sheetName)
        {
            book.CreateSheet(sheetName);
            book.SetSheetOrder(sheetName, index);
            return this[index];
        }

        public IEnumerator<Worksheet> GetEnumerator() => Enumerable.Range(0, Count).Select(i => this[i]).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Workbook : IDisposable
    {
        readonly IWorkbook book;

        /// <summary>Holds one empty sheet, Sheet1, as the library's does.</summary>
        public Workbook() { book = new XSSFWorkbook(); book.CreateSheet("Sheet1"); }
        public Workbook(string file) : this(file, new LoadOptions()) { }

        /// <summary>
        /// xls or xlsx; a wrong or missing password of an encrypted file throws. NPOI's password
        /// overload reads an xls container lazily and cannot save it, so only encrypted files take it.
        /// </summary>
        public Workbook(string file, LoadOptions loadOptions)
        {
            byte[] bytes = File.ReadAllBytes(file);
            var stream = new MemoryStream(bytes);
            book = OfficeFile.IsEncrypted(Tools.OleRoot(bytes)) ? WorkbookFactory.Create(stream, loadOptions.Password, false) : WorkbookFactory.Create(stream);
        }

        public WorksheetCollection Worksheets => new WorksheetCollection(book);

        /// <summary>In the format of the extension, .xls or else .xlsx, copying the sheets into a
        /// new workbook when the workbook's own format differs.</summary>
        public void Save(string fileName)
        {
            bool xls = Path.GetExtension(fileName).ToLower() == ".xls";
            IWorkbook output = book;
            if (book is HSSFWorkbook != xls)
            {
                output = xls ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
                foreach (var sheet in Worksheets)
                    Worksheet.CopySheet(sheet.Sheet, output.CreateSheet(sheet.Name));
            }
            using (var stream = File.Create(fileName))
                output.Write(stream);
        }

        /// <summary>Renders a saved copy with LibreOffice.</summary>
        public void Save(Stream stream, SaveFormat saveFormat)
        {
            string dir = Tools.WorkDir(), file = Path.Combine(dir, book is HSSFWorkbook ? "book.xls" : "book.xlsx");
            Save(file);
            byte[] pdf = File.ReadAllBytes(Tools.Soffice(file, "pdf", dir));
            Directory.Delete(dir, true);
            stream.Write(pdf, 0, pdf.Length);
        }

        public void Dispose() => book.Close();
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
