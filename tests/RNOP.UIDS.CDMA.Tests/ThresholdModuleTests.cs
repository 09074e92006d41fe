/*
 * Runs the threshold modules through Program.Flow on five cells of city 1 and checks which cell
 * hours each one lists. Each test starts from a fresh database holding two sites, five sectors and
 * hourly counters. Run adds the fixed city and time filter plus any --set or --DataTimeStamp
 * options, Result picks a module's output by its place in the run, and Rows flattens the first
 * table into "cell:hour:value" strings. The cases pin down that a value equal to the threshold is
 * left out (traffic, power), how rate thresholds are scaled, that zero RSSI and power are skipped,
 * and how TrafficBalance compares the cells of a site.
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
    /// 新掉话分析的门限模块（HighTraffic、HighCongestion、HighRSSI、HighTransmitPower、HighSoftHandover、TrafficBalance），从flow执行
    /// </summary>
    public class ThresholdModuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own database with the
        /// same counters.
        /// </summary>
        public ThresholdModuleTests()
        {
            TestDatabase.Create();
            InsertCellsAndCounters();
        }

        // 五个小区（城市1，华为V6）：S1、S2、S3在B1站，S4、S5在B2站；2010-06-02 10点和20点的小时计数器
        private static void InsertCellsAndCounters()
        {
            // Only S1, S2 and S3 have a 20:00 traffic row, and S5 has no row in the second counter
            // table, so S5 cannot appear in the RSSI, power or soft handover lists.
            TestDatabase.Execute(
                "insert into cfg_city_vendor values (1, 1, 6)",
                "insert into necur_bsc_c (oid, lc_name, city_id) values ('BSC1', '广州BSC1', 1)",
                "insert into necur_bts_c (oid, lc_name, city_id, related_bsc) values ('B1', '天河站', 1, 'BSC1'), ('B2', '越秀站', 1, 'BSC1')",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts) values " +
                "('S1','天河1',1,'BSC1','B1'), ('S2','天河2',1,'BSC1','B1'), ('S3','天河3',1,'BSC1','B1'), ('S4','越秀1',1,'BSC1','B2'), ('S5','越秀2',1,'BSC1','B2')",
                // 话务量 拥塞次数 拥塞率(%)
                "insert into perf_sector_1x_c_hw_v6_3 (oid, city_id, related_bsc, related_bts, start_time, s_hour, F0016, F0108, F0109) values " +
                "('S1',1,'BSC1','B1','2010-06-02 10:00:00',10, 5.0,6,3.0), ('S1',1,'BSC1','B1','2010-06-02 20:00:00',20, 4.0,0,0)," +
                "('S2',1,'BSC1','B1','2010-06-02 10:00:00',10, 0.5,1,0.5), ('S2',1,'BSC1','B1','2010-06-02 20:00:00',20, 0.3,0,0)," +
                "('S3',1,'BSC1','B1','2010-06-02 10:00:00',10, 1.0,2,1.5), ('S3',1,'BSC1','B1','2010-06-02 20:00:00',20, 1.0,0,0)," +
                "('S4',1,'BSC1','B2','2010-06-02 10:00:00',10, 2.0,4,2.0), ('S5',1,'BSC1','B2','2010-06-02 10:00:00',10, 1.5,0,0)",
                // 主集平均RSSI(dBm) 平均发射功率(dBm) 软切换比例(%) 软切换话务量；S3没有RSSI和功率数据（0）
                "insert into perf_sector_1x_c_hw_v6_part2_3 (oid, city_id, related_bsc, related_bts, start_time, s_hour, F0001, F0002, F0003, F0004) values " +
                "('S1',1,'BSC1','B1','2010-06-02 10:00:00',10, -85,44.5,45,2.0), ('S2',1,'BSC1','B1','2010-06-02 10:00:00',10, -105,40,20,0.2)," +
                "('S3',1,'BSC1','B1','2010-06-02 10:00:00',10, 0,0,35,0.8), ('S4',1,'BSC1','B2','2010-06-02 10:00:00',10, -88,43,0,1.5)");
        }

        private static ResultsCollection Run(string modules, params string[] options)
        {
            // Every run uses the same city and analysis window, and options are appended after
            // them.
            List<string> all = new List<string> { "--ObjectFilter", "CityID=1", "--AnalysisTime", "StartDate=2010-06-01;EndDate=2010-06-02" };
            all.AddRange(options);
            // Module names are comma separated; Result reads them back by position, 0 for the
            // first name.
            return Program.Flow(modules.Split(','), all.ToArray());
        }

        private static DataSetResultUnit Result(ResultsCollection results, int module)
        {
            return (DataSetResultUnit)results[results.ExecutedModules[module]];
        }

        // 每行"第一列:时间:给定列"，如 "S1:10:5"
        private static string[] Rows(ResultsCollection results, int module, string column)
        {
            // Invariant culture keeps the decimal separator as '.', so 1.5 prints as "1.5" on any
            // machine; the hour comes from the start_time column.
            return Result(results, module).Content.Tables[0].Rows.Cast<DataRow>().Select(r => string.Join(":", r[0],
                Convert.ToDateTime(r["start_time"], CultureInfo.InvariantCulture).Hour, Convert.ToString(r[column], CultureInfo.InvariantCulture))).ToArray();
        }

        [Fact]
        public void HighTrafficListsTheCellHoursOverTheTrafficThreshold()
        {
            ResultsCollection results = Run("HighTraffic");

            // 缺省门限1Erl：S3正好1Erl、S2不到1Erl，不在内
            Assert.Equal(new[] { "S1:10:5", "S1:20:4", "S4:10:2", "S5:10:1.5" }, Rows(results, 0, "业务信道话务量"));
            DataTable table = Result(results, 0).Content.Tables[0];
            // Columns 1 to 3 of a row hold the cell name, its site name and its BSC name.
            Assert.Equal(new object[] { "天河1", "天河站", "广州BSC1" }, new[] { table.Rows[0][1], table.Rows[0][2], table.Rows[0][3] });
        }

        [Fact]
        public void HighCongestionListsTheCellHoursOverTheCongestionRate()
        {
            // With the threshold at 0, every hour with a positive rate is listed; the 20:00 rows
            // and S5 have rate 0 and drop out.
            Assert.Equal(new[] { "S1:10:3", "S2:10:0.5", "S3:10:1.5", "S4:10:2" },
                Rows(Run("HighCongestion", "--set", "HighCongestion.CongestionRateThreshold=0"), 0, "业务信道拥塞率(%)"));
        }

        /// <summary>
        /// S5 has no soft handover counters, so it is not listed either.
        /// </summary>
        [Fact]
        public void HighSoftHandoverNeedsBothTheRatioAndTheSoftHandoverTrafficOverTheirThresholds()
        {
            // 比例>0%、话务量>1Erl：S2、S3话务量不够，S4比例为0
            Assert.Equal(new[] { "S1:10:45" },
                Rows(Run("HighSoftHandover", "--set", "HighSoftHandover.HighSoftHandoverThreshold=0"), 0, "软切换比例"));
        }

        [Fact]
        public void RateThresholdsAreFractionsTimes100SoTheDefaultOneMeans100Percent()
        {
            // With the default threshold of 1, scaled to 100%, no cell qualifies (the highest
            // congestion rate is 3), so each module returns only its description and the soft
            // handover result has no table.
            ResultsCollection results = Run("HighCongestion,HighSoftHandover");

            Assert.Equal("不存在拥塞率高小区", Result(results, 0).ResultDescription);
            Assert.Equal("不存在软切换比例高小区", Result(results, 1).ResultDescription);
            Assert.Empty(Result(results, 1).Content.Tables);
        }

        [Fact]
        public void HighRSSIListsTheCellHoursOverTheRssiThreshold()
        {
            // 缺省门限-90dBm
            Assert.Equal(new[] { "S1:10:-85", "S4:10:-88" }, Rows(Run("HighRSSI"), 0, "主集平均RSSI"));
        }

        [Fact]
        public void HighTransmitPowerListsTheCellHoursOverThePowerThreshold()
        {
            // 缺省门限43dBm：S4正好43，不在内
            Assert.Equal(new[] { "S1:10:44.5" }, Rows(Run("HighTransmitPower"), 0, "载频的平均发射功率"));
        }

        [Fact]
        public void RssiAndPowerOfZeroMeanNoDataAndAreNeverOverTheThreshold()
        {
            // These thresholds are low enough for S3's 0 to pass both comparisons, yet S3 stays
            // out of both lists; S4's 43 now passes the power check against -1.
            ResultsCollection results = Run("HighRSSI,HighTransmitPower",
                "--set", "HighRSSI.HighRSSIThreshold=-110", "--set", "HighTransmitPower.AvgTransmitPowerThreshold=-1");

            Assert.Equal(new[] { "S1:10:-85", "S2:10:-105", "S4:10:-88" }, Rows(results, 0, "主集平均RSSI"));
            Assert.Equal(new[] { "S1:10:44.5", "S2:10:40", "S4:10:43" }, Rows(results, 1, "载频的平均发射功率"));
        }

        [Fact]
        public void TrafficBalanceComparesTheTrafficOfEachCellWithTheCellsOfItsSite()
        {
            // TrafficBalance needs a data date from --DataTimeStamp. Each cell's traffic is
            // averaged over its hours, such as S1 (5 + 4) / 2 = 4.5. The spread is the population
            // standard deviation: B1's mean of 1.967 gives √(9.807 / 3) ≈ 1.81. Each row lists the
            // cell and then the other cells of its site, with empty text where the site has fewer
            // cells. The trend rows average all cells per hour: (5 + 0.5 + 1 + 2 + 1.5) / 5 = 2 at
            // 10:00 and (4 + 0.3 + 1) / 3 ≈ 1.7667 at 20:00.
            DataTableCollection tables = Result(Run("TrafficBalance", "--DataTimeStamp", "2010-06-02"), 0).Content.Tables;

            // 数据日期8-11点和20-22点的平均话务量；同站小区话务量的标准差>1.5为不均衡：B1站(4.5,0.4,1)为1.81，B2站(2,1.5)为0.25
            Assert.Equal(new[] { "不均衡:天河1:4.5:天河2:0.4:天河3:1", "不均衡:天河2:0.4:天河1:4.5:天河3:1", "不均衡:天河3:1:天河1:4.5:天河2:0.4",
                "均衡:越秀1:2:越秀2:1.5::", "均衡:越秀2:1.5:越秀1:2::" },
                tables["话务均衡"].Rows.Cast<DataRow>().Select(r => string.Join(":", r.ItemArray.Take(7)
                    .Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)))).ToArray());
            // 走势：各小时所有小区的平均话务量
            Assert.Equal(new[] { "2", "1.7667" }, tables["上榜小区话务量趋势图"].Rows.Cast<DataRow>()
                .Select(r => Convert.ToString(r["业务信道话务量"], CultureInfo.InvariantCulture)).ToArray());
        }

        [Fact]
        public void TrafficBalanceKeepsTheSourceCellThatSortsAfterFourCellsOfItsSite()
        {
            // B2站再加三个小区，越秀2(S5)排在同站四个小区之后：(1.5,2,5,5)的标准差1.63为不均衡
            TestDatabase.Execute(
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts) values ('S41','越秀3',1,'BSC1','B2'), ('S42','越秀4',1,'BSC1','B2'), ('S43','越秀5',1,'BSC1','B2')",
                "insert into perf_sector_1x_c_hw_v6_3 (oid, city_id, related_bsc, related_bts, start_time, s_hour, F0016) values " +
                "('S41',1,'BSC1','B2','2010-06-02 10:00:00',10, 5.0), ('S42',1,'BSC1','B2','2010-06-02 10:00:00',10, 5.0), ('S43',1,'BSC1','B2','2010-06-02 10:00:00',10, 5.0)");

            // In oid order S4, S41, S42 and S43 all sort before S5, yet S5's own 1.5 stays among
            // the four values compared: mean 3.375 and √(10.6875 / 4) ≈ 1.63.
            DataTable table = Result(Run("TrafficBalance", "--DataTimeStamp", "2010-06-02"), 0).Content.Tables["话务均衡"];

            Assert.Contains("不均衡:越秀2:1.5:越秀1:2:越秀3:5", table.Rows.Cast<DataRow>().Select(r => string.Join(":", r.ItemArray.Take(7)
                .Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)))));
        }

        [Fact]
        public void TrafficBalanceFailsWithItsOwnMessageWithoutADataDate()
        {
            // Assert.Throws<Exception> passes only for exactly System.Exception, not a derived
            // type, so the module must throw the base type with this message.
            Exception error = Assert.Throws<Exception>(() => Run("TrafficBalance"));
            Assert.Equal("话务平衡模块必须设置数据时间!", error.Message);
        }
    }
}
