/*
 * TaskInput's source, password, destination and page range, plus a JSON merge flag.
 */
using Newtonsoft.Json;

namespace PDFCore.Entity
{
	public class PDFToImageTaskInput : TaskInput
	{
		[JsonProperty("merge")]
		public bool Merge;
	}
}
