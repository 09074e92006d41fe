/*
 * Tests the user analyses of ICdlCommonAlys on six Huawei v6 records of city 1. The numbers, call
 * types and cfc values are chosen so that each user's counts can be worked out by hand. The calls
 * return records of given users or of named client groups, per-user counts of calls, failures and
 * traffic filtered by conditions, three tables of abnormal users, a source that hands out each
 * recent record once, and a count for a custom filter. Every call goes through Program.Call with
 * string arguments, and Column and Row read the results back as text.
 */
using System;
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Host;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class CdlUserAnalysisTests
    {
        /// <summary>
        /// Two days, which together cover every record from CreateRecords.
        /// </summary>
        private const string Time = "StartDate=2010-06-01;EndDate=2010-06-02";

        /// <summary>
        /// Huawei v6 records of city 1: 13300001 calls twice (one failure, cfc 9), 13300002 is called twice (one
        /// failure) and calls once, 13300003 calls once and fails; the user may see subscriber numbers.
        /// </summary>
        private static void CreateRecords()
        {
            TestDatabase.Create();
            // Both vendor tables share this schema, but only hwv6 receives records. The protection
            // row inserted below lets the current user see subscriber numbers.
            string table = " (call_start_time datetime, time_stamp datetime, s_hour integer, s_5min integer, city_id integer, omc_oid text," +
                " init_bsc_oid text, init_site_oid text, init_sector_oid text, last_sector_oid text, init_carr_freq integer," +
                " last_carr_freq integer, service_type integer, call_type integer, call_len real, cfc integer, generate_type integer," +
                " cur_subscriber_number text, calling_number text, called_number text, init_carr_oid text, calling_number_province text," +
                " calling_number_city text, called_number_province text, called_number_city text, mobile_manufacture text, cdl_seq number)";
            TestDatabase.Execute(
                "insert into cdl_cfg_table_citymapping values (1,1)",
                "insert into mod_cdl_idprotection values ('" + Environment.UserName + "',1,null,null,null,0)",
                "insert into cdl_cfg_cfc_values (vendor_id, cfc_value, is_normal) values (1,1,1),(1,9,0)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts) values ('S1','天河北1',1,'B1'),('S2','越秀1',1,'B2')",
                "create table cdl_raw_1x_1_hwv6" + table,
                "create table cdl_raw_1x_1_atl32" + table,
                "insert into cdl_raw_1x_1_hwv6 (call_start_time, s_hour, city_id, init_site_oid, init_sector_oid, call_type, call_len, cfc," +
                " cur_subscriber_number, calling_number, called_number, calling_number_province, calling_number_city, called_number_province," +
                " called_number_city, mobile_manufacture, cdl_seq) values" +
                " ('2010-06-01 09:05:00',9,1,'B1','S1',0,60000,1,'13300001','13300001','13300002','广东','广州','广东','广州','C8500',1)," +
                " ('2010-06-01 09:10:00',9,1,'B1','S1',1,30000,1,'13300002','13300001','13300002','广东','广州','广东','广州','N600',2)," +
                " ('2010-06-01 10:00:00',10,1,'B2','S2',0,0,9,'13300001','13300001','13900003','广东','广州','北京','北京','C8500',3)," +
                " ('2010-06-01 11:00:00',11,1,'B2','S2',0,120000,1,'13300002','13300002','13300001','广东','深圳','广东','广州','N600',4)," +
                " ('2010-06-02 08:00:00',8,1,'B1','S1',1,0,9,'13300002','13900003','13300002','北京','北京','广东','深圳','N600',5)," +
                " ('2010-06-02 09:00:00',9,1,'B2','S2',0,0,9,'13300003','13300003','13300001','湖南','长沙','广东','广州','K-Touch',6)");
        }

        private static object Call(string method, params string[] args)
        {
            // The method is looked up by name on ICdlCommonAlys, and the caller casts what comes
            // back.
            return Program.Call("ICdlCommonAlys", method, args);
        }

        private static string[] Column(DataTable table, string name)
        {
            // Dates are written as yyyy-MM-dd HH:mm:ss and other cells through Convert.ToString,
            // so null cells become empty strings.
            return table.Rows.Cast<DataRow>().Select(r => r[name] is DateTime ? ((DateTime)r[name]).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(r[name])).ToArray();
        }

        private static DataRow Row(DataTable table, string number)
        {
            // Single also checks that the analysis gives each user exactly one row. It throws if
            // the number is missing or appears more than once.
            return table.Rows.Cast<DataRow>().Single(r => (string)r["curSubscriberNumber"] == number);
        }

        [Fact]
        public void RecordsOfUsersAreTheirOwnInTheTime()
        {
            CreateRecords();
            // On 2010-06-01, 13300001 has the 09:05 (S1) and 10:00 (S2) records. 13300003's only
            // record is on 06-02, so that number adds nothing.
            DataTable records = (DataTable)Call("QueryCdlByUser", "1", "1", "6", "StartDate=2010-06-01;EndDate=2010-06-01",
                "13300001,13300003", "ML0060000800001,ML0060000800009,ML0060000800018", "[]");
            Assert.Equal(new[] { "13300001", "13300001" }, Column(records, "cur_subscriber_number"));
            Assert.Equal(new[] { "S1", "S2" }, Column(records, "init_sector_oid"));
        }

        [Fact]
        public void RecordsOfClientGroupsAreLabelledWithTheirGroup()
        {
            CreateRecords();
            // Groups are separated by commas, and each names its group and its numbers. Rows come
            // in the groups' order: 甲's single record, then 乙's two in time order.
            DataTable records = (DataTable)Call("QueryCdlByClientGroup", "1", "1", "6", Time,
                "clienGroupName=甲;userNumbers=13300003,clienGroupName=乙;userNumbers=13300001", "ML0060000800001,ML0060000800018", "[]");
            Assert.Equal(new[] { "甲", "乙", "乙" }, Column(records, "大客户组"));
            Assert.Equal(new[] { "2010-06-02 09:00:00", "2010-06-01 09:05:00", "2010-06-01 10:00:00" }, Column(records, "call_start_time"));

            // the VIP records of the vendor's VIP table instead
            TestDatabase.Execute("create table cdl_raw_1x_vip_hwv6 (vip_mdn text, vip_name text, call_start_time datetime, cur_subscriber_number text)",
                "insert into cdl_raw_1x_vip_hwv6 values ('13300001','张三','2010-06-01 09:05:00','13300001'),('13300002','李四','2010-06-01 09:10:00','13300002')");
            // Only 13300002 is in the group, so the VIP table's 李四 row is the one returned, with
            // its vip_name column.
            records = (DataTable)Call("QueryCdlByClientGroups9", "1", "1", "6", Time, "clienGroupName=甲;userNumbers=13300002",
                "ML0060000800018,vip_name", "[]", "OneX", "true");
            Assert.Equal(new[] { "甲" }, Column(records, "大客户组"));
            Assert.Equal(new[] { "李四" }, Column(records, "vip_name"));
        }

        [Fact]
        public void UserAnalysisCountsCallsFailuresAndTrafficOfTheCellsCallType()
        {
            CreateRecords();
            // outgoing calls in S2: 13300001 fails, 13300002 talks 120 s, 13300003 fails on the second day
            DataTable users = (DataTable)Call("AnalyseCdlByUser", "1", "1", "6", "0", "CityID=1;CellOid=S2",
                "StartDate=2010-06-01;EndDate=2010-06-03", "-");
            Assert.Equal(3, users.Rows.Count);
            DataRow user = Row(users, "13300002");
            // The handset, province and city come from 13300002's 11:00 record, whose calling side
            // is 广东 深圳, and the counts are longs.
            Assert.Equal(new object[] { "N600", "广东", "深圳", 1L, 1L, 0L }, new[] { user["mobileManufacture"], user["province"], user["city"], user["callCount"], user["successed"], user["failed"] });
            // Traffic is call_len divided by 3,600,000, so 120000 gives about 0.0333.
            Assert.Equal(120000 / 3600000.0, (double)user["traffic"], 6);
            // 13300003's only call has cfc 9, so its cfc 9 share is 1.
            Assert.Equal(1.0, (double)Row(users, "13300003")["cfc_9Rate"]);
            // no conditions: every user
            Assert.Equal(3, ((DataTable)Call("AnalyseCdlByUser", "1", "1", "6", "0", "CityID=1;CellOid=S2", "StartDate=2010-06-01;EndDate=2010-06-03", "[]")).Rows.Count);

            // every call type: only the users with two calls or more and a failure
            users = (DataTable)Call("AnalyseCdlByUser", "1", "1", "6", "All", "CityID=1", "StartDate=2010-06-01;EndDate=2010-06-03",
                "item=CallCount;op=GreaterOrEqualTo;value=2,item=FailRate;op=GreaterThan;value=0");
            // Over every call type, 13300001 has two calls with one failure, 13300002 three calls
            // with one failure, and 13300003 one call. Both conditions must hold, so 13300003
            // drops out on the count even though its only call failed.
            Assert.Equal(new[] { "13300001", "13300002" }, Column(users, "curSubscriberNumber").OrderBy(n => n));
            // 13300002 failed one call of three, the cfc 9 record of 06-02 08:00.
            Assert.Equal(1.0 / 3, (double)Row(users, "13300002")["failedRate"], 6);
        }

        [Fact]
        public void AbnormalUsersAreCheckedOverAllOutgoingAndIncomingCalls()
        {
            CreateRecords();
            DataTable[] tables = (DataTable[])Call("AnalyseCdlAbnormalUser", "1", "1", "6", Time,
                "item=CallCount;op=GreaterOrEqualTo;value=2,item=FailRate;op=GreaterThan;value=0," +
                "item=OutgoingCallCount;op=GreaterOrEqualTo;value=1,item=OutgoingFailRate;op=GreaterOrEqualTo;value=0.5," +
                "item=IncomingCallCount;op=GreaterOrEqualTo;value=1,item=IncomingFailRate;op=GreaterThan;value=0");
            // The tables come back as overall, outgoing and incoming. Overall, 13300001 has two
            // calls and 13300002 three, and each of them has one failure.
            Assert.Equal(new[] { "13300001", "13300002" }, Column(tables[0], "curSubscriberNumber").OrderBy(n => n));
            // The outgoing calls are the records of call type 0. 13300001 fails one of two (0.5)
            // and 13300003 one of one, while 13300002's single outgoing call succeeded.
            Assert.Equal(new[] { "13300001", "13300003" }, Column(tables[1], "curSubscriberNumber").OrderBy(n => n));
            // The incoming calls are the records of call type 1. 13300002 has two and one of them
            // failed, so its rate is 0.5.
            Assert.Equal(new[] { "13300002" }, Column(tables[2], "curSubscriberNumber"));
            Assert.Equal(0.5, (double)tables[2].Rows[0]["failedRate"]);
        }

        [Fact]
        public void RecentRecordsOfUsersComeOnceEach()
        {
            CreateRecords();
            RecentCdlForUser recent = (RecentCdlForUser)Call("GetRecentCdlByUserService", "1", "1", "6", "13300001,13300003",
                "ML0060000800001,ML0060000800018", "2010-06-02");
            // From 2010-06-02 on, 13300001 has no record and 13300003 has the 09:00 one. Counters
            // that were not asked for, such as ML0060000800026, are not columns.
            DataTable records = recent.GetNextRecords();
            Assert.Equal(new[] { "2010-06-02 09:00:00" }, Column(records, "call_start_time"));
            Assert.False(records.Columns.Contains("ML0060000800026"));

            // After the first batch has been fetched, 13300001 gets a new record with cdl_seq 7,
            // one past the last.
            TestDatabase.Execute("insert into cdl_raw_1x_1_hwv6 (call_start_time, s_hour, city_id, cfc, cur_subscriber_number, cdl_seq)" +
                " values ('2010-06-02 10:00:00',10,1,1,'13300001',7)");
            // The second fetch returns only the new record and does not repeat the 09:00 one.
            Assert.Equal(new[] { "2010-06-02 10:00:00" }, Column(recent.GetNextRecords(), "call_start_time"));
        }

        [Fact]
        public void CustomQueryCountsTheRecordsOfItsFilter()
        {
            CreateRecords();
            // Three records in the two days have cfc 9: 06-01 10:00, 06-02 08:00 and 06-02 09:00.
            Assert.Equal(3, Call("QueryCdlCustom7", "1", "1", "6", Time, "ML0060000800001,ML0060000800018",
                "CounterId=ML0060000800016;Op=EqualTo;Value=9", "OneX"));
        }
    }
}
