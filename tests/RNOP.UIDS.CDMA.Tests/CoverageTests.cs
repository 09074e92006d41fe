/*
 * Runs the coverage analyses end to end against a seeded test database. The constructor stores
 * each city's vendor and version, sites with positions, and sectors. Each test then fills a call
 * detail record table through HuaweiRecords, CoverageRecords or its own SQL. It runs an analysis
 * either as a flow module through Run or as a service method through Weak or Program.Call. Rows
 * flattens the returned DataTable, or the first table of a DataSetResultUnit, into "a:b:c" strings
 * so one array states the whole expected result. Each record table carries the city id in its name
 * (cdl_raw_1x_1_hwv6 for city 1, cdl_raw_1x_3_atl32 for city 3), matching that city's vendor row.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using RNOP.UIDS.CDMA.BLL.GIS;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 覆盖分析：弱覆盖（WeakOverAnalysis、模块WeakCoverage，按地市的厂家选判据）、全网弱覆盖和过覆盖模块
    /// （WeakCoverAlys、OverCoverAlys）、全网覆盖分析（AlysSpecialCell），都从话单（CDL）计算
    /// </summary>
    public class CoverageTests
    {
        /// <summary>
        /// One-day analysis window; every record the tests insert is stamped inside it, at hour 10
        /// or 11.
        /// </summary>
        private const string Time = "StartDate=2010-06-01;EndDate=2010-06-02";

        /// <summary>
        /// Insert column list for HuaweiRecords; the table also has fwd_fer1 to fwd_fer8, and these
        /// stay null because no value is given for them.
        /// </summary>
        private const string HwColumns = "(call_start_time, s_hour, init_sector_oid, last_rf_conn1_str, last_rf_conn2_str, last_rf_conn3_str, " +
            "fwd_fer0, fwd_fer9, last_rf_higa1_count, last_rf_higa2_count, last_rf_higa3_count, rev_errframe, rev_totframe)";

        public CoverageTests()
        {
            // xUnit builds a new instance for every test, so this seeding runs before each one
            // into whatever database TestDatabase.Create sets up.
            TestDatabase.Create();
            // 城市1华为V6、2 TORTAVIA V3、3阿朗V32、4没有实现的厂家3
            TestDatabase.Execute(
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6),(2,2,6),(3,4,32),(4,3,1)",
                "insert into cdl_cfg_table_citymapping values (1,1)",
                "insert into necur_bts_c (oid, lc_name, city_id, longitude, latitude) values ('B1','天河站',1,113.330,23.140),('B2','越秀站',1,113.340,23.140)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc) values " +
                "('S1','天河1',1,'B1','BSC1'),('S2','天河2',1,'B1','BSC1'),('S3','越秀1',1,'B2','BSC1'),('S4','番禺1',1,'B4','BSC1')," +
                "('S21','福田1',2,'B21','BSC21'),('S22','福田2',2,'B21','BSC21'),('S31','莞城1',3,'B31','BSC31'),('S32','莞城2',3,'B31','BSC31'),('S41','禅城1',4,'B41','BSC41')");
        }

        // 华为话单：每行为 小区, 3个最后射频连接导频强度, FWD_FER0, FWD_FER9, 3个HIGA次数, 反向误帧数, 反向总帧数
        private static void HuaweiRecords(params string[] rows)
        {
            // HuaweiRecords and CoverageRecords both create cdl_raw_1x_1_hwv6 with different
            // columns, so each test uses at most one of them. Every row string is prefixed with
            // the fixed start time and hour 10 before it is joined into one multi-row insert.
            TestDatabase.Execute(
                "create table cdl_raw_1x_1_hwv6 (call_start_time datetime, s_hour integer, init_sector_oid text, last_rf_conn1_str real, " +
                "last_rf_conn2_str real, last_rf_conn3_str real, fwd_fer0 real, fwd_fer1 real, fwd_fer2 real, fwd_fer3 real, fwd_fer4 real, " +
                "fwd_fer5 real, fwd_fer6 real, fwd_fer7 real, fwd_fer8 real, fwd_fer9 real, last_rf_higa1_count real, last_rf_higa2_count real, " +
                "last_rf_higa3_count real, rev_errframe real, rev_totframe real)",
                "insert into cdl_raw_1x_1_hwv6 " + HwColumns + " values " + string.Join(",", rows.Select(r => "('2010-06-01 10:00:00',10," + r + ")")));
        }

        // 全网覆盖话单：城市1华为，B1、B2有经纬度；每行为 小区, 业务类型, 经度, 纬度, Ec/Io, 导频单向时延(码片)
        private static void CoverageRecords(params string[] rows)
        {
            // Same prefixing as HuaweiRecords; init_site_oid is never given a value in these
            // inserts, so it stays null.
            TestDatabase.Execute(
                "create table cdl_raw_1x_1_hwv6 (call_start_time datetime, s_hour integer, init_site_oid text, init_sector_oid text, " +
                "init_sector_lcname text, init_carr_freq integer, service_type integer, init_lon real, init_lat real, init_ecio real, init_pilot_oneway_delay real)",
                "insert into cdl_raw_1x_1_hwv6 (call_start_time, s_hour, init_sector_oid, init_sector_lcname, init_carr_freq, service_type, init_lon, init_lat, init_ecio, init_pilot_oneway_delay) values " +
                string.Join(",", rows.Select(r => "('2010-06-01 10:00:00',10," + r + ")")));
        }

        // S1：50米Ec/Io -15、110米-14（弱覆盖），1.1公里-6（过覆盖），55米-10；S2：100米-8，2.2公里-5（过覆盖）；S3：110米-14（弱覆盖）和3个-10
        private static readonly string[] SampleRecords =
        {
            "'S1','天河1',283,2,113.330,23.1405,-15,2", "'S1','天河1',283,2,113.330,23.141,-14,4", "'S1','天河1',283,2,113.330,23.150,-6,40",
            "'S1','天河1',283,2,113.330,23.1405,-10,2", "'S2','天河2',283,2,113.331,23.140,-8,4", "'S2','天河2',283,2,113.330,23.160,-5,80",
            "'S3','越秀1',283,2,113.340,23.141,-14,4", "'S3','越秀1',283,2,113.340,23.141,-10,4", "'S3','越秀1',283,2,113.340,23.141,-10,4",
            "'S3','越秀1',283,2,113.340,23.141,-10,4"
        };

        /// <summary>
        /// Runs one flow module with an object filter and the analysis time. Extra options such as
        /// "--set", "Module.Setting=value" are appended to override a configured threshold. The
        /// result is looked up by the key of the first executed module.
        /// </summary>
        private static ResultUnit Run(string module, string filter, params string[] more)
        {
            ResultsCollection results = Program.Flow(new[] { module },
                new[] { "--ObjectFilter", filter, "--AnalysisTime", Time }.Concat(more).ToArray());
            return results[results.ExecutedModules[0]];
        }

        private static DataTable Weak(string city, params string[] more)
        {
            // Passes "CityID=..." and the time first; any further arguments follow in the order
            // the caller gives them.
            return (DataTable)Program.Call("IWeakOverAnalysis", "DoAnalysis", new[] { "CityID=" + city, Time }.Concat(more).ToArray());
        }

        // 每行为给定列的值，以":"连接
        private static string[] Rows(DataTable table, params string[] columns)
        {
            // Columns are read through the DataRow indexer, so a misspelt column name throws
            // instead of yielding an empty value.
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c => r[c].ToString()))).ToArray();
        }

        private static string[] Rows(ResultUnit result, params string[] columns)
        {
            // Only the first table of the result's DataSet is read; the cast throws if the module
            // returns another ResultUnit type.
            return Rows(((DataSetResultUnit)result).Content.Tables[0], columns);
        }

        [Fact]
        public void WeakOverAnalysisListsTheCellsWithMoreThanATenthOfWeakRecords()
        {
            // S1 三条中两条弱覆盖，S2 一条导频强（55）一条前向FER低（5），S3 反向误帧率0.2
            HuaweiRecords("'S1',40,42,44,null,null,3,4,3,null,null", "'S1',38,40,41,15,null,3,3,5,1,5", "'S1',50,40,40,null,null,3,3,3,null,null",
                "'S2',55,55,55,null,null,3,3,3,null,null", "'S2',40,40,40,5,null,3,3,3,null,null", "'S3',30,30,30,20,null,4,4,4,2,10");
            // S1 has 2 weak records of 3, so 2/3 is printed as 66.67%. S2 has none and is absent.
            // S3 has 1 of 1, printed as 100.00%. Percent is text with two decimals.
            Assert.Equal(new[] { "S1:天河1:B1:3:2:66.67%", "S3:越秀1:B2:1:1:100.00%" },
                Rows(Weak("1", ""), "SectorOid", "sectorName", "RelatedBts", "CdlCount", "MeetCount", "Percent"));
        }

        [Fact]
        public void WeakCoverageModuleTakesItsThresholdsFromTheConfiguration()
        {
            HuaweiRecords("'S1',40,42,44,null,null,3,4,3,null,null", "'S2',38,40,41,null,null,3,3,3,null,null");
            // With the configured thresholds each cell's single record is weak, so both are at 1
            // of 1 = 100.00% and the category is 1. At -12 dB no strength of 38 or more qualifies,
            // and the category becomes 2.
            ResultUnit result = Run("WeakCoverage", "CityID=1");
            Assert.Equal(1, result.ResultCategory);
            Assert.Equal(new[] { "S1:100.00%", "S2:100.00%" }, Rows(result, "SectorOid", "Percent"));

            // 判据-12dB：导频强度须不高于36
            Assert.Equal(2, Run("WeakCoverage", "CityID=1", "--set", "WeakCoverage.HW_WeakOverThreshold=-12").ResultCategory);
        }

        [Fact]
        public void WeakCoverAlysListsTheCellsWithWeakSamplesNearTheirSite()
        {
            CoverageRecords(SampleRecords);
            // S1 has -15 at delay 2 (224 × 2 / 8 = 56 m) and -14 at delay 4 (112 m), so 2 weak
            // samples of 4 give 50%. S3 has 1 of 4 = 25%, below the default share, and appears
            // only once the threshold is lowered to 0.2.
            ResultUnit result = Run("WeakCoverAlys", "CityID=1");
            Assert.Equal("存在弱覆盖小区", result.ResultDescription);
            Assert.Equal(new[] { "S1:天河1:2:4:50:弱覆盖小区" }, Rows(result, "SectorOID", "SectorName", "CoverNum", "CountNum", "Percent", "CoverType"));

            // 比例阈值20%：S3 四个采样点中一个弱覆盖
            Assert.Equal(new[] { "S1:2:4", "S3:1:4" }, Rows(Run("WeakCoverAlys", "CityID=1", "--set", "WeakCoverAlys.WeakCoverPercentThreshold=0.2"), "SectorOID", "CoverNum", "CountNum"));
        }

        [Fact]
        public void OverCoverAlysListsTheCellsWithStrongSamplesFarFromTheirSite()
        {
            CoverageRecords(SampleRecords);
            // S1's -6 at delay 40 (224 × 40 / 8 = 1120 m) is 1 of 4 = 25%. S2's -5 at delay 80
            // (2240 m) is 1 of 2 = 50%. S3 has no strong sample far from its site.
            Assert.Equal(new[] { "S1:1:4:25", "S2:1:2:50" }, Rows(Run("OverCoverAlys", "CityID=1"), "SectorOID", "CoverNum", "CountNum", "Percent"));
        }

        [Fact]
        public void QryAlysAllDataJudgesTheRecordsByTheTemplates()
        {
            // 距离由导频单向时延计算：224 * 时延 / 8 米
            CoverageRecords(SampleRecords);
            // In item expressions, %ec_io% and %t_space% are the per-record Ec/Io and distance. In
            // threshold expressions, %percent% is a cell's share of matching records. Template 3
            // has no threshold expression.
            TestDatabase.Execute("insert into mod_evaluation_item (temp_id, is_user, item_id, item_remark, item_expression, item_threshold_expression) values " +
                "('1',0,1,'弱覆盖','%ec_io% < -13 and %t_space% < 500','%percent% >= 0.3'),('2',0,1,'过覆盖','%ec_io% > -9 and %t_space% > 500','%percent% >= 0.2')," +
                "('3',0,1,'Ec/Io<-12','%ec_io% < -12',null)");
            // Template 1: S1's -15 at 56 m and -14 at 112 m give 2/4 = 0.5 ≥ 0.3, while S3's
            // single -14 gives 0.25 and fails. Template 2: S1's 1/4 = 0.25 and S2's 1/2 = 0.5 pass
            // 0.2. Over-coverage rows come before weak ones in the returned table.
            DataTable result = (DataTable)Program.Call("IAlysSpecialCell", "QryAlysAllData", new[] { "1,2,3", "1", Time, "S1,S2,S3", "-1", "", "", "true" });
            Assert.Equal(new[] { "S1:1:4:25:过覆盖小区", "S2:1:2:50:过覆盖小区", "S1:2:4:50:弱覆盖小区" },
                Rows(result, "SectorOID", "CoverNum", "CountNum", "Percent", "CoverType"));
        }

        [Fact]
        public void HuaweiRecordIsWeakWhenEveryConnectionFrameAndHigaCountIsWeak()
        {
            // 一个小区一条话单：连接导频强度44为-8dB（弱）、45不弱；FER不低于10%或超出0..100不算；HIGA次数少于3不弱；
            // 反向误帧率不低于0.1或总帧数为0为弱
            HuaweiRecords("'A',44,44,44,null,null,3,3,3,null,null", "'B',45,30,30,null,null,3,3,3,null,null", "'C',40,40,null,null,null,3,3,3,null,null",
                "'D',40,40,40,10,100,3,3,3,null,null", "'E',40,40,40,20,9.9,3,3,3,null,null", "'F',40,40,40,null,null,3,2,3,null,null",
                "'G',40,40,40,null,null,3,3,3,1,10", "'H',40,40,40,null,null,3,3,3,1,20", "'I',40,40,40,null,null,3,3,3,1,0");
            // Only oid and city are set, with no site; the weak analysis still lists these
            // sectors, so it does not need a site row.
            TestDatabase.Execute("insert into necur_sector_c (oid, city_id) values ('A',1),('B',1),('C',1),('D',1),('E',1),('F',1),('G',1),('H',1),('I',1)");
            Assert.Equal(new[] { "A", "D", "G", "I" }, Rows(Weak("1", "1", "6", ""), "SectorOid").OrderBy(s => s).ToArray());

            // 显示门限：弱覆盖话单比例须高于它
            Assert.Empty(Rows(Weak("1", "1", "6", "ShowWeakOverThreshold=1"), "SectorOid"));
        }

        [Fact]
        public void TheCityVendorChoosesTheRule()
        {
            // TORTAVIA：增加导频次数>=3、前向平均和最大功率>=190、前向误帧率>0.1、最后和第一次测量的最强导频都低于-8
            TestDatabase.Execute(
                "create table cdl_raw_1x_2_tortaviav6 (call_start_time datetime, s_hour integer, init_sector_oid text, increase_fpc_cnt real, " +
                "ftch_average_power real, ftch_max_power real, last_fch_errors_detected real, last_fch_pwr_meas_frames real, last_act_str0 real, " +
                "last_act_str1 real, last_act_str2 real, last_act_str3 real, last_act_str4 real, last_act_str5 real, first_act_str0 real, " +
                "first_act_str1 real, first_act_str2 real, first_act_str3 real, first_act_str4 real, first_act_str5 real)",
                "insert into cdl_raw_1x_2_tortaviav6 (call_start_time, s_hour, init_sector_oid, increase_fpc_cnt, ftch_average_power, ftch_max_power, " +
                "last_fch_errors_detected, last_fch_pwr_meas_frames, last_act_str0, last_act_str5, first_act_str0) values " +
                "('2010-06-01 10:00:00',10,'S21',3,190,190,11,100,-12,-10,-11),('2010-06-01 11:00:00',11,'S22',3,195,200,30,100,-12,-7,-11)," +
                "('2010-06-01 11:30:00',11,'S22',3,195,200,10,100,-12,-12,-12)",
                "create table cdl_raw_1x_3_atl32 (call_start_time datetime, s_hour integer, init_sector_oid text, last_rf_pilot_strength real)",
                "insert into cdl_raw_1x_3_atl32 values ('2010-06-01 10:00:00',10,'S31',-8),('2010-06-01 10:05:00',10,'S32',-7.9)");
            // S21 is weak: 3 increases, both powers at 190, errors 11/100 = 0.11 > 0.1, and its
            // strongest last and first pilots (-10, -11) are both below -8. S22's first record has
            // a last pilot of -7, and its second has only 10/100 = 0.1 errors, so neither is weak.
            Assert.Equal(new[] { "S21" }, Rows(Run("WeakCoverage", "CityID=2"), "SectorOid"));
            // 阿朗：最后射频导频强度不高于-8
            Assert.Equal(new[] { "S31" }, Rows(Run("WeakCoverage", "CityID=3"), "SectorOid"));

            // City 4's vendor 3 has no rule. The NotSupportedException may come wrapped in several
            // TargetInvocationException layers, so the loop unwraps down to the innermost
            // exception.
            Exception ex = Record.Exception(() => Run("WeakCoverage", "CityID=4"));
            while (ex is TargetInvocationException)
                ex = ex.InnerException;
            Assert.IsType<NotSupportedException>(ex);
        }

        [Fact]
        public void CoverageSamplesAreCountedOnlyForVoiceRecordsOfCellsWhoseSiteHasAPosition()
        {
            // S3的弱覆盖采样点比例3/10（门限0.3）；业务类型1的话单、没有经纬度的B4和经纬度为0的B5的小区S4、S5不计
            TestDatabase.Execute("insert into necur_bts_c (oid, lc_name, city_id, longitude, latitude) values ('B5','南沙站',1,0,0)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc) values ('S5','南沙1',1,'B5','BSC1')");
            CoverageRecords(SampleRecords.Concat(Enumerable.Repeat("'S3','越秀1',283,2,113.340,23.141,-10,4", 4))
                .Concat(new[] { "'S3','越秀1',283,2,113.340,23.1405,-14,2", "'S3','越秀1',283,2,113.340,23.1405,-14,2", "'S3','越秀1',283,1,113.340,23.1405,-14,2",
                    "'S4','番禺1',283,2,113.350,23.1405,-20,2", "'S5','南沙1',283,2,113.350,23.1405,-20,2" }).ToArray());
            // S3 now has its 4 sample records, 4 more at -10 and 2 weak at delay 2, so 3 weak of
            // 10 = 0.3 just reaches the threshold. Counting the service type 1 record would give 4
            // of 11 instead. S4 and S5 stay out despite their -20 samples.
            Assert.Equal(new[] { "S1:2:4", "S3:3:10" }, Rows(Run("WeakCoverAlys", "CityID=1"), "SectorOID", "CoverNum", "CountNum").OrderBy(s => s).ToArray());
        }

        [Fact]
        public void TheNetCoveringAverageIsOverTheValuesInTheRange()
        {
            // 全网覆盖分析：同一栅格的话单时长30、90，S2的200超出上限100，不计入平均
            TestDatabase.Execute(
                "insert into cfg_city (city_id, city_name, lon_left_top, lat_left_top) values (1, '广州', 113.25, 23.15)",
                "create table cdl_raw_1x_1_hwv6 (call_start_time datetime, s_hour integer, city_id integer, init_bsc_oid text, init_site_oid text, init_sector_oid text, " +
                "last_sector_oid text, last_site_oid text, last_bsc_oid text, init_carr_freq integer, last_carr_freq integer, service_type integer, call_type integer, " +
                "call_len real, cfc integer, grid_row integer, grid_col integer)",
                "insert into cdl_raw_1x_1_hwv6 (call_start_time, s_hour, city_id, init_site_oid, init_sector_oid, call_len, cfc, grid_row, grid_col) values ('2010-06-01 10:00:00',10,1,'B1','S1',30,1,111,818), ('2010-06-01 10:05:00',10,1,'B1','S1',90,1,112,819), ('2010-06-01 11:00:00',11,1,'B1','S2',200,1,118,812)");
            // A single statistics group taking values from 0 up, with no end operator.
            const string groups = "{sequence=1;startOperator={gOperator=LargerThanAndEqual;gValue=0};endOperator={gOperator=None;gValue=0}}";
            // Arguments for GetCalculator; each "--then" begins another method name and its
            // arguments in the same Program.Call. CalcBySectorOids averages call_len over S1 and
            // S2, limited to the range 0 to 100. The trailing "--then" is completed by the method
            // each assertion appends.
            string[] calc = { groups, "--then", "CalcBySectorOids", "1", Time, "-", "初始", "Average", "S1,S2", "CDLFieldName=call_len;CDLMinScope=0;CDLMaxScope=100", "100", "Grid", "1", "6", "-", "--then" };

            // S1's call_len values 30 and 90 are inside the range and S2's 200 is dropped: (30 +
            // 90) / 2 = 60.
            Assert.Equal(60, ((GlobalStatIndex)Program.Call("INetCoveringAnalysisFactory", "GetCalculator", calc.Concat(new[] { "GlobalStatIndexData" }).ToArray())).avgResult);
            // The polygon spans 113.32 to 113.34 east and 23.13 to 23.15 north and holds site B1
            // at 113.330, 23.140. The same two records therefore give 60 again.
            Assert.Equal(60, ((GlobalStatIndex)Program.Call("INetCoveringAnalysisFactory", "GetCalculator", calc.Concat(new[] { "ReGroupStat",
                "latitude=23.13;longitude=113.32,latitude=23.15;longitude=113.32,latitude=23.15;longitude=113.34,latitude=23.13;longitude=113.34", groups }).ToArray())).avgResult);
        }

        [Fact]
        public void TemplatesAreTheUsersWhenAskedAndThreeAreNeeded()
        {
            CoverageRecords(SampleRecords);
            // User templates 7, 8 and 9 (is_user 1), plus a system template also numbered 7 whose
            // expressions hold for every sample, since all Ec/Io values are negative.
            TestDatabase.Execute("insert into mod_evaluation_item (temp_id, is_user, item_id, item_remark, item_expression, item_threshold_expression) values " +
                "('7',1,1,'弱覆盖','%ec_io% < -13 and %t_space% < 500','%percent% >= 0.2'),('8',1,1,'过覆盖','%ec_io% > 0','%percent% >= 0.2')," +
                "('9',1,1,'Ec/Io<-12','%ec_io% < -12',null),('7',0,1,'系统模板','%ec_io% < 0','%percent% >= 0')");
            string[] args = { "7,8,9", "1", Time, "S1,S2,S3", "283", "UserLevel=true", "", "true" };
            // With UserLevel=true the user's template 7 applies. Its 0.2 threshold admits S3 at
            // 1/4 = 0.25 beside S1 at 0.5. Template 8 (Ec/Io > 0) matches no record.
            Assert.Equal(new[] { "S1:弱覆盖小区", "S3:弱覆盖小区" }, Rows((DataTable)Program.Call("IAlysSpecialCell", "QryAlysAllData", args), "SectorOID", "CoverType"));

            args[0] = "7,8";
            // With only two template ids the call returns null rather than a table.
            Assert.Null(Program.Call("IAlysSpecialCell", "QryAlysAllData", args));
        }
    }
}
