/*
 * Checks, by exact string comparison, the SQL conditions AlysTime builds for an analysis period
 * and those ObjFilterShare builds from network element filters. The AlysTime cases cover widening
 * date-only bounds to whole days, inclusive and exclusive ends, the hour list and replaceable
 * field names. The ObjFilterShare cases cover the empty filter, quote doubling, and which filter
 * columns each builder includes and in what order.
 */
using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class ConditionTests
    {
        /// <summary>
        /// Both values are at midnight, so the widening shows: a date-only start stays at 00:00:00
        /// and a date-only end becomes 23:59:59 of that day.
        /// </summary>
        private static readonly DateTime June1 = new DateTime(2010, 6, 1);
        private static readonly DateTime June7 = new DateTime(2010, 6, 7);

        /// <summary>
        /// Builds the to_date literal in the exact form AlysTime emits, so the expected strings
        /// match character for character.
        /// </summary>
        private static string Date(string text)
        {
            return "to_date('" + text + "','yyyy-mm-dd hh24:mi:ss')";
        }

        [Fact]
        public void AlysTimeCoversWholeDaysOnThePerfFields()
        {
            AlysTime time = new AlysTime(June1, June7);
            string range = "start_time>=" + Date("2010-06-01 00:00:00") + " and start_time<=" + Date("2010-06-07 23:59:59");
            // With no field given, both bounds use start_time and no hour clause is added;
            // ToString returns the same text.
            Assert.Equal(range, time.GetTimeWhere());
            Assert.Equal(range, time.ToString());

            // 只选一天也是整天；带时分的起止时刻保留（起始时刻前的记录不取）
            AlysTime oneDay = new AlysTime(June7, June7);
            Assert.Equal("start_time>=" + Date("2010-06-07 00:00:00") + " and start_time<=" + Date("2010-06-07 23:59:59"),
                oneDay.GetTimeWhere());
            // A start with a time of day is kept as it is. With EndDateTimeInclusive off, the end
            // becomes < midnight of the next day instead of <= 23:59:59, which still covers the
            // whole last day.
            oneDay.StartDate = June7.AddHours(8);
            oneDay.EndDateTimeInclusive = false;
            Assert.Equal("start_time>=" + Date("2010-06-07 08:00:00") + " and start_time<" + Date("2010-06-08 00:00:00"),
                oneDay.GetTimeWhere());
        }

        [Fact]
        public void AlysTimeHoursAndFieldNames()
        {
            // Hours 8, 9 and 20 become an in-list on the hour field, which defaults to s_hour, and
            // this list comes after the time range.
            AlysTime time = new AlysTime(June1, June7, 8, 9, 20);
            string range = ">=" + Date("2010-06-01 00:00:00") + " and ";
            // The three-argument overload takes the hour field first, then the start field and
            // then the end field.
            Assert.Equal("a.start_time" + range + "a.start_time<=" + Date("2010-06-07 23:59:59") + " and a.s_hour in (8,9,20)",
                time.GetTimeWhere("a.s_hour", "a.start_time", "a.start_time"));
            // The one-argument overload replaces both time fields but keeps the default hour
            // field.
            Assert.Equal("call_start_time" + range + "call_start_time<=" + Date("2010-06-07 23:59:59") + " and s_hour in (8,9,20)",
                time.GetTimeWhere("call_start_time"));
            // The WithoutHour variant drops the hour clause even though hours were given.
            Assert.Equal("time_stamp" + range + "time_stamp<=" + Date("2010-06-07 23:59:59"),
                time.GetTimeWhereWithoutHour("time_stamp", "time_stamp"));

            // These properties change what the parameterless GetTimeWhere uses.
            time.HourField = "b.s_hour";
            time.StartField = time.EndField = "b.start_time";
            Assert.EndsWith("b.start_time<=" + Date("2010-06-07 23:59:59") + " and b.s_hour in (8,9,20)", time.GetTimeWhere());
        }

        [Fact]
        public void AlysTimeEndRule()
        {
            AlysTime time = new AlysTime(June1, June7, 8);
            time.EndDateTimeInclusive = false;
            Assert.Equal("t.call_start_time>=" + Date("2010-06-01 00:00:00") + " and t.call_start_time<" + Date("2010-06-08 00:00:00")
                + " and s_hour in (8)", time.GetTimeWhere("s_hour", "t.call_start_time", "t.call_start_time"));

            // 按时刻：带时分的起止时刻保留，只有日期的结束日取到该日最后一秒
            AlysTime moments = new AlysTime(June1.AddHours(8.5), June7.AddHours(18));
            Assert.Equal("occur_time>=" + Date("2010-06-01 08:30:00") + " and occur_time<=" + Date("2010-06-07 18:00:00"),
                moments.GetDateTimeWhereWithoutHour("occur_time", "occur_time"));
            // Assigning a date-only EndDate makes EndDateTime the last second of that day, and the
            // condition follows it.
            moments.EndDate = June7;
            Assert.Equal(new DateTime(2010, 6, 7, 23, 59, 59), moments.EndDateTime);
            Assert.EndsWith("occur_time<=" + Date("2010-06-07 23:59:59"), moments.GetDateTimeWhereWithoutHour("occur_time", "occur_time"));
        }

        [Fact]
        public void ObjFilterShareNeCellWhere()
        {
            ObjFilterShare filter = new ObjFilterShare();
            // An empty filter gives an empty cell condition, but the temp-table builder gives a
            // where clause that matches no rows.
            Assert.Equal("", filter.GetNeCellWhere());
            Assert.Equal("  where 0=1 ", filter.GetParaMiddleTempTableAndSql());

            filter.CityID = new uint[] { 1, 2 };
            filter.VendorID = new uint[] { 3 };
            filter.BscOid = new[] { "BSC'1", "BSC2" };
            filter.CellOid = new[] { "S1" };
            // The clauses come out in a fixed column order, not in assignment order, and the quote
            // in BSC'1 is doubled.
            Assert.Equal("related_bsc in ('BSC''1','BSC2') and city_id in (1,2) and oid in ('S1') and vendor_id in (3)",
                filter.GetNeCellWhere());
            // This builder adds the alias c and leaves out the vendor condition.
            Assert.Equal(" c where related_bsc in ('BSC''1','BSC2') and city_id in (1,2) and oid in ('S1')",
                filter.GetParaMiddleTempTableAndSql());

            // Once a BTS filter is set, the BTS builder puts those oids first on the oid column
            // and drops the cell oids.
            filter.BtsOid = new[] { "BTS1" };
            Assert.Equal(" c where oid in ('BTS1') and related_bsc in ('BSC''1','BSC2') and city_id in (1,2)",
                filter.GetBTSMiddleTempTableAndSql());
        }
    }
}
