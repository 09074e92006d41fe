/*
 * Runs the CDMA data-management services end to end against a test database and checks the tables,
 * trees and grids they return. Each test seeds rows with TestDatabase.Execute and then calls a
 * named service and method through Program.Call, passing every argument as a string. The services
 * cover day-to-day change analysis, completeness checks per hour, day and cell, slice projects and
 * slice times, network-element search, group trees and grid counts of sites. The results are cast
 * back to MDataTable, DataTable, ActionResult, lists or dictionaries before their columns are
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.CDMA.BLL.AdvancePackage;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.Share.BLL.BaseData;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 数据管理：数据变化分析、数据完整性、数据切片，网元查找与网元分组树，站点分布
    /// </summary>
    public class DataManagementTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the database is recreated and these shared
        /// rows are reseeded before every test method runs.
        /// </summary>
        public DataManagementTests()
        {
            // Create must run before the seed rows so that each test starts from the same tables,
            // with nothing left over from an earlier test.
            TestDatabase.Create();
            // 地市、数据类型、字典和BSC地市关系被静态缓存（GroupData、DataAlysQuery、DataSliceQuery、BscGroupData）：各测试相同
            TestDatabase.Execute(
                "insert into cfg_city (city_id, city_name, province_id, order_id) values (1, '广州', 44, 1), (2, '深圳', 44, 2)",
                "insert into mod_datachange_data (data_id, data_name, data_type, objlevel_id, table_name, key_fieldlist, time_fieldname, is_valid, order_id) values (1, '小区基础数据', 2, 'L00604', 'ne_sector_c', 'oid', 'time_stamp', 1, 1)",
                "insert into mod_datachange_para values (1, 'PN', 'pn', 1, 1), (1, '小区名称', 'lc_name', 1, 2)",
                "insert into plat_dict (type_id, dict_id, dict_val) values (18, 1, '12项测试'), (18, 2, '性能数据')",
                "insert into necur_bsc_c (oid, lc_name, city_id, vendor_id, version_id) values ('BSC1', '广州BSC1', 1, 1, 6), ('BSC2', '广州BSC2', 1, 4, 32), ('BSC3', '深圳BSC1', 2, 1, 6)",
                "insert into ne_bsc_c (oid, time_stamp, lc_name, city_id, vendor_id) select oid, '2010-06-01 00:00:00', lc_name, city_id, vendor_id from necur_bsc_c",
                "insert into necur_bts_c (oid, lc_name, province_id, city_id, related_bsc, reserved1, reserved2) values " +
                "('B1', '天河站', 44, 1, 'BSC1', '123', '456'), ('B2', '越秀站', 44, 1, 'BSC1', '125', '459'), ('B3', '番禺站', 44, 1, 'BSC2', '180', '400'), " +
                "('B4', '福田站', 44, 2, 'BSC3', '10', '20'), ('B5', '新站', 44, 1, 'BSC1', '未知', null)",
                "insert into cfg_gsa_city_relation values (2, 'BSC1')");
        }

        /// <summary>
        /// Thin wrapper so that each test names a service and method and passes its arguments as
        /// strings; tests that expect failures look for the service's message on the inner
        /// exception of what this throws.
        /// </summary>
        private static object Call(string service, string method, params string[] args)
        {
            return Program.Call(service, method, args);
        }

        /// <summary>
        /// Reads one column from every row as text, in row order; a null or DBNull cell becomes an
        /// empty string, so an empty value compares equal to "".
        /// </summary>
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }

        /// <summary>
        /// Seeds current sector rows S1 to S3 and three daily snapshots of city 1 sectors. In the
        /// second snapshot S2 has a new PN and a new name, S3 is gone and S4 appears. In the third
        /// snapshot S1's PN changes from 12 to 18.
        /// </summary>
        private static void InsertSnapshots()
        {
            TestDatabase.Execute(
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts, pn) values ('S1', '天河1', 1, 'BSC1', 'B1', 12), ('S2', '天河2', 1, 'BSC1', 'B1', 24), ('S3', '越秀1', 1, 'BSC1', 'B2', 36)",
                "insert into ne_sector_c (oid, time_stamp, lc_name, city_id, pn) values " +
                "('S1', '2010-06-01 00:00:00', '天河1', 1, 12), ('S2', '2010-06-01 00:00:00', '天河2', 1, 24), ('S3', '2010-06-01 00:00:00', '越秀1', 1, 36), " +
                "('S1', '2010-06-02 00:00:00', '天河1', 1, 12), ('S2', '2010-06-02 00:00:00', '天河北2', 1, 30), ('S4', '2010-06-02 00:00:00', '越秀2', 1, 48), " +
                "('S1', '2010-06-03 00:00:00', '天河1', 1, 18), ('S2', '2010-06-03 00:00:00', '天河北2', 1, 30), ('S4', '2010-06-03 00:00:00', '越秀2', 1, 48)");
        }

        /// <summary>
        /// Compares the second snapshot day with the first for data type 1, filtered to city 1,
        /// over the fields pn and lc_name.
        /// </summary>
        [Fact]
        public void DataChangesBetweenTwoDaysAreModifiedAddedAndDeletedRows()
        {
            InsertSnapshots();
            // The analysis day comes before the reference day in the argument list.
            MDataTable changes = (MDataTable)Call("IDataChangeAlys", "GetDataChangeResult", "CityID=1", "1", "pn,lc_name", "2010-06-02", "2010-06-01");
            // Rows come out as modified, then added, then deleted, with each cell's fields in the
            // order requested. An added row has an empty original value and a deleted row an empty
            // updated value.
            Assert.Equal(new[] { "S2 修改 pn 24 30", "S2 修改 lc_name 天河2 天河北2", "S4 新增 pn  48", "S4 新增 lc_name  越秀2", "S3 删除 pn 36 ", "S3 删除 lc_name 越秀1 " },
                changes.Rows.Cast<DataRow>().Select(r => string.Join(" ", r["oid"], r["chgTypeName"], r["fieldName"], r["primalVal"], r["updateVal"])));
            // S2 and S3 show the names held in their current sector rows, while S4, which has no
            // current row, shows its oid.
            Assert.Equal(new[] { "天河2", "天河2", "S4", "S4", "越秀1", "越秀1" }, Column(changes, "lcName"));

            // 主键配置为多个字段时，只有参考日有、分析日没有的行是删除
            TestDatabase.Execute("update mod_datachange_data set key_fieldlist = 'oid,city_id' where data_id = 1");
            // With a two-field key, the oid column holds the joined key values, so S3 in city 1
            // reads "S3,1".
            changes = (MDataTable)Call("IDataChangeAlys", "GetDataChangeResult", "CityID=1", "1", "pn", "2010-06-02", "2010-06-01");
            Assert.Equal(new[] { "S3,1" }, changes.Rows.Cast<DataRow>().Where(r => r["chgTypeName"].Equals("删除")).Select(r => r["oid"].ToString()));
        }

        /// <summary>
        /// Checks per-hour completeness of performance logs for each BSC against the levels L00602,
        /// L00604 and L00605.
        /// </summary>
        [Fact]
        public void CompletenessOfABscHourNeedsItsLastLevel()
        {
            // At hour 10 on the first day BSC1 has all three levels flagged 1. At hour 11 it lacks
            // L00604 and has L00605 flagged 0, and BSC2 has only L00602.
            TestDatabase.Execute(
                "insert into plat_gap_pm_loginfo values ('BSC1', '广州BSC1', 1, 1, 'L00602', '2010-06-01 10:00:00', 1), ('BSC1', '广州BSC1', 1, 1, 'L00604', '2010-06-01 10:00:00', 1), " +
                "('BSC1', '广州BSC1', 1, 1, 'L00605', '2010-06-01 10:00:00', 1), ('BSC1', '广州BSC1', 1, 1, 'L00602', '2010-06-01 11:00:00', 1), " +
                "('BSC1', '广州BSC1', 1, 1, 'L00605', '2010-06-01 11:00:00', 0), ('BSC1', '广州BSC1', 1, 1, 'L00605', '2010-06-02 10:00:00', 1), " +
                "('BSC2', '广州BSC2', 1, 4, 'L00602', '2010-06-01 10:00:00', 1)");
            // 每个BSC和小时一行：同一小时的BSC2缺载频数据
            MDataTable perfect = (MDataTable)Call("IDataPerfectChk", "GetBscPerfPerfect", "1", "2010-06-01");
            // Only the hour with every level present gets perfect 1. Hour 11 and the BSC2 row get
            // 2, and hours with no log rows produce no row.
            Assert.Equal(new[] { "BSC1 10 1", "BSC1 11 2", "BSC2 10 2" },
                perfect.Rows.Cast<DataRow>().Select(r => r["oid"] + " " + ((DateTime)r["timeStamp"]).Hour + " " + r["perfect"]));
            // BSC3 belongs to city 2, so only the two city 1 BSCs are listed.
            Assert.Equal(new[] { "BSC1", "BSC2" }, Column((MDataTable)Call("IDataPerfectChk", "GetBscList", "1", "2010-06-01"), "oid"));
            // 每行的完整性详情是该行各级别的结果；06-02 10点缺扇区数据，不完整
            Assert.Equal(new[] { "True True True", "True False False", "True False False" }, perfect.Rows.Cast<DataRow>()
                .Select(r => string.Join(" ", ((RNOP.UIDS.CDMA.BLL.DataMgr.PerfectInfo)r["perfectInfo"]).DataResult.Select(d => d.IsData))));
            // Adding L00602 for the second day still leaves L00604 missing, so that hour stays at
            // 2.
            TestDatabase.Execute("insert into plat_gap_pm_loginfo values ('BSC1', '广州BSC1', 1, 1, 'L00602', '2010-06-02 10:00:00', 1)");
            Assert.Equal(new[] { "BSC1 10 2" }, ((MDataTable)Call("IDataPerfectChk", "GetBscPerfPerfect", "1", "2010-06-02")).Rows.Cast<DataRow>()
                .Select(r => r["oid"] + " " + ((DateTime)r["timeStamp"]).Hour + " " + r["perfect"]));
        }

        /// <summary>
        /// Covers the life of one slice project and its slice times, using the services'
        /// key=value;key=value parameter strings.
        /// </summary>
        [Fact]
        public void SliceProjectsAndTimesAreAddedListedAndDeleted()
        {
            // parentID=0 makes this a top-level project; the later calls refer to it as project 1.
            Assert.True(((ActionResult)Call("IDataSlice", "AddSliceProject", "projectName=2010年切片;parentID=0")).IsSuccess);
            Assert.True(((ActionResult)Call("IDataSlice", "AddSliceTimes",
                "startDate=2010-06-01;endDate=2010-06-07;sliceTime=10:00;projectID=1;dataTypeIDList=1,2;cityList=1,2;userName=张三;timeStamp=2010-05-30 09:00:00;comment=6月第一周")).IsSuccess);
            MDataTable times = (MDataTable)Call("IDataSlice", "GetSliceTimeTable", "1");
            // The listing turns the data-type id list into dictionary names of type 18 and the
            // city id list into city names, joined with commas; a time that is not a holiday shows
            // 否.
            Assert.Equal("1 2010-06-01 2010-06-07 10:00 否 12项测试,性能数据 广州,深圳 6月第一周",
                string.Join(" ", new[] { "time_id", "start_date", "end_date", "slice_time", "isHoliday", "dataTypeListName", "cityName", "s_comment" }.Select(c => times.Rows[0][c])));
            Assert.Equal("2010年切片", ((MDataTable)Call("IDataSlice", "GetSliceProject")).Rows[0]["project_name"]);
            // The second argument is "false", and the time is removed without any confirmation
            // step.
            Assert.True(((ActionResult)Call("IDataSlice", "DeleteSliceTimes", "1", "false")).IsSuccess);
            // Called with no project id, the listing still comes back empty, so no slice time is
            // left in any project.
            Assert.Empty(((MDataTable)Call("IDataSlice", "GetSliceTimeTable")).Rows);

            // 没有选数据类型的切片时间也能列出
            Assert.True(((ActionResult)Call("IDataSlice", "AddSliceTimes", "startDate=2010-07-01;endDate=2010-07-07;projectID=1;dataTypeIDList=;cityList=1")).IsSuccess);
            // An empty dataTypeIDList still produces a listed row, with an empty type-name column.
            Assert.Equal("", ((MDataTable)Call("IDataSlice", "GetSliceTimeTable", "1")).Rows[0]["dataTypeListName"]);
        }

        /// <summary>
        /// Checks keyword search for BTSs and BSCs, then walks a three-level custom tree built from
        /// mod_custom_tree.
        /// </summary>
        [Fact]
        public void NetworkElementsAreFoundByNameAndThroughTheGroupTree()
        {
            // The keywords are separated by spaces and matched against both names and oids: B2
            // matches by its name and B3 by its oid.
            Assert.Equal(new[] { "B2", "B3" }, Column((MDataTable)Call("IBaseData", "FindBtses", "越秀 B3", "1"), "oid"));
            Assert.Equal(new[] { "BSC1", "BSC2" }, Column((MDataTable)Call("IBaseData", "FindBsces", "广州", "1"), "oid"));
            // A keyword holding a quote gives an empty table instead of an exception.
            Assert.Empty(((MDataTable)Call("IBaseData", "FindBsces", "广州'")).Rows);

            // Parent -1 marks a root. Type 0 is a fixed caption, and type 2 names a class that
            // loads the child rows. The @CityId filter is filled from the city passed to
            // GetNeSelectedObject.
            TestDatabase.Execute("insert into mod_custom_tree (id, parent_id, type_name, level_id, caption, data_source_type, data_source, key_field, caption_field, filter_string, order_field) values " +
                "(1, -1, '行政区域', 'L00604', '按地市', 0, null, null, null, null, null), " +
                "(2, 1, '行政区域', 'L00604', '地市', 2, 'RNOP.UIDS.CDMA.Model.NeGroupData.CityGroupData', 'city_id', 'city_name', 'city_id=@CityId', 'order_id'), " +
                "(3, 2, '行政区域', 'L00604', 'BSC', 2, 'RNOP.UIDS.CDMA.Model.NeGroupData.BscGroupData', 'oid', 'lc_name', null, null)");
            // Only the roots come back; their children are not loaded yet.
            List<ObjectGroupSelect> roots = (List<ObjectGroupSelect>)Call("IBaseData", "GetNeSelectedObject", "1", "行政区域", "L00604", "-");
            Assert.Equal(new[] { "按地市" }, roots.Select(r => r.ObjectName));
            // Childs is filled only after InitChildList, so each level must be initialised before
            // its children are read.
            roots[0].InitChildList();
            ObjectGroupSelect city = (ObjectGroupSelect)roots[0].Childs.Single();
            Assert.Equal("广州 1", city.ObjectName + " " + city.ObjectKey);
            city.InitChildList();
            // The BSC level lists city 1's BSCs with lc_name as caption and oid as key; BSC3 of
            // city 2 is left out.
            Assert.Equal(new[] { "广州BSC1 BSC1", "广州BSC2 BSC2" }, city.Childs.Select(c => c.ObjectName + " " + c.ObjectKey));
        }

        /// <summary>
        /// Counts the BTSs of city 1 per grid cell, using reserved1 and reserved2 as coordinates
        /// and 100 as the size argument.
        /// </summary>
        [Fact]
        public void SitesAreCountedPerGridOfTheCity()
        {
            Dictionary<GridPoint, float> grids = (Dictionary<GridPoint, float>)Call("ISiteDistribution", "CalcSiteDistribution", "1", "100");
            // B1 (123, 456) and B2 (125, 459) share cell 12_45, so it counts 2, and B3 (180, 400)
            // alone falls in 18_40. B5, whose coordinates are not numeric, and B4 of city 2 do not
            // appear.
            Assert.Equal(new[] { "12_45 2", "18_40 1" }, grids.Select(g => g.Key + " " + g.Value));
        }
        /// <summary>
        /// Covers the day-by-day track from the first snapshot to the third, the cell filter, the
        /// history of one field and the two error messages.
        /// </summary>
        [Fact]
        public void ChangesAreTrackedDayByDayForTheFilteredCellsAndOneField()
        {
            InsertSnapshots();
            // 参考日起每天与参考日比较：S1在第3天改PN，S2第2天改，S4第2天新增，S3第2天删除；每天的值按列给出
            MDataTable track = (MDataTable)Call("IDataChangeAlys", "GetDataChangeTrackResult", "CityID=1", "1", "pn", "2010-06-01", "2010-06-03");
            // Cells whose changes fall on the second day (modified, added, deleted) come before
            // S1, which first changes on the third day. A day with no snapshot row gives an empty
            // value.
            Assert.Equal(new[] { "S2 24 30 30", "S4  48 48", "S3 36  ", "S1 12 12 18" },
                track.Rows.Cast<DataRow>().Select(r => string.Join(" ", r["oid"], r["dateValue0"], r["dateValue1"], r["dateValue2"])));

            // CellOid limits the comparison to the listed cells, so S2 and S4 are absent even
            // though they change.
            MDataTable cells = (MDataTable)Call("IDataChangeAlys", "GetDataChangeResult", "CellOid=S1,S3", "1", "pn", "2010-06-03", "2010-06-01");
            Assert.Equal(new[] { "S1 修改 12 18", "S3 删除 36 " }, cells.Rows.Cast<DataRow>().Select(r => string.Join(" ", r["oid"], r["chgTypeName"], r["primalVal"], r["updateVal"])));

            // Returns one row per snapshot of S2 within the range. paraName is the display name
            // configured in mod_datachange_para, and lcName stays the current name while paraValue
            // follows each snapshot.
            MDataTable history = (MDataTable)Call("IDataChangeAlys", "GetDataChangeTrack", "S2", "1", "lc_name", "startTime=2010-06-01;endTime=2010-06-02");
            Assert.Equal(new[] { "天河2 小区名称 天河2", "天河2 小区名称 天河北2" }, history.Rows.Cast<DataRow>().Select(r => string.Join(" ", r["lcName"], r["paraName"], r["paraValue"])));

            // An analysis day with no snapshot rows fails, and the no-data message is carried on
            // the inner exception.
            Exception noData = Assert.ThrowsAny<Exception>(() => Call("IDataChangeAlys", "GetDataChangeResult", "CityID=1", "1", "pn", "2010-06-05", "2010-06-01"));
            Assert.Contains("没有数据", noData.InnerException.Message);
            // A field that is not configured for the data type is rejected with its name in the
            // message.
            Assert.Contains("Unknown parameter field: pci", Assert.ThrowsAny<Exception>(() => Call("IDataChangeAlys", "GetDataChangeTrack", "S2", "1", "pci", "startTime=2010-06-01;endTime=2010-06-02")).InnerException.Message);
        }

        /// <summary>
        /// Seeds parameter logs across two months, sector parameter rows for two BSCs and hourly
        /// cell performance rows.
        /// </summary>
        [Fact]
        public void ParameterCompletenessIsPerMonthAndVendorAndCellCompletenessPerHour()
        {
            TestDatabase.Execute(
                "insert into plat_gap_para_bscloginfo values ('BSC1', '广州BSC1', 1, 1, 'L00602', '2010-06-01 00:00:00', 1), ('BSC1', '广州BSC1', 1, 1, 'L00604', '2010-06-01 00:00:00', 1), " +
                "('BSC2', '广州BSC2', 1, 4, 'L00602', '2010-06-02 00:00:00', 1), ('BSC1', '广州BSC1', 1, 1, 'L00604', '2010-07-01 00:00:00', 1), ('BSC2', '广州BSC2', 1, 4, 'L00602', '2010-06-01 00:00:00', 1)",
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, related_bsc) values ('S1', '2010-06-02 00:00:00', 'BSC1'), ('S2', '2010-06-02 00:00:00', 'BSC1'), ('S1', '2010-07-02 00:00:00', 'BSC1'), ('S9', '2010-06-02 00:00:00', 'BSC2')",
                "insert into perf_cell_g_3 values ('S1', 'BSC1', '2010-06-01 10:00:00'), ('S2', 'BSC1', '2010-06-01 10:00:00'), ('S1', 'BSC1', '2010-06-01 11:00:00'), ('S9', 'BSC2', '2010-06-01 12:00:00')");
            // 参数按参数级别（BSC、扇区）检查，每个级别都有数据才完整；每个BSC和日期一行
            Assert.Equal(new[] { "BSC1 1 1", "BSC2 1 2", "BSC2 2 2" }, ((MDataTable)Call("IDataPerfectChk", "GetBscParaPerfect", "1", "2010", "6")).Rows.Cast<DataRow>()
                .Select(r => r["oid"] + " " + ((DateTime)r["timeStamp"]).Day + " " + r["perfect"]));
            // The extra vendor argument 4 keeps only BSC2, which has that vendor id, and both of
            // its June days remain.
            Assert.Equal(new[] { "BSC2", "BSC2" }, ((MDataTable)Call("IDataPerfectChk", "GetBscParaPerfect", "1", "4", "2010", "6")).Rows.Cast<DataRow>().Select(r => r["oid"]));
            // The vendor filter applies to the BSC list as well.
            Assert.Equal(new[] { "BSC2" }, Column((MDataTable)Call("IDataPerfectChk", "GetBscList", "1", "4", "2010-06-01"), "oid"));
            // Each sector of BSC1 has one row per hour with data; S9 belongs to BSC2 and is left
            // out.
            Assert.Equal(new[] { "S1 10 1", "S1 11 1", "S2 10 1" }, ((MDataTable)Call("IDataPerfectChk", "GetCellPerfPerfect", "BSC1", "2010-06-01")).Rows.Cast<DataRow>()
                .Select(r => r["oid"] + " " + ((DateTime)r["timeStamp"]).Hour + " " + r["perfect"]));
            // 小区参数：BSC厂家版本的扇区参数表中，BSC的小区在该月的每个时间一行
            Assert.Equal(new[] { "S1 2 1", "S2 2 1" }, ((MDataTable)Call("IDataPerfectChk", "GetCellParaPerfect", "BSC1", "2010", "6")).Rows.Cast<DataRow>()
                .Select(r => r["oid"] + " " + ((DateTime)r["timeStamp"]).Day + " " + r["perfect"]));
        }

        /// <summary>
        /// Covers holiday slice times, lunar month conversion, deletion of projects that have child
        /// projects, and the log query by date range.
        /// </summary>
        [Fact]
        public void HolidaySlicesTakeTheirDatesOfTheYearAndProjectsWithChildrenAskBeforeDeletion()
        {
            TestDatabase.Execute("insert into mod_dataslice_holiday values (1, '春节', '正月初一', '正月初七', 1), (2, '国庆', '10-01', '10-07', 0)");
            // Two holiday ids give two slice times, taking their dates from the holiday table for
            // the holidayYear given.
            Assert.True(((ActionResult)Call("IDataSlice", "AddSliceTimes", "holidayID=1,2;holidayYear=2010;sliceTime=10:00;projectID=1;dataTypeIDList=2;cityList=1")).IsSuccess);
            MDataTable times = (MDataTable)Call("IDataSlice", "GetSliceTimeTable", "1");
            // 农历节日换算为当年公历；没有12项测试（类型1）时不填切片时间
            Assert.Equal(new[] { "1 2010-02-14 2010-02-20 是 春节", "1 2010-10-01 2010-10-07 是 国庆" }, times.Rows.Cast<DataRow>().Select(r => string.Join(" ", r["time_id"],
                DateTime.Parse(r["start_date"].ToString()).ToString("yyyy-MM-dd"), DateTime.Parse(r["end_date"].ToString()).ToString("yyyy-MM-dd"), r["isHoliday"], r["s_comment"], r["slice_time"]).Trim()));
            // GetDate takes a year, a lunar month and a lunar day and returns a Gregorian
            // DateTime.
            Assert.Equal(new DateTime(2011, 2, 3), Call("IDataSlice", "GetDate", "2011", "1", "1"));
            // Month 13 is refused, with the allowed month range in the inner exception's message.
            Assert.Contains("1～12", Assert.ThrowsAny<Exception>(() => Call("IDataSlice", "GetDate", "2011", "13", "1")).InnerException.Message);

            Call("IDataSlice", "AddSliceProject", "projectName=2010年切片;parentID=0");
            Call("IDataSlice", "AddSliceProject", "projectName=国庆保障;parentID=1");
            // With "true" and a child project present, the call does not delete: it returns
            // IsSuccess false with a confirmation prompt.
            ActionResult confirm = (ActionResult)Call("IDataSlice", "DeleteSliceProject", "1", "true");
            Assert.Equal("False 确认删除该信息?", confirm.IsSuccess + " " + confirm.Message);
            // With "false" the deletion goes ahead; the empty project list afterwards shows the
            // child project was removed too.
            Assert.True(((ActionResult)Call("IDataSlice", "DeleteSliceProject", "1", "false")).IsSuccess);
            Assert.Empty(((MDataTable)Call("IDataSlice", "GetSliceProject")).Rows);

            TestDatabase.Execute("insert into mod_dataslice_loginfo values (1, 1, 2, '2010-06-01 10:00:00', '2010-06-08 01:00:00'), (2, 1, 2, '2010-10-01 00:00:00', '2010-10-08 01:00:00')");
            // Only the log row whose times fall inside the given range comes back.
            Assert.Equal(new[] { "2" }, Column((MDataTable)Call("IDataSlice", "GetSliceLogInfo", "StartDate=2010-10-01;EndDate=2010-10-31"), "time_id"));
        }

        /// <summary>
        /// Builds several custom trees: a city tree, a fixed oid list, a whole-network tree, a root
        /// with two subtree definitions and an SQL-sourced MSC level.
        /// </summary>
        [Fact]
        public void GroupTreeLevelsTakeTheirCityKeysOidListsAndTheWholeNetwork()
        {
            TestDatabase.Execute("insert into mod_custom_tree (id, parent_id, type_name, level_id, caption, data_source_type, data_source, key_field, caption_field, filter_string, trans_instance) values " +
                "(1, -1, '行政区域', 'L00604', '按地市', 0, null, null, null, null, null), " +
                "(2, 1, '行政区域', 'L00604', '地市', 2, 'RNOP.UIDS.CDMA.Model.NeGroupData.CityGroupData', 'city_id', 'city_name', 'city_id=@CityId', null), " +
                "(3, 2, '行政区域', 'L00604', 'BSC', 2, 'RNOP.UIDS.CDMA.Model.NeGroupData.BscGroupData', 'oid', 'lc_name', null, null), " +
                "(4, -1, '行政区域', 'L00604', '重点基站', 0, null, null, null, null, null), " +
                "(5, 4, '行政区域', 'L00604', '基站', 3, 'B1,B3', 'oid', null, null, 'RNOP.UIDS.CDMA.DAL.BaseData.BtsTrans'), " +
                "(6, -1, '全网', 'L00600', '全网', 0, null, null, null, null, null), " +
                "(7, 6, '全网', 'L00600', '地市', 2, 'RNOP.UIDS.CDMA.Model.NeGroupData.CityGroupData', 'city_id', 'city_name', null, null)");
            // 载频级别（L00611）按小区级别（L00604）的树；城市2的地市节点下是它关联的BSC（cfg_gsa_city_relation）
            List<ObjectGroupSelect> roots = (List<ObjectGroupSelect>)Call("IBaseData", "GetNeSelectedObject", "2", "行政区域", "L00611", "-");
            // Both roots defined for L00604 come back for the L00611 request, in id order.
            Assert.Equal(new[] { "按地市", "重点基站" }, roots.Select(r => r.ObjectName));
            roots[0].InitChildList();
            ObjectGroupSelect city = (ObjectGroupSelect)roots[0].Childs.Single();
            city.InitChildList();
            // The city filter keeps only city 2. Its BSC child is BSC1, taken from the
            // cfg_gsa_city_relation row, and not BSC3, whose own city is 2.
            Assert.Equal(new[] { "深圳 2", "BSC1" }, new[] { city.ObjectName + " " + city.ObjectKey, string.Join(",", city.Childs.Select(c => c.ObjectKey)) });
            roots[1].InitChildList();
            // A type 3 level takes its keys from the comma-separated data_source, and the
            // trans_instance class supplies the BTS names.
            Assert.Equal(new[] { "天河站 B1", "番禺站 B3" }, roots[1].Childs.Select(c => c.ObjectName + " " + c.ObjectKey));

            // The city level here has no filter, so every city is listed.
            ObjectGroupSelect network = ((List<ObjectGroupSelect>)Call("IBaseData", "GetNeSelectedObject", "1", "全网", "L00600", "-")).Single();
            network.InitChildList();
            // An extra whole-network node comes before the city nodes.
            Assert.Equal(new[] { "全网", "广州", "深圳" }, network.Childs.Select(c => c.ObjectName));

            // 一级下有两个子树定义时，两者的节点都在
            TestDatabase.Execute("insert into mod_custom_tree (id, parent_id, type_name, level_id, caption, data_source_type, data_source, key_field) values " +
                "(8, -1, '重点站', 'L00604', '重点站', 0, null, null), (9, 8, '重点站', 'L00604', '天河', 3, 'B1', 'oid'), (10, 8, '重点站', 'L00604', '番禺', 3, 'B3', 'oid')");
            // Root 8 has two child definitions, and the children of both are merged in definition
            // order.
            ObjectGroupSelect sites = ((List<ObjectGroupSelect>)Call("IBaseData", "GetNeSelectedObject", "1", "重点站", "L00604", "-")).Single();
            sites.InitChildList();
            Assert.Equal("B1,B3", string.Join(",", sites.Childs.Select(c => c.ObjectKey)));

            // MSC级别只留城市列表中有该城市的MSC（城市1不取列表12的MSC）
            TestDatabase.Execute("insert into necur_msc_c (oid, lc_name, city_list) values ('M1', '广州MSC', '1'), ('M2', '惠州MSC', '12'), ('M3', '省MSC', '0,1,2')",
                "insert into mod_custom_tree (id, parent_id, type_name, level_id, caption, data_source_type, data_source, key_field, caption_field) values " +
                "(11, -1, 'MSC', 'L00601', 'MSC', 0, null, null, null), (12, 11, 'MSC', 'L00601', 'MSC', 1, 'select oid, lc_name, city_list from necur_msc_c', 'oid', 'lc_name')");
            // Type 1 runs the SQL in data_source. M2's list "12" holds 1 only as a substring, and
            // M2 is still dropped, so the match is made on whole list items.
            ObjectGroupSelect mscs = ((List<ObjectGroupSelect>)Call("IBaseData", "GetNeSelectedObject", "1", "MSC", "L00601", "-")).Single();
            mscs.InitChildList();
            Assert.Equal("M1,M3", string.Join(",", mscs.Childs.Select(c => c.ObjectKey)));
        }

        /// <summary>
        /// Checks that a static group collects cells from subgroups at any depth.
        /// </summary>
        [Fact]
        public void AStaticNeGroupTakesTheCellsOfAllItsNestedSubgroups()
        {
            // 分组10的下级分组12和13，12的下级分组14在它们之前一行
            TestDatabase.Execute("insert into mod_negroup_detail (group_id, parent_id, group_name, group_mode, city_id) values (10, 0, '天河', 3, 1)",
                "insert into mod_negroup_info (group_id, oid, lc_name, is_group, city_id) values (12, '14', null, 1, 1), (10, '12', null, 1, 1), (10, '13', null, 1, 1), " +
                "(14, 'S1', '天河1', 0, 1), (13, 'S2', '天河2', 0, 1), (12, 'S3', '天河3', 0, 1), (10, 'S4', '天河4', 0, 1)");
            // S1 sits two levels down, under group 14, and is still collected; the assertion
            // expects the cells in oid order.
            Assert.Equal(new[] { "S1", "S2", "S3", "S4" }, Column((DataTable)Call("NodeGroupData", "GetNeData", "group_id='10'"), "oid"));
        }

        /// <summary>
        /// Checks the scene-type sector and BTS sources with only a city condition appended.
        /// </summary>
        [Fact]
        public void SceneTypeGroupsTakeACityConditionAlone()
        {
            TestDatabase.Execute("insert into necur_sector_c (oid, lc_name, city_id, related_bts) values ('S1', '天河1', 1, 'B1'), ('S4', '福田1', 2, 'B4')");
            // The condition is SQL text appended to the query, so it starts with " and ". A sector
            // with no scene type shows 未知.
            DataTable sectors = (DataTable)Call("SectorBySceneTypeData", "GetNeData", " and city_id=2");
            Assert.Equal(new[] { "S4 福田1 未知" }, sectors.Rows.Cast<DataRow>().Select(r => r["oid"] + " " + r["lc_name"] + " " + r["scene_type"]));
            Assert.Equal(new[] { "B4" }, Column((DataTable)Call("BtsBySceneTypeData", "GetNeData", " and city_id=2"), "oid"));
        }

        /// <summary>
        /// Checks the MSC group source with the same whole-item matching on city_list.
        /// </summary>
        [Fact]
        public void MscGroupsTakeTheMscsWhoseCityListHoldsTheCity()
        {
            TestDatabase.Execute("insert into necur_msc_c (oid, lc_name, city_list) values ('M1', '广州MSC', '1'), ('M2', '惠州MSC', '12'), ('M3', '省MSC', '0,1,2')");
            // M3's list "0,1,2" contains city 1 as an item, so it is kept alongside M1.
            Assert.Equal(new[] { "M1", "M3" }, Column((DataTable)Call("MscGroupData", "GetNeData", " and city_id=1"), "oid"));
        }

        /// <summary>
        /// Checks that trouble cases show the name of the element at the level asked for.
        /// </summary>
        [Fact]
        public void TroubleCasesOfSitesAreNamedAfterTheSite()
        {
            TestDatabase.Execute("insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts) values ('S1', '天河1', 1, 'BSC1', 'B1')",
                "insert into mod_sick_cases (case_id, time_stamp, oid, level_id) values (1, '2010-06-02 00:00:00', 'B1', 'L00603'), (2, '2010-06-02 00:00:00', 'S1', 'L00604')");
            // At level L00603 the case on B1 takes the BTS name from necur_bts_c, and the sector
            // case is not returned.
            Assert.Equal(new[] { "天河站" }, Column((DataTable)Call("ISickCase", "Query", "StartDate=2010-06-01;EndDate=2010-06-05", "CityID=1", "L00603"), "lcName"));
            // At level L00604 only the sector case comes back, named from necur_sector_c.
            Assert.Equal(new[] { "天河1" }, Column((DataTable)Call("ISickCase", "Query", "StartDate=2010-06-01;EndDate=2010-06-05", "CityID=1", "L00604"), "lcName"));
        }

        /// <summary>
        /// Checks the whole-province grid, which is limited to the province set in cfg_app_config.
        /// </summary>
        [Fact]
        public void TheProvinceDistributionLeavesOutOtherProvincesAndSitesWithoutAGrid()
        {
            TestDatabase.Execute(
                "insert into cfg_province values (44, '广东')",
                "insert into cfg_app_config values ('province_id', '44', '系统所在省份')",
                "insert into necur_bts_c (oid, lc_name, province_id, city_id, reserved1, reserved2) values ('B9', '长沙站', 43, 3, '1', '1')");
            // Called with only the size argument, 500, instead of a city and a size.
            Dictionary<GridPoint, float> grids = (Dictionary<GridPoint, float>)Call("ISiteDistribution", "CalcSiteDistribution", "500");
            // Coordinates 123 and 456 land in 2_9, the same cell as 125 and 459, so it counts 2.
            // 180 and 400 land in 3_8, and 10 and 20 in 0_0. B9 in province 43 and B5 without
            // numeric coordinates are absent.
            Assert.Equal(new[] { "2_9 2", "3_8 1", "0_0 1" }, grids.Select(g => g.Key + " " + g.Value));
        }
    }
}
