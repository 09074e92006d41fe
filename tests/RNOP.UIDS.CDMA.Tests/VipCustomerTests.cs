/*
 * Exercises the VIP customer, group, record-query and analysis services end to end through
 * Program.Call, which takes a service name, a method name and string arguments and returns an
 * object each test casts to what it expects. Every test starts from TestDatabase.Create, either
 * directly or through CreateGroups or CreateRecords, then seeds rows with TestDatabase.Execute.
 * Assertions read result tables through Column, so dates and numbers are compared as strings. The
 * seeded call records are built to show which rows each filter keeps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.DAL.VIPCustomer;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.CustomObjects;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 重点用户：客户（IVIPCustomerMagage）、分组（IVIPGroupManage）、VIP话单查询（VIPCustomerQuery）和VIP分析（IVipAnalysis）
    /// </summary>
    public class VipCustomerTests
    {
        /// <summary>
        /// The range must take in every seeded call, including the second user's 08:00 call on the
        /// end day, which the analysis tests count among their four rows.
        /// </summary>
        private const string Time = "StartDate=2010-06-01;EndDate=2010-06-02";
        /// <summary>
        /// The third IMSI is seeded in the records but left out of every number-filtered query, so
        /// its rows show up only when no numbers are given.
        /// </summary>
        private const string Imsi1 = "460030000000001", Imsi2 = "460030000000002", Imsi3 = "460030000000003";
        /// <summary>
        /// The query service is addressed by its full type name, while the other services are
        /// addressed by interface name.
        /// </summary>
        private const string QueryService = "RNOP.UIDS.CDMA.BLL.VIPCustomer.VIPCustomerQuery";

        /// <summary>
        /// Every vendor's VIP record table is created from this one column list, so the same insert
        /// text works for each table.
        /// </summary>
        private const string VipRecordsTable = " (city_id integer, vip_imsi text, vip_mdn text, vip_name text, call_start_time datetime," +
            " call_len real, calling_number text, called_number text, cfc integer, service_type integer, call_type integer," +
            " init_sector_oid text, last_sector_oid text, init_ecio real, last_ecio real, is_drop integer, carr_rvs_rssi real," +
            " traffic_erl real, lon real, lat real, init_lon real, init_lat real, last_lon real, last_lat real, s_hour integer," +
            " time_stamp datetime, vip_call_type integer, vip_another_number text)";

        /// <summary>
        /// Values tuples must follow this order: city, IMSI, MDN, name, start time, time_stamp,
        /// hour, called number, service_type, call_type, vip_call_type, the other number, initial
        /// sector, drop flag and traffic.
        /// </summary>
        private const string VipRecordsColumns = " (city_id, vip_imsi, vip_mdn, vip_name, call_start_time, time_stamp, s_hour, called_number," +
            " service_type, call_type, vip_call_type, vip_another_number, init_sector_oid, is_drop, traffic_erl) values ";

        /// <summary>
        /// 分组：1 广州VIP（城市1）下有 2 政府，3 深圳VIP（城市2），5 全省VIP（城市0）
        /// </summary>
        private static void CreateGroups()
        {
            TestDatabase.Create();
            // Group 2 has father 1, and group 5 has city 0, which the tree queries report as
            // province-wide. No group 4 is created.
            TestDatabase.Execute("insert into cfg_city (city_id, city_name) values (1,'广州'),(2,'深圳')",
                "insert into cdl_cfg_vip_group (gp_id, gp_name, father_id, city_id) values (1,'广州VIP',0,1),(2,'政府',1,1),(3,'深圳VIP',0,2),(5,'全省VIP',0,0)");
        }

        /// <summary>
        /// 华为V6的城市1（扇区S1、S2属基站B1）；张三（Imsi1）在S1打10000和一次掉话，李四（Imsi2）在S2被叫一次、打10000掉话；王五（Imsi3）不在查询中
        /// </summary>
        private static void CreateRecords()
        {
            TestDatabase.Create();
            // The cfg_city_vendor row maps city 1 to vendor 1 and version 6, which leads the
            // queries to cdl_raw_1x_vip_hwv6. The first user makes two S1 calls, one to 10000 and
            // one dropped. The second user has one call with call_type 1 and one dropped
            // service_type 1 call to 10000.
            TestDatabase.Execute("insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6)",
                "insert into necur_bts_c (oid, lc_name, city_id) values ('B1','天河',1)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts) values ('S1','天河1',1,'B1'),('S2','天河2',1,'B1')",
                "create table cdl_raw_1x_vip_hwv6" + VipRecordsTable,
                "insert into cdl_raw_1x_vip_hwv6" + VipRecordsColumns +
                " (1,'" + Imsi1 + "','13300000001','张三','2010-06-01 09:05:00','2010-06-01 09:05:00',9,'10000',0,0,0,'10000','S1',0,0.02)," +
                " (1,'" + Imsi1 + "','13300000001','张三','2010-06-01 10:00:00','2010-06-01 10:00:00',10,'13900000009',0,0,0,'13900000009','S1',1,0.01)," +
                " (1,'" + Imsi2 + "','13300000002','李四','2010-06-01 11:00:00','2010-06-01 11:00:00',11,'13300000002',0,1,1,'13900000009','S2',0,0.04)," +
                " (1,'" + Imsi2 + "','13300000002','李四','2010-06-02 08:00:00','2010-06-02 08:00:00',8,'10000',1,0,0,'10000','S2',1,0.005)," +
                " (1,'" + Imsi3 + "','13300000003','王五','2010-06-01 12:00:00','2010-06-01 12:00:00',12,'10000',0,0,0,'10000','S1',0,0.01)");
        }

        /// <summary>
        /// Arguments are passed as strings and the caller casts the result to bool or DataTable,
        /// depending on the method.
        /// </summary>
        private static object Customers(string method, params string[] args)
        {
            return Program.Call("IVIPCustomerMagage", method, args);
        }

        private static object Groups(string method, params string[] args)
        {
            return Program.Call("IVIPGroupManage", method, args);
        }

        /// <summary>
        /// The number list is comma-separated. "None" as the service type keeps every service type,
        /// as the four-row count below shows, and the last argument is always "10000".
        /// </summary>
        private static VipAlysisResult Analyse(string vendorId, string numbers, string serviceTypes)
        {
            return (VipAlysisResult)Program.Call("IVipAnalysis", "GetVipAnalysisTable", new[] { vendorId, Time, numbers, serviceTypes, "10000" });
        }

        /// <summary>
        /// DateTime values are formatted to the minute, and everything else goes through
        /// Convert.ToString, so a DBNull cell becomes an empty string.
        /// </summary>
        private static string[] Column(DataTable table, string name)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[name] is DateTime ? ((DateTime)r[name]).ToString("yyyy-MM-dd HH:mm") : Convert.ToString(r[name])).ToArray();
        }

        [Fact]
        public void CustomersAreInsertedListedUpdatedMovedAndDeleted()
        {
            TestDatabase.Create();
            Assert.True((bool)Customers("InsertCustomer", Imsi1, "13300000001", "张三", "男", "广州", "P1", "-", "1"));
            Assert.True((bool)Customers("InsertCustomer", Imsi2, "13300000002", "李四", "女", "广州", "P2", "董事", "1"));
            Assert.True((bool)Customers("InsertCustomer", Imsi3, "13300000003", "王五", "男", "深圳", "P3", "-", "3"));
            // The update changes the MDN and the remark. The ChangeGroup call after it then moves
            // this customer from group 1 to group 2, which the belonged_gp_id assertion checks.
            Assert.True((bool)Customers("UpdateCustomer", Imsi2, "13300000022", "李四", "女", "广州", "P2", "经理", "1"));
            Assert.True((bool)Customers("ChangeGroup", "2", Imsi2));
            Assert.True((bool)Customers("DeleteCustomer", Imsi1));

            DataTable customers = (DataTable)Customers("GetCustomers");
            Assert.Equal(new[] { Imsi2, Imsi3 }, Column(customers, "imsi"));
            Assert.Equal(new[] { "13300000022", "13300000003" }, Column(customers, "mdn"));
            // The "-" given as the third customer's remark comes back empty.
            Assert.Equal(new[] { "经理", "" }, Column(customers, "remark"));
            Assert.Equal(new[] { "2", "3" }, Column(customers, "belonged_gp_id"));
            Assert.Equal(new[] { "王五" }, Column((DataTable)Customers("GetCustomers", Imsi3), "name"));
        }

        [Fact]
        public void ANumberBindsTheGroupOverloadAListTheArrayOneAndTextTheImsiOne()
        {
            TestDatabase.Create();
            Customers("InsertCustomer", Imsi1, "13300000001", "张三", "男", "广州", "P1", "-", "4");
            Customers("InsertCustomer", Imsi2, "13300000002", "李四", "女", "广州", "P2", "-", "5");
            Customers("InsertCustomer", Imsi3, "13300000003", "王五", "男", "深圳", "P3", "-", "1");
            // The customers are put in groups 4 and 5, which are never created, so the group
            // argument filters customers without needing a group row.
            Assert.Equal(new[] { Imsi1 }, Column((DataTable)Customers("GetCustomers", "4"), "imsi"));
            Assert.Equal(new[] { "王五" }, Column((DataTable)Customers("GetCustomers", Imsi3), "name"));
            // The group-list form deletes both customers of groups 4 and 5 and leaves only the
            // group-1 customer.
            Assert.True((bool)Customers("DeleteCustomer", "4,5"));
            Assert.Equal(new[] { Imsi3 }, Column((DataTable)Customers("GetCustomers"), "imsi"));
        }

        [Fact]
        public void GroupsAreInsertedListedAndUpdated()
        {
            TestDatabase.Create();
            Assert.True((bool)Groups("InsertGroup", "广州VIP", "0", "1", "admin", "广州重点用户", "-"));
            Assert.True((bool)Groups("InsertGroup", "政府", "1", "1", "admin", "政府客户", "-"));
            // With seven arguments, the first is taken as an explicit group id, here 5.
            Assert.True((bool)Groups("InsertGroup", "5", "全省VIP", "0", "0", "admin", "全省重点用户", "-"));
            // Without an id, the new group gets 6, one past the explicit 5, as the gp_id assertion
            // shows.
            Assert.True((bool)Groups("InsertGroup", "企业", "1", "1", "admin", "企业客户", "-"));
            Assert.True((bool)Groups("UpdateGroup", "2", "政府机关", "1", "1", "admin", "政府客户", "改名"));

            DataTable groups = (DataTable)Groups("GetGroups", "1");
            Assert.Equal(new[] { "1", "2", "6" }, Column(groups, "gp_id"));
            Assert.Equal(new[] { "广州VIP", "政府机关", "企业" }, Column(groups, "gp_name"));
            Assert.Equal(new[] { "0", "1", "1" }, Column(groups, "father_id"));
            // The "true" flag adds the province-wide group 5 (city 0) to the city-1 groups.
            Assert.Equal(new[] { "1", "2", "5", "6" }, Column((DataTable)Groups("GetGroups", "1", "true"), "gp_id"));
            Assert.Equal(new[] { "改名" }, Column((DataTable)Groups("GetGroup", "2"), "remark"));
        }

        [Fact]
        public void VipRecordsOfTheNumbersAreQueriedWithTheirFilters()
        {
            CreateRecords();
            // The options are semicolon-separated key=value pairs, and the second argument lists
            // columns per city id. Only the first user's call to 10000 and the second user's call
            // to 10000 pass, because the other two calls have another number 13900000009 and the
            // second user's first call also has call_type 1.
            IList<MDataTable> tables = (IList<MDataTable>)Program.Call(QueryService, "GetVIPCustomerInfo", new[] {
                "CityIds=1;VIPCustomerNbs=" + Imsi1 + "," + Imsi2 + ";CallType=0;AnotherNumber=10000;TempVendorID=1;TempVersionID=6",
                "1=vip_imsi,vip_name,ML0060000800001,ML0060000800009", "false" });
            DataTable records = tables.Single();
            // Each result table is named DT_ followed by its city id.
            Assert.Equal("DT_1", records.TableName);
            Assert.Equal(new[] { "张三", "李四" }, Column(records, "vip_name"));
            Assert.Equal(new[] { "2010-06-01 09:05", "2010-06-02 08:00" }, Column(records, "call_start_time"));
            Assert.Equal(new[] { "S1", "S2" }, Column(records, "init_sector_oid"));
            Assert.Equal("起始扇区", records.Columns["init_sector_oid"].Caption);
            // 不给号码时按其余条件查全部VIP话单
            records = ((IList<MDataTable>)Program.Call(QueryService, "GetVIPCustomerInfo", new[] { "CityIds=1;VIPCustomerNbs=[];AnotherNumber=10000", "1=vip_name", "false" })).Single();
            Assert.Equal(new[] { "张三", "李四", "王五" }, Column(records, "vip_name"));
        }

        [Fact]
        public void VipAnalysisSumsTrafficDropsAndComplaintCallsOfTheUsers()
        {
            CreateRecords();
            VipAlysisResult result = Analyse("1", Imsi1 + "," + Imsi2, "None");
            Assert.Equal(1, result.Flag);
            // Four rows are expected: two calls for each of the two users, with the third user's
            // call excluded.
            Assert.Equal(4, result.VipCdlTable.Rows.Count);
            Assert.Equal(new[] { "S1", "S2" }, Column(result.VipServicesSectorTable, "oid"));
            Assert.Equal(new[] { "天河1", "天河2" }, Column(result.VipServicesSectorTable, "lc_name"));
            // related_bts is reported as the BTS name from necur_bts_c rather than its oid B1.
            Assert.Equal(new[] { "天河", "天河" }, Column(result.VipServicesSectorTable, "related_bts"));
            // Traffic is summed per sector: S1 is 0.02 + 0.01 = 0.03 and S2 is 0.04 + 0.005 =
            // 0.045. Rounding removes floating-point noise before comparing.
            Assert.Equal(new[] { 0.03, 0.045 }, result.VipServicesSectorTable.Rows.Cast<DataRow>().Select(r => Math.Round((double)r["traffic_erl"], 6)));
            // Each user has one dropped call, so each sums to 1.
            Assert.Equal(new[] { Imsi1 + " S1 1", Imsi2 + " S2 1" },
                result.VipDropSectors.Rows.Cast<DataRow>().Select(r => r["vip_imsi"] + " " + r["oid"] + " " + r["sums"]));
            Assert.Equal(new[] { "张三 1", "李四 1" }, result.VipCall10000Table.Rows.Cast<DataRow>().Select(r => r["vip_name"] + " " + r["count"]));
        }

        [Fact]
        public void KpiOfTheCellsIsQueriedByCounter()
        {
            CreateRecords();
            TestDatabase.Execute("insert into perf_sector_1x_c_hw_v6_3 (oid, lc_name, city_id, related_bts, start_time, s_hour, F0016, F0021) values" +
                " ('S1','天河1',1,'B1','2010-06-01 10:00:00',10,5,2.0),('S2','天河2',1,'B1','2010-06-01 10:00:00',10,4,1.5),('S3','天河3',1,'B1','2010-06-01 10:00:00',10,3,0.5)");
            // S3 is seeded but not requested, so it must be absent.
            DataTable kpi = (DataTable)Program.Call("IVipAnalysis", "GetKpiTable", new[] { Time, "S1,S2", "MC0060400000016,MC0060400000021" });
            Assert.Equal(new[] { "S1", "S2" }, Column(kpi, "oid"));
            // The counter values match F0016 and F0021 of the seeded rows. The 2.0 prints as "2"
            // through Convert.ToString.
            Assert.Equal(new[] { "5", "4" }, Column(kpi, "MC0060400000016"));
            Assert.Equal(new[] { "2", "1.5" }, Column(kpi, "MC0060400000021"));
            Assert.Equal("扇区名称", kpi.Columns["lc_name"].Caption);
        }

        [Fact]
        public void TheGroupTreeHoldsGroupsUnderTheirParentAndCustomersUnderTheirGroup()
        {
            CreateGroups();
            // The customers are placed one in city 1's child group, one in city 2's group and one
            // in the province-wide group.
            Customers("InsertCustomer", Imsi1, "13300000001", "张三", "男", "广州", "P1", "-", "2");
            Customers("InsertCustomer", Imsi2, "13300000002", "李四", "女", "深圳", "P2", "-", "3");
            Customers("InsertCustomer", Imsi3, "13300000003", "王五", "男", "广州", "P3", "-", "5");

            // 城市的树：城市的分组在父分组下，客户在所属分组下；别的城市和全省的分组及其客户不在其中
            DataTable tree = (DataTable)Customers("GetCustomerList", "1");
            // Group IDs are prefixed G and customer IDs C. Top-level groups get pid G0, and
            // customer rows have an empty city_name.
            Assert.Equal(new[] { "G1 G0 广州", "G2 G1 广州", "C" + Imsi1 + " G2 " }, tree.Rows.Cast<DataRow>().Select(r => r["ID"] + " " + r["pid"] + " " + r["city_name"]));
            // 查询条件的树：所给城市的和全省的分组（城市名为全省）及其客户；不给城市时为全部
            tree = (DataTable)Customers("GetCustomerQueryDataList", "2");
            Assert.Equal(new[] { "G3 深圳", "G5 全省", "C" + Imsi2 + " ", "C" + Imsi3 + " " }, tree.Rows.Cast<DataRow>().Select(r => r["ID"] + " " + r["city_name"]));
            // With no city, the tree holds all four groups and all three customers, 7 rows.
            Assert.Equal(7, ((DataTable)Customers("GetCustomerQueryDataList")).Rows.Count);

            // 更改父分组，删除分组及其子分组
            Assert.True((bool)Groups("ChangeParentGroup", "3", "1"));
            Assert.Equal(new[] { "1" }, Column((DataTable)Groups("GetGroup", "3"), "father_id"));
            // The second argument lists the child groups removed along with group 1, leaving only
            // group 5.
            Assert.True((bool)Groups("RemoveGroup", "1", "2,3"));
            Assert.Equal(new[] { "5" }, Column((DataTable)Groups("GetGroups"), "gp_id"));

            // 不存在的客户和分组：修改、更换分组、删除和更改父分组都不成功
            Assert.False((bool)Customers("UpdateCustomer", "460039999999999", "1", "无", "男", "-", "-", "-", "1"));
            Assert.False((bool)Customers("ChangeGroup", "1", "460039999999999"));
            Assert.False((bool)Customers("DeleteCustomer", "460039999999999"));
            Assert.False((bool)Groups("ChangeParentGroup", "9", "5"));
            Assert.False((bool)Groups("RemoveGroup", "9", "[]"));
        }

        [Fact]
        public void VipRecordsAreReadFromTheTableOfTheVendorForTheNumbersAndServiceTypes()
        {
            CreateRecords();
            // City 2 is mapped to vendor 2, version 6, and city 3 to vendor 4, version 32. The
            // ztev8 and atl32 tables each hold one row for the first IMSI in another city.
            TestDatabase.Execute("create table cdl_raw_1x_vip_ztev8" + VipRecordsTable, "create table cdl_raw_1x_vip_atl32" + VipRecordsTable,
                "insert into cdl_raw_1x_vip_ztev8" + VipRecordsColumns + " (2,'" + Imsi1 + "','13300000001','中兴用户','2010-06-01 09:00:00','2010-06-01 09:00:00',9,'10000',0,0,0,'10000','S21',0,0.1)",
                "insert into cdl_raw_1x_vip_atl32" + VipRecordsColumns + " (3,'" + Imsi1 + "','13300000001','阿朗用户','2010-06-01 09:00:00','2010-06-01 09:00:00',9,'10000',0,0,0,'10000','S31',0,0.1)",
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (2,2,6),(3,4,32)");

            // 分析：厂家1华为、2 TORTAVIA、4阿朗各读自己的VIP话单表，别的厂家没有表，查不到话单
            Assert.Equal(new[] { "张三", "张三" }, Column(Analyse("1", Imsi1, "None").VipCdlTable, "vip_name"));
            // The analysis call carries no city, so the vendor argument alone picks the table.
            // Vendor 2 reads the ztev8 row even though city 2 is configured with version 6.
            Assert.Equal(new[] { "中兴用户" }, Column(Analyse("2", Imsi1, "None").VipCdlTable, "vip_name"));
            Assert.Equal(new[] { "阿朗用户" }, Column(Analyse("4", Imsi1, "None").VipCdlTable, "vip_name"));
            // A vendor without a table yields Flag 0 and a null record table, not an empty one.
            VipAlysisResult none = Analyse("3", Imsi1, "None");
            Assert.Equal(0, none.Flag);
            Assert.Null(none.VipCdlTable);
            // 业务类型：只取所给的业务类型；没有号码的话单时也查不到
            Assert.Equal(new[] { "2010-06-02 08:00" }, Column(Analyse("1", Imsi2, "1").VipCdlTable, "call_start_time"));
            Assert.Equal(0, Analyse("1", "460030000000009", "None").Flag);

            // 查询：按每个城市的厂家、版本读mod_common_cfgdata 'VIPUser'所配的表；没有厂家的城市跳过；短号码按MDN匹配
            IList<MDataTable> tables = (IList<MDataTable>)Program.Call(QueryService, "GetVIPCustomerInfo", new[] {
                "CityIds=1,2,4;VIPCustomerNbs=13300000001", "1=vip_name;2=vip_name;4=vip_name", "true" });
            // City 4 has no cfg_city_vendor row, so it produces no table. The MDN 13300000001
            // matches the first user in both city 1 and city 2.
            Assert.Equal(new[] { "DT_1 张三", "DT_1 张三", "DT_2 中兴用户" }, tables.SelectMany(t => Column(t, "vip_name").Select(n => t.TableName + " " + n)));
            // City 3's vendor and version are also given explicitly here, and its query reads the
            // atl32 table.
            tables = (IList<MDataTable>)Program.Call(QueryService, "GetVIPCustomerInfo", new[] {
                "CityIds=3;VIPCustomerNbs=" + Imsi1 + ";TempVendorID=4;TempVersionID=32", "3=vip_name", "true" });
            Assert.Equal(new[] { "阿朗用户" }, Column(tables.Single(), "vip_name"));
        }
    }
}
