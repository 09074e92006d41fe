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
        public ParameterQueryTests()
        {
            TestDatabase.Create();
            TestDatabase.Execute(
                "insert into cfg_city (city_id, city_name, province_id) values (1,'广州',1)",
                "insert into cfg_vendor (vendor_id, lc_name) values (1,'华为')",
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6)",
                "insert into necur_bsc_c (oid, lc_name, city_id, vendor_id, version_id) values ('PB1','天河BSC',1,1,6),('PB2','越秀BSC',1,1,6)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc) values " +
                "('PS1','天河1',1,'PT1','PB1'),('PS2','天河2',1,'PT1','PB1'),('PS3','越秀1',1,'PT2','PB2')",
                // PN（F0001）和位置区码（F0002）
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, serial_no, city_id, related_bsc, related_bts, F0001, F0002, F0003, F0004) values " +
                "('PS1','2010-06-01 00:00:00',0,1,'PB1','PT1',12,4097,1,13824),('PS2','2010-06-01 00:00:00',0,1,'PB1','PT1',24,4097,1,13824)," +
                "('PS3','2010-06-01 00:00:00',0,1,'PB2','PT2',36,4098,1,13824),('PS1','2010-06-02 00:00:00',0,1,'PB1','PT1',12,4099,1,13824)");
        }

        private static object Call(string method, params string[] args)
        {
            return Program.Call("IParaQuery", method, args);
        }

        // 每行为给定列的值，以":"连接
        private static string[] Rows(DataTable table, params string[] columns)
        {
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c =>
                r[c] is DateTime ? ((DateTime)r[c]).ToString("MM-dd") : Convert.ToString(r[c])))).ToArray();
        }

        private static string[] Objects(object list)
        {
            return ((IEnumerable)list).Cast<BaseObject>().Select(o => o.ObjectKey + ":" + o.ObjectName).ToArray();
        }

        [Fact]
        public void LevelsAreThoseWithAParameterTableOfTheVendor()
        {
            Assert.Equal(new[] { "L00604:扇区", "L00605:载频", "L00602:BSC" }, Objects(Call("GetParaLevels", "1", "6")));
            Assert.Empty(Objects(Call("GetParaLevels", "4", "32")));
        }

        [Fact]
        public void GroupsAreTheCommonGroupsOfTheLevelOrTheUsersOwn()
        {
            TestDatabase.Execute("insert into plat_para_group (group_id, group_name, parent_id, vendor_id, version_id, level_id, order_id) values " +
                "(10,'我的扇区参数',0,1,6,'L00604',1),(11,'我的载频参数',0,1,6,'L00605',2)");
            Assert.Equal(new[] { "2:扇区参数:0" }, Rows((DataTable)Call("GetParaGroups", "1", "6", "L00604", "1"), "groupID", "groupName", "parentID"));
            Assert.Equal(new[] { "10:我的扇区参数:0" }, Rows((DataTable)Call("GetParaGroups", "1", "6", "L00604", "2"), "groupID", "groupName", "parentID"));
        }

        [Fact]
        public void FieldsOfAGroupHaveTheirNamesInBothLanguages()
        {
            object fields = Call("GetParaFieldsWithEnName", "1", "6", "L00604", "2", "1");
            Assert.Equal(new[] { "MP0160400100001:PN", "MP0160400100002:位置区码", "MP0160400100003:网络识别码", "MP0160400100004:系统识别码" }, Objects(fields));
            Assert.Equal(new[] { "CELL_PN", "CELL_LAC", "CELL_NID", "CELL_SID" }, ((IEnumerable)fields).Cast<BLL.ParaMgr.BaseObjectWithEnName>().Select(f => f.EnName));
        }

        [Fact]
        public void QueryGivesTheValuesOfTheCellsAndDaysAndTheGroupOfTheFilteredCells()
        {
            DataTable table = (DataTable)Call("GetParaQueryResultTable", "CityID=1", "L00604", "2010-06-01", "2010-06-02", "MP0160400100001,MP0160400100002");
            Assert.Equal(new[] { "PS1:天河1:06-01:12:4097", "PS1:天河1:06-02:12:4099", "PS2:天河2:06-01:24:4097", "PS3:越秀1:06-01:36:4098" },
                Rows(table, "oid", "lc_name", "time_stamp", "MP0160400100001", "MP0160400100002"));

            table = (DataTable)Call("GetParaQueryResult", "1", "6", "L00604", "1",
                "EquipType=ObjectKey=L00604;ParaType=ObjectKey=2;QueryType=ObjectKey=0;Time=2010-06-01;objFilter=BscOid=PB1");
            Assert.Equal(new[] { "天河1:PS1:12:4097:1:13824", "天河2:PS2:24:4097:1:13824" },
                Rows(table, "对象名称", "oid", "MP0160400100001", "MP0160400100002", "MP0160400100003", "MP0160400100004"));
        }

        [Fact]
        public void DistributionCountsTheCellsOfEachValueWithTheirShareInTheCityOrEachBsc()
        {
            DataTable table = (DataTable)Call("GetStatDistributeTable", "1", "2", "MP0160400100002", "2010-06-01");
            Assert.Equal(new[] { "4097:2:0.667", "4098:1:0.333" }, table.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r["数量"] + ":" + Convert.ToDouble(r["所占比例"]).ToString("0.000")));

            table = (DataTable)Call("GetStatDistributeTable", "1", "BscOid=PB1,PB2", "2", "MP0160400100002", "2010-06-01");
            Assert.Equal(new[] { "PB1:4097:2:1", "PB2:4098:1:1" }, Rows(table, "related_bsc", "MP0160400100002", "数量", "所占比例"));
        }

        [Fact]
        public void DefinitionOfAParameterNamesItsTableAndField()
        {
            var def = (CDMA.Model.BaseData.PlatParaAttrDef)Call("GetParaAttrdef", "MP0160500100007");
            Assert.Equal("para_carr_1x_c_hw_v6:F0007:是否伪导频:L00605", def.TableName + ":" + def.FieldName + ":" + def.LcName + ":" + def.LevelId);
        }

        [Fact]
        public void ValueFilterTakesRangesWithOrWithoutTheirEndsAndRefusesLikeOnNumbers()
        {
            Func<string, string, string[]> filter = (op, value) => Rows((DataTable)Call("GetParaQueryResult", "1", "6", "L00604", "1",
                "EquipType=ObjectKey=L00604;ParaType=ObjectKey=2;ParaName=ObjectKey=MP0160400100001;Operate=ObjectKey=" + op +
                ";ParaValue=" + value + ";Time=2010-06-01;CityId=1"), "oid");
            Assert.Equal(new[] { "PS1", "PS2" }, filter("[ ]", "12,24"));
            Assert.Equal(new[] { "PS2" }, filter("( ]", "12,24"));
            Assert.Equal(new[] { "PS1" }, filter("[ )", "12,24"));
            Assert.Empty(filter("( )", "12,24"));
            Assert.Equal(new[] { "PS3" }, filter(">", "24"));
            Assert.Empty(filter("Like", "2"));
        }
    }
}
