/*
 * JSON input naming a PDF, its password, a destination and the list of page numbers to delete;
 * ToString serializes it under the same keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PDFCore.Entity
{
	public class PDFDeletePagesTaskInput : ITaskInput
	{
		[JsonProperty("source_file")]
		public string SourcePath;
		[JsonProperty("pwd")]
		public string Password;
		[JsonProperty("dest_path")]
		public string DestPath;
		[JsonProperty("pages")]
		public List<int> DeletePages;

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
