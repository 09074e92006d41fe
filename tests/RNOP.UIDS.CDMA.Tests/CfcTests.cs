/*
 * Tests the CFC services against one day of records in three sectors of one BSC, as CreateRecords
 * describes: criteria, definitions, statistics, abnormality monitoring, custom queries and value
 * sorts. Most tests call a service by name through Program.Call with string arguments and compare
 * rows joined by Rows. Two tests build the client's settings and result objects and pass them to
 * ICfcQry.GetCfcCountData. One of them passes the objects as strings and printed files, the other
 * builds them from an XML settings file. The expected numbers come from counting records by
 * sector, site, period, cfc and qualifier.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.AnalyseCfc;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.CustomObjects;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class CfcTests
    {
        private static string[] Rows(object table, params string[] columns)
        {
            // Joins the chosen columns of each row with spaces, for example "S1 5 2 2 2", so a
            // whole table compares as one string array in row order.
            return ((DataTable)table).Rows.Cast<DataRow>()
                .Select(r => string.Join(" ", columns.Select(c => Convert.ToString(r[c])))).ToArray();
        }

        /// <summary>
        /// The single day on which every record falls.
        /// </summary>
        private const string Day = "StartDate=2010-06-01;EndDate=2010-06-01";

        /// <summary>
        /// City 1 (Huawei v6), BSC1 with sites B1 (S1, S2) and B2 (S3); CFC 1 is a normal release, 9 is not, 26 is not
        /// defined. Records of 2010-06-01: S1 10:02 cfc 1, 10:03 9, 10:07 9, 10:12 1 (frequency 201), 10:20 26 (data);
        /// S2 10:04 1, 10:08 9 (ends on S1), 11:05 1; S3 10:01 9, 10:06 9, 10:11 9, 11:30 1. Alcatel-Lucent records of
        /// the same city: S1 10:02 cfc 9 qualifier 3, 10:03 9/3; S2 10:04 9/5, 10:05 1.
        /// </summary>
        private static void CreateRecords()
        {
            TestDatabase.Create();
            // The 1x tables of both vendors and the DO table share this schema. The DO table stays
            // empty until a test fills it.
            string table = " (call_start_time datetime, time_stamp datetime, s_hour integer, s_5min integer, omc_oid text, init_bsc_oid text," +
                " init_site_oid text, init_sector_oid text, last_sector_oid text, init_carr_freq integer, last_carr_freq integer," +
                " service_type integer, call_len real, cfc integer, cfc_1_qualifier integer, cfc_2_qualifier integer, generate_type integer)";
            // The value tuples follow this order, and columns left out, such as last_carr_freq,
            // stay null.
            string columns = " (call_start_time, time_stamp, s_hour, s_5min, init_bsc_oid, init_site_oid, init_sector_oid, last_sector_oid," +
                " init_carr_freq, service_type, cfc, cfc_1_qualifier) values";
            TestDatabase.Execute(
                "insert into cdl_cfg_table_citymapping values (1,1)",
                "insert into cfg_city_vendor values (1,1,6)",
                "insert into cdl_cfg_cfc_values (vendor_id, cfc_value, is_normal) values (1,1,1),(1,9,0)",
                "insert into necur_bsc_c (oid, lc_name, city_id) values ('BSC1','天河BSC',1)",
                "insert into necur_bts_c (oid, lc_name, city_id, related_bsc) values ('B1','天河北',1,'BSC1'),('B2','越秀',1,'BSC1')",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc) values" +
                " ('S1','天河北1',1,'B1','BSC1'),('S2','天河北2',1,'B1','BSC1'),('S3','越秀1',1,'B2','BSC1')",
                "create table cdl_raw_1x_1_hwv6" + table,
                "create table cdl_raw_1x_1_atl32" + table,
                "create table cdl_raw_do_1_hwv6" + table,
                "insert into cdl_raw_1x_1_hwv6" + columns +
                " ('2010-06-01 10:02:00','2010-06-01 10:00:00',10,0,'BSC1','B1','S1','S1',283,0,1,null)," +
                " ('2010-06-01 10:03:00','2010-06-01 10:00:00',10,0,'BSC1','B1','S1','S2',283,0,9,3)," +
                " ('2010-06-01 10:07:00','2010-06-01 10:00:00',10,1,'BSC1','B1','S1','S1',283,0,9,5)," +
                " ('2010-06-01 10:12:00','2010-06-01 10:00:00',10,2,'BSC1','B1','S1','S1',201,0,1,null)," +
                " ('2010-06-01 10:20:00','2010-06-01 10:00:00',10,4,'BSC1','B1','S1','S1',283,1,26,3)," +
                " ('2010-06-01 10:04:00','2010-06-01 10:00:00',10,0,'BSC1','B1','S2','S2',283,0,1,null)," +
                " ('2010-06-01 10:08:00','2010-06-01 10:00:00',10,1,'BSC1','B1','S2','S1',283,0,9,3)," +
                " ('2010-06-01 11:05:00','2010-06-01 11:00:00',11,1,'BSC1','B1','S2','S2',283,0,1,null)," +
                " ('2010-06-01 10:01:00','2010-06-01 10:00:00',10,0,'BSC1','B2','S3','S3',283,0,9,3)," +
                " ('2010-06-01 10:06:00','2010-06-01 10:00:00',10,1,'BSC1','B2','S3','S3',283,0,9,3)," +
                " ('2010-06-01 10:11:00','2010-06-01 10:00:00',10,2,'BSC1','B2','S3','S3',283,0,9,5)," +
                " ('2010-06-01 11:30:00','2010-06-01 11:00:00',11,6,'BSC1','B2','S3','S3',283,0,1,null)",
                "insert into cdl_raw_1x_1_atl32" + columns +
                " ('2010-06-01 10:02:00','2010-06-01 10:00:00',10,0,'BSC1','B1','S1','S1',283,0,9,3)," +
                " ('2010-06-01 10:03:00','2010-06-01 10:00:00',10,0,'BSC1','B1','S1','S1',283,0,9,3)," +
                " ('2010-06-01 10:04:00','2010-06-01 10:00:00',10,0,'BSC1','B1','S2','S2',283,0,9,5)," +
                " ('2010-06-01 10:05:00','2010-06-01 10:00:00',10,1,'BSC1','B1','S2','S2',283,0,1,null)");
        }

        /// <summary>
        /// The client's CFC statistics settings (CfcQryFunc.getCfcXmlAllInfo): for Huawei the groups 掉话类 (9, 26) and
        /// 正常类 (1) and the CFCs 1 and 9; for Alcatel-Lucent the group 掉话类 (9) and the CFC 9
        /// </summary>
        private static CfcQryCfg Settings()
        {
            // Each call gets a fresh name, so settings files of different tests never collide.
            string file = Path.Combine(Path.GetTempPath(), "cfc-settings-" + Guid.NewGuid().ToString("N") + ".xml");
            string vendors = "<HW><group group_id=\"1\" group_name=\"掉话类\" cfc_id=\"9,26\"/><group group_id=\"2\" group_name=\"正常类\" cfc_id=\"1\"/>" +
                "<cfc select_cfc=\"1,9\"/></HW><ATL><group group_id=\"1\" group_name=\"掉话类\" cfc_id=\"9\"/><cfc select_cfc=\"9\"/></ATL>";
            // Default and user settings receive the same vendor blocks, so the counts do not
            // depend on which set is read.
            File.WriteAllText(file, "<Settings><DefaultSettings><OneX>" + vendors + "</OneX></DefaultSettings><UserSettings><OneX>" + vendors + "</OneX></UserSettings></Settings>");
            CfcQryCfg settings = new CfcQryCfg();
            CfcQryFunc.getCfcXmlAllInfo(file, 0, settings);
            return settings;
        }

        /// <summary>
        /// The result tables and counters the client hands to the statistics
        /// </summary>
        private static CfcQryResult NewResult(bool alcatelLucent)
        {
            // The group tables are created with kinds offset by 20 for Alcatel-Lucent. The
            // per-CFC, per-element and per-time tables keep kinds 1, 3 and 5 either way, and both
            // dictionaries start empty.
            int more = alcatelLucent ? 20 : 0;
            return new CfcQryResult
            {
                CfcGroupTable = CfcQryFunc.CreateRstTable(more), CfcTable = CfcQryFunc.CreateRstTable(1),
                CfcNeGroupTable = CfcQryFunc.CreateRstTable(more + 2), CfcNeTable = CfcQryFunc.CreateRstTable(3),
                CfcTimeGroupTable = CfcQryFunc.CreateRstTable(more + 4), CfcTimeTable = CfcQryFunc.CreateRstTable(5),
                CfcDicTimeAllNum = new Dictionary<string, int>(), CfcDicTimeCurNum = new Dictionary<string, int>()
            };
        }

        [Fact]
        public void CriterionTellsNormalCfcsFindsNumberBlocksAndListsDefinitions()
        {
            CreateRecords();
            // Two number blocks under 133, one for 广州 and one for 深圳, serve the lookups below.
            TestDatabase.Execute("insert into cdl_cfg_assign_msisdn values (90000,90999,0,999,133,'广州','广东'),(91000,91999,1000,1999,133,'深圳','广东')");
            // Vendor 1 defines cfc 1 as normal and cfc 9 as not normal in cdl_cfg_cfc_values.
            Assert.True((bool)Program.Call("ICriterion", "IsNormalCFC", new[] { "1", "1" }));
            Assert.False((bool)Program.Call("ICriterion", "IsNormalCFC", new[] { "1", "9" }));
            // a number: its network code and H code (digits 4-7); an IMSI: digits 6-11
            Assert.Equal("广州", ((RNOP.UIDS.CDMA.Model.CMin)Program.Call("ICriterion", "MINQuery", new[] { "13300051234" })).CityName);
            Assert.Equal("深圳", ((RNOP.UIDS.CDMA.Model.CMin)Program.Call("ICriterion", "MINQuery", new[] { "460030910001234" })).CityName);
            // an IMSI back to its number: 09 with 00xx is the block 0100-0199, 03 the block 5000-5998
            Assert.Equal(new object[] { "13301231234", "13351231234" }, new[] { "460030900231234", "460030351231234" }.Select(i => Program.Call("ICriterion", "IMSIToMin", new[] { i })));
            // With "-" for the last two arguments, both values of vendor 1 come back, 1 before 9.
            Assert.Equal(new[] { "1 1", "1 9" }, Rows(Program.Call("ICriterion", "CFCQuery", new[] { "1", "-", "-" }), "VendorId", "CFCValue"));
        }

        [Fact]
        public void CfcDefinitionsAreListedWithTheirQualifiers()
        {
            CreateRecords();
            TestDatabase.Execute("insert into cdl_cfg_cfc_values (vendor_id, cfc_value, is_normal, service_type) values (4,1,1,0),(4,9,0,0),(4,26,0,1)",
                "insert into cdl_cfg_cfc_qualifiers (vendor_id, qualifier_value, en_qualifier, cfc_value_list) values (4,3,'Fade timer','9,26'),(4,5,'Handoff','9'),(1,3,'Fade timer','9')");
            // Of vendors 1 and 4, only vendor 4's cfc 26 has service_type 1. Vendor 1's values
            // from CreateRecords have no service type.
            Assert.Equal(new[] { "4 26" }, Rows(Program.Call("ICFCDefine", "GetCfcValueData", new[] { "1,4", "-", "1", "-" }), "vendorId", "cfcValue"));
            // For vendor 4, the qualifiers whose cfc_value_list includes 9 are 3 ('9,26') and 5
            // ('9'). Vendor 1's qualifier 3 is not taken.
            DataSet relation = (DataSet)Program.Call("ICFCDefine", "GetRelationCFC", new[] { "4", "9", "-", "-" });
            // The qualifiers are child rows of the cfc row through the DataSet's cfcRelation
            // relation.
            Assert.Equal(new[] { "3 Fade timer", "5 Handoff" }, relation.Tables[0].Rows[0].GetChildRows("cfcRelation").Select(r => r["qualValue"] + " " + r["enQual"]));
            // The detail of the same cfc yields the same qualifier children.
            DataSet detail = (DataSet)Program.Call("ICriterion", "GetCfcDetail", new[] { "4", "9", "-" });
            Assert.Equal(new[] { "3 Fade timer", "5 Handoff" }, detail.Tables[0].Rows[0].GetChildRows("cfcRelation").Select(r => r["qualValue"] + " " + r["enQual"]));
        }

        [Fact]
        public void CfcStatisticsCountTheChosenCfcsOfTheRecords()
        {
            CreateRecords();
            // as on the command line: the records as call prints them, the settings and the result's tables as arguments
            string records = Path.GetTempFileName(), cfc = Path.GetTempFileName(), ne = Path.GetTempFileName(), time = Path.GetTempFileName();
            // The query result is printed to a file, which becomes the records argument of the
            // next call.
            using (StreamWriter writer = new StreamWriter(records))
                Printer.Print(Program.Call("ICfcQry", "QryCfcData8", new[] { "1", "1", "6", Day, "false", "S1,S2,S3", "全部", "true" }), writer);
            // Each result table starts as a file that holds only its tab-separated header.
            File.WriteAllText(cfc, "cfc\tcfcMean\tcfcNum\tallNum\tcfcPercent\n");
            File.WriteAllText(ne, "neId\tneName\tcfc\tcfcMean\tcfcNum\tallNum\tcfcPercent\n");
            File.WriteAllText(time, "time\tneId\tneName\tcfc\tcfcMean\tcfcNum\tallNum\tcfcPercent\n");
            string settings = "IsUserSet=false;CfcDefaultSelectCfcId={1=1,9};CfcGroupFilter={1_1='9','26'};CfcCfcId={1_9=1;1_26=1}";
            string result = "CfcTable=" + cfc + ";CfcNeTable=" + ne + ";CfcTimeTable=" + time + ";CfcDicTimeAllNum=;CfcDicTimeCurNum=";
            StringWriter printed = new StringWriter();
            // The printed result is compared with carriage returns removed, so line endings do not
            // matter.
            Printer.Print(Program.Call("ICfcQry", "GetCfcCountData", new[] { "false", "1", records, settings, result }), printed);
            // Eleven of the day's twelve records count here, all but the 10:20 record of cfc 26.
            // Five have cfc 1 (5/11 = 45.45%) and six have cfc 9 (6/11 = 54.55%), and the meaning
            // column is empty.
            Assert.Contains("\n1\t\t5\t11\t45.45\n9\t\t6\t11\t54.55\n", printed.ToString().Replace("\r", ""));
            // All three sectors lie under BSC1, so its cfc 9 row repeats the totals next to the
            // BSC's local name.
            Assert.Contains("\nBSC1\t天河BSC\t9\t\t6\t11\t54.55", printed.ToString().Replace("\r", ""));
            // per cell: the records' times are read back as times
            CfcQryResult cells = (CfcQryResult)((System.Collections.IList)Program.Call("ICfcQry", "GetCfcCellCountData", new[] { "false", "false", "1", "5", records, settings, result }))[1];
            // S1 has two records of cfc 1, two of cfc 9 and four in all. S2 has 2, 1 and 3. S3 has
            // three of cfc 9, one of cfc 1 and four in all.
            Assert.Equal(new[] { "S1 1 2 4", "S1 9 2 4", "S2 1 2 3", "S2 9 1 3", "S3 9 3 4", "S3 1 1 4" }, Rows(cells.CfcNeTable, "neId", "cfc", "cfcNum", "allNum"));
        }

        [Fact]
        public void CfcAbnormalityIsReportedForObjectsOverTheThresholdsInConsecutivePeriods()
        {
            CreateRecords();
            // 5-minute periods, cfc 9 more than 0 times and over 40% of the object's records in 2 periods running
            DataTable table = (DataTable)Program.Call("ICfcAbnormalMon", "GetCFCAbnormalData",
                new[] { "CityID=1;CellOid=S1,S2,S3", "2010-06-01T10:00", "2010-06-01T12:00", "9", "5", "0", "0.4", "2" });
            // S1's cfc 9 makes up 1 of 2 records in 10:00-10:05 (50%) and 1 of 1 in 10:05-10:10.
            // S2's only cfc 9 period, 10:05-10:10, stands alone and is not reported. S3 has a cfc
            // 9 in each of 10:00, 10:05 and 10:10, which gives two overlapping runs.
            Assert.Equal(new[] { "S1 天河北1 2010-06-01 10:00:00 2010-06-01 10:10:00", "S3 越秀1 2010-06-01 10:00:00 2010-06-01 10:10:00", "S3 越秀1 2010-06-01 10:05:00 2010-06-01 10:15:00" },
                table.Rows.Cast<DataRow>().Select(r => r["oid"] + " " + r["lcName"] + " " + ((DateTime)r["startTime"]).ToString("yyyy-MM-dd HH:mm:ss") + " " + ((DateTime)r["endTime"]).ToString("yyyy-MM-dd HH:mm:ss")));
            // The 50% shows that only hwv6 records count, since adding S1's atl32 records would
            // make three of four. In the 45-minute case, S2's cfc 1 is 1 of 2 records in
            // 10:00-10:45 and 1 of 1 in 10:45-11:30. S1's 10:00-10:45 has 2 of 5, exactly 40%,
            // which does not exceed 0.4, so S1 is not reported.
            Assert.Equal("第 1 次出现 1 次，出现比例 50%；\n第 2 次出现 1 次，出现比例 100%。", table.Rows[0]["CFC9"]);
            // 45-minute periods: 10:45-11:30 spans the hour and holds S2's cfc 1 of 11:05, not S3's of 11:30
            Assert.Equal(new[] { "S2 2010-06-01 10:00:00", "S2 2010-06-01 10:45:00" }, ((DataTable)Program.Call("ICfcAbnormalMon", "GetCFCAbnormalData",
                new[] { "CityID=1;CellOid=S1,S2,S3", "2010-06-01T10:00", "2010-06-01T12:00", "1", "45", "0", "0.4", "1" })).Rows.Cast<DataRow>()
                .Select(r => r["oid"] + " " + ((DateTime)r["startTime"]).ToString("yyyy-MM-dd HH:mm:ss")));
        }

        [Fact]
        public void CustomCfcQueryCountsTheChosenCfcsOfEachElement()
        {
            CreateRecords();
            // S1 has five records: two normal (cfc 1), two of cfc 1 and two of cfc 9, with the
            // 10:20 record of cfc 26 counting only in ALLCOUNT. S2 has three records with 2, 2 and
            // 1. S3 has four with 1, 1 and 3.
            Assert.Equal(new[] { "S1 5 2 2 2", "S2 3 2 2 1", "S3 4 1 1 3" },
                Rows(Program.Call("ICFCCustomQuery", "Query9a", new[] { "1", "1", "6", "S1,S2,S3", Day, "ALL", "-", "ALL", "1,9", "--then", "GetResult" }),
                    "EQUIPID", "ALLCOUNT", "NORMALCOUNT", "CFC1COUNT", "CFC9COUNT"));
            // a sector's records of the CFCs in 5-minute periods
            Assert.Equal(new[] { "2010-06-01 10:00:00 2 1 1", "2010-06-01 10:05:00 1 0 1", "2010-06-01 10:10:00 1 1 0" },
                ((DataTable)Program.Call("ICFCCustomQuery", "SectorCFCQuery10a", new[] { "1", "1", "6", "接入", "S1", "-", "ALL", "ALL", "StartDate=2010-06-01;EndDate=2010-06-02", "1,9", "--then", "CaptureData", "0", "5", "StartDate=2010-06-01;EndDate=2010-06-02" }))
                .Rows.Cast<DataRow>().Select(r => ((DateTime)r["timeStamp"]).ToString("yyyy-MM-dd HH:mm:ss") + " " + r["allCount"] + " " + r["cfc1Count"] + " " + r["cfc9Count"]));
            // a second cfc 1 of the 10:00 period, after its first cfc 9, is counted too
            TestDatabase.Execute("insert into cdl_raw_1x_1_hwv6 (call_start_time, time_stamp, s_hour, s_5min, init_sector_oid, service_type, cfc) values ('2010-06-01 10:04:00','2010-06-01 10:00:00',10,0,'S1',0,1)");
            // S1's periods held 10:02 (cfc 1) and 10:03 (cfc 9), then 10:07 (cfc 9), then 10:12
            // (cfc 1). The inserted 10:04 record of cfc 1 raises the first period to three
            // records, two of them cfc 1.
            DataRow period = ((DataTable)Program.Call("ICFCCustomQuery", "SectorCFCQuery10a", new[] { "1", "1", "6", "接入", "S1", "-", "ALL", "ALL", "StartDate=2010-06-01;EndDate=2010-06-02", "1,9", "--then", "CaptureData", "0", "5", "StartDate=2010-06-01;EndDate=2010-06-02" })).Rows[0];
            Assert.Equal("3 2 1", period["allCount"] + " " + period["cfc1Count"] + " " + period["cfc9Count"]);
        }

        [Fact]
        public void CfcValuesAreListedAddedAndDeletedInTheirSort()
        {
            // Only the sort tables are filled, and no records are needed.
            TestDatabase.Create();
            TestDatabase.Execute(
                "insert into cdl_cfc_value_sorts (vendor_id, service_type, sort_id, lc_name) values (1,0,1,'掉话'),(1,0,2,'接入失败'),(4,0,1,'掉话')",
                "insert into cdl_cfc_value_to_sort values (1,9,null,1),(1,26,3,1),(1,5,null,2)");
            // Only vendor 1's sorts are listed, in sort_id order, so vendor 4's 掉话 is left out.
            Assert.Equal(new[] { "1 掉话", "2 接入失败" }, Rows(Program.Call("ICfcParaBLL", "GetCFCSorts", new[] { "1" }), "sort_id", "lc_name"));

            // one value: one statement; several values or qualifiers: one block of statements
            Assert.True((bool)Program.Call("ICfcParaBLL", "AddCfcValue", new[] { "VendorId=1;Value=12;SortId=1;CfcqList=[]" }));
            // Values are separated by commas, and each value's CfcqList carries its qualifiers, or
            // [] when it has none.
            Assert.True((bool)Program.Call("ICfcParaBLL", "AddCfcValue", new[] { "VendorId=1;Value=30;SortId=1;CfcqList=QualifierValue=4,VendorId=1;Value=31;SortId=1;CfcqList=[]" }));
            Assert.True((bool)Program.Call("ICfcParaBLL", "DelCfcValue", new[] { "VendorId=1;Value=26;SortId=1;CfcqList=QualifierValue=3,VendorId=1;Value=9;SortId=1;CfcqList=[]" }));
            // Sort 1 loses 26 and 9 and gains the three new values, with 30 keeping its qualifier
            // 4. Sort 2 still holds 5.
            Assert.Equal(new[] { "12 ", "30 4", "31 " }, Rows(Program.Call("ICfcParaBLL", "GetCFCValue", new[] { "1", "1" }), "cfc", "cfcq"));
            Assert.Equal(new[] { "5 " }, Rows(Program.Call("ICfcParaBLL", "GetCFCValue", new[] { "1", "2" }), "cfc", "cfcq"));
        }

        [Fact]
        public void NormalCfcsAreTheVendorsDefinedNormalOnesAndAbnormalOnesMustExceedBothThresholds()
        {
            CreateRecords();
            // Cfc 26 has no definition for vendor 1, and vendor 4 has no definitions in this data,
            // so neither counts as normal.
            Assert.False((bool)Program.Call("ICriterion", "IsNormalCFC", new[] { "1", "26" }));
            Assert.False((bool)Program.Call("ICriterion", "IsNormalCFC", new[] { "4", "1" }));
            // the normal count takes only the chosen CFCs that are normal: none of 9, 26 (S1 has two records of cfc 1)
            Assert.Equal(new[] { "S1 5 0 2 1" }, Rows(Program.Call("ICFCCustomQuery", "Query9a",
                new[] { "1", "1", "6", "S1", Day, "ALL", "-", "ALL", "9,26", "--then", "GetResult" }), "EQUIPID", "ALLCOUNT", "NORMALCOUNT", "CFC9COUNT", "CFC26COUNT"));
            // sites, 10-minute periods, one period: B1 has cfc 9 three times in five records of 10:00-10:10, B2 twice in two
            Func<string, string, string[]> abnormal = (times, rate) => Rows(Program.Call("ICfcAbnormalMon", "GetCFCAbnormalData",
                new[] { "CityID=1;BtsOid=B1,B2", "2010-06-01T10:00", "2010-06-01T12:00", "9", "10", times, rate, "1" }), "oid");
            // B1's 10:00-10:10 holds five records (S1 10:02, 10:03, 10:07; S2 10:04, 10:08), three
            // of them cfc 9, which is 60%. B2's holds S3 10:01 and 10:06, two of two. A count over
            // 2 and a share over 0.5 leave only B1, because B2's count of two is not over two.
            // Each later period holds at most one cfc 9 per site.
            Assert.Equal(new[] { "B1" }, abnormal("2", "0.5"));
            // A count over 1 and a share over 0.7 leave only B2 at 100%, because B1's 60% falls
            // short.
            Assert.Equal(new[] { "B2" }, abnormal("1", "0.7"));
            // When the filter names no objects, the call returns null instead of a table.
            Assert.Null(Program.Call("ICfcAbnormalMon", "GetCFCAbnormalData", new[] { "CityID=1", "2010-06-01T10:00", "2010-06-01T12:00", "9", "5", "0", "0.4", "2" }));
        }

        [Fact]
        public void RecordsAreChosenByServiceSectorSideFrequencyAndNetwork()
        {
            CreateRecords();
            // Only data service records count here: S1's 10:20 record is its one such record and
            // has cfc 26, while S2 has none. Below, 终止 takes the records whose last_sector_oid is
            // S1. That includes S2's 10:08 and excludes S1's 10:03, which ends on S2.
            Assert.Equal(new[] { "S1 1 1", "S2 0 0" }, Rows(Program.Call("ICFCCustomQuery", "Query9a",
                new[] { "1", "1", "6", "S1,S2", Day, "数据业务", "-", "ALL", "26", "--then", "GetResult" }), "EQUIPID", "ALLCOUNT", "CFC26COUNT"));
            // the sector a record ends on, a carrier frequency, more than three elements (through a temporary table)
            Assert.Equal(new[] { "10:02 S1", "10:07 S1", "10:08 S2", "10:12 S1", "10:20 S1" }, Rows(Program.Call("ICfcQry", "QryCfcData11",
                new[] { "1", "1", "6", Day, "false", "S1", "终止", "-1", "全部", "true", "[]" }), "call_start_time", "init_sector_oid").Select(r => r.Substring(11, 5) + r.Substring(19)));
            // Frequency 201 keeps only S1's 10:12 record.
            Assert.Equal(new[] { "S1 201" }, Rows(Program.Call("ICfcQry", "QryCfcData10",
                new[] { "1", "1", "6", Day, "false", "S1,S2", "201", "全部", "true", "[]" }), "init_sector_oid", "init_carr_freq"));
            Assert.Equal(5, ((DataTable)Program.Call("ICfcQry", "QryCfcData10", new[] { "1", "1", "6", Day, "false", "S1,S2,S3,S4", "-1", "全部", "true", "1" })).Rows.Count);
            // EV-DO records are in the DO table
            TestDatabase.Execute("insert into cdl_raw_do_1_hwv6 (call_start_time, time_stamp, s_hour, s_5min, init_sector_oid, cfc) values" +
                " ('2010-06-01 10:02:00','2010-06-01 10:00:00',10,0,'S1',9),('2010-06-01 10:03:00','2010-06-01 10:00:00',10,0,'S1',1)");
            // Only the DO table's two S1 records count, one of cfc 9 and one of cfc 1, and S1's 1x
            // records do not.
            Assert.Equal(new[] { "S1 2 1 1" }, Rows(Program.Call("ICFCCustomQuery", "Query8",
                new[] { "1", "1", "6", "S1", Day, "-", "ALL", "1,9", "--then", "GetResult" }), "EQUIPID", "ALLCOUNT", "NORMALCOUNT", "CFC9COUNT"));
        }

        [Fact]
        public void CfcStatisticsByGroupAndOfAlcatelLucentWithQualifiers()
        {
            CreateRecords();
            ICfcQry qry = ServiceLocator.GetInstance<ICfcQry>();
            CfcQryResult result = NewResult(false);
            // The XML settings are parsed into a CfcQryCfg, and the counts are written into the
            // tables of the result passed in.
            qry.GetCfcCountData(true, "1", (MDataTable)Program.Call("ICfcQry", "QryCfcData8", new[] { "1", "1", "6", Day, "true", "BSC1", "全部", "true" }), Settings(), result);
            // Group 掉话类 holds the six records of cfc 9 and the one of cfc 26, seven of the day's
            // twelve. Group 正常类 holds the five records of cfc 1.
            Assert.Equal(new[] { "1 掉话类 7 12 9 6", "1 掉话类 7 12 26 1", "2 正常类 5 12 1 5" }, Rows(result.CfcGroupTable, "groupId", "groupName", "groupNum", "allNum", "cfc", "cfcNum"));
            result = NewResult(true);
            // Vendor 4 version 32 reads BSC1's Alcatel-Lucent records. Its three records of cfc 9
            // carry qualifier 3 twice (S1 10:02 and 10:03) and qualifier 5 once (S2 10:04).
            qry.GetCfcCountData(true, "4", (MDataTable)Program.Call("ICfcQry", "QryCfcData8", new[] { "1", "4", "32", Day, "true", "BSC1", "全部", "true" }), Settings(), result);
            // the records of each qualifier of the group's CFCs
            Assert.Equal(new[] { "1 3 3 9 3 3 2", "1 3 3 9 3 5 1" }, Rows(result.CfcGroupTable, "groupId", "groupNum", "allNum", "cfc", "cfcNum", "qualifier", "qualifierNum"));
        }
    }
}
