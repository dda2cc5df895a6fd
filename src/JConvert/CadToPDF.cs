using System;
using System.Drawing;
using Aspose.CAD.ImageOptions;
using PDFCore.App;
using PDFCore.Entity;

namespace PDFCore.JConvert
{
	/// <summary>
	/// Renders a drawing to a one-page PDF of the requested width and height, on the requested
	/// background colour.
	/// </summary>
	public class CadToPDF : ConvertBase
	{
		public CadToPDF(Entity.ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
		{

		}

		public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
		{
			CadToPDFTaskInput input = (CadToPDFTaskInput)iInput;
			errorInfo = string.Empty;
			var result = MethodResult.Success;
			try
			{
				using (var image = Aspose.CAD.Image.Load(input.SourceFile))
				{
					// The colour is an HTML name or #RRGGBB; an empty one gives a white page.
					var backColor = string.IsNullOrEmpty(input.PDFBackColor) ? Aspose.CAD.Color.White
						: Aspose.CAD.Color.FromArgb(ColorTranslator.FromHtml(input.PDFBackColor).ToArgb());
					var options = new PdfOptions
					{
						VectorRasterizationOptions = new CadRasterizationOptions
						{
							PageWidth = input.PDFWidth,
							PageHeight = input.PDFHeight,
							BackgroundColor = backColor
						}
					};
					// The drawing is a single page; a false return stops the job before the save.
					if (!SetProgress(1))
					{
						return MethodResult.Abort;
					}
					image.Save(input.DestPath, options);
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
