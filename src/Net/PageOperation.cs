/*
 * Replaces the current response with a small HTML page whose load handler submits a form, so the
 * browser re-sends the given fields as a POST to another address.
 */
using System.Web;
using System.Collections.Specialized;
using System.Text;
using System.Web.SessionState;

namespace Ralrotix.Utility.Net
{
    /// <summary>
    /// 页面动作
    /// </summary>
    public class PageOperation
    {
        /// <summary>
        /// 利用ASP.NET内部4096Byte的Buffer强制保证页面上所有变量自动以POST方式提交
        /// </summary>
        /// <param name="strAction">表单提交的目标页</param>
        /// <param name="nvc">以键值对方式保存的隐藏域变量（隐藏域名称为集合的Key；值为集合的Value）</param>
        public static void PagePost(string strAction, NameValueCollection nvc)
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.Append("<script language=\"javascript\" type=\"text/javascript\">");
            sbHtml.Append("     function page_onload()");
            sbHtml.Append("     {");
            sbHtml.Append("         document.getElementById('form1').submit();");
            sbHtml.Append("     }");
            sbHtml.Append("</script>");
            sbHtml.Append("<body onload=\"page_onload()\">");
            sbHtml.AppendFormat("     <form id=\"form1\" action=\"{0}\" method=\"post\">", strAction);
            // With a null or empty collection, the form posts no fields.
            if (nvc != null && nvc.Count > 0)
            {
                foreach (string k in nvc.AllKeys)
                {
                    // Key and value are both HTML-attribute-encoded, so quotes or angle brackets
                    // in them stay inside their attributes.
                    sbHtml.AppendFormat("         <input type=\"hidden\" name=\"{0}\" value=\"{1}\">", HttpUtility.HtmlAttributeEncode(k), HttpUtility.HtmlAttributeEncode(nvc[k].ToString()));
                }
            }
            sbHtml.Append("     </form>");
            sbHtml.Append("</body>");
            // Anything already buffered is discarded first. End then stops the request, so code
            // after a call to PagePost does not run.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Write(sbHtml.ToString());
            HttpContext.Current.Response.End();
        }
    }
}
