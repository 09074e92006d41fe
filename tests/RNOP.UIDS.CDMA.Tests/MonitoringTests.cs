/*
 * Checks alarm, monitoring and KPI-trend services by calling them by interface and method name
 * through Program.Call with string arguments. The constructor creates the test database and two
 * cities of one province. Tests add the vendor, sector, counter and alarm rows they need through
 * shared helpers and the Alarms insert. They then compare flattened columns or ActionResult
 * success. Dates in results are formatted as yyyy-MM-dd HH:mm:ss and other values with the
 * invariant culture, so the expected strings do not depend on the machine's locale.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.CustomObjects;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 告警、监控和指标趋势：告警查询、告警组、全网监控、指标趋势、网元病案例、热点、gpsOne、自动监控，从call执行
    /// </summary>
    public class MonitoringTests
    {
        public MonitoringTests()
        {
            TestDatabase.Create();
            // City names appear in translated results, such as 广州 for city 1 in the alarm and
            // gpsOne output.
            TestDatabase.Execute("insert into cfg_city (city_id, city_name, province_id, order_id) values (1, '广州', 44, 1), (2, '深圳', 44, 2)");
        }

        private static object Call(string service, string method, params string[] args)
        {
            return Program.Call(service, method, args);
        }

        private static string[] Column(DataTable table, string name)
        {
            // DateTime cells get a fixed format and others invariant text, so 1200.5 keeps its
            // decimal point.
            return table.Rows.Cast<DataRow>().Select(r => r[name] is DateTime
                ? ((DateTime)r[name]).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(r[name], CultureInfo.InvariantCulture)).ToArray();
        }

        private static bool Success(object result)
        {
            // Only for services that return ActionResult; any other result makes the cast throw.
            return ((ActionResult)result).IsSuccess;
        }

        // 华为V6（城市1）扇区S1、S2在BSC1，2010-06-01、06-02的小时话务量(F0016)和掉话次数(F0020)
        private static void InsertSectorCounters()
        {
            // S1 has hours 10 and 11 on 06-01 and hour 10 on 06-02; S2 has hour 10 on each day.
            TestDatabase.Execute(
                "insert into cfg_city_vendor values (1, 1, 6)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts, vendor_id) values ('S1','天河1',1,'BSC1','B1',1), ('S2','天河2',1,'BSC1','B1',1)",
                "insert into perf_sector_1x_c_hw_v6_3 (oid, lc_name, city_id, related_bsc, related_bts, start_time, s_hour, F0016, F0020, F0021) values " +
                "('S1','天河1',1,'BSC1','B1','2010-06-01 10:00:00',10,5,10,2.0), ('S1','天河1',1,'BSC1','B1','2010-06-01 11:00:00',11,7,4,0.5)," +
                "('S1','天河1',1,'BSC1','B1','2010-06-02 10:00:00',10,6,2,0.3), ('S2','天河2',1,'BSC1','B1','2010-06-01 10:00:00',10,4,6,1.5)," +
                "('S2','天河2',1,'BSC1','B1','2010-06-02 10:00:00',10,3,1,0.3)");
        }

        /// <summary>
        /// Three alarms: S1 with severity 1 in city 1, B1 with severity 2 in city 1 (cleared and
        /// assigned), and B2 with severity 1 in city 2 on 06-02.
        /// </summary>
        private const string Alarms = "insert into alm_info (oid, obj_cnname, objlevel, vendor, city_id, alarm_code, alarm_text, type, category, severity, " +
            "orig_severity, occur_time, s_hour, is_cleared, is_acked, isassign) values " +
            "('S1','天河1','SECTOR','HW',1,'1001','小区退服',4,1,1,'紧急','2010-06-01 08:10:00',8,0,1,0)," +
            "('B1','天河','BTS','HW',1,'2001','传输中断',1,1,2,'重要','2010-06-01 12:00:00',12,1,1,1)," +
            "('B2','福田','BTS','HW',2,'2001','传输中断',1,1,1,'紧急','2010-06-02 09:00:00',9,0,0,1)";

        [Fact]
        public void AlarmsAreQueriedByCitySeverityAndElement()
        {
            TestDatabase.Execute(Alarms);
            DataTable urgent = (DataTable)Call("IAlarmInfo", "GetAlarmInfo", "1", "1,2", "StartDate=2010-06-01;EndDate=2010-06-02");
            // Only severity-1 alarms of cities 1 and 2 come back, S1 then B2; B1 has severity 2.
            Assert.Equal(new[] { "S1", "B2" }, Column(urgent, "oid"));

            DataTable ofSite = (DataTable)Call("IAlarmInfo", "QueryAlarm12", "S1,B1", "-", "BTS", "[]", "[]", "[]", "1",
                "StartDate=2010-06-01;EndDate=2010-06-02", "0", "-", "[]", "false");
            // Asking for S1 and B1 returns both alarms, the sector's and the station's.
            Assert.Equal(new[] { "小区退服", "传输中断" }, Column(ofSite, "alarm_text"));
            // 同一基站的两个扇区：基站的告警只列一次
            TestDatabase.Execute("insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts, vendor_id) values ('S1','天河1',1,'BSC1','B1',1), ('S2','天河2',1,'BSC1','B1',1)");
            // The sectors are added first so S1 and S2 can be tied to station B1.
            DataTable ofSectors = (DataTable)Call("IAlarmInfo", "QueryAlarm12", "S1,S2", "-", "SECTOR", "[]", "[]", "[]", "1",
                "StartDate=2010-06-01;EndDate=2010-06-02", "0", "-", "[]", "true");
            // S1 and S2 both belong to B1, yet B1's alarm appears once and S2 adds none of its
            // own.
            Assert.Equal(new[] { "小区退服", "传输中断" }, Column(ofSectors, "alarm_text"));
            Assert.Equal(new[] { "紧急", "重要", "次要", "提示" }, ((IList<RNOP.UIDS.Model.BaseObject>)Call("IAlarmInfo", "GetAlarmSeverity"))
                .Select(o => o.ObjectName));
        }

        [Fact]
        public void AlarmGroupsGetSuccessiveIdsOfTheirVendorAndUniqueNames()
        {
            // Group ids are A, the vendor as two digits and a four-digit sequence; vendor 1 starts
            // at A010001.
            Assert.Equal("A010001", Call("IAlarmGroupManager", "GetNewGroupId", "1"));
            Assert.True((bool)Call("IAlarmGroupManager", "InsertNewGroup", "groupID=A010001;vendor=1;almCodes=1001,1002;groupNamae=小区类;securityFlag=0;timeStamp=2010-06-01"));
            // Inserting A010001 advances vendor 1 to A010002 while vendor 4 still starts at
            // A040001.
            Assert.Equal("A010002", Call("IAlarmGroupManager", "GetNewGroupId", "1"));
            Assert.Equal("A040001", Call("IAlarmGroupManager", "GetNewGroupId", "4"));
            Assert.True((bool)Call("IAlarmGroupManager", "IsDuplicatedName", "1", "小区类"));
            // Names are unique per vendor: 小区类 exists for vendor 1 only.
            Assert.False((bool)Call("IAlarmGroupManager", "IsDuplicatedName", "4", "小区类"));

            // UpdateGroup sets the security flag, which Query then reads as 1; the alarm codes
            // stay as inserted.
            Assert.True((bool)Call("IAlarmGroupManager", "UpdateGroup", "A010001", "1"));
            var group = (RNOP.UIDS.CDMA.DAL.AlmGroupManager.AlarmGroupData)Call("IAlarmGroupManager", "Query", "A010001");
            Assert.Equal(1, group.SecurityFlag);
            Assert.Equal("1001,1002", group.AlmCodes);
            Assert.True((bool)Call("IAlarmGroupManager", "DelGroup", "A010001"));
            // A second delete of the same id returns false because nothing remains.
            Assert.False((bool)Call("IAlarmGroupManager", "DelGroup", "A010001"));
        }

        [Fact]
        public void WholeNetworkMonitorGivesCityKpisTopNAndTranslatedAlarms()
        {
            TestDatabase.Execute(Alarms,
                "insert into perf_city_1x_c_3 (city_id, start_time, s_hour, F0016, F0021) values (1,'2010-06-01 00:00:00',0,1200.5,0.8), (2,'2010-06-01 00:00:00',0,980,1.2)",
                "insert into alys_sector_topn (counter_id, oid, lc_name, counter_value, province_id, city_id, time_stamp, gp, scope_type) values " +
                "('MC0060400000021','S1','天河1',2.5,44,1,'2010-06-01 00:00:00',2,2), ('MC0060400000021','S2','天河2',3.1,44,1,'2010-06-01 00:00:00',2,2)," +
                "('MC0060400000021','S3','越秀1',1.2,44,1,'2010-06-01 00:00:00',2,2)");
            // Counters are requested by id, and each becomes a column of that name holding the
            // city value: 1200.5 for city 1 and 980 for city 2.
            DataTable kpi = (DataTable)Call("IWholeNetMonitor", "GetCityPerformance_3_d", "1,2", "start_time='2010-06-01 00:00:00'", "MC0060000000016,MC0060000000021");
            Assert.Equal(new[] { "1200.5", "980" }, Column(kpi, "MC0060000000016"));

            // Of the values 3.1, 2.5 and 1.2, the top two come back in descending order, S2 then
            // S1.
            DataTable top = (DataTable)Call("IWholeNetMonitor", "GetTOPNByCounterID_4_a", "MC0060400000021", "1", "2010-06-01", "2", "true");
            Assert.Equal(new[] { "S2", "S1" }, Column(top, "oid"));

            DataTable urgent = (DataTable)Call("IWholeNetMonitor", "GetAlarmInfos", "1,2", "occur_time>='2010-06-01'", "1");
            // Type 4 reads as 设备告警 and type 1 as 通信告警, isassign 0 as 未派单 and 1 as 已派单, and city
            // ids as city names.
            Assert.Equal(new[] { "设备告警:未派单:广州", "通信告警:已派单:深圳" }, urgent.Rows.Cast<DataRow>().Select(r => r["type"] + ":" + r["isassign"] + ":" + r["city_id"]));
        }

        [Fact]
        public void KpiTrendsAreHourlyOrSummedByDayAndCollectedToTheBsc()
        {
            InsertSectorCounters();
            DataTable daily = (DataTable)Call("IChangeTrend", "GetChangeTrendTable", "1", "L00604", "CityID=1;CellOid=S1", "MC0060400000016,MC0060400000020",
                "StartDate=2010-06-01;EndDate=2010-06-02", "2", "1");
            // Summed by day for S1: traffic 5 + 7 = 12 on 06-01 and 6 on 06-02; drops 10 + 4 = 14
            // and 2.
            Assert.Equal(new[] { "12", "6" }, Column(daily, "MC0060400000016"));
            Assert.Equal(new[] { "14", "2" }, Column(daily, "MC0060400000020"));

            DataTable collected = (DataTable)Call("IChangeTrend", "GetCustomCollectTable", "1", "L00604", "CityID=1", "MC0060400000016",
                "StartDate=2010-06-01;EndDate=2010-06-02", "Day", "ObjectName=BSC;ObjectKey=L00602");
            // Collected to the BSC by day, 06-01 is S1's 12 plus S2's 4 = 16 and 06-02 is 6 + 3 =
            // 9; countType 2 marks these rows and countType 3 holds the total 25.
            Assert.Equal(new[] { "16", "9" }, collected.Select("countType = '2'").Select(r => r["MC0060400000016"].ToString()));
            Assert.Equal("25", collected.Select("countType = '3'").Single()["MC0060400000016"].ToString());
        }

        // 掉话率(F0021)：参考时段06-01、06-02，分析日06-08
        private static void InsertDropRates()
        {
            // Each of S1, S2 and S3 has one hourly row on 06-01, on 06-02 and on the analysed day
            // 06-08.
            TestDatabase.Execute(
                "insert into cfg_vendor values (1, '华为')",
                "insert into cfg_city_vendor values (1, 1, 6)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts, vendor_id) values ('S1','天河1',1,'BSC1','B1',1), ('S2','天河2',1,'BSC1','B1',1), ('S3','天河3',1,'BSC1','B1',1)",
                "insert into perf_sector_1x_c_hw_v6_3 (oid, city_id, related_bsc, start_time, s_hour, F0016, F0021) values " +
                "('S1',1,'BSC1','2010-06-01 10:00:00',10,5,1.0), ('S1',1,'BSC1','2010-06-02 10:00:00',10,5,2.0), ('S1',1,'BSC1','2010-06-08 10:00:00',10,6,3.0)," +
                "('S2',1,'BSC1','2010-06-01 10:00:00',10,4,0.5), ('S2',1,'BSC1','2010-06-02 10:00:00',10,4,1.5), ('S2',1,'BSC1','2010-06-08 10:00:00',10,4,0.6)," +
                "('S3',1,'BSC1','2010-06-01 10:00:00',10,3,1.0), ('S3',1,'BSC1','2010-06-02 10:00:00',10,3,1.1), ('S3',1,'BSC1','2010-06-08 10:00:00',10,3,1.2)");
        }

        /// <summary>
        /// Reference covers the first two days; Analysed covers only 06-08.
        /// </summary>
        private const string Reference = "StartDate=2010-06-01;EndDate=2010-06-02", Analysed = "StartDate=2010-06-08;EndDate=2010-06-08";

        private static string[] Changes(DataTable result)
        {
            // Flattens each row to oid, reference value and exception flag.
            return result.Rows.Cast<DataRow>().Select(r => r["oid"] + ":" + r["referenceValue"] + ":" + r["isException"]).ToArray();
        }

        [Fact]
        public void KpiSuddenChangesCompareEachCellWithTheAverageOfItsReferencePeriod()
        {
            InsertDropRates();
            // Mode 1 averages the reference period: for S1, (1.0 + 2.0) / 2 = 1.5, and 3.0 is 100
            // % above that, past the 50 % threshold. S2's 0.6 is 40 % below 1.0 and S3's 1.2 is
            // 14.29 % above 1.05, so neither is an exception.
            DataTable result = (DataTable)Call("IPmChangeAlys", "GetChangeResultDF", "CityID=1", "MC0060400000021", "MC0060400000016", "50", Reference, "1", Analysed, "_3");
            Assert.Equal(new[] { "S1:1.5:是", "S2:1:否", "S3:1.05:否" }, Changes(result));
            // range is the signed percentage change, and the traffic counter passed as the third
            // argument is reported with its analysed-day values 6, 4 and 3.
            Assert.Equal(new[] { "华为:100:6", "华为:-40:4", "华为:14.29:3" }, result.Rows.Cast<DataRow>().Select(r => r["厂商"] + ":" + r["range"] + ":" + r["MC0060400000016"]));
            // A reference period with no rows gives an empty result.
            Assert.Empty(((DataTable)Call("IPmChangeAlys", "GetChangeResultDF", "CityID=1", "MC0060400000021", "[]", "50", "StartDate=2010-05-01;EndDate=2010-05-02", "1", Analysed, "_3")).Rows);
        }

        [Fact]
        public void SuddenChangeModesTakeTheMaximumMinimumOrAGivenValueWithARelativeOrAbsoluteBand()
        {
            InsertDropRates();
            // GetChangeResultDM with mode 2 takes the reference maximum: 2.0, 1.5 and 1.1.
            Assert.Equal(new[] { "S1:2:是", "S2:1.5:是", "S3:1.1:否" }, Changes((DataTable)Call("IPmChangeAlys", "GetChangeResultDM", "CityID=1", "MC0060400000021", "[]", Reference, "2", "0", "0.5", Analysed, "_3")));
            // Mode 3 takes the minimum: S1's 3.0 is 200 % above 1.0, while S2 (0.5 to 0.6) and S3
            // (1.0 to 1.2) move only 20 %, below the 100 % threshold.
            Assert.Equal(new[] { "S1:1:是", "S2:0.5:否", "S3:1:否" }, Changes((DataTable)Call("IPmChangeAlys", "GetChangeResultDF", "CityID=1", "MC0060400000021", "[]", "100", Reference, "3", Analysed, "_3")));
            // GetChangeResultJF compares with the given value 1: S1's 3.0 is 200 % above it, S2's
            // 0.6 is 40 % below and S3's 1.2 is 20 % above, both under 50 %.
            Assert.Equal(new[] { "S1:1:是", "S2:1:否", "S3:1:否" }, Changes((DataTable)Call("IPmChangeAlys", "GetChangeResultJF", "CityID=1", "MC0060400000021", "[]", "1", "50", Analysed, "_3")));
            // The CellOid list limits the result to S1 and S3, each compared with the given value
            // 1.
            Assert.Equal(new[] { "S1:1:是", "S3:1:否" }, Changes((DataTable)Call("IPmChangeAlys", "GetChangeResultJM", "CityID=1;CellOid=S1,S3", "MC0060400000021", "[]", "1", "0.1", "1", Analysed, "_3")));
        }

        [Fact]
        public void TroubleCasesAreSavedWithTheirBscQueriedByLevelAndDeleted()
        {
            // Sector S1 names BSC1 directly, while its station B1 is recorded under BSC2.
            TestDatabase.Execute(
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts) values ('S1','天河1',1,'BSC1','B1')",
                "insert into necur_bts_c (oid, lc_name, city_id, related_bsc) values ('B1','天河站',1,'BSC2')");
            // Shared info fields; '$$$' separates the lines of the config info.
            const string infos = ";ConfigInfo=info=载频2个$$$PN 120;ParaInfo=info=;PerfInfo=info=掉话率2%;AlarmInfo=info=";
            Assert.True(Success(Call("ISickCase", "Save", "TimeStamp=2010-06-03;OccuredTime=2010-06-01;Oid=S1;LevelId=L00604;CaseType=高掉话" + infos)));
            Assert.True(Success(Call("ISickCase", "Save", "TimeStamp=2010-06-03;OccuredTime=2010-06-02;Oid=B1;LevelId=L00603;CaseType=传输" + infos)));

            DataTable sectors = (DataTable)Call("ISickCase", "Query", "StartDate=2010-06-01;EndDate=2010-06-05", "CityID=1", "L00604");
            // The case keeps S1's BSC1, and its config info comes back with '$$$' turned into a
            // comma.
            Assert.Equal(new[] { "S1:BSC1:扇区:载频2个,PN 120" }, sectors.Rows.Cast<DataRow>()
                .Select(r => r["oid"] + ":" + r["related_bsc"] + ":" + r["levelName"] + ":" + r["config_info"]));
            DataTable sites = (DataTable)Call("ISickCase", "Query", "StartDate=2010-06-01;EndDate=2010-06-05", "CityID=1", "L00603");
            // The station case takes BSC2 from necur_bts_c, not the sector's BSC1.
            Assert.Equal(new[] { "BSC2" }, Column(sites, "related_bsc"));

            Assert.True(Success(Call("ISickCase", "Delete", Column(sites, "case_id")[0])));
            // Deleting an id that does not exist reports failure.
            Assert.False(Success(Call("ISickCase", "Delete", "0")));
        }

        [Fact]
        public void HotSpotTrafficIsAveragedInMegabytesAndBusyHoursRankTheApTraffic()
        {
            TestDatabase.Execute(
                "insert into necur_hp_wlan (oid, city_id, lc_name, hp_lon, hp_lat) values ('HP1',1,'天河城',113.32,23.13), ('HP2',1,'火车站',113.25,23.15)",
                "insert into perf_hp_c_wlan_3 (oid, city_id, start_time, s_hour, F0012, F0013) values ('HP1',1,'2010-06-01 10:00:00',10,209715200,104857600)," +
                "('HP1',1,'2010-06-01 20:00:00',20,419430400,209715200), ('HP2',1,'2010-06-01 10:00:00',10,104857600,52428800)",
                "insert into perf_ap_c_wlan_3 (oid, related_hp, city_id, start_time, s_hour, F0012, F0013) values ('AP1','HP1',1,'2010-06-01 10:00:00',10,100,50)," +
                "('AP1','HP1',1,'2010-06-01 20:00:00',20,300,100), ('AP2','HP1',1,'2010-06-01 03:00:00',3,0,0), ('AP2','HP1',1,'2010-06-01 08:00:00',8,10,0)");
            // HP1 has two hourly rows: 209715200 and 419430400 bytes received are 200 and 400 MiB,
            // averaging 300, and 100 and 200 MiB sent average 150. HP2's single row gives 100 and
            // 50.
            DataTable traffic = (DataTable)Call("IHotPoints", "QueryHotPointTraffic", "HP1,HP2", "StartDate=2010-06-01;EndDate=2010-06-01", "1");
            Assert.Equal(new[] { "HP1:300:150", "HP2:100:50" }, traffic.Rows.Cast<DataRow>().Select(r => r["oid"] + ":" + r["ReceiveTraffic"] + ":" + r["SendTraffic"]));

            var hours = (RNOP.UIDS.CDMA.Model.BusyHours)Call("IHotPoints", "QueryBusyHours", "StartDate=2010-06-01;EndDate=2010-06-01", "1");
            // Hour 20 carries the most AP traffic, then hour 10; hour 3 carries none and hour 8
            // the least after it.
            Assert.Equal(new[] { 20, 10, 3, 8 }, new[] { hours.BusyHour1, hours.BusyHour2, hours.FreeHour1, hours.FreeHour2 });
        }

        [Fact]
        public void GpsOneStatisticsRateTheLocationsOfEachCityAndDay()
        {
            TestDatabase.Execute(
                "insert into ne_bts_c (oid, time_stamp, lc_name, city_id) values ('B1','2010-06-01 00:00:00','天河站',1), ('B2','2010-06-01 00:00:00','越秀站',1)",
                "insert into gpsone_main_info (city_id, start_time, ms_id, result, pn_lookup_pass_num, pn_lookup_fail_num, sbs_found_matches, sbs_cell) values " +
                "(1,'2010-06-01 00:00:00','MS1','success',3,1,1,'B1'), (1,'2010-06-01 00:00:00','MS2','fail',1,3,0,'B9'), (1,'2010-06-01 00:00:00','MS3','success',2,0,1,'B2')");
            DataRow stat = ((DataTable)Call("IGpsOneQuery", "GetGpsOneStatResult", "1", "StartDate=2010-06-01;EndDate=2010-06-01")).Rows.Cast<DataRow>().Single();
            // Three locations, two successful; the PN success rate is passed lookups over all
            // lookups, (3 + 1 + 2) / (3 + 1 + 2 + 1 + 3 + 0) = 60 %, and the city id is shown as
            // its name.
            Assert.Equal("广州 3 2 50 60", string.Join(" ", stat["cityId"], stat["locateCount"], stat["locateSucCount"], stat["bsaDataMissRate"], stat["pnSuccessRate"]));
        }

        [Fact]
        public void AutoMonitoringKeepsTypesInstancesSmsReceiversAndResults()
        {
            // Levels follow as comma-separated specs; the second, 红色, is the level the send info's
            // MonitorLevelID 2 resolves to.
            Assert.True(Success(Call("IAutoMonitor", "AddMonitorType", "Name=高掉话;ObjectLevelID=L00604;UserName=admin;IsValid=1;TimeStamp=2010-06-01;PublishFlag=2",
                "Name=黄色;TimeSpan=2;TimeUnit=1,Name=红色;TimeSpan=6;TimeUnit=1")));
            Assert.True(Success(Call("IAutoMonitor", "AddMonitorInstance", "TypeID=1;Name=天河区;UserName=admin;TimeStamp=2010-06-01;IsValid=1")));
            Assert.True(Success(Call("IAutoMonitor", "AddMonitorSmsUser", "Name=张工;CityID=1;Mobile1=13300000001;IsUsed1=1")));
            Assert.True(Success(Call("IAutoMonitor", "AddMonitorSmsSendInfo", "MonitorTypeID=1;MonitorInstanceID=1;MonitorLevelID=2;UserID=1")));

            DataTable sends = (DataTable)Call("IAutoMonitor", "GetMonitorSmsSendInfo");
            // The send list resolves user, type, instance and level ids to their names.
            Assert.Equal(new[] { "张工:高掉话:天河区:红色" }, sends.Rows.Cast<DataRow>()
                .Select(r => r["userName"] + ":" + r["sevalmTypeName"] + ":" + r["sevalmInstanceName"] + ":" + r["sevalmLevelName"]));

            TestDatabase.Execute("insert into mod_mon_sevalm_result (result_id, mon_type_id, instance_id, sevalm_level_id, oid, city_id, alarm_time) values " +
                "(1,1,1,1,'S1',1,'2010-06-01 10:00:00'), (2,1,1,2,'S2',1,'2010-06-01 11:00:00'), (3,1,1,1,'S1',1,'2010-06-02 10:00:00'), (4,1,1,1,'S9',2,'2010-06-01 10:00:00')");
            // Results 1 and 2 fall on 06-01 in city 1; result 3 is on 06-02 and result 4 is in
            // city 2.
            DataTable results = (DataTable)Call("IAutoMonitor", "GetMonitorResultInfo", "1", "startTime=2010-06-01;endTime=2010-06-01T23:59:59");
            Assert.Equal(new[] { "1", "2" }, Column(results, "result_id"));
            DataTable counts = (DataTable)Call("IAutoMonitor", "GetMonitorGroupCount", "CityID=1");
            // Counts per level in city 1: level 1 has results 1 and 3, and level 2 has result 2;
            // city 2's result 4 is not counted.
            Assert.Equal(new[] { "1:2", "2:1" }, counts.Rows.Cast<DataRow>().Select(r => r["sevalm_level_id"] + ":" + r["cnt"]));

            // 名称、条件和备注中的单引号照原样保存
            Assert.True(Success(Call("IAutoMonitor", "AddMonitorType", "Name=O'Neil;AlarmGenerateCondition=name='x';UserName=admin;PublishFlag=2;TimeStamp=2010-06-01", "Name=黄色")));
            // Apostrophes in the name and in the condition value come back unchanged.
            Assert.Equal(new[] { "高掉话", "O'Neil" }, Column((DataTable)Call("IAutoMonitor", "GetMonitorTypes"), "mon_type_name"));
            Assert.True(Success(Call("IAutoMonitor", "AddMonitorShield", "Name=割接;Cause=O'Neil;RequestTime=2010-06-01")));
            Assert.True(Success(Call("IAutoMonitor", "UpdateMonitorSmsUser", "ID=1;Name=张工;CityID=1;EmailAddress=o'neil@x.cn")));

            // 导出监控类别：取消屏蔽的触发条件和取值表达式各取其列
            Call("IAutoMonitor", "AddMonitorType", "Name=恢复;AlarmResumeCondition=F0020<1;AlarmResumeValueExp=F0020;UserName=admin;PublishFlag=2;TimeStamp=2010-06-01", "Name=黄色");
            // Type 3 is the third type added in this test; the export keys its table by type name,
            // with expression labels in the first column and values in the second.
            var export = ((Dictionary<string, DataTable>)Call("IAutoMonitor", "GetExpMonType", "3"))["恢复"].Rows.Cast<DataRow>().ToDictionary(r => (string)r[0], r => (string)r[1]);
            Assert.Equal("F0020<1", export["取消屏蔽触发条件表达式"]);
            Assert.Equal("F0020", export["取消屏蔽取值表达式"]);
        }

        [Fact]
        public void DeletingMonitorDataWithDependentsAsksFirstThenTakesThemAlong()
        {
            // Builds a chain of dependents on type 1: a level, an instance, an SMS user, send
            // info, and a shield with one shielded element.
            Call("IAutoMonitor", "AddMonitorType", "Name=高掉话;UserName=admin;TimeStamp=2010-06-01", "Name=黄色");
            Call("IAutoMonitor", "AddMonitorInstance", "TypeID=1;Name=天河区;TimeStamp=2010-06-01");
            Call("IAutoMonitor", "AddMonitorSmsUser", "Name=张工;CityID=1");
            Call("IAutoMonitor", "AddMonitorSmsSendInfo", "MonitorTypeID=1;MonitorInstanceID=1;MonitorLevelID=1;UserID=1");
            Call("IAutoMonitor", "AddMonitorShield", "Name=割接;RequestTime=2010-06-01");
            const string shieldNE = "ShieldID=1;MonTypeID=1;NEOid=S1;LatestOperationTime=2010-06-01;ObjectLevelID=L00604";
            Assert.True(Success(Call("IAutoMonitor", "AddMonitorShieldNE", shieldNE)));
            // The same shielded element cannot be added twice.
            Assert.False(Success(Call("IAutoMonitor", "AddMonitorShieldNE", shieldNE)));

            // With the last argument true, each delete of an item that has dependents fails.
            Assert.False(Success(Call("IAutoMonitor", "DeleteMonitorShield", "1", "true")));
            Assert.False(Success(Call("IAutoMonitor", "DeleteMonitorSmsUser", "1", "true")));
            Assert.False(Success(Call("IAutoMonitor", "DeleteMonitorInstance", "1", "1", "true")));
            Assert.False(Success(Call("IAutoMonitor", "DeleteMonitorType", "1", "true")));

            // With false the shield is deleted together with its shielded elements.
            Assert.True(Success(Call("IAutoMonitor", "DeleteMonitorShield", "1", "false")));
            Assert.Equal(0, ((DataTable)Call("IAutoMonitor", "GetMonitorShieldNEs", "1")).Rows.Count);
            // Deleting the type also removes its instances, SMS send info and levels.
            Assert.True(Success(Call("IAutoMonitor", "DeleteMonitorType", "1", "false")));
            Assert.Equal(0, ((DataTable)Call("IAutoMonitor", "GetMonitorInstances")).Rows.Count);
            Assert.Equal(0, ((DataTable)Call("IAutoMonitor", "GetMonitorSmsSendInfo")).Rows.Count);
            Assert.Equal(0, ((DataTable)Call("IAutoMonitor", "GetMonitorLevels")).Rows.Count);
        }
    }
}
