/*
 * JSON input for a watermark job: the source PDF and its password, the destination, the target
 * pages, the watermark file path, and the opacity, x/y position and rotation; ToString serializes
 * it under the same keys.
 */
using Newtonsoft.Json;

namespace PDFCore.Entity
{
	public class PDFAddWatermarkTaskInput : ITaskInput
	{
		[JsonProperty("source_file")]
		public string SourcePath;
		[JsonProperty("pwd")]
		public string Password;
		[JsonProperty("dest_path")]
		public string DestPath;
		[JsonProperty("pages")]
		public int[] Pages;
		[JsonProperty("water_path")]
		public string WaterMarkPath;
		[JsonProperty("opacity")]
		public float Opacity;
		[JsonProperty("x")]
		public int X;
		[JsonProperty("y")]
		public int Y;
		[JsonProperty("rotate")]
		public int Rotate;

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
