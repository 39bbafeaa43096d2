/*
 * Downloads a web page as a string over HttpWebRequest, using either an encoding the caller gives
 * or one detected from the server. Detection requests the page and reads the charset from the
 * Content-Type header. If the header has none, it downloads the body with the system default
 * encoding and searches the body for a charset declaration. All requests send the same fixed
 * User-Agent, and the downloading overloads also send an Accept-Language header. Each request
 * first turns off Expect100Continue on ServicePointManager, a process-wide setting that affects
 * every later request in the application.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace Ralrotix.Utility.Net
{
    /// <summary>
    /// 获取远程网页内容
    /// </summary>
    public sealed class GetWebPage
    {
        /// <summary>
        /// 根据Url地址返回网页的内容,其中包括网页编码的分析
        /// </summary>
        /// <param name="sUrl">网页的Url地址</param>
        public static string GetWebPageByHttpWeb( string sUrl )
        {
            // The page is requested once or twice to detect the encoding and once more to read it,
            // so one call can make up to three requests.
            return GetWebPageByHttpWeb( sUrl, GetWebPageEncoding( sUrl ) );
        }

        /// <summary>
        /// 根据Url地址返回网页的内容,但字符编码需要自己设置
        /// </summary>
        /// <param name="sUrl">网页的Url地址</param>
        /// <param name="encoding">字符编码</param>
        public static string GetWebPageByHttpWeb( string sUrl, System.Text.Encoding encoding )
        {
            return GetWebPageByHttpWeb( sUrl, encoding, "zh-CN,en-US;q=0.5" );
        }

        /// <summary>
        ///  根据Url地址返回网页的内容,但字符编码和HTTP请求中客户端语言需要自己设置
        /// </summary>
        /// <param name="sUrl">网页的Url地址</param>
        /// <param name="encoding">字符编码</param>
        /// <param name="strAcceptLanguage"> HTTP请求中Accept-Language的客户端语言,多国语言用逗号分隔； 常用值有  "zh-CN,en-US;q=0.5", "zh-cn" </param>
        public static string GetWebPageByHttpWeb( string sUrl, System.Text.Encoding encoding, string strAcceptLanguage)
        {
            System.Net.ServicePointManager.Expect100Continue = false;
            HttpWebRequest webRequest = ( HttpWebRequest )WebRequest.Create( sUrl );
            webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1)";
            webRequest.Headers.Add( "Accept-Language", strAcceptLanguage );

            HttpWebResponse resp = ( HttpWebResponse )webRequest.GetResponse();
            // GetResponse itself throws WebException for error statuses, so this check only turns
            // other non-OK responses, such as 204, into a ConnectFailure exception.
            if ( resp.StatusCode == System.Net.HttpStatusCode.OK )
            {

                StreamReader sr = new StreamReader( resp.GetResponseStream(), encoding );
                string results = sr.ReadToEnd();
                sr.Close();
                resp.Close();

                return results;
            }
            else
            {
                resp.Close();
                throw new WebException( "连接失败", System.Net.WebExceptionStatus.ConnectFailure );
            }

        }

        /// <summary>
        /// 分析返回远程网页编码
        /// </summary>
        /// <param name="sUrl">获取Url地址</param>
        /// <returns>返回编码方式</returns>
        public static System.Text.Encoding GetWebPageEncoding( string sUrl )
        {
            System.Net.ServicePointManager.Expect100Continue = false;
            HttpWebRequest webRequest = ( HttpWebRequest )WebRequest.Create( sUrl );
            webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1)";
            try
            {
                HttpWebResponse resp = ( HttpWebResponse )webRequest.GetResponse();
                if ( resp.StatusCode == System.Net.HttpStatusCode.OK )
                {
                    WebHeaderCollection headers = resp.Headers;

                    for ( int i = 0; i < headers.Count; i++ )
                    {
                        // The header name is compared case-sensitively, so only a header whose
                        // name is exactly "Content-Type" is searched.
                        if ( headers.Keys[ i ].Equals( "Content-Type" ) )
                        {
                            // Captures letters, digits, '_' and '-' after "charset=" and an optional
                            // quote. For example, "text/html; charset=utf-8" gives "utf-8".
                            Regex regex = new Regex( @"charset=[""']?([\w-]*)\.*", RegexOptions.IgnoreCase );
                            Match match = regex.Match( headers[ i ] );
                            if ( match.Success )
                            {
                                resp.Close();
                                // An unknown charset name makes GetEncoding throw, and the catch
                                // below turns that into Encoding.Default.
                                return System.Text.Encoding.GetEncoding( match.Groups[ 1 ].ToString() );
                            }
                        }

                    }
                    resp.Close();
                    // This calls the three-argument overload with a fixed encoding, so it does not
                    // recurse back into detection. The first "charset=" anywhere in the body wins,
                    // whether it is in a meta tag or in ordinary text.
                    string results = GetWebPageByHttpWeb( sUrl, System.Text.Encoding.Default );

                    Regex regex1 = new Regex( @"charset=[""']?([\w-]*)\.*", RegexOptions.IgnoreCase );
                    Match match1 = regex1.Match( results );
                    if ( match1.Success )
                    {
                        return System.Text.Encoding.GetEncoding( match1.Groups[ 1 ].ToString() );
                    }
                }
                else
                {
                    resp.Close();
                }
                return System.Text.Encoding.Default;
            }
            catch
            {
                // Any failure, such as a network error or a failing GetEncoding, yields
                // Encoding.Default instead of an exception.
                return System.Text.Encoding.Default;
            }
        }
    }
}
