/*
 * Works out the client's address for the current HTTP request by trying sources in order: first
 * the forwarded-for header when a proxy is indicated, then REMOTE_ADDR, then UserHostAddress. A
 * later source is consulted only while the result so far is empty or 0.0.0.0.
 */
using System;
using System.Web;

namespace Ralrotix.Utility.Net
{
    /// <summary>
    /// IP 工具类
    /// </summary>
	public sealed class IP
    {
        /// <summary>
        /// 获取用户的IP
        /// </summary>
        /// <returns></returns>
        public static string getUserIP()
        {
            // Requires a current HTTP request; outside one, HttpContext.Current is null.
            HttpContext context = System.Web.HttpContext.Current;
            string returnUserIP = string.Empty;
            // Only the first entry of HTTP_X_FORWARDED_FOR is used. When that entry starts with
            // 192.168., the second entry is taken if one exists, so a header listing a 192.168.
            // address followed by another address yields the second one.
            if (context.Request.ServerVariables["HTTP_VIA"] != null && context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
            {
                returnUserIP = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Split(',')[0].Trim();
                //因为使用了代理,所以取HTTP_X_FORWARDED_FOR
                //HTTP_VIA
                if (returnUserIP.StartsWith("192.168."))
                {
                    if (context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Split(',').Length > 1)
                    {
                        returnUserIP = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Split(',')[1].Trim();
                    }
                }
            }

            if (returnUserIP.Equals("0.0.0.0") || string.IsNullOrEmpty(returnUserIP))
            {
                // The forwarded address is taken only through a proxy (HTTP_VIA); without one the
                // client wrote the header itself.
                if (context.Request.ServerVariables["HTTP_VIA"] != null && context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
                {
                    returnUserIP = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Split(',')[0].Trim();

                    if (returnUserIP.StartsWith("192.168."))
                    {
                        if (context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Split(',').Length > 1)
                        {
                            returnUserIP = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Split(',')[1].Trim();
                        }
                    }
                }
            }

            if (returnUserIP.Equals("0.0.0.0") || string.IsNullOrEmpty(returnUserIP))
            {
                // REMOTE_ADDR is the address of the connection that reached the server, which is
                // the proxy itself when a proxy sits in front.
                if (context.Request.ServerVariables["REMOTE_ADDR"] != null)
                {
                    returnUserIP = context.Request.ServerVariables["REMOTE_ADDR"];
                }
            }

            // UserHostAddress is the last resort, and the method returns its value even if that
            // value is empty.
            if (returnUserIP.Equals("0.0.0.0") || string.IsNullOrEmpty(returnUserIP))
            {
                returnUserIP = context.Request.UserHostAddress.ToString();
            }
            return returnUserIP;
        }
    }
}
