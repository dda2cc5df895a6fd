/*
 * JSON input for compressing a PDF: source, password, destination and an integer level; ToString
 * serializes it under the same keys.
 */
using Newtonsoft.Json;

namespace PDFCore.Entity
{
	public class PDFCompressTaskInput : ITaskInput
	{
		[JsonProperty("source_file")]
		public string SourcePath;
		[JsonProperty("pwd")]
		public string Password;
		[JsonProperty("dest_path")]
		public string DestPath;
		[JsonProperty("level")]
		public int CompressLevel;

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
