/*
 * Builds one PDF from a list of image files, one page per image in list order. Each page takes a
 * standard size or the image's pixel size, optionally swapped, with equal margins, and the image
 * is scaled into the margins keeping its aspect ratio and shifted down to sit vertically centered.
 * The document is then optionally optimized and saved to DestPath; exceptions are logged with an
 * image index and returned as Fail.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Pdf;
using Aspose.Pdf.Optimization;
using PDFCore.App;
using PDFCore.Entity;

namespace PDFCore.JConvert
{
	public class ImageToPDF : ConvertBase
	{
		public ImageToPDF(Entity.ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
		{

		}

		public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
		{
			ImageToPDFTaskInput input = (ImageToPDFTaskInput)iInput;
			errorInfo = string.Empty;

			// Runs outside the try, so a failure to create the output folder throws to the caller
			// instead of returning Fail.
			Directory.CreateDirectory(Path.GetDirectoryName(input.DestPath));

			var result = MethodResult.Success;
			int imageIndex = 1;
			try
			{
				using (var doc = new Aspose.Pdf.Document())
				{
					foreach (var file in input.SourceFile)
					{
						Aspose.Pdf.Image image = new Aspose.Pdf.Image();
						image.File = file;
						Aspose.Pdf.Page pdfPage = doc.Pages.Add();
						pdfPage.Paragraphs.Add(image);
						PageSize originImageSize = GetImageOriginPageSize(file);
						PageSize destPageSize = GetPageSize(input.PageSize, originImageSize);
						// Swaps only with a standard size, e.g. 595 × 842 becomes 842 × 595.
						if (input.PageSize > 0 && input.PageDirection == 1)
						{
							destPageSize = new PageSize(destPageSize.Height, destPageSize.Width);
							image.VerticalAlignment = VerticalAlignment.Center;
							image.HorizontalAlignment = HorizontalAlignment.Center;
						}
						double margin = GetMargin(input.PageMargin);
						pdfPage.SetPageSize(destPageSize.Width, destPageSize.Height);
						pdfPage.PageInfo.Margin.Top = margin;
						pdfPage.PageInfo.Margin.Left = margin;
						pdfPage.PageInfo.Margin.Right = margin;
						pdfPage.PageInfo.Margin.Bottom = margin;
						// Fits the image inside the margins keeping its aspect ratio, along the side
						// that meets the margins first.
						PageSize destImageSize = FixedImgPageSize(destPageSize.Width, destPageSize.Height,
								originImageSize.Width, originImageSize.Height, margin);
						image.FixWidth = destImageSize.Width;
						image.FixHeight = destImageSize.Height;
						// Puts the image's middle at the page's middle: page height 842, margin 30
						// and image height 267.5 give 421 − 30 − 133.75 = 257.25.
						image.Margin.Top = (destPageSize.Height / 2 - margin - image.FixHeight / 2);
						if (image.Margin.Top < 0)
						{
							image.Margin.Top = 0;
						}
						// imageIndex rises only after a page is finished, so the logged index is
						// the failing image's 1-based position, or the count plus one if
						// optimizing or saving fails.
						if (!SetProgress(imageIndex++))
						{
							return MethodResult.Abort;
						}
					}
					if (input.Compress > 0)
					{
						// Called with false, so images are not recompressed; the other
						// optimization options still apply.
						Compress(doc, false, input.Quality);
					}
					doc.Save(input.DestPath);
				}

			}
			catch (Exception exp)
			{
				errorInfo = exp.Message;
				JLog.WriteLog(exp.ToString() + "index:" + imageIndex.ToString());
				result = MethodResult.Fail;
			}
			return result;
		}

		/// <summary>
		/// e.g. page 600 × 800, margin 0, image 300 × 600: ratio 2 ≥ 800/600, so height 800 and
		/// width 400; a relatively wider image fills the width instead.
		/// </summary>
		private static PageSize FixedImgPageSize(double pageWidth, double pageHeight, double imgWidth, double imgHeight, double margin)
		{
			Double fixedWidth = 0.0;
			Double fixedHeight = 0.0;
			if (imgHeight / imgWidth >= (pageHeight - margin * 2) / (pageWidth - margin * 2))
			{
				fixedHeight = pageHeight - margin * 2;
				fixedWidth = imgWidth / imgHeight * fixedHeight;
			}
			else
			{
				fixedWidth = pageWidth - margin * 2;
				fixedHeight = imgHeight / imgWidth * fixedWidth;
			}

			return new PageSize((float)fixedWidth, (float)fixedHeight);
		}
		private static PageSize GetImageOriginPageSize(string file)
		{
			using (var img = System.Drawing.Image.FromFile(file))
			{
				return new PageSize(img.Width, img.Height);
			}
		}

		/// <summary>
		/// Reads the file fully into memory and returns a copy of the decoded bitmap, so it
		/// outlives the stream closed in finally; decode errors are logged with the file name and
		/// rethrown.
		/// </summary>
		private static Bitmap FileToBitmap(string fileName)
		{
			FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			byte[] buff = new byte[fs.Length];
			fs.Read(buff, 0, buff.Length);
			fs.Close();
			Stream stream = new MemoryStream(buff);
			stream.Read(buff, 0, buff.Length);
			stream.Seek(0, SeekOrigin.Begin);
			try
			{
				return new Bitmap(new Bitmap(stream));
			}
			catch (ArgumentNullException exp)
			{
				JLog.WriteLog("FileToBitmap:" + fileName + exp.ToString());
				throw exp;
			}
			catch (ArgumentException exp)
			{
				JLog.WriteLog("FileToBitmap:" + fileName + exp.ToString());
				throw exp;
			}
			finally
			{
				stream.Close();
			}
		}
		/// <summary>
		/// Codes other than A1 through A6 keep the image's own pixel size.
		/// </summary>
		private static PageSize GetPageSize(int pageSizeType, PageSize originPageSize)
		{
			switch (pageSizeType)
			{
				case (int)PDF.PageSizeType.A1:
					{
						return PageSize.A1;
					}

				case (int)PDF.PageSizeType.A2:
					{
						return PageSize.A2;
					}

				case (int)PDF.PageSizeType.A3:
					{
						return PageSize.A3;
					}

				case (int)PDF.PageSizeType.A4:
					{
						return PageSize.A4;
					}

				case (int)PDF.PageSizeType.A5:
					{
						return PageSize.A5;
					}

				case (int)PDF.PageSizeType.A6:
					{
						return PageSize.A6;
					}

				default:
					return originPageSize;
			}
		}
		/// <summary>
		/// Middle gives 30 and Large 60 on all four sides; any other code gives 0.
		/// </summary>
		private static double GetMargin(int marginType)
		{
			switch (marginType)
			{
				case (int)PDF.PageMargin.Middle:
					{
						return 30;
					}

				case (int)PDF.PageMargin.Large:
					{
						return 60;
					}

				default:
					return 0;
			}
		}
		internal static void Compress(Aspose.Pdf.Document doc, bool compressImage, int imageQuality)
		{
			OptimizationOptions oo = new OptimizationOptions();
			oo.ImageCompressionOptions.CompressImages = compressImage;  //是否压缩图片
			oo.ImageCompressionOptions.ImageQuality = imageQuality;    //设置压缩图片质量

			oo.RemoveUnusedObjects = true;  //去除未引用对象
			oo.RemoveUnusedStreams = true;  //去除未度过的流
			oo.LinkDuplcateStreams = true;
			oo.AllowReusePageContent = true;

			//选择压缩图片算法
			oo.ImageCompressionOptions.Version = ImageCompressionVersion.Jpeg2;
			doc.OptimizeResources(oo);
		}
	}
}
