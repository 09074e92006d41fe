/*
 * Runs the analysis modules for adjacent-site alarms, congestion, PCF rate and data-service
 * resources end to end through Program.Flow against a test database, with the vendor analysis
 * picked from each city's rows in cfg_city_vendor. The constructor seeds cities, BSCs and sectors
 * before every test. Each test then adds its own alarm or performance rows and calls Run, which
 * fixes the analysis window (two days, hours 10 and 21) and the data date. Run returns the first
 * executed module's result, which Rows, Tables and Values cast to a data-set or key-value unit for
 * the assertions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 邻站告警、拥塞分析、PCF速率过高和数据业务资源分析，从flow执行；厂家按地市的厂家（cfg_city_vendor）选择
    /// </summary>
    public class SpecialCongestionTests
    {
        public SpecialCongestionTests()
        {
            // The ne_sector_c snapshot takes the same time stamp that Run passes as
            // --DataTimeStamp. S41 points at BSC41, which has no necur_bsc_c row.
            TestDatabase.Create();
            // 城市1华为V6、2 TORTAVIA V3、3阿朗、4没有实现的厂家3、5华为和TORTAVIA
            TestDatabase.Execute(
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6),(2,2,3),(3,4,32),(4,3,1),(5,1,6),(5,2,3)",
                "insert into necur_bsc_c (oid, lc_name, city_id) values ('BSC1','天河BSC',1),('BSC2','海珠BSC',1),('BSC21','福田BSC',2),('BSC31','莞城BSC',3)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc) values " +
                "('S1','天河1',1,'B1','BSC1'),('S2','天河2',1,'B1','BSC1'),('S3','天河3',1,'B1','BSC1'),('S4','越秀1',1,'B2','BSC1')," +
                "('S5','海珠1',1,'B5','BSC2'),('S6','海珠2',1,'B5','BSC2'),('S21','福田1',2,'B21','BSC21'),('S22','福田2',2,'B21','BSC21')," +
                "('S31','莞城1',3,'B31','BSC31'),('S32','莞城2',3,'B31','BSC31'),('S41','禅城1',4,'B41','BSC41')",
                "insert into ne_sector_c (oid, time_stamp, lc_name, city_id, related_bts, related_bsc) " +
                "select oid, '2010-06-02 00:00:00', lc_name, city_id, related_bts, related_bsc from necur_sector_c");
        }

        /// <summary>
        /// Extra arguments go after the fixed ones, which is how tests pass --set overrides. Rows
        /// on other dates or at hours other than 10 and 21 fall outside this window. The congestion
        /// module is the exception: it reads hours 8 and 20 of the data date.
        /// </summary>
        private static ResultUnit Run(string module, string filter, params string[] more)
        {
            ResultsCollection results = Program.Flow(new[] { module },
                new[] { "--ObjectFilter", filter, "--AnalysisTime", "StartDate=2010-06-01;EndDate=2010-06-02;Hours=10,21", "--DataTimeStamp", "2010-06-02" }
                    .Concat(more).ToArray());
            return results[results.ExecutedModules[0]];
        }

        /// <summary>
        /// Record.Exception gives null if Run succeeds. The loop strips every
        /// TargetInvocationException layer, so the message compared is the module's own.
        /// </summary>
        private static Exception Error(string module, string filter)
        {
            Exception ex = Record.Exception(() => Run(module, filter));
            while (ex is TargetInvocationException)
                ex = ex.InnerException;
            return ex;
        }

        // 每行为给定列的值，以":"连接，排序
        private static string[] Rows(ResultUnit result, int table, params string[] columns)
        {
            // Cells become text through ToString and the sort uses the default string comparer, so
            // expected arrays are written in sorted order, as in "S2:7.5".
            return ((DataSetResultUnit)result).Content.Tables[table].Rows.Cast<DataRow>()
                .Select(r => string.Join(":", columns.Select(c => r[c].ToString()))).OrderBy(s => s).ToArray();
        }

        private static string[] Tables(ResultUnit result)
        {
            // Names keep the order in which the module added its tables, so these assertions also
            // check that order.
            return ((DataSetResultUnit)result).Content.Tables.Cast<DataTable>().Select(t => t.TableName).ToArray();
        }

        private static IDictionary<string, object> Values(ResultUnit result)
        {
            return ((KeyValueResultUnit)result).Content;
        }

        [Fact]
        public void AdjAlarmCheckCountsTheAlarmsOfTheSitesWithinTheDistanceButNotOfTheOwnSite()
        {
            // B2约1.0公里、B4约0.6公里，B3约22公里；告警取分析时间的10点和21点
            TestDatabase.Execute(
                "insert into necur_bts_c (oid, lc_name, city_id, longitude, latitude) values " +
                "('B1','天河北',1,113.330,23.140),('B2','天河东',1,113.340,23.140),('B3','番禺',1,113.380,22.940),('B4','天河西',1,113.325,23.142)",
                "insert into alm_info_history (oid, obj_cnname, vendor, city_id, severity, orig_severity, occur_time, s_hour) values " +
                "('B1','天河北','HW',1,2,'重要','2010-06-01 10:00:00',10),('B2','天河东','HW',1,1,'紧急','2010-06-01 10:10:00',10)," +
                "('B2','天河东','HW',1,1,'紧急','2010-06-02 21:10:00',21),('B2','天河东','HW',1,1,'紧急','2010-06-02 08:10:00',8)," +
                "('B3','番禺','HW',1,2,'重要','2010-06-01 10:00:00',10),('B4','天河西','HW',1,2,'重要','2010-06-03 10:00:00',10)");

            // S1 and S2 sit on B1, whose own alarm is left out. B2 counts 2 because its hour-8
            // alarm falls outside the hours. B4's alarm is after the end date. B3 lies beyond the
            // default distance, which therefore falls between about 1 and 22 km.
            ResultUnit near = Run("AdjAlarmCheck", "CityID=1;CellOid=S1,S2");
            Assert.Equal("存在告警的小区明细：", near.ResultDescription);
            Assert.Equal(new[] { "B2:2" }, Rows(near, 0, "oid", "countoforig_severity"));

            // A 30000 threshold reaches B3 at about 22 km and adds its one alarm.
            ResultUnit wide = Run("AdjAlarmCheck", "CityID=1;BtsOid=B1", "--set", "AdjAlarmCheck.AdjAlarmCheckSpaceThreshold=30000");
            Assert.Equal(new[] { "B2:2", "B3:1" }, Rows(wide, 0, "oid", "countoforig_severity"));

            // Without CityID in the filter, the same cell reports no alarm.
            Assert.Equal("不存在告警", Run("AdjAlarmCheck", "CellOid=S1").ResultDescription);
        }

        [Fact]
        public void CongestionModuleFindsTheHuaweiReasonsAtTheBusyHoursOfTheDataDate()
        {
            // 华为：F0001 CE、F0002 功率、F0003 Walsh导致拥塞次数，F0004 业务信道分配请求次数；part2 F0001 话务量强度
            TestDatabase.Execute(
                "insert into perf_carr_1x_c_hw_v6_3 (oid, related_sector, city_id, start_time, s_hour, F0001, F0002, F0003, F0004) values " +
                "('S1-1','S1',1,'2010-06-02 08:00:00',8,20,5,0,100),('S1-1','S1',1,'2010-06-02 20:00:00',20,20,5,0,100)," +
                "('S1-1','S1',1,'2010-06-02 03:00:00',3,900,900,900,100),('S1-1','S1',1,'2010-06-01 08:00:00',8,900,900,900,100)," +
                "('S2-1','S2',1,'2010-06-02 08:00:00',8,0,15,12,100),('S3-1','S3',1,'2010-06-02 08:00:00',8,5,5,5,0)," +
                "('S4-1','S4',1,'2010-06-02 08:00:00',8,1,0,0,50)",
                "insert into perf_carr_1x_c_hw_v6_part2_3 (oid, related_sector, city_id, start_time, s_hour, F0001) values " +
                "('S1-1','S1',1,'2010-06-02 08:00:00',8,4.0),('S1-1','S1',1,'2010-06-02 20:00:00',20,4.0),('S1-1','S1',1,'2010-06-02 03:00:00',3,99)," +
                "('S2-1','S2',1,'2010-06-02 08:00:00',8,0.5),('S3-1','S3',1,'2010-06-02 08:00:00',8,0.4),('S4-1','S4',1,'2010-06-02 08:00:00',8,1.0)");

            // 比例>=0.1、话务量>=2、同站小区话务量的标准差(S1、S2、S3为1.67)>1.5；S3没有分配请求，S4都在门限下
            ResultUnit found = Run("CongestionModule", "CityID=1");
            // The hour-3 row and the previous-day row, each with counts of 900, are ignored. S1
            // has CE 20/100=0.2 against 0.1 and traffic 4.0 against 2, but power only 0.05. S2 has
            // power 0.15 and Walsh 0.12. S3 has no requests, so it gets only its site's imbalance.
            // S4, alone on B2, has 0.02 and 1.0.
            Assert.Equal(new[] { "S1:CE不足", "S1:话务不均衡", "S1:话务量高", "S2:WashCode不做", "S2:前向功率不足", "S2:话务不均衡", "S3:话务不均衡" },
                Rows(found, 0, "oid", "Reason"));
            Assert.Contains("S1:CE不足:天河1:B1:BSC1:需要扩容", Rows(found, 0, "oid", "Reason", "sectorName", "RelatedBts", "RelatedBsc", "Suggestion"));

            // S1's CE 0.2 and S2's power 0.15 stay above 0.13. Walsh 0.12 falls below it, traffic
            // 4.0 is under 5, and the 1.67 deviation is under 1.7.
            ResultUnit raised = Run("CongestionModule", "CityID=1;CellOid=S1,S2,S4", "--set", "CongestionModule.CongestionRate=0.13",
                "--set", "CongestionModule.HighTrafficThreshold=5", "--set", "CongestionModule.TrafficEquilibriumThreshold=1.7");
            Assert.Equal(new[] { "S1:CE不足", "S2:前向功率不足" }, Rows(raised, 0, "oid", "Reason"));
        }

        [Fact]
        public void PCFSpeedHighDividesTheBscDataOfTheHoursByItsCells()
        {
            TestDatabase.Execute(
                "insert into perf_bsc_1x_c_hw_v6_3 (oid, city_id, start_time, s_hour, F0001) values " +
                "('BSC1',1,'2010-06-01 10:00:00',10,10000),('BSC1',1,'2010-06-01 03:00:00',3,99999),('BSC2',1,'2010-06-01 10:00:00',10,3000)");

            // BSC1有S1至S4：10000/4；BSC2有S5、S6：3000/2，不过2048
            ResultUnit high = Run("PCFSpeedHigh", "CityID=1;CellOid=S1");
            // Category 1 marks a rate over the limit, keyed by the BSC's lc_name. BSC2's
            // 3000/2=1500 gets category 2 and no values.
            Assert.Equal(1, ModuleFlow.GetCategory(high));
            Assert.Equal(2500.0, Values(high)["PCF速率(天河BSC)"]);

            ResultUnit normal = Run("PCFSpeedHigh", "CityID=1;BscOid=BSC2");
            Assert.Equal(2, ModuleFlow.GetCategory(normal));
            Assert.Empty(Values(normal));
        }

        [Fact]
        public void ResourceAlysFindsTheHuaweiCellsWhoseResourceShareOfTheRateReductionsIsOverTheThreshold()
        {
            // F0011 CE、F0012 Walsh、F0013 Abis、F0014 功率导致降速次数；F0021至F0026 降到1X至32X的次数
            TestDatabase.Execute(
                "insert into perf_carr_1x_c_hw_v6_part2_3 (oid, related_sector, related_sector_lcname, city_id, start_time, s_hour, " +
                "F0011, F0012, F0013, F0014, F0021, F0022, F0023, F0024, F0025, F0026) values " +
                "('S1-1','S1','天河1',1,'2010-06-01 10:00:00',10,3,0,1,0,5,10,15,10,5,5),('S1-2','S1','天河1',1,'2010-06-02 21:00:00',21,2,0,1,0,5,10,15,10,5,5)," +
                "('S1-1','S1','天河1',1,'2010-06-02 03:00:00',3,500,500,500,500,1,1,1,1,1,1)," +
                "('S2-1','S2','天河2',1,'2010-06-01 10:00:00',10,0,3,0,1,0,10,10,10,10,0)," +
                "('S4-1','S4','越秀1',1,'2010-06-01 10:00:00',10,5,5,5,5,0,0,0,0,0,0)");

            // S1：CE 5/100、Abis 2/100；S2：Walsh 3/40、功率 1/40；S4没有降速
            ResultUnit found = Run("ResourceAlys", "CityID=1");
            // S1's hour-10 and hour-21 rows are summed and its hour-3 row is dropped, giving 100
            // reductions, CE 5 and Abis 2. The percent column is the share times 100. S4 has no
            // reductions and appears in no table.
            Assert.Equal("存在资源问题", found.ResultDescription);
            // A table appears only for a resource that has at least one cell over its threshold.
            Assert.Equal(new[] { "数据业务资源分析_GE不足", "数据业务资源分析_WalshCode不足", "数据业务资源分析_前向Abis带宽限速", "数据业务资源分析_功率不足" }, Tables(found));
            Assert.Equal(new[] { "S1:天河1:5:10:10:5" }, Rows(found, 0, "SectorOID", "SectorName", "numPrimary", "num1X", "num32X", "percent"));
            Assert.Equal(new[] { "S2:7.5" }, Rows(found, 1, "SectorOID", "percent"));
            Assert.Equal(new[] { "S1:2" }, Rows(found, 2, "SectorOID", "percent"));
            Assert.Equal(new[] { "S2:2.5" }, Rows(found, 3, "SectorOID", "percent"));

            // The comparison is strict: S1's CE share of 0.05 equals its limit and drops out.
            // Walsh 0.075 is under 0.08, while Abis 0.02 and power 0.025 stay over their limits.
            ResultUnit raised = Run("ResourceAlys", "CityID=1;CellOid=S1,S2", "--set", "ResourceAlys.ResourceCEThreshold=0.05",
                "--set", "ResourceAlys.ResourceWalshCodeThreshold=0.08", "--set", "ResourceAlys.ResourceAbisThreshold=0.01", "--set", "ResourceAlys.ResourcePowerThreshold=0.02");
            Assert.Equal(new[] { "数据业务资源分析_前向Abis带宽限速", "数据业务资源分析_功率不足" }, Tables(raised));
        }

        [Fact]
        public void EachModuleTakesTheAnalysisOfTheCityVendor()
        {
            TestDatabase.Execute(
                // TORTAVIA拥塞：F0001 CE、F0002 功率、F0004 Walsh导致拥塞的比例，F0003 话务量；资源：F0011至F0014，F0022至F0025 降到2X至16X
                "insert into perf_carr_1x_c_tortavia_v3_3 (oid, related_sector, related_sector_lcname, city_id, start_time, s_hour, " +
                "F0001, F0002, F0003, F0004, F0011, F0012, F0013, F0014, F0022, F0023, F0024, F0025) values " +
                "('S21-1','S21','福田1',2,'2010-06-02 10:00:00',10,0.3,0.05,2.5,0, 2,0,0,4,10,10,10,10)," +
                "('S22-1','S22','福田2',2,'2010-06-02 10:00:00',10,0,0.05,0.3,0.2, 0,0,0,0,10,10,10,10)," +
                "('S52-1','S52','香洲2',5,'2010-06-02 10:00:00',10,0,0,0,0, 0,0,0,8,10,10,10,10)",
                // 阿朗：F0001 CE、PP、WC导致拥塞次数，F0002 话务量
                "insert into perf_carr_1x_c_atl_v32_3 (oid, related_sector, city_id, start_time, s_hour, F0001, F0002) values " +
                "('S31-1','S31',3,'2010-06-02 21:00:00',21,3,2.2),('S32-1','S32',3,'2010-06-02 21:00:00',21,0,1)",
                "insert into perf_carr_1x_c_hw_v6_part2_3 (oid, related_sector, related_sector_lcname, city_id, start_time, s_hour, " +
                "F0011, F0012, F0013, F0014, F0021, F0022, F0023, F0024, F0025, F0026) values ('S51-1','S51','香洲1',5,'2010-06-02 10:00:00',10,0,0,0,5,10,10,10,10,10,0)",
                // TORTAVIA的PCF记录：城市2的表，10点和21点；另一个BSC的记录不计
                "create table cdl_pcf_tortavia_v3_2 (oid text, related_bsc text, report_time datetime, fwd_data_volume real)",
                "insert into cdl_pcf_tortavia_v3_2 values ('P1','BSC21','2010-06-01 10:00:00',3000),('P1','BSC21','2010-06-01 21:00:00',2000)," +
                "('P1','BSC21','2010-06-01 09:00:00',50000),('P1','BSC21','2010-06-03 10:00:00',50000),('P2','BSC22','2010-06-01 10:00:00',4000)");

            // Vendor 2 stores ratios: S21 has CE 0.3 and traffic 2.5, and S22 has Walsh 0.2. The
            // deviation of 2.5 and 0.3 is 1.1, so there is no imbalance. S52 belongs to city 5 and
            // is not counted.
            Assert.Equal(new[] { "S21:CE不足", "S21:话务量高", "S22:WashCode不做" }, Rows(Run("CongestionModule", "CityID=2"), 0, "oid", "Reason"));
            // City 3 stores counts and traffic. S31's count of 3 and traffic of 2.2 are flagged,
            // while S32's 0 and 1 are not.
            Assert.Equal(new[] { "S31:CE不足", "S31:话务量高" }, Rows(Run("CongestionModule", "CityID=3"), 0, "oid", "Reason"));
            Assert.Equal("拥塞分析并未实现当前厂商！", Error("CongestionModule", "CityID=4").Message);

            // Vendor 2 reads the PCF table suffixed with city 2. BSC21's hour-10 and hour-21 rows
            // give 3000+2000=5000, and the hour-9, later-day and BSC22 rows are dropped. Dividing
            // 5000 over S21 and S22 gives 2500.
            Assert.Equal(2500.0, Values(Run("PCFSpeedHigh", "CityID=2;CellOid=S21"))["PCF速率(福田BSC)"]);
            Assert.Equal("the vendor is not supported by PCFSpeedHighAnalysis", Error("PCFSpeedHigh", "CityID=4;CellOid=S41").Message);

            // TORTAVIA的表少1X和32X两列；阿朗没有资源分析；城市5两个厂家的结果合在一起
            ResultUnit tortavia = Run("ResourceAlys", "CityID=2");
            // S21 has CE 2 and power 4 out of 40 reductions, which is 5 and 10 percent. S22 has no
            // resource counts.
            Assert.Equal(new[] { "数据业务资源分析_GE不足", "数据业务资源分析_功率不足" }, Tables(tortavia));
            Assert.Equal(new[] { "S21:2:5" }, Rows(tortavia, 0, "SectorOID", "numPrimary", "percent"));
            Assert.Equal(8, ((DataSetResultUnit)tortavia).Content.Tables[0].Columns.Count);
            // City 3's vendor has no resource analysis, yet the module reports no problem instead
            // of throwing.
            Assert.Equal("不存在资源问题", Run("ResourceAlys", "CityID=3").ResultDescription);
            // Both vendors of city 5 fill one power table: S51 gives 5/50=10 and S52 gives
            // 8/40=20.
            Assert.Equal(new[] { "S51:10", "S52:20" }, Rows(Run("ResourceAlys", "CityID=5"), 0, "SectorOID", "percent"));
        }
    }
}
