/*
 * JSON input for ImageToPDF: image paths combined into one PDF at dest_path, with integer codes
 * for size, direction and margin, a compress switch and a quality; direction 1 with a positive
 * size swaps the page sides.
 */
using Newtonsoft.Json;

namespace PDFCore.Entity
{

	public class ImageToPDFTaskInput : ITaskInput
	{
		[JsonProperty("source_file")]
		public string[] SourceFile;
		[JsonProperty("dest_path")]
		public string DestPath;
		[JsonProperty("compress")]
		public int Compress = 0;
		[JsonProperty("quality")]
		public int Quality = 0;
		[JsonProperty("page_size")]
		public int PageSize = 0;
		[JsonProperty("page_direction")]
		public int PageDirection = -1;
		[JsonProperty("page_margin")]
		public int PageMargin = 0;

		public static ImageToPDFTaskInput Parse(string json)
		{
			return JsonConvert.DeserializeObject<ImageToPDFTaskInput>(json);
		}
		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
