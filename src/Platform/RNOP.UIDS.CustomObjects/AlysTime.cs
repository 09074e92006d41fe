/*
 * Turns an analysis period into an SQL condition string built from to_date literals. The
 * constructors set the default fields: start_time for both bounds, s_hour for hours, and an
 * inclusive end. Every GetTimeWhere overload goes through GetTimeWhereWithoutHour, then GetWhere
 * and ToDateExpression, and GetTimeWhere then adds a filter of clock hours only. EndDateTime
 * widens a date-only EndDate to that day's last second, so the whole end day is covered.
 */
using System;
using System.Globalization;

namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 分析时间：起止日期（结束日期整天包含在内）和可选的小时，生成查询用的时间条件。
    /// 默认字段为性能表的start_time/s_hour。
    /// </summary>
    public class AlysTime
    {
        /// <summary>
        /// Both dates start as DateTime.MinValue and Hours is empty until they are set through the
        /// properties.
        /// </summary>
        public AlysTime()
            : this(DateTime.MinValue, DateTime.MinValue, new uint[0])
        {
        }

        public AlysTime(DateTime startDate, DateTime endDate)
            : this(startDate, endDate, new uint[0])
        {
        }

        /// <summary>
        /// hours may be omitted, which gives an empty array. HasHours treats an empty array and
        /// null alike as "no hours chosen".
        /// </summary>
        public AlysTime(DateTime startDate, DateTime endDate, params uint[] hours)
        {
            StartDate = startDate;
            EndDate = endDate;
            Hours = hours;
            HourField = "s_hour";
            StartField = "start_time";
            EndField = "start_time";
            EndDateTimeInclusive = true;
        }

        /// <summary>起始日期</summary>
        public DateTime StartDate { get; set; }

        /// <summary>结束日期，该日整天包含在内</summary>
        public DateTime EndDate { get; set; }

        /// <summary>选择的小时（0-23），为空表示全天；24以上表示实际忙时（RNOP.UIDS.DAL.Share.BusyHourType）</summary>
        public uint[] Hours { get; set; }

        /// <summary>是否选择了小时</summary>
        public bool HasHours
        {
            get { return Hours != null && Hours.Length > 0; }
        }

        /// <summary>小时字段，默认s_hour</summary>
        public string HourField { get; set; }

        /// <summary>与起始时间比较的字段，默认start_time</summary>
        public string StartField { get; set; }

        /// <summary>与结束时间比较的字段，默认start_time</summary>
        public string EndField { get; set; }

        /// <summary>是否有小时字段</summary>
        public bool HasHourField
        {
            get { return !string.IsNullOrEmpty(HourField); }
        }

        /// <summary>起始时刻，即StartDate</summary>
        public DateTime BeginDateTime
        {
            get { return StartDate; }
        }

        /// <summary>结束时刻：EndDate带时分秒时即为EndDate，只有日期时为该日的最后一秒</summary>
        public DateTime EndDateTime
        {
            // A value exactly at midnight counts as date-only. An EndDate of day D at 00:00 gives
            // D 23:59:59, while D 10:30 is used unchanged. So midnight itself can't be expressed
            // as an end time.
            get { return EndDate == EndDate.Date ? EndDate.AddDays(1).AddSeconds(-1) : EndDate; }
        }

        /// <summary>
        /// 结束时刻的比较方式：true（默认）为“&lt;=结束时刻”，
        /// false为“&lt;结束时刻的下一秒”（带毫秒的数据如话单时间用它）
        /// </summary>
        public bool EndDateTimeInclusive { get; set; }

        /// <summary>按默认字段生成时间条件</summary>
        public string GetTimeWhere()
        {
            return GetTimeWhere(HourField, StartField, EndField);
        }

        /// <summary>起止时间都与timeField比较，小时用HourField</summary>
        public string GetTimeWhere(string timeField)
        {
            return GetTimeWhere(HourField, timeField, timeField);
        }

        /// <summary>
        /// 时间条件：startField&gt;=BeginDateTime and endField&lt;=EndDateTime [and hourField in (小时)]。
        /// 24以上的小时不是钟点而是实际忙时（RNOP.UIDS.DAL.Share.BusyHourType），不进入小时条件
        /// </summary>
        public string GetTimeWhere(string hourField, string startField, string endField)
        {
            string where = GetTimeWhereWithoutHour(startField, endField);
            // Values of 24 and above are busy-hour codes, not clock hours, so they are dropped.
            // For example, Hours {8, 9, 25} gives "hourField in (8,9)", and Hours {25} alone adds
            // no hour filter.
            uint[] clockHours = HasHours ? Array.FindAll(Hours, h => h < 24) : new uint[0];
            // The hour filter is also skipped when hourField is null or empty.
            if (clockHours.Length > 0 && !string.IsNullOrEmpty(hourField))
            {
                where += " and " + hourField + " in (" + BasicOperatorHelper.ArrayToSplitedString(clockHours, ",") + ")";
            }
            return where;
        }

        /// <summary>不带小时的时间条件：BeginDateTime至EndDateTime，只有日期时即起始日0点至结束日的最后一秒</summary>
        public string GetTimeWhereWithoutHour(string startField, string endField)
        {
            return GetWhere(startField, BeginDateTime, endField, EndDateTime);
        }

        /// <summary>同GetTimeWhereWithoutHour</summary>
        public string GetTimeWhereWithoutHours(string startField, string endField)
        {
            return GetTimeWhereWithoutHour(startField, endField);
        }

        /// <summary>同GetTimeWhereWithoutHour</summary>
        public string GetDateTimeWhereWithoutHour(string startField, string endField)
        {
            return GetTimeWhereWithoutHour(startField, endField);
        }

        /// <summary>按默认字段的时间条件</summary>
        public override string ToString()
        {
            return GetTimeWhere();
        }

        private string GetWhere(string startField, DateTime begin, string endField, DateTime end)
        {
            // Both bounds become to_date literals, for example
            // start_time>=to_date('...','yyyy-mm-dd hh24:mi:ss') and start_time<=to_date(...).
            string where = startField + ">=" + ToDateExpression(begin) + " and ";
            if (EndDateTimeInclusive)
            {
                return where + endField + "<=" + ToDateExpression(end);
            }
            // The exclusive form compares against one second past the end. For an end of D
            // 23:59:59 the condition is "< D+1 00:00:00", which keeps rows with fractional seconds
            // inside the last second.
            return where + endField + "<" + ToDateExpression(end.AddSeconds(1));
        }

        private static string ToDateExpression(DateTime time)
        {
            // InvariantCulture keeps digits and separators fixed whatever the server culture is.
            // The .NET pattern (HH is 24-hour) matches the mask in the second to_date argument.
            return "to_date('" + time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "','yyyy-mm-dd hh24:mi:ss')";
        }
    }
}
