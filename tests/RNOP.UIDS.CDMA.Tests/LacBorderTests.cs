/*
 * Runs the location-area and border optimisation modules end to end through Program.Flow, using
 * command-line style options, against a test database. The constructor seeds the database with
 * three cities, their vendors, six sites and seven sectors. Each test adds its own parameter,
 * neighbour and counter rows and runs one or more modules with an object filter, analysis period
 * and data timestamp. It then reads a module's DataSetResultUnit, its result category or
 * description, or the cell list left in its AnalysisContext for a later module. Rows flattens a
 * table into sorted colon-joined strings, so the assertions do not depend on row order.
 */
using System;
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 位置区优化（CalcLacSize、CheckConsistentModule、LacTrafficModule）和边界优化（FindBorderModule、QueryBaseData、
    /// RFOptimize、DogusPilotBorderOptimize、BscBorderOptimize）模块，从flow执行；地市1华为V6、2 TORTAVIA V6、3阿朗V32
    /// </summary>
    public class LacBorderTests
    {
        /// <summary>
        /// This quoted timestamp is spliced into the inserts. It is the same day as --DataTimeStamp
        /// and the end of the analysis period set in Flow, so rows that carry it are the ones for
        /// the data day.
        /// </summary>
        private const string Day = "'2010-06-02 00:00:00'";

        // 基站B1、B2（BSC1，相距1.5公里），B3、B4（BSC2，相距3公里，离B1约20公里），地市2的B21（离B1 4.09公里）、B22（10.2公里）
        public LacBorderTests()
        {
            // xUnit makes a new instance for every test, so each test starts from a new database
            // holding this seed: city 1 with vendor 1, city 2 with vendor 2 and city 3 with vendor
            // 4, plus the sites and sectors that modules look up by oid.
            TestDatabase.Create();
            TestDatabase.Execute(
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6),(2,2,6),(3,4,32)",
                "insert into cfg_vendor (vendor_id, lc_name) values (1,'华为'),(2,'TORTAVIA'),(4,'阿朗')",
                "insert into necur_bts_c (oid, lc_name, city_id, related_bsc, longitude, latitude) values " +
                "('B1','天河北',1,'BSC1',113.330,23.140),('B2','天河东',1,'BSC1',113.345,23.140),('B3','番禺',1,'BSC2',113.380,22.940)," +
                "('B4','番禺北',1,'BSC2',113.380,22.967),('B21','东莞西',2,'BSC21',113.290,23.140),('B22','东莞南',2,'BSC22',113.230,23.140)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts, ant_electangle, ant_machangle) values " +
                "('S1','天河北1',1,'BSC1','B1',2,1),('S2','天河北2',1,'BSC1','B1',3,2),('S3','天河东1',1,'BSC1','B2',3,3)," +
                "('S4','番禺1',1,'BSC2','B3',4,2),('S5','番禺北1',1,'BSC2','B4',3,2),('S21','东莞西1',2,'BSC21','B21',2,2),('S22','东莞南1',2,'BSC22','B22',3,2)");
        }

        private static ResultsCollection Flow(string modules, string filter, params string[] more)
        {
            // Module names are split on commas and run as one flow. The filter, a fixed two-day
            // analysis period and the data timestamp come first, and extra arguments such as --set
            // pairs are added after them.
            return Program.Flow(modules.Split(','), new[] { "--ObjectFilter", filter, "--AnalysisTime", "StartDate=2010-06-01;EndDate=2010-06-02",
                "--DataTimeStamp", "2010-06-02" }.Concat(more).ToArray());
        }

        private static string Category(ResultsCollection results, int index)
        {
            IModule module = results.ExecutedModules[index];
            // GetCategory is 1-based, hence the -1 when indexing the module's ResultCategories.
            return module.Info.ResultCategories[ModuleFlow.GetCategory(results[module]) - 1];
        }

        private static DataSet Content(ResultsCollection results, int index)
        {
            // Assumes the module returned a DataSetResultUnit; any other result type makes this
            // cast throw.
            return ((DataSetResultUnit)results[results.ExecutedModules[index]]).Content;
        }

        private static string[] CellsHandedOn(ResultsCollection results)
        {
            // Reads the cell oids left in the object filter of the first executed module's
            // AnalysisContext, which is where the modules leave the cells they pass on.
            return ((AnalysisContext)results.ExecutedModules[0].Context).ObjectFilter.CellOid;
        }

        // 每行为给定列的值，以":"连接，排序
        private static string[] Rows(DataTable table, params string[] columns)
        {
            // Invariant culture keeps 1.5 from being written with a comma. Convert.ToString turns
            // DBNull into an empty string, and ordinal sorting keeps the order independent of
            // culture rules for the Chinese text.
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c => Convert.ToString(r[c], System.Globalization.CultureInfo.InvariantCulture))))
                .OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        // 华为：S1、S2在LAC 1，S3在LAC 2；寻呼信道速率模式0（9600bps），载频的最大时隙周期指数1、0、1，S3-1的登记区3；
        // 忙时（8-11、20-22点）话务量S1最大20、S2 10（S3只有3点）
        private static void HuaweiLacs()
        {
            // Carrier rows link to their sector through related_sector. S3-1 has reg_zone 3
            // against S3's lac 2, while S1 and S2 match their LAC 1.
            TestDatabase.Execute(
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, lc_name, city_id, related_bsc, related_bts, sctschm_prat, lac, t_add, handoffmode) values " +
                "('S1'," + Day + ",'天河北1',1,'BSC1','B1',0,'1',-14,'SOFT'),('S2'," + Day + ",'天河北2',1,'BSC1','B1',0,'1',-13,'SOFT'),('S3'," + Day + ",'天河东1',1,'BSC1','B2',0,'2',-12,'SOFTER')",
                "insert into para_carr_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, spm_maxtsprdidx, reg_zone) values " +
                "('S1-1'," + Day + ",1,'S1',1,'1'),('S2-1'," + Day + ",1,'S2',0,'1'),('S3-1'," + Day + ",1,'S3',1,'3')",
                "insert into perf_sector_1x_c_hw_v6_3 (oid, city_id, start_time, s_hour, F0016) values " +
                "('S1',1,'2010-06-02 09:00:00',9,10),('S1',1,'2010-06-02 20:00:00',20,20),('S2',1,'2010-06-02 10:00:00',10,10),('S3',1,'2010-06-02 03:00:00',3,90)");
        }

        // 华为同频邻区：S1、S2、S3到地市2的S21、S22，S3到BSC2的S4，S2到同BSC的S1
        private static void HuaweiNeighbours()
        {
            // Each row pairs a source carrier with a target carrier, with the sector, BTS, BSC and
            // city of each. The last row is the only one whose target is on the source's own BSC,
            // and no pair has its reverse inserted.
            TestDatabase.Execute(
                "insert into para_adjcarrsf_1x_c_hw_v6 (oid, time_stamp, city_id, related_msc, related_bsc, related_bts, related_sector, related_sector_lcname, carr_freq, pn, " +
                "tgt_oid, tgt_city_id, tgt_related_msc, tgt_related_bsc, tgt_related_bts, tgt_related_sector, tgt_related_sector_lcname, tgt_carr_freq, tgt_pn) values " +
                "('S1-1'," + Day + ",1,'M1','BSC1','B1','S1','天河北1',283,12,'S21-1',2,'M2','BSC21','B21','S21','东莞西1',283,90)," +
                "('S1-1'," + Day + ",1,'M1','BSC1','B1','S1','天河北1',283,12,'S22-1',2,'M2','BSC22','B22','S22','东莞南1',283,96)," +
                "('S2-1'," + Day + ",1,'M1','BSC1','B1','S2','天河北2',283,24,'S22-1',2,'M2','BSC22','B22','S22','东莞南1',283,96)," +
                "('S3-1'," + Day + ",1,'M1','BSC1','B2','S3','天河东1',283,36,'S21-1',2,'M2','BSC21','B21','S21','东莞西1',283,90)," +
                "('S3-1'," + Day + ",1,'M1','BSC1','B2','S3','天河东1',283,36,'S4-1',1,'M1','BSC2','B3','S4','番禺1',283,48)," +
                "('S2-1'," + Day + ",1,'M1','BSC1','B1','S2','天河北2',283,24,'S1-1',1,'M1','BSC1','B1','S1','天河北1',283,12)");
        }

        [Fact]
        public void CalcLacSizeGivesTheLacSizesOfTheVendorAndTheLacsOutOfThem()
        {
            HuaweiLacs();
            // Only city 1 is filtered, so only vendor 1's sizes are computed.
            DataSet content = Content(Flow("CalcLacSize", "CityID=1"), 0);

            // 时隙周期1.28*2^0.667，话务量15：(8640-436.46-61.38-900-100)/15.84、/31.12、/30.2、/33.28
            Assert.Equal(new[] { "华为:（1）不存在短消息业务时:451", "华为:（2）有短消息业务时，同时存在两种发送方式 :230",
                "华为:（3）有短消息业务时，所有短消息全走寻呼信道:236", "华为:（4）有短消息业务时，所有短消息全走业务信道:215" },
                Rows(content.Tables["位置区大小"], "厂商", "业务类型", "LAC内的小区数目"));
            // LAC 1 holds S1 and S2 and LAC 2 holds S3. Both sizes, 2 and 1, are below the
            // reasonable range, so both LACs get the enlarge suggestion.
            Assert.Equal(new[] { "1:2:205~246:LAC偏小:建议扩大当前LAC", "2:1:205~246:LAC偏小:建议扩大当前LAC" },
                Rows(content.Tables["现网LAC大小调整建议"], "LACID", "LACSize", "ReasonableLACSize", "CheckResult", "Suggestion"));
        }

        [Fact]
        public void CheckConsistentModuleListsTheCellsWhoseLacIsNotTheRegistrationZoneOfTheirCarriers()
        {
            HuaweiLacs();
            ResultsCollection results = Flow("CheckConsistentModule", "CityID=1");

            Assert.Equal("存在位置区不一致情况的明细：", results[results.ExecutedModules[0]].ResultDescription);
            // Only S3 is listed, with its LAC 2 and its carrier's zone 3; S1 and S2 agree with
            // zone 1.
            Assert.Equal(new[] { "S3:天河东1:B2:BSC1:2:3" }, Rows(Content(results, 0).Tables[0], "oid", "lc_name", "related_bts", "related_bsc", "LacId", "RegZone"));
        }

        [Fact]
        public void LacTrafficModuleSumsTheTrafficOfTheCellsOfEachLac()
        {
            // LAC 1 sums S1's 2.5 and 1.5 from the two analysis days plus S2's 3, giving 7. LAC 2
            // gets only S3's 4, because the 9 falls on the day after the period.
            TestDatabase.Execute(
                "insert into ne_sector_c (oid, time_stamp, city_id, lac) values ('S1'," + Day + ",1,'1'),('S2'," + Day + ",1,'1'),('S3'," + Day + ",1,'2')",
                "insert into perf_sector_1x_c_3 (oid, city_id, start_time, s_hour, F0023) values ('S1',1,'2010-06-01 10:00:00',10,2.5),('S1',1,'2010-06-02 10:00:00',10,1.5)," +
                "('S2',1,'2010-06-02 10:00:00',10,3),('S3',1,'2010-06-02 11:00:00',11,4),('S3',1,'2010-06-03 11:00:00',11,9)");

            DataTable traffic = Content(Flow("LacTrafficModule", "CityID=1;CellOid=S1,S2,S3"), 0).Tables["LAC区话务量汇总"];
            // The total column is read by position, so the test does not depend on its name.
            Assert.Equal(new[] { "1:7", "2:4" }, Rows(traffic, "lac", traffic.Columns[1].ColumnName));
        }

        [Fact]
        public void FindBorderModuleWidensTheCellsToTheSitesInRangeForTheNextModule()
        {
            HuaweiNeighbours();
            // FindBorderModule runs first, and BscBorderOptimize then works on the cells it leaves
            // in the filter.
            ResultsCollection results = Flow("FindBorderModule,BscBorderOptimize", "CityID=1;CellOid=S1");

            // Starting from S1 alone, S2 on the same site and S3 on the nearby site B2 are added
            // and marked as extended cells.
            Assert.Equal(new[] { "S1:天河北1:B1:否", "S2:天河北2:B1:是", "S3:天河东1:B2:是" },
                Rows(Content(results, 0).Tables["边界小区列表"], "小区OID", "小区名称", "所属BTS", "是否扩展小区"));
            // BSC边界查找在S1、S2、S3上：S2到同一BSC的S1不是边界
            Assert.Equal(new[] { "S1:S21", "S1:S22", "S2:S22", "S3:S21", "S3:S4" },
                Rows(Content(results, 1).Tables[0], "related_sector", "tgt_related_sector"));
        }

        [Fact]
        public void QueryBaseDataShowsTheConfigurationNeighboursParametersAndPerformanceOfTheCells()
        {
            HuaweiLacs();
            HuaweiNeighbours();
            TestDatabase.Execute(
                "insert into ne_sector_c (oid, time_stamp, lc_name, city_id, related_bsc, related_bts, pn, lac) values ('S1'," + Day + ",'天河北1',1,'BSC1','B1',12,'1'),('S3'," + Day + ",'天河东1',1,'BSC1','B2',36,'2')",
                "insert into perf_sector_1x_c_3 (oid, city_id, related_bsc, related_bts, start_time, s_hour, F0023) values ('S1',1,'BSC1','B1','2010-06-02 10:00:00',10,1.5),('S2',1,'BSC1','B1','2010-06-02 10:00:00',10,3)");

            // Only S1 and S3 are in the filter, and only these two have network element rows here.
            DataSet content = Content(Flow("QueryBaseData", "CityID=1;CellOid=S1,S3"), 0);

            Assert.Equal(new[] { "S1:天河北1:12:1", "S3:天河东1:36:2" }, Rows(content.Tables["小区网元数据"], "oid", "lc_name", "pn", "lac"));
            // 邻区关系检查：S2到S1的邻区缺少反向的S1到S2（正向缺失）
            Assert.Equal(new[] { "S1:S21:反向缺失", "S1:S22:反向缺失", "S1:S2:正向缺失", "S3:S21:反向缺失", "S3:S4:反向缺失" },
                Rows(content.Tables["邻区配置信息"], "relatedSector", "tgtRelatedSector", "flag"));
            // The sector parameter table holds just the two filtered cells, with their t_add and
            // handoff mode.
            Assert.Equal(new[] { "S1:-14:SOFT", "S3:-12:SOFTER" }, Rows(content.Tables["华为V6扇区参数"], "oid", "t_add", "handoffmode"));
            // Performance comes back under a renamed counter column. S2's row is left out because
            // S2 is not in the filter, and S3 has no counter row.
            Assert.Equal(new[] { "S1:10:1.5" }, Rows(content.Tables["小区性能数据"], "oid", "s_hour", "MC9960400000023"));
        }

        [Fact]
        public void RFOptimizeAdvisesOnTheSiteDistanceAndTiltOfTheCityBorderCells()
        {
            HuaweiNeighbours();
            // Advice covers only pairs that cross into another city, so S3 to S4 gets none. Only
            // S1's total tilt of 3 gets the tilt advice, and only the 10.24 km pairs get the
            // distance advice, while 4.09 and 5.63 get none. S1 to S22 gets both messages, as two
            // separate rows.
            DataTable advice = Content(Flow("RFOptimize", "CityID=1;CellOid=S1,S2,S3"), 0).Tables["RF优化建议"];

            // S1倾角2+1，S2 3+2，S3 3+3；站距B1-B21 4.09、B1-B22 10.2、B2-B21 5.63公里
            Assert.Equal(new[] { "S1:S21:4.09:RF优化建议：边界基站天线倾角不宜太小，一般为4-7度左右",
                "S1:S22:10.24:RF优化建议：边界基站天线倾角不宜太小，一般为4-7度左右", "S1:S22:10.24:RF优化建议：边界基站站距最好达到4公里左右",
                "S2:S22:10.24:RF优化建议：边界基站站距最好达到4公里左右" },
                Rows(advice, "SectorOid", "tgtSectorOid", "distance", "Advice"));
        }

        [Fact]
        public void DogusPilotBorderOptimizeHandsOnTheCellsOfThePseudoPilotCarriers()
        {
            // S1 and S3 have hhobplt_sw ON, and S2 has it OFF.
            TestDatabase.Execute(
                "insert into para_carr_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, hhobplt_sw, taddhhobplt, thhobpltabsthrs, thhobpltrelthrs) values " +
                "('S1-1'," + Day + ",1,'S1','ON',-20,-18,4),('S2-1'," + Day + ",1,'S2','OFF',-5,-5,20),('S3-1'," + Day + ",1,'S3','ON',-10,-28,16)");

            ResultsCollection results = Flow("DogusPilotBorderOptimize", "CityID=1;CellOid=S1,S2,S3");

            // The category is read from the result through GetCategory, and exactly S1 and S3 are
            // handed on.
            Assert.Equal("存在边界", Category(results, 0));
            Assert.Equal(new[] { "S1", "S3" }, CellsHandedOn(results).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void BscBorderOptimizeListsTheNeighboursOnAnotherBscAndHandsOnTheirCells()
        {
            HuaweiNeighbours();
            // With no CellOid the whole of city 1 is searched, and the S2 to S1 pair on a single
            // BSC is not a border.
            ResultsCollection results = Flow("BscBorderOptimize", "CityID=1");

            Assert.Equal("存在BSC边界小区", results[results.ExecutedModules[0]].ResultDescription);
            Assert.Equal(new[] { "S1:天河北1:BSC1:S21:东莞西1", "S1:天河北1:BSC1:S22:东莞南1", "S2:天河北2:BSC1:S22:东莞南1", "S3:天河东1:BSC1:S21:东莞西1", "S3:天河东1:BSC1:S4:番禺1" },
                Rows(Content(results, 0).Tables["BSC边界查找"], "related_sector", "lc_name", "related_bsc", "tgt_related_sector", "tgt_lc_name"));
            // The handed-on list has one entry per border pair and keeps duplicates, so S1 and S3
            // each appear twice.
            Assert.Equal(new[] { "S1", "S1", "S2", "S3", "S3" }, CellsHandedOn(results).OrderBy(s => s).ToArray());
        }
        [Fact]
        public void TortaviaLacSizesReadTheirOwnRateSlotCycleResendsAndCarrierTrafficAndAlcatelLucentHasNone()
        {
            // 寻呼信道速率1（4800bps），时隙周期指数1、0，ECAM重发2，载频忙时话务量12、8
            TestDatabase.Execute(
                "insert into para_sector_1x_c_tortavia_v6 (oid, time_stamp, lc_name, city_id, related_bsc, related_bts, pagech_prat, max_slot_cycle_index, ecamrepmaxnum, lac, reg_zone) values " +
                "('S21'," + Day + ",'东莞西1',2,'BSC21','B21',1,1,2,'21','21'),('S22'," + Day + ",'东莞南1',2,'BSC22','B22',1,0,2,'21','22')",
                "insert into perf_carr_1x_c_tortavia_v3_3 (oid, related_sector, city_id, start_time, s_hour, F0003) values " +
                "('S21-1','S21',2,'2010-06-02 10:00:00',10,12),('S22-1','S22',2,'2010-06-02 21:00:00',21,8)");

            // City 2's vendor reads rate, slot cycle index and resends from its sector table, and
            // traffic from per-carrier counters joined to sectors by related_sector. S21 and S22
            // both sit in LAC 21.
            DataSet tortavia = Content(Flow("CalcLacSize", "CityID=2"), 0);
            Assert.Equal(new[] { "TORTAVIA:（1）不存在短消息业务时:265", "TORTAVIA:（2）有短消息业务时，同时存在两种发送方式 :108",
                "TORTAVIA:（3）有短消息业务时，所有短消息全走寻呼信道:112", "TORTAVIA:（4）有短消息业务时，所有短消息全走业务信道:100" },
                Rows(tortavia.Tables["位置区大小"], "厂商", "业务类型", "LAC内的小区数目"));
            // LAC 21 holds two cells against a reasonable range of 90~122, so it is judged too
            // small.
            Assert.Equal(new[] { "21:2:90~122:LAC偏小:建议扩大当前LAC" }, Rows(tortavia.Tables["现网LAC大小调整建议"], "LACID", "LACSize", "ReasonableLACSize", "CheckResult", "Suggestion"));
            // 阿朗没有位置区优化：只有空的位置区大小表
            DataSet alcatel = Content(Flow("CalcLacSize", "CityID=3"), 0);
            // For city 3's vendor the result holds only the size table, with no rows and no
            // suggestion table.
            Assert.Equal(new[] { "位置区大小" }, alcatel.Tables.Cast<DataTable>().Select(t => t.TableName).ToArray());
            Assert.Empty(alcatel.Tables[0].Rows);
        }

        [Fact]
        public void WithoutParametersAndCountersTheLacSizeTakesItsDefaultsAndTheConfigurationAndLacsAreTooSmallOrTooLarge()
        {
            // 06-03：LAC 7有2个小区、8有10个、9有30个，没有载频参数和话务量（9600bps，时隙周期指数0，话务量30）
            TestDatabase.Execute("with recursive n(i) as (select 1 union all select i + 1 from n where i < 42) " +
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, city_id, lac) select 'X' || i, '2010-06-03 00:00:00', 1, " +
                "case when i <= 2 then '7' when i <= 12 then '8' else '9' end from n");
            string[] options = { "--ObjectFilter", "CityID=1", "--AnalysisTime", "StartDate=2010-06-03;EndDate=2010-06-03" };

            // These options set no --DataTimeStamp. The four size rows come in the fixed order of
            // the service cases, so they are compared unsorted.
            DataSet defaults = Content(Program.Flow(new[] { "CalcLacSize" }, options), 0);
            Assert.Equal(new[] { "215", "145", "148", "139" }, defaults.Tables["位置区大小"].Rows.Cast<DataRow>().Select(r => r["LAC内的小区数目"].ToString()).ToArray());
            // All three LACs fall below 129~158, the 30-cell one included.
            Assert.Equal(new[] { "7:129~158:LAC偏小", "8:129~158:LAC偏小", "9:129~158:LAC偏小" }, Rows(defaults.Tables["现网LAC大小调整建议"], "LACID", "ReasonableLACSize", "CheckResult"));

            // 10个载频共用寻呼信道：寻呼负荷是10倍，LAC 6~26个小区
            DataSet shared = Content(Program.Flow(new[] { "CalcLacSize" }, options.Concat(new[] { "--set", "CalcLacSize.SharedPagingChannelCount=10" }).ToArray()), 0);
            // --set assigns a module property, named as Module.Property, for this run only.
            Assert.Equal(new[] { "18", "16", "16", "16" }, shared.Tables["位置区大小"].Rows.Cast<DataRow>().Select(r => r["LAC内的小区数目"].ToString()).ToArray());
            // LAC 8, with 10 cells, lies inside 6~26, so only the out-of-range LACs get a
            // suggestion row.
            Assert.Equal(new[] { "7:2:6~26:LAC偏小:建议扩大当前LAC", "9:30:6~26:LAC偏大:建议减小当前LAC" },
                Rows(shared.Tables["现网LAC大小调整建议"], "LACID", "LACSize", "ReasonableLACSize", "CheckResult", "Suggestion"));
        }

        [Fact]
        public void ConsistencyComparesTheDaysLacWithEachCarrierOfHuaweiAndWithTheSameRowOfTortavia()
        {
            HuaweiLacs();
            // S1的第二个载频登记区4；06-01的S2不一致，不是分析日
            TestDatabase.Execute(
                "insert into para_carr_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, reg_zone) values ('S1-2'," + Day + ",1,'S1','4'),('S2-1','2010-06-01 00:00:00',1,'S2','9')",
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, lc_name, city_id, lac) values ('S2','2010-06-01 00:00:00','天河北2',1,'1')",
                "insert into para_sector_1x_c_tortavia_v6 (oid, time_stamp, lc_name, city_id, related_bsc, related_bts, lac, reg_zone) values " +
                "('S21'," + Day + ",'东莞西1',2,'BSC21','B21','21','21'),('S22'," + Day + ",'东莞南1',2,'BSC22','B22','21','22')");

            // S1 appears once, for its second carrier's zone 4, because its first carrier matches.
            // S2's mismatch is stamped on a day other than the data day, so it is skipped, and S3
            // remains as before.
            Assert.Equal(new[] { "S1:1:4", "S3:2:3" }, Rows(Content(Flow("CheckConsistentModule", "CityID=1"), 0).Tables[0], "oid", "LacId", "RegZone"));
            // For city 2, LAC and zone come from the same sector row: S22 has 21 against 22, while
            // S21 matches.
            Assert.Equal(new[] { "S22:东莞南1:B22:BSC22:21:22" }, Rows(Content(Flow("CheckConsistentModule", "CityID=2"), 0).Tables[0], "oid", "lc_name", "related_bts", "related_bsc", "LacId", "RegZone"));
        }

        [Fact]
        public void FindBorderModuleSearchesAroundTheSiteOfEachSourceCellEvenWhenItIsInRangeOfAnother()
        {
            // B5在B2东边1.5公里、离B1 3公里：S3的基站B2在S1的范围内，仍要在B2周围找
            TestDatabase.Execute("insert into necur_bts_c (oid, lc_name, city_id, related_bsc, longitude, latitude) values ('B5','员村',1,'BSC1',113.360,23.140)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts) values ('S6','员村1',1,'BSC1','B5')");

            // S1 and S3 are the source cells and are not marked as extended. S2 is found around
            // B1, and S6 on B5 is found only by the search around B2, 1.5 km away.
            Assert.Equal(new[] { "S1:否", "S2:是", "S3:否", "S6:是" }, Rows(Content(Flow("FindBorderModule", "CityID=1;CellOid=S1,S3"), 0).Tables[0], "小区OID", "是否扩展小区"));
        }

        [Fact]
        public void ASiteWithoutSitesInRangeTakesTheNearestOneTheRangeIsConfigurableAndUnknownCellsAreSkipped()
        {
            // B3的最近基站是3公里外的B4；25公里内有城市1的全部基站
            Assert.Equal(new[] { "S4:否", "S5:是" }, Rows(Content(Flow("FindBorderModule", "CityID=1;CellOid=S4"), 0).Tables[0], "小区OID", "是否扩展小区"));
            // BorderInRange, set through --set, widens the search radius. Here it brings in S1, S2
            // and S3 around B1 and B2.
            Assert.Equal(new[] { "S1:是", "S2:是", "S3:是", "S4:否", "S5:是" },
                Rows(Content(Flow("FindBorderModule", "CityID=1;CellOid=S4", "--set", "FindBorderModule.BorderInRange=25"), 0).Tables[0], "小区OID", "是否扩展小区"));
            ResultsCollection unknown = Flow("FindBorderModule", "CityID=1;CellOid=S9");
            // An oid with no sector row gives an empty table and an empty cell list, and no error.
            Assert.Empty(Content(unknown, 0).Tables[0].Rows);
            Assert.Empty(CellsHandedOn(unknown));
        }

        [Fact]
        public void TortaviaBorderNeighboursAreReadLikeTheOtherVendors()
        {
            TestDatabase.Execute(
                "insert into para_adjcarr_1x_c_tortavia_v3 (oid, time_stamp, city_id, related_msc, related_bsc, related_bts, related_sector, related_sector_lcname, pn, " +
                "tgt_oid, tgt_city_id, tgt_related_msc, tgt_related_bsc, tgt_related_bts, tgt_related_sector, tgt_related_sector_lcname, tgt_pn) values " +
                "('S21-1'," + Day + ",2,'M2','BSC21','B21','S21','东莞西1',90,'S1-1',1,'M1','BSC1','B1','S1','天河北1',12)," +
                "('S22-1'," + Day + ",2,'M2','BSC22','B22','S22','东莞南1',96,'S21-1',2,'M2','BSC21','B21','S21','东莞西1',90)");

            // S22到S21同城不同BSC；S21到S1跨城，站距4.09公里，倾角2+2
            Assert.Equal(new[] { "S21:东莞西1:S1:天河北1", "S22:东莞南1:S21:东莞西1" },
                Rows(Content(Flow("BscBorderOptimize", "CityID=2"), 0).Tables[0], "related_sector", "lc_name", "tgt_related_sector", "tgt_lc_name"));
            // S22 to S21 stays inside city 2. S21 to S1, with a summed tilt of 4 at 4.09 km, gets
            // no advice.
            ResultsCollection rf = Flow("RFOptimize", "CityID=2;CellOid=S21,S22");
            Assert.Equal("RF优化结果", rf[rf.ExecutedModules[0]].ResultDescription);
            // With no advice the result content has no tables at all, not an empty advice table,
            // while the description is still set.
            Assert.Empty(Content(rf, 0).Tables);
        }
    }
}
