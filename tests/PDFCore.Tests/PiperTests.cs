/*
 * Runs one worker loop against a host process and checks what the host logs. The test starts a
 * Python host script with a unique channel name and a JSON file of six tasks, then a PiperLiner
 * connects as client 7, retrying Init until the host listens. Each task received through
 * RequestTask goes to a new TaskDigest, which runs it and sends progress and notify messages back
 * over the channel. When the host has exited or been killed, its standard output is read: a
 * connect line, then one JSON message per line, which the assertions group by task_id.
 */
using Newtonsoft.Json.Linq;
using Piper;
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace PDFCore.Tests
{
    public class PiperTests
    {
        /// <summary>
        /// The worker's loop behind the licence: tasks from the host stand-in, over the real jkpipe
        /// channel, run by TaskDigest, which reports progress and one notify per task.
        /// </summary>
        [Fact]
        public void WorkerRunsTheHostsTasks()
        {
            string dir = Fixtures.Dir("piper");
            // Three pages, so the page count is 3 and PDF2Txt reports progress three times.
            string pdf = Fixtures.TextPdf(Path.Combine(dir, "in.pdf"), "First page", "Second page", "Third page");
            string txt = Path.Combine(dir, "out", "out.txt");
            // An image task's source_file is a list of pictures.
            string images = Path.Combine(dir, "out", "images.pdf");
            var pictures = new JArray(Fixtures.Picture(Path.Combine(dir, "a.png"), 300, 200, ImageFormat.Png), Fixtures.Picture(Path.Combine(dir, "b.jpg"), 200, 300, ImageFormat.Jpeg));
            var tasks = new JArray(
                Task("GetPageCount", new JObject { ["source_file"] = pdf, ["pwd"] = "" }),
                Task("PDF2Txt", new JObject { ["source_file"] = pdf, ["dest_path"] = txt, ["start_page"] = 1, ["end_page"] = 3 }),
                // Xml2PDF is next to the Convert commands but Convert has no case for it.
                Task("Xml2PDF", new JObject { ["source_file"] = pdf, ["dest_path"] = txt }),
                Task("NoSuchCmd", new JObject()),
                Task("Png2PDF", new JObject { ["source_file"] = pictures, ["dest_path"] = images }),
                Task("GetPageCount", new JObject { ["source_file"] = images }));
            string tasksFile = Path.Combine(dir, "tasks.json");
            File.WriteAllText(tasksFile, tasks.ToString());

            // A new channel name per run keeps runs from meeting each other's host.
            string name = "piper-test-" + Guid.NewGuid().ToString("N");
            // The host gets the channel name and the tasks file; its standard output is redirected
            // so the messages can be checked.
            var psi = new ProcessStartInfo("python3", $"\"{HostScript()}\" {name} \"{tasksFile}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            string[] lines;
            using (var host = Process.Start(psi))
            using (var liner = new PiperLiner(name, 7))
            {
                try
                {
                    // The host may not be listening yet.
                    for (int i = 0; i < 100 && !liner.Init(); i++)
                        Thread.Sleep(100);
                    string request;
                    // RequestTask returns false once the host has no more tasks, which ends the
                    // loop.
                    while (liner.RequestTask(out request))
                    {
                        JObject jReq = JObject.Parse(request);
                        new TaskDigest(jReq.Value<int>("task_id"), liner).Process(jReq);
                    }
                    // The host exits after the last notify.
                    host.WaitForExit(30000);
                }
                finally
                {
                    // A host still waiting for a worker is ended.
                    if (!host.HasExited)
                        host.Kill();
                }
                // Read only after the host has stopped, so all its output is there.
                lines = host.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }

            Assert.Equal("client 7 connected", lines[0]);
            var messages = lines.Skip(1).Select(JObject.Parse).ToList();
            // ToDictionary throws on a repeated task_id, so a task notified twice fails the test;
            // the ids 1 to 6 follow the order of the tasks array.
            var notify = messages.Where(m => (string)m["cmd"] == "notify").ToDictionary(m => (int)m["task_id"]);
            Assert.Equal(6, notify.Count);

            Assert.Equal(0, (int)notify[1]["status"]);
            // Task 1's result is the page count of the three-page file.
            Assert.Equal(3, (int)notify[1]["result"]);

            Assert.Equal(0, (int)notify[2]["status"]);
            string text = File.ReadAllText(txt);
            Assert.Contains("First page", text);
            Assert.Contains("Second page", text);
            Assert.Contains("Third page", text);
            var progress = messages.Where(m => (string)m["cmd"] == "progress" && (int)m["task_id"] == 2);
            // Progress comes once per page, numbered 1 to 3.
            Assert.Equal(new[] { 1, 2, 3 }, progress.Select(m => (int)m["progress"]));

            foreach (int id in new[] { 3, 4 })
            {
                // Xml2PDF and NoSuchCmd are both answered with status 1 and "unknown cmd".
                Assert.Equal(1, (int)notify[id]["status"]);
                Assert.Equal("unknown cmd", (string)notify[id]["info"]);
            }

            Assert.Equal(0, (int)notify[5]["status"]);
            Assert.Equal(0, (int)notify[5]["result"]);
            Assert.Equal(0, (int)notify[6]["status"]);
            // The PDF made from the two pictures has one page per picture.
            Assert.Equal(2, (int)notify[6]["result"]);
        }

        /// <summary>
        /// Builds one task object with the cmd name and its parameters under parm.
        /// </summary>
        static JObject Task(string cmd, JObject parm) => new JObject { ["cmd"] = cmd, ["parm"] = parm };

        /// <summary>stubs/host/host.py, found by walking up from the test assembly's folder.</summary>
        static string HostScript()
        {
            // Checks the base directory, then each parent in turn, up to the root.
            for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string path = Path.Combine(d.FullName, "stubs", "host", "host.py");
                if (File.Exists(path))
                    return path;
            }
            // Reaching the root without finding the script fails the test with the expected
            // relative path.
            throw new FileNotFoundException("stubs/host/host.py");
        }
    }
}
