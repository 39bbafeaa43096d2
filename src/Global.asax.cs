using System;
using System.Web;
using System.Collections;

using Ralrotix.Utility.Helper;

namespace Ralrotix.Utility
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public class Global : HttpApplication
    {
        /// <summary>
        /// Maps each live SessionID to a number from intUserID, so its Count is the number of
        /// online sessions. It is shared by every request in the application.
        /// </summary>
        public static Hashtable htUser;
        private static ulong intUserID;
        protected void Application_Start(object sender, EventArgs e)
        {
            htUser = new Hashtable();
            intUserID = 10000;
        }

        protected void Application_End(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 系统错误日志
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Application_Error(object sender, EventArgs e)
        {
            try
            {
                ErrorHelper.WriteLog(this);
            }
            finally
            {
                // The redirect is in finally so the user still reaches the error page when writing
                // the log throws.
                Response.Redirect("/Error/Error.html");
            }
        }
        /// <summary>
        /// 用户在线统计开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Session_Start(object sender, EventArgs e)
        {
            // Sessions start on several request threads at once, so the number and the table
            // are changed under one lock.
            lock (htUser.SyncRoot)
            {
                if (!htUser.Contains(Session.SessionID))
                {
                    // Numbers are raised before use, so the first session gets 10001.
                    intUserID++;
                    htUser.Add(Session.SessionID, intUserID);
                }
            }
        }
        /// <summary>
        /// 用户在线统计注销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Session_End(object sender, EventArgs e)
        {
            // Session_End is raised only for in-process session state. Under other session modes
            // entries are not removed here.
            lock (htUser.SyncRoot)
            {
                if (htUser.Contains(Session.SessionID))
                {
                    htUser.Remove(Session.SessionID);
                }
            }
        }
    }
}
