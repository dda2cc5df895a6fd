/*
 * Opens the source PDF with its password through App.PDFUtil and saves the document into a
 * MemoryStream. Any exception gives Fail, with the message in errorInfo and the full exception
 * text in the log.
 */
using System;
using System.IO;

namespace PDFCore.PDF
{
    public class ToCad : ConvertBase
    {
        public ToCad(Entity.ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        public override Entity.MethodResult Process(App.JCmdType cmd, Entity.ITaskInput iInput, out string errorInfo)
        {
            // The cast runs before the try, so a different ITaskInput throws out of Process and
            // the caller's catch turns it into Fail.
            var input = (Entity.TaskInput)iInput;
            errorInfo = string.Empty;
            Entity.MethodResult result = Entity.MethodResult.Success;
            try
            {
                using (var doc = App.PDFUtil.GetPDFDocument(input.SourceFile, input.Password))
                {
                    MemoryStream memoryStream = new MemoryStream();//定义内存流
                    doc.Save(memoryStream);//将PDF文件以内存流的方式保存
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                result = Entity.MethodResult.Fail;
                App.JLog.WriteLog(ex.ToString());
            }
            return result;
        }
    }
}
