/*
 * Copies a range of PDF pages into a new document and saves it as a PowerPoint PPTX file. The
 * range is clamped to the document and written back to input. Each copied page reports progress,
 * and a false reply returns Abort without saving. Exceptions become Fail, with the message in
 * errorInfo and the full text logged.
 */
using System;
using PDFCore.App;
using PDFCore.Entity;
using Aspose.Pdf;

namespace PDFCore.PDF
{
    /// <summary>
    /// pdf转换为ppt
    /// </summary>
    public class ToPpt : ConvertBase
    {
        public ToPpt(ConvertProgress callBack, int sourcePtr) 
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
                    using (Document pptDoc = new Document())
                    {
                        if (input.StartPage <= 0)
                            input.StartPage = 1;
                        if (input.EndPage > document.Pages.Count)
                            input.EndPage = document.Pages.Count;
                        for (int i = input.StartPage; i <= input.EndPage; i++)
                        {
                            // Pages are added by their 1-based Aspose.Pdf number; an EndPage below
                            // StartPage leaves pptDoc empty when it is saved.
                            pptDoc.Pages.Add(document.Pages[i]);
                            if (!SetProgress(i))
                                return MethodResult.Abort;
                        }
                        pptDoc.Save(destFile, SaveFormat.Pptx);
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
