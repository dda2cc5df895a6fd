/*
 * JSON input listing source PDFs, each FileItem with its own path, password and page numbers, plus
 * one destination; ToString serializes it under the same keys.
 */
using Newtonsoft.Json;

namespace PDFCore.Entity
{
	public class MergeTaskInput : ITaskInput
	{
		[JsonProperty("source_file_list")]
		public FileItem[] SourceFileList;
		[JsonProperty("dest_path")]
		public string DestPath;

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
		public class FileItem
		{
			[JsonProperty("path")]
			public string FilePath;
			[JsonProperty("pwd")]
			public string Password;
			[JsonProperty("pages")]
			public int[] Pages;
		}
	}
}
