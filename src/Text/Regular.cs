using System.Text.RegularExpressions;
namespace Ralrotix.Utility.Text
{
    /// <summary>
    /// 匹配 正则表达式 帮助类
    /// </summary>
    public static class Regular
    {
        /// <summary >
        /// 匹配正则表达式（直接返回匹配后的Match对象，含Groups集合及其他信息）
        /// </summary >
        /// <param name="content">源字符串</param >
        /// <param name="pattern">正则式</param >
        /// <returns>返回匹配后的Match对象，含Groups集合及其他信息</returns>
        public static Match GetContentByReg(string content, string pattern)
        {
            // The default is case-insensitive matching only. Use the other overload for multiline
            // or other options.
            return GetContentByReg(content, pattern, RegexOptions.IgnoreCase);
        }
        /// <summary >
        /// 匹配正则表达式（直接返回匹配后的Match对象，含Groups集合及其他信息）
        /// </summary >
        /// <param name="content">源字符串</param >
        /// <param name="pattern">正则式</param >
        /// <param name="options">匹配模式</param >
        /// <returns>返回匹配后的Match对象，含Groups集合及其他信息</returns>
        public static Match GetContentByReg(string content, string pattern, RegexOptions options)
        {
            // A new Regex is built on every call. Only the first match is returned. When nothing
            // matches, Success is false rather than the result being null.
            return new Regex(pattern, options).Match(content);
        }//end of GetContentByReg
    }//end of class Regular
}
