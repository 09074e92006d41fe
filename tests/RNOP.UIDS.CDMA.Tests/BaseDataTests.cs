/*
 * Integration tests that seed a test database with two cities, two vendors and a small network
 * tree. They check that filters, element lookups, group trees and base-data names read the
 * expected rows. xUnit builds a new instance for each test, so the constructor's seeding runs
 * before every test, and tests that need more rows insert them first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.BLL.AdvancePackage;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model.Share.BaseData;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class BaseDataTests
    {
        public BaseDataTests()
        {
            TestDatabase.Create();
            // S1 and S2 sit under B1 and BSC1 with vendor 1, and S3 under B2 and BSC2 with vendor
            // 3, all in city 1 and OMC O1. S4 is in city 2 with no district, OMC or MSC, and
            // points at BSC9 and B9, which have no rows.
            TestDatabase.Execute(
                "insert into cfg_city (city_id, city_name, province_id, order_id) values (1, '广州', 44, 1), (2, '深圳', 44, 2)",
                "insert into cfg_district values (11, '天河区', 1), (12, '越秀区', 1)",
                "insert into cfg_vendor values (1, '华为'), (3, '阿朗')",
                "insert into cfg_city_vendor values (1, 3, 7), (1, 1, 6), (2, 1, 6)",
                "insert into necur_msc_c (oid, lc_name, vendor_id) values ('M1', '广州MSC', 1)",
                "insert into necur_omc_c (oid, lc_name, vendor_id) values ('O1', '广州OMC', 1)",
                "insert into necur_bsc_c (oid, lc_name, city_id, related_msc, vendor_id) values ('BSC1', '广州BSC1', 1, 'M1', 1), ('BSC2', '广州BSC2', 1, 'M1', 3)",
                "insert into necur_bts_c (oid, lc_name, city_id, related_bsc, vendor_id, longitude, latitude) values ('B1', '天河站', 1, 'BSC1', 1, 113.30, 23.10), ('B2', '越秀站', 1, 'BSC2', 3, 113.27, 23.13)",
                "insert into necur_sector_c (oid, lc_name, city_id, district_id, related_omc, related_msc, related_bsc, related_bts, vendor_id, version_id, pn) values " +
                "('S1', '天河1', 1, 11, 'O1', 'M1', 'BSC1', 'B1', 1, 6, 12), ('S2', '天河2', 1, 11, 'O1', 'M1', 'BSC1', 'B1', 1, 6, 24), " +
                "('S3', '越秀1', 1, 12, 'O1', 'M1', 'BSC2', 'B2', 3, 7, 12), ('S4', '南山1', 2, null, null, null, 'BSC9', 'B9', 1, 6, 12)",
                "insert into ne_sector_c (oid, lc_name, city_id, time_stamp) values ('S1', '天河1旧', 1, '2010-05-01 00:00:00')",
                "insert into necur_carr_c (oid, lc_name, related_sector, carr_id, carr_freq) values ('C1', '天河1', 'S1', 1, 283)");
        }

        /// <summary>
        /// Sorted, so assertions do not depend on the order in which the database returns rows.
        /// </summary>
        private static string[] Oids(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => r["oid"].ToString()).OrderBy(o => o).ToArray();
        }

        private static string[] Select(string sql)
        {
            return Oids(AdoNetHelper.Instance.QueryDataTable(sql));
        }

        [Fact]
        public void ObjFilterSelectsTheCellsOfItsCitiesBscsAndCells()
        {
            // City 1 holds S1 to S3, while S4 belongs to city 2.
            Assert.Equal(new[] { "S1", "S2", "S3" }, Oids(SectorData.FindSectors(new ObjFilter { CityID = new uint[] { 1 } })));
            Assert.Equal(new[] { "S1", "S2" }, Oids(SectorData.FindSectors(new ObjFilter { CityID = new uint[] { 1 }, BscOid = new[] { "BSC1" } })));
            // S9 has no row, so only S3 matches.
            Assert.Equal(new[] { "S3" }, Oids(SectorData.FindSectors(new ObjFilter { CellOid = new[] { "S3", "S9" } })));

            ObjFilter filter = new ObjFilter { CityID = new uint[] { 1 }, VendorID = new uint[] { 3 } };
            // Vendor 3 narrows city 1 to S3; with flag perf the vendor list is dropped and all of
            // city 1 comes back.
            Assert.Equal(new[] { "S3" }, Select("select oid from necur_sector_c where " + filter.GetNeCellWhere()));
            Assert.Equal(new[] { "S1", "S2", "S3" }, Select("select oid from necur_sector_c where " + filter.GetNeCellWhere("perf")));
            // 只给地理区域或OMC
            TestDatabase.Execute("update necur_sector_c set geo_area_id = 7 where oid = 'S2'");
            Assert.Equal(new[] { "S2" }, Select("select oid from necur_sector_c where " + new RNOP.UIDS.Share.Model.ObjFilterShare { GeoAreaID = new uint[] { 7 } }.GetNeCellWhere()));
            // S4 has no related OMC, so OMC O1 matches only S1 to S3.
            Assert.Equal(new[] { "S1", "S2", "S3" }, Select("select oid from necur_sector_c where " + new RNOP.UIDS.Share.Model.ObjFilterShare { OmcOid = new[] { "O1" } }.GetNeCellWhere()));

            // 中间临时表：小区优先，其次基站、BSC……地市；没有条件时不选任何小区
            Assert.Equal(new[] { "S1", "S2" }, Select("select oid from necur_sector_c" + new ObjFilter { BscOid = new[] { "BSC1" }, CityID = new uint[] { 1 } }.GetPerfMiddleTempTableAndSql()));
            // The para form filters by city 2 alone and finds S4.
            Assert.Equal(new[] { "S4" }, Select("select oid from necur_sector_c" + new ObjFilter { CityID = new uint[] { 2 } }.GetParaMiddleTempTableAndSql()));
            Assert.Equal(new[] { "S3" }, Select("select oid from necur_sector_c" + new ObjFilter { VendorID = new uint[] { 3 } }.GetPerfMiddleTempTableAndSql()));
            // S1 sits under BSC1, yet it is returned even though BscOid names BSC2.
            Assert.Equal(new[] { "S1" }, Select("select oid from necur_sector_c" + new ObjFilter { CellOid = new[] { "S1" }, BscOid = new[] { "BSC2" } }.GetPerfMiddleTempTableAndSql()));
            Assert.Empty(Select("select oid from necur_sector_c" + new ObjFilter().GetPerfMiddleTempTableAndSql()));
            // On the base-station table the id is matched against its own oid column.
            Assert.Equal(new[] { "B2" }, Select("select oid from necur_bts_c" + new ObjFilter { BtsOid = new[] { "B2" } }.GetBTSMiddleTempTableAndSql()));
            Assert.Equal(new[] { "BSC1", "BSC2" }, Oids(RNOP.UIDS.CDMA.BLL.BaseData.BscData.FindBsces(new ObjFilter { CityID = new uint[] { 1 } })));
        }

        [Fact]
        public void NetworkElementsAreReadByTheirOid()
        {
            CSector sector = CSector.GetById("S3");
            // The city, district and vendor names come from the lookup tables through the sector's
            // ids.
            Assert.Equal(new object[] { "越秀1", "BSC2", 12, "广州", "越秀区", "阿朗" },
                new object[] { sector.LcName, sector.RelatedBsc, sector.Pn, sector.City.CityName, sector.District.DistrictName, sector.CellVendor.VendorName });
            Assert.Null(CSector.GetById("S9"));
            Assert.Equal(new[] { "S1", "S2" }, CSector.GetListByBtsOid("B1").Select(s => s.Oid).OrderBy(o => o));
            // For an unknown oid the name falls back to the oid itself.
            Assert.Equal("S9", SectorData.GetName("S9"));
            // Given a date, the list reads the history table ne_sector_c, whose S1 row carries an
            // older name.
            Assert.Equal("天河1旧", SectorData.GetSectorList("oid='S1'", new DateTime(2010, 5, 1)).Rows[0]["lc_name"]);
            Assert.Equal(23.13, CBts.GetById("B2").Latitude);
            Assert.Equal(new[] { "S1", "S2" }, Oids(SectorData.FindSectors(CBts.GetById("B1"))));
            Assert.Equal(new[] { "S3" }, Oids(SectorData.FindSectors(CBsc.GetById("BSC2"))));
            Assert.Equal("广州MSC", CMsc.GetById("M1").LcName);
            Assert.Equal(new[] { "S1", "S2", "S3" }, Oids(SectorData.FindSectors(COmc.GetById("O1"))));
            // A carrier's name is its own name and its frequency joined by a hyphen.
            Assert.Equal("天河1-283", CarrData.GetName("C1"));
            // B1 and B2 lie a few kilometres apart by their coordinates; B9 has no row, so the
            // distance call throws ArgumentNullException.
            Assert.True(BtsData.GetBtsDistance("B1", "B2") > 3000 && BtsData.GetBtsDistance("B1", "B2") < 5000);
            Assert.Throws<ArgumentNullException>(() => BtsData.GetBtsDistance("B1", "B9"));
        }

        [Fact]
        public void ProvinceGroupsAreThoseOfTheFilterAndOfTheWholeProvinceWhereItNamesTheCity()
        {
            // Tree 室分 has a group node filtered by group_type=4. Tree 地市 has a city node built
            // from SQL for city 1, with a group node under it filtered by city_id=@CityId.
            TestDatabase.Execute("insert into mod_custom_tree (id, parent_id, type_name, level_id, caption, data_source_type, data_source, key_field, caption_field, filter_string, order_field) values " +
                "(1, -1, '室分', 'L00604', '全部', 0, null, null, null, null, null), (2, 1, '室分', 'L00604', '分组', 2, 'RNOP.UIDS.CDMA.Model.NeGroupData.ProvinceGroupData', 'group_id', 'group_name', 'group_type=4', 'group_id'), " +
                "(11, -1, '地市', 'L00604', '按地市', 0, null, null, null, null, null), (12, 11, '地市', 'L00604', '地市', 1, 'select city_id, city_name from cfg_city where city_id = 1', 'city_id', 'city_name', null, null), " +
                "(13, 12, '地市', 'L00604', '分组', 2, 'RNOP.UIDS.CDMA.Model.NeGroupData.ProvinceGroupData', 'group_id', 'group_name', 'city_id=@CityId', 'group_id')",
                "insert into mod_negroup_detail (group_id, parent_id, group_name, group_type, city_id) values (1, 0, '全省室分', 4, 0), (2, 0, '广州室分', 4, 1), (3, 0, '深圳室分', 4, 2), (4, 0, '广州高铁', 3, 1)");
            List<ObjectGroupSelect> roots = (List<ObjectGroupSelect>)Program.Call("IBaseData", "GetNeSelectedObject", new[] { "1", "室分", "L00604", "-" });
            roots[0].InitChildList();
            // Group 4 is of type 3, so the type filter leaves only the three type-4 groups.
            Assert.Equal(new[] { "全省室分", "广州室分", "深圳室分" }, roots[0].Childs.Select(c => c.ObjectName));
            // 地市节点下的分组：地市的条件和上级节点的地市，以及全省的分组
            roots = (List<ObjectGroupSelect>)Program.Call("IBaseData", "GetNeSelectedObject", new[] { "1", "地市", "L00604", "-" });
            roots[0].InitChildList();
            ObjectGroupSelect city = (ObjectGroupSelect)roots[0].Childs.Single();
            city.InitChildList();
            // This group node has no type filter, so 广州高铁 of type 3 appears. 深圳室分 of city 2 does
            // not, and the group with city_id 0 is still listed.
            Assert.Equal(new[] { "全省室分", "广州室分", "广州高铁" }, city.Childs.Select(c => c.ObjectName));
        }

        [Fact]
        public void CityVendorsNamesAndExistenceComeFromTheBaseTables()
        {
            IList<CityVendor> vendors = CityVendor.GetCityVendorList(1);
            // City 1 has vendor 1 with version 6 and vendor 3 with version 7, listed in that
            // order; city 3 has no rows.
            Assert.Equal(new[] { "1/6", "3/7" }, vendors.Select(v => v.VendorId + "/" + v.VersionId));
            Assert.Empty(CityVendor.GetCityVendorList(3));
            // Each Exists checks its own table, so B1 is found as a base station but not as a
            // sector.
            Assert.Equal(new[] { true, true, true, true, true, false },
                new[] { SectorData.Exists("S1"), BtsData.Exists("B1"), RNOP.UIDS.CDMA.BLL.BaseData.BscData.Exists("BSC1"), MscData.Exists("M1"), CarrData.Exists("C1"), SectorData.Exists("B1") });
            // The unknown city id 9 returns its id text as its name.
            Assert.Equal(new[] { "深圳", "9", "天河区", "阿朗" },
                new[] { CityData.GetName("2"), CityData.GetName("9"), CityData.GetDistrict("11").DistrictName, CityData.GetVendor("3").VendorName });
        }
    }
}
