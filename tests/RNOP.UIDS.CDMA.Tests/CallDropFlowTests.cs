/*
 * Runs the CDMA call-drop, call-setup, handover and congestion modules through Program.Flow over a
 * small seeded database, and checks the rows of their result tables. The database holds four
 * sectors with their hourly, busy-hour and carrier counters. Run turns module names, an hours
 * piece and --set overrides into the flow's command line, and Rows flattens a result table to
 * strings for comparison. The tests pin each module's thresholds, ordering and busy-hour choice,
 * and the rule that CongestionReason must directly follow CongestionTopN.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 新掉话分析：性能计数器查询（DataQuery/PmQuery）上的TopN和成因模块，从flow执行
    /// </summary>
    public class CallDropFlowTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from a newly created
        /// database holding the same rows.
        /// </summary>
        public CallDropFlowTests()
        {
            TestDatabase.Create();
            InsertCellsAndCounters();
        }

        // 四个小区S1..S4（城市1，华为V6，MSC M1），2010-06-01 10点和20点的小时计数器，S4只有06-02 10点；
        // S1、S2、S3的载频计数器（拥塞和掉话原因）；S1、S3的自忙时，城市1、全网、M1的忙时
        private static void InsertCellsAndCounters()
        {
            // The hourly and busy-hour sector tables share this column list, so their value tuples
            // follow the same order.
            const string sector = "(oid, city_id, related_bsc, related_bts, start_time, s_hour, " +
                "F0001, F0003, F0011, F0012, F0016, F0020, F0021, F0108, F0109)";
            //  呼叫尝试 建立成功率 切换成功率 切换请求 话务量 掉话次数 掉话率 拥塞次数 拥塞率
            TestDatabase.Execute(
                "insert into cfg_city_vendor values (1, 1, 6)",
                "insert into necur_msc_c (oid, lc_name, city_list) values ('M1', '广州MSC', '1')",
                "insert into necur_bsc_c (oid, lc_name, city_id, related_msc) values ('BSC1', '广州BSC1', 1, 'M1')",
                "insert into necur_bts_c (oid, lc_name, city_id, related_bsc, related_msc) values ('B1', '天河站', 1, 'BSC1', 'M1'), ('B2', '越秀站', 1, 'BSC1', 'M1')",
                "insert into necur_sector_c (oid, lc_name, city_id, related_msc, related_bsc, related_bts) values " +
                "('S1','天河1',1,'M1','BSC1','B1'), ('S2','天河2',1,'M1','BSC1','B1'), ('S3','越秀1',1,'M1','BSC1','B2'), ('S4','越秀2',1,'M1','BSC1','B2')",
                "insert into perf_sector_1x_c_hw_v6_3 " + sector + " values " +
                "('S1',1,'BSC1','B1','2010-06-01 10:00:00',10, 200,97.5,95.0,300,5.0,10,2.0,6,3.0)," +
                "('S1',1,'BSC1','B1','2010-06-01 20:00:00',20, 100,99.5,99.5,100,3.0, 1,0.5,0,0.0)," +
                "('S2',1,'BSC1','B1','2010-06-01 10:00:00',10, 150,98.0,98.5,200,4.0, 6,1.5,2,1.0)," +
                "('S2',1,'BSC1','B1','2010-06-01 20:00:00',20, 120,99.0,99.8,150,0.5, 5,4.0,0,0.0)," +
                "('S3',1,'BSC1','B2','2010-06-01 10:00:00',10, 300,99.9,99.9,400,6.0, 2,0.2,0,0.0)," +
                "('S3',1,'BSC1','B2','2010-06-01 20:00:00',20, 250,99.8,99.0,300,5.0, 4,0.9,9,4.5)," +
                "('S4',1,'BSC1','B2','2010-06-02 10:00:00',10,  80,96.0,97.0,  0,2.0, 8,5.0,3,2.0)",
                "insert into perf_sector_1x_c_hw_v6_bh_3 " + sector + " values " +
                "('S1',1,'BSC1','B1','2010-06-01 09:00:00',9, 210,97.0,94.0,310,6.0,12,2.5,7,3.5)," +
                "('S3',1,'BSC1','B2','2010-06-01 21:00:00',21, 260,99.0,98.0,320,7.0, 7,1.2,8,4.0)",
                // CE PP WC拥塞, 占用请求, 掉话, 弱覆盖 干扰 切换失败掉话
                "insert into perf_carr_1x_c_hw_v6_3 (oid, related_sector, city_id, start_time, s_hour, F0001, F0002, F0003, F0004, F0010, F0011, F0012, F0013) values " +
                "('C11','S1',1,'2010-06-01 10:00:00',10, 2,1,0,100, 6,3,2,1), ('C12','S1',1,'2010-06-01 10:00:00',10, 1,1,1,90, 4,1,1,1)," +
                "('C31','S3',1,'2010-06-01 20:00:00',20, 5,2,0,150, 4,2,1,0), ('C21','S2',1,'2010-06-01 10:00:00',10, 1,0,0,50, 6,0,6,0)",
                "insert into perf_net_1x_c_bh_3 values (0, '2010-06-01 20:00:00', 20), (1, '2010-06-01 10:00:00', 10)",
                "insert into perf_msc_1x_c_bh_3 values ('M1', '2010-06-02 10:00:00', 10)");
        }

        /// <summary>
        /// hours is appended to the AnalysisTime text, so pass "" or a piece such as ";Hours=25".
        /// Each set becomes its own --set option, such as "CallDropTopN.TopN=2".
        /// </summary>
        private static ResultsCollection Run(string modules, string hours, params string[] sets)
        {
            List<string> options = new List<string> { "--ObjectFilter", "CityID=1", "--AnalysisTime", "StartDate=2010-06-01;EndDate=2010-06-02" + hours };
            foreach (string set in sets)
                options.AddRange(new[] { "--set", set });
            return Program.Flow(modules.Split(','), options.ToArray());
        }

        /// <summary>
        /// module is the position in execution order. table picks a table of the result's DataSet;
        /// for example, table 1 of CongestionReason holds the pie totals.
        /// </summary>
        private static DataTable Table(ResultsCollection results, int module, int table = 0)
        {
            return ((DataSetResultUnit)results[results.ExecutedModules[module]]).Content.Tables[table];
        }

        // 每行"第一列:各给定列"，如 "S1:2"
        private static string[] Rows(DataTable table, params string[] columns)
        {
            // Values are written with the invariant culture, so 1.5 stays "1.5" whatever the
            // machine's locale. The first column, normally the oid, is always included.
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":",
                new[] { r[0] }.Concat(columns.Select(c => r[c])).Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)))).ToArray();
        }

        [Fact]
        public void CallDropTopNListsTheCellHoursOverTrafficDropsAndDropRateByDropRate()
        {
            // Four sector hours remain: S1 and S2 at 10h, S3 at 20h, and S4's only hour on 06-02.
            // They are ordered by drop rate, from 5 down to 0.9, and the 06-02 row shows that
            // EndDate counts its whole day.
            ResultsCollection results = Run("CallDropTopN", "");

            // 话务量>=1、掉话次数>=3、掉话率>0.3%：S1 20点（1次）、S2 20点（0.5Erl）、S3 10点（2次）不在内
            Assert.Equal(new[] { "S4:越秀2:越秀站:广州BSC1:5", "S1:天河1:天河站:广州BSC1:2", "S2:天河2:天河站:广州BSC1:1.5", "S3:越秀1:越秀站:广州BSC1:0.9" },
                Rows(Table(results, 0), "lc_name", "related_bts", "related_bsc", "业务信道掉话率(%)"));
        }

        [Fact]
        public void CallDropReasonSumsTheCarrierDropReasonsOfTheCellsCallDropTopNLeaves()
        {
            // Without CallDropTopN before it, the module sums over every sector that has carrier
            // rows. S1 adds C11 (3,2,1) and C12 (1,1,1) to get 4:3:2. S4 has no carriers and so no
            // row.
            Assert.Equal(new[] { "S1:4:3:2", "S2:0:6:0", "S3:2:1:0" },
                Rows(Table(Run("CallDropReason", ""), 0), "MC0060500000011", "MC0060500000012", "MC0060500000013"));

            // With TopN=2, CallDropTopN keeps S4 and S1. CallDropReason then reports only S1,
            // because S4 has no carrier counters.
            ResultsCollection results = Run("CallDropTopN,CallDropReason", "", "CallDropTopN.TopN=2");
            Assert.Equal(new[] { "S4", "S1" }, Rows(Table(results, 0)));
            Assert.Equal(new[] { "S1:4:3:2" }, Rows(Table(results, 1), "MC0060500000011", "MC0060500000012", "MC0060500000013"));
            // The column keeps its code as its name and carries the readable counter name as its
            // Caption.
            Assert.Equal("弱覆盖掉话次数", Table(results, 1).Columns["MC0060500000011"].Caption);
        }

        [Fact]
        public void CallSetupTopNListsTheCellHoursWithTrafficByAscendingSetupRate()
        {
            // Every hour with traffic is listed by ascending setup rate. S2 at 20h, with 0.5
            // traffic, is the only hour left out.
            Assert.Equal(new[] { "S4:96", "S1:97.5", "S2:98", "S1:99.5", "S3:99.8", "S3:99.9" },
                Rows(Table(Run("CallSetupTopN", ""), 0), "呼叫建立成功率(%)"));
            // 成功率<=98%，再要求呼叫尝试>100次（S4只有80次）
            Assert.Equal(new[] { "S4:96", "S1:97.5", "S2:98" },
                Rows(Table(Run("CallSetupTopN", "", "CallSetupTopN.CallSetupRateTreashold=0.98"), 0), "呼叫建立成功率(%)"));
            // The rate threshold 0.98 is compared as 98%, so S2's 98 stays in. Adding the attempt
            // limit then drops S4, whose 80 attempts are not over 100.
            Assert.Equal(new[] { "S1:97.5", "S2:98" }, Rows(Table(Run("CallSetupTopN", "",
                "CallSetupTopN.CallSetupRateTreashold=0.98", "CallSetupTopN.CallAttemptTimesTreashold=100"), 0), "呼叫建立成功率(%)"));
        }

        [Fact]
        public void SwitchTopNAndLowSwitchRateListTheCellHoursWithHandoversBelowTheRate()
        {
            // SwitchTopN: 切换成功率<=99%、话务量>=1；LowSwitchRate: <99%；都要求切换请求>0（S4没有切换请求）
            Assert.Equal(new[] { "S1:95", "S2:98.5", "S3:99" }, Rows(Table(Run("SwitchTopN", ""), 0), "切换成功率(%)"));
            // S3 at 20h has exactly 99%, so it passes SwitchTopN's <=99 limit but not
            // LowSwitchRate's <99 limit.
            Assert.Equal(new[] { "S1:95", "S2:98.5" }, Rows(Table(Run("LowSwitchRate", ""), 0), "切换成功率(%)"));
        }

        [Fact]
        public void CongestionTopNKeepsTheMostCongestedCellsAndCongestionReasonSplitsTheirCongestions()
        {
            // Congestion per sector hour: S1 has 6 at 3%, S2 has 2 at 1%, S3 has 9 at 4.5%, and S4
            // has 3 at 2%. With the rate limit at 0 and TopN=2, only S3 and S1 remain.
            ResultsCollection results = Run("CongestionTopN,CongestionReason", "",
                "CongestionTopN.CongestionRateTreashold=0", "CongestionTopN.TopN=2");

            Assert.Equal(new[] { "S3:9:4.5", "S1:6:3" }, Rows(Table(results, 0), "业务信道拥塞次数", "业务信道拥塞率(%)"));
            // 各原因之和与TopN的拥塞次数之差为“其他”；饼图为各原因的合计
            Assert.Equal(new[] { "S1:3:2:1:0:6", "S3:5:2:0:2:9" },
                Rows(Table(results, 1), "CE拥塞次数", "PP拥塞次数", "WC拥塞次数", "其他", "业务信道拥塞次数").OrderBy(r => r));
            // S1's carriers give CE 2+1=3, PP 1+1=2 and WC 0+1=1, which add up to its 6
            // congestions, so other is 0. S3's C31 gives 5, 2 and 0 against 9, so other is 2. The
            // pie totals are CE 8, PP 4, WC 1 and other 2. S2's carrier C21 is ignored because S2
            // was not kept.
            Assert.Equal(new[] { "CE拥塞次数:8", "PP拥塞次数:4", "WC拥塞次数:1", "其他:2" }, Rows(Table(results, 1, 1), "value"));
        }

        [Fact]
        public void CongestionTopNNeedsTheCongestionTimesAndARateOverTheThresholdInPercent()
        {
            // With a times limit of 3, S2's 2 congestions drop out while S4's 3 stay in, so the
            // limit is inclusive.
            Assert.Equal(new[] { "S3", "S1", "S4" }, Rows(Table(Run("CongestionTopN", "",
                "CongestionTopN.CongestionRateTreashold=0", "CongestionTopN.CongestionTimesTreashold=3"), 0)));

            // 缺省的拥塞率阈值3乘100即300%，没有小区
            ResultsCollection results = Run("CongestionTopN", "");
            // The module still returns a result, with ResultCategory 2 when no cell passes; the
            // missing-busy-hour case expects the same value.
            Assert.Equal(2, results[results.ExecutedModules[0]].ResultCategory);
        }

        [Fact]
        public void CongestionReasonFailsWithItsOwnMessageUnlessCongestionTopNRanJustBefore()
        {
            // Both a flow that starts with CongestionReason and one where another TopN module
            // precedes it must fail. Assert.Throws needs the exact type, so the flow must throw a
            // plain Exception, not a subclass.
            foreach (string modules in new[] { "CongestionReason", "CallDropTopN,CongestionReason" })
            {
                Exception error = Assert.Throws<Exception>(() => Run(modules, ""));
                Assert.Equal("您的流程图设计有误，拥塞原因分析的上一个元素必须是拥塞TOPN！", error.Message);
            }
        }

        /// <summary>
        /// Hours=20 keeps only the 20h rows, where S3 alone passes. Hours=27 reads the busy-hour
        /// table, where S1's 9h row (12 drops, 2.5%) and S3's 21h row pass. Hours=25 takes city 1's
        /// busy hour of 10h on 06-01: S1 and S2 pass, S3's 10h row has too few drops, and 06-02 has
        /// no city busy hour for S4.
        /// </summary>
        [Fact]
        public void BusyHoursChooseTheBusyHourTableOrTheHoursOfTheCityNetworkOrMscBusyHours()
        {
            // 小时20：小时表中20点的数据
            Assert.Equal(new[] { "S3:0.9" }, Rows(Table(Run("CallDropTopN", ";Hours=20"), 0), "业务信道掉话率(%)"));
            // 27 对象忙时：各小区的忙时表（_bh_3）
            Assert.Equal(new[] { "S1:2.5", "S3:1.2" }, Rows(Table(Run("CallDropTopN", ";Hours=27"), 0), "业务信道掉话率(%)"));
            // 25 城市忙时、24 全网忙时、26 MSC忙时：按perf_net_1x_c_bh_3 / perf_msc_1x_c_bh_3中每天的忙时取小时表
            Assert.Equal(new[] { "S1:2", "S2:1.5" }, Rows(Table(Run("CallDropTopN", ";Hours=25"), 0), "业务信道掉话率(%)"));
            // The network busy hour comes from the perf_net_1x_c_bh_3 row with city 0, which is
            // 20h on 06-01, so only S3's 0.9 remains.
            Assert.Equal(new[] { "S3:0.9" }, Rows(Table(Run("CallDropTopN", ";Hours=24"), 0), "业务信道掉话率(%)"));
            // M1's busy hour is 10h on 06-02, and only S4 has data at that hour.
            Assert.Equal(new[] { "S4:5" }, Rows(Table(Run("CallDropTopN", ";Hours=26"), 0), "业务信道掉话率(%)"));
            // 城市2的小区S5没有城市忙时：城市1的忙时照用
            TestDatabase.Execute("insert into necur_sector_c (oid, lc_name, city_id, related_bts) values ('S5','福田1',2,'B5')");
            // The filter spans cities 1 and 2. S5 has no counters, so only city 1's rows appear,
            // and the missing busy hour for city 2 doesn't void them.
            Assert.Equal(new[] { "S1:2", "S2:1.5" }, Rows(Table(Program.Flow(new[] { "CallDropTopN" },
                new[] { "--ObjectFilter", "CityID=1,2", "--AnalysisTime", "StartDate=2010-06-01;EndDate=2010-06-02;Hours=25" }), 0), "业务信道掉话率(%)"));

            // 查不到忙时（城市1在06-02没有忙时）：按配置LackRealBusyHourPolicy=ResultInEmpty，结果为空
            TestDatabase.Execute("delete from perf_net_1x_c_bh_3 where city_id = 1");
            ResultsCollection results = Run("CallDropTopN", ";Hours=25");
            // With no busy-hour rows left for city 1, the module returns an empty result with
            // ResultCategory 2 rather than throwing.
            Assert.Equal(2, results[results.ExecutedModules[0]].ResultCategory);
        }
    }
}
