/*
 * Appends a line of bracketed local time followed by the message to jikepdfcore.log in a JKLog
 * folder beside the running executable, and does nothing when that folder is missing; each call
 * opens and closes the file.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace PDFCore.App
{
	public class JLog
	{
		public static void WriteLog(string logMsg)
		{
			string fileName = Process.GetCurrentProcess().MainModule.FileName;
			string filePath = Path.GetDirectoryName(fileName) + "/JKLog/";
			if (!Directory.Exists(filePath))
			{
				return;
			}
			string logfilepath = Path.Combine(filePath, "jikepdfcore.log");
			string logmsg = string.Format("[{0:yyyy-MM-dd HH:mm:ss}]{1}", DateTime.Now, logMsg);
			using (var sw = new StreamWriter(logfilepath, true))
			{
				sw.WriteLine(logmsg);
			}
		}
	}
}
