/*
 * Cancels fax jobs on remote fax agents, one list entry per job. Each entry is split on "||" into
 * a host with an optional port, a job ID, an sid and an https flag. The job is then cancelled
 * through a FaxAgentCall that is disposed after use. Any failure is logged and the loop moves on
 * to the next entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using FXC3.Entity.Msg;

namespace SelreLio.App_Code
{
    /// <summary>
    /// Summary description for Msg
    /// </summary>
    public class Msg
    {

        public static void CancelFax(List<string> list)
        {
            string ip;
            string port;
            int jobID;
            string sid;
            bool isHttps;
            foreach (var fax in list)
            {
                try
                {
                    // Fewer than four parts, or a non-numeric job ID or non-boolean flag, throws
                    // here and is logged.
                    var arr = fax.Split(new string[] { "||" }, StringSplitOptions.None); //127.0.0.1:2373||131234
                    ip = arr[0].Trim();
                    jobID = Convert.ToInt32(arr[1].Trim());
                    sid = arr[2].Trim();
                    isHttps = Convert.ToBoolean(arr[3].Trim());

                    // Port 2373 is used when the host part has no colon. For example, "srv:4000"
                    // splits into host "srv" and port "4000".
                    port = "2373";
                    if (ip.Contains(":"))
                    {//127.0.0.1:2373||131234
                        port = ip.Substring(ip.IndexOf(":")).TrimStart(':');
                        ip = ip.Substring(0, ip.IndexOf(":")).TrimEnd(':');
                    }

                    using (FaxAgentCall call = new FaxAgentCall(ip, port, isHttps))
                    {
                        call.CancelFax(jobID);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged at Level4 under Web_Application, and the remaining entries
                    // are still processed.
                    FXC3.Log.LoggerManager.LogError(ex, FXC3.Log.ErrorGroup.Web_Application, FXC3.Log.ErrorLevel.Level4);
                }
            }
        }
    }
}
