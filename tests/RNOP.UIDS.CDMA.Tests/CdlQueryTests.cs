/*
 * Checks the record query against a test database that CreateRecords fills for city 1. The Huawei
 * v6 table holds five records and the Alcatel-Lucent v32 table holds one. Each test rebuilds that
 * data and calls ICdlQuery.Query through Program.Call, passing every argument as a string. It then
 * compares one column of the returned table as text, so the expected arrays also fix the row
 * order.
 */
using System;
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.Host;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class CdlQueryTests
    {
        /// <summary>
        /// The value tuples below follow this column order, so adding a column means adding a value
        /// to every tuple of both inserts.
        /// </summary>
        private const string Columns = "(call_start_time, s_hour, city_id, init_sector_oid, cfc, cur_subscriber_number)";

        private static void CreateRecords()
        {
            TestDatabase.Create();
            // Both vendor tables share this schema, and columns left out of Columns stay null in
            // every record.
            string table = " (call_start_time datetime, time_stamp datetime, s_hour integer, s_5min integer, city_id integer, omc_oid text," +
                " init_bsc_oid text, init_site_oid text, init_sector_oid text, last_sector_oid text, init_carr_freq integer," +
                " last_carr_freq integer, service_type integer, call_type integer, call_len real, cfc integer, generate_type integer," +
                " cur_subscriber_number text, calling_number text, called_number text)";
            TestDatabase.Execute(
                "insert into cdl_cfg_table_citymapping values (1,1)",
                "create table cdl_raw_1x_1_hwv6" + table,
                "create table cdl_raw_1x_1_atl32" + table,
                "insert into cdl_raw_1x_1_hwv6 " + Columns + " values ('2010-06-01 09:05:00',9,1,'S1',1,'133001')," +
                "('2010-06-01 10:15:00',10,1,'S1',9,'133002'), ('2010-06-01 11:15:00',11,1,'S2',1,'133003')," +
                "('2010-06-02 09:30:00',9,1,'S2',9,'133004'), ('2010-06-03 09:30:00',9,1,'S2',9,'133005')",
                "insert into cdl_raw_1x_1_atl32 " + Columns + " values ('2010-06-01 09:45:00',9,1,'A1',7,'139001')");
        }

        private static DataTable Query(string vendorId, string versionId, string counters, string time, string filters)
        {
            // The first argument "1" and the network "OneX" are fixed, so each test varies only
            // the vendor, version, counters, time and filters. The cast expects the call to return
            // a DataTable.
            return (DataTable)Program.Call("ICdlQuery", "Query", new[] { "1", vendorId, versionId, "OneX", counters, time, filters });
        }

        private static string[] Column(DataTable table, string name)
        {
            // DateTime cells are written as yyyy-MM-dd HH:mm:ss, so expectations do not depend on
            // the current culture. Other cells go through Convert.ToString, which turns a null
            // cell into an empty string.
            return table.Rows.Cast<DataRow>().Select(r => r[name] is DateTime ? ((DateTime)r[name]).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(r[name])).ToArray();
        }

        [Fact]
        public void RecordsOfACityAndTimeAreFilteredByCellAndCfc()
        {
            CreateRecords();
            // Of the hwv6 records of 2010-06-01 and 06-02, only 10:15 (S1) and 09:30 of the second
            // day (S2) have cfc 9, and they are the rows expected. The 06-03 record also has cfc 9
            // but lies past EndDate.
            DataTable records = Query("1", "6", "ML0060000800001,ML0060000800009,ML0060000800016",
                "StartDate=2010-06-01;EndDate=2010-06-02", "CounterId=ML0060000800016;Op=EqualTo;Value=9");
            Assert.Equal(new[] { "S1", "S2" }, Column(records, "init_sector_oid"));
            Assert.Equal(new[] { "2010-06-01 10:15:00", "2010-06-02 09:30:00" }, Column(records, "call_start_time"));

            // On 2010-06-01 only, cell S1 has two records, 09:05 and 10:15.
            records = Query("1", "6", "ML0060000800009", "StartDate=2010-06-01;EndDate=2010-06-01",
                "CounterId=ML0060000800009;Op=EqualTo;Value=S1");
            Assert.Equal(2, records.Rows.Count);
        }

        [Fact]
        public void SubscriberNumbersShowOnlyToAnEnabledUserWithUsagesLeft()
        {
            CreateRecords();
            string[] query = { "ML0060000800018", "StartDate=2010-06-01;EndDate=2010-06-01;Hours=9", "[]" };
            // Hours=9 on one day leaves only the 09:05 record. With no protection row for the
            // current user, its number shows as "-".
            Assert.Equal(new[] { "-" }, Column(Query("1", "6", query[0], query[1], query[2]), "cur_subscriber_number"));

            // The row is keyed by Environment.UserName, so it applies to whoever runs the test.
            // After it, the next query shows the number and the one after masks it again.
            TestDatabase.Execute("insert into mod_cdl_idprotection values ('" + Environment.UserName + "',1,null,null,2,1)");
            Assert.Equal(new[] { "133001" }, Column(Query("1", "6", query[0], query[1], query[2]), "cur_subscriber_number"));
            Assert.Equal(new[] { "-" }, Column(Query("1", "6", query[0], query[1], query[2]), "cur_subscriber_number"));
        }

        [Fact]
        public void TableIsChosenByVendorAndHoursBySegmentsOrOverTheWholeRange()
        {
            CreateRecords();
            // Vendor 4 version 32 reads the atl32 table, whose only record is A1, and nothing from
            // hwv6 appears.
            Assert.Equal(new[] { "A1" }, Column(Query("4", "32", "ML4320000800009", "StartDate=2010-06-01;EndDate=2010-06-01", "[]"), "init_sector_oid"));

            // two hour segments over two days: one time range per day and segment
            DataTable records = Query("1", "6", "ML0060000800001", "StartDate=2010-06-01;EndDate=2010-06-02;Hours=9,11", "[]");
            // Hours 9 and 11 drop the 10:15 record, and EndDate drops the one of 06-03.
            Assert.Equal(new[] { "2010-06-01 09:05:00", "2010-06-01 11:15:00", "2010-06-02 09:30:00" }, Column(records, "call_start_time"));

            // more than six day segments: the whole range with an hour list
            records = Query("1", "6", "ML0060000800001", "StartDate=2010-06-01;EndDate=2010-06-07;Hours=9", "[]");
            // Seven days at hour 9 find the three 09:xx records, one on each of the first three
            // days.
            Assert.Equal(new[] { "2010-06-01 09:05:00", "2010-06-02 09:30:00", "2010-06-03 09:30:00" }, Column(records, "call_start_time"));
        }
    }
}
