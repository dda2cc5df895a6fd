/*
 * Wraps a native channel library as a JSON request and reply client. Init opens the channel with
 * the stored server name and client ID, and it has to succeed before any request is made. Each
 * public request builds a JObject and passes its text to Send, which writes UTF-8 bytes and reads
 * back a reply of the length that Request reports. RequestTask polls for work, SendProgress checks
 * a status flag in the reply, SendResult ignores its reply, and Dispose closes the channel.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PDFCore.App;
using System;
using System.Text;

namespace Piper
{
    public class PiperLiner : IDisposable
    {
        /// <summary>
        /// These are kept only so Init can pass them to ConnectChannel, because the constructor
        /// opens nothing.
        /// </summary>
        string _PiperServerName;
        int _ClientID;

        [System.Runtime.InteropServices.DllImport("jkpipe.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern int ConnectChannel(StringBuilder strName, int clientID);

        [System.Runtime.InteropServices.DllImport("jkpipe.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern void CloseChannel();

        [System.Runtime.InteropServices.DllImport("jkpipe.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern int Request(byte[] buffer, int size);

        [System.Runtime.InteropServices.DllImport("jkpipe.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern int GetResponse(byte[] buf, int len);
        public PiperLiner(string piperServerName, int clientID)
        {
            _PiperServerName = piperServerName;
            _ClientID = clientID;
        }

        public bool Init()
        {
           int i = ConnectChannel(new StringBuilder(_PiperServerName), _ClientID);
            // Only a return of 1 counts as connected, and any other value is treated as failure.
            if (i == 1)
            {
                Program.WriteLog(string.Format("连接成功...{0},{1}", _PiperServerName, _ClientID));
                return true;
            }
            else
            {
                Program.WriteLog(  "连接失败...");
                return false;
            }
        }

        private string Send(string info)
        {
            byte[] req = UTF8Encoding.UTF8.GetBytes(info);

            // Request returns the reply length, which sizes the buffer that GetResponse fills
            // next, so the two calls must stay in this order. A length of 0 or less means the
            // exchange failed.
            int len = Request(req, req.Length);
            if (len > 0)
            {
                Program.WriteLog("发送成功：" + info);

                byte[] buf = new byte[len];
                GetResponse(buf, len);
                string re = Encoding.UTF8.GetString(buf, 0, len);
                Program.WriteLog("收到：" + re);
                return re;
            }
            else
            {
                Program.WriteLog("发送失败：" + info);
                // Callers treat this empty string as failure.
                return string.Empty;
            }
        }

        public bool RequestTask(out string taskParm)
        {
            JObject query = new JObject();
            query.Add("task_id", 0);
            // ToString("G") yields the enum member name, so the cmd sent is "get_task".
            query.Add("cmd", RequestCmd.get_task.ToString("G"));

            string re = Send(query.ToString());
            if (!string.IsNullOrEmpty(re))
            {
                JObject obj = JObject.Parse(re);
                // Value<string> turns a numeric 0 into "0", so a task_id of 0 means there is no
                // work. Any other id, for example 12, hands the whole reply text back to the
                // caller.
                if (obj.Value<string>("task_id") != "0")
                {
                    JLog.WriteLog("新任务：" + re);
                    taskParm = re;
                    return true;
                }
                else
                {
                    taskParm = string.Empty;
                    return false;
                }
            }
            else
            {
                taskParm = string.Empty;
                return false;
            }
        }

        public bool SendProgress(int taskID, int progress)
        {
            JObject query = new JObject();
            query.Add("task_id", taskID);
            query.Add("cmd", RequestCmd.progress.ToString("G"));
            query.Add("progress", progress);

            string re = Send(query.ToString());
            if (!string.IsNullOrEmpty(re))
            {
                JObject obj = JObject.Parse(re);
                // Only a status of 1 counts as accepted. A missing status gives null, so the
                // method returns false.
                if (obj.Value<string>("status") == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public void SendResult(int taskID, int status, int result, string errorInfo)
        {
            JObject notify = new JObject();
            notify.Add("task_id", taskID);
            notify.Add("cmd", RequestCmd.notify.ToString("G"));
            notify.Add("status", status);
            notify.Add("info", errorInfo);
            notify.Add("result", result);

            // The reply is discarded, so a failed notice shows up only in the log written by Send.
            Send(notify.ToString());
        }

        public void Dispose()
        {
            CloseChannel();
        }
    }
}
