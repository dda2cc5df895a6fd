/*
 * Converts a workbook to PDF: each worksheet is set to landscape, centered horizontally and one
 * page tall, the workbook is rendered to PDF in memory, and pages StartPage through EndPage are
 * copied into a new document saved at DestPath. A false from SetProgress returns Abort before
 * anything is saved; exceptions are logged and returned as Fail.
 */
using System;
using System.IO;
using System.Linq;
using PDFCore.App;
using PDFCore.Entity;
using Aspose.Cells;

namespace PDFCore.JConvert
{
	public class ExcelToPDF : ConvertBase
	{
		public ExcelToPDF(Entity.ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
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
				using (var workbook = PDFUtil.GetWorkbook(input.SourceFile, input.Password))
				{
					Aspose.Pdf.Document pdfDoc;
					for (int i = 0; i < workbook.Worksheets.Count; ++i)
					{
						workbook.Worksheets[i].PageSetup.FitToPagesTall = 1;
						workbook.Worksheets[i].PageSetup.FitToPagesWide = 0;
						workbook.Worksheets[i].PageSetup.CenterHorizontally = true;
						workbook.Worksheets[i].PageSetup.Orientation = PageOrientationType.Landscape;
					}
					MemoryStream ms = new MemoryStream();
					workbook.Save(ms, Aspose.Cells.SaveFormat.Pdf);
					using (pdfDoc = new Aspose.Pdf.Document(ms))
					{
						using (var doc = new Aspose.Pdf.Document())
						{
							// A non-positive StartPage becomes 1; with EndPage left at 0, the loop
							// copies no pages.
							if (!(input.StartPage > 0))
							{
								input.StartPage = 1;
							}
							// The end page is capped at the PDF page count, as a wide worksheet
							// renders to more than one page.
							if (input.EndPage > pdfDoc.Pages.Count)
							{
								input.EndPage = pdfDoc.Pages.Count;
							}
							for (int i = input.StartPage; i <= input.EndPage; ++i)
							{
								if (i <= pdfDoc.Pages.Count)
									doc.Pages.Add(pdfDoc.Pages[i]);
								// Progress receives the page number i.
								if (!SetProgress(i))
								{
									return MethodResult.Abort;
								}
							}
							doc.Save(destFile);
						}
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
