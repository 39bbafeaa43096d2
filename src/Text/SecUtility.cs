using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Ralrotix.Utility.Text
{
    /// <summary>
    /// 安全处理类
    /// </summary>
    public sealed class SecUtility
    {
        /// <param name="param">目标参数</param>
        /// <param name="checkForSQL">是否检测SQL字符串</param>
        /// <param name="checkForNull">是否检测为空</param>
        /// <param name="checkIfEmpty">是否检测盛放目标参数为空</param>
        /// <param name="checkForCommas">是否用逗号分开参数</param>
        /// <param name="maxSize">目标长度</param>
        /// <param name="paramName">参数</param>
        public static void CheckParameter(ref string param, bool checkForSQL, bool checkForNull, bool checkIfEmpty, bool checkForCommas, int maxSize, string paramName)
        {
            // A null param is returned as is unless checkForNull is set, and no later check runs
            // on it. A maxSize of zero or less turns the length check off.
            if (param == null)
            {
                if (checkForNull) throw new ArgumentNullException(paramName);
                return;
            }

            // The trimmed value is written back through ref, so callers receive it, and the empty
            // and length checks below count characters after trimming.
            param = param.Trim();

            // Check for possible SQL injection attempts
            if (checkForSQL)
            {
                // Make sure we didn't get nasty input
                foreach (string item in SQL_injdata.Split('|'))
                {
                    // Listed words match whole and in any case, the listed marks anywhere. For
                    // example, "SELECT" is rejected and "Sandra" is not.
                    if (Regex.IsMatch(param, char.IsLetter(item[0]) ? @"\b" + item + @"\b" : Regex.Escape(item), RegexOptions.IgnoreCase))
                    {
                        throw new System.ArgumentException("The parameter '" + paramName + "' is not safe.", paramName);
                    }
                }
            }

            // Should we check for empty string
            if (checkIfEmpty && param.Length < 1)
            {
                // Emptiness is tested after trimming, so whitespace-only input counts as empty.
                throw new System.ArgumentException("The parameter '" + paramName + "' must not be empty.", paramName);
            }

            // Check for maximum size
            if (maxSize > 0 && param.Length > maxSize) throw new System.ArgumentException("The parameter '" + paramName + "' is too long: it must not exceed "
                  + maxSize.ToString(CultureInfo.InvariantCulture) + " chars in length.", paramName);

            // Check for commas (if disallowed)
            if (checkForCommas && param.IndexOf(',') > -1) throw new System.ArgumentException("The parameter '" + paramName + "' must not contain commas.", paramName);
        }

        /// <summary>
        /// 验证数组目标参数
        /// </summary>
        /// <param name="param">目标数组</param>
        /// <param name="checkForSQL">验证是否含有sql命令</param>
        /// <param name="checkForNull">是否为空</param>
        /// <param name="checkIfEmpty">null 是否为空</param>
        /// <param name="checkForCommas">是否逗号界开数组元素</param>
        /// <param name="maxSize">目标数据尺寸</param>
        /// <param name="paramName">参数</param>
        public static void CheckArrayParameter(ref string[] param, bool checkForSQL, bool checkForNull, bool checkIfEmpty, bool checkForCommas, int maxSize, string paramName)
        {
            // A null or empty array always throws, whatever checkForNull and checkIfEmpty say.
            // Those flags apply to each element instead.
            if (param == null)
            {
                throw new ArgumentNullException(paramName);
            }
            if (param.Length < 1)
            {
                throw new ArgumentException("The array parameter '" + paramName + "' should not be empty.", paramName);
            }

            Hashtable paramValues = new Hashtable(param.Length);
            // Elements are checked from last to first, so when several fail the highest index is
            // reported. Each element is trimmed in place before the duplicate test, so " a" and
            // "a" count as duplicates. A null element let through by checkForNull=false is not
            // a Hashtable key, so it is not checked for duplicates.
            for (int i = (param.Length - 1); i >= 0; i--)
            {
                // validate every item in the array
                CheckParameter(ref param[i], checkForSQL, checkForNull, checkIfEmpty, checkForCommas, maxSize,
                  paramName + "[ " + i.ToString(CultureInfo.InvariantCulture) + " ]");
                if (param[i] == null) continue;
                // Look for duplicates
                if (paramValues.Contains(param[i]))
                {
                    throw new ArgumentException("The array '" + paramName + "' should not contain duplicate values.",
                      paramName);
                }
                paramValues.Add(param[i], param[i]);
            }
        }

        // 用于限制SQL注入攻击
        static private string SQL_injdata = "'|and|exec|insert|select|delete|update|count|*|%|chr|mid|" +
          "master|truncate|char|declare";
    }
}
