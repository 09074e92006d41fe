/*
 * Holds network-element filter values and turns them into SQL conditions for the network-element
 * cell table. Each non-empty array becomes one IN list, and GetWhere joins those lists with and.
 * GetNeCellWhere and the two TableAndSql methods only choose which lists take part, which column
 * base-station ids match, and what to return when nothing is set.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.Share.Model
{
    /// <summary>
    /// 网元对象过滤条件：地市、区县、厂家、地理区域和各级网元OID，生成网元小区表的查询条件
    /// </summary>
    public class ObjFilterShare
    {
        /// <summary>
        /// Backing fields for CellOid and SectorOid; being protected, they are reachable from
        /// derived classes.
        /// </summary>
        protected string[] cellOid;
        protected string[] sectorOid;

        /// <summary>地市ID</summary>
        public uint[] CityID { get; set; }

        /// <summary>区县ID</summary>
        public uint[] DistrictID { get; set; }

        /// <summary>厂家ID</summary>
        public uint[] VendorID { get; set; }

        /// <summary>地理区域ID</summary>
        public uint[] GeoAreaID { get; set; }

        /// <summary>OMC OID</summary>
        public string[] OmcOid { get; set; }

        /// <summary>MSC OID</summary>
        public string[] MscOid { get; set; }

        /// <summary>BSC OID</summary>
        public string[] BscOid { get; set; }

        /// <summary>基站 OID</summary>
        public string[] BtsOid { get; set; }

        /// <summary>载频 OID</summary>
        public string[] CarrOid { get; set; }

        /// <summary>扇区 OID</summary>
        public string[] SectorOid
        {
            get { return sectorOid; }
            set { sectorOid = value; }
        }

        /// <summary>小区 OID</summary>
        public string[] CellOid
        {
            get { return cellOid; }
            set { cellOid = value; }
        }

        /// <summary>频点，空或0表示不限</summary>
        public int? CarrFreq { get; set; }

        /// <summary>
        /// 网元小区表的查询条件（不含where），没有条件时为空串
        /// </summary>
        public virtual string GetNeCellWhere()
        {
            return GetNeCellWhere("");
        }

        /// <summary>
        /// 网元小区表的查询条件（不含where）；flag为perf或para时不按厂家、地理区域和OMC过滤
        /// </summary>
        public virtual string GetNeCellWhere(string flag)
        {
            // With flag perf or para the vendor, geo area and OMC lists are skipped; the cell list
            // always takes part, and base-station ids match related_bts.
            return GetWhere("related_bts", true, flag != "perf" && flag != "para");
        }

        /// <summary>
        /// 参数表的表别名和where子句，接在“from 参数表”之后；没有条件时不选任何记录
        /// </summary>
        public virtual string GetParaMiddleTempTableAndSql()
        {
            string where = GetNeCellWhere("para");
            // The leading alias c lets callers qualify columns; with no condition, where 0=1
            // returns no rows rather than the whole table.
            return where.Length > 0 ? " c where " + where : "  where 0=1 ";
        }

        /// <summary>
        /// 基站级表的表别名和where子句，接在“from 基站表”之后；没有条件时不选任何记录
        /// </summary>
        public virtual string GetBTSMiddleTempTableAndSql()
        {
            // On the base-station table the station id is the table's own oid column, and neither
            // cell nor vendor lists apply.
            string where = GetWhere("oid", false, false);
            return where.Length > 0 ? " c where " + where : "  where 0=1 ";
        }

        /// <summary>
        /// Conditions follow a fixed order: base station, BSC, district, MSC, city, then cell,
        /// vendor, geo area and OMC. For example, BscOid {BSC1} with CityID {1} gives related_bsc
        /// in ('BSC1') and city_id in (1). With nothing set, the result is an empty string.
        /// </summary>
        private string GetWhere(string btsField, bool withCell, bool withVendor)
        {
            List<string> conditions = new List<string>();
            AddIn(conditions, btsField, BtsOid);
            AddIn(conditions, "related_bsc", BscOid);
            AddIn(conditions, "district_id", DistrictID);
            AddIn(conditions, "related_msc", MscOid);
            AddIn(conditions, "city_id", CityID);
            if (withCell)
                AddIn(conditions, "oid", CellOid);
            if (withVendor)
            {
                AddIn(conditions, "vendor_id", VendorID);
                AddIn(conditions, "geo_area_id", GeoAreaID);
                AddIn(conditions, "related_omc", OmcOid);
            }
            return string.Join(" and ", conditions);
        }

        private static void AddIn(List<string> conditions, string field, string[] values)
        {
            if (values == null || values.Length == 0)
                return;
            string[] quoted = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Quotes inside an id are doubled so each id stays one literal; a null element
                // throws here.
                quoted[i] = values[i].Replace("'", "''");
            }
            conditions.Add(field + " in ('" + BasicOperatorHelper.ArrayToSplitedString(quoted, "','") + "')");
        }

        private static void AddIn(List<string> conditions, string field, uint[] values)
        {
            if (values == null || values.Length == 0)
                return;
            // Unsigned ids are written without quotes.
            conditions.Add(field + " in (" + BasicOperatorHelper.ArrayToSplitedString(values, ",") + ")");
        }
    }
}
