/*
 * Reads the parameter-change metadata tables (mod_datachange_data and mod_datachange_para) and
 * uses them to build SQL against per-item data tables. Two lazily filled static hashtables cache
 * data IDs to their tables and "dataID+field" keys to display names. CheckParaFields consults the
 * second cache to reject unknown field names before they are spliced into SELECT lists. The result
 * queries pick object IDs from the filter through GetFilterIsUseMiddleTable, falling back to city
 * IDs. They write those IDs into a temporary middle table, join it against the item's table, and
 * delete it after filling.
 */
using System;
using System.Data;
using System.Text;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.DataMgr
{
    public class DataAlysQuery
    {
        /// <summary>
        /// Cache from the data_id string to a BaseObject built from table_name and data_name. It is
        /// null until the first GetDataType call and then loaded once for the process.
        /// </summary>
        private static MHashtable hashDataType;
        /// <summary>
        /// Cache from data_id concatenated with field_name to para_name. It is filled once by
        /// GetParaName and is shared by CheckParaFields and GetDataChangeTrack.
        /// </summary>
        private static MHashtable hashParaName;

        /// <summary>
        /// 获得参数基本数据表所有项
        /// </summary>
        /// <returns>基本项表结果</returns>
        public static MDataTable GetBaseDataTypes()
        {
            MDataTable dt = new MDataTable("DTDataTypes");
            // Base items are the rows with data_type=2. Only valid rows are returned, in order_id
            // order.
            AdoNetHelper.Instance.Fill(
                "select data_id, data_name, objlevel_id "
                + "from mod_datachange_data where data_type=2 "
                + "and is_valid=1 order by order_id", dt);
            dt.SetupCaptions();

            return dt;
        }

        /// <summary>
        /// 特定厂商，版本
        /// </summary>
        /// <param name="vendorID">厂商</param>
        /// <param name="versionID">版本号</param>
        /// <returns>参数项表结果</returns>
        public static MDataTable GetParaDataTypes(int vendorID, int versionID)
        {
            MDataTable dt = new MDataTable("DTDataTypes");
            // Parameter items are the data_type=3 rows for one vendor and version. The integer IDs
            // are formatted straight into the SQL.
            string strSql = string.Format(
                "select data_id, data_name, objlevel_id "
                + "from mod_datachange_data where data_type=3 and vendor_id={0} "
                + "and version_id={1} and is_valid=1 order by order_id"
                , vendorID, versionID);
            AdoNetHelper.Instance.Fill(strSql, dt);
            dt.SetupCaptions();
            return dt;
        }

        /// <summary>
        /// 根据数据ID获得其选择的参数
        /// </summary>
        /// <param name="dataID">数据ID</param>
        /// <returns>参数项表结果</returns>
        public static MDataTable GetCompPara(int dataID)
        {
            MDataTable dt = new MDataTable("CompParaList");
            // Returns the valid parameter name/field pairs for one data item, in their configured
            // order.
            string strSql = string.Format(
                "select para_name, field_name from mod_datachange_para where data_id={0} "
                + " and is_valid=1 order by order_id"
                , dataID);
            AdoNetHelper.Instance.Fill(strSql, dt);
            dt.SetupCaptions();
            return dt;
        }

        /// <summary>
        /// 特定厂商，版本，级别
        /// </summary>
        /// <param name="vendorID">厂商</param>
        /// <param name="versionID">版本号</param>
        /// <param name="levelID">级别</param>
        /// <returns>参数项表结果</returns>
        public static MDataTable GetCompPara(int vendorID, int versionID, string levelID)
        {
            MDataTable dt = new MDataTable("CompParaList");
            // Joins each valid data_type=3 item with its valid parameters for the vendor, version
            // and object level. The level string is quote-escaped because it is placed inside a
            // SQL literal.
            string strSql = " select a.data_id dataID,a.data_name dataName,"
                            + "b.para_name paraName, b.field_name fieldName "
                            + " from mod_datachange_data a,mod_datachange_para b "
                            + " where a.data_id=b.data_id and a.data_type=3 "
                            + " and b.is_valid=1 and a.is_valid=1"
                            + " and a.vendor_id=" + vendorID + " and a.version_id=" + versionID
                            + " and a.objlevel_id='" + EscapeSqlValue(levelID) + "' "
                            + " order by b.order_id ";
            AdoNetHelper.Instance.Fill(strSql, dt);
            dt.SetupCaptions();
            return dt;
        }
        /// <summary>
        /// 特定厂商，版本，级别，地市
        /// </summary>
        public static MDataTable GetCompPara(int vendorID, int versionID, string levelID, int cityID)
        {
            MDataTable dt = new MDataTable("CompParaList");
            string strSql = " select a.data_id dataID,a.data_name dataName,"
                            + "b.para_name paraName, b.field_name fieldName "
                            + " from mod_datachange_data a,mod_datachange_para b "
                            + " where a.data_id=b.data_id and a.data_type=3 "
                            + " and b.is_valid=1 and a.is_valid=1"
                            + " and a.vendor_id=" + vendorID + " and a.version_id=" + versionID
                            + " and a.objlevel_id='" + EscapeSqlValue(levelID) + "' "
                            + " order by b.order_id ";
            AdoNetHelper.Instance.Fill(strSql, dt);
            dt.SetupCaptions();
            return dt;
        }

        /// <summary>
        /// Builds the cache on first use from every parameter row, valid or not. Rows added to the
        /// table afterwards are not seen until the process restarts.
        /// </summary>
        public static MHashtable GetParaName()
        {
            // 构建Hash表，用于快速获取
            if (hashParaName == null)
            {
                hashParaName = new MHashtable();
                string sqlParaName = "select data_id,para_name, field_name from mod_datachange_para";

                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sqlParaName);
                foreach (DataRow dr in dt.Rows)
                {
                    // The key is the data_id text followed directly by the field name. For
                    // example, data 12 and field "rxlev" give the key "12rxlev".
                    hashParaName.Add(dr["data_id"].ToString() + dr["field_name"].ToString(),
                        dr["para_name"].ToString());
                }
            }
            return hashParaName;
        }

        /// <summary>
        /// 获取特定类型下的数据提取结果
        /// </summary>
        /// <param name="objFilter">对象过滤条件</param>
        /// <param name="dataID">数据ID</param>
        /// <param name="paraName">参数字段</param>
        /// <param name="dateTime">时间</param>
        /// <returns>数据提取结果表</returns>
        public static MDataTable GetDataChangeResult(
            ObjFilterShare objFilter, int dataID, string[] paraName, DateTime dateTime)
        {
            // Picks the first non-empty OID list in the filter's priority order. Null means no
            // object-level filter, and the city fallback below is tried instead.
            string[] objOid = GetFilterIsUseMiddleTable(objFilter);
            MDataTable dt = new MDataTable("DTDataChangeResult");
            try
            {
                // Throws ArgumentException for any field not registered for this data item. The
                // catch below turns that into an empty result table.
                CheckParaFields(dataID, paraName);
                MHashtable hashDataType = GetDataType();
                // The BaseObject cached for this data ID supplies, through ObjectName, the table
                // that is selected from.
                BaseObject dataTable = (BaseObject)hashDataType[dataID.ToString()];
                string str = "";
                // Builds the tail of the SELECT list. For example, {"a","b"} becomes ",a,b", which
                // follows the key columns; an empty array adds nothing.
                for (int i = 0; i < paraName.Length; i++)
                {
                    str += "," + paraName[i];
                }
                // The comma-separated key column list configured for this item leads the SELECT
                // list.
                string keylist = getModDataChangeData(dataID);
                string strMiddleTable;
                string strSql;

                if (objOid != null)
                {
                    // Stores the chosen OIDs in a temporary table column named cellOid so the
                    // query joins them instead of using a long IN list.
                    strMiddleTable = AdoNetHelper.Instance.SaveMiddleTempTable(objOid, "cellOid", "tableObj");

                    strSql = "select " + keylist + " " + str + " from " + dataTable.ObjectName + " a ,"
                       + strMiddleTable + " m where a.oid=m.cellOid and time_stamp="
                       + (AdoNetHelper.Instance.GetDateExpression(dateTime));

                    // Tables whose name starts with para_adj link to the sector through
                    // related_sector rather than oid, so the join condition is rewritten.
                    if (dataTable.ObjectName.ToLower().StartsWith("para_adj"))
                    {
                        strSql = strSql.Replace("a.oid=", "a.related_sector=");
                    }

                    AdoNetHelper.Instance.Fill(strSql, dt);
                    // The temporary table is removed only after Fill has read the joined rows.
                    AdoNetHelper.Instance.DeleteMiddleTempTable(strMiddleTable);
                }
                else
                {
                    // With no OID list, the query falls back to the filter's city IDs. If there
                    // are none either, no query runs and the table comes back empty.
                    if (objFilter.CityID != null && objFilter.CityID.Length > 0)
                    {
                        // The integer city IDs are turned into strings because the middle-table
                        // helper takes a string array.
                        objOid = GetFilterIsUseMiddleTableCityID(objFilter);
                        if (objOid != null)
                        {
                            strMiddleTable = AdoNetHelper.Instance.SaveMiddleTempTable(objOid, "city_idm", "tableObj");

                            strSql = "select " + keylist + " " + str + " from " + dataTable.ObjectName + " a ,"
                               + strMiddleTable + " m where a.city_id=m.city_idm and time_stamp="
                               + (AdoNetHelper.Instance.GetDateExpression(dateTime));

                            AdoNetHelper.Instance.Fill(strSql, dt);
                            AdoNetHelper.Instance.DeleteMiddleTempTable(strMiddleTable);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // Captions are set on both the filled and the empty path, so callers get the same
            // table either way.
            dt.SetupCaptions();
            return dt;
        }

        /// <summary>
        /// 获取特定类型下的数据提取结果
        /// </summary>
        /// <param name="objFilter">对象过滤条件</param>
        /// <param name="dataID">数据ID</param>
        /// <param name="paraName">参数字段</param>
        /// <param name="timeFilter">时间范围</param>
        /// <returns>数据提取结果表</returns>
        public static MDataTable GetDataChangeResult(
            ObjFilterShare objFilter, int dataID, string[] paraName, TimeFilter timeFilter)
        {
            // This overload differs from the single-date one in four ways. It also selects
            // time_stamp, filters on an inclusive start-to-end range, sorts by time ascending, and
            // returns an unnamed table without captions.
            MDataTable dt = new MDataTable();
            try
            {
                CheckParaFields(dataID, paraName);
                MHashtable hashDataType = GetDataType();
                BaseObject dataTable = (BaseObject)hashDataType[dataID.ToString()];
                string str = "";
                for (int i = 0; i < paraName.Length; i++)
                {
                    str += "," + paraName[i];
                }
                // Here the OID list is chosen after field validation, so an unknown field stops
                // the call before anything is touched.
                string[] objOid = GetFilterIsUseMiddleTable(objFilter);
                string keylist = getModDataChangeData(dataID);

                string strMiddleTable;
                string strSql;

                if (objOid != null)
                {
                    strMiddleTable = AdoNetHelper.Instance.SaveMiddleTempTable(objOid, "cellOid", "tableObj");

                    // Both range ends come from GetDateExpression, so the date literal format
                    // follows the database helper rather than this code.
                    strSql = "select " + keylist + ",time_stamp " + str + " from " + dataTable.ObjectName + " a ,"
                       + strMiddleTable + " m where a.oid=m.cellOid and time_stamp>="
                       + (AdoNetHelper.Instance.GetDateExpression(timeFilter.startTime)) + " and time_stamp<="
                       + (AdoNetHelper.Instance.GetDateExpression(timeFilter.endTime)) + "order by time_stamp asc";

                    if (dataTable.ObjectName.ToLower().StartsWith("para_adj"))
                    {
                        strSql = strSql.Replace("a.oid=", "a.related_sector=");
                    }
                    AdoNetHelper.Instance.Fill(strSql, dt);
                    AdoNetHelper.Instance.DeleteMiddleTempTable(strMiddleTable);
                }
                else
                {
                    if (objFilter.CityID != null && objFilter.CityID.Length > 0)
                    {
                        objOid = GetFilterIsUseMiddleTableCityID(objFilter);
                        if (objOid != null)
                        {
                            strMiddleTable = AdoNetHelper.Instance.SaveMiddleTempTable(objOid, "city_idm", "tableObj");

                            strSql = "select " + keylist + ",time_stamp " + str + " from " + dataTable.ObjectName + " a ,"
                               + strMiddleTable + " m where a.city_id=m.city_idm and time_stamp>="
                               + (AdoNetHelper.Instance.GetDateExpression(timeFilter.startTime)) + " and time_stamp<="
                               + (AdoNetHelper.Instance.GetDateExpression(timeFilter.endTime)) + "order by time_stamp asc";

                            AdoNetHelper.Instance.Fill(strSql, dt);
                            AdoNetHelper.Instance.DeleteMiddleTempTable(strMiddleTable);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return dt;
        }

        /// <summary>
        /// 获取数据变化追踪数据表
        /// </summary>
        /// <param name="oid">对象OID</param>
        /// <param name="dataID">数据ID</param>
        /// <param name="filedName">参数字段</param>
        /// <param name="timeFilter">时间范围</param>
        /// <returns>数据变化追踪数据表</returns>
        public static MDataTable GetDataChangeTrack(string oid, int dataID, string filedName,
            TimeFilter timeFilter)
        {

            // Unlike the result queries, this method has no catch: a lookup or query failure
            // reaches the caller.
            MHashtable hashDataType = GetDataType();
            BaseObject dataTable = (BaseObject)hashDataType[dataID.ToString()];
            MHashtable hashParaName = GetParaName();
            // A null or empty field name skips validation and makes paraValue a constant empty
            // string.
            if (!string.IsNullOrEmpty(filedName))
            {
                CheckParaFields(dataID, filedName);
            }
            string parametTable = string.Empty;
            // The oid argument is a comma-separated composite key whose parts line up by position
            // with the configured key columns. It must have at least as many parts as there are
            // key columns.
            string[] strobj = oid.Split(',');
            string keylist = getModDataChangeData(dataID);

            string[] keys = keylist.Split(',');
            StringBuilder sb = new StringBuilder();
            // Builds one equality per key column. For example, keys "oid,carrier" and oid "A1,3"
            // give "oid='A1' AND carrier='3'".
            for (int i = 0; i < keys.Length; i++)
            {
                // " AND " is added only once the builder is non-empty, so it goes between
                // conditions and never before the first.
                if (!string.IsNullOrEmpty(sb.ToString()))
                {
                    sb.Append(" AND ");
                }
                sb.Append(keys[i] + "='" + EscapeSqlValue(strobj[i]) + "'");
            }
            // The display name comes from the "dataID+field" cache. A non-empty name is known to
            // exist because it passed CheckParaFields above.
            if (filedName!=null)
            parametTable = filedName.Length > 0 ? hashParaName[dataID + filedName].ToString() : "";

            string sTime = AdoNetHelper.Instance.GetDateExpression(timeFilter.startTime);
            string eTime = AdoNetHelper.Instance.GetDateExpression(timeFilter.endTime);

            // lcName and paraName are selected as empty placeholders so the table has those
            // columns. paraName is filled in per row below.
            string strSql = "select oid,'' lcName,time_stamp, '' paraName ," + (string.IsNullOrEmpty(filedName) ? "''" : filedName) + " as paraValue "
                    + " from " + dataTable.ObjectName + " where  "
                    + sb.ToString() + " and time_stamp>=" + sTime + "and time_stamp<=" + eTime;

            MDataTable dt = new MDataTable("DTChangeTrack");

            AdoNetHelper.Instance.Fill(strSql, dt);
            // Every row tracks the same field, so each receives the same parameter display name.
            foreach (DataRow row in dt.Rows)
            {
                row["paraName"] = parametTable;
            }
            return dt;
        }

        /// <summary>
        /// 根据数据ID求对于数据表名称
        /// </summary>
        /// <param name="dataID"></param>
        /// <returns></returns>
        public static BaseObject GetDataName(int dataID)
        {
            // Reads the first matching row, so dataID must exist in mod_datachange_data. The
            // BaseObject is built from objlevel_id and data_name.
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(
                "select data_name, objlevel_id from mod_datachange_data where data_id=" + dataID);

            return new BaseObject(
                dt.Rows[0]["objlevel_id"].ToString(), dt.Rows[0]["data_name"].ToString());
        }

        /// <summary>
        /// Starts with " 1=1 " so each present filter can be appended as " and ...". Numeric IDs
        /// are joined unquoted. OID lists are escaped and joined with "','" inside quotes; for
        /// example, BscOid {"B1","B'2"} gives " and related_bsc in ('B1','B''2') ".
        /// </summary>
        public static string GetFilterString(ObjFilterShare objFilter)
        {
            string str = " 1=1 ";
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                str += string.Format(" and city_id in ({0}) ", BasicOperatorHelper.ArrayToSplitedString(objFilter.CityID, ","));
            }
            if (objFilter.VendorID != null && objFilter.VendorID.Length > 0)
            {
                str += string.Format(" and vendor_id in ({0}) ", BasicOperatorHelper.ArrayToSplitedString(objFilter.VendorID, ","));
            }
            if (objFilter.GeoAreaID != null && objFilter.GeoAreaID.Length > 0)
            {
                str += string.Format(" and geoarea_id in ({0}) ", BasicOperatorHelper.ArrayToSplitedString(objFilter.GeoAreaID, ","));
            }
            if (objFilter.DistrictID != null && objFilter.DistrictID.Length > 0)
            {
                str += string.Format(" and district_id in ({0}) ", BasicOperatorHelper.ArrayToSplitedString(objFilter.DistrictID, ","));
            }
            if (objFilter.MscOid != null && objFilter.MscOid.Length > 0)
            {
                str += string.Format(" and related_msc in ('{0}') ", BasicOperatorHelper.ArrayToSplitedString(EscapeSqlValues(objFilter.MscOid), "','"));
            }
            if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
            {
                str += string.Format(" and related_bsc in ('{0}') ", BasicOperatorHelper.ArrayToSplitedString(EscapeSqlValues(objFilter.BscOid), "','"));
            }
            if (objFilter.BtsOid != null && objFilter.BtsOid.Length > 0)
            {
                str += string.Format(" and related_bts in ('{0}') ", BasicOperatorHelper.ArrayToSplitedString(EscapeSqlValues(objFilter.BtsOid), "','"));
            }
            if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
            {
                str += string.Format(" and oid in ('{0}') ", BasicOperatorHelper.ArrayToSplitedString(EscapeSqlValues(objFilter.CellOid), "','"));
            }
            return str;
        }
        /// <summary>
        /// Checks Cell, Bts, Bsc, Msc, Carr, Sector and then Omc OIDs, and returns the filter's own
        /// array for the first non-empty one. Lists lower in the order are ignored when a higher
        /// one is present.
        /// </summary>
        public static string[] GetFilterIsUseMiddleTable(ObjFilterShare objFilter)
        {
            if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
                return objFilter.CellOid;
            else if (objFilter.BtsOid != null && objFilter.BtsOid.Length > 0)
                return objFilter.BtsOid;
            else if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                return objFilter.BscOid;
            else if (objFilter.MscOid != null && objFilter.MscOid.Length > 0)
                return objFilter.MscOid;
            else if (objFilter.CarrOid != null && objFilter.CarrOid.Length > 0)
                return objFilter.CarrOid;
            else if (objFilter.SectorOid != null && objFilter.SectorOid.Length > 0)
                return objFilter.SectorOid;
            else if (objFilter.OmcOid != null && objFilter.OmcOid.Length > 0)
                return objFilter.OmcOid;
            else
                return null;
        }
        /// <summary>
        /// Copies the city IDs into a new string array, or returns null when the filter has none.
        /// </summary>
        public static string[] GetFilterIsUseMiddleTableCityID(ObjFilterShare objFilter)
        {
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                String[] temCityid = new string[objFilter.CityID.Length];
                for (int i = 0; i < objFilter.CityID.Length; i++)
                {
                    temCityid[i] = objFilter.CityID[i].ToString();
                }
                return temCityid;
            }
            else
                return null;
        }
        /// <summary>
        /// Collects the distinct vendor/version pairs of the sectors matching the filter, keyed and
        /// valued as "vendor_version" (for example "3_12"). On error the message is printed and the
        /// pairs gathered so far are returned.
        /// </summary>
        public static MHashtable GetFilterVendor(ObjFilterShare objFilter)
        {
            MHashtable Vendor = new MHashtable();
            try
            {
                string strSql = objFilter.GetNeCellWhere();
                MDataTable dt = CDMA.DAL.BaseData.SectorData.GetSectorList(strSql);
                foreach (DataRow row in dt.Rows)
                {
                    string strMSIDAndVerID = row["vendor_id"].ToString() + "_" + row["version_id"].ToString();
                    // An already-seen pair is skipped, so each combination appears once.
                    if (Vendor.Contains(strMSIDAndVerID))
                    {
                    }
                    else
                    {
                        Vendor.Add(strMSIDAndVerID, strMSIDAndVerID);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[Theme.CounterData.cs]获取网元对象内小区所属厂商/版本出错！" + e.Message);
            }
            return Vendor;
        }
        /// <summary>
        /// Lazily loads every data item, valid or not, keyed by the data_id text.
        /// </summary>
        private static MHashtable GetDataType()
        {
            // 构建Hash表，用于快速获取
            if (hashDataType == null)
            {
                hashDataType = new MHashtable();
                string SqlOutPut = "select data_id,data_name,table_name from mod_datachange_data";

                DataTable dt = AdoNetHelper.Instance.QueryDataTable(SqlOutPut);
                foreach (DataRow dr in dt.Rows)
                {
                    hashDataType.Add(dr["data_id"].ToString(),
                        new BaseObject(dr["table_name"].ToString(), dr["data_name"].ToString()));
                }
            }
            return hashDataType;
        }
        public static string GetOidName(string oid, string levelID)
        {
            // Resolves an object's display name by its level through DataTrans.
            return BaseData.DataTrans.GetName(levelID, oid);
        }
        /// <summary>
        /// 初始化数据提取结果表
        /// </summary>
        /// <returns>数据提取结果表</returns>
        public static MDataTable GetDTChangeResult()
        {
            // Empty result layout that holds one original and one updated value per changed
            // parameter.
            return new MDataTable()
            {
                Columns = { { "dataID", typeof(Int32) },{"dataName", typeof(String) }, { "oid", typeof(string) },
		                    { "lcName", typeof(string) }, {"chgTypeID", typeof(Int32) },{"chgTypeName", typeof(string) },
		                    {"paraName",typeof(String)},{"fieldName", typeof(String)},{"primalVal",typeof(String)},{"updateVal",typeof(String)}}
            };
        }

        /// <summary>
        /// Variant with one value column per date. For example, 3 adds dateValue0, dateValue1 and
        /// dateValue2; zero or a negative count adds none.
        /// </summary>
        public static MDataTable GetDTChangeResult(int dateDifferent)
        {
            MDataTable dt = new MDataTable();
            dt.Columns.Add("dataID", typeof(Int32));
            dt.Columns.Add("dataName", typeof(String));
            dt.Columns.Add("oid", typeof(string));
            dt.Columns.Add("lcName", typeof(string));
            dt.Columns.Add("chgTypeID", typeof(Int32));
            dt.Columns.Add("chgTypeName", typeof(string));
            dt.Columns.Add("paraName", typeof(String));
            dt.Columns.Add("fieldName", typeof(String));
            for (int i = 0; i < dateDifferent; i++)
            {
                dt.Columns.Add("dateValue" + i.ToString(), typeof(string));
            }
            return dt;
        }

        /// <summary>
        /// 根据数据ID获取主键字段
        /// </summary>
        /// <returns></returns>
        public static string getModDataChangeData(int dataID)
        {
            // Returns key_fieldlist from the item's first row, or an empty string when the data ID
            // has no row.
            string result = string.Empty;

            MDataTable dt = new MDataTable();
            string strSql = "select * from mod_datachange_data where data_id=" + dataID + "";

            AdoNetHelper.Instance.Fill(strSql, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                result = dt.Rows[0]["key_fieldlist"].ToString();
            }
            return result;
        }

        /// <summary>
        /// Counts the distinct values a single field takes over the time range for the filtered
        /// objects. It reports true only for more than one value, so zero or one values and any
        /// caught error return false.
        /// </summary>
        public static bool IsHasDifferentValues(ObjFilterShare objFilter, int dataID, string paraField, TimeFilter timeFilter)
        {
            MDataTable dt = new MDataTable("DTDataChangeResult");
            try
            {
                CheckParaFields(dataID, paraField);
                MHashtable hashDataType = GetDataType();
                BaseObject dataTable = (BaseObject)hashDataType[dataID.ToString()];
                string[] objOid = GetFilterIsUseMiddleTable(objFilter);
                string keylist = getModDataChangeData(dataID);
                string strMiddleTable;
                string strSql;
                if (objOid != null)
                {
                    strMiddleTable = AdoNetHelper.Instance.SaveMiddleTempTable(objOid, "cellOid", "tableObj");

                    // Field names are validated before the call reaches here, since paraField is
                    // placed unquoted inside count(distinct ...).
                    strSql = "select count(distinct " + paraField + ") from " + dataTable.ObjectName + " a ,"
                       + strMiddleTable + " m where a.oid=m.cellOid and time_stamp>="
                       + (AdoNetHelper.Instance.GetDateExpression(timeFilter.startTime)) + " and time_stamp<="
                       + (AdoNetHelper.Instance.GetDateExpression(timeFilter.endTime));

                    if (dataTable.ObjectName.ToLower().StartsWith("para_adj"))
                    {
                        strSql = strSql.Replace("a.oid=", "a.related_sector=");
                    }
                    AdoNetHelper.Instance.Fill(strSql, dt);
                    AdoNetHelper.Instance.DeleteMiddleTempTable(strMiddleTable);
                }
                else
                {
                    if (objFilter.CityID != null && objFilter.CityID.Length > 0)
                    {
                        objOid = GetFilterIsUseMiddleTableCityID(objFilter);
                        if (objOid != null)
                        {
                            strMiddleTable = AdoNetHelper.Instance.SaveMiddleTempTable(objOid, "city_idm", "tableObj");

                            strSql = "select count(distinct " + paraField + ") from " + dataTable.ObjectName + " a ,"
                               + strMiddleTable + " m where a.city_id=m.city_idm and time_stamp>="
                               + (AdoNetHelper.Instance.GetDateExpression(timeFilter.startTime)) + " and time_stamp<="
                               + (AdoNetHelper.Instance.GetDateExpression(timeFilter.endTime));

                            AdoNetHelper.Instance.Fill(strSql, dt);
                            AdoNetHelper.Instance.DeleteMiddleTempTable(strMiddleTable);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // An empty table, as after a caught error or when no filter applied, counts as zero
            // distinct values.
            int i = dt.Rows.Count > 0 ? System.Convert.ToInt32(dt.Rows[0][0]) : 0;
            if (i > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each field must be non-null and registered under "dataID+field" in the parameter cache.
        /// The first failing field aborts with ArgumentException.
        /// </summary>
        private static void CheckParaFields(int dataID, params string[] fieldNames)
        {
            MHashtable paraNames = GetParaName();
            foreach (string field in fieldNames)
            {
                if (field == null || !paraNames.Contains(dataID + field))
                {
                    throw new ArgumentException("Unknown parameter field: " + field);
                }
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; for example,
        /// "O'Neil" becomes "O''Neil". Null passes through as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns a new escaped array and leaves the input array as it was.
        /// </summary>
        private static string[] EscapeSqlValues(string[] values)
        {
            string[] result = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = EscapeSqlValue(values[i]);
            }
            return result;
        }
    }
}
