/*
 * Provides case-insensitive string helpers. One is an equality test that treats null and empty as
 * the same value, and the other removes duplicates while keeping the first spelling seen and the
 * original order.
 */
using System;
using System.Collections.Generic;
namespace Ralrotix.Utility.Text
{
    /// <summary>
    /// 字符串处理工具
    /// </summary>
    public sealed class StringUtil
    {
        /// <summary>
        /// 不对大小写进行比较
        /// </summary>
        public static bool EqualsIgnoreCase(string s1, string s2)
        {
            // Null and "" count as equal to each other, in either order.
            if (string.IsNullOrEmpty(s1) && string.IsNullOrEmpty(s2))
            {
                return true;
            }
            if (string.IsNullOrEmpty(s1) || string.IsNullOrEmpty(s2))
            {
                return false;
            }
            // Strings of different lengths return false early, so the Compare below only runs over
            // equal lengths.
            if (s2.Length != s1.Length)
            {
                return false;
            }
            return (0 == string.Compare(s1, 0, s2, 0, s2.Length, StringComparison.OrdinalIgnoreCase));
        }


        /// <summary>
        /// 去除重复后的字符串数组
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static string[] GetString(string[] values)
        {
            var listValues = new List<string>();
            for (int i = 0; i < values.Length; i++)
            {
                var value = values[i];
                // Keeps the first spelling it meets, so {"a","A","b"} becomes {"a","b"}. Each
                // value is checked against the whole list built so far.
                if (!listValues.Exists(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase)))
                {
                    listValues.Add(values[i]);
                }
            }
            return listValues.ToArray();
        }
    }
}
