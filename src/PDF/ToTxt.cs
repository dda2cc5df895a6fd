/*
 * Extracts the text of a range of PDF pages into a UTF-8 text file, one page after another. The
 * range is clamped to the document and written back to input. Each page's text is absorbed,
 * written and reported through SetProgress, and a false reply returns Abort. Exceptions become
 * Fail, with the message in errorInfo and the full text logged.
 */
using System;
using PDFCore.App;
using PDFCore.Entity;
using Aspose.Pdf;
using System.Text;
using Aspose.Pdf.Text;
using System.IO;

namespace PDFCore.PDF
{
    /// <summary>
    /// pdf转换为txt
    /// </summary>
    public class ToTxt : ConvertBase
    {
        public ToTxt(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        { 
        }
        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            TaskInput input = (TaskInput)iInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            MethodResult result = MethodResult.Success;
            try
            {
                using (Document document = PDFUtil.GetPDFDocument(input.SourceFile, input.Password))
                {
                    if (input.StartPage <= 0)
                        input.StartPage = 1;
                    if (input.EndPage > document.Pages.Count)
                        input.EndPage = document.Pages.Count;
                    // An existing file at DestPath is replaced, not extended. Encoding.UTF8
                    // writes a byte order mark at its start.
                    using (StreamWriter writer = new StreamWriter(destFile, false, Encoding.UTF8))
                    {
                        for (int i = input.StartPage; i <= input.EndPage; i++)
                        {
                            // A new TextAbsorber per page keeps Text to that page alone, and
                            // WriteLine adds a line break after each page's text.
                            TextAbsorber absorber = new TextAbsorber();
                            document.Pages[i].Accept(absorber);
                            string text = absorber.Text;
                            writer.WriteLine(text);
                            // On abort the using block still disposes the writer, so the text of
                            // pages already written stays in the file.
                            if (!SetProgress(i))
                                return MethodResult.Abort;
                        }
                        writer.Flush();
                    }
                    document.FreeMemory();
                }
            }
            catch (Exception e)
            {
                errorInfo = e.Message;
                result = MethodResult.Fail;
                JLog.WriteLog(e.ToString());
            }
            return result;
        }
    }
}
