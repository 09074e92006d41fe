/*
 * Drives the neighbour optimisation, important-relation, neighbour-change, PN analysis and PN
 * planning services through Program.Call and Program.Flow against a test database. The constructor
 * seeds cities, vendors, one BSC, and stations and sectors for three cities. It then copies every
 * current sector into the history sector table stamped with the analysis day. Tests add neighbour
 * rows with Adj and handover counters with HwSwitches, and call a service by interface and method
 * name with string arguments. They flatten the returned tables with Rows or Sorted for comparison,
 * and Inner unwraps the exceptions that calls are expected to raise.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using RNOP.UIDS.CDMA.BLL.Theme.PNSitePlan;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 全局邻区优化（INeiCellOptim.NeiOptimize、模块GlobalAdjOptimize）、重要邻区、邻区变化分析、PN分析和PN规划，从call和flow执行
    /// </summary>
    public class GlobalNeighbourTests
    {
        /// <summary>
        /// Day is both the timestamp of seeded history and neighbour rows and the data date passed
        /// to the optimiser; Time covers that single day.
        /// </summary>
        private const string Day = "2010-06-01";
        private const string Time = "StartDate=2010-06-01;EndDate=2010-06-01";

        // 优化参数：最多3个邻区，切换权重0.6、距离权重0.4，增删置信度0.6，优先级差1以上才调整
        private const string Para = "MaxAdjCount=3;IsShareSiteAdj=true;IsShareSiteAdjFirst=true;SwitchWeight=0.6;DistanceWeight=0.4;" +
            "MinAdjAddChance=0.6;MinAdjRemoveChance=0.6;MinPriorMargin=1;MaxPriorityOnRemove=14";

        // 城市1华为V6：S1、S2同站B1，S3、S4、S6在S1东1.02、2.05、3.07公里，S5在20.48公里（纬度23.1）；城市2 TORTAVIA的T1..T3、
        // 城市3阿朗的A1..A3东西相距约1公里
        public GlobalNeighbourTests()
        {
            TestDatabase.Create();
            TestDatabase.Execute(
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6),(2,2,3),(3,4,32)",
                "insert into cfg_city (city_id, city_name, province_id) values (1,'广州',20),(2,'深圳',20),(3,'东莞',20)",
                "insert into cfg_vendor (vendor_id, lc_name) values (1,'华为'),(2,'TORTAVIA'),(4,'阿朗')",
                "insert into necur_bsc_c (oid, lc_name, city_id) values ('BSC1','天河BSC',1)");
            // S1 and S2 both name station B1, so Cells inserts B1 once and the two sectors share a
            // site.
            Cells(1, 1, 6, 23.1, "S1:B1:113.300:12", "S2:B1:113.300:24", "S3:B2:113.310:16", "S4:B3:113.320:12", "S5:B4:113.500:40", "S6:B5:113.330:8");
            Cells(2, 2, 6, 22.5, "T1:TB1:114.050:12", "T2:TB2:114.060:24", "T3:TB3:114.070:36");
            Cells(3, 4, 32, 23.0, "A1:AB1:113.750:8", "A2:AB2:113.760:16", "A3:AB3:113.770:32");
            // Copying with time_stamp Day gives the history-based services a sector snapshot for
            // 06-01, with is_indoor forced to 0.
            TestDatabase.Execute("insert into ne_sector_c (oid, time_stamp, lc_name, city_id, related_bsc, related_bts, vendor_id, version_id, pn, longitude, latitude, is_indoor) " +
                "select oid, '2010-06-01 00:00:00', lc_name, city_id, related_bsc, related_bts, vendor_id, version_id, pn, longitude, latitude, 0 from necur_sector_c");
        }

        // 扇区"oid:基站:经度:PN"，名称为oid
        private static void Cells(int city, int vendor, int version, double lat, params string[] cells)
        {
            // Each spec splits on ':' into oid, station, longitude and PN; the latitude is shared
            // by the whole city.
            foreach (string[] c in cells.Select(c => c.Split(':')))
            {
                // The station insert is guarded by not exists, so a station named by several
                // sectors is created once; sid is '1382' followed by the city id and nid is the
                // city id. Invariant culture keeps the decimal point in longitudes such as
                // 113.300.
                TestDatabase.Execute(
                    string.Format(CultureInfo.InvariantCulture, "insert into necur_bts_c (oid, lc_name, city_id, related_bsc, sid, nid, longitude, latitude) select '{0}','{0}',{1},'BSC1','1382{1}','{1}',{2},{3} " +
                        "where not exists (select 1 from necur_bts_c where oid = '{0}')", c[1], city, c[2], lat),
                    string.Format(CultureInfo.InvariantCulture, "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts, vendor_id, version_id, pn, longitude, latitude) values ('{0}','{0}',{1},'BSC1','{2}',{3},{4},{5},{6},{7})",
                        c[0], city, c[1], vendor, version, c[3], c[2], lat));
            }
        }

        // 载频级邻区"S1>S3:0"（S1.1的第0个邻区S3.1），目标PN为扇区的PN，可用"S2>S6:0:20"另给
        private static void Adj(string table, string day, params string[] relations)
        {
            // Splitting on both '>' and ':' gives source, target, neighbour number and an optional
            // target PN.
            foreach (string[] r in relations.Select(r => r.Split('>', ':')))
            {
                // Carrier oids are the sector oid plus '.1' on frequency 283 with handoff method
                // 1. The self-join copies city, station and PN from the current sectors, so a spec
                // naming a missing sector inserts nothing. Without a fourth field the target PN is
                // the SQL expression b.pn, the target's own PN.
                TestDatabase.Execute(string.Format("insert into {0} (oid, time_stamp, city_id, related_bsc, related_bts, related_sector, carr_freq, pn, adj_no, ho_method, " +
                    "tgt_oid, tgt_related_bsc, tgt_related_bts, tgt_related_sector, tgt_carr_freq, tgt_pn) " +
                    "select a.oid || '.1', '{1} 00:00:00', a.city_id, 'BSC1', a.related_bts, a.oid, 283, a.pn, {4}, 1, b.oid || '.1', 'BSC1', b.related_bts, b.oid, 283, {5} " +
                    "from necur_sector_c a, necur_sector_c b where a.oid = '{2}' and b.oid = '{3}'",
                    table, day, r[0], r[1], r[2], r.Length > 3 ? r[3] : "b.pn"));
            }
        }

        // 华为的载频切换次数"S1>S4:300"，2010-06-01 10点
        private static void HwSwitches(params string[] switches)
        {
            foreach (string[] s in switches.Select(s => s.Split('>', ':')))
            {
                // Each count lands in hour 10 of 06-01, city 1, as column F0001 of the vendor-1
                // carrier handover table.
                TestDatabase.Execute(string.Format("insert into perf_adjcarr_1x_c_hw_v6_3 (oid, related_sector, carr_freq, tgt_oid, tgt_related_sector, tgt_carr_freq, city_id, start_time, s_hour, F0001) " +
                    "values ('{0}.1','{0}',283,'{1}.1','{1}',283,1,'2010-06-01 10:00:00',10,{2})", s[0], s[1], s[2]));
            }
        }

        private static object Call(string service, string method, params string[] args)
        {
            // Arguments travel as strings, including numbers, flags and key=value lists.
            return Program.Call(service, method, args);
        }

        private static DataTable[] Optimize(string filter, string vendor, string version, string para)
        {
            // Fixes the data day and analysis period to 06-01; the assertions read table 1 as the
            // suggested changes and table 2 as the adjusted neighbour list.
            return ((DataTable[])Call("INeiCellOptim", "NeiOptimize", filter, vendor, version, Day, Time, "-", para));
        }

        private static string[] Rows(DataTable table, params string[] columns)
        {
            // Joins the chosen columns of each row with ':' in the table's row order, so
            // assertions on Rows also check order.
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c => r[c].ToString()))).ToArray();
        }

        private static string[] Sorted(DataTable table, params string[] columns)
        {
            // Ordinal sort for results whose row order is not asserted.
            return Rows(table, columns).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        // S1.1配了S3.1、S5.1、S6.1；切换次数S4最多（300+100），S5只有1次且在20公里外
        private static void S1NeighboursAndSwitches()
        {
            Adj("para_adjcarrsf_1x_c_hw_v6", Day, "S1>S3:0", "S1>S5:1", "S1>S6:2");
            HwSwitches("S1>S3:100", "S1>S4:300", "S1>S5:1", "S1>S6:99");
            // A second hour for S1>S4 brings it to 400 of S1's 100 + 300 + 1 + 99 + 100 = 600
            // handovers.
            TestDatabase.Execute("insert into perf_adjcarr_1x_c_hw_v6_3 (oid, related_sector, carr_freq, tgt_oid, tgt_related_sector, tgt_carr_freq, city_id, start_time, s_hour, F0001) " +
                "values ('S1.1','S1',283,'S4.1','S4',283,1,'2010-06-01 11:00:00',11,100)");
        }

        [Fact]
        public void NeiOptimizeAddsTheCellWithMostHandoversAndRemovesNeighboursPastTheMaximum()
        {
            S1NeighboursAndSwitches();

            DataTable[] result = Optimize("CityID=1", "1", "6", Para);
            // With MaxAdjCount 3 the list fills with same-site S2, then S4, then existing S3 moved
            // to level 2. S6 falls past the limit, and S5, with one handover at 20 km, is removed
            // on the handover count.
            Assert.Equal(new[] { "S2.1:新增:0:同站扇区强制增设置邻区", "S4.1:新增:1:因为切换次数因素增加新邻区", "S3.1:更新:2:调整邻区优先级",
                "S6.1:删除:-1:因为超出最大邻区数量而删除原邻区", "S5.1:删除:-1:因为切换次数因素删除原邻区" },
                Rows(result[1], "tgtCarrOid", "updateType", "newLevel", "Remark"));
            // switchRate is 400 / 600 = 0.6666667, and distance is the 2.05 km from S1 to S4.
            Assert.Equal("S4:400:0.6666667:2.05", Rows(result[1], "tgtOid", "switchAtt", "switchRate", "distance")[1]);
            // 同站的S2.1带S2自己的PN
            Assert.Equal("S2:24:283", Rows(result[1], "tgtOid", "tgtPn", "tgtCarrFreq")[0]);
            // 调整后的邻区列表：同站、新增、保留
            Assert.Equal(new[] { "S2:0", "S4:1", "S3:2" }, Rows(result[2], "tgtOid", "newLevel"));
            // Vendor and version 0 are rejected before any analysis.
            Assert.Equal("分析的厂商和版本不能为空", Inner(() => Optimize("CityID=1", "0", "0", Para)).Message);
            // 切换次数表读不了时分析出错，不返回只有原始邻区的结果
            TestDatabase.Execute("drop table perf_adjcarr_1x_c_hw_v6_3");
            // After the counter table is dropped, the call raises an error whose message names
            // that table.
            Assert.Contains("perf_adjcarr_1x_c_hw_v6_3", Inner(() => Optimize("CityID=1", "1", "6", Para)).Message);
        }

        [Fact]
        public void TheModuleOptimisesTheFilteredCellsWithTheSettingsFile()
        {
            S1NeighboursAndSwitches();

            // AdjOptiSetting.xml：最多20个邻区，没有因数量删除的，S6、S5只调整优先级
            ResultsCollection results = Program.Flow(new[] { "GlobalAdjOptimize" },
                new[] { "--ObjectFilter", "CityID=1;CellOid=S1", "--AnalysisTime", Time, "--DataTimeStamp", Day });
            // The flow returns one DataSet result per executed module; the first module's tables
            // are the original and the suggested lists.
            DataTable[] tables = ((DataSetResultUnit)results[results.ExecutedModules[0]]).Content.Tables.Cast<DataTable>().ToArray();
            Assert.Equal(new[] { "原始邻区", "邻区调整建议" }, tables.Select(t => t.TableName));
            // Sorted because the original list's order is not checked; it holds S1's configured
            // S3, S5 and S6.
            Assert.Equal(new[] { "S3", "S5", "S6" }, Sorted(tables[0], "tgtOid"));
            // Here S6 and S5 stay as updates at levels 3 and 4 instead of being deleted.
            Assert.Equal(new[] { "S2:新增:0", "S4:新增:1", "S3:更新:2", "S6:更新:3", "S5:更新:4" }, Rows(tables[1], "tgtOid", "updateType", "newLevel"));

            // 没有选小区时不分析
            results = Program.Flow(new[] { "GlobalAdjOptimize" }, new[] { "--ObjectFilter", "CityID=1", "--AnalysisTime", Time, "--DataTimeStamp", Day });
            // A filter without CellOid yields a DataSet with no tables.
            Assert.Empty(((DataSetResultUnit)results[results.ExecutedModules[0]]).Content.Tables);
        }

        [Fact]
        public void ImportantRelationsAreInsertedQueriedCheckedUpdatedAndDeleted()
        {
            const string s1 = "Oid=S1.1;RelatedSector=S1;CarrFreq=283;CityId=1";
            // Each relation is given as key=value specs for the source and target carriers, plus a
            // remark.
            Assert.True((bool)Call("IImportantAdjRelations", "Insert", s1, "Oid=S3.1;RelatedSector=S3;CarrFreq=283;CityId=1", "重要"));
            Assert.True((bool)Call("IImportantAdjRelations", "Insert", s1, "Oid=T1.1;RelatedSector=T1;CarrFreq=283;CityId=2", "市际"));
            // province_id is 20 for both; the target in city 2 gets border_type 2, the one in city
            // 1 border_type 0.
            Assert.Equal(new[] { "S1.1:S3.1:20:1:0:S3:16:L00605:重要", "S1.1:T1.1:20:2:2:T1:12:L00605:市际" },
                Sorted((DataTable)Call("IImportantAdjRelations", "Query", "1", "-", "-"), "oid", "tgt_oid", "province_id", "tgt_city_id", "border_type", "tgt_related_sector", "tgt_pn", "level_id", "remark"));

            // 昨天的邻区表中只配了S3.1：T1.1漏配
            Adj("para_adjcarrsf_1x_c_hw_v6", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), "S1>S3:0");
            // The lost-neighbour check reads yesterday's neighbour table by the system clock, so
            // the rows above use DateTime.Today. S3.1 is configured there and T1.1 is not; T1.1 is
            // in another city of the same province.
            Assert.Equal(new[] { "S1.1:T1.1:省内边界" }, Rows((DataTable)Call("IImportantAdjRelations", "QueryLostInAdjListForUIGrid", "1", "1", "CityID=1", "-"), "oid", "tgt_oid", "BORDER_TYPE"));
            // 频点283上T1.1漏配，201上没有重要邻区
            Assert.Equal(new[] { "S1.1:T1.1" }, Rows((DataTable)Call("IImportantAdjRelations", "QueryLostInAdjListForUIGrid", "1", "1", "CityID=1", "283"), "oid", "tgt_oid"));
            // The frequency argument filters the relations: 283 finds T1.1 and 201 finds none.
            Assert.Empty(((DataTable)Call("IImportantAdjRelations", "QueryLostInAdjListForUIGrid", "1", "1", "CityID=1", "201")).Rows);

            Assert.True((bool)Call("IImportantAdjRelations", "Update", s1, "Oid=T1.1;RelatedSector=T1;CarrFreq=283;CityId=2", "市际边界", "false", "2"));
            // Update and Delete return false when no row matches, here the unknown S9.1.
            Assert.False((bool)Call("IImportantAdjRelations", "Update", "Oid=S9.1;RelatedSector=S9;CarrFreq=283;CityId=1", "Oid=T1.1;RelatedSector=T1;CarrFreq=283;CityId=2", "市际边界", "false", "2"));
            Assert.True((bool)Call("IImportantAdjRelations", "Delete", "1", "S1.1", "S3.1"));
            Assert.False((bool)Call("IImportantAdjRelations", "Delete", "1", "S1.1", "S9.1"));
            // After the update, T1.1's remark is the new text and is_extnbr is 0 from the "false"
            // argument; S3.1 is gone.
            Assert.Equal(new[] { "S1.1:T1.1:0:市际边界" }, Rows((DataTable)Call("IImportantAdjRelations", "Query", "1", "S1", "283"), "oid", "tgt_oid", "is_extnbr", "remark"));
        }

        [Fact]
        public void AdjChangeAlysComparesTheNeighboursOfTwoDays()
        {
            // 6月1日到2日：S1.1第0个邻区的切换方式2改为1，第1个邻区S5.1换成S4.1；S2.1新配S1.1；S6.1的邻区删除
            Adj("para_adjcarrsf_1x_c_hw_v6", Day, "S1>S3:0", "S1>S5:1", "S6>S1:0");
            Adj("para_adjcarrsf_1x_c_hw_v6", "2010-06-02", "S1>S3:0", "S1>S4:1", "S2>S1:0");
            // Only the 06-01 row of S1.1's first neighbour gets handoff method 2, so that
            // neighbour changes method while keeping target S3.1.
            TestDatabase.Execute("update para_adjcarrsf_1x_c_hw_v6 set ho_method = 2 where oid = 'S1.1' and adj_no = 0 and time_stamp = '2010-06-01 00:00:00'");

            DataSet result = (DataSet)Call("IAdjChangeAlys", "GetAdjChangeResult", "CityID=1", "tgt_oid,ho_method", "2010-06-02", Day);
            // S1.1 has two neighbours on both days; S2.1 has one on 06-02 and none on 06-01, so
            // its reference count is empty. S6.1, with neighbours only on 06-01, gets no count
            // row.
            Assert.Equal(new[] { "S1.1:2:2:是", "S2.1:1::是" }, Sorted(result.Tables["DTAdjStatNum"], "oid", "compDateAdjNum", "refDateAdjNum", "isChange"));
            Assert.Equal(new[] { "S1.1:0:S3.1:修改", "S1.1:1:S4.1:修改", "S2.1:0:S1.1:新增", "S6.1:0:S1.1:删除" },
                Sorted(result.Tables["DTAdjChangeResult"], "oid", "adjNo", "tgtOid", "chgType"));
            // Each changed compared column of a neighbour number becomes a detail row, here
            // ho_method as 切换方式 and tgt_oid as 目标载频.
            Assert.Equal(new[] { "S1.1:0:切换方式:2->1", "S1.1:1:目标载频:S5.1->S4.1" }, Sorted(result.Tables["DTAdjChangeDetail"], "oid", "adjNo", "paraName", "chgInfo"));

            DataTable track = (DataTable)Call("IAdjChangeAlys", "GetAdjChangeTrack", "S1", "S3", "ho_method", "startTime=2010-06-01;endTime=2010-06-02");
            // The track lists the ho_method of S1>S3 for each day in the period, oldest first: 2
            // then 1.
            Assert.Equal(new[] { "S1.1:S3.1:2", "S1.1:S3.1:1" }, Rows(track, "oid", "tgtOid", "paraValue"));
            Assert.Equal(new[] { new DateTime(2010, 6, 1), new DateTime(2010, 6, 2) }, track.Rows.Cast<DataRow>().Select(r => (DateTime)r["timeStamp"]));
            // A compare date with no neighbour rows raises an error naming that date.
            Assert.Equal("2010-06-03没有数据", Inner(() => Call("IAdjChangeAlys", "GetAdjChangeResult", "CityID=1", "-", "2010-06-03", Day)).Message);

            // 两个厂家的表：TORTAVIA的T1.1没有变化，华为小区的变化不被改掉
            Adj("para_adjcarr_1x_c_tortavia_v3", Day, "T1>T2:0");
            Adj("para_adjcarr_1x_c_tortavia_v3", "2010-06-02", "T1>T2:0");
            result = (DataSet)Call("IAdjChangeAlys", "GetAdjChangeResult", "CityID=1,2", "tgt_oid,ho_method", "2010-06-02", Day);
            // Both vendors' tables are compared in one call; T1.1's identical rows give 否 while
            // the city-1 changes still give 是.
            Assert.Equal(new[] { "S1.1:是", "S2.1:是", "T1.1:否" }, Sorted(result.Tables["DTAdjStatNum"], "oid", "isChange"));
        }

        [Fact]
        public void PNAnalysisFindsSamePnNeighboursPnErrorsAndThePilotIncrement()
        {
            // 同频表S1.1配S4.1（都是PN12），S2.1所配S6.1的PN为20（实际8）；异频表S3.1所配S5.1的PN为44（实际40）
            Adj("para_adjcarrsf_1x_c_hw_v6", Day, "S1>S4:0", "S2>S6:0:20");
            Adj("para_adjcarrdf_1x_c_hw_v6", Day, "S3>S5:0:44");

            // S1 and its configured neighbour S4 both use PN 12.
            Assert.Equal(new[] { "S1:S4:12:12" }, Rows((DataTable)Call("IPNAnalysis", "AdjSamePNCheck", "S1", "-", Day), "oid", "tgtOid", "pn", "adjPN"));
            // The configured tgt_pn is checked against the target sector's actual PN, in the
            // same-frequency and different-frequency tables alike.
            Assert.Equal(new[] { "S2:S6:20:8", "S3:S5:44:40" }, Sorted((DataTable)Call("IPNAnalysis", "PNErrorCheck", "CityID=1", Day), "oid", "tgtOid", "adjPN", "omcPN"));

            // TORTAVIA的PN增量在扇区参数表中，华为没有配置时为4
            TestDatabase.Execute("insert into para_sector_1x_c_tortavia_v6 (oid, time_stamp, city_id, pn, pn_inc) values ('T1','2010-06-01 00:00:00',2,12,3)");
            // T1's increment 3 comes from the vendor-2 sector parameter row stamped Day; S1 has no
            // such row and gets 4.
            Assert.Equal(3, Call("IPNAnalysis", "GetPilotInc", "T1", Day));
            Assert.Equal(4, Call("IPNAnalysis", "GetPilotInc", "S1", Day));
        }

        // S1的邻区S3，S3的邻区S6，S6的邻区S4
        private static PNPlanResult PlanS1(string radius)
        {
            Adj("para_adjcarrsf_1x_c_hw_v6", Day, "S1>S3:0", "S3>S6:0", "S6>S4:0");
            // Passes city 1, sector S1, the data day and the radius in metres; the remaining
            // arguments are the same for both PN-plan tests, with "0,4" as the reserved PNs.
            return (PNPlanResult)Call("IPNPlan", "PNPlanSector7", "1", "S1", Day, radius, "4", "8", "1", "2", "0,4");
        }

        [Fact]
        public void PNPlanAdvisesThePnReusedFarthestAway()
        {
            // S1的PN12也用于2.05公里外的S4：5倍半径（5公里）内为干扰；网内没有用的PN（复用距离0）不算干扰，建议其中的第一个PN32
            PNPlanResult plan = PlanS1("1000");
            // PN 12 is used twice (S1 and S4) at 2.05 km, inside 5 × 1000 m, so IsInterfere is 1;
            // PN 32 is unused in city 1, so its reuse count is 1 and its distance 0.
            Assert.Equal(new object[] { 12, 2, 2.05, 1, 32, 1, 0.0 }, new object[] { plan.CurPN, plan.CurPNReuseCount, plan.CurPNReuseDistance, plan.IsInterfere,
                plan.AdvicePN, plan.AdvicePNReuseCount, plan.AdvicePNReuseDistance });
            Assert.Empty(Rows(plan.DTPlanPNSameBorder, "oid", "pn", "distance"));

            // 新开扇区（S6东1公里）
            PNPlanResult plan8 = (PNPlanResult)Call("IPNPlan", "PNPlanSector8", "1", Day, "1000", "4", "113.34", "23.1", "8", "1", "2", "0,4");
            // A sector planned only by position gets PN 20, likewise with no reuse.
            Assert.Equal(new object[] { 20, 1, 0.0 }, new object[] { plan8.AdvicePN, plan8.AdvicePNReuseCount, plan8.AdvicePNReuseDistance });

            // S9 has a history row but no longitude or latitude, so the analysis refuses with this
            // message.
            TestDatabase.Execute("insert into ne_sector_c (oid, time_stamp, lc_name, city_id, related_bts, pn, is_indoor) values ('S9','2010-06-01 00:00:00','S9',1,'B9',44,0)");
            Assert.Equal("当前扇区经纬度为空！无法执行分析！", Inner(() => Call("IPNPlan", "PNPlanSector7", "1", "S9", Day, "1000", "4", "8", "1", "2", "[]")).Message);
        }

        [Fact]
        public void GlobalOptimisationRanksImportantRelationsAndChecksReversePriorities()
        {
            S1NeighboursAndSwitches();

            // S1.1->S5.1为重要邻区（权重0.6）：排在S3前面保留，S3因数量删除
            TestDatabase.Execute("insert into mod_para_imp_adj (city_id, oid, related_sector, carr_freq, tgt_oid) values (1,'S1.1','S1',283,'S5.1')");
            Assert.Equal(new[] { "S2.1:新增", "S4.1:新增", "S5.1:更新", "S3.1:删除", "S6.1:删除" },
                Rows(Optimize("CityID=1", "1", "6", Para + ";ImpCellWeight=0.6")[1], "tgtCarrOid", "updateType"));
            // Removing the row keeps the importance weight out of the calls below.
            TestDatabase.Execute("delete from mod_para_imp_adj");

            // 优先级只差1以内（最多5个邻区，差3以上才调整）：S3、S6、S5无需调整，只在调整后的列表中
            DataTable[] result = Optimize("CityID=1", "1", "6", Para.Replace("MaxAdjCount=3", "MaxAdjCount=5").Replace("MinPriorMargin=1", "MinPriorMargin=3"));
            // Table 1 holds only the rows that change; table 2 also lists the unchanged neighbours
            // as 无需调整.
            Assert.Equal(new[] { "S2:新增", "S4:新增", "S5:更新" }, Rows(result[1], "tgtOid", "updateType"));
            Assert.Equal(new[] { "S2:新增", "S4:新增", "S3:无需调整", "S6:无需调整", "S5:更新" }, Rows(result[2], "tgtOid", "updateType"));

            // 检查反向邻区优先级：S5.1配S1.1的优先级3小于14，S5.1不因切换次数删除，只因数量删除
            Adj("para_adjcarrsf_1x_c_hw_v6", Day, "S5>S1:3");
            // Without CheckReverseAdjPrior, S5.1 is removed on its handover count, as in the first
            // optimisation test.
            Assert.Equal("S5.1:删除:因为超出最大邻区数量而删除原邻区",
                Rows(Optimize("CityID=1", "1", "6", Para + ";CheckReverseAdjPrior=true")[1], "tgtCarrOid", "updateType", "Remark").Single(r => r.StartsWith("S5.1:")));
        }

        [Fact]
        public void EachVendorCountsItsHandoversAndSetsItsPriorities()
        {
            // TORTAVIA：软切换和硬切换次数相加
            Adj("para_adjcarr_1x_c_tortavia_v3", Day, "T1>T3:0");
            TestDatabase.Execute("insert into perf_adjcarr_1x_c_tortavia_v3_3 (oid, related_sector, tgt_oid, tgt_related_sector, city_id, start_time, s_hour, F0001, F0002) values " +
                "('T1.1','T1','T2.1','T2',2,'2010-06-01 10:00:00',10,150,50),('T1.1','T1','T3.1','T3',2,'2010-06-01 10:00:00',10,5,0)");
            // T2 has 150 soft and 50 hard handovers, 200 in all, and is added at level 0; existing
            // T3, with 5, moves to level 1.
            Assert.Equal(new[] { "T2.1:新增:0:200:150:50", "T3.1:更新:1:5:5:0" },
                Rows(Optimize("CityID=2", "2", "3", Para)[1], "tgtCarrOid", "updateType", "newLevel", "switchAtt", "soft_switch_times", "hard_switch_times"));

            // 阿朗：扇区级邻区，按切换比例分4级（>10%为0级，>1%为2级），A3的优先级2不变
            TestDatabase.Execute("insert into para_adjsector_1x_c_atl_v32 (oid, time_stamp, city_id, related_bts, pn, adj_no, adj_prior, tgt_oid, tgt_related_bts, tgt_pn) values ('A1','2010-06-01 00:00:00',3,'AB1',8,0,2,'A3','AB3',32)",
                "insert into perf_adjsector_1x_c_atl_v32_3 (oid, tgt_oid, city_id, start_time, s_hour, F0001) values ('A1','A2',3,'2010-06-01 10:00:00',10,400),('A1','A3',3,'2010-06-01 10:00:00',10,10)");
            // A2 carries 400 of A1's 410 handovers (about 97.6 %, above 0.1) and gets level 0; A3
            // carries 10 (about 2.4 %, above 0.01 but below 0.05) and gets level 2.
            DataTable[] alu = Optimize("CityID=3", "4", "32", Para + ";ATL_PriorStrategy=SwitchPercent;ATL_L0SwitchPercent=0.1;ATL_L1SwitchPercent=0.05;ATL_L2SwitchPercent=0.01");
            Assert.Equal(new[] { "A1:A2:新增:0" }, Rows(alu[1], "oid", "tgtOid", "updateType", "newLevel"));
            // A3 already has priority 2, so it appears only in the adjusted list, as 无需调整.
            Assert.Equal(new[] { "A2:新增:0", "A3:无需调整:2" }, Rows(alu[2], "tgtOid", "updateType", "newLevel"));

            // Vendor id 3 is refused as unknown.
            Assert.Equal("GlobalNeiOptimize 不支持未知厂商！", Inner(() => Optimize("CityID=1", "3", "1", Para)).Message);
        }

        [Fact]
        public void PnConflictsRuleOutPnsAndSamePnCellsAreFoundByType()
        {
            // 预留0、4；同站S2的24，与24相差不到8的20、28；邻区S3的16；oneway（S3的邻区S6）的8；twoway（S6的邻区S4）的12
            PNPlanResult plan = PlanS1("100");
            Assert.Equal(new[] { "0:预留PN", "12:存在twoway", "16:存在邻区同PN", "20:不满足同站扇区PN最小间隔", "24:存在同站同PN", "28:不满足同站扇区PN最小间隔", "4:预留PN", "8:存在oneway" },
                Sorted(plan.DTPNIndisposed, "pn", "remark"));
            // 半径100米：2.05公里复用不算干扰；没有复用的PN（复用距离0）也不算干扰，建议其中的第一个
            Assert.Equal(0, plan.IsInterfere);
            // Rows with isOK -1 and no remark are filtered out, leaving 32 as the only acceptable
            // candidate.
            Assert.Equal(new[] { "32:1:" }, Rows(plan.DTPNCandidate, "pn", "isOK", "remark").Where(r => !r.EndsWith(":-1:")).ToArray());

            // S1（PN12）周围5公里内PN相同或相差一个增量4的扇区
            Assert.Equal(new[] { "S3:16:上邻:1.02", "S4:12:相同:2.05", "S6:8:下邻:3.07" },
                Rows((DataTable)Call("IPNAnalysis", "SameAdjPNCheck", "S1", "全部", "4", Day, "5"), "oid", "pn", "type", "distance"));
            // The type filter 相同 keeps only S4, which has exactly S1's PN. The city-wide call
            // below measures in metres, so S1 to S4 shows as 2047.88.
            Assert.Equal(new[] { "S4:相同" }, Rows((DataTable)Call("IPNAnalysis", "SameAdjPNCheck", "S1", "相同", "4", Day, "5"), "oid", "type"));
            // 3000米内PN相同的扇区对
            Assert.Equal(new[] { "S1:S4:2047.88" }, Rows((DataTable)Call("IPNAnalysis", "SameAdjPNCheck", "CityID=1", "3000", Day), "OID", "相邻小区OID", "站距"));
        }

        private static Exception Inner(Func<object> call)
        {
            // Record.Exception returns null when the call does not throw, and Inner then returns
            // null.
            Exception ex = Record.Exception(call);
            // Peels nested TargetInvocationException layers so the assertions read the service's
            // own message.
            while (ex is TargetInvocationException)
                ex = ex.InnerException;
            return ex;
        }
    }
}
