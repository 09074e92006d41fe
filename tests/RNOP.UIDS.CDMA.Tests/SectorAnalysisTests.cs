/*
 * Integration tests that call the CDMA sector and cell analysis services by interface and method
 * name through Program.Call, or run a module through Program.Flow, against a test database. The
 * constructor rebuilds the database and seeds the shared city, vendor, BSC, site and sector
 * configuration. Each test then inserts its own raw, performance or parameter rows and passes
 * string arguments to one service. Results are compared through Rows, which flattens chosen
 * columns to sorted "a:b:c" strings. Error strips reflection wrappers so that message checks see
 * the service's own exception.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 小区和扇区专题分析：接入距离、切换次数、载频污染、直放站和搜索窗（Specialties），小区服务质量（SectorAnlyse），
    /// 定位类错误（LocErrorChk），直放站、新站和无线资源分析，重载网元（OverCountBLL），经验库，小区性能和过覆盖模块。
    /// 城市1华为V6、2 TORTAVIA V6、3阿朗V32
    /// </summary>
    public class SectorAnalysisTests
    {
        /// <summary>
        /// Two-day analysis window passed as a key=value string; rows stamped on the third day fall
        /// outside it, and several tests rely on that to prove the date filter.
        /// </summary>
        private const string Time = "StartDate=2010-06-01;EndDate=2010-06-02";
        /// <summary>
        /// Quoted SQL literal for midnight of the window's second day, spliced into inserts as the
        /// time_stamp of configuration snapshots so that day-based queries find them.
        /// </summary>
        private const string Day = "'2010-06-02 00:00:00'";

        // 华为话单的列：接入距离、载频污染（起始和结束扇区的NRF3..5：切换次数、扇区号、OMC站号）、服务质量
        private static readonly string HwColumns = "call_start_time datetime, time_stamp datetime, s_hour integer, city_id integer, vendor_id integer, version_id integer, " +
            "omc_oid text, init_sector_oid text, last_sector_oid text, init_carr_freq integer, last_carr_freq integer, service_type integer, cfc integer, " +
            "cur_subscriber_number text, calling_number text, init_lon real, init_lat real, init_pilot_str real, init_pilot_oneway_delay real, call_len real" +
            string.Concat(new[] { "init", "last" }.SelectMany(s => new[] { 3, 4, 5 }.Select(n =>
                string.Format(", {0}_nrf{1}_ho integer, {0}_nrf{1}_paf integer, {0}_nrf{1}_site text", s, n))));

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a freshly created
        /// database with only this shared configuration in it.
        /// </summary>
        public SectorAnalysisTests()
        {
            // Must run before the inserts below, which need the schema to exist.
            TestDatabase.Create();
            // City 1 uses vendor 1 version 6, city 2 vendor 2 version 6 and city 3 vendor 4
            // version 32. For vendor 1, CFC 1 is normal and CFC 9 is not. The omc_siteid and
            // omc_sectorid pairs ('11',1)=S1, ('11',2)=S2 and ('12',1)=S3 are what the carrier
            // pollution test resolves neighbour references against.
            TestDatabase.Execute(
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6),(2,2,6),(3,4,32)",
                "insert into cfg_vendor (vendor_id, lc_name) values (1,'华为'),(2,'TORTAVIA'),(4,'阿朗')",
                "insert into cdl_cfg_table_citymapping values (1,1)",
                "insert into cdl_cfg_cfc_values (vendor_id, cfc_value, is_normal) values (1,1,1),(1,9,0)",
                "insert into necur_bsc_c (oid, lc_name, city_id) values ('BSC1','天河BSC',1),('BSC2','越秀BSC',1),('BSC3','东莞BSC',3)",
                "insert into necur_bts_c (oid, lc_name, city_id, longitude, latitude, vendor_id, version_id) values ('B1','天河北',1,113.330,23.140,1,6),('B2','天河东',1,113.340,23.140,1,6)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc, related_omc, omc_siteid, omc_sectorid, sector_no, pn, vendor_id, version_id) values " +
                "('S1','天河北1',1,'B1','BSC1','OMC1','11',1,1,12,1,6),('S2','天河北2',1,'B1','BSC1','OMC1','11',2,2,24,1,6),('S3','天河东1',1,'B2','BSC1','OMC1','12',1,1,36,1,6)," +
                "('S21','福田1',2,'B21','BSC21','OMC2','21',1,1,30,2,6),('S31','莞城1',3,'B31','BSC3','OMC3','31',1,1,90,4,32)");
        }

        /// <summary>
        /// Forwards the service interface name, method name and string arguments unchanged; callers
        /// cast the returned object to the DataTable, DataSet or value they expect.
        /// </summary>
        private static object Call(string service, string method, params string[] args)
        {
            return Program.Call(service, method, args);
        }

        // 每行为给定列的值，以":"连接，排序
        private static string[] Rows(DataTable table, params string[] columns)
        {
            // Ordinal sorting makes the comparison independent of the row order a query returns,
            // which is why expected arrays are written in sorted order or pass through the same
            // OrderBy. A DBNull value becomes an empty field, e.g. "B2:TCH掉话次数::2:".
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c => r[c].ToString()))).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        private static Exception Error(Action action)
        {
            // Gives null when the action does not throw.
            Exception ex = Record.Exception(action);
            // Peels every TargetInvocationException layer, so a message assertion compares the
            // text of the exception the service itself raised rather than a reflection wrapper.
            while (ex is TargetInvocationException)
                ex = ex.InnerException;
            return ex;
        }

        // 华为话单：给定列的值
        private static void HuaweiRecords(string columns, params string[] rows)
        {
            // Creates the vendor-1 raw call table with the full HwColumns layout and fills only
            // the listed columns, leaving the rest null. The table is created on every call, so
            // each test uses this helper at most once and passes all of its rows in that single
            // call.
            TestDatabase.Execute("create table cdl_raw_1x_1_hwv6 (" + HwColumns + ")",
                "insert into cdl_raw_1x_1_hwv6 (" + columns + ") values " + string.Join(",", rows));
        }

        /// <summary>
        /// Column order for DistanceRecords: sector, carrier, service type, CFC, initial pilot
        /// strength, then the one-way delay in chips that the distance is computed from.
        /// </summary>
        private const string DistanceColumns = "call_start_time, s_hour, vendor_id, version_id, init_sector_oid, init_carr_freq, service_type, cfc, init_pilot_str, init_pilot_oneway_delay";

        // S1：单向时延10、40、0码片，CFC 9不正常；S2：20码片
        private static readonly string[] DistanceRecords =
        {
            "('2010-06-01 10:05:00',10,1,6,'S1',283,1,1,-8,10)", "('2010-06-01 10:15:00',10,1,6,'S1',283,1,9,-12,40)",
            "('2010-06-01 11:00:00',11,1,6,'S1',201,2,1,-6,0)", "('2010-06-01 11:30:00',11,1,6,'S2',283,1,1,-9,20)"
        };

        [Fact]
        public void AccessDistanceTurnsTheDelaysOfTheSectorsRecordsIntoMetres()
        {
            // S1 delays 10, 40 and 0 chips give 10*30.5=305 m, (40-32)*30.5=244 m and 0 m, and the
            // CFC 9 record gets cfcStat 0. CellConnDistance addresses the same cell by site B1,
            // sector number 1 and carrier 283, so the 0-chip record on carrier 201 drops out and
            // only 305 and 244 remain.
            HuaweiRecords(DistanceColumns, DistanceRecords);

            // 时延<=32为时延*30.5米，大于32为(时延-32)*30.5米；CFC不正常的cfcStat为0
            Assert.Equal(new[] { "-8:305:1", "-12:244:0", "-6:0:1" }.OrderBy(s => s, StringComparer.Ordinal),
                Rows((DataTable)Call("ISpecialties", "SectorConnDistance", "S1", "-", Time, "0", "OneX", "1,2"), "initPilotStr", "initDis", "cfcStat"));
            // 按基站和扇区号、载频；按业务类型
            Assert.Equal(new[] { "305", "244" }.OrderBy(s => s, StringComparer.Ordinal),
                Rows((DataTable)Call("ISpecialties", "CellConnDistance", "B1", "1", "283", Time, "0"), "initDis"));
            // Restricting to service type 2 leaves only the 0-chip record of S1, so a single
            // distance of 0 comes back.
            Assert.Equal(new[] { "0" }, Rows((DataTable)Call("ISpecialties", "SectorConnDistance6", "S1", "-", Time, "0", "OneX", "2"), "initDis"));
            // A sector absent from the configuration yields null rather than an empty table.
            Assert.Null(Call("ISpecialties", "SectorConnDistance5", "S9", "-", Time, "0", "OneX"));
        }

        [Fact]
        public void AdjSwitchCountSumsTheSwitchesOfEachTargetSectorInTheDays()
        {
            // S1 has two S2 rows inside the window (20+15=35) and one S3 row at 7; the S3 row with
            // 9 on the third day lies outside the window and must not be added.
            TestDatabase.Execute("insert into perf_adjsector_1x_c_hw_v6_3 (oid, related_bts, tgt_oid, is_nbr, city_id, start_time, s_hour, F0001) values " +
                "('S1','B1','S2',1,1,'2010-06-01 10:00:00',10,20),('S1','B1','S2',1,1,'2010-06-01 11:00:00',11,15),('S1','B1','S3',0,1,'2010-06-01 10:00:00',10,7)," +
                "('S1','B1','S3',0,1,'2010-06-03 10:00:00',10,9),('S2','B1','S1',1,1,'2010-06-01 10:00:00',10,4)");

            // Sectors on the same site are 0 m apart; S3 sits on B2, 0.01° of longitude east of
            // B1, which gives 1023.64 m. is_nbr 1 and 0 show as Y and N.
            Assert.Equal(new[] { "S1:S2:天河北2:35:0:Y", "S1:S3:天河东1:7:1023.64:N" },
                Rows((DataTable)Call("ISpecialties", "AdjSwitchCount", "S1", Time), "initOid", "lastOid", "lastLcName", "switchAtt", "distance", "isNB"));
            // Site B1 with sector number 2 selects S2 as the source sector, whose only row counts
            // 4 switches to S1.
            Assert.Equal(new[] { "S2:S1:4" }, Rows((DataTable)Call("ISpecialties", "AdjSwitchCount", "B1", "2", Time), "initOid", "lastOid", "switchAtt"));
            // TORTAVIA没有配置切换次数表
            Assert.Null(Call("ISpecialties", "AdjSwitchCount", "S21", Time));
        }

        [Fact]
        public void CarrierPollutionCountsTheRecordsOfEachSectorAndItsDetailsTheirPollutingSectors()
        {
            // Both carriers of vendor 1 version 6 are registered; the detail rows list them
            // together as "201,283".
            TestDatabase.Execute("insert into cfg_carrfreq_define (vendor_id, version_id, carr_id, carr_freq, sys_type) values (1,6,1,283,0),(1,6,2,201,0)");
            // S1的第一条话单NRF3切到站12扇区1（S3），第二条NRF3到S3、NRF4到站11扇区2（S2）；结束扇区S3的话单经NRF5切到S1
            HuaweiRecords("call_start_time, s_hour, omc_oid, init_sector_oid, last_sector_oid, init_carr_freq, last_carr_freq, init_nrf3_ho, init_nrf3_paf, init_nrf3_site, " +
                "init_nrf4_ho, init_nrf4_paf, init_nrf4_site, init_nrf5_ho, last_nrf3_ho, last_nrf4_ho, last_nrf5_ho, last_nrf5_paf, last_nrf5_site",
                "('2010-06-01 10:05:00',10,'OMC1','S1','S3',283,283,2,1,'12',0,null,null,0,0,0,1,1,'11')",
                "('2010-06-01 10:15:00',10,'OMC1','S1','S1',283,283,1,1,'12',1,2,'11',0,0,0,0,null,null)",
                "('2010-06-01 11:00:00',11,'OMC1','S2','S2',201,201,0,null,null,0,null,null,0,0,0,0,null,null)");

            // Records are counted per initial sector whether or not they carry a pollution
            // handoff: S1 has two records and S2 one record whose handoff counts are all zero.
            Assert.Equal(new[] { "S1:2", "S2:1" }, Rows((DataTable)Call("ISpecialties", "CarrPolluteAlys", "CityID=1", "初始", Time, "-", "10"), "sectorOid", "count"));
            // Filtering on carrier 283 removes S2, whose only record is on carrier 201.
            Assert.Equal(new[] { "S1:2" }, Rows((DataTable)Call("ISpecialties", "CarrPolluteAlys", "CityID=1", "初始", Time, "283", "1"), "sectorOid", "count"));
            // For source S1, site '12' with paf 1 resolves to S3 in both records (count 2), and
            // site '11' with paf 2 resolves to S2 once. sectorNo is the target's configured sector
            // number.
            Assert.Equal(new[] { "S2:2:201,283:1", "S3:1:201,283:2" },
                Rows((DataTable)Call("ISpecialties", "CarrPolluteAlys", "CityID=1", "初始", Time, "-", "10", "--then", "CarrPolluteDetails", "S1"), "sectorOid", "sectorNo", "carrFreq", "count"));
            // 结束扇区按last_*字段
            Assert.Equal(new[] { "S1:1" },
                Rows((DataTable)Call("ISpecialties", "CarrPolluteAlys", "CityID=1", "终止", Time, "-", "10", "--then", "CarrPolluteDetails", "S3"), "sectorOid", "count"));

            // 华为配了两个版本：每个版本的扇区只读本版本的话单表一次
            TestDatabase.Execute("insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) " +
                "select module_name, vendor_id, 7, replace(content, 'hwv6', 'hwv7'), alias from cdl_cfg_alysdata where module_name = 'DTCarrPolluteAlys'",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, sector_no, pn, vendor_id, version_id) values ('S4','天河西1',1,'B4',1,48,1,7)",
                "create table cdl_raw_1x_1_hwv7 (" + HwColumns + ")",
                "insert into cdl_raw_1x_1_hwv7 (call_start_time, s_hour, init_sector_oid, init_carr_freq, init_nrf3_ho) values ('2010-06-01 10:05:00',10,'S4',283,1)");
            // The version-7 configuration row is a copy of the version-6 one with the table name
            // swapped. S4 appears once and S1 and S2 keep counts of 2 and 1, showing that each
            // version's sectors are counted from their own table only, with no double reading.
            Assert.Equal(new[] { "S1:2", "S2:1", "S4:1" }, Rows((DataTable)Call("ISpecialties", "CarrPolluteAlys", "CityID=1", "初始", Time, "-", "10"), "sectorOid", "count"));
        }

        [Fact]
        public void RepeaterInformationGivesTheDistanceOfEachRepeaterOfTheSectorToItsSite()
        {
            // The site needs its own coordinates in ne_bts_c, since the distance is measured from
            // the site to each repeater of the sector.
            TestDatabase.Execute("insert into ne_bts_c (oid, time_stamp, lc_name, city_id, longitude, latitude) values ('B1','2010-06-01 00:00:00','天河北',1,113.330,23.140)",
                "insert into ne_repeater_c (oid, time_stamp, lc_name, city_id, related_bts, related_sector, longitude, latitude) values " +
                "('R1','2010-06-01 00:00:00','直放站1',1,'B1','S1',113.340,23.140),('R2','2010-06-01 00:00:00','直放站2',1,'B1','S1',113.330,23.150)," +
                "('R3','2010-06-01 00:00:00','直放站3',1,'B1','S2',113.330,23.160)");

            // The second argument is the day of the configuration snapshot to read; all rows
            // inserted above carry that time_stamp.
            DataTable table = (DataTable)Call("ISpecialties", "GetZfzInfo", "S1", "2010-06-01");

            // R1 is 0.01° of longitude from B1, about 1024 m at this latitude, and R2 is 0.01° of
            // latitude, about 1113 m. R3 belongs to S2, so it is not listed.
            Assert.Equal(new[] { "R1:1024", "R2:1113" }, table.Rows.Cast<DataRow>().Select(r => r["oid"] + ":" + Math.Round((double)r["tosectordist"])).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void SearchWindowEntryPointAdvisesTheWindowsOfTheSectors()
        {
            // This test creates its own raw table with only the pilot-measurement delay and
            // pilot-set columns, instead of the shared helper, because the search window analysis
            // reads those fields.
            TestDatabase.Execute("insert into para_carr_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, srch_win_a, srch_win_n) values " +
                "('C11'," + Day + ",1,'S1','60CHIPS','100CHIPS'),('C21'," + Day + ",1,'S2','40CHIPS','100CHIPS')",
                "create table cdl_raw_1x_1_hwv6 (call_start_time datetime, s_hour integer, city_id integer, init_sector_oid text, last_sector_oid text" +
                string.Concat(new[] { "first", "last" }.Select(p => string.Concat(Enumerable.Range(0, 6).Select(i => string.Format(", {0}_psmm_pn_onewaydelay{1} real", p, i))) +
                    string.Concat(Enumerable.Range(1, 5).Select(i => string.Format(", {0}_psmm_pn_pilotset{1} integer", p, i))))) + ")",
                "insert into cdl_raw_1x_1_hwv6 (call_start_time, s_hour, city_id, init_sector_oid, last_sector_oid, first_psmm_pn_onewaydelay0, first_psmm_pn_onewaydelay1, first_psmm_pn_pilotset1) values " +
                "('2010-06-01 10:00:00',10,1,'S1','S1',10,110,1),('2010-06-01 10:00:00',10,1,'S2','S2',10,98,1)");

            // S1激活集25码片（窗口6），建议(int)(6*1.2+0.5)=7小于当前8：过大；S2 22码片，当前7：正常
            DataSet result = (DataSet)Call("ISpecialties", "SWAnalysis12", "1", "1", "6", "CityID=1", Time, "1", "1.2", "1.2", "2", "0.3", "1.2", "1");
            // The current active-window values 8 and 7 come from the srch_win_a settings stored
            // for each sector's carrier, and the advice is compared with them to choose the
            // remark.
            Assert.Equal(new[] { "S1:8:7:当前设置过大", "S2:7:7:当前设置正常" }, Rows(result.Tables["DTSWAnalysisResult"], "oid", "curActValue", "adviceActValue", "remarkAct"));
            // With the vendor argument "0", the entry method refuses to run and reports that
            // vendor and version must be given.
            Assert.Equal("分析的厂商和版本不能为空", Error(() => Call("ISpecialties", "SWAnalysis", "1", "0", "6", "S1", Time, "1", "1.2", "1.2", "2", "0.3", "1.2", "1")).Message);
        }

        [Fact]
        public void SectorQualityAveragesTheCountersOfTheRecordsOfEachPeriodAndCarrier()
        {
            // Both carriers are registered so that the result has a column per counter and
            // carrier, e.g. call_len_201 and call_len_283.
            TestDatabase.Execute("insert into cfg_carrfreq_define (vendor_id, version_id, carr_id, carr_freq, sys_type) values (1,6,1,283,0),(1,6,2,201,0)");
            // S3 is included so the sector list filter can be seen to drop it; the null call_len
            // of S2 exercises the null handling.
            HuaweiRecords("call_start_time, s_hour, init_sector_oid, init_carr_freq, call_len, init_pilot_str",
                "('2010-06-01 10:05:00',10,'S1',283,60,-8)", "('2010-06-01 10:15:00',10,'S1',283,30,-12)", "('2010-06-01 11:00:00',11,'S1',201,90,-6)",
                "('2010-06-01 11:30:00',11,'S2',283,null,-9)", "('2010-06-01 11:40:00',11,'S3',283,500,-20)");
            // The counter list comes from the analysis configuration for the sector's vendor and
            // version, in content:alias form.
            Assert.Equal(new[] { "call_len:通话时长(秒)", "init_pilot_str:起始导频强度" },
                ((System.Collections.IEnumerable)Call("ISectorAnlyse", "GetSectorQualityCounters", "S1")).Cast<Model.BaseData.CdlCfgAlysData>().Select(c => c.Content + ":" + c.Alias).ToArray());

            // The 3600 granularity and Hours=10,11 give one row per hour. The counters are passed
            // as comma-separated Content/Alias pairs.
            DataTable table = (DataTable)Call("ISectorAnlyse", "SectorQuality", "S1,S2", "-", "StartDate=2010-06-01;EndDate=2010-06-01;Hours=10,11", "3600",
                "Content=call_len;Alias=通话时长(秒),Content=init_pilot_str;Alias=起始导频强度");

            // 每小时每个载频：话单个数，通话时长和导频强度的平均值（空值按0计）
            Assert.Equal(new[] { "2010-06-01 10:00:00:2:0:45:0:-10", "2010-06-01 11:00:00:2:90:0:-6:-9" },
                table.Rows.Cast<DataRow>().Select(r => ((DateTime)r[0]).ToString("yyyy-MM-dd HH:mm:ss") + ":" + string.Join(":",
                    new[] { "CdlCount", "call_len_201", "call_len_283", "init_pilot_str_201", "init_pilot_str_283" }.Select(c => r[c].ToString()))).ToArray());
            // An empty sector list "[]" gives null.
            Assert.Null(Call("ISectorAnlyse", "SectorQuality", "[]", "-", Time, "3600", "Content=call_len;Alias=通话时长(秒)"));
        }

        [Fact]
        public void SectorQualityOfACallingNumberSumsTheCountersOfItsRecordsPerHour()
        {
            // The counter list for the calling-number form comes from the CallingQualityCounters
            // configuration, so it is inserted here.
            TestDatabase.Execute("insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values ('CallingQualityCounters',1,6,'call_len','通话时长(秒)')");
            // Rows are bucketed by time_stamp rather than call_start_time; the second calling
            // number's record must not be counted.
            HuaweiRecords("call_start_time, time_stamp, s_hour, init_sector_oid, calling_number, call_len",
                "('2010-06-01 10:05:00','2010-06-01 10:00:00',10,'S1','13300000001',60)", "('2010-06-01 10:15:00','2010-06-01 10:00:00',10,'S2','13300000001',30)",
                "('2010-06-01 11:00:00','2010-06-01 11:00:00',11,'S1','13300000001',90)", "('2010-06-01 11:30:00','2010-06-01 11:00:00',11,'S1','13300000002',20)");

            // This overload takes a calling number instead of sectors; "ALL" is passed as the
            // third argument.
            DataTable table = (DataTable)Call("ISectorAnlyse", "SectorQuality", "13300000001", Time, "ALL");
            // Hour 10 sums the number's records across sectors S1 and S2 (60+30=90); hour 11 has
            // only its 90-second record, while the 20-second record of the other number is
            // excluded.
            Assert.Equal(new[] { "10:90", "11:90" }, table.Rows.Cast<DataRow>().Select(r => ((DateTime)r["TIME_STAMP"]).Hour + ":" + r["call_len"]).ToArray());
        }

        // 定位类错误：各小区每小时的话务量和切换，阿朗的邻区站距，TORTAVIA的邻区位置区
        private static void LocationErrorData()
        {
            // The perf rows hold F0022 and F0023 (compared by the third check), F0119 and F0120
            // (switch attempts and successes) and F0121 (success rate). The third-day S3 row lies
            // outside the window. The adjacency rows cover city 3 with serial numbers and city 2
            // with a LAC per sector, and one city-2 row is stamped the day before Day, so queries
            // for Day must skip it.
            TestDatabase.Execute(
                "insert into cfg_district (district_id, district_name, city_id) values (11,'天河区',1),(31,'莞城区',3),(32,'南城区',3),(21,'福田区',2),(22,'南山区',2)",
                "insert into necur_msc_c (oid, lc_name) values ('MSC1','广州MSC1'),('MSC3','东莞MSC1')",
                "insert into necur_bts_c (oid, lc_name, city_id, longitude, latitude, site_type) values ('B31','莞城站',3,113.75,23.02,1),('B32','南城站',3,113.76,23.02,2),('B33','虎门站',3,113.67,22.82,1)",
                "insert into necur_sector_c (oid, lc_name, city_id, district_id, related_bts, related_bsc, related_msc, vendor_id, version_id, lac) values " +
                "('S32','南城1',3,32,'B32','BSC3','MSC3',4,32,'300'),('S33','虎门1',3,31,'B33','BSC3','MSC3',4,32,'301'),('S22','南山1',2,22,'B22','BSC2','MSC2',2,6,'201'),('S23','福田2',2,21,'B21','BSC2','MSC2',2,6,'200')",
                "update necur_sector_c set district_id=11, related_msc='MSC1' where city_id=1",
                "update necur_sector_c set district_id=21, related_msc='MSC2', lac='200' where oid='S21'",
                "insert into perf_sector_1x_c_3 (oid, city_id, district_id, related_msc, related_bsc, related_bts, start_time, s_hour, F0022, F0023, F0119, F0120, F0121) values " +
                "('S1',1,11,'MSC1','BSC1','B1','2010-06-01 10:00:00',10,12.5,10.0,40,36,0.9),('S1',1,11,'MSC1','BSC1','B1','2010-06-01 11:00:00',11,8.0,10.0,30,0,0)," +
                "('S2',1,11,'MSC1','BSC1','B1','2010-06-01 10:00:00',10,5.0,5.0,20,19,0.95),('S3',1,11,'MSC1','BSC1','B2','2010-06-01 11:00:00',11,6.0,2.0,10,4,0.4)," +
                "('S3',1,11,'MSC1','BSC1','B2','2010-06-03 11:00:00',11,9.0,1.0,10,9,0.9)",
                "insert into para_adjcarr_1x_c_atl_v32 (oid, time_stamp, city_id, district_id, related_msc, related_bsc, related_bts, related_sector, carr_freq, " +
                "tgt_oid, tgt_district_id, tgt_related_msc, tgt_related_bsc, tgt_related_bts, tgt_related_sector, tgt_carr_freq, serial_no) values " +
                "('S31-283'," + Day + ",3,31,'MSC3','BSC3','B31','S31',283,'S32-283',32,'MSC3','BSC3','B32','S32',283,0)," +
                "('S31-283'," + Day + ",3,31,'MSC3','BSC3','B31','S31',283,'S33-283',31,'MSC3','BSC3','B33','S33',283,0)," +
                "('S33-283'," + Day + ",3,31,'MSC3','BSC3','B33','S33',283,'S31-283',31,'MSC3','BSC3','B31','S31',283,0)," +
                "('S32-283'," + Day + ",3,32,'MSC3','BSC3','B32','S32',283,'S33-283',31,'MSC3','BSC3','B33','S33',283,1)",
                "insert into para_adjcarr_1x_c_tortavia_v3 (oid, time_stamp, city_id, district_id, related_msc, related_bsc, related_bts, related_sector, carr_freq, " +
                "tgt_oid, tgt_district_id, tgt_related_msc, tgt_related_bsc, tgt_related_bts, tgt_related_sector, tgt_carr_freq) values " +
                "('S21-283'," + Day + ",2,21,'MSC2','BSC2','B21','S21',283,'S22-283',22,'MSC2','BSC2','B22','S22',283)," +
                "('S21-283'," + Day + ",2,21,'MSC2','BSC2','B21','S21',283,'S23-283',21,'MSC2','BSC2','B21','S23',283)," +
                "('S21-283','2010-06-01 00:00:00',2,21,'MSC2','BSC2','B21','S21',283,'S22-283',22,'MSC2','BSC2','B22','S22',283)");
        }

        [Fact]
        public void LocationErrorThreeListsTheCellHoursWhoseSecondServerTrafficIsOverTheirTraffic()
        {
            // The vendor column shows the sector's vendor_id, and district, BSC and MSC names are
            // resolved from the configuration tables seeded here and in the constructor.
            LocationErrorData();

            // Only S1 at hour 10 (12.5 against 10) and S3 at hour 11 (6 against 2) have F0022
            // above F0023, and F0119 appears as SwitchCount.
            Assert.Equal(new[] { "S1:天河北1:1:天河区:天河BSC:广州MSC1:40:12.5:10", "S3:天河东1:1:天河区:天河BSC:广州MSC1:10:6:2" },
                Rows((DataTable)Call("ILocErrorChk", "GetLocError3Table", "CityID=1", Time), "oid", "lcName", "vendor", "district", "relatedBsc", "relatedMsc", "SwitchCount", "TrafficSwitch", "Traffic"));
        }

        [Fact]
        public void LocationErrorAlgorithmsFollowTheirRules()
        {
            // With Hours=10 the S3 row at hour 11 drops out, leaving S1. For the fourth check, the
            // S1 row at hour 11 has 0 successes and is excluded, and the third-day S3 row lies
            // outside the window.
            LocationErrorData();

            // 3：只有2-Best-Server话务量大于话务量的（S2相等，S1在11点更小）；只给一个小时时只查这个小时
            Assert.Equal(new[] { "S1" }, Rows((DataTable)Call("ILocErrorChk", "GetLocError3Table", "CityID=1", Time + ";Hours=10"), "oid"));
            // 4：切换成功次数大于0的小区小时（S1在11点没有成功）
            Assert.Equal(new[] { "S1:40:36:0.9", "S2:20:19:0.95", "S3:10:4:0.4" },
                Rows((DataTable)Call("ILocErrorChk", "GetLocError4Table", "CityID=1", Time), "oid", "SwitchCount", "SwitchSuccessCount", "SwitchSuccessRate"));
            // 5：首个配置（serial_no 0）的邻区中站距超过给定公里数的，一对邻区只列一次（S31-S32约1公里，S32-S33不是首个配置）
            Assert.Equal(new[] { "S31:S33:宏基站:宏基站:莞城区:23.73" },
                Rows((DataTable)Call("ILocErrorChk", "GetLocError5Table", "CityID=3", "5", "2010-06-02"), "oid", "tgtOid", "siteType", "tgtSiteType", "district", "distance"));
            // S31 to S33 is 23.73 km, so the 5 km threshold lists it once, with S33 to S31 folded
            // into the same pair; a 30 km threshold leaves nothing. In the sixth check, S21 and
            // S22 are on different sites with LAC 200 and 201, while S23 shares site B21 and LAC
            // 200 with S21.
            Assert.Empty(Rows((DataTable)Call("ILocErrorChk", "GetLocError5Table", "CityID=3", "30", "2010-06-02"), "oid"));
            // 6：不同基站的邻区中位置区不同的（S23与S21同站同LAC）；只取当天的配置
            Assert.Equal(new[] { "S21:200:S22:201" },
                Rows((DataTable)Call("ILocErrorChk", "GetLocError6Table", "CityID=2", "2010-06-02"), "oid", "lac", "tgtOid", "tgtLac"));
            // The test expects no first-kind location errors for city 2 on that day from the data
            // seeded here.
            Assert.Empty(Rows((DataTable)Call("ILocErrorChk", "GetLocError1Table", "CityID=2", "2010-06-02"), "oid"));
        }

        [Fact]
        public void RepeaterAnalysisComparesTheCountersOfTheDonorAndItsNeighboursBeforeAndAfterTheOpening()
        {
            // R1 has an opening time on the third day, and R2 has none. The S1-to-S3 row in
            // para_adjcarrsf makes S3 the neighbour compared alongside the donor S1, and each perf
            // row holds hour 12 of the day before the opening and of the opening day.
            TestDatabase.Execute(
                "insert into ne_repeater_c (oid, time_stamp, lc_name, city_id, related_bts, related_sector, longitude, latitude, dredge_time, serial_no) values " +
                "('R1','2010-06-01 00:00:00','天河直放站1',1,'B1','S1',113.335,23.140,'2010-06-03 00:00:00',0),('R2','2010-06-01 00:00:00','天河直放站2',1,'B1','S1',113.330,23.150,null,0)",
                "insert into para_adjcarrsf_1x_c_hw_v6 (oid, time_stamp, city_id, related_bts, related_sector, carr_freq, tgt_oid, tgt_related_bts, tgt_related_sector, tgt_carr_freq) values " +
                "('S1-283','2010-06-01 00:00:00',1,'B1','S1',283,'S3-283','B2','S3',283)",
                "insert into perf_sector_1x_c_hw_v6_3 (oid, city_id, start_time, s_hour, F0016, F0020) values " +
                "('S1',1,'2010-06-02 12:00:00',12,10,2),('S1',1,'2010-06-03 12:00:00',12,14,1),('S3',1,'2010-06-02 12:00:00',12,8,0),('S3',1,'2010-06-03 12:00:00',12,6,1)");

            // Both repeaters of city 1 are listed with their donor sector, whether or not they
            // have an opening time.
            Assert.Equal(new[] { "R1:S1:天河北1", "R2:S1:天河北1" }, Rows((DataTable)Call("IRepeaterAlys", "GetRepeaterTable", "1", "2010-06-01"), "oid", "sectorOid", "cellName"));
            // 开通前一天和开通当天12点；R2没有开通时间
            Assert.Equal(new[] { "R1:施主小区:S1:MC0060400000016:10:14:4", "R1:施主小区:S1:MC0060400000020:2:1:-1", "R1:邻小区:S3:MC0060400000016:8:6:-2", "R1:邻小区:S3:MC0060400000020:0:1:1" },
                Rows((DataTable)Call("IRepeaterAlys", "GetAlysResultData", "1", "R1,R2", "MC0060400000016,MC0060400000020", "1", "12", "-", "2010-06-01"),
                    "repeaterOid", "cellType", "cellOid", "counterID", "counterValue1", "counterValue2", "diffValue"));
            // S3 is the only neighbour of R1's donor, and its distance is reported as 1.
            Assert.Equal(new[] { "S3:天河东1:1" }, Rows((DataTable)Call("IRepeaterAlys", "GetNeiSector", "R1", "2010-06-01", "1", "5"), "oid", "lcName", "distance"));
        }

        [Fact]
        public void NewSiteAnalysisComparesTheTrafficOfTheNeighbourSitesBeforeAndAfterTheOpening()
        {
            // Every site gets a birth date a year before the window, then B2 is moved to the third
            // day, so B2 alone opens within the month. The hw_v6_part2_3 table holds traffic in
            // F0001, and hw_v6_3 holds TCH drops in F0010.
            TestDatabase.Execute(
                "update necur_bts_c set district_id=11, site_code='000'||substr(oid,2), sector_num=3, serial_no=0, birth_date='2009-01-01 00:00:00'",
                "update necur_bts_c set birth_date='2010-06-03 00:00:00' where oid='B2'",
                "insert into necur_carr_c (oid, lc_name, city_id, related_sector, related_bts) values ('S1-1','天河北1-283',1,'S1','B1'),('S3-1','天河东1-283',1,'S3','B2')",
                "insert into para_adjcarrsf_1x_c_hw_v6 (oid, time_stamp, city_id, related_bts, related_sector, carr_freq, tgt_oid, tgt_related_bts, tgt_related_sector, tgt_carr_freq) values " +
                "('S3-283','2010-06-03 00:00:00',1,'B2','S3',283,'S1-283','B1','S1',283)",
                "insert into perf_carr_1x_c_hw_v6_part2_3 (oid, related_sector, related_bts, sector_id, city_id, start_time, s_hour, F0001) values " +
                "('S1-1','S1','B1',1,1,'2010-06-02 12:00:00',12,9.0),('S1-1','S1','B1',1,1,'2010-06-03 12:00:00',12,6.0),('S3-1','S3','B2',1,1,'2010-06-03 12:00:00',12,5.0)",
                "insert into perf_carr_1x_c_hw_v6_3 (oid, related_sector, related_bts, sector_id, city_id, start_time, s_hour, F0010) values " +
                "('S1-1','S1','B1',1,1,'2010-06-02 12:00:00',12,3),('S1-1','S1','B1',1,1,'2010-06-03 12:00:00',12,1),('S3-1','S3','B2',1,1,'2010-06-03 12:00:00',12,2)");

            // Only sites whose birth date falls between the two given days are listed.
            Assert.Equal(new[] { "B2" }, Rows((DataTable)Call("INewSiteAlys", "GetNewSiteTable", "1", "2010-06-01", "2010-06-30"), "oid"));
            // B1 is reached through the neighbour relation S3 to S1 and lies about 1.0236 km from
            // B2.
            Assert.Equal(new[] { "B1:1.0236" }, Rows((DataTable)Call("INewSiteAlys", "GetNeiSites", "1", "B2", "2010-06-03"), "oid", "distance"));
            // 开通日期在所选时间内的站才有开通日期：B1在2009年开通
            Assert.Equal(new DateTime(2010, 6, 3), Call("INewSiteAlys", "GetNewSiteBirthday", "B2", "2010-06-01", "2010-06-30"));
            // B1's birth date lies outside the chosen period, so the lookup throws rather than
            // returning it.
            Assert.Equal("该基站在所选时间内没有开通日期！", Error(() => Call("INewSiteAlys", "GetNewSiteBirthday", "B1", "2010-06-01", "2010-06-30")).Message);

            // Arguments are the city, the new site, the neighbour sites, the counter IDs, the
            // granularity, the hour 12 and a flag passed as "false".
            DataSet result = (DataSet)Call("INewSiteAlys", "GetPmStatData", "1", "B2", "B1", "MC0060500000010", "1", "12", "false");

            // 邻站开通前（6-02）和开通后（6-03）的指标，新站开通后的指标；话务量强度是NewSiteAnlys的话务指标
            Assert.Equal(new[] { "B1:TCH掉话次数:3:1:-2", "B1:话务量强度(Erl):9:6:-3", "B2:TCH掉话次数::2:", "B2:话务量强度(Erl)::5:" },
                Rows(result.Tables["DTPmStatData"], "btsOid", "counterName", "counterValue1", "counterValue2", "diffValue"));
            // allTraffic 11 is the new site's 5 plus the neighbour's post-opening 6, and
            // addTraffic 2 is 11 minus the neighbour's pre-opening 9.
            Assert.Equal(new[] { "5:6:11:9:2" }, Rows(result.Tables["DTNewSiteAlysResult"], "newBtsTraff", "neiBtsTraff2", "allTraffic", "neiBtsTraff1", "addTraffic"));
            // Clearing B1's birth date sets up the error case that follows, where B1 is analysed
            // as the new site.
            TestDatabase.Execute("update necur_bts_c set birth_date=null where oid='B1'");
            // A new site with no birth date at all gives this message instead of the one for a
            // date outside the period.
            Assert.Equal("该基站没有开通日期！", Error(() => Call("INewSiteAlys", "GetPmStatData", "1", "B1", "B2", "MC0060500000010", "1", "12", "false")).Message);
        }

        [Fact]
        public void RadioResourceStatisticsCountTheSitesAndSectorsOfEachBscAndTheirChanges()
        {
            // Two snapshots are seven days apart. Between them B2 and S2 disappear from BSC1, and
            // B4 with S4 and S5 appears under BSC2, while B1, B3, S1 and S3 are in both.
            TestDatabase.Execute(
                "insert into ne_bts_c (oid, time_stamp, lc_name, city_id, related_bsc, serial_no) values " +
                "('B1','2010-06-01 00:00:00','天河北',1,'BSC1',0),('B2','2010-06-01 00:00:00','天河东',1,'BSC1',0),('B3','2010-06-01 00:00:00','越秀',1,'BSC2',0)," +
                "('B1','2010-06-08 00:00:00','天河北',1,'BSC1',0),('B3','2010-06-08 00:00:00','越秀',1,'BSC2',0),('B4','2010-06-08 00:00:00','越秀南',1,'BSC2',0)",
                "insert into ne_sector_c (oid, time_stamp, lc_name, city_id, related_bsc, related_bts, serial_no) values " +
                "('S1','2010-06-01 00:00:00','天河北1',1,'BSC1','B1',0),('S2','2010-06-01 00:00:00','天河东1',1,'BSC1','B2',0),('S3','2010-06-01 00:00:00','越秀1',1,'BSC2','B3',0)," +
                "('S1','2010-06-08 00:00:00','天河北1',1,'BSC1','B1',0),('S3','2010-06-08 00:00:00','越秀1',1,'BSC2','B3',0),('S4','2010-06-08 00:00:00','越秀南1',1,'BSC2','B4',0)," +
                "('S5','2010-06-08 00:00:00','越秀南2',1,'BSC2','B4',0)");

            // On the later day, BSC1 has site B1 with one sector, and BSC2 has sites B3 and B4
            // with three sectors S3, S4 and S5.
            Assert.Equal(new[] { "天河BSC:1:1", "越秀BSC:2:3" }, Rows((DataTable)Call("IRadioResStat", "GetResStatTable", "BSC1,BSC2", "L00602", "2010-06-08"), "对象名称", "基站", "扇区"));
            // Compares the two snapshot days for both BSCs at the "6,2" levels; the whole row is
            // flattened because the columns are not named in the assertion.
            DataTable change = (DataTable)Call("IRadioResStat", "GetResChangeTable", "BscOid=BSC1,BSC2", "L00602", "6,2", "2010-06-01", "2010-06-08");
            Assert.Equal(new[] { "天河BSC:2:1:1:2:1:1", "越秀BSC:1:2:1:1:3:2" },
                change.Rows.Cast<DataRow>().Select(r => string.Join(":", r.ItemArray.Select(v => v.ToString()))).OrderBy(s => s, StringComparer.Ordinal).ToArray());
            // Site-level details: B2 is only in the earlier snapshot and is reported as removed,
            // and B4 is only in the later one and reported as added.
            Assert.Equal(new[] { "B2:天河东:减少", "B4:越秀南:增加" },
                Rows((DataTable)Call("IRadioResStat", "GetChangeDetailTable", "CityID=1", "L00602", "6", "2010-06-01", "2010-06-08"), "oid", "lcName", "chgType"));
            // The first trend day has no snapshot, so both BSCs count 0 sites there, then 1 and 2
            // on the second day.
            Assert.Equal(new[] { "天河BSC:2010-06-07:0", "天河BSC:2010-06-08:1", "越秀BSC:2010-06-07:0", "越秀BSC:2010-06-08:2" },
                Rows((DataTable)Call("IRadioResStat", "GetChangeTrendTable", "BscOid=BSC1,BSC2", "L00602", "6", "2010-06-07", "2010-06-08"), "对象名称", "统计日期", "基站"));
        }

        // 重载网元：华为V6 EV-DO载频每小时的用户速率F0001、前向时隙占用率F0005，第二个表的平均激活用户数F0001
        private static void OverloadData()
        {
            // F0005 is the value the intervals are tested against: S1 reaches 92 and 95 at hours
            // 11 and 12, S2 has 80 and 60 on the first day and 91 on the second, and S3 of BSC2
            // has a single 99. F0001 of the first table and of the part2 table feed the same-table
            // rule.
            TestDatabase.Execute(
                "insert into perf_carr_do_c_hw_v6_3 (oid, related_sector, related_sector_lcname, related_bsc, city_id, start_time, s_hour, F0001, F0005) values " +
                "('C1','S1','天河北1','BSC1',1,'2010-06-01 10:00:00',10,300,75),('C1','S1','天河北1','BSC1',1,'2010-06-01 11:00:00',11,250,92)," +
                "('C1','S1','天河北1','BSC1',1,'2010-06-01 12:00:00',12,200,95),('C2','S2','天河北2','BSC1',1,'2010-06-01 10:00:00',10,500,80)," +
                "('C2','S2','天河北2','BSC1',1,'2010-06-01 11:00:00',11,500,60),('C2','S2','天河北2','BSC1',1,'2010-06-02 10:00:00',10,500,91)," +
                "('C3','S3','天河东1','BSC2',1,'2010-06-01 10:00:00',10,500,99)",
                "insert into perf_carr_do_c_hw_v6_part2_3 (oid, related_sector, related_bsc, city_id, start_time, s_hour, F0001) values " +
                "('C1','S1','BSC1',1,'2010-06-01 10:00:00',10,12),('C1','S1','BSC1',1,'2010-06-01 11:00:00',11,30),('C1','S1','BSC1',1,'2010-06-01 12:00:00',12,25)," +
                "('C2','S2','BSC1',1,'2010-06-01 10:00:00',10,5),('C2','S2','BSC1',1,'2010-06-01 11:00:00',11,40)");
        }

        // 前向时隙占用率：区间0为[70,90)且至少1小时，区间1为>=90且多于1小时
        private const string TdIntervals = "{ItemValue=MC0169260050005;ColorM={ItemName=区间_0;OneSetBegin=70;OneBeginIsEqual=1;OneSetEnd=90;OneEndIsEqual=0;VCount=0;ColorFlag=轻度重载}," +
            "{ItemName=区间_1;OneSetBegin=90;OneBeginIsEqual=1;OneEndIsEqual=-1;VCount=1;ColorFlag=重度重载}}";

        [Fact]
        public void OverloadAnalysisGivesEachCarrierDayTheHighestIntervalItReached()
        {
            // Each test seeds its own copy of the overload rows, since the database is rebuilt for
            // every test.
            OverloadData();

            // Vendor 1 offers these four counters, sorted here by their codes.
            Assert.Equal(new[] { "MC0161654517294", "MC0169260050001", "MC0169260050004", "MC0169260050005" },
                Rows((DataTable)Call("IOverCountBLL", "GetOverloadCounters", "1"), "lcValue"));
            // S1两小时>=90；S2 6-01只有80，6-02一小时91不够两小时；BSC2的S3不在分析范围
            Assert.Equal(new[] { "BSC1:S1:载频级:重度重载", "BSC1:S2:载频级:轻度重载" },
                Rows((DataTable)Call("IOverCountBLL", "OverloadCountAlys", "1", "BeginDateTime=2010-06-01;EndDateTime=2010-06-02", "BSC1", "MC0169260050005", TdIntervals, "[]"),
                    "bsc", "SectorOid", "Level", "MC0169260050005"));
            // Vendor 2 has no overload analysis, and the service throws instead of returning an
            // empty list.
            Assert.Equal("未实现该厂家的重载网元分析功能", Error(() => Call("IOverCountBLL", "GetOverloadCounters", "2")).Message);
        }

        [Fact]
        public void OverloadThresholdsFollowTheirIntervals()
        {
            // Both threshold tests need the same per-hour carrier rows.
            OverloadData();
            // Runs the daily analysis over both BSCs, so S3 takes part in the checks below, and
            // returns date, sector and interval label per row.
            Func<string, string, string[]> day = (intervals, same) => Rows((DataTable)Call("IOverCountBLL", "OverloadCountAlys", "1",
                "BeginDateTime=2010-06-01;EndDateTime=2010-06-02", "BSC1,BSC2", "MC0169260050005", intervals, same), "date", "SectorOid", "MC0169260050005");

            // 起止值是否包含：[80,91]包含S2的80和91，(80,91)都不包含
            Assert.Equal(new[] { "06/01/2010:S2:中", "06/02/2010:S2:中" },
                day("{ItemValue=MC0169260050005;ColorM={ItemName=区间_0;OneSetBegin=80;OneBeginIsEqual=1;OneSetEnd=91;OneEndIsEqual=1;ColorFlag=中}}", "[]"));
            // Excluding both ends leaves no value strictly between 80 and 91, so no carrier-day
            // qualifies.
            Assert.Empty(day("{ItemValue=MC0169260050005;ColorM={ItemName=区间_0;OneSetBegin=80;OneBeginIsEqual=0;OneSetEnd=91;OneEndIsEqual=0;ColorFlag=中}}", "[]"));
            // 小时数要多于VCount：S3只有一小时99，S2在6-02只有一小时91
            Assert.Equal(new[] { "06/01/2010:S1:重", "06/01/2010:S3:重", "06/02/2010:S2:重" },
                day("{ItemValue=MC0169260050005;ColorM={ItemName=区间_0;OneSetBegin=90;OneBeginIsEqual=1;OneEndIsEqual=-1;ColorFlag=重}}", "[]"));
            // VCount=1 requires more than one qualifying hour, so only S1, with two hours at 92
            // and 95, is kept.
            Assert.Equal(new[] { "06/01/2010:S1:重" },
                day("{ItemValue=MC0169260050005;ColorM={ItemName=区间_0;OneSetBegin=90;OneBeginIsEqual=1;OneEndIsEqual=-1;VCount=1;ColorFlag=重}}", "[]"));
            // 最后两个区间没有门限，不参与查询
            Assert.Equal(new[] { "06/01/2010:S1:重度重载", "06/01/2010:S2:轻度重载" },
                day(TdIntervals.Replace("}}", "},{ItemName=区间_2;ColorFlag=空},{ItemName=区间_3;ColorFlag=空}}"), "[]"));
            // 同表指标（用户速率、时隙占用率和第二个表的用户数）：区间_1为速率高而占用和用户少，其他区间为速率低而占用和用户多
            Assert.Equal(new[] { "06/01/2010:S1:容量受限" },
                day("{ItemValue=MC0169260050005;ColorM={ItemName=区间_0;UserSpeed=400;AgvTDPer=70;AgvUserCount=20;ColorFlag=容量受限}," +
                    "{ItemName=区间_1;UserSpeed=400;AgvTDPer=70;AgvUserCount=20;ColorFlag=速率正常}}", "MC0169260050001,MC0169260050005,MC0161654517294"));
            // 按周：一周中出现最高区间的天数不少于VWeek时为该区间
            Func<int, string[]> week = vweek => Rows((DataTable)Call("IOverCountBLL", "OverloadCountAlysWeek", "1",
                "DatatimeArray=2010-06-01,2010-06-02,2010-06-03,2010-06-04,2010-06-05,2010-06-06,2010-06-07", "BSC1", "MC0169260050005",
                "{ItemValue=MC0169260050005;ColorM={ItemName=区间_0;OneSetBegin=70;OneBeginIsEqual=1;OneEndIsEqual=-1;VWeek=" + vweek + ";ColorFlag=重载}}", "[]"),
                "date", "SectorOid", "MC0169260050005");
            // S1 qualifies on one day (75, 92, 95 are all at least 70), and S2 qualifies on two
            // days (80, then 91), so with VWeek 1 both are labelled.
            Assert.Equal(new[] { "06/01/2010-06/07/2010:S1:重载", "06/01/2010-06/07/2010:S2:重载" }, week(1));
            // With VWeek 2, S1 has only one qualifying day and gets an empty label, while S2 with
            // two days keeps it.
            Assert.Equal(new[] { "06/01/2010-06/07/2010:S1:", "06/01/2010-06/07/2010:S2:重载" }, week(2));
        }

        [Fact]
        public void ExperienceDatabaseKeepsTheEntriesAndExplainsTheModuleResults()
        {
            // Location 1 of the OverCoverage module is mapped to experience entry 2; location 2
            // has no mapping.
            TestDatabase.Execute("insert into mod_expdb_modulecfg (mod_name, sub_mod_name, location_no, exp_id, order_id) values ('OverCoverage','OverCoverage',1,2,1)");
            // Entries are passed as one key=value string, with ExpId set by the caller.
            Call("IExperiense", "InsetExpDetails", "ExpId=1;NetType=3;TimeStamp=2010-06-01;UserName=张工;CategoryId=1;SubCategoryId=11;VendorId=1;VersionId=6;Scene=室内深处;Cause=覆盖不足;Solution=增加室分");
            Call("IExperiense", "InsetExpDetails", "ExpId=2;NetType=3;TimeStamp=2010-06-02;UserName=李工;CategoryId=2;SubCategoryId=21;VendorId=1;VersionId=6;Scene=高架桥;Cause=越区覆盖;Solution=下倾天线");

            // After IDs 1 and 2 are stored, the next free ID is reported as 3.
            Assert.Equal(3, Call("IExperiense", "GetMaxExpId"));
            // The explanation is the Solution of the entry that the module location maps to.
            Assert.Equal("下倾天线", Call("IAnalysisModuleExperience", "GetExplanation", "OverCoverage", "1"));
            // An unmapped location yields an empty string rather than null or an error.
            Assert.Equal("", Call("IAnalysisModuleExperience", "GetExplanation", "OverCoverage", "2"));
            // 更新后仍能读出，按日期能查到
            Call("IExperiense", "UpdateExpDetails", "ExpId=2;NetType=3;TimeStamp=2010-06-03;UserName=李工;CategoryId=2;SubCategoryId=21;VendorId=1;VersionId=6;Scene=高架桥;Cause=越区覆盖;Solution=下倾天线并降功率");
            // The explanation reflects the updated Solution, so the update replaced entry 2 in
            // place.
            Assert.Equal("下倾天线并降功率", Call("IAnalysisModuleExperience", "GetExplanation", "OverCoverage", "1"));
            Assert.Equal(new[] { "2:李工" },
                Rows((DataTable)Call("IExperiense", "SearchExpDetails", "TimeStamp=2010-06-03;VendorId=-1;VersionId=-1;CategoryId=-1;SubCategoryId=-1"), "exp_id", "user_name"));
            // Values of -1 take part in the query without narrowing the result, and Cause=不足
            // matches entry 1, whose cause contains that text.
            Assert.Equal(new[] { "1:覆盖不足" }, Rows((DataTable)Call("IExperiense", "SearchExpDetails", "VendorId=1;VersionId=6;CategoryId=-1;SubCategoryId=-1;Cause=不足"), "exp_id", "cause"));
            // The arguments are "1" and "3"; only entry 1 exists among them.
            Call("IExperiense", "DeleteExpDetails", "1", "3");
            // Only entry 2 remains after the delete.
            Assert.Equal(new[] { "2" }, Rows((DataTable)Call("IExperiense", "GetExpDetails"), "exp_id"));
            // Repeating the same delete throws with this message once entry 1 is gone.
            Assert.Equal("更新失败.", Error(() => Call("IExperiense", "DeleteExpDetails", "1", "3")).Message);
        }

        [Fact]
        public void CellPerformanceTableGivesTheCountersOfTheCellsOfTheFilter()
        {
            // S3 sits on B2 and the S1 row on the third day is outside the window; both must be
            // filtered out.
            TestDatabase.Execute("insert into perf_sector_c_3 (oid, city_id, related_bts, start_time, s_hour, gp, F0016, F0020, F0021) values " +
                "('S1',1,'B1','2010-06-01 10:00:00',10,60,12.5,2,1.6),('S2',1,'B1','2010-06-01 10:00:00',10,60,8,0,0),('S1',1,'B1','2010-06-01 11:00:00',11,60,10,1,1.0)," +
                "('S3',1,'B2','2010-06-01 10:00:00',10,60,3,1,3.3),('S1',1,'B1','2010-06-03 10:00:00',10,60,9,0,0)");

            // Counter columns are named by the requested counter IDs, and the values shown come
            // from the F0016 and F0021 columns of the matching rows.
            Assert.Equal(new[] { "S1:10:12.5:1.6", "S1:11:10:1", "S2:10:8:0" },
                Rows((DataTable)Call("IPerfData", "GetCellPerfTable", "CityID=1;BtsOid=B1", "MC0060400000016,MC0060400000021", Time), "oid", "s_hour", "MC0060400000016", "MC0060400000021"));
        }

        [Fact]
        public void OverCoverageGivesTheShareOfEachCellsRecordsFartherThanTheThreshold()
        {
            // S1：305、244、0和1159米；S2：610和5124米；S3没有话单
            HuaweiRecords(DistanceColumns, DistanceRecords.Concat(new[] { "('2010-06-01 12:00:00',12,1,6,'S2',283,1,1,-14,200)", "('2010-06-01 12:10:00',12,1,6,'S1',283,1,1,-13,70)" }).ToArray());
            // Runs only the OverCoverage module with the city and cell filter and the window, and
            // appends extra command-line arguments such as --set.
            Func<string, string[], ResultsCollection> flow = (cells, more) => Program.Flow(new[] { "OverCoverage" },
                new[] { "--ObjectFilter", "CityID=1;CellOid=" + cells, "--AnalysisTime", Time }.Concat(more).ToArray());

            // The threshold is lowered to 1 here; the later run without --set relies on the
            // default of 5.
            ResultsCollection results = flow("S1,S3,S2", new[] { "--set", "OverCoverage.OverCoverThreshold=1" });

            // With a single module requested, the first executed module is the over-coverage one.
            IModule module = results.ExecutedModules[0];
            // The category 1 is expected when the result has severity entries.
            Assert.Equal(1, ModuleFlow.GetCategory(results[module]));
            Assert.Equal(new[] { "天河北1过覆盖严重程度:0.25", "天河北2过覆盖严重程度:0.5" },
                ((KeyValueResultUnit)results[module]).Content.Select(e => e.Key + ":" + e.Value).OrderBy(s => s, StringComparer.Ordinal).ToArray());
            // 缺省门限5公里
            ResultsCollection far = flow("S1", new string[0]);
            // With the default 5 km threshold, none of S1's records (farthest 1159 m) exceed it,
            // and the result falls into category 2 instead of 1.
            Assert.Equal(2, ModuleFlow.GetCategory(far[far.ExecutedModules[0]]));
        }

        [Fact]
        public void AccessDistanceOfEachVendor()
        {
            // Vendor 2 and vendor 4 get raw tables with just the columns the distance query reads;
            // their records differ only in the one-way delay.
            TestDatabase.Execute(
                "create table cdl_raw_1x_2_tortaviav6 (call_start_time datetime, s_hour integer, vendor_id integer, version_id integer, init_sector_oid text, init_carr_freq integer, " +
                "cfc integer, cur_subscriber_number text, init_lon real, init_lat real, init_pilot_oneway_delay real)",
                "insert into cdl_raw_1x_2_tortaviav6 (call_start_time, s_hour, vendor_id, version_id, init_sector_oid, cfc, init_pilot_oneway_delay) values " +
                "('2010-06-01 10:00:00',10,2,6,'S21',1,50),('2010-06-01 10:10:00',10,2,6,'S21',1,12),('2010-06-01 10:20:00',10,2,6,'S21',1,8)",
                "create table cdl_raw_1x_3_atl32 (call_start_time datetime, s_hour integer, vendor_id integer, version_id integer, init_sector_oid text, init_carr_freq integer, " +
                "cfc integer, cur_subscriber_number text, init_lon real, init_lat real, init_pilot_oneway_delay real)",
                "insert into cdl_raw_1x_3_atl32 (call_start_time, s_hour, vendor_id, version_id, init_sector_oid, cfc, init_pilot_oneway_delay) values " +
                "('2010-06-01 10:00:00',10,4,32,'S31',1,50),('2010-06-01 10:10:00',10,4,32,'S31',1,32),('2010-06-01 10:20:00',10,4,32,'S31',1,-3)");
            // Delays 33 and 32 sit on either side of the 32-chip boundary: 33 gives
            // (33-32)*30.5=30.5 m and 32 gives 32*30.5=976 m.
            HuaweiRecords(DistanceColumns, "('2010-06-01 10:00:00',10,1,6,'S1',283,1,1,-8,33)", "('2010-06-01 10:10:00',10,1,6,'S1',283,1,1,-8,32)");
            // Returns only the distance column for one sector; hardwareDelay is the fourth
            // argument of SectorConnDistance5.
            Func<string, string, string[]> distances = (sector, hardwareDelay) =>
                Rows((DataTable)Call("ISpecialties", "SectorConnDistance5", sector, "-", Time, hardwareDelay, "OneX"), "initDis");

            // 华为、阿朗：32码片以内乘30.5米，超过32的先减32，0和负数为0；硬件时延不计
            Assert.Equal(new[] { "30.5", "976" }, distances("S1", "20"));
            // Vendor 4 follows the same rule and ignores the hardware delay: 50 gives 18*30.5=549,
            // 32 gives 976 and -3 gives 0.
            Assert.Equal(new[] { "0", "549", "976" }, distances("S31", "20"));
            // TORTAVIA：先减去硬件时延的一半（20/2），50-10=40码片为244米，12-10=2码片，8-10=-2为0
            Assert.Equal(new[] { "0", "244", "61" }, distances("S21", "20"));
            // With no hardware delay, nothing is subtracted: 50 gives (50-32)*30.5=549, 12 gives
            // 366 and 8 gives 244.
            Assert.Equal(new[] { "244", "366", "549" }, distances("S21", "0"));
        }
    }
}
