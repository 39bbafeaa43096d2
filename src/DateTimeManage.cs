/*
 * Date helpers with no shared state: one clamps a value to the SQL Server datetime lower bound,
 * one renders a past time as either a formatted time or a count of minutes, and one numbers the
 * Sunday-started week of the year that a date falls in.
 */
using System;
using System.Data.SqlTypes;

namespace Ralrotix.Utility
{
    /// <summary>
    /// 时间管理器
    /// </summary>
    public sealed class DateTimeManage
    {
        /// <summary>
        /// 验证数据库时间是否合法
        /// </summary>
        /// <param name="SwichTime">实际检验的时间</param>
        public static DateTime SqlDateTimeMinValue(DateTime SwichTime)
        {
            // Both sides go through the current culture's text form, so the bound is
            // SqlDateTime.MinValue, 1 January 1753. DateTime.MinValue comes back as that bound,
            // and later values come back unchanged.
            if (SwichTime < DateTime.Parse(SqlDateTime.MinValue.ToString()))
            {
                return DateTime.Parse(SqlDateTime.MinValue.ToString());
            }
            else
            {
                return SwichTime;
            }
        }

        /// <summary>
        /// 将指定时间距离现在差值以易置读的形式返回
        /// </summary>
        /// <param name="targetTime">指定时间</param>
        /// <returns>返回格式化字符串</returns>
        public static string GetTimeSpan(DateTime targetTime, string timeFormat)
        {
            DateTime tTime;
            if (DateTime.TryParse(targetTime.ToString(), out tTime))
            {
                // The first three branches return the time itself once at least 31 whole minutes
                // have passed. Only a shorter span, such as 12 minutes 40 seconds, reaches the
                // last branch, which prints 12 with the fixed suffix.
                TimeSpan ts = DateTime.Now - targetTime;
                if (ts.Days > 0)
                {
                    if (!string.IsNullOrEmpty(timeFormat))
                    {
                        return targetTime.ToString(timeFormat);
                    }
                    return targetTime.ToString();
                }
                else if (ts.Hours > 0)
                {
                    if (!string.IsNullOrEmpty(timeFormat))
                    {
                        return targetTime.ToString(timeFormat);
                    }
                    return targetTime.ToString();
                }
                else if (ts.Minutes > 30)
                {
                    if (!string.IsNullOrEmpty(timeFormat))
                    {
                        return targetTime.ToString(timeFormat);
                    }
                    return targetTime.ToString();
                }
                else
                {
                    return string.Format("{0}分钟前", ts.Minutes.ToString());
                }

            }
            else
            {
                throw new InvalidCastException("目标时间转换失败。");
            }
        }

        /// <summary>
        /// 获取目标日期所在年份的周数
        /// </summary>
        /// <param name="dtime">目标日期</param>
        /// <returns>给出日期属于当前年份的周数</returns>
        public static int getWeekOfYear(DateTime dtime)
        {
            int weekOfYear = 0;
            DateTime dt = DateTime.Parse(dtime.Year.ToString() + "-1-1");
            // Weeks start on Sunday: the count rises on 1 January, then on every Sunday after it,
            // up to DayOfYear. If 1 January is a Saturday, it gives 1 and 2 January gives 2.
            for (int i = 1 - (int)dt.DayOfWeek; i <= dtime.DayOfYear; i = i + 7)
            {
                // Example: if 1 January is a Wednesday, i starts at -2. For 5 January (day 5), i
                // takes -2 and 5, so the result is 2.
                weekOfYear++;
            }
            return weekOfYear;
        }
    }
}
