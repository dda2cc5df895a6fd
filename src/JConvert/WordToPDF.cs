/*
 * Converts a Word document to PDF by rendering it into memory and copying pages StartPage through
 * EndPage into a new document saved at DestPath. A false from SetProgress returns Abort before
 * saving; exceptions are logged and returned as Fail.
 */
using System;
using PDFCore.App;
using PDFCore.Entity;
using Aspose.Pdf;
using Aspose.Words;
using System.IO;

namespace PDFCore.JConvert
{
	public class WordToPDF : ConvertBase
	{
		public WordToPDF(Entity.ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
		{

		}

		public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
		{
			TaskInput input = (TaskInput)iInput;
			errorInfo = string.Empty;
			string destFile = input.DestPath;
			var result = MethodResult.Success;
			try
			{
				var wordDoc = PDFUtil.GetWordDocument(input.SourceFile, input.Password);
				Stream ms = new MemoryStream();
				wordDoc.Save(ms, Aspose.Words.SaveFormat.Pdf);
				using (var pdfDoc = new Aspose.Pdf.Document(ms))
				{
					using (var doc = new Aspose.Pdf.Document())
					{
						if (!(input.StartPage > 0))
						{
							input.StartPage = 1;
						}
						// EndPage is capped at the Words layout page count; with EndPage left at
						// 0, no pages are copied.
						if (input.EndPage > wordDoc.PageCount)
						{
							input.EndPage = wordDoc.PageCount;
						}
						for (int i = input.StartPage; i <= input.EndPage; ++i)
						{
							doc.Pages.Add(pdfDoc.Pages[i]);
							if (!SetProgress(i))
							{
								return MethodResult.Abort;
							}
						}
						doc.Save(destFile);
					}
				}
			}
			catch (Exception exp)
			{
				errorInfo = exp.Message;
				JLog.WriteLog(exp.ToString());
				result = MethodResult.Fail;
			}
			return result;
		}
	}
}
