/*
 * Static conversion helpers with no shared state. The array helpers join strings with a separator,
 * or parse object arrays element by element into ints or Guids, giving the type's default where
 * parsing fails. The enum helpers read an enum's public static fields by reflection and turn each
 * member into a row or a select item, taking the display text from DescriptionAttribute when
 * present. Another enum helper looks up one attribute's first constructor argument. The remaining
 * helpers format a TimeSpan as clock text and copy a seekable stream into a byte array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data;
using System.Reflection;
using System.ComponentModel;
using System.Web.Mvc;
using System.Linq;

namespace Ralrotix.Utility.Text
{
    /// <summary>
    /// 数据类型转换
    /// </summary>
    public sealed class Switch
    {
        #region <转换存储过程返回到String[]>
        /// <summary>
        /// 将数组转换为String类型，并以“，”隔开
        /// </summary>
        /// <param name="s_array">传回来的多个sql值</param>
        /// <returns></returns>
        public static string ArrayToString(string[] s_array)
        {
            // Comma is the default separator, and the two-argument overload does the work.
            return ArrayToString(s_array, ",");
        }
        /// <summary>
        /// 将数组转换为String类型，并以指定字符串隔开
        /// </summary>
        /// <param name="s_array">传回来的多个sql值</param>
        /// <param name="SeparateChar">指定字符串</param>
        /// <returns></returns>
        public static string ArrayToString(string[] s_array, string SeparateChar)
        {
            StringBuilder SB = new StringBuilder();
            foreach (string s in s_array)
            {
                SB.Append(s);
                SB.Append(SeparateChar);
            }
            // Every element is followed by the separator, and the regex then drops the one at the
            // very end; Escape keeps separators such as "|" or "." literal. Example: {"a","b"}
            // with ";" builds "a;b;" and returns "a;b". An empty array returns an empty string.
            return System.Text.RegularExpressions.Regex.Replace(SB.ToString(), System.Text.RegularExpressions.Regex.Escape(SeparateChar ?? string.Empty) + "$", string.Empty);
        }
        #endregion

        #region <Object[] 转换为 int[]>
        /// <summary>
        /// Object[] 转换为 Int[]
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static int[] OArrayToIntArray(Object[] o)
        {
            int[] resultArray = new int[o.Length];
            for (int i = 0; i < o.Length; i++)
            {
                // TryParse writes straight into the result slot and leaves 0 when the text is not
                // an integer, so {"7", "x"} gives {7, 0}.
                int.TryParse(o[i].ToString(), out resultArray[i]);
            }
            return resultArray;
        }
        #endregion

        #region <Object[] 转换为 Guid[]>
        /// <summary>
        /// Object[] 转换为 Guid[]
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static Guid[] OArrayToGuidArray(Object[] o)
        {
            Guid[] resultArray = new Guid[o.Length];
            for (int i = 0; i < o.Length; i++)
            {
                // As above, an element that does not parse leaves Guid.Empty in its slot.
                Guid.TryParse(o[i].ToString(), out resultArray[i]);
            }
            return resultArray;
        }
        #endregion

        #region <将Enum的值转换为DataTable>
        /// <summary>
        /// 将Enum的值转换为DataTable
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        /// <example>
        /// Switch.EnumListTable(typeof(VideoEnum))
        /// </example>
        public static DataTable EnumListTable(Type enumType)
        {
            if (!enumType.IsEnum)
            {
                throw new InvalidOperationException();
            }

            DataTable dt = new DataTable();
            dt.Columns.Add("Text", typeof(string));
            dt.Columns.Add("Content", typeof(string));
            dt.Columns.Add("Value", typeof(int));

            Type desType = typeof(DescriptionAttribute);
            FieldInfo[] fis = enumType.GetFields();
            foreach (FieldInfo fi in fis)
            {
                // GetFields also returns the enum's instance field that holds the underlying
                // value. Its type is the underlying integer type, not the enum, so this test keeps
                // only the named members.
                if (fi.FieldType.IsEnum)
                {
                    DataRow dr = dt.NewRow();
                    dr["Content"] = fi.Name;
                    // Reads the static member's value, boxed as the enum. Unboxing it as int works
                    // only for enums whose underlying type is int; others throw here.
                    dr["Value"] = (int)enumType.InvokeMember(fi.Name, BindingFlags.GetField, null, null, null);
                    object[] objli = fi.GetCustomAttributes(desType, true);
                    if (objli.Length > 0)
                    {
                        DescriptionAttribute desAt = (DescriptionAttribute)objli[0];
                        // Text uses the first DescriptionAttribute found, otherwise the member
                        // name. Content always holds the name, and Value holds the number.
                        dr["Text"] = desAt.Description;
                    }
                    else
                    {
                        dr["Text"] = fi.Name;
                    }
                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }
        #endregion

        #region <将Enum的值转换为SelectList>
        /// <summary>
        /// 将Enum的值转换为SelectList
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        /// <example>
        /// Switch.EnumListSelectList(typeof(VideoEnum))
        /// </example>
        public static IEnumerable<SelectListItem> EnumListSelectList(Type enumType)
        {
            if (!enumType.IsEnum)
            {
                throw new InvalidOperationException();
            }

            List<SelectListItem> result = new List<SelectListItem>();
            Type desType = typeof(DescriptionAttribute);
            FieldInfo[] fis = enumType.GetFields();
            foreach (FieldInfo fi in fis)
            {
                if (fi.FieldType.IsEnum)
                {
                    object[] objli = fi.GetCustomAttributes(desType, true);
                    if (objli.Length > 0)
                    {
                        DescriptionAttribute desAt = (DescriptionAttribute)objli[0];
                        result.Add(new SelectListItem() { Text = desAt.Description, Value = ((int)enumType.InvokeMember(fi.Name, BindingFlags.GetField, null, null, null)).ToString() });
                    }
                    else
                    {
                        result.Add(new SelectListItem() { Text = fi.Name, Value = enumType.InvokeMember(fi.Name, BindingFlags.GetField, null, null, null).ToString() });
                    }
                }
            }
            return result;
        }
        #endregion

        #region <获取Enum的描述>
        /// <summary>
        /// 获取Enum的描述
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="t"></param>
        /// <param name="u"></param>
        /// <returns></returns>
        public static string GetValue<T, U>(T t, U u) where U : Type
        {
            if (t is Enum)
            {
                Type type = typeof(T);
                FieldInfo[] fis = type.GetFields();
                foreach (FieldInfo fi in fis)
                {
                    // The match is by name, since t.ToString() is the member name. A value that is
                    // not a single named member, such as a combination of flags, matches no field
                    // and falls through to the empty result.
                    if (t.ToString().Equals(fi.Name))
                    {
                        IList<CustomAttributeData> cads = fi.GetCustomAttributesData();
                        foreach (CustomAttributeData cad in cads)
                        {
                            // u is compared with the attribute type behind each attribute's
                            // constructor, and the first match's first constructor argument is
                            // returned as text; properties set by name are not read. Example: a
                            // member marked [Description("Red")], with u =
                            // typeof(DescriptionAttribute), gives "Red".
                            if (cad.Constructor.ReflectedType.Equals(u))
                            {
                                return cad.ConstructorArguments[0].Value.ToString();
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }
        #endregion

        #region <时间格式转换>
        /// <summary>
        /// 时间格式化为string
        /// </summary>
        /// <param name="Time"></param>
        /// <param name="haveSeconds"></param>
        /// <param name="haveMilliseconds"></param>
        /// <returns></returns>
        public static string SwitchTimeSpan(TimeSpan Time, bool haveSeconds, bool haveMilliseconds)
        {
            // Only the Hours component is used, so whole days are dropped, and the fraction is the
            // first digit of the three-digit milliseconds. Example: 1 day 2:03:04.567 with both
            // flags gives "02:03:04.5".
            return Time.Hours.ToString("D2") + ":" + Time.Minutes.ToString("D2") + (haveSeconds ? ":" + Time.Seconds.ToString("D2") + (haveMilliseconds ? "." + Time.Milliseconds.ToString("D3").Substring(0, 1) : "") : "");
        }
        #endregion

        #region <stream 转换成 byte[]>
        /// <summary>
        /// stream 转换成 byte[]
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static byte[] StreamToBytes(System.IO.Stream stream)
        {
            // The stream must be seekable, since Length and Seek throw otherwise. The whole stream
            // is read from the start, Read being called until it is all in or the stream ends.
            // The stream is then rewound to the start so the caller can read it again.
            byte[] bytes = new byte[stream.Length];
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            // The array size is fixed from Length beforehand. If the stream yields fewer bytes,
            // the loop stops at the end of the data and the remaining bytes stay zero.
            int offset = 0, count;
            while (offset < bytes.Length && (count = stream.Read(bytes, offset, bytes.Length - offset)) > 0) offset += count;

            //设置当前流的位置为流的开始
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            return bytes;
        }
        #endregion
    }
}
