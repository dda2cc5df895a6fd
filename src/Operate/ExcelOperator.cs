/*
 * Copies chosen worksheets of a workbook into a new workbook and saves it, reporting progress per
 * sheet, while Merge returns Success without doing anything. Extract opens the source through
 * PDFUtil with the password and copies each listed sheet in list order. Any exception becomes
 * Fail, with its message in errorInfo and the full text in the log.
 */
using System;
using PDFCore.Entity;
using PDFCore.App;
using Aspose.Cells;

namespace PDFCore.Operate
{
    /// <summary>
    /// excel操作类
    /// </summary>
    public class ExcelOperator : OperateBase
    {
        public ExcelOperator(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        public override MethodResult Merge(MergeTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;

            return MethodResult.Success;
        }

        public override MethodResult Extract(ExtractTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                Workbook workbook = PDFUtil.GetWorkbook(input.SourcePath, input.Password);
                Workbook destBook = new Workbook();
                // A new workbook holds an empty default sheet; it goes, so its name is free and
                // only the listed sheets are saved.
                destBook.Worksheets.Clear();
                for (int i = 0; i < input.ExtractPages.Length; i++)
                {
                    // ExtractPages holds worksheet indices into the source's collection, and the
                    // copy at position i keeps the source sheet's name.
                    Worksheet sheet = workbook.Worksheets[input.ExtractPages[i]];
                    destBook.Worksheets.Insert(i, SheetType.Worksheet, sheet.Name);
                    destBook.Worksheets[i].Copy(sheet);
                    // Progress is reported with the source sheet index, and a false reply stops
                    // before anything is saved.
                    if (!SetProgress(input.ExtractPages[i]))
                        return MethodResult.Abort;
                }
                destBook.Save(input.DestPath);
                return MethodResult.Success;
            }
            catch (Exception e)
            {
                errorInfo = e.Message;
                JLog.WriteLog(e.ToString());
                return MethodResult.Fail;
            }
        }
    }
}
