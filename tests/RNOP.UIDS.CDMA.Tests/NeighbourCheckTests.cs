/*
 * Builds a fresh test database for each test: three cities of eight sectors each, one vendor per
 * city. Each test then inserts neighbour relations through small string-encoded helpers. It runs
 * the neighbour checks either directly by method name through Program.Call, or as analysis modules
 * through Program.Flow. Rows flattens each result table into sorted colon-joined strings, so
 * assertions compare contents regardless of row order. Every sector lies at latitude 23.1, so each
 * expected distance follows from the longitude offsets in Lon, where 0.01 of longitude gives 1.02
 * km.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 邻区检查（INeiCellOptim）：从call和flow执行；厂家按参数或地市的厂家（cfg_city_vendor）选择
    /// </summary>
    public class NeighbourCheckTests
    {
        /// <summary>
        /// The single analysis day; adjacency rows, sector snapshots and switch-count windows all
        /// use it, so rows stamped on another day fall outside the checks.
        /// </summary>
        private const string Day = "2010-06-01";

        // 小区的PN和经度（纬度都是23.1，经度每差0.01约1.02公里）：城市1华为S*、2 TORTAVIA T*、3阿朗A*
        private static readonly Dictionary<string, int> Pn = new Dictionary<string, int>
        {
            { "1", 10 }, { "2", 20 }, { "3", 10 }, { "4", 30 }, { "5", 10 }, { "6", 40 }, { "7", 40 }, { "8", 50 }
        };

        /// <summary>
        /// Indexed by the cell number parsed from a Pn key, so element 0 is unused; for example S5
        /// uses Lon[5]=0.2, sitting 0.2 east of S1, which the tests expect as 20.48 km.
        /// </summary>
        private static readonly double[] Lon = { 0, 0, 0.01, 0.02, 0.03, 0.2, 0.04, 0.05, 0.15 };

        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from
        /// TestDatabase.Create plus these rows and sees no data inserted by other tests.
        /// </summary>
        public NeighbourCheckTests()
        {
            TestDatabase.Create();
            // City 1 maps to vendor 1, city 2 to vendor 2 and city 3 to vendor 4; the loop below
            // rebuilds the same mapping from the prefix letter.
            TestDatabase.Execute("insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6),(2,2,3),(3,4,32)");
            foreach (string prefix in new[] { "S", "T", "A" })
            {
                // The prefix position gives the city, e.g. "T" is at index 1, so city 2 and vendor
                // 2.
                int city = "STA".IndexOf(prefix) + 1, vendor = new[] { 1, 2, 4 }[city - 1];
                foreach (KeyValuePair<string, int> cell in Pn)
                {
                    string oid = prefix + cell.Key;
                    // InvariantCulture keeps a decimal point in the SQL text whatever the current
                    // culture is.
                    string lon = (113.3 + Lon[int.Parse(cell.Key)]).ToString(CultureInfo.InvariantCulture);
                    // Each sector gets its own BTS named 'B' plus its oid (S1 gives BS1), and a
                    // BSC named 'BSC' plus its city id.
                    TestDatabase.Execute(
                        string.Format("insert into necur_bts_c (oid, lc_name, city_id, related_bsc, sid, nid, longitude, latitude) values ('B{0}','B{0}',{1},'BSC{1}','13824','{1}',{2},23.1)", oid, city, lon),
                        string.Format("insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts, vendor_id, pn, longitude, latitude) values ('{0}','{0}',{1},'BSC{1}','B{0}',{2},{3},{4},23.1)", oid, city, vendor, cell.Value, lon));
                }
            }
            // Copies the current sectors into the time-stamped sector table for the analysis day,
            // so checks that read history find the same PNs and coordinates.
            TestDatabase.Execute("insert into ne_sector_c (oid, time_stamp, lc_name, city_id, related_bsc, related_bts, vendor_id, pn, longitude, latitude) " +
                "select oid, '2010-06-01 00:00:00', lc_name, city_id, related_bsc, related_bts, vendor_id, pn, longitude, latitude from necur_sector_c");
        }

        // 载频级邻区（"S1>S2"为S1.1配S2.1为邻区，"S7>S6:45"邻区表中S6的PN为45），频点283
        private static void CarrAdj(string table, params string[] relations)
        {
            foreach (string relation in relations)
            {
                // "S7>S6:45" splits into S7, S6 and 45; without a ':' there are only two parts,
                // and the target PN comes from Pn.
                string[] parts = relation.Split('>', ':');
                string src = parts[0], tgt = parts[1];
                // The city comes from the source prefix and is used for the target as well; an
                // unknown cell number makes the Pn lookup throw KeyNotFoundException.
                int city = "STA".IndexOf(src[0]) + 1, tgtPn = parts.Length > 2 ? int.Parse(parts[2]) : Pn[tgt.Substring(1)];
                // Carrier oids are the sector oid plus ".1", both carriers are on frequency 283,
                // and the target vendor is 1.
                TestDatabase.Execute(string.Format("insert into {0} (oid, time_stamp, city_id, related_bsc, related_bts, related_sector, related_sector_lcname, carr_freq, pn, adj_no, is_extnbr, " +
                    "tgt_oid, tgt_city_id, tgt_related_bsc, tgt_related_bts, tgt_related_sector, tgt_related_sector_lcname, tgt_carr_freq, tgt_pn, tgt_vendor_id) values " +
                    "('{1}.1','2010-06-01 00:00:00',{3},'BSC{3}','B{1}','{1}','{1}',283,{4},1,0,'{2}.1',{3},'BSC{3}','B{2}','{2}','{2}',283,{5},1)",
                    table, src, tgt, city, Pn[src.Substring(1)], tgtPn));
            }
        }

        // 扇区级邻区（阿朗、TORTAVIA的L00611表）
        private static void SectorAdj(string table, params string[] relations)
        {
            foreach (string relation in relations)
            {
                string[] parts = relation.Split('>', ':');
                string src = parts[0], tgt = parts[1];
                int city = "STA".IndexOf(src[0]) + 1, tgtPn = parts.Length > 2 ? int.Parse(parts[2]) : Pn[tgt.Substring(1)];
                // Sector-level rows use the sector oid itself, with target vendor 4.
                TestDatabase.Execute(string.Format("insert into {0} (oid, time_stamp, city_id, lc_name, related_bsc, related_bts, pn, adj_no, is_extnbr, " +
                    "tgt_oid, tgt_lc_name, tgt_city_id, tgt_related_bsc, tgt_related_bts, tgt_pn, tgt_vendor_id) values " +
                    "('{1}','2010-06-01 00:00:00',{3},'{1}','BSC{3}','B{1}',{4},1,0,'{2}','{2}',{3},'BSC{3}','B{2}',{5},4)",
                    table, src, tgt, city, Pn[src.Substring(1)], tgtPn));
            }
        }

        /// <summary>
        /// Writes into the Huawei v6 sf carrier table, which most city-1 tests read; one test
        /// writes the df table directly through CarrAdj.
        /// </summary>
        private static void HwAdj(params string[] relations)
        {
            CarrAdj("para_adjcarrsf_1x_c_hw_v6", relations);
        }

        private static DataTable Call(string method, params string[] args)
        {
            // The result is cast to DataTable, so a method that returns anything else throws
            // InvalidCastException here.
            return (DataTable)Program.Call("INeiCellOptim", method, args);
        }

        private static Exception Error(string method, params string[] args)
        {
            // Record.Exception returns null when nothing is thrown. The loop unwraps reflection
            // wrappers so the returned message is the called method's own.
            Exception ex = Record.Exception(() => Call(method, args));
            while (ex is TargetInvocationException)
                ex = ex.InnerException;
            return ex;
        }

        private static ResultsCollection Flow(string modules, string filter, params string[] more)
        {
            // The object filter and a one-day analysis window come first; extra arguments such as
            // "--set" pairs are appended after them.
            return Program.Flow(modules.Split(','), new[] { "--ObjectFilter", filter, "--AnalysisTime", "StartDate=2010-06-01;EndDate=2010-06-01" }.Concat(more).ToArray());
        }

        // 每行为给定列的值，以":"连接，排序
        private static string[] Rows(DataTable table, params string[] columns)
        {
            // A DBNull cell becomes an empty string, which is why one expected row reads
            // "S7:S6::…" with no distance.
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c => r[c].ToString()))).OrderBy(s => s).ToArray();
        }

        private static DataTable[] Tables(ResultsCollection results, int module)
        {
            // The module index is a position in ExecutedModules, which the tests expect in the
            // order the modules were listed.
            return ((DataSetResultUnit)results[results.ExecutedModules[module]]).Content.Tables.Cast<DataTable>().ToArray();
        }

        [Fact]
        public void NeiCheckFlagsTheRelationsListedOnOneSideOnly()
        {
            // S1 and S2 list each other, while S2 lists S3 without S3 listing S2 back.
            HwAdj("S1>S2", "S2>S1", "S2>S3");
            // Marks S2.1→S3.1 as an imported relation, so only that row shows 是.
            TestDatabase.Execute("insert into mod_para_imp_adj (city_id, oid, related_sector, carr_freq, tgt_oid) values (1,'S2.1','S2',283,'S3.1')");

            // 正向缺失的行已换成缺的方向：S3应配S2
            Assert.Equal(new[] { "S1.1:S2.1:双向邻区:1.02:否", "S2.1:S1.1:双向邻区:1.02:否", "S2.1:S3.1:反向缺失:1.02:是", "S3.1:S2.1:正向缺失:1.02:否" },
                Rows(Call("NeiCheck", "CityID=1", Day, "-", "1", "6"), "oid", "tgtOid", "flag", "distance", "is_imp_adj"));
        }

        [Fact]
        public void OneWayCheckFindsANeighbourOfANeighbourWithTheSourcePn()
        {
            HwAdj("S1>S2", "S2>S3", "S2>S4");

            // S1 (PN10) reaches S3 (PN10) through S2, but S4 has PN30 and does not qualify; 2.05
            // km is the 0.02 offset from S1 to S3.
            Assert.Equal(new[] { "S1.1:S2.1:S3.1:10:10:2.05" }, Rows(Call("OneWayCheck", "CityID=1", "1", "6", Day, "-"), "oid", "oid1", "oid2", "pn", "pn2", "distance"));
        }

        [Fact]
        public void TwoWayCheckFindsTheThirdNeighbourWithTheSourcePn()
        {
            HwAdj("S1>S2", "S2>S4", "S4>S5");

            // S1→S2→S4→S5 ends at S5 with S1's PN 10; 20.48 km is the 0.2 offset from S1 to S5.
            Assert.Equal(new[] { "S1.1:S2.1:S4.1:S5.1:10:20.48" }, Rows(Call("TwoWayCheck", "CityID=1", "1", "6", Day, "-"), "oid", "oid1", "oid2", "oid3", "pn3", "distance"));
        }

        [Fact]
        public void AdjSamePNCheckFindsNeighboursWithTheCellsOwnPn()
        {
            HwAdj("S6>S7", "S1>S2", "S1>S3");

            // S6 and S7 share PN40 and S1 and S3 share PN10, while S1>S2 pairs 10 with 20; S6 and
            // S7 are 0.01 apart.
            Assert.Equal(new[] { "S1:S3:10:2.05", "S6:S7:40:1.02" }, Rows(Call("AdjSamePNCheck", "CityID=1", "-", Day, "1", "6"), "relatedSector", "tgtRelatedSector", "pn", "distance"));
        }

        [Fact]
        public void PNErrorCheckFindsNeighbourListsWithAnotherPnThanTheCell()
        {
            HwAdj("S7>S6:45", "S1>S2");

            // S7 lists S6 with PN 45 but the sector table says 40; S1>S2 matches its table PN and
            // is not reported.
            Assert.Equal(new[] { "S7:S6:45:40" }, Rows(Call("PNErrorCheck", "CityID=1", "-", Day, "1", "6"), "relatedSector", "tgtRelatedSector", "tgtPN1", "tgtPN2"));
        }

        [Fact]
        public void CheckLikelyPnInFixedRadiusFindsCellsWhosePnDiffersByTheDeviationNearby()
        {
            // S2(PN20)：PN10的S1、S3在1.02公里，S5在19公里；PN30的S4在2.05公里
            Assert.Equal(new[] { "S2:S1:20:10:1.02", "S2:S3:20:10:1.02", "S2:S4:20:30:2.05" },
                Rows(Call("CheckLikelyPnInFixedRadius", "CityID=1;CellOid=S2", "-", Day, "5", "10", "1"), "relatedSector", "tgtRelatedSector", "pn", "tgt_pn", "distance"));
            // 频点283：S3只有频点201的载频
            TestDatabase.Execute("insert into necur_carr_c (oid, city_id, related_sector, carr_freq) values ('S1.1',1,'S1',283),('S2.1',1,'S2',283),('S3.2',1,'S3',201),('S4.1',1,'S4',283)");
            // With frequency 283, S3 drops out because its only carrier is on 201, while S1 and S4
            // stay.
            Assert.Equal(new[] { "S2:S1:20:10:1.02", "S2:S4:20:30:2.05" },
                Rows(Call("CheckLikelyPnInFixedRadius", "CityID=1;CellOid=S2", "283", Day, "5", "10", "1"), "relatedSector", "tgtRelatedSector", "pn", "tgt_pn", "distance"));
        }

        [Fact]
        public void CheckAdjDistanceJudgesEachNeighbourByItsDistance()
        {
            // S2–S4 is 2.05 km, above 1500 m; S4–S5 is 17.41 km, above 10000 m; S7>S6 carries
            // PN45, which disagrees with the base data, so its distance stays empty.
            HwAdj("S2>S1", "S2>S4", "S4>S5", "S7>S6:45");

            // 最大站距1500米，异常距离10000米
            Assert.Equal(new[] { "S2:S1:1.02:正常", "S2:S4:2.05:超出最大距离。", "S4:S5:17.41:当前小区距离异常，请核查经纬度。", "S7:S6::目标小区数据与基础数据表不一致，无法核查。" },
                Rows(Call("CheckAdjDistance6", "CityID=1", "-", Day, "1500", "10000", "1"), "related_sector", "tgt_related_sector", "distance", "result"));
        }

        [Fact]
        public void CheckAdjCellsWithSameOidFindsCellsListedAsTheirOwnNeighbour()
        {
            HwAdj("S8>S8", "S1>S2");

            // S1>S2 has different ends, so only S8's relation to itself is reported.
            Assert.Equal(new[] { "S8.1:S8.1" }, Rows(Call("CheckAdjCellsWithSameOid5", "1", "0", "[]", "1", Day), "oid", "tgtOid"));
        }

        [Fact]
        public void SwitchTimesOfCellPairsSumTheHoursOfTheAnalysisTime()
        {
            // For S1.1→S2.1 the 10:00 and 11:00 rows of the day give 30+20=50, and the 99 on the
            // next day is excluded; S2.1→S1.1 (7) is left out because it is not in the pair file.
            TestDatabase.Execute("insert into perf_adjcarr_1x_c_hw_v6_3 (oid, related_sector, tgt_oid, tgt_related_sector, city_id, start_time, s_hour, F0001) values " +
                "('S1.1','S1','S2.1','S2',1,'2010-06-01 10:00:00',10,30),('S1.1','S1','S2.1','S2',1,'2010-06-01 11:00:00',11,20)," +
                "('S1.1','S1','S2.1','S2',1,'2010-06-02 10:00:00',10,99),('S2.1','S2','S3.1','S3',1,'2010-06-01 10:00:00',10,5),('S2.1','S2','S1.1','S1',1,'2010-06-01 10:00:00',10,7)");
            string pairs = Path.GetTempFileName();
            // A tab-separated pair file with a header row naming the oid and tgt_oid columns.
            File.WriteAllText(pairs, "oid\ttgt_oid\nS1.1\tS2.1\nS2.1\tS3.1\n");

            Assert.Equal(new[] { "S1.1:S2.1:50", "S2.1:S3.1:5" },
                Rows(Call("QuerySwitchTimesOnPair", "1", pairs, "StartDate=2010-06-01;EndDate=2010-06-01", "0", "1"), "oid", "tgt_oid", "switch_times"));

            // 增强的OneWay检查带上链上两对邻区的切换次数
            HwAdj("S1>S2", "S2>S3");
            // Both switch counts come from the earlier data: 50 for S1.1→S2.1 and 5 for S2.1→S3.1.
            Assert.Equal(new[] { "S1.1:S2.1:S3.1:50:5" }, Rows(Call("OneWayCheckEnhanced", "CityID=1", "1", Day, "-", "0", "StartDate=2010-06-01;EndDate=2010-06-01"),
                "oid", "oid1", "oid2", "oid_oid1_switch_cnt", "oid1_oid2_switch_cnt"));
            // S1.1经S2.1、S4.1两条链到S3.1：两行的WayCount都是2
            HwAdj("S1>S4", "S4>S3");
            // The added chain S1→S4→S3 ends at the same PN10 cell S3, so both chains report
            // WayCount 2.
            Assert.Equal(new[] { "S1.1:S2.1:S3.1:2", "S1.1:S4.1:S3.1:2" }, Rows(Call("OneWayCheckEnhanced", "CityID=1", "1", Day, "-", "0", "StartDate=2010-06-01;EndDate=2010-06-01"),
                "oid", "oid1", "oid2", "WayCount"));
        }

        [Fact]
        public void AddedSectorNeighboursAreCheckedWithoutTheRemovedOnes()
        {
            // 阿朗扇区级：新增A1>A2，网中A2>A3>A5（A1、A3、A5的PN都是10），删除的邻区与链无关
            SectorAdj("para_adjsector_1x_c_atl_v32", "A2>A3", "A3>A5");
            string added = Path.GetTempFileName(), removed = Path.GetTempFileName();
            File.WriteAllText(added, "oid\tpn\ttgtOid\ttgtPn\nA1\t10\tA2\t20\n");
            File.WriteAllText(removed, "oid\ttgtOid\nA4\tA1\n");
            // Each call re-invokes the mocking entry with the two files, so rewriting the removed
            // file changes later results.
            Func<string, DataTable> mock = check => (DataTable)Program.Call("AdjMocking", "CreateInstance", new[] { "3", "4", "0", "--then", check, added, removed, Day });

            // A1 (PN10) is added toward A2, and the network's A2>A3 reaches A3, which also has
            // PN10.
            Assert.Equal(new[] { "A1:A2:A3" }, Rows(mock("CheckOneWay"), "relatedSector", "relatedSector1", "relatedSector2"));
            // The two-way chain continues to A5, which also has PN10.
            Assert.Equal(new[] { "A1:A2:A3:A5" }, Rows(mock("CheckTwoWay"), "relatedSector", "relatedSector1", "relatedSector2", "relatedSector3"));
            // 删除了A2>A3：经过它的链不算
            File.WriteAllText(removed, "oid\ttgtOid\nA2\tA3\n");
            Assert.Empty(mock("CheckOneWay").Rows);
            Assert.Empty(mock("CheckTwoWay").Rows);
            // 没有选小区时查城市的全部邻区
            Assert.Equal(new[] { "A2:A3", "A3:A5" }, Rows(((DataTable[])Program.Call("AdjMocking", "CreateInstance", new[] { "3", "4", "0", "--then", "Query", "CityID=3", Day, "-", "32" }))[0], "oid", "tgtOid"));
        }

        [Fact]
        public void TheModulesCheckTheCitysVendor()
        {
            // One shared set of relations feeds all seven modules.
            HwAdj("S1>S2", "S2>S1", "S2>S3", "S2>S4", "S4>S5", "S6>S7", "S7>S6:45");

            ResultsCollection results = Flow("AdjQuery,OneWayCheck,TwoWayCheck,AdjSamePNCheck,PNErrorCheck,PNErrorByDistance,AdjParaCheck", "CityID=1");
            Assert.Equal(7, results.ExecutedModules.Count);
            // The three one-way relations S2>S3, S2>S4 and S4>S5 each yield a reverse-missing row
            // and a forward-missing row; S6>S7 and S7>S6 make a mutual pair.
            Assert.Equal(new[] { "S2.1:S3.1:反向缺失", "S2.1:S4.1:反向缺失", "S3.1:S2.1:正向缺失", "S4.1:S2.1:正向缺失", "S4.1:S5.1:反向缺失", "S5.1:S4.1:正向缺失" },
                Rows(Tables(results, 0)[0], "oid", "tgtOid", "flag").Where(r => r.EndsWith("缺失")).ToArray());
            Assert.Equal(new[] { "S1.1:S2.1:S3.1" }, Rows(Tables(results, 1)[0], "oid", "oid1", "oid2"));
            Assert.Equal(new[] { "S1.1:S2.1:S4.1:S5.1" }, Rows(Tables(results, 2)[0], "oid", "oid1", "oid2", "oid3"));
            // S7>S6 is kept because both sides have PN40 in the sector table, even though the
            // listed target PN is 45.
            Assert.Equal(new[] { "S6:S7" }, Rows(Tables(results, 3)[0], "relatedSector", "tgtRelatedSector"));
            Assert.Equal(new[] { "S7:S6:45:40" }, Rows(Tables(results, 4)[0], "relatedSector", "tgtRelatedSector", "tgtPN1", "tgtPN2"));
            // 5公里内同PN：S3与S1（S5在20公里外），S7与S6
            Assert.Equal(new[] { "S3:S1:2.05", "S7:S6:1.02" }, Rows(Tables(results, 5)[0], "relatedSector", "tgtRelatedSector", "distance"));
            // 邻区参数一致性检查在代码中已废弃，返回空表
            Assert.Empty(Tables(results, 6));
        }

        [Fact]
        public void EachVendorReadsItsOwnAdjacencyTable()
        {
            // TORTAVIA city 2 gets both carrier-level and sector-level tables; Alcatel city 3 only
            // the sector-level one.
            CarrAdj("para_adjcarr_1x_c_tortavia_v3", "T1>T2", "T2>T3");
            SectorAdj("para_adjsector_1x_c_tortavia_v3", "T1>T2", "T2>T3", "T2>T1");
            SectorAdj("para_adjsector_1x_c_atl_v32", "A1>A2", "A2>A1", "A2>A3", "A1>A3");

            // TORTAVIA载频级（有载频oid），阿朗扇区级
            Assert.Equal(new[] { "T1.1:T2.1:T3.1" }, Rows(Tables(Flow("OneWayCheck", "CityID=2"), 0)[0], "oid", "oid1", "oid2"));
            Assert.Equal(new[] { "A1:A2:A3" }, Rows(Tables(Flow("OneWayCheck", "CityID=3"), 0)[0], "relatedSector", "relatedSector1", "relatedSector2"));
            // Of the Alcatel relations only A1>A3 joins two PN10 cells.
            Assert.Equal(new[] { "A1:A3:10" }, Rows(Tables(Flow("AdjSamePNCheck", "CityID=3"), 0)[0], "relatedSector", "tgtRelatedSector", "pn"));
            // Restricting the cells to A1 and A3 still keeps their pair.
            Assert.Equal(new[] { "A1:A3:10" }, Rows(Tables(Flow("AdjSamePNCheck", "CityID=3;CellOid=A1,A3"), 0)[0], "relatedSector", "tgtRelatedSector", "pn"));
            Assert.Equal(new[] { "A1:A2:双向邻区", "A1:A3:反向缺失", "A2:A1:双向邻区", "A2:A3:反向缺失", "A3:A1:正向缺失", "A3:A2:正向缺失" },
                Rows(Call("NeiCheck", "CityID=3", Day, "-", "4", "32"), "relatedSector", "tgtRelatedSector", "flag"));
            // TORTAVIA的扇区级检查读L00611表：T2也配了T1
            Assert.Equal(new[] { "T1:T2:T3" }, Rows(Call("OneWayCheckOnTORTAVIASector", "CityID=2", Day, "0"), "relatedSector", "relatedSector1", "relatedSector2"));

            // 跨厂家：S2所配的邻区，和网中各厂家（cfg_city_vendor的厂家，名称在cfg_vendor）配了S2的邻区；正向缺失的行已换成缺的方向：S2应配T1
            TestDatabase.Execute("insert into cfg_vendor (vendor_id, lc_name) values (1,'华为'),(2,'TORTAVIA'),(4,'阿朗')");
            HwAdj("S2>S1", "S2>S3");
            CarrAdj("para_adjcarr_1x_c_tortavia_v3", "T1>S2");
            // S2 lists S1 and S3, but neither lists S2 back; T1 lists S2 in the TORTAVIA table, so
            // S2 is reported as missing T1.
            Assert.Equal(new[] { "S2:S1:反向缺失", "S2:S3:反向缺失", "S2:T1:正向缺失" },
                Rows(Call("QueryAdjRelationWithCrossVendor", "S2", Day, "true", "0", "-"), "relatedSector", "tgtRelatedSector", "flag"));
            // A1 and A2 both list A3, but A3 lists neither of them.
            Assert.Equal(new[] { "A3:A1:正向缺失", "A3:A2:正向缺失" },
                Rows(Call("QueryAdjRelationWithCrossVendor", "A3", Day, "true", "0", "-"), "relatedSector", "tgtRelatedSector", "flag"));
            // 按目标基站和扇区查邻区
            Assert.Equal(new[] { "S2.1:S1.1" }, Rows(Call("QueryAdjCellsByTargetNe", "1", "0", "1", "-", "-", "BS1", "S1", "-", Day, "-", "-"), "oid", "tgt_oid"));

            // City 4 has no cfg_city_vendor row and no sectors.
            Assert.Equal("NeiOptimize 不支持未知厂商！", Error("OneWayCheck", "CityID=4", "3", "1", Day, "-").Message);
            // Vendor and version 0 are rejected before anything is queried.
            Assert.Equal("分析的厂商和版本不能为空", Error("NeiCheck", "CityID=1", Day, "-", "0", "0").Message);
            // A DistrictID-only filter gives no city or cell range.
            Assert.Equal("分析的网元范围不能为空", Error("PNErrorCheck", "DistrictID=1", "-", Day, "1", "6").Message);
        }

        [Fact]
        public void OneWayAndTwoWayChecksFollowOnlyChainsAwayFromTheSourceOnTheChosenFrequency()
        {
            // S6、S7互为邻区且PN都是40：回到自己的链不算；S8.1的PN为0、S2.1所配S6.1的PN为0，不参与；S1.2在频点201
            HwAdj("S6>S7", "S7>S6", "S1>S2", "S2>S3", "S2>S4", "S4>S5", "S2>S6:0");
            // Carriers on 201 and the PN0 source S8.1 are inserted directly, since CarrAdj always
            // uses 283 and a non-zero source PN.
            TestDatabase.Execute("insert into para_adjcarrsf_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, carr_freq, pn, tgt_oid, tgt_related_sector, tgt_carr_freq, tgt_pn) values " +
                "('S1.2','2010-06-01 00:00:00',1,'S1',201,10,'S2.2','S2',201,20),('S2.2','2010-06-01 00:00:00',1,'S2',201,20,'S3.2','S3',201,10)," +
                "('S8.1','2010-06-01 00:00:00',1,'S8',283,0,'S2.1','S2',283,20)");

            // With "-" chains on both frequencies are reported; with "283" the 201 chain drops
            // out.
            Assert.Equal(new[] { "S1.1:S2.1:S3.1", "S1.2:S2.2:S3.2" }, Rows(Call("OneWayCheck", "CityID=1", "1", "6", Day, "-"), "oid", "oid1", "oid2"));
            Assert.Equal(new[] { "S1.1:S2.1:S3.1" }, Rows(Call("OneWayCheck", "CityID=1", "1", "6", Day, "283"), "oid", "oid1", "oid2"));
            // 两跳同PN的S3不是TwoWay，三跳的S5是
            Assert.Equal(new[] { "S1.1:S2.1:S4.1:S5.1" }, Rows(Call("TwoWayCheck", "CityID=1", "1", "6", Day, "283"), "oid", "oid1", "oid2", "oid3"));
            // Neither S2 (PN20) nor S4 (PN30) has a three-hop chain ending at a cell with its own
            // PN.
            Assert.Empty(Call("TwoWayCheck", "CityID=1;CellOid=S2,S4", "1", "6", Day, "283").Rows);
        }

        [Fact]
        public void SamePnChecksReadBothHuaweiTablesAndLeaveOutTheCellItself()
        {
            // S8>S8 and S1>S3 go into the sf table; S6>S7 and S5>S5 go into the df table.
            HwAdj("S8>S8", "S1>S3");
            CarrAdj("para_adjcarrdf_1x_c_hw_v6", "S6>S7", "S5>S5");

            // 自身邻区不是同PN邻区，异频表也核查；自身邻区由CheckAdjCellsWithSameOid找出（只查同频表）
            Assert.Equal(new[] { "S1:S3", "S6:S7" }, Rows(Call("AdjSamePNCheck", "CityID=1", "-", Day, "1", "6"), "relatedSector", "tgtRelatedSector"));
            // S5 is requested, but its relation to itself is only in the df table, so just S8.1 is
            // found.
            Assert.Equal(new[] { "S8.1:S8.1" }, Rows(Call("CheckAdjCellsWithSameOid5", "1", "0", "S8,S5", "1", Day), "oid", "tgtOid"));
        }

        [Fact]
        public void SamePnByDistanceTakesTheRadiusOfTheModuleConfiguration()
        {
            // PN10：S1、S3相距2.05公里，S5在20公里外；PN40：S6、S7相距1.02公里
            Assert.Equal(new[] { "S3:S1:2.05", "S7:S6:1.02" }, Rows(Tables(Flow("PNErrorByDistance", "CityID=1"), 0)[0], "relatedSector", "tgtRelatedSector", "distance"));
            // A radius of 2 km drops the 2.05 km S3–S1 pair.
            Assert.Equal(new[] { "S7:S6:1.02" }, Rows(Tables(Flow("PNErrorByDistance", "CityID=1", "--set", "PNErrorByDistance.AREA=2"), 0)[0], "relatedSector", "tgtRelatedSector", "distance"));
            // At 30 km the S5 pairs appear: 0.2 from S1 gives 20.48 km and 0.18 from S3 gives
            // 18.43 km.
            Assert.Equal(new[] { "S3:S1:2.05", "S5:S1:20.48", "S5:S3:18.43", "S7:S6:1.02" },
                Rows(Tables(Flow("PNErrorByDistance", "CityID=1", "--set", "PNErrorByDistance.AREA=30"), 0)[0], "relatedSector", "tgtRelatedSector", "distance"));
        }
    }
}
