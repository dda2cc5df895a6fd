/*
 * JSON input of source file, password, destination file and page range, read by the Word, Excel
 * and PowerPoint converters, which turn a non-positive StartPage into 1 and cap EndPage.
 */
using Newtonsoft.Json;

namespace PDFCore.Entity
{
	public class TaskInput : ITaskInput
	{
		[JsonProperty("source_file")]
		public string SourceFile;
		[JsonProperty("pwd")]
		public string Password;
		[JsonProperty("dest_path")]
		public string DestPath;
		[JsonProperty("start_page")]
		public int StartPage;
		[JsonProperty("end_page")]
		public int EndPage;

		public static TaskInput Parse(string json)
		{
			return JsonConvert.DeserializeObject<TaskInput>(json);
		}
		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
