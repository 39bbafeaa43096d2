/*
 * Appends error records to a daily XML log under an ErrorLog folder, with one file per day inside
 * year and month subfolders. Each WriteLog call loads the day's file or starts a new one with an
 * Error root, adds an error element whose child elements hold details of the failure, and saves
 * the whole document again. The HTTP overloads also record request details and the caller's
 * address from IP.getUserIP. The overload without a context writes under the application's base
 * directory and never lets its own failures escape.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Ralrotix.Utility.Net;

namespace Ralrotix.Utility.Helper
{
    public class ErrorHelper
    {

        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="app">An <see cref="HttpApplication"/>    that represents the current application.</param>
        public static void WriteLog(HttpApplication app)
        {
            // Logs the innermost exception behind the application's last server error.
            WriteLog(app.Server.GetLastError().GetBaseException(), app.Context);
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="ex">An <see cref="Exception"/>   that represents the error.</param>
        /// <param name="Context">An <see cref="HttpContext"/>     that represents the context of the error.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void WriteLog(Exception ex, HttpContext Context)
        {
            // Because the method is marked Synchronized, calls on the class run one at a time, so
            // two errors cannot load and save the same day's file at once.
            var date = DateTime.UtcNow.ToLocalTime();

            // MapPath resolves the path from the site root; the month folder uses the plain number
            // (3, not 03), while the file name uses the padded yyyyMMdd form.
            string url = Context.Server.MapPath("/ErrorLog/" + date.Year + "/" + date.Month + "/" + date.ToString("yyyyMMdd") + ".xml");
            XmlDocument doc = new XmlDocument();
            XmlNode root = null;

            if (!File.Exists(url))
            {
                // A new file gets an XML declaration and an empty Error root. The folder is
                // created here because Save below needs it to exist.
                XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.InsertBefore(declaration, doc.DocumentElement);
                root = doc.CreateElement("Error");
                doc.AppendChild(root);

                string path = Path.GetDirectoryName(url);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

            }
            else
            {
                doc.Load(url);
                // An existing file is reloaded, so the new record is added after the records
                // already in it.
                root = doc.SelectSingleNode("Error");
            }

            Dictionary<string, string> exceptions = new Dictionary<string, string>();
            exceptions.Add("url", Context.Request.Url.ToString());
            // Both the raw REMOTE_ADDR and the address chosen by IP.getUserIP are logged, so a
            // request that came through a proxy shows both.
            exceptions.Add("ip", Context.Request.ServerVariables["REMOTE_ADDR"]);
            exceptions.Add("message", ex.Message);
            exceptions.Add("source", ex.StackTrace);
            exceptions.Add("datetime", DateTime.UtcNow.ToLocalTime().ToString());

            // The referrer and the user name are added only when present, so those child elements
            // can be missing from a record.
            if (Context.Request.UrlReferrer != null)
            {
                exceptions.Add("urlreferrer", Context.Request.UrlReferrer.ToString());
            }

            if (!string.IsNullOrEmpty(Context.User.Identity.Name))
            {
                exceptions.Add("username", Context.User.Identity.Name);
            }
            exceptions.Add("UserIP", IP.getUserIP());
            exceptions.Add("useragent", Context.Request.UserAgent);

            // Each dictionary key becomes the name of a child element under a new error element,
            // with its value as the element's text.
            XmlNode errdoc = doc.CreateElement("error");

            foreach (KeyValuePair<string, string> item in exceptions)
            {
                XmlNode childrenNode = doc.CreateElement(item.Key);
                childrenNode.InnerText = item.Value;
                errdoc.AppendChild(childrenNode);
            }

            root.AppendChild(errdoc);

            // The whole document is rewritten on every call, so the cost of logging grows with the
            // number of errors logged that day.
            doc.Save(url);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void WriteLog(Exception ex)
        {
            try
            {
                // Uses the same daily layout as the overload above, but builds the path from the
                // application base directory so it works without an HTTP context. It records the
                // exception type instead of request details.
                var date = DateTime.UtcNow.ToLocalTime();

                string url = AppDomain.CurrentDomain.BaseDirectory+"ErrorLog\\" + date.Year + "\\" + date.Month + "\\" + date.ToString("yyyyMMdd") + ".xml";
                XmlDocument doc = new XmlDocument();
                XmlNode root = null;

                if (!File.Exists(url))
                {
                    XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                    doc.InsertBefore(declaration, doc.DocumentElement);
                    root = doc.CreateElement("Error");
                    doc.AppendChild(root);

                    string path = Path.GetDirectoryName(url);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                }
                else
                {
                    doc.Load(url);
                    root = doc.SelectSingleNode("Error");
                }

                Dictionary<string, string> exceptions = new Dictionary<string, string>();

                exceptions.Add("type", ex.GetType().Name);
                exceptions.Add("message", ex.Message);
                exceptions.Add("source", ex.StackTrace);
                exceptions.Add("datetime", DateTime.UtcNow.ToLocalTime().ToString());

                XmlNode errdoc = doc.CreateElement("error");

                foreach (KeyValuePair<string, string> item in exceptions)
                {
                    XmlNode childrenNode = doc.CreateElement(item.Key);
                    childrenNode.InnerText = item.Value;
                    errdoc.AppendChild(childrenNode);
                }

                root.AppendChild(errdoc);

                doc.Save(url);
            }
            catch (Exception e)
            {
                // If writing the XML log fails, the failure message is appended to
                // ErrorLog/error.log; if that also fails the error is dropped, so this method
                // never throws.
                try
                {
                    System.IO.File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + @"ErrorLog/error.log", e.Message + Environment.NewLine);
                }
                catch
                { }
            }

        }
    }
}
