/*
 * Converts a presentation to PDF by rendering it into memory and copying pages StartPage through
 * EndPage into a new document saved at DestPath. A false from SetProgress returns Abort before
 * saving; exceptions are logged and returned as Fail.
 */
using System;
using System.IO;
using System.Linq;
using Aspose.Pdf;
using Aspose.Slides;
using PDFCore.App;
using PDFCore.Entity;
using Aspose.Slides.Export;

namespace PDFCore.JConvert
{
	public class PptToPDF : ConvertBase
	{
		public PptToPDF(Entity.ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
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
				using (Aspose.Slides.Presentation ppt = PDFUtil.GetPresentation(input.SourceFile, input.Password))
				{
					Stream ms = new MemoryStream();
					ppt.Save(ms, Aspose.Slides.Export.SaveFormat.Pdf);
					using (var pptDoc = new Aspose.Pdf.Document(ms))
					{
						using (var doc = new Aspose.Pdf.Document())
						{
							if (!(input.StartPage > 0))
							{
								input.StartPage = 1;
							}
							// EndPage is capped at the slide count rather than the rendered page
							// count; Aspose.Pdf pages are 1-based, matching the loop from
							// StartPage.
							if (input.EndPage > ppt.Slides.Count)
							{
								input.EndPage = ppt.Slides.Count;
							}
							for (int i = input.StartPage; i <= input.EndPage; ++i)
							{
								doc.Pages.Add(pptDoc.Pages[i]);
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
