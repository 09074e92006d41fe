/*
 * Runs the parameter-check modules end to end on a test database. Each fact seeds parameter and
 * call-record tables with SQL, then either runs a module through Program.Flow or calls the
 * search-window query service through Program.Call, and compares the result category and tables.
 * The constructor recreates the database and seeds the city-to-vendor map, BSC and sector rows
 * that the checks read. Call-record tables are created inside the facts, because their columns
 * differ by vendor. Rows reduces a result table to sorted, colon-joined strings, so the order in
 * which a module emits rows does not matter.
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
    /// 搜索窗、T_ADD、前向干扰和硬切换参数检查；厂家按地市的厂家（cfg_city_vendor）选择：1华为V6、2 TORTAVIA V6、3阿朗V32、4厂家3
    /// </summary>
    public class ParameterCheckTests
    {
        /// <summary>
        /// Current parameter rows use this date. Rows dated the day before show that only values on
        /// this date are read: C21's 4CHIPS in the search-window fact and S1's -5 in the T_ADD fact
        /// are both ignored.
        /// </summary>
        private const string Day = "'2010-06-02 00:00:00'";

        /// <summary>
        /// xUnit builds a new instance for each fact, so every fact starts from a freshly created
        /// and seeded database.
        /// </summary>
        public ParameterCheckTests()
        {
            TestDatabase.Create();
            // Each city maps to one vendor and version. A later fact adds a second vendor to city
            // 1.
            TestDatabase.Execute(
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6),(2,2,6),(3,4,32),(4,3,1)",
                "insert into cfg_vendor (vendor_id, lc_name) values (1,'华为'),(2,'TORTAVIA')",
                "insert into necur_bsc_c (oid, lc_name, city_id) values ('BSC1','天河BSC',1)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc, pn) values " +
                "('S1','天河1',1,'B1','BSC1',12),('S2','天河2',1,'B1','BSC1',24),('S3','天河3',1,'B1','BSC1',36)," +
                "('S21','福田1',2,'B21','BSC21',30),('S22','福田2',2,'B21','BSC21',60),('S31','莞城1',3,'B31','BSC31',90)," +
                "('S32','莞城2',3,'B31','BSC31',120),('S41','禅城1',4,'B41','BSC41',3)");
        }

        private static ResultsCollection Flow(string module, string filter, params string[] more)
        {
            // The module key, the object filter and a fixed analysis period are passed as
            // command-line style options. Extra options such as --DataTimeStamp, --CarrFreq or
            // --set are appended after them.
            return Program.Flow(new[] { module }, new[] { "--ObjectFilter", filter, "--AnalysisTime", "StartDate=2010-06-01;EndDate=2010-06-02" }
                .Concat(more).ToArray());
        }

        // 结果分类名和结果表
        private static string Category(ResultsCollection results)
        {
            IModule module = results.ExecutedModules[0];
            // Categories are numbered from 1, so one is subtracted to index ResultCategories.
            return module.Info.ResultCategories[ModuleFlow.GetCategory(results[module]) - 1];
        }

        private static DataSet Content(ResultsCollection results)
        {
            // This cast expects the module to have returned a DataSetResultUnit.
            return ((DataSetResultUnit)results[results.ExecutedModules[0]]).Content;
        }

        // 每行为给定列的值，以":"连接，排序
        private static string[] Rows(DataTable table, params string[] columns)
        {
            // The ordinal sort makes expected arrays independent of row order and culture. A
            // DBNull becomes an empty field, as in the trailing ":" of S1's search-window row.
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c => r[c].ToString()))).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        private static Exception Error(Action action)
        {
            // Exceptions from calls through Program can arrive inside TargetInvocationException,
            // possibly nested. The loop unwraps them down to the exception the service threw.
            Exception ex = Record.Exception(action);
            while (ex is TargetInvocationException)
                ex = ex.InnerException;
            return ex;
        }

        private static string Columns(string format, int from, int to)
        {
            // from and to are inclusive, so Columns(", x{0} real", 0, 5) yields six definitions,
            // x0 to x5.
            return string.Concat(Enumerable.Range(from, to - from + 1).Select(i => string.Format(format, i)));
        }

        private static DataSet SWAnalysis(string city, string vendor, string version)
        {
            // Vendor and version are passed as arguments. The city is passed both positionally and
            // as a CityID filter, with a fixed period and the numeric options that follow.
            return (DataSet)Program.Call("ISearchWinQuery", "SWAnalysis", new[] { city, vendor, version, "CityID=" + city,
                "StartDate=2010-06-01;EndDate=2010-06-02", "1", "1.2", "1.2", "2", "0.3", "1.2", "1" });
        }

        // 华为：首末扇区的导频单程时延（onewaydelay0为参考导频）及所在集合（pilotset 1激活、0候选），时延差/4为码片
        private static void HuaweiRecords(string values)
        {
            // The inserts fill only the first-sector columns, so last-sector delays stay null.
            // Pilot-set columns start at 1, because delay 0 is the reference and has no set flag.
            TestDatabase.Execute(
                "create table cdl_raw_1x_1_hwv6 (call_start_time datetime, s_hour integer, city_id integer, init_sector_oid text, last_sector_oid text" +
                Columns(", first_psmm_pn_onewaydelay{0} real", 0, 5) + Columns(", first_psmm_pn_pilotset{0} integer", 1, 5) +
                Columns(", last_psmm_pn_onewaydelay{0} real", 0, 5) + Columns(", last_psmm_pn_pilotset{0} integer", 1, 5) + ")",
                "insert into cdl_raw_1x_1_hwv6 (call_start_time, s_hour, city_id, init_sector_oid, last_sector_oid, first_psmm_pn_onewaydelay0," +
                " first_psmm_pn_onewaydelay1, first_psmm_pn_pilotset1, first_psmm_pn_onewaydelay2, first_psmm_pn_pilotset2) values " + values);
        }

        [Fact]
        public void SearchWinCheckAdvisesTheHuaweiWindowsFromTheDelaysOfTheCallRecords()
        {
            // 窗口代号：码片<=4为0、<=6为1 ... <=28为6、<=40为7、<=60为8、<=100为10
            TestDatabase.Execute("insert into para_carr_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, srch_win_a, srch_win_n) values " +
                "('C11'," + Day + ",1,'S1','60CHIPS','100CHIPS'),('C21'," + Day + ",1,'S2','40CHIPS','100CHIPS'),('C21','2010-06-01 00:00:00',1,'S2','4CHIPS','4CHIPS')");
            // S1激活集25、10码片；S2激活集22码片，候选集2.5码片；06-03的话单在分析时间外
            HuaweiRecords("('2010-06-01 10:00:00',10,1,'S1','S1',10,110,1,50,1),('2010-06-01 10:00:00',10,1,'S2','S2',10,98,1,20,0)," +
                "('2010-06-03 10:00:00',10,1,'S1','S1',10,900,1,null,null)");

            // S1's active delays are (110-10)/4=25 and (50-10)/4=10 chips. The 06-03 record, which
            // would give 225 chips, is outside the period. S2's candidate pilot, (20-10)/4=2.5
            // chips, falls in window 0, which counts as 1. (int)(1*1.2+0.5)=1 is below the current
            // 10, so the candidate window is too large.
            ResultsCollection results = Flow("SearchWinCheck", "CityID=1");

            // S1最大窗口6：(int)(6*1.2+0.5)=7小于当前8，过大；S2当前7，正常；候选集没有时延的取激活集建议加1
            Assert.Equal(new[] { "S1:8:7:当前设置过大:10:8:", "S2:7:7:当前设置正常:10:1:当前设置过大" },
                Rows(Content(results).Tables["搜索窗口优化"], "oid", "curActValue", "adviceActValue", "remarkAct", "curCandValue", "adviceCandValue", "remarkCand"));
        }

        /// <summary>
        /// Worked values: for vendor 2, S21 gives (108-100)/8=1 and (300-100)/8=25 chips, and S22
        /// gives (140-100)/8=5 and (340-100)/8=30. For the city 3 tables, S31 gives (216-16)/8=25
        /// and S32 gives (176-16)/8=20. S32's 900 has no handoff flag.
        /// </summary>
        [Fact]
        public void SearchWinQueryReadsTheDelaysOfEachVendorAndRefusesTheOthers()
        {
            // TORTAVIA：相位与参考单程时延之差/8，扇区要有PN增量；阿朗：首个导频码片与其它导频之差/8，要有切换标志
            TestDatabase.Execute(
                "insert into para_sector_1x_c_tortavia_v6 (oid, time_stamp, city_id, pn, pn_inc, srch_win_a, srch_win_n) values " +
                "('S21'," + Day + ",2,30,3,8,10),('S22'," + Day + ",2,60,3,5,10)",
                "create table cdl_raw_1x_2_tortaviav6 (call_start_time datetime, s_hour integer, init_sector_oid text, last_sector_oid text" +
                ", tfirst_psmmrec_wrefonewaydelay real" + Columns(", tfirst_psmmrec_awact_phase{0} real", 0, 5) +
                ", tlast_psmmrec_wrefonewaydelay real" + Columns(", tlast_psmmrec_awact_phase{0} real", 0, 5) + ")",
                "insert into cdl_raw_1x_2_tortaviav6 (call_start_time, s_hour, init_sector_oid, last_sector_oid, tfirst_psmmrec_wrefonewaydelay," +
                " tfirst_psmmrec_awact_phase0, tfirst_psmmrec_awact_phase1) values " +
                "('2010-06-01 10:00:00',10,'S21','S21',100,108,300),('2010-06-01 10:00:00',10,'S22','S22',100,140,340)",
                "insert into para_sector_1x_c_atl_v32 (oid, time_stamp, city_id, pn, srch_win_a, srch_win_n) values " +
                "('S31'," + Day + ",3,90,9,10),('S32'," + Day + ",3,120,4,10)",
                "create table cdl_raw_1x_3_atl32 (call_start_time datetime, s_hour integer, init_sector_oid text, last_sector_oid text" +
                Columns(", access_rf_chips{0} real", 0, 5) + Columns(", access_rf_ho{0} integer", 1, 5) +
                Columns(", last_rf_chips{0} real", 0, 5) + Columns(", last_rf_ho{0} integer", 1, 5) + ")",
                "insert into cdl_raw_1x_3_atl32 (call_start_time, s_hour, init_sector_oid, last_sector_oid, access_rf_chips0, access_rf_chips1, access_rf_ho1, access_rf_chips2) values " +
                "('2010-06-01 10:00:00',10,'S31','S31',16,216,1,null),('2010-06-01 10:00:00',10,'S32','S32',16,176,1,900)");

            // S21 1、25码片：窗口6，过大；S22 5、30码片：窗口7大于5，过小，(int)(7*1.2+0.5)=8
            Assert.Equal(new[] { "S21:8:25(6):当前设置过大:7", "S22:5:30(7):当前设置过小:8" },
                Rows(SWAnalysis("2", "2", "6").Tables["DTSWAnalysis"], "oid", "srchWinA", "actMaxValue", "remarkAct", "adviceActValue"));
            // 末扇区也有参考单程时延的话单：首扇区仍按自己的时延计算
            TestDatabase.Execute("insert into cdl_raw_1x_2_tortaviav6 (call_start_time, s_hour, init_sector_oid, last_sector_oid, tfirst_psmmrec_wrefonewaydelay," +
                " tfirst_psmmrec_awact_phase0, tfirst_psmmrec_awact_phase1, tlast_psmmrec_wrefonewaydelay) values ('2010-06-01 11:00:00',11,'S21','S21',100,108,300,20)");
            // The expectation is unchanged. The added record repeats S21's first-sector delays,
            // and its tlast reference delay of 20 is not used for them.
            Assert.Equal(new[] { "S21:8:25(6):当前设置过大:7", "S22:5:30(7):当前设置过小:8" },
                Rows(SWAnalysis("2", "2", "6").Tables["DTSWAnalysis"], "oid", "srchWinA", "actMaxValue", "remarkAct", "adviceActValue"));
            // S31 25码片：过大；S32 20码片（没有切换标志的导频不计）：窗口5大于4，过小
            Assert.Equal(new[] { "S31:9:25(6):当前设置过大:7", "S32:4:20(5):当前设置过小:6" },
                Rows(SWAnalysis("3", "4", "32").Tables["DTSWAnalysis"], "oid", "srchWinA", "actMaxValue", "remarkAct", "adviceActValue"));

            // Vendor and version come from the arguments, not from the city map. Vendor 8 reaches
            // a branch that is not implemented.
            Assert.Equal("NRT的搜索窗口分析还没有实现！", Error(() => SWAnalysis("4", "8", "1")).Message);
            // Vendor 3 is refused outright.
            Assert.Equal("该厂商不支持当前操作", Error(() => SWAnalysis("4", "3", "1")).Message);
            // Vendor "0" is rejected with the empty vendor/version message.
            Assert.Equal("分析的厂商和版本不能为空", Error(() => SWAnalysis("1", "0", "6")).Message);
        }

        [Fact]
        public void AWindowEqualToTheLargestDelayIsTooSmallWhenMostDelaysAreWithinTwoWindowsBelow()
        {
            // 28CHIPS maps to window 6, the same as the largest delay window of S1 and S2. The
            // density rule then decides between too small and normal. S3's 14CHIPS maps to 4.
            TestDatabase.Execute("insert into para_carr_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, srch_win_a) values " +
                "('C11'," + Day + ",1,'S1','28CHIPS'),('C21'," + Day + ",1,'S2','28CHIPS'),('C31'," + Day + ",1,'S3','14CHIPS')");
            // S1：25、20、15码片，窗口6、5、5；S2：25、2、2、2码片，窗口6、0、0、0；S3：1码片，窗口0按1计
            HuaweiRecords("('2010-06-01 10:00:00',10,1,'S1','S1',4,104,1,84,1),('2010-06-01 11:00:00',11,1,'S1','S1',4,64,1,null,null)," +
                "('2010-06-01 10:00:00',10,1,'S2','S2',4,104,1,12,1),('2010-06-01 11:00:00',11,1,'S2','S2',4,12,1,12,1)," +
                "('2010-06-01 10:00:00',10,1,'S3','S3',4,8,1,null,null)");

            // 窗口4至6占3/3大于0.3：过小，建议(int)((4+2)*1.2+0.5)=7；S2占1/4：正常；S3 (int)(1*1.2+0.5)=1小于4：过大
            Assert.Equal(new[] { "S1:当前设置过小:7", "S2:当前设置正常:6", "S3:当前设置过大:1" },
                Rows(SWAnalysis("1", "1", "6").Tables["DTSWAnalysisResult"], "oid", "remarkAct", "adviceActValue"));
            // --set raises minDensityScale to 1. S1's share of 3/3=1 is no longer greater than it,
            // so S1 becomes normal and the advice keeps the current 6.
            ResultsCollection lower = Flow("SearchWinCheck", "CityID=1;CellOid=S1", "--set", "SearchWinCheck.minDensityScale=1");
            Assert.Equal(new[] { "S1:当前设置正常:6" }, Rows(Content(lower).Tables[0], "oid", "remarkAct", "adviceActValue"));
        }

        [Fact]
        public void TAddCheckListsTheCellsWhoseTAddIsOverMinus12OnTheDataDate()
        {
            // S1 on Day has -13, which does not exceed -12. S2 and S3 at -10 do, and S1's -5 on
            // the earlier day is ignored.
            TestDatabase.Execute("insert into para_sector_1x_c_hw_v6 (oid, time_stamp, lc_name, city_id, related_bsc, related_bts, vendor_id, version_id, t_add) values " +
                "('S1'," + Day + ",'天河1',1,'BSC1','B1',1,6,-13),('S2'," + Day + ",'天河2',1,'BSC1','B1',1,6,-10)," +
                "('S3'," + Day + ",'天河3',1,'BSC1','B1',1,6,-10),('S1','2010-06-01 00:00:00','天河1',1,'BSC1','B1',1,6,-5)");

            // --DataTimeStamp selects which parameter date is read. Without it, no rows are
            // checked.
            ResultsCollection results = Flow("TAddCheck", "CityID=1", "--DataTimeStamp", "2010-06-02");

            Assert.Equal("超出门限", Category(results));
            Assert.Equal(new[] { "S2:-10", "S3:-10" }, Rows(Content(results).Tables["华为Tadd超门限"], "oid", "MP0160400000001"));
            // The distribution table counts each over-threshold value, and -10 occurs twice (S2,
            // S3).
            Assert.Equal(new[] { "2:-10" }, Rows(Content(results).Tables["TAdd分布统计"], "出现次数", "TAdd"));
        }

        [Fact]
        public void TAddCheckReadsTheTableOfTheCityVendorAndNeedsTheDataDate()
        {
            // In the vendor-2 table, S21 at -7 is over the threshold and S22 at -14 is not. City
            // 1's S1 at -7 goes into the vendor-1 table.
            TestDatabase.Execute("insert into para_sector_1x_c_tortavia_v6 (oid, time_stamp, city_id, t_add) values ('S21'," + Day + ",2,-7),('S22'," + Day + ",2,-14)",
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, city_id, t_add) values ('S1'," + Day + ",1,-7)");

            ResultsCollection tortavia = Flow("TAddCheck", "CityID=2", "--DataTimeStamp", "2010-06-02");
            // The result table and value column are named per vendor.
            Assert.Equal(new[] { "S21:-7" }, Rows(Content(tortavia).Tables["TORTAVIATadd超门限"], "oid", "MP0260400000001"));

            // With no data date, S1's -7 is not read. The category is not over threshold, and no
            // tables are returned.
            ResultsCollection noDate = Flow("TAddCheck", "CityID=1");
            Assert.Equal("未超出门限", Category(noDate));
            Assert.Empty(Content(noDate).Tables.Cast<DataTable>());
            // City 3 maps to vendor 4 and yields no tables.
            Assert.Empty(Content(Flow("TAddCheck", "CityID=3", "--DataTimeStamp", "2010-06-02")).Tables.Cast<DataTable>());
            // 两个厂家的地市：T_ADD分布合在一张表
            TestDatabase.Execute("insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,2,6)");
            // Once city 1 also maps to vendor 2, the distribution counts -7 twice: S1 from the
            // vendor-1 table and S21 from the vendor-2 table.
            Assert.Equal(new[] { "2:-7" }, Rows(Content(Flow("TAddCheck", "CityID=1", "--DataTimeStamp", "2010-06-02")).Tables["TAdd分布统计"], "出现次数", "TAdd"));
        }

        // TORTAVIA话单：释放原因、覆盖干扰上报次数、FCH前向平均/最大/最小功率、FCH误帧数和测量帧数、激活集导频强度(63-值)*-0.5dB
        private const string FiColumns = "(call_start_time, s_hour, init_sector_oid, last_sector_oid, last_carr_freq, dwcaus, dwincreasefpccnt," +
            " ucftchaveragepower, ucftchmaxpower, ucftchminpower, ucfch_errors_detected, wfch_pwr_meas_frames, aucact_str0, aucact_str1)";

        /// <summary>
        /// Creates the vendor-2 record table with only the columns the forward-interference check
        /// reads. Values must follow FiColumns order. aucact_str2 to aucact_str5 stay null.
        /// </summary>
        private static void TortaviaRecords(string values)
        {
            TestDatabase.Execute(
                "create table cdl_raw_1x_2_tortaviav6 (call_start_time datetime, s_hour integer, init_sector_oid text, last_sector_oid text, last_carr_freq integer," +
                " dwcaus integer, dwincreasefpccnt real, ucftchaveragepower real, ucftchmaxpower real, ucftchminpower real, ucfch_errors_detected real," +
                " wfch_pwr_meas_frames real" + Columns(", aucact_str{0} real", 0, 5) + ")",
                "insert into cdl_raw_1x_2_tortaviav6 " + FiColumns + " values " + values);
        }

        [Fact]
        public void ForwardInterfereCheckCountsTheRecordsOfEachCellWithAWeakPilotAtHighPower()
        {
            // S21：一条导频-16.5dB（干扰），一条-6.5dB；S22只有-9dB
            TortaviaRecords("('2010-06-01 12:00:00',12,'S21','S21',283,0,3,195,200,190,12,100,30,0),('2010-06-01 12:05:00',12,'S21','S21',283,0,3,195,200,190,12,100,30,50)," +
                "('2010-06-01 12:00:00',12,'S22','S22',283,0,3,195,200,190,12,100,45,0)");

            // S21 has two records: one with a weak pilot (63-30)*-0.5=-16.5 dB and 12/100 frame
            // errors, and one whose second pilot, (63-50)*-0.5=-6.5 dB, is strong.
            ResultsCollection results = Flow("ForwardInterfereCheck", "CityID=2;CellOid=S21,S22");

            Assert.Equal("存在前向干扰", Category(results));
            // scale is the interfering share as a percentage: 1 of 2 gives 50. S22 has no
            // interfering record and does not appear.
            Assert.Equal(new[] { "S21:福田1:283:2:1:50" }, Rows(Content(results).Tables[0], "oid", "lc_name", "carr_freq", "cdl_count", "interfere_count", "scale"));
        }

        [Fact]
        public void ForwardInterferenceNeedsEveryConditionOfTheRecord()
        {
            // S21符合全部条件；S22各条缺一个条件：释放原因不为0、上报次数<3、平均功率<190、最大功率<190、功率变化<3、误帧率<10%、没有导频
            TortaviaRecords("('2010-06-01 12:00:00',12,'S21','S21',283,0,3,190,193,190,10,100,30,0)," +
                "('2010-06-01 12:00:00',12,'S22','S22',283,1,3,195,200,190,12,100,30,0),('2010-06-01 12:00:00',12,'S22','S22',283,0,2,195,200,190,12,100,30,0)," +
                "('2010-06-01 12:00:00',12,'S22','S22',283,0,3,189,200,190,12,100,30,0),('2010-06-01 12:00:00',12,'S22','S22',283,0,3,195,189,180,12,100,30,0)," +
                "('2010-06-01 12:00:00',12,'S22','S22',283,0,3,195,200,198,12,100,30,0),('2010-06-01 12:00:00',12,'S22','S22',283,0,3,195,200,190,9,100,30,0)," +
                "('2010-06-01 12:00:00',12,'S22','S22',283,0,3,195,200,190,12,100,0,0),('2010-06-01 12:00:00',12,'S22','S22',283,0,3,195,200,190,12,100,30,0)," +
                "('2010-06-01 12:00:00',12,'S22','S22',201,0,3,195,200,190,12,100,30,0)");

            // S21's record sits at every boundary: average 190, change 193-190=3, error rate
            // 10/100=10%, and it counts. S22 has 9 records, and only the last two, on 283 and on
            // 201, meet every condition. With --CarrFreq 283, S22 drops to 8 records with 1
            // interfering. A change threshold of 4 takes S21 out.
            Assert.Equal(new[] { "S21:1:1", "S22:9:2" }, Rows(Content(Flow("ForwardInterfereCheck", "CityID=2;CellOid=S21,S22")).Tables[0], "oid", "cdl_count", "interfere_count"));
            // 载频283：S22少了201上的一条；Ec/Io变化门限4：S21的功率变化3不够
            Assert.Equal(new[] { "S22:8:1" }, Rows(Content(Flow("ForwardInterfereCheck", "CityID=2;CellOid=S21,S22", "--CarrFreq", "283",
                "--set", "ForwardInterfereCheck.EcioChangeThreshold=4")).Tables[0], "oid", "cdl_count", "interfere_count"));
            // 不给小区时不查话单；华为没有实现
            Assert.Equal("不存在前向干扰", Category(Flow("ForwardInterfereCheck", "CityID=2")));
            // A city-1 filter selects vendor 1, which throws. Error unwraps the exception to read
            // its message.
            Assert.Equal("华为的前向干扰检查还没有实现！", Error(() => Flow("ForwardInterfereCheck", "CityID=1;CellOid=S1")).Message);
        }

        [Fact]
        public void HardParaCheckFindsTheHuaweiPseudoPilotThresholdsOutOfRange()
        {
            // 门限：服务载频和绝对门限-28至-10dB，相对门限2至16dB；只查伪导频开关为ON的载频
            TestDatabase.Execute("insert into para_carr_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, hhobplt_sw, taddhhobplt, thhobpltabsthrs, thhobpltrelthrs) values " +
                "('C11'," + Day + ",1,'S1','ON',-20,-20,4),('C21'," + Day + ",1,'S2','ON',-20,-9,20),('C31'," + Day + ",1,'S3','OFF',-5,-5,20)");

            // S1 is within range at -20, -20 and 4. S2 has an absolute threshold of -9, above -10,
            // and a relative threshold of 20, above 16, so it gets one row per failing parameter.
            // S3 is out of range, but its switch is OFF, so it is not checked.
            ResultsCollection results = Flow("HardParaCheckModule", "CityID=1;CellOid=S1,S2,S3", "--DataTimeStamp", "2010-06-02");

            Assert.Equal("参数检查错误", Category(results));
            Assert.Equal(new[] { "S2:参数配置错误：伪导频硬切换相对门限", "S2:参数配置错误：伪导频硬切换绝对门限" },
                Rows(Content(results).Tables["错误参数配置详情"], "sectorOid", "reason"));
        }

        [Fact]
        public void HardParaCheckThenNamesTheHardHandoverParametersOfEachCell()
        {
            // 伪导频参数正确后检查：first_list应为0，incriticalcell应为1，切换模式应为handover
            TestDatabase.Execute(
                "insert into para_carr_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, hhobplt_sw, first_list, incriticalcell) values " +
                "('C11'," + Day + ",1,'S1','ON',2,1),('C21'," + Day + ",1,'S2','ON',0,1),('C31'," + Day + ",1,'S3','ON',0,0)",
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, lc_name, city_id, handoffmode) values " +
                "('S1'," + Day + ",'天河1',1,'handover'),('S2'," + Day + ",'天河2',1,'soft'),('S3'," + Day + ",'天河3',1,'handover')");

            // Each cell fails one rule and gets one advice row: S1 on first_list 2, S2 on
            // handoffmode soft, S3 on incriticalcell 0.
            ResultsCollection results = Flow("HardParaCheckModule", "CityID=1;CellOid=S1,S2,S3", "--DataTimeStamp", "2010-06-02");

            // The advice texts differ in spacing, and the expected strings match them exactly.
            // City 3 (vendor 4) passes, since it has no pseudo-pilot check.
            Assert.Equal(new[] { "S1:天河1:硬切换参数配置错误：first_list", "S2:天河2:硬切换参数配置错误： Handoffmode", "S3:天河3:硬切换参数配置错误： incriticalcell" },
                Rows(Content(results).Tables["硬切换参数检查结果"], "SectorOid", "LcName", "Advice"));
            // 没有伪导频检查的厂家：通过
            Assert.Equal("参数检查通过", Category(Flow("HardParaCheckModule", "CityID=3;CellOid=S31", "--DataTimeStamp", "2010-06-02")));
        }

        [Fact]
        public void TortaviaPseudoPilotCheckStopsAtTheFirstFailingStep()
        {
            // S21、S22各有伪导频载频a和普通载频b，邻区为对方的普通载频
            TestDatabase.Execute(
                "insert into para_carr_1x_c_tortavia_v6 (oid, time_stamp, city_id, related_sector, isbeacon, incriticalcell, cell_pwr) values " +
                "('C21a'," + Day + ",2,'S21',1,1,20),('C21b'," + Day + ",2,'S21',0,0,30),('C22a'," + Day + ",2,'S22',1,1,25),('C22b'," + Day + ",2,'S22',0,0,30)",
                "insert into para_sector_1x_c_tortavia_v6 (oid, time_stamp, city_id, t_comp_hard_voice, t_comp_hard_data) values ('S21'," + Day + ",2,4,4),('S22'," + Day + ",2,4,4)",
                "insert into para_adjcarr_1x_c_tortavia_v3 (oid, time_stamp, city_id, related_sector, tgt_oid, tgt_related_sector, nghbr_config) values " +
                "('A1'," + Day + ",2,'S21','C22b','S22',2),('A2'," + Day + ",2,'S22','C21b','S21',2)");
            // The flow is rerun on each call, so each check sees every update made before it. A
            // passing category gives an empty array.
            Func<string[]> errors = () =>
            {
                ResultsCollection results = Flow("HardParaCheckModule", "CityID=2;CellOid=S21,S22", "--DataTimeStamp", "2010-06-02");
                return Category(results) == "参数检查通过" ? new string[0] : Rows(Content(results).Tables[0], "sectorOid", "reason");
            };
            // At first, both pseudo-pilots (20, 25) are below the neighbouring basic carriers
            // (30), neighbour config is 2, T_COMP is 4, and the beacon flags match the boundary
            // flags.
            Assert.Empty(errors());

            // 4：伪导频功率不小于邻区普通载频的最小功率；3：邻区配置不为2；2：硬切换T_COMP不为4；1：伪导频与边界小区标志不一致
            TestDatabase.Execute("update para_carr_1x_c_tortavia_v6 set cell_pwr = 30 where oid = 'C22a'");
            // C22a now equals its neighbour C21b's 30 instead of staying below it, so this step
            // fails for S22.
            Assert.Equal(new[] { "S22:基本载频的输出功率不应该比伪导频的输出功率小" }, errors());
            TestDatabase.Execute("update para_adjcarr_1x_c_tortavia_v3 set nghbr_config = 1 where oid = 'A2'");
            // The nghbr_config failure is reported against S21. The earlier power failure no
            // longer shows, because this earlier step fails first.
            Assert.Equal(new[] { "S21:参数 nghbr_config 配置错误" }, errors());
            TestDatabase.Execute("update para_sector_1x_c_tortavia_v6 set t_comp_hard_data = 2 where oid = 'S22'");
            // S22's t_comp_hard_data of 2 now fails, which hides both later failures.
            Assert.Equal(new[] { "S22:参数 t_comp_hard_voice 或者 t_comp_hard_data 配置错误" }, errors());
            TestDatabase.Execute("update para_carr_1x_c_tortavia_v6 set incriticalcell = 1 where oid = 'C21b'");
            // C21b is not a beacon but is now marked 1 for incriticalcell. This first step fails
            // for S21, and its message is the only one returned.
            Assert.Equal(new[] { "S21:参数 isbeacon 或者 incriticalcell 配置错误" }, errors());
        }
    }
}
