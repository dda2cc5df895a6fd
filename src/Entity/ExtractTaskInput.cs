/*
 * Holds the source path, password, destination and page numbers of an extract job as JSON fields;
 * ToString serializes them under the same keys.
 */
using Newtonsoft.Json;

namespace PDFCore.Entity
{
	public class ExtractTaskInput : ITaskInput
	{
		[JsonProperty("source_file")]
		public string SourcePath;
		[JsonProperty("pwd")]
		public string Password;
		[JsonProperty("dest_path")]
		public string DestPath;
		[JsonProperty("pages")]
		public int[] ExtractPages;

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
