/*
 * Maps a calendar day to its row in the globally cached plat_date_comparison table and derives
 * year, month, week and quarter labels and range descriptions for report periods. The table-based
 * methods first fetch the day's row and return an empty string when no row exists. The week range
 * then queries every row sharing that row's week and year, sorted by date. The year-description,
 * month-description and quarter helpers work from the DateTime alone and never touch the table.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    [TableMap("plat_date_comparison", CacheScope.Global)]
    class PlatDateComparison : IEntityWithKey
    {
        /// <summary>
        /// Resolved once when the type initializes and shared by every static lookup.
        /// </summary>
        static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        public static PlatDateComparison GetPlatDateComparison(DateTime dateTime)
        {
            // The key drops the time of day: ToShortDateString and the re-parse turn any time into
            // that day's midnight, which is then formatted with the current culture. That string
            // must match the stored CurDate values, since Key returns CurDate.
            return Builder.GetOne<PlatDateComparison>(Convert.ToDateTime(dateTime.ToShortDateString()).ToString());
        }
        public static String GetYearFormatDate(DateTime dateTime)
        {
            PlatDateComparison pDateComparison = PlatDateComparison.GetPlatDateComparison(dateTime);
            if (pDateComparison == null)
            {
                return "";
            }
            return pDateComparison.CurYear.ToString();
        }
        public static String GetYearFormatDateDesc(DateTime dateTime)
        {
            return "从" + dateTime.Year + "-1-1到" + dateTime.Year + "-12-31";
        }
        public static String GetMonthFormatDate(DateTime dateTime)
        {
            PlatDateComparison pDateComparison = PlatDateComparison.GetPlatDateComparison(dateTime);
            if (pDateComparison == null)
            {
                return "";
            }
            // Neither part is zero-padded, so month 3 yields "<year>-3".
            return pDateComparison.CurYear.ToString() + "-" + pDateComparison.CurMonth.ToString();
        }
        public static String GetMonthFormatDateDesc(DateTime dateTime)
        {
            // The last day is found by parsing the first of the next month and subtracting one
            // day. February in a leap year gives 29. For December, AddMonths(1) rolls over into
            // January of the next year, giving 31.
            return "从" + dateTime.Year + "-" + dateTime.Month + "-1到" + dateTime.Year + "-" + dateTime.Month + "-" + DateTime.Parse(dateTime.AddMonths(1).Year + "-" + dateTime.AddMonths(1).Month + "-1").AddDays(-1).Day;
        }
        public static String GetWeekFormatDateDesc(DateTime dateTime)
        {
            PlatDateComparison pDateComparison = PlatDateComparison.GetPlatDateComparison(dateTime);
            if (pDateComparison == null)
            {
                return "";
            }
            // Selects every day in the same table week and year as the given date, sorted by
            // CurDate so that the first and last rows bound the range.
            QueryCondition queryCondition = QueryCondition.Create<PlatDateComparison>();
            queryCondition.AddAndElement("CurWeek", pDateComparison.curWeek);
            queryCondition.AddAndElement("CurYear", pDateComparison.curYear);
            SortSpec sortSpec = SortSpec.Create<PlatDateComparison>("CurDate");
            IList<PlatDateComparison> pDateCompariSonList = Builder.GetList<PlatDateComparison>(queryCondition, sortSpec);
            if (pDateCompariSonList != null && pDateCompariSonList.Count > 0)
            {
                return "从" + Convert.ToDateTime(pDateCompariSonList[0].CurDate).ToShortDateString() + "到" + Convert.ToDateTime(pDateCompariSonList[pDateCompariSonList.Count-1].CurDate).ToShortDateString();
            }
            return "";
        }
        public static string GetWeekFormatDate(DateTime dateTime)
        {
            PlatDateComparison pDateComparison = PlatDateComparison.GetPlatDateComparison(dateTime);
            if (pDateComparison == null)
            {
                return "";
            }
            // Uses the table's week number, not one computed from the DateTime.
            return "第" + pDateComparison.curWeek + "周";
        }
        public static String GetQuarterFormatDate(DateTime dateTime)
        {
            // Months 1–3 map to quarter 1, 4–6 to 2 and 7–9 to 3, and every other month falls
            // through to 4. For example, month 8 gives "第3季度".
            if (dateTime.Month >= 1 && dateTime.Month < 4)
            {
                return "第1季度";
            }
            else if (dateTime.Month >= 4 && dateTime.Month < 7)
            {
                return "第2季度";
            }
            else if (dateTime.Month >= 7 && dateTime.Month < 10)
            {
                return "第3季度";
            }
            else
            {
                return "第4季度";
            }
        }
        /// <summary>
        /// Identity used by the entity cache, the same date string that GetPlatDateComparison looks
        /// rows up by.
        /// </summary>
        public string Key
        {
            get { return curDate; }
        }
        private string curDate;
        [FieldMap()]
        public string CurDate
        {
            get { return curDate; }
            set { curDate = value; }
        }
        private int curYear;
        [FieldMap()]
        public int CurYear
        {
            get { return curYear; }
            set { curYear = value; }
        }
        private int curMonth;
        [FieldMap()]
        public int CurMonth
        {
            get { return curMonth; }
            set { curMonth = value; }
        }
        private int curWeek;
        [FieldMap()]
        public int CurWeek
        {
            get { return curWeek; }
            set { curWeek = value; }
        }
        private int dayOfYear;
        [FieldMap()]
        public int DayOfYear
        {
            get { return dayOfYear; }
            set { dayOfYear = value; }
        }
        private int dayOfWeek;
        [FieldMap()]
        public int DayOfWeek
        {
            get { return dayOfWeek; }
            set { dayOfWeek = value; }
        }
    }
}
