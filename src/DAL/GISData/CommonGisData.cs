/*
 * Static CDMA GIS data-access helpers that build SQL text, run it through AdoNetHelper.Instance
 * (or an IDatabase from ServiceLocator for template reads) and return Hashtables keyed by oid,
 * DataTables or MDataTables. The network-element readers pick either a dated snapshot table (ne_*)
 * filtered by time_stamp or a current table (necur_*) with no date condition, depending on
 * isNeCurTable. The GetDT* methods build empty MDataTable layouts whose column names follow the
 * aliases of the matching readers. The threshold section keeps template headers in
 * mod_commongis_kpi_template and their ranges in mod_commongis_kpi_temprange, linked by
 * template_id, and reads performance values through PmQuery with range conditions. The Hashtable
 * readers catch exceptions, print the message and return what was collected so far, while the
 * MDataTable map readers let database errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data;
using RNOP.Framework;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model.GISKpi;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.CDMA;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.UIDS.CDMA.DAL.DataMgr;
using RNOP.UIDS.CDMA.DAL.Theme;

namespace RNOP.UIDS.CDMA.DAL.GISData
{
    /// <summary>
    /// Every member below is static, so no state is shared between calls; each method builds its
    /// own SQL string and runs it through the shared AdoNetHelper.Instance or an IDatabase from
    /// ServiceLocator.
    /// </summary>
    public class CommonGisData : RNOP.UIDS.Share.DAL.GISData.CommonGisData
    {
        #region 基浅层数据查询
        /// <summary>
        /// Loads one city's BTS rows from the ne_bts_c snapshot of the given date, keyed by the oid
        /// text with the whole DataRow as value. The constants '0' adminScope and ''
        /// relatedCityName are selected so each row carries every column name GetDTBtsMap defines.
        /// Query errors are written to the console and an empty or partly filled table is returned
        /// instead of an exception.
        /// </summary>
        public static Hashtable GetBtsData(int cityID, DateTime dateStamp)
        {

            Hashtable ht = new Hashtable();
            try
            {

                // serial_no=0 narrows the rows read; the date is turned into SQL text by
                // GetDateExpression instead of DateTime.ToString, and cityID is an int, so it adds
                // only digits to the text.
                string sql = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType, '0' adminScope,'' relatedCityName,longitude,latitude  from ne_bts_c where serial_no=0  and city_id=" + cityID + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    // Hashtable.Add throws on an oid already present; the throw leaves the loop
                    // for the catch block, so rows after the first repeated oid are dropped while
                    // the rows added before it are still returned.
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;
        }
        /// <summary>
        /// Multi-city form of the loader above, always against the dated ne_bts_c snapshot; the
        /// city list becomes an SQL IN clause.
        /// </summary>
        public static Hashtable GetBtsData(List<int> cityIDs, DateTime dateStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {
                string cityIDstr = string.Empty;
                // The loop writes a comma before every ID and Remove(0, 1) strips the first one:
                // cityIDs {101, 102} gives ",101,102" and then "101,102". With an empty list the
                // string is empty, Remove throws ArgumentOutOfRangeException, and the catch
                // returns an empty Hashtable.
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                cityIDstr = cityIDstr.Remove(0, 1);
                string sql = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType, '0' adminScope,'' relatedCityName,longitude,latitude  from ne_bts_c where serial_no=0  and city_id in (" + cityIDstr + ") and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;
        }

        /// <summary>
        /// Chooses between the dated ne_bts_c snapshot and the necur_bts_c table; when isNeCurTable
        /// is true the time_stamp condition is never appended, so dateStamp has no effect on the
        /// result.
        /// </summary>
        public static Hashtable GetBtsData(List<int> cityIDs, bool isNeCurTable, DateTime dateStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {
                string cityIDstr = string.Empty;
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                cityIDstr = cityIDstr.Remove(0, 1);
                string sql = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType, '0' adminScope,'' relatedCityName,longitude,latitude  from ne_bts_c where serial_no=0 ";
                if (isNeCurTable)
                {
                    sql = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType, '0' adminScope,'' relatedCityName,longitude,latitude  from necur_bts_c  where serial_no=0 ";
                }
                // sql1 is built from whichever base query was picked, so the city filter applies
                // to both tables; both bases end in a where clause, which lets it start with
                // "and".
                string sql1 = sql + " and city_id in (" + cityIDstr + ")";
                if (!isNeCurTable)
                {
                    sql1 += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                }
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql1);
                foreach (DataRow dr in dt.Rows)
                {
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;
        }

        /// <summary>
        /// Like the overload above, but also selects is_indoor as isIndoor and a constant '0' named
        /// ContainOutdoorNotRruSectorBbu, which are the two extra columns GetDTBtsMapNew defines;
        /// this query only ever supplies '0' for the latter.
        /// </summary>
        public static Hashtable GetBtsDataNew(List<int> cityIDs,bool isNeCurTable, DateTime dateStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {
                string cityIDstr = string.Empty;
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                cityIDstr = cityIDstr.Remove(0, 1);
                string sql = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType,is_indoor as isIndoor ,'0' adminScope,'' relatedCityName,longitude,latitude ,'0' ContainOutdoorNotRruSectorBbu from  ne_bts_c  where serial_no=0 ";
                if (isNeCurTable)
                {
                    sql = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType,is_indoor as isIndoor ,'0' adminScope,'' relatedCityName,longitude,latitude ,'0' ContainOutdoorNotRruSectorBbu   from  necur_bts_c   where serial_no=0 ";
                }
                string sql1 = sql + " and city_id in (" + cityIDstr + ")";
                if (!isNeCurTable)
                {
                    sql1 += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                }
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql1);
                foreach (DataRow dr in dt.Rows)
                {
                    // A repeated oid ends the loop through the catch block, as in GetBtsData, so
                    // rows read after it are missing from the result.
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;
        }

        /// <summary>
        /// Reads multi-antenna rows for several cities from ne_mulant_c or necur_mulant_c, keyed by
        /// oid. There is no serial_no condition here; "where 1=1" exists only so the city and date
        /// clauses can be appended with a leading "and".
        /// </summary>
        public static Hashtable GetMulantData(List<int> cityIDs, bool isNeCurTable, DateTime dateStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {
                string cityIDstr = string.Empty;
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                cityIDstr = cityIDstr.Remove(0, 1);
                // The \r\n and spaces inside the literal are only whitespace to the SQL parser and
                // do not change the query.
                string sql = "select oid,ant_id,city_id,related_bts,related_sector,lc_name,is_mulrru_onepn_sec,\r\n                        is_div_power_sec,longitude,latitude,ant_azimuth,ant_hor_bandwidth from ne_mulant_c where 1=1";
                if (isNeCurTable)
                {
                    sql = "select oid,ant_id,city_id,related_bts,related_sector,lc_name,is_mulrru_onepn_sec,\r\n                        is_div_power_sec,longitude,latitude,ant_azimuth,ant_hor_bandwidth from necur_mulant_c where 1=1";
                }
                string sql1 = sql + " and city_id in (" + cityIDstr + ")";
                if (!isNeCurTable)
                {
                    sql1 += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                }
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql1);
                foreach (DataRow dr in dt.Rows)
                {
                    // Same duplicate handling as GetBtsData: Add throws on a repeated oid and the
                    // catch returns the rows gathered before it.
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;
        }

        public static Hashtable GetShareRoomData(int cityID, DateTime dateStamp)
        {
            Hashtable ht = new Hashtable();
            return ht;
        }

        /// <summary>
        /// Returns siteA unless it equals the empty string, then siteB: ("", "B7") gives "B7" and
        /// ("A3", "B7") gives "A3". A null siteA is not equal to "" and is returned as null.
        /// </summary>
        public static string GetSharaSite(string siteA, string siteB)
        {
            if (siteA == "") return siteB;
            else
                return siteA;

        }
        /// <summary>
        /// Loads one city's sector rows from the ne_sector_c snapshot, renaming extended_cov_type
        /// to cov_type and adding constant adminScope '0' and HOR_BANDWIDTH -1. Rows are keyed by
        /// oid, with the same first-repeat stop as GetBtsData.
        /// </summary>
        public static Hashtable GetCellData(int cityID, DateTime dateStamp)
        {

            Hashtable ht = new Hashtable();
            try
            {

                // "or sys_type is null" keeps sectors with no sys_type, because "sys_type<>2" on a
                // NULL value is not true in SQL and would drop them; only rows whose sys_type is
                // exactly 2 are left out.
                string sql = "select city_id,oid,lc_name,sector_no,pn,sector_type,extended_cov_type as cov_type,related_bts,'0' adminScope,related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from ne_sector_c where serial_no=0 and (sys_type<>2 or sys_type is null) and  city_id=" + cityID + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }

        /// <summary>
        /// Same sector query for several cities against either ne_sector_c or necur_sector_c; the
        /// sys_type filter sits in the shared suffix so both tables get it, and the date condition
        /// is added only for the snapshot table.
        /// </summary>
        public static Hashtable GetCellData(List<int> cityIDs, bool isNeCurTable, DateTime dateStamp)
        {

            Hashtable ht = new Hashtable();
            try
            {
                string cityIDstr = string.Empty;
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                cityIDstr = cityIDstr.Remove(0, 1);
                string sql = "select city_id,oid,lc_name,sector_no,pn,sector_type,extended_cov_type as cov_type,related_bts,'0' adminScope,related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from ne_sector_c where serial_no=0";
                if (isNeCurTable)
                {
                    sql = "select city_id,oid,lc_name,sector_no,pn,sector_type,extended_cov_type as cov_type,related_bts,'0' adminScope,related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from necur_sector_c where serial_no=0";
                }
                string sql1 = sql + " and (sys_type<>2 or sys_type is null) and  city_id in (" + cityIDstr + ")";
                if (!isNeCurTable)
                {
                    sql1 += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                }
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql1);
                foreach (DataRow dr in dt.Rows)
                {
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }

        /// <summary>
        /// Unlike GetCellData there is no sys_type condition, so sectors of every sys_type come
        /// back. It reads position, omc_sectorid and the is_indoor, is_div_power_sec, is_rru_sec
        /// and is_mulrru_onepn_sec flags, and supplies related_repeater as an empty string instead
        /// of reading it.
        /// </summary>
        public static Hashtable GetCellDataNew(List<int> cityIDs,bool isNeCurTable, DateTime dateStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {
                string cityIDstr = string.Empty;
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                cityIDstr = cityIDstr.Remove(0, 1);
                string sql = "select city_id,oid,lc_name,omc_sectorid,pn,sector_type,longitude,latitude,is_indoor,is_div_power_sec,is_rru_sec,is_mulrru_onepn_sec,related_bts,'0' adminScope,'' related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from ne_sector_c  where serial_no=0";
                if (isNeCurTable)
                {
                    sql = " select city_id,oid,lc_name,omc_sectorid,pn,sector_type,longitude,latitude,is_indoor,is_div_power_sec,is_rru_sec,is_mulrru_onepn_sec,related_bts,'0' adminScope,'' related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from necur_sector_c  where serial_no=0";
                }
                string sql1 = sql +"  and  city_id in (" + cityIDstr + ")";
                if (!isNeCurTable)
                {
                    sql1 += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                }
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql1);
                foreach (DataRow dr in dt.Rows)
                {
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }
        /// <summary>
        /// 获得指定城市的扇区数据
        /// </summary>
        /// <param name="cityIDs"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public static Hashtable GetCellData(List<int> cityIDs, DateTime dateStamp)
        {
            // Snapshot-only variant of the multi-city sector loader; its SQL is the same text the
            // isNeCurTable overload builds when that flag is false.
            Hashtable ht = new Hashtable();
            try
            {
                string cityIDstr = string.Empty;
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                cityIDstr = cityIDstr.Remove(0, 1);
                string sql = "select city_id,oid,lc_name,sector_no,pn,sector_type,extended_cov_type as cov_type,related_bts,'0' adminScope,related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from ne_sector_c where serial_no=0 and (sys_type<>2 or sys_type is null) and  city_id in (" + cityIDstr + ") and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }

        /// <summary>
        /// Loads one city's RRU rows from the ne_rru_c snapshot keyed by oid. ContainsKey skips any
        /// row whose oid was already added, so the first row the database returns for an oid wins
        /// and repeats raise no exception.
        /// </summary>
        public static Hashtable GetRruData(int cityID, DateTime dateStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {

                string sql = "select city_id,oid,lc_name,pn,ant_faceid,related_sector,related_bts,related_bts,ant_azimuth,ant_direct_type,longitude,latitude,HOR_BANDWIDTH,IS_INDOOR from ne_rru_c where serial_no=0  and  city_id=" + cityID + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    if (ht.ContainsKey(dr["oid"].ToString())) continue;
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }

        /// <summary>
        /// Multi-city RRU loader choosing ne_rru_c (dated, serial_no=0) or necur_rru_c (no date),
        /// with the same first-row-wins handling of repeated oids.
        /// </summary>
        public static Hashtable GetRruData(List<int> cityIDs, bool isNeCurTable, DateTime dateStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {
                string cityIDstr = string.Empty;
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                cityIDstr = cityIDstr.Remove(0, 1);
                string sql= "select city_id,oid,lc_name,pn,ant_faceid,related_sector,related_bts,related_bts,ant_azimuth,ant_direct_type,longitude,latitude,HOR_BANDWIDTH,IS_INDOOR from ne_rru_c where serial_no=0";
                if (isNeCurTable)
                {
                    // The current-table query has no serial_no condition; "where 1=1" only keeps
                    // the appended "and" clauses valid.
                    sql = "select city_id,oid,lc_name,pn,ant_faceid,related_sector,related_bts,related_bts,ant_azimuth,ant_direct_type,longitude,latitude,HOR_BANDWIDTH,IS_INDOOR from necur_rru_c where 1=1";
                }
                string sql1 = sql +"  and  city_id in (" + cityIDstr + ")";
                if (!isNeCurTable)
                {
                    sql1 += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                }
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql1);
                foreach (DataRow dr in dt.Rows)
                {
                    if (ht.ContainsKey(dr["oid"].ToString())) continue;
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }

        /// <summary>
        /// Snapshot-only form of the multi-city RRU loader; its SQL matches the overload above with
        /// isNeCurTable false.
        /// </summary>
        public static Hashtable GetRruData(List<int> cityIDs, DateTime dateStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {
                string cityIDstr = string.Empty;
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                cityIDstr = cityIDstr.Remove(0, 1);
                string sql = "select city_id,oid,lc_name,pn,ant_faceid,related_sector,related_bts,related_bts,ant_azimuth,ant_direct_type,longitude,latitude,HOR_BANDWIDTH,IS_INDOOR from ne_rru_c where serial_no=0  and  city_id in (" + cityIDstr + ") and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    if (ht.ContainsKey(dr["oid"].ToString())) continue;
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }

        /// <summary>
        /// Collects adjacency pairs (oid, tgt_oid) for one city from the vendor tables that
        /// VendorTableInfo.GetVendorInfoList returns for that city, reading each table's
        /// ParaAdjTableName and merging all results into one DataTable.
        /// </summary>
        public static DataTable GetAdjCell(int cityID, DateTime dateStamp)
        {
            // dt starts with no columns; the first Merge brings in the columns of the first
            // result, and later merges add rows under the same names.
            DataTable dt = new DataTable();
            try
            {
                DataTable dt1 = new DataTable();
                ObjFilterShare objFilter = new ObjFilterShare();
                // The vendor filter holds unsigned IDs, so the int is cast; the cast is unchecked,
                // so a negative cityID wraps to a large uint.
                objFilter.CityID = new uint[] { (uint)cityID }; ;
                IList<VendorTableInfo> vendorList = VendorTableInfo.GetVendorInfoList(objFilter);
                for (int i = 0; i < vendorList.Count; i++)
                {
                    VendorTableInfo vendorInfo = vendorList[i];
                    string sql1 = "select city_id, oid,tgt_oid from " + vendorInfo.ParaAdjTableName + " where serial_no=0 and city_id=" + cityID + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                    dt1 = AdoNetHelper.Instance.QueryDataTable(sql1);
                    // If one vendor table's query throws, the catch stops the loop and the rows
                    // merged from earlier vendor tables are still returned.
                    dt.Merge(dt1);
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return dt;

        }

        /// <summary>
        /// Multi-city form: the same cityIDs list feeds both the uint array for the vendor lookup
        /// and the comma list for the SQL, so both cover the same cities.
        /// </summary>
        public static DataTable GetAdjCell(List<int> cityIDs, DateTime dateStamp)
        {
            DataTable dt = new DataTable();
            try
            {
                DataTable dt1 = new DataTable();
                ObjFilterShare objFilter = new ObjFilterShare();
                uint[] array = new uint[cityIDs.Count];
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = (uint)cityIDs[i];
                }
                objFilter.CityID = array;
                IList<VendorTableInfo> vendorList = VendorTableInfo.GetVendorInfoList(objFilter);
                string cityIDstr = string.Empty;
                foreach (int cityID in cityIDs)
                {
                    cityIDstr += "," + cityID;
                }
                // An empty cityIDs list makes Remove(0, 1) throw here; the catch then returns the
                // empty dt.
                cityIDstr = cityIDstr.Remove(0, 1);

                for (int i = 0; i < vendorList.Count; i++)
                {
                    VendorTableInfo vendorInfo = vendorList[i];
                    string sql1 = "select city_id, oid,tgt_oid from " + vendorInfo.ParaAdjTableName + " where serial_no=0 and city_id in(" + cityIDstr + ") and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                    dt1 = AdoNetHelper.Instance.QueryDataTable(sql1);
                    dt.Merge(dt1);
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return dt;

        }

        /// <summary>
        /// Reads border BTS rows from the latest snapshot in ne_vergerbts_c, found with a
        /// max(time_stamp) subquery, with no city filter; the first row read for an oid wins.
        /// </summary>
        public static Hashtable GetVergeBtsData()
        {
            Hashtable ht = new Hashtable();
            try
            {
                string sql = "select oid,lc_name,sector_num,longitude,latitude,city_id from ne_vergerbts_c where time_stamp=(select max(time_stamp) from ne_vergerbts_c)";
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    // Hashtable.Contains checks keys, the same as ContainsKey, so repeated oids
                    // are skipped rather than thrown on.
                    if (ht.Contains(dr["oid"].ToString())) continue;
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }
        /// <summary>
        /// With isNeCurTable the whole necur_vergerbts_c table is read with no date or city
        /// condition; otherwise only the snapshot whose time_stamp equals timeStamp.
        /// </summary>
        public static Hashtable GetVergeBtsData(bool isNeCurTable, DateTime timeStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {
                string sql = "select oid,lc_name,sector_num,longitude,latitude,city_id from ne_vergerbts_c where time_stamp="+ AdoNetHelper.Instance.GetDateExpression(timeStamp);
                if (isNeCurTable)
                {
                    sql = "select oid,lc_name,sector_num,longitude,latitude,city_id from necur_vergerbts_c";
                }
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    if (ht.Contains(dr["oid"].ToString())) continue;
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }

        /// <summary>
        /// Border sector counterpart of GetVergeBtsData: latest ne_vergersector_c snapshot, all
        /// cities, first row per oid kept.
        /// </summary>
        public static Hashtable GetVergeCellData()
        {
            Hashtable ht = new Hashtable();
            try
            {
                string sql = "select oid,lac,cid,lc_name,ant_azimuth,sector_no,related_bts,pn,city_id from ne_vergersector_c where time_stamp=(select max(time_stamp) from ne_vergersector_c)";
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    if (ht.Contains(dr["oid"].ToString())) continue;
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }
        /// <summary>
        /// Either the exact timeStamp snapshot of ne_vergersector_c or the whole
        /// necur_vergersector_c table, with repeated oids skipped.
        /// </summary>
        public static Hashtable GetVergeCellData(bool isNeCurTable,DateTime timeStamp)
        {
            Hashtable ht = new Hashtable();
            try
            {
                string sql = "select oid,lac,cid,lc_name,ant_azimuth,sector_no,related_bts,pn,city_id from ne_vergersector_c where time_stamp=" + AdoNetHelper.Instance.GetDateExpression(timeStamp);
                if (isNeCurTable)
                {
                    sql = "select oid,lac,cid,lc_name,ant_azimuth,sector_no,related_bts,pn,city_id from necur_vergersector_c ";
                }
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    if (ht.Contains(dr["oid"].ToString())) continue;
                    ht.Add(dr["oid"].ToString(), dr);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ht;

        }
        /// <summary>
        /// 直放站地图数据库源
        /// </summary>
        /// <param name="cityID"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public static MDataTable GetRepeaterMapData(int cityID, DateTime dateStamp)
        {
            // Fills a table named DTRepeaterMap with camel-case aliases for one city's repeaters;
            // there is no try block, so database errors reach the caller.
            MDataTable dt = new MDataTable("DTRepeaterMap");
            string strSql = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude, project_state projectState  from ne_repeater_c where serial_no=0  and city_id=" + cityID + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
            AdoNetHelper.Instance.Fill(strSql, dt);
            return dt;
        }

        /// <summary>
        /// Same repeater columns, read from ne_repeater_c for the given date or from
        /// necur_repeater_c without a date condition.
        /// </summary>
        public static MDataTable GetRepeaterMapData(int cityID, bool isNeCurTable, DateTime dateStamp)
        {
            MDataTable dt = new MDataTable("DTRepeaterMap");
            string sql = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude, project_state projectState  from ne_repeater_c where serial_no=0 ";
            if (isNeCurTable)
            {
                sql = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude, project_state projectState  from necur_repeater_c where serial_no=0 ";
            }
            string sql1 = sql + " and city_id=" + cityID;
            if (!isNeCurTable)
            {
                sql1 += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
            }
            AdoNetHelper.Instance.Fill(sql1, dt);
            return dt;
        }

        /// <summary>
        /// Same as the overload above but without the related_cid and project_state columns.
        /// </summary>
        public static MDataTable GetRepeaterMapDataNew(int cityID,  bool isNeCurTable, DateTime dateStamp)
        {
            MDataTable dt = new MDataTable("DTRepeaterMap");
            string sql = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,pn,longitude,latitude  from ne_repeater_c where serial_no=0 ";
            if (isNeCurTable)
            {
                sql= "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,pn,longitude,latitude  from  necur_repeater_c  where serial_no=0 ";
            }
            string sql1 = sql + " and city_id=" + cityID;
            if (!isNeCurTable)
            {
                sql1 += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
            }
            AdoNetHelper.Instance.Fill(sql1, dt);
            return dt;
        }

        /// <summary>
        /// Fills DTIndoorMap with one city's indoor rows from the ne_indoor_c snapshot of the given
        /// date; errors are not caught here.
        /// </summary>
        public static MDataTable GetIndoorMapData(int cityID, DateTime dateStamp)
        {
            MDataTable dt = new MDataTable("DTIndoorMap");
            string strSql = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude from ne_indoor_c where serial_no=0  and city_id=" + cityID + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
            AdoNetHelper.Instance.Fill(strSql, dt);                     
            return dt;
        }
        /// <summary>
        /// Indoor rows from ne_indoor_c for the given date or from necur_indoor_c with no date
        /// condition.
        /// </summary>
        public static MDataTable GetIndoorMapData(int cityID,bool isNeCurTable, DateTime dateStamp)
        {
            MDataTable dt = new MDataTable("DTIndoorMap");
            string strSql = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude from ne_indoor_c where serial_no=0 ";
            if (isNeCurTable)
            {
                strSql = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude from necur_indoor_c where serial_no=0 ";
            }
            string sql = strSql + " and city_id=" + cityID;
            if (!isNeCurTable)
            {
                sql = sql + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
            }
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// Same as the overload above without the cover_model and related_cid columns.
        /// </summary>
        public static MDataTable GetIndoorMapDataNew(int cityID, bool isNeCurTable,DateTime dateStamp)
        {
            MDataTable dt = new MDataTable("DTIndoorMap");
            string strSql = "select city_id cityID,oid,lc_name lcName,related_bts relatedBts,related_sector relatedSector,pn,longitude,latitude from ne_indoor_c where serial_no=0 ";
            if (isNeCurTable)
            {
                strSql= "select city_id cityID,oid,lc_name lcName,related_bts relatedBts,related_sector relatedSector,pn,longitude,latitude from necur_indoor_c  where serial_no=0 ";
            }
            string sql = strSql + " and city_id=" + cityID;
            if (!isNeCurTable)
            {
                sql += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
            }
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// Reads one city's WLAN hotspots; rows with a null or zero hp_lon or hp_lat are excluded,
        /// so only rows with a position are returned.
        /// </summary>
        public static MDataTable GetWlanMapDataNew(int cityID, bool isNeCurTable, DateTime dateStamp)
        {
            MDataTable dt = new MDataTable("DTWlanMap");
            string sql = "select city_id,oid,lc_name,scene_type,hp_address,hp_lon,hp_lat from ne_hp_wlan  where serial_no=0 and  hp_lon is not null and  hp_lon<>0 and hp_lat is not null and hp_lat<>0";
            if (isNeCurTable)
            {
                sql = "select city_id,oid,lc_name,scene_type,hp_address,hp_lon,hp_lat from necur_hp_wlan  where serial_no=0 and  hp_lon is not null and  hp_lon<>0 and hp_lat is not null and hp_lat<>0 ";
            }
            string sql1 = sql + " and city_id=" + cityID ;
            if (!isNeCurTable)
            {
                sql1 += " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateStamp);
            }
            AdoNetHelper.Instance.Fill(sql1, dt);
            // The Contains check keeps this step from throwing if the column is absent. Each
            // scene_type that parses as an int is replaced with what PlatDict.GetDictVal returns
            // for that code; values that are null or not numeric stay as read.
            if (dt.Columns.Contains("scene_type"))
            {
                 
                foreach (DataRow dr in dt.Rows)
                {
                    int val = -1;
                    if(int.TryParse(dr["scene_type"].ToString(),out val))
                    {
                        dr["scene_type"] = RNOP.UIDS.CDMA.Model.BaseData.PlatDict.GetDictVal(42,val);
                    }
                }
            }
            return dt;
        }

              
        /// <summary>
        /// 筛选包含室外非rru的sector的bbu
        /// </summary>
        /// <param name="cityIDs"></param>
        /// <param name="isNeCurTable"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetContainOutdoorNotRruSectorBbu(List<int> cityIDs,bool isNeCurTable, DateTime dateStamp)
        {
            // Returns the distinct BTS oids with site_type 3 and is_indoor 0 that own at least one
            // sector, linked through related_bts, with is_indoor 0 and is_rru_sec 0. There is no
            // try block, so an empty cityIDs list throws from Remove(0, 1) to the caller.
            string cityIDstr = string.Empty;
            foreach (int cityID in cityIDs)
            {
                cityIDstr += "," + cityID;
            }
            cityIDstr = cityIDstr.Remove(0, 1);
            string sql = @"select distinct a.oid
                              from ne_bts_c a, ne_sector_c b
                             where a.site_type = 3 
                               and a.is_indoor = 0 and  b.is_indoor= 0 and  b.is_rru_sec = 0
                               and a.time_stamp = {0}
                               and b.time_stamp ={0}
                               and b.related_bts = a.oid 
                               and a.city_id in ({1}) and b.city_id in ({1})";
            // The current-table template has no time_stamp conditions, so its only placeholder {0}
            // is the city list, whereas the snapshot template uses {0} for the date and {1} for
            // the cities.
            if (isNeCurTable)
            {
                sql = @"select distinct a.oid
                              from necur_bts_c a, necur_sector_c b
                             where a.site_type = 3 
                               and a.is_indoor = 0 and  b.is_indoor= 0 and  b.is_rru_sec = 0                     
                               and b.related_bts = a.oid 
                                and a.city_id in ({0}) and b.city_id in ({0})";
            }
            // The Format arguments are chosen to match whichever template is in use; changing the
            // placeholders of one template without the other would put the date where the city
            // list belongs.
            return AdoNetHelper.Instance.QueryDataTable(isNeCurTable ? string.Format(sql, cityIDstr) : string.Format(sql, AdoNetHelper.Instance.GetDateExpression(dateStamp), cityIDstr));
        }
        /// <summary>
        /// 获取指定城市盲点小区数据
        /// </summary>
        /// <param name="cityIDs"></param>
        /// <returns></returns>
        public static  MDataTable GetBlindPointMapData(string[] cityIDs, bool isHistoryData)
        {
            // isHistoryData picks wf_blind_point_history or wf_blind_point_active, and the same
            // column list is selected from either table; only rows with positive, non-null
            // longitude and latitude are returned.
            MDataTable dt = new MDataTable("BlindPointMap");
            string tableName = isHistoryData ? "wf_blind_point_history" : "wf_blind_point_active";
            string strSql = @"select 
                    city_id,
                    detail_adress,
                    ADD_DATE,
                    POINT_SN,
                    BLIND_AREA_CODE,
                    BLIND_AREA_NAME,
                    AREA_NAME,
                    TOWN_NAME,
                    DETAIL_ADRESS_ALIAS,
                    LANDMARK,
                    BLIND_LEVEL,
                    longitude,
                    latitude,
                    ENV_TYPE,
                    IN_OR_OUT_DOOR,
                    IS_1X_BLIND,
                    IS_DO_BLIND,
                    FORMATION_CAUSE,
                    COVER_RADIUS,
                    SOLUTION,
                    IS_PLANED,
                    PLAN_SITE_NAME,
                    PLAN_SITE_LONGITUDE,
                    PLAN_SITE_LATITUDE,
                    PLAN_DETAIL_ADRESS,
                    PLAN_SITE_IN_OR_OUT_DOOR,
                    PLAN_SITE_EQUIP_TYPE,
                    MODEL_1X,
                    MODEL_DO,
                    PLAN_SITE_REASON,
                    PLAN_SITE_PERIOD,
                    PLAN_SITE_DATE,
                    APPLY_USER,
                    APPLY_TIME,
                    RESOLVE_SCHEDULE,
                    RESOLVE_TIME,
                    FINAL_SOLUTION
                 from {0}
                 where longitude is not null
                   and longitude >0
                   and latitude is not null
                   and latitude > 0
                   and city_id in{1}
                   ";
            // GetCityIds supplies its own parentheses, which is why the template reads "city_id
            // in{1}" with no bracket of its own.
            string sql = string.Format(strSql, tableName, GetCityIds(cityIDs));
            AdoNetHelper.Instance.Fill(sql, dt);
            // is_history is added after the fill and set to 1 or 0 on every row, so each row
            // records which of the two tables it came from.
            dt.Columns.Add("is_history");
            foreach (DataRow dr in dt.Rows)
            {
                dr["is_history"] = isHistoryData ? 1 : 0;
            }
            return dt;
        }

        /// <summary>
        /// 获取指定城市建设规划
        /// </summary>
        /// <param name="cityIDs"></param>
        /// <returns></returns>
        public static MDataTable GetWfPlanMapData(string[] cityIDs)
        {
            // Reads construction-plan sites from wf_plan_siteinfo for the given cities, keeping
            // only rows with positive, non-null coordinates.
            MDataTable dt = new MDataTable("WfPlanMap");
            string strSql = @"select 
                    PLAN_SN,
                    PROVINCE_ID,
                    CITY_ID,
                    PLAN_REQUIRE_ID,
                    PLAN_TYPE,
                    SITE_NAME,
                    SITE_STD_NAME,
                    PLAN_BATCH,
                    RELATED_DISTRCT,
                    IS_THEME_PLAN,
                    THEME_PLAN_TYPE,
                    OPER_TYPE,
                    REQUIRE_REP_PERSON,
                    RELATED_SUBSTATION,
                    IS_RECONNAIS,
                    EQUIP_TYPE,
                    IS_1X_SITE,
                    IS_DO_SITE,
                    SITE_1X_MODEL,
                    SITE_DO_MODEL,
                    INOROUT_DOOR,
                    ENV_ID,
                    ENV_DESC,
                    SCENE_TYPE1,
                    SCENE_TYPE2,
                    SCENE_TYPE3,
                    PLAN_CAUSE,
                    RECONNAIS_PERSON,
                    RECONNAIS_DATE,
                    LONGITUDE,
                    LATITUDE,
                    FLOOR_MOUNTAIN_HEIGHT,
                    POLE_HEIGHT,
                    POLE_TYPE,
                    SITE_ROOM,
                    FEEDER_HEIGHT,
                    ANT1_GAIN,
                    ANT2_GAIN,
                    ANT3_GAIN,
                    ANT1_AZIMUTH,
                    ANT2_AZIMUTH,
                    ANT3_AZIMUTH,
                    IS_SINGLE_BUILDING,
                    SHARE_BUILDING_INFO,
                    IS_FTPED_PIC,
                    REMARK,
                    IS_ACTIVE,
                    CANCEL_TIME,
                    CANCEL_CAUSE
                 from wf_plan_siteinfo
                 where longitude is not null
                   and longitude > 0
                   and latitude is not null
                   and latitude > 0
                   and city_id in{0}
                   ";
            // The city list again comes from GetCityIds with its parentheses included; there is no
            // date condition, so every plan row of those cities is returned.
            string sql = string.Format(strSql, GetCityIds(cityIDs));
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// Joins city IDs into a parenthesised list: {"10", "20"} gives "(10,20)" and an empty
        /// array gives "()". The builder's length is 1 only while it holds just the opening
        /// bracket, which is how the first element is written without a leading comma.
        /// </summary>
        private static string GetCityIds(string[] cityIDs)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            foreach (string cityID in cityIDs)
            {
                if (sb.Length == 1)
                {
                    sb.Append(cityID);
                }
                else
                {
                    sb.Append(",");
                    sb.Append(cityID);
                }
            }
            sb.Append(")");
            return sb.ToString();
        }


        /// <summary>
        /// 获取投诉地图数据
        /// </summary>
        /// <param name="alysTime">时间</param>
        /// <returns></returns>
        public static MDataTable GetTSInfoMapData(AlysTime alysTime)
        {
            // The only filters are positive, non-null coordinates and the import_date condition
            // built from alysTime; there is no city condition, and there is no try block.
            string where = alysTime.GetTimeWhereWithoutHour("import_date", "import_date");
            MDataTable dt = new MDataTable("TSInfoMap");
            string strSql = @"select 
                    TS_ID,
                    ACCEPT_DATE,
                    HANDLE_DATE,
                    TS_IMSI_CODE,
                    TS_CLOG_CODE,
                    SERVICE_TYPE,
                    TS_USER_NAME,
                    LINKMAN,
                    LINKTEL,
                    TS_LEVEL,
                    USER_TYPE,
                    TS_DETAIL,
                    TS_LOCAL_NET,
                    TS_WORK_TYPE,
                    TS_ADDR_TYPE,
                    TS_AREA,
                    TS_ADDR,
                    LONGITUDE,
                    LATITUDE,
                    HANDLE_RESULT,
                    REASON_TYPE,
                    HANDLE_DETAIL,
                    CALL_TYPE,
                    BLIND_ADDR,
                    SCENE_TEST_INFO,
                    IMPORT_USER,
                    IMPORT_DATE,
                    IMPORT_MODE
                 from ts_info 
                 where longitude is not null
                   and longitude > 0
                   and latitude is not null
                   and latitude > 0
                   and {0} ";
            string sql = string.Format(strSql, where);
            AdoNetHelper.Instance.Fill(sql, dt);

            // Column lookup falls back to a case-insensitive match, so "reason_type" finds the
            // REASON_TYPE column. The fetched column is renamed and a new string column takes the
            // old name, so text labels can be stored regardless of the fetched column's type.
            dt.Columns["reason_type"].ColumnName = "reason_type1";
            dt.Columns.Add(new DataColumn("reason_type", typeof(string)));
            foreach (DataRow dr in dt.Rows)
            {
                int val = -1;
                // Values that parse as int are turned into labels by GetReasonType; anything else
                // leaves the new reason_type column as DBNull for that row.
                if (int.TryParse(dr["reason_type1"].ToString(), out val))
                {
                    dr["reason_type"] = GetReasonType(val);
                }
            }
            // Removing the renamed original leaves only the text column under the reason_type
            // name.
            dt.Columns.Remove("reason_type1");
            return dt;
        }

        /// <summary>
        /// Maps codes 1 to 12 to fixed labels; code 11 and any value outside 1..12 (such as 0, -1
        /// or 13) return the same label.
        /// </summary>
        private static string GetReasonType(int type)
        {
            switch (type)
            {
                case 1: return "覆盖";
                case 2: return "过覆盖";
                case 3: return "导频污染";
                case 4: return "干扰";
                case 5: return "设备故障";
                case 6: return "用户原因";
                case 7: return "漫游问题";
                case 8: return "手机上网";
                case 9: return "UIM卡问题";
                case 10: return "3G上网";
                case 11: return "不明原因";
                case 12: return "网管数据配置";
                default: return "不明原因";
            }
        }

        /// <summary>
        /// 获取热点地图数据
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetHotSpotMapData(string[] cityIDs)
        {
            // Reads hotspot records for the given cities; the coordinate filter uses spot_lon and
            // spot_lat, and the columns keep their database names with no aliases.
            MDataTable dt = new MDataTable("HotSpot");
            string strSql = @"select 
                    HOTSPOT_ID,
                    PROVINCE_ID,
                    CITY_ID,
                    DISTRICT,
                    TOWNSHIP,
                    SPOT_NAME,
                    SPOT_ADDRESS,
                    SPOT_LON,
                    SPOT_LAT,
                    RELATED_1LEVEL_TYPE,
                    RELATED_2LEVEL_TYPE,
                    RELATED_3LEVEL_TYPE,
                    SIGNAL_1X_LEVEL,
                    SIGNAL_DO_LEVEL,
                    SIGNAL_MGSM_LEVEL,
                    SIGNAL_MTD_LEVEL,
                    SIGNAL_UGSM_LEVEL,
                    SIGNAL_UWCDMA_LEVEL,
                    SIGNAL_STRONG_PN1,
                    SIGNAL_STRONG_PN2,
                    INDOOR_MODE,
                    SIGNAL_NOCOV_POS,
                    VOICE_LEVEL,
                    DATA_LEVEL,
                    TIME_STAMP
                from work_test_hotspot_info
                where spot_lon is not null
                   and spot_lon > 0
                   and spot_lat is not null
                   and spot_lat > 0
                   and city_id in{0}
                   ";
            string sql = string.Format(strSql, GetCityIds(cityIDs));
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// 获取市区道路地图数据
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetCityLoadMapData(string[] cityIDs)
        {
            // City-road records; only the start point (start_lon, start_lat) is checked, so a road
            // with valid end coordinates but a missing start point is left out.
            MDataTable dt = new MDataTable("CityLoadMap");
            string strSql = @"select 
                    ROAD_ID,
                    PROVINCE_ID,
                    CITY_ID,
                    DISTRICT,
                    TOWNSHIP,
                    ROAD_TYPE,
                    ROAD_NAME,
                    ROAD_START_NAME,
                    START_LON,
                    START_LAT,
                    ROAD_END_NAME,
                    END_LON,
                    END_LAT,
                    ROAD_LENGTH,
                    SIGNAL_1X_LEVEL,
                    SIGNAL_DO_LEVEL,
                    TIME_STAMP
                 from work_test_cityload_info
                 where start_lon is not null
                   and start_lon > 0
                   and start_lat is not null
                   and start_lat > 0
                   and city_id in{0}
                   ";
            string sql = string.Format(strSql, GetCityIds(cityIDs));
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// 获取农村道路地图数据
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetVillageMapData(string[] cityIDs)
        {
            // Village records filtered on start_lon and start_lat in the same way as the city-road
            // reader.
            MDataTable dt = new MDataTable("VillageMap");
            string strSql = @"select 
                    VILLAGE_ID,
                    PROVINCE_ID,
                    CITY_ID,
                    DISTRICT,
                    TOWNSHIP,
                    VILLAGE_NAME,
                    START_LON,
                    START_LAT,
                    ROAD1,
                    ROAD2,
                    ROAD3,
                    SIGNAL_1X_LEVEL,
                    SIGNAL_DO_LEVEL,
                    TIME_STAMP
                 from work_test_village_info
                 where start_lon is not null
                   and start_lon > 0
                   and start_lat is not null
                   and start_lat > 0
                   and city_id in{0}
                  ";
            string sql = string.Format(strSql, GetCityIds(cityIDs));
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// 获得BTS Data Table基本结构
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetDTBtsMap()
        {
            // Empty layout whose column names are exactly the aliases GetBtsData selects, so a row
            // from that reader lines up by name; cityID is typed int and the coordinates double.
            MDataTable dtBTS = new MDataTable()
            {
                Columns =
                    {
                        {"cityID", typeof (int)},
                        {"oid", typeof (string)},
                        {"lcName", typeof (string)},
                        {"siteType", typeof (string)},
                        {"adminScope", typeof (string)},
                        {"relatedCityName", typeof(string)},
                        {"longitude", typeof (double)},
                        {"latitude", typeof (double)},
                    }
            };
            return dtBTS;
        }
        public static MDataTable GetDTBtsMapNew()
        {
            // GetDTBtsMap's layout plus isIndoor and ContainOutdoorNotRruSectorBbu, the two extra
            // aliases GetBtsDataNew selects.
            MDataTable dtBTS = new MDataTable()
            {
                Columns =
                    {
                        {"cityID", typeof (int)},
                        {"oid", typeof (string)},
                        {"lcName", typeof (string)},
                        {"siteType", typeof (string)},
                        {"isIndoor",typeof(int)},
                        {"adminScope", typeof (string)},
                        {"relatedCityName", typeof(string)},
                        {"longitude", typeof (double)},
                        {"latitude", typeof (double)},
                        {"ContainOutdoorNotRruSectorBbu",typeof(string)}
                    }
            };
            return dtBTS;
        }
        /// <summary>
        /// 获得Sector Data Table基本结构
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetDTSectorMap()
        {
            // Empty sector layout; names such as cityID and btsOid differ from the columns
            // GetCellData returns (city_id, related_bts), so its rows do not match this layout by
            // name.
            MDataTable dtSector = new MDataTable
            {
                Columns =
                {
                    {"cityID", typeof (int)},
                    {"oid", typeof (string)},
                    {"lcName", typeof (string)},
                    {"cellNo", typeof (string)},
                    {"pn", typeof (string)},
                    {"btsOid", typeof (string)},
                    {"adminScope", typeof (string)},
                    {"relatedRepeater", typeof (string)},
                    {"relatedCityName", typeof (string)},
                    {"longitude", typeof (double)},
                    {"latitude", typeof (double)},
                    {"antAzimuth", typeof (int)},
                    {"covType",typeof(int)},
                    {"HOR_BANDWIDTH",typeof(double)}
                }
            };
            return dtSector;
        }

        public static MDataTable GetDTSectorMapNew()
        {
            // Sector layout with sectorType, isIndoor and the three is_*Sec flags that
            // GetCellDataNew reads, and without the relatedCityName and covType columns of
            // GetDTSectorMap.
            MDataTable dtSector = new MDataTable
            {
                Columns =
                {
                    {"cityID", typeof (int)},
                    {"oid", typeof (string)},
                    {"lcName", typeof (string)},
                    {"cellNo", typeof (string)},
                    {"pn", typeof (string)},
                    {"sectorType", typeof (string)},                    
                    {"longitude", typeof (double)},
                    {"latitude", typeof (double)},
                    {"isIndoor",typeof(int)},
                    {"isDivPowerSec",typeof(int)},
                    {"isRruSec",typeof(int)},
                    {"isMulrruOnepnSec",typeof(int)},
                    {"btsOid", typeof (string)},
                    {"adminScope", typeof (string)},
                    {"relatedRepeater", typeof (string)},
                    {"antAzimuth", typeof (int)},
                    {"HOR_BANDWIDTH",typeof(double)}
                }
            };
            return dtSector;
        }

        /// <summary>
        /// 获得Rru Data Table基本结构
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetDTRruMap()
        {
            // RRU layout using camel-case names for most fields, while HOR_BANDWIDTH and IS_INDOOR
            // keep the upper-case names the RRU queries use.
            MDataTable dtRru = new MDataTable
            {
                Columns =
                {
                    {"cityID", typeof (int)},
                    {"oid", typeof (string)},
                    {"lcName", typeof (string)},
                    {"pn", typeof (string)},
                    {"antFaceid", typeof (int)},
                    {"sectorOid", typeof (string)},
                    {"btsOid", typeof (string)},
                    {"relatedCityName", typeof (string)},
                    {"longitude", typeof (double)},
                    {"latitude", typeof (double)},
                    {"antAzimuth", typeof (int)},
                    {"antDirectType",typeof(int)},
                    {"HOR_BANDWIDTH",typeof(double)},
                    {"IS_INDOOR",typeof(int)}
                }
            };
            return dtRru;
        }

        public static MDataTable GetDTMulant()
        {
            // Multi-antenna layout; it includes a pn column, which GetMulantData does not select,
            // so that query supplies no value for it.
            MDataTable dtMulant = new MDataTable
            {
                Columns =
                {
                    {"oid", typeof (string)},
                    {"antId", typeof (string)},
                    {"cityID", typeof (int)},
                    {"btsOid", typeof (string)},
                    {"sectorOid", typeof (string)},
                    {"lcName", typeof (string)},
                    {"isMulrruOnepnSec",typeof(int)},
                    {"isDivPowerSec",typeof(int)},
                    {"longitude", typeof (double)},
                    {"latitude", typeof (double)},
                    {"antAzimuth", typeof (int)},
                    {"HOR_BANDWIDTH",typeof(double)},
                    {"pn",typeof(string)}
                }
            };
            return dtMulant;
        }
        /// <summary>
        /// 获取专题参数列表
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetGisThemePara()
        {
            // Reads theme parameters with is_valid=1, ordered by order_id so the list follows that
            // column, and calls SetupCaptions on the result.
            MDataTable dt = new MDataTable("DTGisThemePara");
            AdoNetHelper.Instance.Fill("select theme_para_id themeParaID,theme_para_name themeParaName from mod_commongis_themepara  where is_valid=1 order by order_id", dt);
            dt.SetupCaptions();
            return dt;
        }
        /// <summary>
        /// 专题参数对应关系Restful
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="themeParaID"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public static MDataTable GetThemeParaData(ObjFilter objFilter, int themeParaID, DateTime dateStamp, ref string levelID)
        {
            // For each vendor and version that objFilter matches, resolves the theme parameter to
            // a table and column through GetGisThemeObj, reads oid and that column for the date,
            // and merges the results from every table into one table.
            MDataTable dt = new MDataTable("DTThemeParaData");

            MHashtable htVendorVerInfos = DataAlysQuery.GetFilterVendor(objFilter);
            Hashtable htObjsAdded = new Hashtable();//已经查询添加过的对象
            foreach (DictionaryEntry de in (Hashtable)htVendorVerInfos)
            {
                // Each vendor entry's value is split on '_': a value of "3_12" gives vendorID 3
                // and versionID 12 for GetGisThemeObj; vendors that resolve to nothing are
                // skipped.
                string[] vendorVerInfo = de.Value.ToString().Split('_');
                BaseObject gisThemeObj = GetGisThemeObj(themeParaID, CounterData.ToInt(vendorVerInfo[0]), CounterData.ToInt(vendorVerInfo[1]));
                if (gisThemeObj == null) continue;
                // gisThemeObj.ObjectName holds the table name; its ObjectKey is a nested
                // BaseObject whose ObjectName is the level_id and whose ObjectKey is the column
                // name.
                BaseObject objNameAndKey = (BaseObject)gisThemeObj.ObjectKey;

                // levelID is overwritten for every resolved vendor, so the caller receives the
                // level of the last one; it keeps its incoming value when no vendor resolves.
                levelID = objNameAndKey.ObjectName;
                // htObjsAdded is keyed by table name, so two vendors that map to the same table
                // cause only one query and no duplicated rows.
                if (!htObjsAdded.Contains(gisThemeObj.ObjectName))
                {

                    // lcName is selected as an empty string; {1} is the resolved column, {2} the
                    // filter text from DataAlysQuery.GetFilterString and {3} the date expression.
                    string sql = string.Format("select oid,'' lcName,{1} from {0} where serial_no=0 and {2} and time_stamp={3}", gisThemeObj.ObjectName, objNameAndKey.ObjectKey, DataAlysQuery.GetFilterString(objFilter), AdoNetHelper.Instance.GetDateExpression(dateStamp));
                    MDataTable dtArc = new MDataTable();
                    AdoNetHelper.Instance.Fill(sql, dtArc);
                    dt.Merge(dtArc);

                    htObjsAdded.Add(gisThemeObj.ObjectName, gisThemeObj);

                }
            }


            // The merged table has an lcName column only if at least one query ran, hence the
            // check before setting its caption; TableFormat then produces the returned table.
            if (dt.Columns.Contains("lcName")) dt.Columns["lcName"].Caption = "名称";
            dt.SetupCaptions();

            return TablesManager.TableFormat(dt);
        }

        /// <summary>
        /// Resolves themeParaID to a PlatParaAttrDef and reads that parameter's field, either for
        /// the first city in objFilter or for the cells in objFilter.CellOid through a temporary
        /// table. Any failure, including an unknown ID, is logged and null is returned.
        /// </summary>
        public static MDataTable GetThemeParaData(ObjFilter objFilter, DateTime dateStamp, int? carrFreq, string themeParaID)
        {
            try
            {
                PlatParaAttrDef plat = PlatParaAttrDef.GetById(themeParaID);
                if (plat == null)
                {
                    // This throw is inside the try block, so it ends as a log entry and a null
                    // result rather than reaching the caller.
                    throw new Exception("没有找到对应的参数信息：" + themeParaID);
                }
                string neCellWhere = string.Empty;
                if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
                {
                    //临时表存储输入的小区
                    MDataTable neCellDT = BaseData.SectorData.GetSectorList(objFilter.GetNeCellWhere("para"));
                    // SaveMiddleTempTable returns the name of the temporary table holding the
                    // selected sectors; that name is used as a table in the FROM clause below and
                    // is passed back for deletion after the fill.
                    neCellWhere = AdoNetHelper.Instance.SaveMiddleTempTable(neCellDT);
                }
                MDataTable dt = new MDataTable("DTThemeParaData");
                StringBuilder strSql = new StringBuilder();
                // At level L00605 the row's own oid is returned as carrOid and related_sector is
                // returned as oid, so the results are keyed by sector; at L00604 rows keep their
                // own oid.
                if (plat.LevelId == "L00605")
                {
                    if (string.IsNullOrEmpty(neCellWhere))
                    {
                        // Without a cell list only objFilter.CityID[0] is used; any further cities
                        // in the array are ignored.
                        strSql.AppendFormat("select t.oid as carrOid,t.related_sector as oid,t.related_sector_lcname as lc_name,{0} as {1} from {2} t where t.city_id={3} and t.time_stamp={4}", plat.FieldName, themeParaID, plat.TableName, objFilter.CityID[0], AdoNetHelper.Instance.GetDateExpression(dateStamp));
                    }
                    else
                    {
                        strSql.AppendFormat("select t.oid as carrOid,t.related_sector as oid,t.related_sector_lcname as lc_name,{0} as {1} from {2} t,{3} tmpDT where t.related_sector= tmpDT.oid and t.time_stamp={4}", plat.FieldName, themeParaID, plat.TableName, neCellWhere, AdoNetHelper.Instance.GetDateExpression(dateStamp));
                    }
                    // The frequency condition is added only when carrFreq has a value other than
                    // 0; null or 0 adds no frequency condition.
                    if (carrFreq.HasValue && carrFreq.ToString() != "" && carrFreq.ToString() != "0")
                    {
                        strSql.AppendFormat("and carr_freq={0}", carrFreq);
                    }
                }
                else if (plat.LevelId == "L00604")
                {
                    if (string.IsNullOrEmpty(neCellWhere))
                    {
                        strSql.AppendFormat("select t.oid,t.lc_name,{0} as {1} from {2} t where t.city_id={3} and t.time_stamp={4}", plat.FieldName, themeParaID, plat.TableName, objFilter.CityID[0], AdoNetHelper.Instance.GetDateExpression(dateStamp));
                    }
                    else
                    {
                        strSql.AppendFormat("select t.oid,t.lc_name,{0} as {1} from {2} t,{3} tmpDT where t.oid= tmpDT.oid and t.time_stamp={4}", plat.FieldName, themeParaID, plat.TableName, neCellWhere, AdoNetHelper.Instance.GetDateExpression(dateStamp));
                    }
                }
                AdoNetHelper.Instance.Fill(strSql.ToString(), dt);
                dt.SetupCaptions();
                // The temporary table is deleted only when one was created above.
                if (neCellWhere != "") AdoNetHelper.Instance.DeleteMiddleTempTable(neCellWhere);
                return dt;
            }
            catch (Exception err)
            {
                LogHandle.Error(err.Message, err);
                return null;
            }

        }

        /// <summary>
        /// Builds one select list and one range condition from every entry of mKpiRange and reads
        /// them in a single query, per carrier when carrFreq is given and per cell at level L00604.
        /// Errors, including an unknown counter ID, are logged and null is returned.
        /// </summary>
        public static MDataTable GetThemeParaData(ObjFilter objFilter, DateTime dateStamp, int? carrFreq, MKpiRange[] mKpiRange)
        {
            try
            {
                string neCellWhere = string.Empty;
                string paraWhere = string.Empty;
                string rangeWhere = string.Empty;
                PlatParaAttrDef plat = null;
                // After the loop plat holds the definition of the last entry, so its TableName and
                // LevelId decide the table for every field; all listed parameters therefore need
                // to be fields of that table.
                for (int i = 0; i < mKpiRange.Length; i++)
                {
                    plat = PlatParaAttrDef.GetById(mKpiRange[i].CounterID);
                    if (plat == null)
                    {
                        throw new Exception("没有找到对应的参数信息：" + mKpiRange[i].CounterID);
                    }
                    if (paraWhere.Length > 0)
                    {
                        paraWhere += " , ";
                    }
                    // Each field is aliased to its ParaId in double quotes, so the alias keeps its
                    // exact case.
                    string tempStr = string.Format("{0} as \"{1}\"", plat.FieldName, plat.ParaId);
                    paraWhere += tempStr;
                    // Here a value equal to MaxValue passes and one equal to MinValue does not:
                    // with min 0 and max 10, 10 is kept and 0 is excluded, the opposite bounds to
                    // GetSKpiRangeData.
                    rangeWhere += " and " + plat.FieldName + "<=" + mKpiRange[i].KpiRange.MaxValue + " and " + plat.FieldName + ">" + mKpiRange[i].KpiRange.MinValue;
                }

                if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
                {
                    //临时表存储输入的小区
                    MDataTable neCellDT = BaseData.SectorData.GetSectorList(objFilter.GetNeCellWhere("para"));
                    neCellWhere = AdoNetHelper.Instance.SaveMiddleTempTable(neCellDT);
                }
                MDataTable dt = new MDataTable("DTThemeParaData");
                StringBuilder strSql = new StringBuilder();
                // Unlike the string overload, the carrier query is chosen by carrFreq being
                // non-null rather than by LevelId; otherwise only level L00604 builds a query.
                if (carrFreq != null)
                {
                    if (string.IsNullOrEmpty(neCellWhere))
                    {
                        strSql.AppendFormat("select t.oid as carrOid,t.related_sector as oid,t.related_sector_lcname as lc_name,t.time_stamp, {0}  from {1} t where t.city_id={2} and t.time_stamp={3}  ", paraWhere, plat.TableName, objFilter.CityID[0], AdoNetHelper.Instance.GetDateExpression(dateStamp));
                    }
                    else
                    {
                        strSql.AppendFormat("select t.oid as carrOid,t.related_sector as oid,t.related_sector_lcname as lc_name,t.time_stamp,{0} from {1} t,{2} tmpDT where t.related_sector= tmpDT.oid and t.time_stamp={3}", paraWhere, plat.TableName, neCellWhere, AdoNetHelper.Instance.GetDateExpression(dateStamp));
                    }
                    if (carrFreq != null && carrFreq.ToString() != "" && carrFreq.ToString() != "0")
                    {
                        strSql.AppendFormat("and carr_freq={0}", carrFreq);
                    }
                }
                else if (plat.LevelId == "L00604")
                {
                    if (string.IsNullOrEmpty(neCellWhere))
                    {
                        strSql.AppendFormat("select t.oid,t.lc_name,t.time_stamp,{0}  from {1} t where t.city_id={2} and t.time_stamp={3}", paraWhere, plat.TableName, objFilter.CityID[0], AdoNetHelper.Instance.GetDateExpression(dateStamp));
                    }
                    else
                    {
                        strSql.AppendFormat("select t.oid,t.lc_name,t.time_stamp,{0}  from {1} t,{2} tmpDT where t.oid= tmpDT.oid and t.time_stamp={3}", paraWhere, plat.TableName, neCellWhere, AdoNetHelper.Instance.GetDateExpression(dateStamp));
                    }
                }
                // rangeWhere begins with " and ", so it can follow the time condition of either
                // query directly.
                strSql.Append(rangeWhere);
                AdoNetHelper.Instance.Fill(strSql.ToString(), dt);
                dt.SetupCaptions();
                AdoNetHelper.Instance.DeleteMiddleTempTable(neCellWhere);
                return dt;
            }
            catch (Exception err)
            {
                LogHandle.Error(err.Message, err);
                return null;
            }

        }

        /// <summary>
        /// 返回当前专题参数对应的GIS对象
        /// </summary>
        /// <param name="themeParaId"></param>
        /// <param name="vendorID"></param>
        /// <param name="versionID"></param>
        /// <returns></returns>
        private static BaseObject GetGisThemeObj(int themeParaId, int vendorID, int versionID)
        {
            // Rows with vendor_id=0 apply to every vendor and are matched alongside rows for the
            // given vendor and version.
            string sql = @"select a.table_name,a.column_name,a.level_id from mod_common_paraview a,mod_commongis_themepara b 
            where a.view_para_id=b.view_para_id and b.theme_para_id=" + themeParaId + " and ( vendor_id=0 or ( vendor_id=" + vendorID + " and version_id=" + versionID + ") )";
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            // Only the first row is used; with no row the method returns null and the caller skips
            // that vendor. With several matches the choice is not fixed, since the query has no
            // order by.
            foreach (DataRow dr in dt.Rows)
            {
                return new BaseObject(dr["table_name"].ToString(), new BaseObject(dr["level_id"].ToString(), dr["column_name"].ToString()));
            }
            return null;
        }

        /// <summary>
        /// 获取指定小区的指标统计数据（求和与平均）
        /// </summary>
        /// <param name="cellOid">小区</param>
        /// <param name="counterID">指标ID</param>
        /// <param name="computeModeID"></param>
        /// <param name="alysTime">时间段</param>
        /// <param name="perfName">返回的指标名称</param>
        /// <returns></returns>
        public static DataTable GetPerfStatData(string[] cellOid, string[] counterID, int[] computeModeID, AlysTime alysTime, ref string[] perfName)
        {
            // Requests two aggregate columns per counter, so counter "C1" yields columns "C1sum"
            // and "C1avg". perfName is filled by index, so the caller must pass an array at least
            // as long as counterID.
            List<DataQueryColumn> dataQueryColumns = new List<DataQueryColumn>();
            for (int i = 0; i < counterID.Length; i++)
            {
                dataQueryColumns.Add(new DataQueryColumn(counterID[i], counterID[i] + "sum", new DBFunction("sum"), true));
                dataQueryColumns.Add(new DataQueryColumn(counterID[i], counterID[i] + "avg", new DBFunction("avg"), true));
                perfName[i] = PlatPmCounterDef.GetById(counterID[i]).LcName;
            }
            DataTable dt;
            string timeWhere;
            // With hours selected the full time condition from alysTime is used; otherwise a
            // date-only condition on start_time.
            if (alysTime.HasHours)
            {
                timeWhere = alysTime.GetTimeWhere();
            }
            else
            {
                timeWhere = alysTime.GetTimeWhereWithoutHour("start_time", "start_time");
            }
            PmQuery pmQuery;
            // One cell goes into a literal where clause with its quotes doubled by EscapeSql; two
            // or more cells, or an empty array, use DataQueryFilter objects, where the time filter
            // is built from alysTime itself.
            if (cellOid.Length == 1)
            {
                string strWhere = "oid='" + EscapeSql(cellOid[0]) + "' and " + timeWhere;
                pmQuery = new PmQuery();
                dt = pmQuery.GetResult(dataQueryColumns.ToArray(), strWhere);
            }
            else
            {
                List<DataQueryFilter> dataQueryFilters = new List<DataQueryFilter>();
                dataQueryFilters.Add(new DataQueryFilter("oid", cellOid));
                dataQueryFilters.Add(new DataQueryFilter("start_time", alysTime));
                pmQuery = new PmQuery(new string[0]);
                dt = pmQuery.GetResult(dataQueryColumns.ToArray(), dataQueryFilters.ToArray());
            }
            return dt;
        }

        /// <summary>
        /// 获得指标统计 Data Table基本结构
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetDTPerfStat()
        {
            // Empty layout for a statistics grid: the counter's name with its sum and average, all
            // stored as strings.
            MDataTable dtPerfStat = new MDataTable
            {
                Columns =
                {
                    {"counterName", typeof (string)},
                    {"statValueSum", typeof (string)},
                    {"statValueAvg", typeof (string)}
                }
            };
            return dtPerfStat;
        }

        /// <summary>
        /// Joins hours with commas: {8, 9, 10} gives "8,9,10"; a null or empty array gives an empty
        /// string.
        /// </summary>
        internal static string HourToString(uint[] hour)
        {
            if (hour != null && hour.Length > 0)
            {
                string hourStr = "";
                for (int i = 0; i < hour.Length; i++)
                {
                    hourStr += "," + hour[i];
                }
                return hourStr.Substring(1);
            }
            else
                return "";
        }
        #endregion

        #region KPI阀值设置
        /// <summary>
        /// 获取当前用户可获得的单点阀值模板
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns>阀值模板ID</returns>
        public static MDataTable GetSKpiTemplate(string userID)
        {
            // Returns template_type 1 rows, the type AddSKpiTemplate writes, that belong to userID
            // or have is_system=1; the user ID is placed in quotes after EscapeSql.
            string sql = "select template_id templateID,template_name templateName,counter_id counterID,counter_name counterName, range_num rangeNum,user_id userID,is_system IsSystem from mod_commongis_kpi_template where template_type=1 and (user_id='" + EscapeSql(userID) + "' or is_system=1 )";

            // CreateDataTable is set to MDataTable.CreateMDataTable before the query runs; the
            // cast on the next line needs the result to be an MDataTable.
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            MDataTable dt = (MDataTable)db.ExecuteDataTable(sql);

            return dt;
        }

        /// <summary>
        /// 获取当前用户可获得的多点阀值模板
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns></returns>
        public static MDataTable GetMKpiTemplate(string userID)
        {
            // Same as GetSKpiTemplate for template_type 2, the type AddMKpiTemplate writes,
            // returning the colour value instead of counter and range count.
            string sql = "select template_id templateID,template_name templateName,template_type templateType,color_value colorValue,user_id userID,is_system IsSystem from mod_commongis_kpi_template where template_type=2 and (user_id='" + EscapeSql(userID) + "' or is_system=1 )";

            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            MDataTable dt = (MDataTable)db.ExecuteDataTable(sql);

            return dt;
        }
        /// <summary>
        /// 获取单点阀值模板阀值
        /// </summary>
        /// <param name="templateID">单点阀值模板ID</param>
        /// <returns></returns>
        public static MDataTable GetSKpiTempRange(int templateID)
        {
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            MDataTable dt;

            // templateID -1 returns the ranges of every template; any other value returns only
            // that template's ranges.
            if (templateID == -1)
            {
                dt = (MDataTable)db.ExecuteDataTable("select template_id templateID,range_id rangeID,color_value colorValue,min_value minValue,max_value maxValue from mod_commongis_kpi_temprange ");
            }
            else
            {
                string sql = string.Format("{0} where template_id={1}", "select template_id templateID,range_id rangeID,color_value colorValue,min_value minValue,max_value maxValue from mod_commongis_kpi_temprange ", templateID);
                dt = (MDataTable)db.ExecuteDataTable(sql);
            }
            return dt;
        }

        /// <summary>
        /// 获取多点阀值模板阀值
        /// </summary>
        /// <param name="templateID">多点阀值模板ID</param>
        /// <returns></returns>
        public static MDataTable GetMKpiTempRange(int templateID)
        {
            MDataTable dt;
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);

            if (templateID == -1)
            {
                // Single and multi templates keep their ranges in the same table, so they are told
                // apart only by the template they belong to; this variant reads counter columns
                // instead of the colour.
                dt = (MDataTable)db.ExecuteDataTable("select template_id templateID,range_id rangeID,counter_id counterID,counter_name counterName,min_value minValue,max_value maxValue from mod_commongis_kpi_temprange ");
                return dt;
            }
            string sql = string.Format("{0} where template_id={1}", "select template_id templateID,range_id rangeID,counter_id counterID,counter_name counterName,min_value minValue,max_value maxValue from mod_commongis_kpi_temprange ", templateID);
            dt = (MDataTable)db.ExecuteDataTable(sql);
            return dt;
        }

        /// <summary>
        /// 添加自定义单点阀值模板
        /// </summary>
        /// <param name="skpiTemplate">单点阀值模板</param>
        /// <param name="skpiTempRange">单点阀值模板阀值范围</param>
        /// <returns></returns>
        public static ActionResult AddSKpiTemplate(SKpiTemplate skpiTemplate, SKpiTempRange[] skpiTempRange)
        {
            // The new ID is max(template_id)+1 read before inserting, and the same ID is written
            // to the header and to every range row. GetMaxID runs outside the try block, so its
            // errors reach the caller.
            string tempID = GetMaxID();
            try
            {
                // template_type is written as 1; text fields pass through EscapeSql inside quotes,
                // while numeric fields are concatenated as they are.
                string sql = "insert into mod_commongis_kpi_template(template_id,template_name,template_type,counter_id,counter_name,range_num,user_id,is_system) values(" + tempID
                                                          + ",'" + EscapeSql(skpiTemplate.TemplateName) + "',1,"
                                                          + "'" + EscapeSql(skpiTemplate.CounterID) + "',"
                                                          + "'" + EscapeSql(skpiTemplate.CounterName) + "',"
                                                          + skpiTemplate.RangeNum + ","
                                                          + "'" + EscapeSql(skpiTemplate.UserID) + "',"
                                                          + skpiTemplate.IsSystem + ")";
                int result = AdoNetHelper.Instance.DoExecute(sql);
                // A zero row count returns failure before any range row is written, so there is
                // nothing to remove.
                if (result == 0)
                    return new ActionResult(false, false, "添加失败！");




                for (int i = 0; i < skpiTempRange.Length; i++)
                {
                    string sql2 = "insert into mod_commongis_kpi_temprange(template_id,range_id,color_value,min_value,max_value) values("
                        + tempID + "," + skpiTempRange[i].RangeID + "," + skpiTempRange[i].ColorValue + "," + skpiTempRange[i].MinValue + "," + skpiTempRange[i].MaxValue + ")";
                    int result2 = AdoNetHelper.Instance.DoExecute(sql2);
                    if (result2 == 0)
                    {
                        // Deleting both the header and the ranges with this ID removes the rows
                        // written so far, so a failed add leaves neither a header without ranges
                        // nor orphan ranges.
                        AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_template where template_id=" + tempID);
                        AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_temprange where template_id=" + tempID);
                        return new ActionResult(false, false, "添加失败！");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // The same removal runs when any statement throws; an exception raised by these
                // deletes leaves the method, because it is not caught here.
                AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_template where template_id=" + tempID);
                AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_temprange where template_id=" + tempID);
                return new ActionResult(false, false, "添加失败！");
            }
            // Reached once the header and every range are inserted; an empty range array yields
            // success with only the header stored.
            return new ActionResult(true, true, "添加成功！");
        }
        /// <summary>
        /// 添加自定义多点阀值模板
        /// </summary>
        /// <param name="mkpiTemplate">多点阀值模板</param>
        /// <param name="mkpiTempRange">多点阀值模板范围</param>
        /// <returns></returns>
        public static ActionResult AddMKpiTemplate(MKpiTemplate mkpiTemplate, MKpiTempRange[] mkpiTempRange)
        {
            // Same flow as AddSKpiTemplate with template_type 2; range rows carry a counter ID and
            // name in place of a colour.
            string tempID = GetMaxID();
            try
            {
                string sql = "insert into mod_commongis_kpi_template(template_id,template_name,template_type,color_value,user_id,is_system) values(" + tempID
                                                          + ",'" + EscapeSql(mkpiTemplate.TemplateName) + "',2,"
                                                          + mkpiTemplate.ColorValue + ","
                                                          + "'" + EscapeSql(mkpiTemplate.UserID) + "',"
                                                          + mkpiTemplate.IsSystem + ")";
                int result = AdoNetHelper.Instance.DoExecute(sql);
                if (result == 0)
                    return new ActionResult(false, false, "添加失败！");




                for (int i = 0; i < mkpiTempRange.Length; i++)
                {
                    string sql2 = "insert into mod_commongis_kpi_temprange(template_id,range_id,counter_id,counter_name,min_value,max_value) values("
                        + tempID + "," + mkpiTempRange[i].RangeID + ",'" + EscapeSql(mkpiTempRange[i].CounterID) + "','" + EscapeSql(mkpiTempRange[i].CounterName) + "'," + mkpiTempRange[i].MinValue + "," + mkpiTempRange[i].MaxValue + ")";
                    int result2 = AdoNetHelper.Instance.DoExecute(sql2);
                    if (result2 == 0)
                    {
                        AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_template where template_id=" + tempID);
                        AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_temprange where template_id=" + tempID);
                        return new ActionResult(false, false, "添加失败！");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_template where template_id=" + tempID);
                AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_temprange where template_id=" + tempID);
                return new ActionResult(false, false, "添加失败！");
            }
            return new ActionResult(true, true, "添加成功！");
        }
        /// <summary>
        /// 获取当前最大的模板ID
        /// </summary>
        /// <returns></returns>
        private static string GetMaxID()
        {
            // max(template_id)+1 is NULL on an empty table, which reads back as "" and becomes
            // "1"; with a highest ID of 7 the result is "8".
            DataTable dt = AdoNetHelper.Instance.QueryDataTable("select max(template_id)+1 from mod_commongis_kpi_template ");
            foreach (DataRow dr in dt.Rows)
            {
                if (dr[0].ToString() == "") return "1";
                return dr[0].ToString();
            }
            return "1";
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(object value)
        {
            // Doubling single quotes lets a value sit inside a '...' SQL literal: O'Neil becomes
            // O''Neil. A null value gives an empty string.
            if (value == null) return string.Empty;
            return value.ToString().Replace("'", "''");
        }
        /// <summary>
        /// 更新单点阀值模板
        /// </summary>
        /// <param name="skpiTemplate">单点阀值模板</param>
        /// <param name="skpiTempRange">单点阀值模板阀值范围</param>
        /// <returns></returns>
        public static ActionResult UpdateSKpiTemplate(SKpiTemplate skpiTemplate, SKpiTempRange[] skpiTempRange)
        {
            try
            {
                // The header row is matched by skpiTemplate.TemplateID; if no row is updated,
                // failure is returned before the ranges are touched.
                string sql = "update mod_commongis_kpi_template set template_name='" + EscapeSql(skpiTemplate.TemplateName) + "',template_type=1,counter_id='" + EscapeSql(skpiTemplate.CounterID) + "',counter_name='"
                    + EscapeSql(skpiTemplate.CounterName) + "',range_num=" + skpiTemplate.RangeNum + ",user_id='" + EscapeSql(skpiTemplate.UserID) + "',is_system=" + skpiTemplate.IsSystem + " where template_id=" + skpiTemplate.TemplateID;
                int result = AdoNetHelper.Instance.DoExecute(sql);
                if (result == 0)
                    return new ActionResult(false, false, "修改失败！");

                // All stored ranges of the template are deleted and the given ones inserted, so
                // the array replaces the stored set; an empty array leaves the template with no
                // ranges.
                AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_temprange where template_id=" + skpiTemplate.TemplateID);
                for (int i = 0; i < skpiTempRange.Length; i++)
                {
                    // Each range row is written with its own TemplateID, not the header's, so
                    // callers must set it to the template being updated.
                    string sql2 = "insert into mod_commongis_kpi_temprange(template_id,range_id,color_value,min_value,max_value) values("
                        + skpiTempRange[i].TemplateID + "," + skpiTempRange[i].RangeID + "," + skpiTempRange[i].ColorValue + "," + skpiTempRange[i].MinValue + "," + skpiTempRange[i].MaxValue + ")";
                    int result2 = AdoNetHelper.Instance.DoExecute(sql2);
                    // A failed insert returns failure after the delete has already run, so only
                    // the ranges inserted before it remain stored.
                    if (result2 == 0)
                        return new ActionResult(false, false, "修改失败！");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new ActionResult(false, false, "修改失败！");
            }
            return new ActionResult(true, true, "修改成功！");
        }
        /// <summary>
        /// 更新多点阀值模板
        /// </summary>
        /// <param name="mkpiTemplate">多点阀值模板</param>
        /// <param name="mkpiTempRange">多点阀值模板阀值范围</param>
        /// <returns></returns>
        public static ActionResult UpdateMKpiTemplate(MKpiTemplate mkpiTemplate, MKpiTempRange[] mkpiTempRange)
        {
            try
            {
                // Multi-template counterpart of UpdateSKpiTemplate: update the header, then delete
                // and reinsert every range row with the same ordering and failure rules.
                string sql = "update mod_commongis_kpi_template set template_name='" + EscapeSql(mkpiTemplate.TemplateName)
                    + "',template_type=2,color_value=" + mkpiTemplate.ColorValue + ",user_id='" + EscapeSql(mkpiTemplate.UserID) + "',is_system=" + mkpiTemplate.IsSystem + " where template_id=" + mkpiTemplate.TemplateID;
                int result = AdoNetHelper.Instance.DoExecute(sql);
                if (result == 0)
                    return new ActionResult(false, false, "修改失败！");

                AdoNetHelper.Instance.DoExecute("delete from mod_commongis_kpi_temprange where template_id=" + mkpiTemplate.TemplateID);
                for (int i = 0; i < mkpiTempRange.Length; i++)
                {
                    // As in the single version, each range row is written with
                    // mkpiTempRange[i].TemplateID, so that field must hold the template's ID.
                    string sql2 = "insert into mod_commongis_kpi_temprange(template_id,range_id,counter_id,counter_name,min_value,max_value) values("
                        + mkpiTempRange[i].TemplateID + "," + mkpiTempRange[i].RangeID + ",'" + EscapeSql(mkpiTempRange[i].CounterID) + "','" + EscapeSql(mkpiTempRange[i].CounterName) + "'," + mkpiTempRange[i].MinValue + "," + mkpiTempRange[i].MaxValue + ")";
                    int result2 = AdoNetHelper.Instance.DoExecute(sql2);
                    if (result2 == 0)
                        return new ActionResult(false, false, "修改失败！");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new ActionResult(false, false, "修改失败！");
            }
            return new ActionResult(true, true, "修改成功！");
        }
        /// <summary>
        /// 删除自定义阀值模板
        /// </summary>
        /// <param name="templateID">阀值模板ID</param>
        /// <returns></returns>
        public static ActionResult DeleteKpiTemplate(int templateID)
        {
            try
            {
                // Header and ranges are removed in two statements; success is reported whenever
                // neither throws, even when no row matched templateID.
                string sql = "delete from mod_commongis_kpi_template where template_id=" + templateID;
                AdoNetHelper.Instance.DoExecute(sql);
                sql = "delete from mod_commongis_kpi_temprange where template_id=" + templateID;
                AdoNetHelper.Instance.DoExecute(sql);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return new ActionResult(false, false, "删除失败！");
            }
            return new ActionResult(true, true, "删除成功！");
        }

        /// <summary>
        /// 按单点阀值模板获取数据
        /// </summary>
        /// <param name="objFilter">条件</param>
        /// <param name="counterID"></param>
        /// <param name="kpiRange">阀值范围</param>
        /// <param name="alysTime">时间</param>
        /// <returns></returns>
        public static MDataTable GetSKpiRangeData(ObjFilter objFilter, string counterID, KpiRange[] kpiRange, AlysTime alysTime)
        {
            // Runs one PmQuery per range and merges the rows, tagging each with that range's ID in
            // a rangeID column, so the result shows which range each value fell into.
            MDataTable dt;
            dt = new MDataTable();//存储数据


            try
            {
                BaseObject obj = CounterData.GetField(counterID);
                for (int i = 0; i < kpiRange.Length; i++)
                {
                    List<DataQueryColumn> dataQueryColumns = new List<DataQueryColumn>();
                    // The RangeID number is given as the column expression, so the query returns
                    // it as a constant under the name rangeID; "''" below likewise yields an empty
                    // lcName.
                    dataQueryColumns.Add(new DataQueryColumn(kpiRange[i].RangeID.ToString(), "rangeID", false));
                    dataQueryColumns.Add(new DataQueryColumn("oid", false));
                    dataQueryColumns.Add(new DataQueryColumn("''", "lcName", false));//邻区缺失为空
                    dataQueryColumns.Add(new DataQueryColumn(counterID, counterID, true));

                    // Ranges are half-open, MinValue <= field < MaxValue, so with ranges [0,50)
                    // and [50,100) a value of 50 falls only in the second and each row matches at
                    // most one range. The field name comes from CounterData.GetField's key passed
                    // through FieldCodeToName.
                    string envWhere = kpiRange[i].MinValue + "<=" + TablesManager.FieldCodeToName(obj.ObjectKey.ToString()) + " and " + TablesManager.FieldCodeToName(obj.ObjectKey.ToString()) + "<" + kpiRange[i].MaxValue;
                    string strWhere = Theme.CounterData.GetFilter(objFilter) + " and " + envWhere + " and " + alysTime.GetTimeWhere();
                    #region  自定义查询
                    PmQuery pmQuery = new PmQuery();
                    MDataTable dtResult = pmQuery.GetResult(dataQueryColumns.ToArray(), strWhere);
                    // An exception in any range ends the loop in the catch; rows merged from
                    // earlier ranges are still returned.
                    dt.Merge(dtResult);
                    #endregion
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return dt;

        }
        #region 单点阀值设置
        /// <summary>
        /// 单点阀值设置，无其他查询条件
        /// </summary>
        /// <param name="objFilter">网元筛选条件</param>
        /// <param name="counterID">指标ID</param>
        /// <param name="alysTime">时间段</param>
        /// <returns></returns>
        public static MDataTable GetSKpiRange(ObjFilter objFilter, string counterID, AlysTime alysTime)
        {
            // Same columns as GetSKpiRangeData but with an empty rangeID and no range condition,
            // so every value in the filter and time span is returned.
            MDataTable dt = new MDataTable();//存储数据

            try
            {

                List<DataQueryColumn> dataQueryColumns = new List<DataQueryColumn>();
                dataQueryColumns.Add(new DataQueryColumn("''", "rangeID", false)); dataQueryColumns.Add(new DataQueryColumn("oid", false));
                dataQueryColumns.Add(new DataQueryColumn("''", "lcName", false));//邻区缺失为空
                dataQueryColumns.Add(new DataQueryColumn(counterID, counterID, true));
                string strWhere = Theme.CounterData.GetFilter(objFilter) + "  and " + alysTime.GetTimeWhere();

                PmQuery pmQuery = new PmQuery();
                MDataTable dtResult = pmQuery.GetResult(dataQueryColumns.ToArray(), strWhere);
                dt.Merge(dtResult);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return dt;

        }

        /// <summary>
        /// 单点阀值设置，配合网元筛选条件
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterID"></param>
        /// <param name="alysTime"></param>
        /// <param name="levelID"></param>
        /// <returns></returns>
        public static MDataTable GetSKpiRange(ObjFilter objFilter, string counterID, AlysTime alysTime, string levelID)
        {
            // Builds the filter from DataQueryFilter objects rather than
            // Theme.CounterData.GetFilter, adding cell or BSC, carrier frequency and city
            // conditions from objFilter.
            MDataTable dt = new MDataTable();//存储数据
            try
            {
                List<DataQueryColumn> dataQueryColumns = new List<DataQueryColumn>();

                dataQueryColumns.Add(new DataQueryColumn("''", "rangeID", false));
                dataQueryColumns.Add(new DataQueryColumn("oid", false));
                dataQueryColumns.Add(new DataQueryColumn("''", "lcName", false));//邻区缺失为空
                dataQueryColumns.Add(new DataQueryColumn(counterID, counterID, true));

                PmQuery pmQuery = new PmQuery();
                List<DataQueryFilter> dataQueryFilters = new List<DataQueryFilter>();
                dataQueryFilters.Add(new DataQueryFilter("", alysTime));
                // Level L00604 matches cells by oid; any other level matches them by
                // related_sector.
                string strOIDName = levelID == "L00604" ? "oid" : "related_sector";
                // A non-null CellOid takes precedence, so the BSC list is then ignored; an empty
                // CellOid array adds no cell condition and still skips the BSC branch.
                if (objFilter.CellOid != null)
                {
                    if (objFilter.CellOid.Length == 1)
                    {
                        // A single cell is passed as one pre-quoted, escaped string; several cells
                        // are passed as the array.
                        dataQueryFilters.Add(new DataQueryFilter(strOIDName, "'" + EscapeSql(objFilter.CellOid[0]) + "'"));
                    }
                    else if (objFilter.CellOid.Length > 1)
                    {
                        dataQueryFilters.Add(new DataQueryFilter(strOIDName, objFilter.CellOid));
                    }
                }
                else if (objFilter.BscOid != null)
                {

                    for (int i = 0; i < objFilter.BscOid.Length; i++)
                    {
                        // The quoted values are written back into objFilter.BscOid, so the
                        // caller's array holds quoted strings after the call.
                        objFilter.BscOid[i] = "'" + EscapeSql(objFilter.BscOid[i]) + "'";
                    }
                    dataQueryFilters.Add(new DataQueryFilter(new string[] { "related_bsc" }, objFilter.BscOid));
                }
                // Only a positive carrier frequency adds a condition; null or 0 leaves all
                // frequencies in.
                if (objFilter.CarrFreq != null && objFilter.CarrFreq > 0)
                {
                    dataQueryFilters.Add(new DataQueryFilter("carr_freq ", objFilter.CarrFreq));
                }
                if (objFilter.CityID != null && objFilter.CityID.Length > 0)
                {
                    // Only the first city of objFilter.CityID is used as a condition.
                    int cityID = (int)objFilter.CityID[0];
                    dataQueryFilters.Add(new DataQueryFilter("city_id", cityID));
                }
                MDataTable dtResult = pmQuery.GetResult(dataQueryColumns.ToArray(), dataQueryFilters.ToArray());
                dt.Merge(dtResult);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return dt;

        }
        #endregion
        #region 多点阀值获取数据
        /// <summary>
        /// 获取配置多点阀值的列表，不含具体数值
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterIDs"></param>
        /// <param name="alysTime"></param>
        /// <param name="levelID"></param>
        /// <returns></returns>
        public static MDataTable GetMKpiRange(ObjFilter objFilter, string[] counterIDs, AlysTime alysTime, string levelID)
        {
            // Same filter building as the GetSKpiRange overload with levelID, with one value
            // column per counter in counterIDs and no threshold condition applied.
            MDataTable dt = new MDataTable();//存储数据
            try
            {
                List<DataQueryColumn> dataQueryColumns = new List<DataQueryColumn>();


                dataQueryColumns.Add(new DataQueryColumn("''", "rangeID", false));
                dataQueryColumns.Add(new DataQueryColumn("oid", false));
                dataQueryColumns.Add(new DataQueryColumn("''", "lcName", false));//邻区缺失为空
                foreach (string counterID in counterIDs)
                {
                    dataQueryColumns.Add(new DataQueryColumn(counterID, counterID, true));
                }

                PmQuery pmQuery = new PmQuery();
                List<DataQueryFilter> dataQueryFilters = new List<DataQueryFilter>();
                dataQueryFilters.Add(new DataQueryFilter("", alysTime));
                string strOIDName = levelID == "L00604" ? "oid" : "related_sector";
                if (objFilter.CellOid != null)
                {
                    if (objFilter.CellOid.Length == 1)
                    {
                        dataQueryFilters.Add(new DataQueryFilter(strOIDName, "'" + EscapeSql(objFilter.CellOid[0]) + "'"));
                    }
                    else if (objFilter.CellOid.Length > 1)
                    {
                        dataQueryFilters.Add(new DataQueryFilter(strOIDName, objFilter.CellOid));
                    }
                }
                else if (objFilter.BscOid != null)
                {

                    for (int i = 0; i < objFilter.BscOid.Length; i++)
                    {
                        // As in GetSKpiRange, the quoting is stored back into objFilter.BscOid.
                        objFilter.BscOid[i] = "'" + EscapeSql(objFilter.BscOid[i]) + "'";
                    }
                    dataQueryFilters.Add(new DataQueryFilter(new string[] { "related_bsc" }, objFilter.BscOid));
                }
                if (objFilter.CarrFreq != null && objFilter.CarrFreq > 0)
                {
                    dataQueryFilters.Add(new DataQueryFilter("carr_freq ", objFilter.CarrFreq));
                }
                if (objFilter.CityID != null && objFilter.CityID.Length > 0)
                {
                    int cityID = (int)objFilter.CityID[0];
                    dataQueryFilters.Add(new DataQueryFilter("city_id", cityID));
                }
                MDataTable dtResult = pmQuery.GetResult(dataQueryColumns.ToArray(), dataQueryFilters.ToArray());
                dt.Merge(dtResult);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return dt;

        }
        /// <summary>
        /// 获取多点阀值数据
        /// </summary>
        /// <param name="objFilter">筛选条件</param>
        /// <param name="mKpiRange">多点阀值列表</param>
        /// <param name="alysTime">时间段</param>
        /// <returns></returns>
        public static MDataTable GetMKpiRangeData(ObjFilter objFilter, MKpiRange[] mKpiRange, AlysTime alysTime)
        {
            // All counters' ranges are joined with "and", so a row is returned only when every
            // counter lies inside its own range at once; no rangeID column is produced.
            MDataTable dt = new MDataTable();//存储数据
            try
            {
                List<DataQueryColumn> dataQueryColumns = new List<DataQueryColumn>();


                string envWhere = "";
                dataQueryColumns.Add(new DataQueryColumn("oid", false));
                dataQueryColumns.Add(new DataQueryColumn("''", "lcName", false));//邻区缺失为空
                for (int i = 0; i < mKpiRange.Length; i++)
                {
                    // GetField supplies the field behind each counter ID; its ObjectKey goes
                    // through FieldCodeToName to give the column name used in the range condition.
                    BaseObject obj = CounterData.GetField(mKpiRange[i].CounterID);


                    dataQueryColumns.Add(new DataQueryColumn(mKpiRange[i].CounterID, mKpiRange[i].CounterID, true));
                    // Each range is half-open, MinValue <= field < MaxValue, and envWhere starts
                    // with " and ", so no separator is needed between GetFilter's text and it.
                    envWhere += " and " + mKpiRange[i].KpiRange.MinValue + "<=" + TablesManager.FieldCodeToName(obj.ObjectKey.ToString()) + " and " + TablesManager.FieldCodeToName(obj.ObjectKey.ToString()) + "<" + mKpiRange[i].KpiRange.MaxValue;


                }
                string strWhere = Theme.CounterData.GetFilter(objFilter) + envWhere + " and " + alysTime.GetTimeWhere();

                PmQuery pmQuery = new PmQuery();
                // dt is replaced by the query result rather than merged, so on an exception the
                // empty table created above is returned.
                dt = pmQuery.GetResult(dataQueryColumns.ToArray(), strWhere);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return dt;

        }
        #endregion
        /// <summary>
        /// 通过测量量名称集合获得指标名称集合
        /// </summary>
        /// <param name="counterExpStr">测量量的名称集合</param>
        /// <returns></returns>
        private static Hashtable GetCounter(string counterExpStr)
        {
            // Scans the text for each "MC" and takes the 15 characters starting there as one name,
            // storing every distinct name once as both key and value.
            Hashtable htArray = new Hashtable();
            for (int i = 0; i < counterExpStr.Length - 2; i++)
            {
                if (counterExpStr.Substring(i, 2) == "MC")
                {
                    string row = counterExpStr.Substring(i, 15);
                    if (htArray.Contains(row)) continue;
                    htArray.Add(row, row);
                }
            }
            return htArray;
        }

        /// <summary>
        /// 物理删除三级视图中指定网元或小区的数据
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="levelID"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public static ActionResult DeleteNeBaseData(string oid, string levelID, DateTime dateStamp)
        {
            // levelID L00604 selects ne_sector_c and L00603 ne_bts_c; only the row for this oid in
            // the dateStamp snapshot is removed, other dates stay.
            try
            {
                string tabeleName = string.Empty;
                if (levelID == "L00604")
                {
                    tabeleName = "ne_sector_c";
                }
                else if (levelID == "L00603")
                {
                    tabeleName = "ne_bts_c";
                }
                string sql = "delete from " + tabeleName + "  where oid ='" + EscapeSql(oid) + "'";

                sql += "  and  time_stamp = " + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                AdoNetHelper.Instance.DoExecute(sql);

            }
            catch (Exception err)
            {
                Console.WriteLine(err);
                // The failure result carries the exception message after a line break.
                return new ActionResult(false, false, "删除失败！\n" + err.Message);
            }
            return new ActionResult(true, true, "删除成功！");
        }

        /// <summary>
        ///  更新指定网元或小区的数据
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="levelID"></param>
        /// <param name="dateStamp"></param>
        /// <param name="updateContent"></param>
        /// <returns></returns>
        public static ActionResult UpdateNeBaseData(string oid, string levelID, DateTime dateStamp, string updateContent)
        {
            // levelID picks the table as in DeleteNeBaseData and only the dateStamp snapshot row
            // of this oid is changed.
            try
            {
                string tabeleName = string.Empty;
                if (levelID == "L00604")
                {
                    tabeleName = "ne_sector_c";
                }
                else if (levelID == "L00603")
                {
                    tabeleName = "ne_bts_c";
                }
                // updateContent is inserted as the SET clause exactly as given, so it must already
                // be valid SQL such as lc_name='X' with its own quoting; only the oid is escaped
                // here.
                string sql = "update " + tabeleName + "   set  " + updateContent + "  where oid ='" + EscapeSql(oid) + "'";

                sql += "  and  time_stamp = " + AdoNetHelper.Instance.GetDateExpression(dateStamp);
                AdoNetHelper.Instance.DoExecute(sql);

            }
            catch (Exception err)
            {
                Console.WriteLine(err);
                return new ActionResult(false, false, "更新网元或小区失败！");
            }
            return new ActionResult(true, true, "更新网元或小区成功！");
        }

        #endregion
    }
}
