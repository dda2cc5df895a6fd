/*
 * JSON job settings for a CAD-to-PDF conversion; Parse reads them and ToString writes them back
 * under the same keys, and width and height stay 1600 when the JSON omits them.
 */
using Newtonsoft.Json;

namespace PDFCore.Entity
{
	public class CadToPDFTaskInput : ITaskInput
	{
		[JsonProperty("source_file")]
		public string SourceFile;
		[JsonProperty("dest_path")]
		public string DestPath;
		[JsonProperty("bgcolor")]
		public string PDFBackColor;
		[JsonProperty("width")]
		public int PDFWidth = 1600;
		[JsonProperty("height")]
		public int PDFHeight = 1600;

		public static CadToPDFTaskInput Parse(string json)
		{
			return JsonConvert.DeserializeObject<CadToPDFTaskInput>(json);
		}

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
