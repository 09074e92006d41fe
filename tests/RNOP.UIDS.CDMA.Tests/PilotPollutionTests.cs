/*
 * Drives the pilot pollution calculator, the PilotPollution flow module and the network coverage
 * calculator through Program.Call and Program.Flow, each test on a fresh database. The constructor
 * seeds one city, two sites, seven sectors and the table of normal and abnormal CFC values, and
 * creates the raw 1X and DO record tables. Each test then inserts its own records, either through
 * OneX and Do, which repeat one row a given number of times, or through plain inserts. Results
 * come back as untyped objects, and Values turns them into string-to-float maps so that a whole
 * result can be compared in one assertion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.BLL.GIS;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 导频污染（IPilotPollutionFactory、模块PilotPollution）和全网覆盖分析（INetCoveringAnalysisFactory）：
    /// 华为V6的话单（1X表cdl_raw_1x_1_hwv6，DO表cdl_raw_do_1_hwv6），城市1
    /// </summary>
    public class PilotPollutionTests
    {
        /// <summary>
        /// Analysis window handed to every calculator and module call; every record inserted in
        /// this class has a call start time inside it.
        /// </summary>
        private const string Time = "StartDate=2010-06-01;EndDate=2010-06-02";

        /// <summary>
        /// Target columns for OneX: twelve fixed columns, then the five pilot strengths and the
        /// five active-set flags, in the order OneX's select supplies them.
        /// </summary>
        private const string OneXColumns = "(call_start_time, s_hour, city_id, init_site_oid, init_sector_oid, last_sector_oid, last_site_oid, last_bsc_oid, " +
            "grid_row, grid_col, call_len, cfc, last_pilot_str1, last_pilot_str2, last_pilot_str3, last_pilot_str4, last_pilot_str5, " +
            "last_pilot_inas1, last_pilot_inas2, last_pilot_inas3, last_pilot_inas4, last_pilot_inas5)";

        /// <summary>
        /// Target columns for Do: seven fixed columns, then five pilot strengths and five pilot-set
        /// flags, matching Do's select.
        /// </summary>
        private const string DoColumns = "(call_start_time, s_hour, init_bsc_oid, init_site_oid, init_sector_oid, grid_row, grid_col, " +
            "last_do_pilot_str1, last_do_pilot_str2, last_do_pilot_str3, last_do_pilot_str4, last_do_pilot_str5, " +
            "last_do_pilotset1, last_do_pilotset2, last_do_pilotset3, last_do_pilotset4, last_do_pilotset5)";

        // 城市1（栅格左上角113.25,23.15），华为V6；站B1（113.33,23.14）的S1、S2，站B2（113.27,23.13）的S3；CFC 9为非正常释放
        public PilotPollutionTests()
        {
            // xUnit builds a new instance for each test, and Create opens a new temporary database
            // each time, so rows from other tests never reach these results.
            TestDatabase.Create();
            // CFC 1 is seeded as normal and 9 as abnormal (is_normal 0), which the *cfc
            // percentages below rely on; the raw tables include pilot cell id and sector id
            // columns that no insert in this class fills.
            TestDatabase.Execute(
                "insert into cfg_city (city_id, city_name, lon_left_top, lat_left_top) values (1, '广州', 113.25, 23.15)",
                "insert into cfg_city_vendor values (1, 1, 6)",
                "insert into cdl_cfg_table_citymapping values (1, 1)",
                "insert into cdl_cfg_cfc_values (vendor_id, cfc_value, is_normal) values (1, 1, 1), (1, 9, 0)",
                "insert into necur_bts_c (oid, lc_name, city_id, related_bsc, longitude, latitude) values ('B1','天河',1,'BSC1',113.33,23.14), ('B2','越秀',1,'BSC1',113.27,23.13)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts) values " +
                "('S1','天河1',1,'BSC1','B1'), ('S2','天河2',1,'BSC1','B1'), ('S3','越秀1',1,'BSC1','B2'), ('S4','越秀2',1,'BSC1','B2'), ('S5','越秀3',1,'BSC1','B2'), ('S6','越秀4',1,'BSC1','B2'), ('S7','越秀5',1,'BSC1','B2')",
                "create table cdl_raw_1x_1_hwv6 (call_start_time datetime, s_hour integer, city_id integer, init_bsc_oid text, init_site_oid text, " +
                "init_sector_oid text, last_sector_oid text, last_site_oid text, last_bsc_oid text, init_carr_freq integer, last_carr_freq integer, " +
                "service_type integer, call_type integer, call_len real, cfc integer, grid_row integer, grid_col integer, " +
                "last_pilot_str1 integer, last_pilot_str2 integer, last_pilot_str3 integer, last_pilot_str4 integer, last_pilot_str5 integer, " +
                "last_pilot_inas1 integer, last_pilot_inas2 integer, last_pilot_inas3 integer, last_pilot_inas4 integer, last_pilot_inas5 integer, " +
                "last_pilot_cellid1 integer, last_pilot_cellid2 integer, last_pilot_cellid3 integer, last_pilot_cellid4 integer, last_pilot_cellid5 integer, " +
                "last_pilot_sectorid1 integer, last_pilot_sectorid2 integer, last_pilot_sectorid3 integer, last_pilot_sectorid4 integer, last_pilot_sectorid5 integer)",
                "create table cdl_raw_do_1_hwv6 (call_start_time datetime, s_hour integer, init_bsc_oid text, init_site_oid text, init_sector_oid text, " +
                "init_carr_freq integer, grid_row integer, grid_col integer, " +
                "last_do_pilot_str1 integer, last_do_pilot_str2 integer, last_do_pilot_str3 integer, last_do_pilot_str4 integer, last_do_pilot_str5 integer, " +
                "last_do_pilotset1 integer, last_do_pilotset2 integer, last_do_pilotset3 integer, last_do_pilotset4 integer, last_do_pilotset5 integer, " +
                "last_do_cellid1 integer, last_do_cellid2 integer, last_do_cellid3 integer, last_do_cellid4 integer, last_do_cellid5 integer, " +
                "last_do_sectorid1 integer, last_do_sectorid2 integer, last_do_sectorid3 integer, last_do_sectorid4 integer, last_do_sectorid5 integer)");
        }

        // count条相同的1X话单：扇区、栅格、五个导频的强度（0..63，-(63-值)/2 dB）和是否在激活集
        private static void OneX(int count, string sector, string site, int row, int col, string strengths, string inActiveSet)
        {
            // The recursive CTE yields i = 1..count, so the same row goes in count times; its
            // anchor always yields one row, so a count below 1 still inserts one. Every row gets
            // call_len 60 and the normal CFC 1, and strengths and inActiveSet are spliced in as
            // five comma-separated values each, such as "55, 56, 57, 56, 55".
            TestDatabase.Execute("insert into cdl_raw_1x_1_hwv6 " + OneXColumns + " with recursive n(i) as (select 1 union all select i + 1 from n where i < " + count + ") " +
                "select '2010-06-01 10:00:00', 10, 1, '" + site + "', '" + sector + "', '" + sector + "', '" + site + "', 'BSC1', " + row + ", " + col + ", 60, 1, " +
                strengths + ", " + inActiveSet + " from n");
        }

        /// <summary>
        /// Repeats one DO row the same way OneX does; every row sits on site B1 in grid row 100,
        /// column 200, so between calls only the sector and the pilot values differ.
        /// </summary>
        private static void Do(int count, string sector, string strengths, string pilotSet)
        {
            TestDatabase.Execute("insert into cdl_raw_do_1_hwv6 " + DoColumns + " with recursive n(i) as (select 1 union all select i + 1 from n where i < " + count + ") " +
                "select '2010-06-01 10:00:00', 10, 'BSC1', 'B1', '" + sector + "', 100, 200, " + strengths + ", " + pilotSet + " from n");
        }

        /// <summary>
        /// Copies an IDictionary result into a typed map so Assert.Equal can compare keys and
        /// values; keys are taken through ToString.
        /// </summary>
        private static Dictionary<string, float> Values(object dictionary)
        {
            Dictionary<string, float> values = new Dictionary<string, float>();
            // The (float) cast unboxes, so it succeeds only when the result holds its values as
            // boxed floats; a boxed double or int throws InvalidCastException.
            foreach (DictionaryEntry entry in (IDictionary)dictionary)
                values.Add(entry.Key.ToString(), (float)entry.Value);
            return values;
        }

        /// <summary>
        /// Builds the pollution calculator for a service type such as "OneX" or "EvDO", runs
        /// CalcForSectors for city 1 over the listed sectors in the Time window, and reads
        /// GetAllResult back as a sector-to-share map.
        /// </summary>
        private static Dictionary<string, float> Sectors(string serviceType, string sectors)
        {
            return Values(Program.Call("IPilotPollutionFactory", "GetCalculator", new[] { serviceType, "--then", "CalcForSectors", "1", sectors, Time, "-", "--then", "GetAllResult" }));
        }

        // 分组：[0,60)、[60,∞)
        private const string Groups = "{sequence=1;startOperator={gOperator=LargerThanAndEqual;gValue=0};endOperator={gOperator=LessThan;gValue=60}}," +
            "{sequence=2;startOperator={gOperator=LargerThanAndEqual;gValue=60};endOperator={gOperator=None;gValue=0}}";

        /// <summary>
        /// Four corners (latitude, longitude) of a box from 113.32 to 113.34 east and 23.13 to
        /// 23.15 north; it holds site B1 at 113.33, 23.14 but not B2 at 113.27.
        /// </summary>
        private const string AroundB1 = "latitude=23.13;longitude=113.32,latitude=23.15;longitude=113.32,latitude=23.15;longitude=113.34,latitude=23.13;longitude=113.34";

        /// <summary>
        /// Builds the coverage calculator with Groups, calculates it for city 1 over sectors S1, S2
        /// and S3 with the given way (Average, Min, Max or Percent), item field spec and level
        /// (Grid or Sector), then appends the calls in then, so each test picks what to read back.
        /// </summary>
        private static object Coverage(string way, string field, string level, params string[] then)
        {
            return Program.Call("INetCoveringAnalysisFactory", "GetCalculator", new[] { Groups, "--then", "CalcBySectorOids", "1", Time, "-", "初始", way,
                "S1,S2,S3", field, "100", level, "1", "6", "-" }.Concat(then).ToArray());
        }

        [Fact]
        public void CalculatorGivesThePollutedShareOfEachSectorAndGrid()
        {
            // On the strength scale S1's 55 to 57 are -4 to -3 dB, all five active; S2 has one
            // active pilot at -1.5 dB, and the rest, at -21.5 dB and below, are outside the active
            // set.
            OneX(10, "S1", "B1", 105, 203, "55, 56, 57, 56, 55", "1, 1, 1, 1, 1");
            OneX(10, "S2", "B1", 120, 210, "60, 20, 20, 0, 0", "1, 0, 0, 0, 0");

            Assert.Equal(new Dictionary<string, float> { { "S1", 1 }, { "S2", 0 } }, Sectors("OneX", "S1,S2"));
            // Grid keys are the record's grid row and column, each divided by 10 with the
            // remainder dropped: 105, 203 gives "10_20" and 120, 210 gives "12_21".
            Assert.Equal(new Dictionary<string, float> { { "10_20", 1 }, { "12_21", 0 } }, Values(Program.Call("IPilotPollutionFactory", "GetCalculator",
                new[] { "OneX", "--then", "CalcForGrid", "1", "S1,S2", Time, "-", "--then", "GetAllGridResult" })));
            // 话单没有导频的基站号和扇区号：S1的污染集为空
            Assert.Empty((IEnumerable)Program.Call("IPilotPollutionFactory", "GetCalculator",
                new[] { "OneX", "--then", "CalcForSectors", "1", "S1,S2", Time, "-", "--then", "PillotPollutionSet", "S1" }));
        }

        [Fact]
        public void ModuleListsThePollutedCellsOfTheFilter()
        {
            OneX(10, "S1", "B1", 105, 203, "55, 56, 57, 56, 55", "1, 1, 1, 1, 1");
            OneX(10, "S2", "B1", 120, 210, "60, 20, 20, 0, 0", "1, 0, 0, 0, 0");

            // The filter names the two cells, and each output row holds the oid, the cell name,
            // the polluted percentage and then two counts, 10 and 10 for S1 and 0 and 10 for S2.
            ResultsCollection results = Program.Flow(new[] { "PilotPollution" }, new[] { "--ObjectFilter", "CityID=1;CellOid=S1,S2", "--AnalysisTime", Time });
            DataSetResultUnit result = (DataSetResultUnit)results[results.ExecutedModules[0]];
            Assert.Equal(1, result.ResultCategory);
            Assert.Equal(new[] { "S1|天河1|100%|10|10", "S2|天河2|0%|0|10" },
                result.Content.Tables[0].Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray());

            // Without CellOid in the filter, the module reports result category 2 instead of the
            // category 1 table above.
            results = Program.Flow(new[] { "PilotPollution" }, new[] { "--ObjectFilter", "CityID=1", "--AnalysisTime", Time });
            Assert.Equal(2, results[results.ExecutedModules[0]].ResultCategory);
        }

        [Fact]
        public void CoverageAveragesTheItemPerGridAndRegroupsTheGridsOfAnArea()
        {
            // Six records: four in grid 11_81 (rows 111 to 118 and columns 812 to 819, each
            // divided by 10) and two in 22_20; the CFC 9 records carry call_len 0 and still count.
            TestDatabase.Execute("insert into cdl_raw_1x_1_hwv6 (call_start_time, s_hour, city_id, init_site_oid, init_sector_oid, call_len, cfc, grid_row, grid_col) values " +
                "('2010-06-01 10:00:00',10,1,'B1','S1',30,1,111,818), ('2010-06-01 10:05:00',10,1,'B1','S1',90,1,112,819), ('2010-06-01 10:10:00',10,1,'B1','S1',0,9,113,815)," +
                "('2010-06-01 11:00:00',11,1,'B1','S2',60,1,118,812), ('2010-06-01 12:00:00',12,1,'B2','S3',120,1,222,204), ('2010-06-01 12:30:00',12,1,'B2','S3',0,9,225,206)");
            const string callLen = "CDLFieldName=call_len;CDLMinScope=0;CDLMaxScope=100000";

            // Per grid: (30 + 90 + 0 + 60) / 4 = 45 and (120 + 0) / 2 = 60, so every record whose
            // value lies in the 0..100000 scope is averaged in, whatever its CFC.
            Assert.Equal(new Dictionary<string, float> { { "11_81", 45 }, { "22_20", 60 } }, Values(Coverage("Average", callLen, "Grid", "--then", "GetAllGridValue")));

            // ReGroupStat aggregates again over only the grids inside AroundB1, with the same
            // groups: the four 11_81 records give count 4, sum 180 and average 45.
            GlobalStatIndex area = (GlobalStatIndex)Coverage("Average", callLen, "Grid", "--then", "ReGroupStat", AroundB1, Groups);
            Assert.Equal(new[] { 4f, 180, 45 }, new[] { area.cdlCount, area.amount, area.avgResult });
            // Groups count records, not grids: 30 and 0 fall in [0,60), and 90 and 60 in [60,∞).
            Assert.Equal(new[] { 2, 2 }, area.GetSamplingResultList().Values.Select(s => s.groupSamplingCount).ToArray());
        }

        /// <summary>
        /// S4 and S5 read their own T_ADD from para_sector_1x_c_hw_v6, while the rest fall back to
        /// a default that the next test shows lies below -12.5 dB; from the weights in the trailing
        /// comments, the expected map puts the cut between 0.375 (not polluted) and 0.75
        /// (polluted).
        /// </summary>
        [Fact]
        public void OneXPollutionWeighsActivePilotsAndPilotsOverTAddWithinTheStrengthDelta()
        {
            TestDatabase.Execute("insert into para_sector_1x_c_hw_v6 (oid, time_stamp, city_id, t_add) values ('S4','2010-06-02 00:00:00',1,-2), ('S5','2010-06-02 00:00:00',1,-13)");
            OneX(10, "S1", "B1", 1, 1, "55, 56, 57, 56, 55", "1, 1, 1, 1, 1"); // 5 active, close: 0.5 + 0.5
            OneX(10, "S2", "B1", 1, 1, "60, 20, 20, 0, 0", "1, 0, 0, 0, 0");   // 1 active, others under T_ADD: 0
            OneX(10, "S3", "B2", 1, 1, "57, 56, 0, 0, 0", "1, 1, 0, 0, 0");    // 2 active, close: 0.25 + 0.5
            OneX(10, "S4", "B2", 1, 1, "57, 56, 55, 0, 0", "1, 1, 1, 0, 0");   // T_ADD -2 dB: 3 active only, 0.375
            OneX(10, "S5", "B2", 1, 1, "57, 56, 55, 0, 0", "1, 1, 1, 0, 0");   // T_ADD -13 dB: 0.375 + 0.5
            OneX(10, "S6", "B2", 1, 1, "61, 39, 0, 0, 0", "1, 1, 0, 0, 0");    // 11 dB apart: 0.25
            OneX(9, "S7", "B2", 1, 1, "55, 56, 57, 56, 55", "1, 1, 1, 1, 1");  // fewer records than MinCdlCount

            // S7 has no entry at all, rather than a 0: nine records are too few for a result.
            Assert.Equal(new Dictionary<string, float> { { "S1", 1 }, { "S2", 0 }, { "S3", 1 }, { "S4", 0 }, { "S5", 1 }, { "S6", 0 } },
                Sectors("OneX", "S1,S2,S3,S4,S5,S6,S7"));
        }

        [Fact]
        public void NewSiteAndNeighbourCellsTakeTheirOwnTAdd()
        {
            // S2 and S3 get T_ADD -12 dB and S1 and S4 keep the default, so the same 38, 38
            // pilots, at -(63 - 38) / 2 = -12.5 dB, lie under T_ADD only in S2 and S3.
            TestDatabase.Execute("insert into para_sector_1x_c_hw_v6 (oid, time_stamp, city_id, t_add) values ('S3','2010-06-02 00:00:00',1,-12), ('S2','2010-06-02 00:00:00',1,-12)");
            OneX(10, "S3", "B2", 1, 1, "38, 38, 0, 0, 0", "1, 1, 0, 0, 0"); // -12.5 dB: under S3's T_ADD -12, over the default -13
            OneX(10, "S4", "B2", 1, 1, "38, 38, 0, 0, 0", "1, 1, 0, 0, 0");
            OneX(10, "S1", "B1", 1, 1, "38, 38, 0, 0, 0", "1, 1, 0, 0, 0");
            OneX(10, "S2", "B1", 1, 1, "38, 38, 0, 0, 0", "1, 1, 0, 0, 0");
            // Shared arguments for the new-site calls; the results below return B2's sectors as
            // the source site and B1's as the neighbour, and each use appends its final read after
            // "--then".
            string[] newSite = { "OneX", "--then", "CalcForNewSite", "1", "2010-06-01", "1", "10", "B2", "B1", "--then" };

            // SourceSiteValue returns only B2's sectors: S3, under its own -12 dB, is not
            // polluted, and S4, under the default, is.
            Assert.Equal(new Dictionary<string, float> { { "S3", 0 }, { "S4", 1 } },
                Values(Program.Call("IPilotPollutionFactory", "GetCalculator", newSite.Concat(new[] { "SourceSiteValue" }).ToArray())));
            // 邻站开通后的计算用邻站扇区自己的T_ADD
            Assert.Equal(new Dictionary<string, float> { { "S1", 1 }, { "S2", 0 } },
                Values(Program.Call("IPilotPollutionFactory", "GetCalculator", newSite.Concat(new[] { "GetAdjSiteValueAfter", "Oid=B1" }).ToArray())));
        }

        /// <summary>
        /// The EvDO calculator reads only the DO table: S1's ten 1X records have S2's unpolluted
        /// pattern from above, and had they been counted, S1's share would fall below 1.
        /// </summary>
        [Fact]
        public void DoPollutionNeedsEnoughStrongPilotsOfThePilotSetWithinTheSinrSpread()
        {
            Do(10, "S1", "58, 57, 56, 55, 0", "1, 1, 1, 1, 0");    // 4 strong within 1.5 dB
            // On the strength scale 60 and 48 are -1.5 and -7.5 dB, the 6 dB gap, while S1's 58
            // and 55 are -2.5 and -4 dB.
            Do(10, "S2", "60, 58, 56, 48, 0", "1, 1, 1, 1, 0");    // 4 strong, 6 dB apart
            Do(10, "S3", "58, 57, 56, 20, 20", "1, 1, 1, 1, 1");   // 3 strong
            Do(10, "S4", "58, 57, 56, 55, 0", "1, 1, 1, 0, 0");    // the 4th is not in the pilot set
            OneX(10, "S1", "B1", 1, 1, "60, 20, 20, 0, 0", "1, 0, 0, 0, 0"); // 1X records are not read

            Assert.Equal(new Dictionary<string, float> { { "S1", 1 }, { "S2", 0 }, { "S3", 0 }, { "S4", 0 } }, Sectors("EvDO", "S1,S2,S3,S4"));
        }

        /// <summary>
        /// Three values, 30 and 90 in grid 11_81 and 120 in 22_20; the scope reaches down to
        /// -100000, so the negated values later in this test stay in scope.
        /// </summary>
        [Fact]
        public void CoverageMinimumAndMaximumAreTheSmallestAndLargestValue()
        {
            TestDatabase.Execute("insert into cdl_raw_1x_1_hwv6 (call_start_time, s_hour, city_id, init_site_oid, init_sector_oid, call_len, cfc, grid_row, grid_col) values " +
                "('2010-06-01 10:00:00',10,1,'B1','S1',30,1,111,818), ('2010-06-01 10:05:00',10,1,'B1','S1',90,1,112,819), ('2010-06-01 12:00:00',12,1,'B2','S3',120,1,222,204)");
            const string callLen = "CDLFieldName=call_len;CDLMinScope=-100000;CDLMaxScope=100000";

            // The minimum is taken over record values, not over grid averages: the averages are 60
            // and 120, but minResult is 30, both city-wide and inside AroundB1.
            Assert.Equal(30, ((GlobalStatIndex)Coverage("Average", callLen, "Grid", "--then", "GlobalStatIndexData")).minResult);
            Assert.Equal(30, ((GlobalStatIndex)Coverage("Average", callLen, "Grid", "--then", "ReGroupStat", AroundB1, Groups)).minResult);
            // With Min, 11_81 holding 30 and 90 gives 30, and 22_20 holding only 120 gives 120.
            Assert.Equal(new Dictionary<string, float> { { "11_81", 30 }, { "22_20", 120 } }, Values(Coverage("Min", callLen, "Grid", "--then", "GetAllGridValue")));

            // 全为负值时最大值也从第一个值开始
            TestDatabase.Execute("update cdl_raw_1x_1_hwv6 set call_len = -call_len");
            // After negation the values are -30, -90 and -120, so the largest is -30; a maximum
            // that started from 0 would report 0.
            Assert.Equal(-30, ((GlobalStatIndex)Coverage("Average", callLen, "Grid", "--then", "GlobalStatIndexData")).maxResult);
            Assert.Equal(-30, ((GlobalStatIndex)Coverage("Average", callLen, "Grid", "--then", "ReGroupStat", AroundB1, Groups)).maxResult);
            Assert.Equal(new Dictionary<string, float> { { "11_81", -30 }, { "22_20", -120 } }, Values(Coverage("Max", callLen, "Grid", "--then", "GetAllGridValue")));
        }

        [Fact]
        public void CoverageGroupsValuesInScopeAndSharesAbnormalRecordsPerSectorAndGrid()
        {
            // Grid 11_81 holds S1's 0, 59.5 and 60 (CFC 9) plus S2's 200, and grid 22_20 holds
            // S3's 30 (CFC 9).
            TestDatabase.Execute("insert into cdl_raw_1x_1_hwv6 (call_start_time, s_hour, city_id, init_site_oid, init_sector_oid, call_len, cfc, grid_row, grid_col) values " +
                "('2010-06-01 10:00:00',10,1,'B1','S1',0,1,111,818), ('2010-06-01 10:00:00',10,1,'B1','S1',59.5,1,111,818), ('2010-06-01 10:00:00',10,1,'B1','S1',60,9,111,818)," +
                "('2010-06-01 10:00:00',10,1,'B1','S2',200,1,118,812), ('2010-06-01 10:00:00',10,1,'B2','S3',30,9,222,204)");

            // 200 is over the item's scope: counted as a record, not as a value
            GlobalStatIndex stat = (GlobalStatIndex)Coverage("Average", "CDLFieldName=call_len;CDLMinScope=0;CDLMaxScope=100", "Grid", "--then", "GlobalStatIndexData");
            // The count takes all five records, but the sum only the four in scope: 0 + 59.5 + 60
            // + 30 = 149.5.
            Assert.Equal(new[] { 5f, 149.5f }, new[] { stat.cdlCount, stat.amount });
            // 0, 59.5 and 30 fall in [0,60) and 60 in [60,∞); the 200 is in no group.
            Assert.Equal(new[] { 3, 1 }, stat.GetSamplingResultList().Values.Select(s => s.groupSamplingCount).ToArray());
            // The grid average leaves the out-of-scope record out of the divisor as well: 11_81
            // gives (0 + 59.5 + 60) / 3.
            Assert.Equal(new Dictionary<string, float> { { "11_81", 119.5f / 3 }, { "22_20", 30 } },
                Values(Coverage("Average", "CDLFieldName=call_len;CDLMinScope=0;CDLMaxScope=100", "Grid", "--then", "GetAllGridValue")));

            // *cfc: the records of an abnormal CFC over all records of the sector or grid
            const string abnormal = "CDLFieldName=*cfc;CDLMinScope=-1000;CDLMaxScope=1000";
            DataTable sectors = (DataTable)Coverage("Percent", abnormal, "Sector", "--then", "GetAllSectorValue");
            // S1 has one CFC 9 record out of three, S2 none out of one and S3 one out of one; each
            // value is read as a float and printed to seven decimals, so 1/3 can be compared as
            // text.
            Assert.Equal(new[] { "S1|0.3333333", "S2|0", "S3|1" }, sectors.Rows.Cast<DataRow>().Select(r => r[0] + "|" + ((float)r[1]).ToString("0.#######")).ToArray());
            // Per grid the divisor is every record in that grid: 11_81 has one abnormal record
            // among four, including S2's record, which gives 0.25.
            Assert.Equal(new Dictionary<string, float> { { "11_81", 0.25f }, { "22_20", 1 } }, Values(Coverage("Percent", abnormal, "Grid", "--then", "GetAllGridValue")));
        }
    }
}
