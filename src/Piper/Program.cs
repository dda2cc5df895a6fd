/*
 * Runs the worker process. It reads the -server: and -client: arguments, opens the channel through
 * PiperLiner, and then polls it for tasks every 100 ms. Each task with a positive id goes to a
 * TaskDigest, which reports progress and results back over the same connection. Bad arguments or a
 * failed connection end the run after waiting for a line on the console.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PDFCore.App;
using System;
using System.Linq;
using System.Threading;

namespace Piper
{
    /// <summary>
    /// Member names are sent verbatim as the cmd field, so renaming a member changes what is sent
    /// on the wire.
    /// </summary>
    public enum RequestCmd
    {
        get_task,
        notify,
        progress,
    };

    class Program
    { 
        [STAThread]
        static void Main(string[] args)
        {
            WriteLog(string.Format("进程启动，参数：{0}", string.Join(" ", args)));
             
            
            string piperServerName = GetPipeNameFromCmdLine(args);
            int clientID = GetClientIDFromCmdLine(args);

            if (string.IsNullOrEmpty(piperServerName))
            {
                WriteLog("unknown pipe name");
                Console.ReadLine();
                return;
            }

            // GetClientIDFromCmdLine returns 0 for an id that is missing or not numeric, so this
            // one check rejects both.
            if (clientID == 0)
            {
                WriteLog("unknown client id");
                Console.ReadLine();
                return;
            }

            try
            {
                using (PiperLiner pl = new PiperLiner(piperServerName, clientID))
                {
                    if (pl.Init())
                    {
                        JLicense.SetTotal();
                        // The loop has no exit. The inner catch logs any failure from one poll,
                        // such as a reply that is not valid JSON, and the next poll still runs
                        // after the 100 ms pause.
                        while (true)
                        {
                            try
                            {
                                string request;

                                if (pl.RequestTask(out request))
                                {
                                    JObject jReq = JObject.Parse(request);
                                    int taskID = jReq.Value<int>("task_id");
                                    // RequestTask already filters out an id of 0, but a negative
                                    // id also ends up here and is logged as no task.
                                    if (taskID > 0)
                                    {
                                        TaskDigest td = new TaskDigest(taskID, pl);
                                        td.Process(jReq);
                                    }
                                    else
                                    {
                                        WriteLog("无任务");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                WriteLog("error:" + ex.ToString());
                            }
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    else
                    {
                        WriteLog("pipe connect error");
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.ToString());
            }

            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }

        static string GetParmFromCmdLine(string[] args, string parm)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                // Each argument must split into exactly two parts on ':', so "-client:7" gives
                // "-client" and "7". An argument whose value itself contains ':' is skipped, and
                // the first matching argument wins.
                string[] value = arg.Split(':');
                if (value.Length == 2)
                {
                    if (value[0] == "-" + parm)
                    {
                        return value[1];
                    }
                }
            }

            return string.Empty;
        }

        static string GetPipeNameFromCmdLine(string[] args)
        {
            return GetParmFromCmdLine(args, "server");
        }

        static int GetClientIDFromCmdLine(string[] args)
        {
            string id = GetParmFromCmdLine(args, "client");
            int iID;
            if (int.TryParse(id, out iID))
            {
                return iID;
            }
            else
            {
                return 0;
            }
        }

        public static void WriteLog(string msg)
        {
        }

       
    }

    public partial class TaskDigest
    {
        int _TaskID;
        PiperLiner _PiperLiner;

        public TaskDigest(int taskID, PiperLiner pl)
        {
            _TaskID = taskID;
            _PiperLiner = pl;
        }

        public dynamic JCmdType { get; private set; }

        /// <summary>
        /// Reports the page number as the task's progress and turns the bool from PiperLiner into 1
        /// or 0.
        /// </summary>
        int SendProgress(int pageNo, int sourcePtr)
        {
            return _PiperLiner.SendProgress(_TaskID, pageNo) ? 1 : 0;
        }

        void SendResult(int status, int result, string errorInfo)
        {
            _PiperLiner.SendResult(_TaskID, status, result, errorInfo);
        }
    }
}
