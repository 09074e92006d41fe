/*
 * Exercises the host's parameter query and parameter check services through Program.Call. Each
 * call names the service, the method and string arguments, and the test casts the returned object
 * to a DataTable, a list of BaseObject items or a model type. xUnit runs the constructor before
 * every test, so each test starts from a rebuilt database with one city, two BSCs, three sectors
 * and four sector parameter rows. CreateCarriers and CreateNeighbours add carriers, BSC
 * parameters, check rules, neighbours and external carriers where a check test needs them. Rows
 * and Objects flatten results into colon-joined strings, so a whole result is compared as one
 * array.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Model;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 参数查询（IParaQuery）：华为V6的参数层次、分组、字段、参数值查询、取值分布和参数定义，参数定义见seed.sql
    /// </summary>
    public class ParameterQueryTests
    {
        /// <summary>
        /// The seeded sector rows give PN 12, 24 and 36 to PS1, PS2 and PS3, and location area
        /// codes 4097, 4097 and 4098, all on the first day. A second-day row for PS1 carries 4099,
        /// and any single-day query must leave it out.
        /// </summary>
        public ParameterQueryTests()
        {
            TestDatabase.Create();
            TestDatabase.Execute(
                "insert into cfg_city (city_id, city_name, province_id) values (1,'广州',1)",
                "insert into cfg_vendor (vendor_id, lc_name) values (1,'华为')",
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6)",
                "insert into necur_bsc_c (oid, lc_name, city_id, vendor_id, version_id) values ('PB1','天河BSC',1,1,6),('PB2','越秀BSC',1,1,6)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc, vendor_id) values " +
                "('PS1','天河1',1,'PT1','PB1',1),('PS2','天河2',1,'PT1','PB1',1),('PS3','越秀1',1,'PT2','PB2',1)",
                // PN（F0001）和位置区码（F0002）
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, serial_no, city_id, related_bsc, related_bts, F0001, F0002, F0003, F0004) values " +
                "('PS1','2010-06-01 00:00:00',0,1,'PB1','PT1',12,4097,1,13824),('PS2','2010-06-01 00:00:00',0,1,'PB1','PT1',24,4097,1,13824)," +
                "('PS3','2010-06-01 00:00:00',0,1,'PB2','PT2',36,4098,1,13824),('PS1','2010-06-02 00:00:00',0,1,'PB1','PT1',12,4099,1,13824)");
        }

        /// <summary>
        /// Sends a method of the IParaQuery service to the host with string arguments and returns
        /// the result uncast.
        /// </summary>
        private static object Call(string method, params string[] args)
        {
            return Program.Call("IParaQuery", method, args);
        }

        // 每行为给定列的值，以":"连接
        private static string[] Rows(DataTable table, params string[] columns)
        {
            // A DateTime cell becomes a month-day label, so time_stamp compares as a short day
            // text. Every other value goes through Convert.ToString. Columns are read by name, so
            // a missing column throws.
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c =>
                r[c] is DateTime ? ((DateTime)r[c]).ToString("MM-dd") : Convert.ToString(r[c])))).ToArray();
        }

        private static string[] Objects(object list)
        {
            // Each item is cast to BaseObject and written as key and name, for example
            // "L00604:扇区". An item of another type would make the cast throw.
            return ((IEnumerable)list).Cast<BaseObject>().Select(o => o.ObjectKey + ":" + o.ObjectName).ToArray();
        }

        [Fact]
        public void LevelsAreThoseWithAParameterTableOfTheVendor()
        {
            // The arguments are vendor 1 and version 6, the pair the constructor registers for
            // city 1.
            string[] levels = Objects(Call("GetParaLevels", "1", "6"));
            // Subset only requires these four levels to be present; other levels may be returned
            // as well.
            Assert.Subset(new System.Collections.Generic.HashSet<string>(levels), new System.Collections.Generic.HashSet<string> { "L00602:BSC", "L00604:扇区", "L00605:载频", "L00608:外部载频" });
            // The base station level is expected to be left out for this vendor and version.
            Assert.DoesNotContain("L00603:基站", levels);
            // An unknown vendor and version must give an empty list rather than null, because
            // Objects would fail on null.
            Assert.Empty(Objects(Call("GetParaLevels", "9", "1")));
        }

        [Fact]
        public void GroupsAreTheCommonGroupsOfTheLevelOrTheUsersOwn()
        {
            // Group 10 is at the sector level and group 11 at the carrier level, so only group 10
            // can show up for L00604.
            TestDatabase.Execute("insert into plat_para_group (group_id, group_name, parent_id, vendor_id, version_id, level_id, order_id) values " +
                "(10,'我的扇区参数',0,1,6,'L00604',1),(11,'我的载频参数',0,1,6,'L00605',2)");
            // With a last argument of 1, the result is only the seeded group 2, and neither
            // inserted group appears.
            Assert.Equal(new[] { "2:扇区参数:0" }, Rows((DataTable)Call("GetParaGroups", "1", "6", "L00604", "1"), "groupID", "groupName", "parentID"));
            // With a last argument of 2, the result is only the inserted sector group 10; neither
            // the seeded group 2 nor the carrier group 11 appears.
            Assert.Equal(new[] { "10:我的扇区参数:0" }, Rows((DataTable)Call("GetParaGroups", "1", "6", "L00604", "2"), "groupID", "groupName", "parentID"));
        }

        [Fact]
        public void FieldsOfAGroupHaveTheirNamesInBothLanguages()
        {
            // The arguments are vendor 1, version 6, the sector level, group 2 and 1. The items
            // come back as BaseObjectWithEnName, so one result serves both the key/name check and
            // the English-name check.
            object fields = Call("GetParaFieldsWithEnName", "1", "6", "L00604", "2", "1");
            Assert.Equal(new[] { "MP0160400100001:PN", "MP0160400100002:位置区码", "MP0160400100003:网络识别码", "MP0160400100004:系统识别码" }, Objects(fields));
            // The English names must follow the same order as the local names above.
            Assert.Equal(new[] { "CELL_PN", "CELL_LAC", "CELL_NID", "CELL_SID" }, ((IEnumerable)fields).Cast<BLL.ParaMgr.BaseObjectWithEnName>().Select(f => f.EnName));
            // GetParaFields takes only the group id and must give the same local names in the same
            // order.
            Assert.Equal(new[] { "PN", "位置区码", "网络识别码", "系统识别码" }, ((IEnumerable)Call("GetParaFields", "2")).Cast<BaseObject>().Select(f => f.ObjectName));
        }

        [Fact]
        public void QueryGivesTheValuesOfTheCellsAndDaysAndTheGroupOfTheFilteredCells()
        {
            // The query spans two days and two parameter ids, and each id becomes a column named
            // by it. PS1 appears once per day with 4097 and then 4099, while PS2 and PS3 have
            // first-day rows only.
            DataTable table = (DataTable)Call("GetParaQueryResultTable", "CityID=1", "L00604", "2010-06-01", "2010-06-02", "MP0160400100001,MP0160400100002");
            Assert.Equal(new[] { "PS1:天河1:06-01:12:4097", "PS1:天河1:06-02:12:4099", "PS2:天河2:06-01:24:4097", "PS3:越秀1:06-01:36:4098" },
                Rows(table, "oid", "lc_name", "time_stamp", "MP0160400100001", "MP0160400100002"));

            // The option string holds key=value pairs separated by ';', and some values nest as
            // ObjectKey=.... objFilter=BscOid=PB1 keeps only the sectors of PB1, so PS3 drops out,
            // and all four fields of group 2 appear beside the object name.
            table = (DataTable)Call("GetParaQueryResult", "1", "6", "L00604", "1",
                "EquipType=ObjectKey=L00604;ParaType=ObjectKey=2;QueryType=ObjectKey=0;Time=2010-06-01;objFilter=BscOid=PB1");
            Assert.Equal(new[] { "天河1:PS1:12:4097:1:13824", "天河2:PS2:24:4097:1:13824" },
                Rows(table, "对象名称", "oid", "MP0160400100001", "MP0160400100002", "MP0160400100003", "MP0160400100004"));
        }

        /// <summary>
        /// The query result holds one row per neighbour row, and each row carries the value of its
        /// own carrier.
        /// </summary>
        [Fact]
        public void QueryOfCarrierAndNeighbourParametersGivesEachNeighbourWithTheValuesOfItsCarrier()
        {
            // 载频输出功率（载频级）和邻区配置（邻区级）
            TestDatabase.Execute("insert into para_carr_1x_c_tortavia_v6 (oid, time_stamp, cell_pwr) values ('C1','2010-06-01 00:00:00',20),('C2','2010-06-01 00:00:00',18)",
                "insert into para_adjcarr_1x_c_tortavia_v3 (oid, time_stamp, adj_no, nghbr_config) values ('C1','2010-06-01 00:00:00',1,1),('C1','2010-06-01 00:00:00',2,0),('C2','2010-06-01 00:00:00',1,1)");
            // C1 has two neighbour rows (adj_no 1 and 2) and C2 has one. The result is therefore
            // C1 with power 20 twice, with configs 1 and 0, then C2 with 18 and config 1.
            Assert.Equal(new[] { "C1:20:1", "C1:20:0", "C2:18:1" }, Rows((DataTable)Call("GetParaQueryResult", "C1,C2", "MP0260500000004,MP0260700000001",
                "StartDate=2010-06-01;EndDate=2010-06-01"), "oid", "MP0260500000004", "MP0260700000001"));
        }

        [Fact]
        public void DistributionCountsTheCellsOfEachValueWithTheirShareInTheCityOrEachBsc()
        {
            // City 1, group 2, location area code, first day: 4097 on PS1 and PS2 and 4098 on PS3
            // give shares of 2/3=0.667 and 1/3=0.333. PS1's second-day 4099 is not counted. The
            // value column is read by index 0, because its name is not asserted.
            DataTable table = (DataTable)Call("GetStatDistributeTable", "1", "2", "MP0160400100002", "2010-06-01");
            Assert.Equal(new[] { "4097:2:0.667", "4098:1:0.333" }, table.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r["数量"] + ":" + Convert.ToDouble(r["所占比例"]).ToString("0.000")));

            // With a BscOid list the counts are kept per BSC. PB1 holds only 4097 on 2 sectors and
            // PB2 only 4098 on 1, so each share is 1 within its own BSC.
            table = (DataTable)Call("GetStatDistributeTable", "1", "BscOid=PB1,PB2", "2", "MP0160400100002", "2010-06-01");
            Assert.Equal(new[] { "PB1:4097:2:1", "PB2:4098:1:1" }, Rows(table, "related_bsc", "MP0160400100002", "数量", "所占比例"));
        }

        [Fact]
        public void DefinitionOfAParameterNamesItsTableAndField()
        {
            // The result must be the PlatParaAttrDef model. For this id it points at column F0007
            // of the carrier parameter table, at the carrier level.
            var def = (CDMA.Model.BaseData.PlatParaAttrDef)Call("GetParaAttrdef", "MP0160500100007");
            Assert.Equal("para_carr_1x_c_hw_v6:F0007:是否伪导频:L00605", def.TableName + ":" + def.FieldName + ":" + def.LcName + ":" + def.LevelId);
        }

        /// <summary>
        /// The value filter is checked on first-day PN values, which are 12 on PS1, 24 on PS2 and
        /// 36 on PS3. Only the oid column is compared.
        /// </summary>
        [Fact]
        public void ValueFilterTakesRangesWithOrWithoutTheirEndsAndRefusesLikeOnNumbers()
        {
            // The operator and value are spliced into the option string, with PN as the filtered
            // parameter, on the first day in city 1.
            Func<string, string, string[]> filter = (op, value) => Rows((DataTable)Call("GetParaQueryResult", "1", "6", "L00604", "1",
                "EquipType=ObjectKey=L00604;ParaType=ObjectKey=2;ParaName=ObjectKey=MP0160400100001;Operate=ObjectKey=" + op +
                ";ParaValue=" + value + ";Time=2010-06-01;CityId=1"), "oid");
            // Square brackets keep both ends, so both 12 and 24 match.
            Assert.Equal(new[] { "PS1", "PS2" }, filter("[ ]", "12,24"));
            // An open left end drops 12 and leaves PS2; the next line drops 24 and leaves PS1.
            Assert.Equal(new[] { "PS2" }, filter("( ]", "12,24"));
            Assert.Equal(new[] { "PS1" }, filter("[ )", "12,24"));
            // With both ends open, nothing lies strictly between 12 and 24.
            Assert.Empty(filter("( )", "12,24"));
            // Greater than 24 matches only PS3's 36.
            Assert.Equal(new[] { "PS3" }, filter(">", "24"));
            // PN is numeric, so Like is refused. The message is read from the inner exception of
            // what the call throws.
            Assert.Equal("只有字符类型的参数才能使用like操作符。", Record.Exception(() => filter("Like", "2")).InnerException.Message);
        }
        // 参数核查：PB1下PS1（载频PS1-1、PS1-2）、PS2（PS2-1、PS2-2），PB2下PS3（PS3-1，伪导频PS3-2）
        private static void CreateCarriers()
        {
            // Search window F0004 is 8 on every carrier except PS2-2 (10) and the pseudo-pilot
            // PS3-2 (12). PS2-2 also has T_ADD 26 where the others have 28, and PS3-2 has gain 20
            // where the others have 40. Both BSCs get MSCID 3. The check rules give a range and an
            // advice value for PN, location area code, MSCID and search window under service type
            // 1. T_ADD has service type 2 and an empty range.
            TestDatabase.Execute(
                "insert into necur_carr_c (oid, lc_name, city_id, related_bsc, related_bts, related_sector, carr_id, carr_freq) values " +
                "('PS1-1','天河1-1',1,'PB1','PT1','PS1',1,283),('PS1-2','天河1-2',1,'PB1','PT1','PS1',2,201),('PS2-1','天河2-1',1,'PB1','PT1','PS2',1,283)," +
                "('PS2-2','天河2-2',1,'PB1','PT1','PS2',2,201),('PS3-1','越秀1-1',1,'PB2','PT2','PS3',1,283),('PS3-2','越秀1-2',1,'PB2','PT2','PS3',2,201)",
                // 导频信道增益F0001、CCLMFLG F0002、ECCLMFLG F0003、激活集搜索窗F0004、T_ADD F0005、是否伪导频F0007
                "insert into para_carr_1x_c_hw_v6 (oid, time_stamp, serial_no, city_id, related_bsc, related_bts, related_sector, related_sector_lcname, carr_id, carr_freq, F0001, F0002, F0003, F0004, F0005, F0007) values " +
                "('PS1-1','2010-06-01 00:00:00',0,1,'PB1','PT1','PS1','天河1',1,283,40,'NO','NO',8,28,'NO'),('PS1-2','2010-06-01 00:00:00',0,1,'PB1','PT1','PS1','天河1',2,201,40,'NO','NO',8,28,'NO')," +
                "('PS2-1','2010-06-01 00:00:00',0,1,'PB1','PT1','PS2','天河2',1,283,40,'NO','NO',8,28,'NO'),('PS2-2','2010-06-01 00:00:00',0,1,'PB1','PT1','PS2','天河2',2,201,40,'NO','NO',10,26,'NO')," +
                "('PS3-1','2010-06-01 00:00:00',0,1,'PB2','PT2','PS3','越秀1',1,283,40,'NO','NO',8,28,'NO'),('PS3-2','2010-06-01 00:00:00',0,1,'PB2','PT2','PS3','越秀1',2,201,20,'YES','NO',12,20,'YES')",
                "insert into para_bsc_1x_c_hw_v6 (oid, time_stamp, serial_no, city_id, F0001, F0002) values ('PB1','2010-06-01 00:00:00',0,1,3,'10.0.0.1'),('PB2','2010-06-01 00:00:00',0,1,3,'10.0.0.2')",
                "insert into mod_para_check (para_id, vendor_id, version_id, service_type, level_id, para_lc_name, para_en_name, group_lcname, group_enname, health_value_scope, advice_value, default_value, is_valid) values " +
                "('MP0160400100001',1,6,1,'L00604','PN','CELL_PN','基本参数','Basic','0~30','12','0',1),('MP0160400100002',1,6,1,'L00604','位置区码','CELL_LAC','基本参数','Basic','4097,4098','4097','',1)," +
                "('MP0160200100001',1,6,1,'L00602','MSCID','BSC_MSCID','基本参数','Basic','1~10','3','1',1),('MP0160500100004',1,6,1,'L00605','激活集搜索窗','SRCH_WIN_A','搜索窗','SearchWindow','8~10','8','8',1)," +
                "('MP0160500100005',1,6,2,'L00605','导频加入门限','T_ADD','切换','Handoff','','28','28',1)");
        }

        // 核查的邻区：载频PS1-2以另一BSC的伪导频PS3-2为外部邻区，PS1-1以PS2-1为邻区；PB1定义了外部载频PS3-2和没有邻区用到的PX9-1
        private static void CreateNeighbours()
        {
            // PS1-1's neighbour PS2-1 lies inside PB1 (is_extnbr 0), while PS1-2's neighbour PS3-2
            // is external. PB1's definition of PS3-2 gives PN 38 although PS3's actual PN is 36.
            // PX9-1 is defined, but no neighbour row targets it.
            TestDatabase.Execute(
                "insert into para_adjcarrsf_1x_c_hw_v6 (oid, time_stamp, city_id, related_bsc, related_bts, related_sector, related_sector_lcname, carr_id, carr_freq, adj_no, is_extnbr, " +
                "tgt_oid, tgt_city_id, tgt_related_bsc, tgt_related_bts, tgt_related_sector, tgt_related_sector_lcname, tgt_carr_id, tgt_carr_freq, tgt_vendor_id) values " +
                "('PS1-1','2010-06-01 00:00:00',1,'PB1','PT1','PS1','天河1',1,283,1,0,'PS2-1',1,'PB1','PT1','PS2','天河2',1,283,1)," +
                "('PS1-2','2010-06-01 00:00:00',1,'PB1','PT1','PS1','天河1',2,201,1,1,'PS3-2',1,'PB2','PT2','PS3','越秀1',2,201,1)",
                "insert into para_extcarr_c_hw_v6 (def_bsc_oid, oid, time_stamp, serial_no, city_id, vendor_id, related_bsc, related_sector, carr_id, carr_freq, F0001, F0002, F0003, F0004, F0005, F0006, F0007) values " +
                "('PB1','PS3-2','2010-06-01 00:00:00',0,1,1,'PB2','PS3',2,201,38,4098,3,'10.0.0.2',1,13824,'YES'),('PB1','PX9-1','2010-06-01 00:00:00',0,1,1,'PB9','PX9',1,283,99,4100,3,'10.0.0.9',1,13824,'NO')");
        }

        private static object Check(string method, params string[] args)
        {
            // Works like Call, but against the IParaCheck service.
            return Program.Call("IParaCheck", method, args);
        }

        // 要核查的参数：参数查询的1X参数列表，写成call输出的文件
        private static string CheckedParameters()
        {
            // The check methods take a file path, not an object, so the query result is printed to
            // a temporary file. The writer is disposed before the path is returned, so the file is
            // complete when it is read.
            string file = System.IO.Path.GetTempFileName();
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(file))
                Printer.Print(Call("Get1XAndEvdoPara", "1", "6", "1"), writer);
            return file;
        }

        [Fact]
        public void CheckGroupsAndListsComeFromTheCheckedParameters()
        {
            CreateCarriers();
            // A group is listed only if it holds a service type 1 rule. The handoff group holds
            // only T_ADD, which has service type 2, so it is absent.
            Assert.Equal(new[] { "基本参数:Basic", "搜索窗:SearchWindow" },
                ((IEnumerable)Check("GetCheckParaGroupList", "1", "6", "1")).Cast<Model.ParaCheck.CheckParaGroupInfo>().Select(g => g.GroupLcName + ":" + g.GroupEnName));
            // Single requires exactly one rule for the location area code. Its range is a list of
            // values, not a min~max pair.
            Model.ParaCheck.CheckParaInfo info = ((IEnumerable)Check("GetCheckParaList", "MP0160400100002")).Cast<Model.ParaCheck.CheckParaInfo>().Single();
            Assert.Equal("4097,4098:4097", info.HealthValueSpoce + ":" + info.AdviceValue);
        }

        [Fact]
        public void CheckCountsTheObjectsRightOffTheAdviceAndOutsideTheRangeOfEachParameter()
        {
            CreateCarriers();
            // The check covers both BSCs on the first day, against the parameters in the printed
            // file. PN counts 3 sectors: PS1 at the advice, PS2 inside the range but off the
            // advice, and PS3 outside the range. The location area code has 2 sectors at the
            // advice and PS3's 4098, which is allowed but off the advice. The search window counts
            // 6 carriers: four at 8, 10 off the advice, and 12 outside the range.
            Model.ParaCheck.CheckParaResult result = (Model.ParaCheck.CheckParaResult)Check("GetCheckParaResult", "1", "6", "2010-06-01", "PB1,PB2", CheckedParameters());
            // PN 0~30建议12：PS1为12，PS2的24在范围内，PS3的36超出；位置区码取值4097或4098；MSCID 1~10；搜索窗8~10：PS2-2的10、伪导频PS3-2的12；
            // T_ADD是业务类型2的参数，不在1X的参数中
            Assert.Equal(new[] { "MP0160400100001:SECTOR:3:1:1:1", "MP0160400100002:SECTOR:3:2:0:1", "MP0160200100001:BSC:2:2:0:0", "MP0160500100004:CARR:6:4:1:1" },
                Rows(result.DtCheckResult, "paraId", "neType", "neNum", "rightNum", "majorFaultNum", "smallFaultNum"));
            // Every object with a major or a minor fault is listed, sectors before carriers, in
            // parameter order.
            Assert.Equal(new[] { "PS2", "PS3", "PS2-2", "PS3-2" }, Rows(result.DtFaultNE, "oid"));
            // Only MSCID has every object at its advice value, so it alone counts as a right
            // parameter.
            Assert.Equal(new[] { "MP0160200100001" }, Rows(result.DtRightPara, "paraId"));
        }

        [Fact]
        public void CheckOfTheBscsOfTwoCitiesCountsTheSectorsOfEachCityOnce()
        {
            CreateCarriers();
            // The second city has one BSC, PB3, and one sector, PS4, whose PN of 12 equals the
            // advice value.
            TestDatabase.Execute("insert into cfg_city (city_id, city_name, province_id) values (2,'深圳',1)",
                "insert into necur_bsc_c (oid, lc_name, city_id, vendor_id, version_id) values ('PB3','福田BSC',2,1,6)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc, vendor_id) values ('PS4','福田1',2,'PT4','PB3',1)",
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, serial_no, city_id, related_bsc, related_bts, F0001, F0002) values ('PS4','2010-06-01 00:00:00',0,2,'PB3','PT4',12,4097)");
            // The result rows are split by city. PN gives one row for city 1 with 3 sectors and
            // one row for city 2 with 1 sector.
            Model.ParaCheck.CheckParaResult result = (Model.ParaCheck.CheckParaResult)Check("GetCheckParaResult", "1", "6", "2010-06-01", "PB1,PB2,PB3", CheckedParameters());
            // PN：广州PB1、PB2下3个扇区，深圳PB3下1个
            Assert.Equal(new[] { "MP0160400100001:1:3:1", "MP0160400100001:2:1:1" },
                Rows(result.DtCheckResult, "paraId", "cityId", "neNum", "rightNum").Where(r => r.StartsWith("MP0160400100001:")));
        }

        [Fact]
        public void FaultsAreTheValuesOutsideTheRangeAndStatisticsCountEachValueByBsc()
        {
            CreateCarriers();
            // GetParaFault reads its table from a file, so the first-day PN query of city 1 is
            // printed first.
            string table = System.IO.Path.GetTempFileName();
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(table))
                Printer.Print(Call("GetParaQueryResultTable", "CityID=1", "L00604", "2010-06-01", "2010-06-01", "MP0160400100001"), writer);
            // Against the range 0~30, only PS3's 36 falls outside; 12 and 24 are inside.
            Assert.Equal(new[] { "PS3:36" }, Rows((DataTable)Check("GetParaFault", table, "MP0160400100001", "0~30"), "网元OID", "参数值"));

            // Per-BSC columns: in PB1 the search window is 8 on PS1-1, PS1-2 and PS2-1 and 10 on
            // PS2-2; in PB2 it is 8 on PS3-1 and 12 on PS3-2. Each BSC's MSCID value 3 is counted
            // under that BSC.
            DataTable stats = (DataTable)Check("GetParaStats", "1", "6", "PB1,PB2", CheckedParameters(), "2010-06-01");
            // 扇区级之后的BSC级参数按BSC本身统计
            Assert.Equal(new[] { "PN:值【12】1个；值【24】1个；:值【36】1个；", "位置区码:值【4097】2个；:值【4098】1个；", "MSCID:值【3】1个；:值【3】1个；",
                "激活集搜索窗:值【8】3个；值【10】1个；:值【8】1个；值【12】1个；" },
                Rows(stats, "参数名", "PB1", "PB2"));
        }

        [Fact]
        public void MultiCarrierCheckComparesTheCarriersOfEachSectorLeavingOutPseudoPilotsAndTheirNeighbours()
        {
            CreateCarriers();
            CreateNeighbours();
            // Vendor 1 with the second argument 1 lists these four multi-carrier parameters in
            // this order. Vendor 2 is refused, and the inner message of the thrown exception is
            // checked.
            Assert.Equal(new[] { "MP0160500100007", "MP0160500100001", "MP0160500100004", "MP0160500100005" },
                ((IEnumerable)Check("GetMultiCarrierParas", "1", "1")).Cast<BLL.Theme.MultiCarrierParaInfo>().Select(p => p.ParaId));
            Exception refused = Record.Exception(() => Check("GetMultiCarrierParas", "1", "2"));
            Assert.Equal("未实现该厂家的多载波参数一致性核查功能", refused.InnerException.Message);

            // The names follow the ids one by one, and Para1 to Para4 in the result follow the
            // same order.
            BLL.Theme.CheckMultiCarrierTables tables = (BLL.Theme.CheckMultiCarrierTables)Check("CheckMultiCarrier", "1", "1", "2010-06-01",
                "MP0160500100007,MP0160500100001,MP0160500100004,MP0160500100005", "是否伪导频,导频信道增益,激活集搜索窗,导频加入门限", "true", "PB1,PB2", "[]");
            // PS2的两个载频搜索窗和T_ADD不同；PS3的伪导频不比较；PS1两个载频的邻区不同（PS2、PS3），PS2、PS3的载频没有邻区
            Assert.Equal(new[] { "PS1:不一致:一致:一致:一致:一致", "PS2:未知:一致:一致:不一致:不一致", "PS3:未知:一致:一致:一致:一致" },
                Rows(tables.DtCheckResult, "oid", "adj", "Para1", "Para2", "Para3", "Para4"));
            // adjNum counts the neighbour rows of each carrier: one each for PS1-1 and PS1-2, and
            // none for the rest. The rows are sorted as strings because the order of the detail
            // table is not asserted.
            Assert.Equal(new[] { "PS1-1:1", "PS1-2:1", "PS2-1:0", "PS2-2:0", "PS3-1:0", "PS3-2:0" }, Rows(tables.DtCheckDetail, "oid", "adjNum").OrderBy(r => r));
            // 不给BSC和扇区时为整个地市；同时给BSC和扇区时按BSC
            Func<string, string, int> carriers = (bscs, sectors) => ((BLL.Theme.CheckMultiCarrierTables)Check("CheckMultiCarrier", "1", "1", "2010-06-01",
                "MP0160500100007,MP0160500100001,MP0160500100004,MP0160500100005", "是否伪导频,导频信道增益,激活集搜索窗,导频加入门限", "false", bscs, sectors)).DtCheckDetail.Rows.Count;
            // With "[]" for both the BSCs and the sectors, all six carriers of city 1 are checked.
            Assert.Equal(6, carriers("[]", "[]"));
            // PB1 together with PS1 gives PB1's four carriers, PS1-1 through PS2-2, not only the
            // two carriers of PS1.
            Assert.Equal(4, carriers("PB1", "PS1"));
        }

        [Fact]
        public void PilotBeaconCheckComparesTheGainWithTheSectorsCarriersAndTheExternalDefinitionOfTheBeacon()
        {
            CreateCarriers();
            CreateNeighbours();
            // 增益（40-20）/4=5小于门限6为2，不小于门限5为0；外部邻区的定义为伪导频
            Func<string, string[]> check = threshold => Rows(((DAL.Theme.CheckPilotTables)Check("CheckPilotBeacon", "1", "1", "2010-06-01", threshold, "PB2", "[]")).DTCheckPilotBeacon,
                "oid", "cclmflg", "cclmflgColor", "bPltchgain", "pltchgain", "pltchgainColor", "ExtBscIFBCdmaCH");
            // PS3-2 is the only pseudo-pilot under PB2, so it is the single row. bPltchgain 20 is
            // its own gain and pltchgain 40 is the gain of PS3-1 in the same sector. 是 comes from
            // PB1's external definition, which is marked YES. A threshold of 6 is above the
            // computed 5, so the gain color is 2.
            Assert.Equal(new[] { "PS3-2:YES:2:20:40:2:是" }, check("6"));
            // A threshold of 5 equals the computed 5, which is not below it, so the gain color
            // drops to 0 while the cclmflg color stays 2.
            Assert.Equal(new[] { "PS3-2:YES:2:20:40:0:是" }, check("5"));
        }

        [Fact]
        public void ExternalParameterCheckSetsTheDefinitionBesideTheActualValuesAndListsUnusedDefinitions()
        {
            CreateCarriers();
            CreateNeighbours();
            // The check covers the external neighbours defined in PB1 on the first day.
            DAL.Theme.CheckExtParaTables tables = (DAL.Theme.CheckExtParaTables)Check("CheckExtPara", "1", "1", "2010-06-01", "PB1");
            // The single external neighbour row, PS1-2 to PS3-2, pairs each defined value with the
            // actual one. PN is 38 defined against PS3's 36, location area code is 4098 on both
            // sides, and MSCID is 3 against PB2's 3. The BSC IP values agree, and YES comes both
            // from the definition and from PS3-2's pseudo-pilot flag.
            Assert.Equal(new[] { "PS1-2:PS3-2:38:36:4098:4098:3:3:10.0.0.2:10.0.0.2:YES:YES" },
                Rows(tables.DtCheckExtPara, "oid", "tgtOid", "extPn", "pn", "extLac", "lac", "extMSCID", "MSCID", "extBSCIP", "BSCIP", "extIfBCdmaCH", "ifBCdmaCH"));
            // PX9-1 is defined in PB1, but no neighbour row targets it, so it is reported as
            // redundant together with its defining BSC.
            Assert.Equal(new[] { "PB1:PX9-1" }, Rows(tables.DtCheckRedundancyExtCarr, "defRelatedBsc", "oid"));
        }
    }
}
