/*
 * Text helpers for HTML: they strip tags from markup, escape angle brackets, and turn escaped
 * brackets and caller-chosen separators back into markup or plain text. The escaping and
 * unescaping methods rewrite one occurrence at a time and rescan from the start each time, so cost
 * grows with length times occurrences. The static Html property is shared by every caller in the
 * process and feeds the parameterless RemoveHtml, so it has to be set right before that call.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;

namespace Ralrotix.Utility.Text
{
    /// <summary>
    /// 用于解析提取Html的工具类
    /// </summary>
    public static class HtmlHelper
    {
        /// <summary>
        /// Html代码
        /// </summary>
        public static string Html { get; set; }
        /// <summary>
        /// 这里是静态的所以必须调用之前要初始化Html属性
        /// 过滤Html中的html代码
        /// </summary>
        /// <returns></returns>
        public static string RemoveHtml( )
        {
            return RemoveHtml( Html );
        }

        /// <summary>
        /// 过滤html中的html代码
        /// </summary>
        /// <param name="html">html代码</param>
        /// <returns></returns>
        public static string RemoveHtml( string html )
        {
            // Null and empty input are returned unchanged.
            if ( !string.IsNullOrEmpty( html ) )
            {
                html = Regex.Replace( html, @"<br>", Environment.NewLine );//换行
                // Removes tags that hold only dots or whitespace, such as "<>" or "< >".
                html = Regex.Replace( html, @"<(?:\.|\s)*?>", string.Empty );
                // Removes everything from each '<' to the nearest '>', across line breaks too. For
                // example, "a<b>c</b>" becomes "ac", and "1 < 2 and 3 > 2" becomes "1  2". A '<'
                // with no later '>' stays.
                html = Regex.Replace( html, @"<[\s|\S]+?>", string.Empty );
                html = Regex.Replace( html, @"&nbsp;", " " );//将html空格换成空字符
                // Runs after the other steps, so the result holds no form feeds, line feeds,
                // carriage returns or tabs, including the line breaks inserted for <br>.
                html = Regex.Replace( html, @"[\f\n\r\t\v]", string.Empty );

            }
            return html;
        }

        /// <summary>
        /// 重新格式化被吞掉的和HTML可能冲突的标签
        /// </summary>
        /// <param name="p_strOldStr">原始字符串</param>
        /// <returns>重新格式化后的字符串</returns>
        public static string reformatSpecailHTML_toHTML ( string p_strOldStr, string p_strSeparator_n, string p_strSeparator_r )
        {
            // Each pass replaces one occurrence, in the order "&lt;", "&gt;", then the two
            // separators, until none remains. Both separators must be non-null and non-empty,
            // because IndexOf("") returns 0 and the loop would never end.
            while ( p_strOldStr.IndexOf( "&lt;" ) > -1 || p_strOldStr.IndexOf( "&gt;" ) > -1 || p_strOldStr.IndexOf( p_strSeparator_n ) > -1 || p_strOldStr.IndexOf( p_strSeparator_r ) > -1 )
            {
                // Every "&lt;" is turned into "<" before any "&gt;", and the separators are
                // handled only after both. With separators "\n" and "\r", "a&lt;b\r\n" becomes
                // "a<b<br><br>", because the "\n" is replaced before the "\r".
                if ( p_strOldStr.IndexOf( "&lt;" ) > -1 )
                {
                    p_strOldStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( "&lt;" ) ) + "<" + p_strOldStr.Substring( p_strOldStr.IndexOf( "&lt;" ) + 4 );
                }
                else if ( p_strOldStr.IndexOf( "&gt;" ) > -1 )
                {
                    // "&gt;" is four characters, so "a&gt;b" becomes "a>b".
                    p_strOldStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( "&gt;" ) ) + ">" + p_strOldStr.Substring( p_strOldStr.IndexOf( "&gt;" ) + 4 );
                }
                else if ( p_strOldStr.IndexOf( p_strSeparator_n ) > -1 )
                {
                    // The separator's own length is skipped, not a fixed count, so a
                    // multi-character separator such as "\r\n" works.
                    p_strOldStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( p_strSeparator_n ) ) + "<br>" + p_strOldStr.Substring( ( p_strOldStr.IndexOf( p_strSeparator_n ) + p_strSeparator_n.Length ) );
                }
                else if ( p_strOldStr.IndexOf( p_strSeparator_r ) > -1 )
                {
                    p_strOldStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( p_strSeparator_r ) ) + "<br>" + p_strOldStr.Substring( ( p_strOldStr.IndexOf( p_strSeparator_r ) + p_strSeparator_r.Length ) );
                }
            }
            return p_strOldStr;
        }

        /// <summary>
        /// 格式化特殊HTML代码
        /// </summary>
        /// <param name="p_strOldStr">原字符串</param>
        /// <returns>已格式化的字符串</returns>
        public static string formatSpecailHTML( string p_strOldStr )
        {
            // Returns a copy in which every '<' is "&lt;" and every '>' is "&gt;". Null input
            // throws at IndexOf.
            string p_strRetStr;
            if ( p_strOldStr.IndexOf( "<" ) > -1 )
            {
                // For example, "a<b>" becomes "a&lt;b>", and the next call makes it "a&lt;b&gt;".
                // '&' itself is not escaped.
                p_strRetStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( "<" ) ) + "&lt;" + p_strOldStr.Substring( p_strOldStr.IndexOf( "<" ) + 1 );
                
               // Each escaped bracket adds one level of recursion, so the stack depth equals the
               // number of brackets plus one.
               p_strRetStr = formatSpecailHTML( p_strRetStr );
                
            }
            else if ( p_strOldStr.IndexOf( ">" ) > -1 )
            {
                // Reached only after every '<' is escaped, because the inserted "&lt;" holds no
                // '<'. Likewise, "&gt;" never contains the '>' it replaces.
                p_strRetStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( ">" ) ) + "&gt;" + p_strOldStr.Substring( p_strOldStr.IndexOf( ">" ) + 1 );
                
                p_strRetStr = formatSpecailHTML( p_strRetStr );
            }
            else
            {
                p_strRetStr = p_strOldStr;
            }

            return p_strRetStr;
        }

        /// <summary>
        /// 重新格式化被吞掉的和HTML可能冲突的标签(HTML转换为TEXT)
        /// </summary>
        /// <param name="p_strOldStr">原始字符串</param>
        /// <returns>重新格式化后的字符串</returns>
        public static string reformatSpecailHTML_toTxt ( string p_strOldStr, string p_strSeparator_n, string p_strSeparator_r )
        {
            // Works like reformatSpecailHTML_toHTML and also needs non-empty separators, but each
            // separator becomes one space. With separators "\n" and "\r", "x&gt;y\r\nz" becomes
            // "x>y  z", with two spaces.
            while ( p_strOldStr.IndexOf( "&lt;" ) > -1 || p_strOldStr.IndexOf( "&gt;" ) > -1 || p_strOldStr.IndexOf( p_strSeparator_n ) > -1 || p_strOldStr.IndexOf( p_strSeparator_r ) > -1 )
            {
                if ( p_strOldStr.IndexOf( "&lt;" ) > -1 )
                {
                    p_strOldStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( "&lt;" ) ) + "<" + p_strOldStr.Substring( p_strOldStr.IndexOf( "&lt;" ) + 4 );
                }
                else if ( p_strOldStr.IndexOf( "&gt;" ) > -1 )
                {
                    p_strOldStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( "&gt;" ) ) + ">" + p_strOldStr.Substring( p_strOldStr.IndexOf( "&gt;" ) + 4 );
                }
                else if ( p_strOldStr.IndexOf( p_strSeparator_n ) > -1 )
                {
                    p_strOldStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( p_strSeparator_n ) ) + " " + p_strOldStr.Substring( ( p_strOldStr.IndexOf( p_strSeparator_n ) + p_strSeparator_n.Length ) );
                }
                else if ( p_strOldStr.IndexOf( p_strSeparator_r ) > -1 )
                {
                    p_strOldStr = p_strOldStr.Substring( 0, p_strOldStr.IndexOf( p_strSeparator_r ) ) + " " + p_strOldStr.Substring( ( p_strOldStr.IndexOf( p_strSeparator_r ) + p_strSeparator_r.Length ) );
                }
            }
            return p_strOldStr;
        }
    }
}
