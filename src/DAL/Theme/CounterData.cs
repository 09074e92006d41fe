/*
 * Builds SQL WHERE fragments, table names and field lists for counter queries, backed by two
 * lazily built static lookups of the plat_pm_counter_def definitions. GetCounter and GetPmCounter
 * fill hashPara and hashPmPara on first call, from CacheManager.platPmCounterDef when it is loaded
 * or else by querying the database, and then keep returning the same tables; GetParaTableInfo and
 * GetField read counters from the first lookup. The GetFilter overloads turn an ObjFilter into a
 * chain of AND-ed OR-groups, quoting string identifiers through SqlText. The remaining helpers
 * resolve neighbour cells, distinct vendor/version pairs, loose value conversions with zero
 * defaults, and a mapping from resource type codes to a table name and condition.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using RNOP.UIDS.Model.Share.PlatTables;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 获取计数器值
    /// </summary>
    public class CounterData
    {
        /// <summary>
        /// 表参数
        /// </summary>
        private static MHashtable hashPara;

        /// <summary>
        /// 计数器定义行
        /// </summary>
        private static MHashtable hashPmPara;

        /// <summary>
        /// 转义SQL字符串值
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubling every single quote keeps the value inside one SQL string literal, e.g.
            // O'Neil becomes O''Neil. A null value becomes an empty string, so the caller's
            // surrounding quotes produce ''.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        #region 构成专题表参数对象

        /// <summary>
        /// 构成专题表参数对象
        /// </summary>
        /// <param name="counterIDs">指标列表</param>
        /// <returns></returns>
        public static ParaTableInfo GetParaTableInfo(string[] counterIDs)
        {
            // Builds the field list from the shared counter lookup in the order of counterIDs.
            // Each id must be present in that lookup, because a missing key gives a null oc and
            // the ObjectKey access then throws.
            ParaTableInfo paraTableInfo = new ParaTableInfo();
            List<ParaTableField> listFiled = new List<ParaTableField>();
            MHashtable hashTable = GetCounter();
            for (int i = 0; i < counterIDs.Length; i++)
            {
                BaseObject oc = (BaseObject)hashTable[counterIDs[i]];
                // Each field takes the ObjectKey and ObjectName of the BaseObject that GetCounter
                // built from the counter's lc_name and field_ind.
                ParaTableField tableField = new ParaTableField(oc.ObjectKey.ToString(), oc.ObjectName);
                listFiled.Add(tableField);
            }
            paraTableInfo.FieldInfo = listFiled;
            // Only the first counter decides the table, so callers are expected to pass counters
            // from one table. An empty array skips the loop but then throws when indexing [0].
            paraTableInfo.TableName = GetTableName(counterIDs[0]);
            return paraTableInfo;
        }

        /// <summary>
        /// 构成专题表参数对象
        /// </summary>
        /// <param name="counterIDs">指标列表</param>
        /// <returns></returns>
        public static ParaTableInfo GetParaTableInfo(string[] counterIDs, string columnName)
        {
            ParaTableInfo paraTableInfo = new ParaTableInfo();
            List<ParaTableField> listFiled = new List<ParaTableField>();
            MHashtable hashTable = GetCounter();
            for (int i = 0; i < counterIDs.Length; i++)
            {
                BaseObject oc = (BaseObject)hashTable[counterIDs[i]];
                // Matches the first overload except that the field's second argument is the
                // counter id itself rather than the counter's ObjectName.
                ParaTableField tableField = new ParaTableField(oc.ObjectKey.ToString(), counterIDs[i]);
                listFiled.Add(tableField);
            }
            paraTableInfo.FieldInfo = listFiled;
            paraTableInfo.TableName = GetTableName(counterIDs[0]);
            return paraTableInfo;
        }
        #endregion

        #region 构成查询条件

        /// <summary>
        /// 构成查询条件
        /// </summary>
        /// <param name="objFilter"></param>
        /// <returns></returns>
        public static string GetFilter(ObjFilter objFilter)
        {
            // The always-true seed lets every condition be appended as " and (...)" without
            // checking whether one came before. When the filter sets nothing, the result is still
            // a valid predicate that matches every row.
            string filter = " 1=1 ";
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                string strCity = "";
                for (int i = 0; i < objFilter.CityID.Length; i++)
                {
                    // Each id adds "or col=value ", and Substring(2) then strips the leading "or".
                    // For CityID {1,2} this gives "or city_id=1 or city_id=2 ", which becomes "
                    // 1=1  and ( city_id=1 or city_id=2 )". Numeric ids go in unquoted.
                    strCity = strCity + "or city_id=" + objFilter.CityID[i] + " ";
                }
                filter = filter + " and (" + strCity.Substring(2) + ")";
            }
            if (objFilter.DistrictID != null && objFilter.DistrictID.Length > 0)
            {
                string strDistrict = "";
                for (int i = 0; i < objFilter.DistrictID.Length; i++)
                {
                    strDistrict = strDistrict + "or district_id=" + objFilter.DistrictID[i] + " ";
                }
                filter = filter + " and (" + strDistrict.Substring(2) + ")";
            }
            if (objFilter.GeoAreaID != null && objFilter.GeoAreaID.Length > 0)
            {
                string strGeoArea = "";
                for (int i = 0; i < objFilter.GeoAreaID.Length; i++)
                {
                    strGeoArea = strGeoArea + "or geoarea=" + objFilter.GeoAreaID[i] + " ";
                }
                filter = filter + " and (" + strGeoArea.Substring(2) + ")";
            }
            if (objFilter.VendorID != null && objFilter.VendorID.Length > 0)
            {
                string strVendor = "";
                for (int i = 0; i < objFilter.VendorID.Length; i++)
                {
                    strVendor = strVendor + "or vendor_id=" + objFilter.VendorID[i] + " ";
                }
                filter = filter + " and (" + strVendor.Substring(2) + ")";
            }
            if (objFilter.MscOid != null && objFilter.MscOid.Length > 0)
            {
                string strMsc = "";
                for (int i = 0; i < objFilter.MscOid.Length; i++)
                {
                    // String element ids are wrapped in quotes and passed through SqlText, unlike
                    // the numeric city, district, geoarea and vendor ids above.
                    strMsc = strMsc + "or related_msc='" + SqlText(objFilter.MscOid[i]) + "' ";
                }
                filter = filter + " and (" + strMsc.Substring(2) + ")";
            }
            if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
            {
                string strBsc = "";
                for (int i = 0; i < objFilter.BscOid.Length; i++)
                {
                    strBsc = strBsc + "or related_bsc='" + SqlText(objFilter.BscOid[i]) + "' ";
                }
                filter = filter + " and (" + strBsc.Substring(2) + ")";
            }
            if (objFilter.BtsOid != null && objFilter.BtsOid.Length > 0)
            {
                string strBts = "";
                for (int i = 0; i < objFilter.BtsOid.Length; i++)
                {
                    strBts = strBts + "or related_bts='" + SqlText(objFilter.BtsOid[i]) + "' ";
                }
                filter = filter + " and (" + strBts.Substring(2) + ")";
            }
            if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
            {
                string strCell = "";
                for (int i = 0; i < objFilter.CellOid.Length; i++)
                {
                    strCell = strCell + "or oid='" + SqlText(objFilter.CellOid[i]) + "' ";
                }
                filter = filter + " and (" + strCell.Substring(2) + ")";
            }
            if (objFilter.SectorOid != null && objFilter.SectorOid.Length > 0)
            {
                string strSector = "";
                for (int i = 0; i < objFilter.SectorOid.Length; i++)
                {
                    strSector = strSector + "or related_sector ='" + SqlText(objFilter.SectorOid[i]) + "' ";
                }
                filter = filter + " and (" + strSector.Substring(2) + ")";
            }

            // A carrier frequency of zero or less is treated the same as null and adds no
            // condition. Any positive value adds a single equality rather than an OR-group.
            if (objFilter.CarrFreq != null && objFilter.CarrFreq > 0)
            {
                string strCarrFreq = "";
                strCarrFreq = " carr_freq = " + objFilter.CarrFreq;
                filter = filter + " and (" + strCarrFreq + ")";
            }

            return filter;
        }
        /// <summary>
        /// 质差小区视图查询条件
        /// </summary>
        /// <param name="objFilter"></param>
        /// <returns></returns>
        public static string GetFilter(ObjFilter objFilter, string levelId)
        {
            // Builds the same conditions as the single-argument overload, with one difference:
            // levelId can suppress the cell or sector group.
            string filter = " 1=1 ";
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                string strCity = "";
                for (int i = 0; i < objFilter.CityID.Length; i++)
                {
                    strCity = strCity + "or city_id=" + objFilter.CityID[i] + " ";
                }
                filter = filter + " and (" + strCity.Substring(2) + ")";
            }
            if (objFilter.DistrictID != null && objFilter.DistrictID.Length > 0)
            {
                string strDistrict = "";
                for (int i = 0; i < objFilter.DistrictID.Length; i++)
                {
                    strDistrict = strDistrict + "or district_id=" + objFilter.DistrictID[i] + " ";
                }
                filter = filter + " and (" + strDistrict.Substring(2) + ")";
            }
            if (objFilter.GeoAreaID != null && objFilter.GeoAreaID.Length > 0)
            {
                string strGeoArea = "";
                for (int i = 0; i < objFilter.GeoAreaID.Length; i++)
                {
                    strGeoArea = strGeoArea + "or geoarea=" + objFilter.GeoAreaID[i] + " ";
                }
                filter = filter + " and (" + strGeoArea.Substring(2) + ")";
            }
            if (objFilter.VendorID != null && objFilter.VendorID.Length > 0)
            {
                string strVendor = "";
                for (int i = 0; i < objFilter.VendorID.Length; i++)
                {
                    strVendor = strVendor + "or vendor_id=" + objFilter.VendorID[i] + " ";
                }
                filter = filter + " and (" + strVendor.Substring(2) + ")";
            }
            if (objFilter.MscOid != null && objFilter.MscOid.Length > 0)
            {
                string strMsc = "";
                for (int i = 0; i < objFilter.MscOid.Length; i++)
                {
                    strMsc = strMsc + "or related_msc='" + SqlText(objFilter.MscOid[i]) + "' ";
                }
                filter = filter + " and (" + strMsc.Substring(2) + ")";
            }
            if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
            {
                string strBsc = "";
                for (int i = 0; i < objFilter.BscOid.Length; i++)
                {
                    strBsc = strBsc + "or related_bsc='" + SqlText(objFilter.BscOid[i]) + "' ";
                }
                filter = filter + " and (" + strBsc.Substring(2) + ")";
            }
            if (objFilter.BtsOid != null && objFilter.BtsOid.Length > 0)
            {
                string strBts = "";
                for (int i = 0; i < objFilter.BtsOid.Length; i++)
                {
                    strBts = strBts + "or related_bts='" + SqlText(objFilter.BtsOid[i]) + "' ";
                }
                filter = filter + " and (" + strBts.Substring(2) + ")";
            }
            // When levelId is "L00605", the cell OID group is left out even if CellOid is set. Any
            // other level keeps it.
            if (levelId != "L00605" && objFilter.CellOid != null && objFilter.CellOid.Length > 0)
            {
                string strCell = "";
                for (int i = 0; i < objFilter.CellOid.Length; i++)
                {
                    strCell = strCell + "or oid='" + SqlText(objFilter.CellOid[i]) + "' ";
                }
                filter = filter + " and (" + strCell.Substring(2) + ")";
            }
            // When levelId is "L00604", the sector group is left out. So at most one of the cell
            // and sector groups is dropped for a given level.
            if (levelId != "L00604" && objFilter.SectorOid != null && objFilter.SectorOid.Length > 0)
            {
                string strSector = "";
                for (int i = 0; i < objFilter.SectorOid.Length; i++)
                {
                    strSector = strSector + "or related_sector ='" + SqlText(objFilter.SectorOid[i]) + "' ";
                }
                filter = filter + " and (" + strSector.Substring(2) + ")";
            }

            if (objFilter.CarrFreq != null && objFilter.CarrFreq > 0)
            {
                string strCarrFreq = "";
                strCarrFreq = " carr_freq = " + objFilter.CarrFreq;
                filter = filter + " and (" + strCarrFreq + ")";
            }

            return filter;
        }
        #endregion

        #region 创建OID作为条件查询
        /// <summary>
        /// 创建OID作为条件查询
        /// </summary>
        /// <param name="oids"></param>
        /// <returns></returns>
        public static string GetFilterOid(string[] oids)
        {
            string strFilterOid = "";
            for (int i = 0; i < oids.Length; i++)
            {
                // Unlike GetFilter, no space follows each term. {"a","b"} becomes "or oid='a'or
                // oid='b'" and then " oid='a'or oid='b'". An empty array makes Substring(2) throw
                // on the empty string.
                strFilterOid = strFilterOid + "or oid='" + SqlText(oids[i]) + "'";
            }
            return strFilterOid.Substring(2);
        }
        #endregion

        #region 根据过滤条件查询MHashtable(元素队列已经取厂家版本的唯一值)
        /// <summary>
        /// 根据过滤条件查询MHashtable
        /// </summary>
        /// <param name="objFilter"></param>
        /// <returns></returns>
        public static MHashtable GetFilterVendor(ObjFilter objFilter)
        {
            MHashtable fliterHash = new MHashtable();
            try
            {
                // The filter's own cell WHERE clause selects the sector rows whose vendor and
                // version are collected.
                string filter = objFilter.GetNeCellWhere();
                MDataTable mDt = SectorData.GetSectorList(filter);
                foreach (DataRow dr in mDt.Rows)
                {
                    // The key joins vendor and version with an underscore, e.g. vendor 3 with
                    // version 7 gives "3_7". Repeated pairs are skipped, so each distinct pair is
                    // stored once, with key and value equal.
                    string key = dr["vendor_id"] + "_" + dr["version_id"];
                    if (!fliterHash.Contains(key))
                        fliterHash.Add(key, key);
                }
            }
            catch (Exception ex)
            {
                // A failure is only written to the console. The caller then receives whatever
                // pairs were added before it, possibly none.
                Console.WriteLine("[Theme.CounterData.cs]获取网元对象内小区所属厂商/版本出错！" + ex.Message);
            }
            return fliterHash;
        }
        #endregion

        #region 获取CdmaField
        /// <summary>
        /// 获取CdmaField
        /// </summary>
        /// <param name="counterID"></param>
        /// <returns></returns>
        public static BaseObject GetField(string counterID)
        {
            BaseObject fileld = null;
            try
            {
                MHashtable hashTable = GetCounter();
                // Reads from the same cached lookup as GetParaTableInfo. An exception while
                // building or reading it is written to the console and null is returned.
                fileld = (BaseObject)hashTable[counterID];
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return fileld;
        }
        #endregion

        #region 获取表名
        /// <summary>
        /// 获取表名
        /// </summary>
        /// <param name="counterID"></param>
        /// <returns></returns>
        public static string GetTableName(string counterID)
        {
            // Unlike the counter lookups, this queries the database on every call.
            string sql = "select table_name from plat_pm_counter_def where counter_id='" + SqlText(counterID) + "'";
            DataTable idTable = AdoNetHelper.Instance.QueryDataTable(sql);
            // Reads only the first matching row and appends "_3" to its table_name. If counterID
            // has no definition row, Rows[0] throws.
            return idTable.Rows[0]["table_name"].ToString() + "_3";
        }
        /// <summary>
        /// 获取计数器定义队列
        /// </summary>
        public static MHashtable GetCounter()
        {
            // The table is built into a local variable and assigned only after it is complete, so
            // hashPara stays null until then. After the first call, later changes to the
            // definitions are not seen.
            if (hashPara == null)
            {
                MHashtable hash = new MHashtable();
                // The application-wide cached definition table is used when it exists, so a
                // database query is needed only when that cache is not loaded.
                if (CacheManager.platPmCounterDef != null)
                {
                    foreach (DataRow dr in CacheManager.platPmCounterDef.Rows)
                    {
                        // When counter_id repeats, the first row wins, and later duplicates are
                        // ignored rather than raising a duplicate-key error.
                        if (!hash.Contains(dr["counter_id"].ToString()))
                            hash.Add(dr["counter_id"].ToString(), new BaseObject(dr["lc_name"].ToString(), dr["field_ind"].ToString()));
                    }
                }
                else
                {
                    // The fallback reads only the four columns that the BaseObject construction
                    // and the key need.
                    string sql = "select counter_id,field_ind,lc_name,unit_id from plat_pm_counter_def";

                    DataTable dtPara = AdoNetHelper.Instance.QueryDataTable(sql);
                    foreach (DataRow dr in dtPara.Rows)
                    {
                        if (!hash.Contains(dr["counter_id"].ToString()))
                            hash.Add(dr["counter_id"].ToString(), new BaseObject(dr["lc_name"].ToString(), dr["field_ind"].ToString()));
                    }
                }
                hashPara = hash;
            }
            return hashPara;
        }
        /// <summary>
        /// 获取计数器定义队列
        /// </summary>
        public static MHashtable GetPmCounter()
        {
            // Uses the same sources and first-row-wins rule as GetCounter, but stores the whole
            // DataRow per counter_id in its own static table. The two lookups are therefore built
            // and cached independently.
            if (hashPmPara == null)
            {
                MHashtable hash = new MHashtable();
                if (CacheManager.platPmCounterDef != null)
                {
                    foreach (DataRow dr in CacheManager.platPmCounterDef.Rows)
                    {
                        if (!hash.Contains(dr["counter_id"].ToString()))
                            hash.Add(dr["counter_id"].ToString(), dr);
                    }
                }
                else
                {
                    // Rows from this fallback carry only counter_id, field_ind, lc_name and
                    // unit_id, so callers reading other columns from the stored rows need the
                    // cached table to have been used.
                    string sql = "select counter_id,field_ind,lc_name,unit_id from plat_pm_counter_def";

                    DataTable dtPara = AdoNetHelper.Instance.QueryDataTable(sql);
                    foreach (DataRow dr in dtPara.Rows)
                    {
                        if (!hash.Contains(dr["counter_id"].ToString()))
                            hash.Add(dr["counter_id"].ToString(), dr);
                    }
                }
                hashPmPara = hash;
            }
            return hashPmPara;
        }
        #endregion

        #region 获取相邻OID列表

        /// <summary>
        /// 获取相邻OID列表
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="vendor"></param>
        /// <returns></returns>
        public static List<string> GetAdjCell(string oid, string vendor)
        {
            List<string> lstOid = new List<string>();

            RNOP.UIDS.CDMA.Model.Conditions.ObjFilter filter = new RNOP.UIDS.CDMA.Model.Conditions.ObjFilter();
            filter.CellOid = new string[] { oid };
            // A filter holding only this cell's OID is used to find the vendor table information,
            // which names the neighbour table for that cell.
            IList<RNOP.UIDS.CDMA.BLL.Objects.VendorTableInfo> lstInfo = RNOP.UIDS.CDMA.BLL.Objects.VendorTableInfo.GetVendorInfoList(filter);
            // A cell with no vendor information returns an empty list instead of building a query.
            if (lstInfo.Count == 0) return lstOid;
            RNOP.UIDS.CDMA.BLL.Objects.VendorTableInfo tbInfo = lstInfo[0];
            // Only the first entry's neighbour table is used, and only rows with serial_no=0 are
            // read.
            string sql = "select tgt_oid from " + tbInfo.ParaAdjTableName + " where oid='" + SqlText(oid) + "' and serial_no=0 ";
            DataTable dtAdj = AdoNetHelper.Instance.QueryDataTable(sql);
            foreach (DataRow dr in dtAdj.Rows)
            {
                // Duplicate target OIDs are dropped while the order in which they were first
                // returned is kept.
                if (!lstOid.Contains(dr["tgt_oid"].ToString()))
                    lstOid.Add(dr["tgt_oid"].ToString());
            }
            return lstOid;
        }
        #endregion

        #region 取整数值
        /// <summary>
        /// 取整数值
        /// </summary>
        /// <param name="obj">值</param>
        /// <returns>整数值</returns>
        public static int ToInt(object obj)
        {
            // An empty string returns 0, and so does any text int.Parse rejects, e.g. "12.5" or
            // "abc". A null obj throws at ToString instead.
            if (obj.ToString() == "") { return 0; }
            try
            {
                return int.Parse(obj.ToString());
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        #endregion

        #region 取保留几位小数的浮点数
        /// <summary>
        /// 取保留两位小数的浮点数
        /// </summary>
        /// <param name="obj">值</param>
        /// <returns>浮点数</returns>
        public static double ToDouble(object obj)
        {
            // Defaults to rounding at two decimal places.
            return ToDouble(obj, 2);
        }

        /// <summary>
        /// 取保留几位小数的浮点数
        /// </summary>
        /// <param name="obj">值</param>
        /// <param name="digits">位数</param>
        /// <returns>浮点数</returns>
        public static double ToDouble(object obj, int digits)
        {
            // Empty or unparsable text returns 0. A null obj throws at ToString.
            if (obj.ToString() == "") { return 0; }
            try
            {
                // Math.Round without a MidpointRounding argument rounds halves to even, so 0.125
                // with digits 2 gives 0.12, not 0.13.
                return Math.Round(double.Parse(obj.ToString()), digits);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        #endregion

        #region 取字符串值
        /// <summary>
        /// 取字符串值
        /// </summary>
        /// <param name="obj">值</param>
        /// <returns>字符串值</returns>
        public static string ToString(object obj)
        {
            // Returns the value's own ToString result. A null obj throws rather than giving an
            // empty string.
            return obj.ToString();
        }
        #endregion

        /// <summary>
        /// 资源类型
        /// </summary>
        /// <param name="resID"></param>
        /// <returns></returns>
        public static BaseObject GetTableName(int resID)
        {
            // Returns a BaseObject that pairs a table name with a condition string. Codes 11, 12
            // and 2 map to ne_sector_g, code 3 maps to "vendor" for both values, and 6, 7, 24 and
            // every unlisted code fall to ne_bts_c with "serial_no=0 ". Only case 2 lacks the
            // trailing space.
            switch (resID)
            {
                case 12: //小区-拥塞
                    return new BaseObject("ne_sector_g", "serial_no=0 ");
                case 11: //扇区-拥塞
                    return new BaseObject("ne_sector_g", "serial_no=0 ");
                case 2://扇区
                    return new BaseObject("ne_sector_g", "serial_no=0");
                case 3://厂家
                    return new BaseObject("vendor", "vendor");
                case 6://小区
                    return new BaseObject("ne_bts_c", "serial_no=0 ");
                case 7://小区-查询条件
                    return new BaseObject("ne_bts_c", "serial_no=0 ");
                case 24://小区-查询条件,2G话统
                    return new BaseObject("ne_bts_c", "serial_no=0 ");
                default://小区
                    return new BaseObject("ne_bts_c", "serial_no=0 ");
            }
        }
    }
}
