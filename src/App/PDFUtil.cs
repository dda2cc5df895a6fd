/*
 * Shared helpers for the converters: deciding whether a PDF is mostly image-like pages, mapping
 * extensions and commands to file types and output names, and opening Word, Excel, PowerPoint and
 * PDF sources through Aspose. Each open method first tests the source with an append-mode open
 * and, if that fails, loads a size-tagged copy from a pdfconvert temp folder instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Aspose.Pdf;
using Aspose.Pdf.Text;
using PDFCore.Entity;
using WordsDoc = Aspose.Words.Document;

using Workbook = Aspose.Cells.Workbook;
using Presentation = Aspose.Slides.Presentation;

namespace PDFCore.App
{
	public class PDFUtil
	{
		internal static bool IsImagePDF(string sourceFile, string pwd)
		{
			Document doc = null;
			if (string.IsNullOrEmpty(pwd))
			{
				doc = new Document(sourceFile);
			}
			else
			{
				doc = new Document(sourceFile, pwd);
			}
			var dic = new Dictionary<string, int>();
			int imagedNum = 0;
			int pageNum = 0;
			using (doc)
			foreach (Page page in doc.Pages)
			{
				string strText;
				try
				{
					strText = GetPageText(page);
				}
				catch (Exception)
				{
					continue;
				}

				if (IsImagePage(strText, dic))
				{
					++imagedNum;
				}
				++pageNum;
				// Only pages whose text was read are counted, so at most 16 such pages are
				// examined.
				if (pageNum > 15)
				{
					//超过15页
					break;
				}
			}

			// At least half must be image-like, e.g. 8 of 16; with no counted pages the ratio is
			// NaN and the result is false.
			if (imagedNum * 1.0 / pageNum >= 0.5)
			{
				return true;
			}

			return false;
		}
		/// <summary>
		/// Removes NUL, CR, LF and spaces, so length tests and matching ignore layout.
		/// </summary>
		protected static string GetPageText(Page page)
		{
			var text = new TextAbsorber();
			page.Accept(text);

			string strText = text.Text;
			strText = strText.Replace("\0", "");
			strText = strText.Replace("\r", "");
			strText = strText.Replace("\n", "");
			return strText.Replace(" ", "");
		}
		/// <summary>
		/// Text of 10 or fewer characters counts as image-like outright; longer text counts only
		/// when IsCalcSimilar finds it repeated.
		/// </summary>
		protected static bool IsImagePage(string strPageText, Dictionary<string, int> dic)
		{
			if (strPageText.Length > 10)
			{
				return IsCalcSimilar(strPageText, dic);
			}
			else
			{
				return true;
			}
		}
		/// <summary>
		/// Returns true once the same or a near-identical text reaches a count above 2, i.e. on its
		/// third occurrence across pages; dic persists across the calls for one document. Text that
		/// matches nothing is added with count 1.
		/// </summary>
		protected static bool IsCalcSimilar(string strText, Dictionary<string, int> dic)
		{
			bool reval = false;
			if (dic.ContainsKey(strText))
			{
				dic[strText]++;
				if (dic[strText] > 2)
				{
					reval = true;
				}

			}
			else
			{
				// Trims two characters from the end or the start; e.g. ABCDEFGHIJKL gives
				// ABCDEFGHIJ and CDEFGHIJKL, and a 12-character key containing either is counted,
				// being longer than 10 and shorter than 20.
				string strSmall = strText.Substring(0, strText.Length - 2);
				string strBig = strText.Substring(2, strText.Length - 2);
				foreach (var key in dic.Keys)
				{
					if (key.Length > strSmall.Length && key.Length < strSmall.Length * 2 && key.Contains(strSmall))
					{
						dic[key]++;
						if (dic[key] > 2) { reval = true; }
						// Stops at the first matching key, so at most one key is counted and the
						// text itself is not added.
						return reval;
					}
					if (key.Length > strBig.Length && key.Length < strBig.Length * 2 && key.Contains(strBig))
					{
						dic[key]++;
						if (dic[key] > 2) { reval = true; }
						return reval;
					}
				}

				dic.Add(strText, 1);
			}
			return reval;
		}

		/// <summary>
		/// True when over 40% of characters fall outside printable ASCII, Latin-1 supplement, CJK
		/// ideographs, general punctuation and CJK symbols; e.g. 5 of 10 gives 0.5, which is true.
		/// Empty text gives NaN, which is false.
		/// </summary>
		protected static bool IsUnknownText(string strText)
		{
			int specialCount = 0;
			char[] cArr = strText.ToCharArray();
			for (int i = 0; i < strText.Length; ++i)
			{
				char c = cArr[i];
				if (!(c >= 32 && c <= 126))
				{
					if (!(c >= 160 && c <= 255))
					{
						if (!(c >= 19968 && c <= 40907))
						{
							if (!(c >= 8192 && c <= 8303))
							{
								if (!(c >= 12288 && c <= 12351))
								{
									++specialCount;
								}
							}
						}
					}
				}
			}

			return (specialCount * 1.0 / strText.Length) > 0.4;
		}

		/// <summary>
		/// Decided by the lowercased extension alone; anything unlisted, including a name with no
		/// extension, is Unknown.
		/// </summary>
		internal static Entity.JFileType GetFileType(string file)
		{
			string ext = Path.GetExtension(file).ToLower();

			if (ext == ".pdf")
			{
				return JFileType.PDF;
			}
			else if (ext == ".doc" || ext == ".docx")
			{
				return JFileType.Word;
			}
			else if (ext == ".xlsx" || ext == ".xls")
			{
				return JFileType.Excel;
			}
			else if (ext == ".ppt" || ext == ".pptx")
			{
				return JFileType.Ppt;
			}
			else if (ext == ".txt")
			{
				return JFileType.Txt;
			}
			else if (ext == ".jpeg" || ext == ".jpg" || ext == ".gif" || ext == ".png" || ext == ".bmp" || ext == ".tif")
			{
				return JFileType.Image;
			}
			return JFileType.Unknown;
		}
		/// <summary>
		/// Creates destPath if absent; e.g. Doc2PDF with report.doc yields report.pdf inside
		/// destPath, while an unmapped command yields a name with no extension.
		/// </summary>
		public static string GetDestFile(JCmdType cmd, string sourceFile, string destPath)
		{
			if (!Directory.Exists(destPath))
			{
				Directory.CreateDirectory(destPath);
			}
			string ext = GetExtByCmdType(cmd);
			return Path.Combine(destPath, Path.GetFileNameWithoutExtension(sourceFile) + ext);
		}

		internal static string GetExtByCmdType(JCmdType cmd)
		{
			string ext = string.Empty;
			switch (cmd)
			{
				case JCmdType.Cad2PDF:
				case JCmdType.Doc2PDF:
				case JCmdType.Docx2PDF:
				case JCmdType.Xls2PDF:
				case JCmdType.Xlsx2PDF:
				case JCmdType.Jpg2PDF:
				case JCmdType.Png2PDF:
				case JCmdType.Bmp2PDF:
				case JCmdType.Ppt2PDF:
				case JCmdType.Pptx2PDF:
					ext = ".pdf";
					break;
				case JCmdType.PDF2Bmp:
					ext = ".bmp";
					break;
				case JCmdType.PDF2Doc:
					ext = ".doc";
					break;
				case JCmdType.PDF2Docx:
					ext = ".docx";
					break;
				case JCmdType.PDF2Gif:
					ext = ".gif";
					break;
				case JCmdType.PDF2Jpg:
					ext = ".jpg";
					break;
				case JCmdType.PDF2Png:
					ext = ".png";
					break;
				case JCmdType.PDF2Pptx:
					ext = ".pptx";
					break;
				case JCmdType.PDF2Tif:
					ext = ".tif";
					break;
				case JCmdType.PDF2Txt:
					ext = ".txt";
					break;
				case JCmdType.PDF2XLS:
					ext = ".xls";
					break;
				case JCmdType.PDF2Xlsx:
					ext = ".xlsx";
					break;
				case JCmdType.PDF2Xml:
					ext = ".xml";
					break;
				case JCmdType.PDF2Cad:
					ext = ".dwg";
					break;
				default:
					break;
			}

			return ext;
		}

		/// <summary>
		/// A source that cannot be opened for append, such as a locked or read-only file, is loaded
		/// from a temp copy; the password is used only when non-empty.
		/// </summary>
		internal static Workbook GetWorkbook(string path, string password)
		{
			string destPath = path;
			if (!IsFileWritable(destPath))
			{
				destPath = CopyToTempFolder(destPath);
			}
			if (string.IsNullOrEmpty(password))
			{
				return new Workbook(destPath);
			}
			else
			{
				return new Workbook(destPath, new Aspose.Cells.LoadOptions()
				{
					Password = password
				});
			}
		}
		internal static Presentation GetPresentation(string path, string password)
		{
			string destPath = path;
			if (!IsFileWritable(destPath))
			{
				destPath = CopyToTempFolder(destPath);
			}
			if (string.IsNullOrEmpty(password))
			{
				return new Presentation(destPath);
			}
			else
			{
				return new Presentation(destPath, new Aspose.Slides.LoadOptions()
				{
					Password = password
				});
			}
		}
		internal static Aspose.Words.Document GetWordDocument(string path, string pass)
		{
			string destPath = path;
			if (!IsFileWritable(destPath))
			{
				destPath = CopyToTempFolder(destPath);
			}
			if (string.IsNullOrEmpty(pass))
			{
				return new WordsDoc(destPath, new Aspose.Words.LoadOptions());
			}
			else
			{
				return new WordsDoc(destPath, new Aspose.Words.LoadOptions(pass));
			}
		}
		internal static Document GetPDFDocument(string path, string pass)
		{
			string destPath = path;
			if (!IsFileWritable(destPath))
			{
				destPath = CopyToTempFolder(destPath);
			}
			if (string.IsNullOrEmpty(pass))
			{
				return new Document(destPath);
			}
			else
			{
				return new Document(destPath, pass);
			}
		}
		/// <summary>
		/// Append mode creates a missing file, so a nonexistent path becomes an empty file and
		/// reports true; any exception gives false.
		/// </summary>
		public static bool IsFileWritable(string path)
		{
			bool bReval = false;
			try
			{
				FileStream fs = new FileStream(path, FileMode.Append);
				fs.Close();
				bReval = true;
			}
			catch (Exception)
			{
				bReval = false;
			}

			return bReval;
		}
		/// <summary>
		/// Placed under TEMP; if that variable is unset, the null concatenates as empty and the
		/// folder becomes /pdfconvert/ at the root.
		/// </summary>
		public static string GetTempDirectory()
		{
			string strTempLocation = Environment.GetEnvironmentVariable("TEMP");
			string strTempFolder = strTempLocation + "/pdfconvert/";
			Directory.CreateDirectory(strTempFolder);
			return strTempFolder;
		}
		/// <summary>
		/// Returns the path unchanged when the file is missing, is 100 MiB (104857600 bytes) or
		/// larger, or when any step throws.
		/// </summary>
		public static string CopyToTempFolder(string path)
		{
			string destfilename = path;
			try
			{
				string tempDir = GetTempDirectory();
				if (File.Exists(path))
				{
					FileInfo fileInfo = new FileInfo(path);
					if (fileInfo.Length < 104857600)
					{

						// Size is added to the name; the copy is made afresh each time, so another
						// file of the same name and size never stands in for this one.
						string newfilename = Path.GetFileNameWithoutExtension(path) + "_" + fileInfo.Length + fileInfo.Extension;
						// e.g. report.xlsx of 2048 bytes becomes report_2048.xlsx; CopyTo with
						// true overwrites an earlier copy.
						string newfilepath = tempDir + "\\" + newfilename;
						fileInfo.CopyTo(newfilepath, true);
						destfilename = newfilepath;
					}
				}

			}
			catch (Exception) { }
			return destfilename;
		}
	}
}
