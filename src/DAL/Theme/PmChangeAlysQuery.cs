/*
 * Reads performance counter data through PmQuery for chosen cells or a network scope and turns it
 * into per-oid reference values or change-analysis rows. GetReferenceTable queries oid plus the
 * counter as perf, with time, BSC and either explicit cell-oid or GetFilter scope filters, then
 * reduces rows per oid with GetAvg, GetMax or GetMin chosen by computeModeID. GetChangeResult with
 * a listener queries the counter, optional extra counters and literal placeholder columns,
 * returning an empty table rather than null. GetComputeModes lists the compute modes kept in the
 * configuration table.
 */
using System;
using System.Data;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to its assembly; every member is
    /// static.
    /// </summary>
    class PmChangeAlysQuery
    {
        /// <summary>
        /// 获取计算方式集合
        /// </summary>
        /// <returns></returns>
        public static List<BaseObject> GetComputeModes()
        {
            // Only rows flagged valid for the PmChangeAlys module are read, in order_id order.
            // Each row becomes a BaseObject built from item_text first and item_value second.
            List<BaseObject> lstBaseObj = new List<BaseObject>();
            string sql = "select item_value, item_text from mod_common_cfgdata where mod_name='PmChangeAlys' and is_valid=1 order by order_id";
            DataTable dtSource = AdoNetHelper.Instance.QueryDataTable(sql);
            BaseObject baseObj;
            foreach (DataRow dr in dtSource.Rows)
            {
                baseObj = new BaseObject(dr["item_text"].ToString(), dr["item_value"].ToString());
                lstBaseObj.Add(baseObj);
            }
            return lstBaseObj;

        }

        /// <summary>
        /// 根据选择的对象计算基准值 返回 对象OID 基准值
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterID">性能指标ID</param>
        /// <param name="computeModeID">计算方式</param>
        /// <param name="alysTime">时间段</param>
        /// <param name="timeType">1：日，2：忙时</param>
        /// <returns></returns>
        public static MHashtable GetReferenceTable(ObjFilter objFilter, string counterID, int computeModeID, AlysTime alysTime, string timeType, IJobProgressListener progressListener)
        {
            MHashtable resultTable = new MHashtable();
            List<DataQueryColumn> columns = new List<DataQueryColumn>();
            //筛选条件
            List<DataQueryFilter> lstFilter = new List<DataQueryFilter>();
            // A null time adds no time filter, leaving the query bounded only by the object
            // filters.
            if (alysTime != null)
                lstFilter.Add(new DataQueryFilter("", alysTime));

            // The counter column is named perf, and GetAvg, GetMax, GetMin and the final loop read
            // the oid and perf columns by those names.
            columns.Add(new DataQueryColumn("oid", false));
            columns.Add(new DataQueryColumn(counterID, "perf", true));
            if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
            {
                lstFilter.Add(new DataQueryFilter("related_bsc", objFilter.BscOid));
            }
            MDataTable dtSource = new MDataTable();
            MDataTable dt = new MDataTable();
            // For a non-null CellOid, one cell is filtered as a quoted literal and several as an
            // array. A non-null but empty array adds no oid filter, leaving only the time and BSC
            // filters, since GetFilter is not used on this path. A null CellOid uses GetFilter for
            // the whole scope.
            if (objFilter.CellOid != null)
            {
                //对选择的小区做查询
                if (objFilter.CellOid.Length == 1)//查询单条数据
                {
                    lstFilter.Add(new DataQueryFilter("oid", "'" + objFilter.CellOid[0] + "'"));
                }
                else if (objFilter.CellOid.Length > 1)
                {
                    lstFilter.Add(new DataQueryFilter("oid", objFilter.CellOid));
                }
                PmQuery query = new PmQuery(timeType);
                query.JobProgressListener = progressListener;
                dtSource = query.GetResult(columns.ToArray(), lstFilter.ToArray());
            }
            else
            {
                //对表进行查询
                GetFilter(lstFilter, objFilter);
                PmQuery query = new PmQuery(timeType);
                query.JobProgressListener = progressListener;
                dtSource = query.GetResult(columns.ToArray(), lstFilter.ToArray());
            }
            // A null query result yields an empty table, while an unknown computeModeID yields
            // null, so callers must handle both.
            if (dtSource == null)
                return resultTable;
            // 1 averages, 2 takes the maximum and 3 the minimum of each oid's values.
            switch (computeModeID)
            {
                case 1:
                    dt = GetAvg(dtSource);
                    break;
                case 2:
                    dt = GetMax(dtSource);
                    break;
                case 3:
                    dt = GetMin(dtSource);
                    break;
                default:
                    return null;
            }
            foreach (DataRow row in dt.Rows)
            {
                // Values are stored as strings, keyed by the trimmed oid that the grouping step
                // wrote.
                resultTable.Add(row["oid"].ToString(), row["perf"].ToString());
            }
            return resultTable;
        }

        #region 计算

        /// <summary>
        /// 按小区分组计算平均值
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private static MDataTable GetAvg(MDataTable dt)
        {
            // Sorting by oid makes each oid's rows adjacent, so a single pass can group them.
            dt = dt.Sort(" oid asc ");
            MDataTable newDt = new MDataTable();
            newDt.Columns.Add("oid", typeof(string));
            newDt.Columns.Add("perf", typeof(double));
            string oid = "";
            int num = 0;
            double val = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["oid"].ToString().Trim() == string.Empty)
                    continue;
                // The first non-blank row seeds the current oid. With sum 0 and count 0 it then
                // falls into the else branch and is added like any other row.
                if (oid.Trim() == string.Empty)
                {
                    oid = dt.Rows[i]["oid"].ToString().Trim();
                }
                // On an oid change, the finished group's average is written, then sum and count
                // restart from this row. For example, A 2, A 4, B 6 writes A 3 when B is reached.
                if (oid.Trim() != dt.Rows[i]["oid"].ToString().Trim())
                {
                    DataRow row = newDt.NewRow();
                    row["oid"] = oid.Trim();
                    val = val / num;
                    row["perf"] = Math.Round(val, 8);
                    newDt.Rows.Add(row);

                    oid = dt.Rows[i]["oid"].ToString().Trim();
                    val = ConvertToDB(dt.Rows[i]["perf"]);
                    num = 1;
                }
                else
                {
                    // A perf value that cannot be converted adds 0 but still raises the count,
                    // which lowers the average.
                    val = val + ConvertToDB(dt.Rows[i]["perf"]);
                    num++;
                }
                // The last row closes the open group, so in the example B is written as 6. Results
                // are rounded to eight decimals.
                if (i == dt.Rows.Count - 1)
                {
                    DataRow row = newDt.NewRow();
                    row["oid"] = oid.Trim();
                    val = val / num;
                    row["perf"] = Math.Round(val, 8);
                    newDt.Rows.Add(row);
                }
            }
            return newDt;
        }

        /// <summary>
        /// 取最大值
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private static MDataTable GetMax(MDataTable dt)
        {
            double max = 0;
            string oid = "";
            double val = 0;
            dt = dt.Sort(" oid asc ");
            MDataTable newDt = new MDataTable();
            newDt.Columns.Add("oid", typeof(string));
            newDt.Columns.Add("perf", typeof(double));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["oid"].ToString().Trim() == string.Empty)
                    continue;
                // The first non-blank row seeds both oid and max with its own value, so negative
                // values are handled. It then reaches the else branch and compares against itself,
                // which changes nothing.
                if (oid.Trim() == string.Empty)
                {
                    oid = dt.Rows[i]["oid"].ToString().Trim();
                    max = ConvertToDB(dt.Rows[i]["perf"]);
                }
                // On an oid change, the previous maximum is written and the new oid's first value
                // becomes the starting max. For example, A 5, A 7, B 3 gives A 7 and B 3.
                if (oid.Trim() != dt.Rows[i]["oid"].ToString().Trim())
                {
                    DataRow row = newDt.NewRow();
                    row["oid"] = oid.Trim();
                    row["perf"] = Math.Round(max, 8);
                    newDt.Rows.Add(row);
                    oid = dt.Rows[i]["oid"].ToString().Trim();
                    max = ConvertToDB(dt.Rows[i]["perf"]);
                }
                else
                {
                    val = ConvertToDB(dt.Rows[i]["perf"]);
                    if (val >= max)
                        max = val;
                }
                // The last row writes the open group, rounded to eight decimals like the others.
                if (i == dt.Rows.Count - 1)
                {
                    DataRow row = newDt.NewRow();
                    row["oid"] = oid.Trim();
                    row["perf"] = Math.Round(max, 8);
                    newDt.Rows.Add(row);
                }
            }
            return newDt;
        }

        /// <summary>
        /// 取最小值
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private static MDataTable GetMin(MDataTable dt)
        {
            // In this method max holds the running minimum.
            double max = 0;
            string oid = "";
            double val = 0;
            dt = dt.Sort(" oid asc ");
            MDataTable newDt = new MDataTable();
            newDt.Columns.Add("oid", typeof(string));
            newDt.Columns.Add("perf", typeof(double));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["oid"].ToString().Trim() == string.Empty)
                    continue;
                if (oid.Trim() == string.Empty)
                {
                    oid = dt.Rows[i]["oid"].ToString().Trim();
                    max = ConvertToDB(dt.Rows[i]["perf"]);
                }
                // The grouping is the same as in GetMax but keeps the smaller value: A 5, A 7, B 3
                // gives A 5 and B 3.
                if (oid.Trim() != dt.Rows[i]["oid"].ToString().Trim())
                {
                    DataRow row = newDt.NewRow();
                    row["oid"] = oid.Trim();
                    row["perf"] = Math.Round(max, 8);
                    newDt.Rows.Add(row);
                    oid = dt.Rows[i]["oid"].ToString().Trim();
                    max = ConvertToDB(dt.Rows[i]["perf"]);
                }
                else
                {
                    val = ConvertToDB(dt.Rows[i]["perf"]);
                    if (val <= max)
                        max = val;
                }
                if (i == dt.Rows.Count - 1)
                {
                    DataRow row = newDt.NewRow();
                    row["oid"] = oid.Trim();
                    row["perf"] = Math.Round(max, 8);
                    newDt.Rows.Add(row);
                }
            }
            return newDt;
        }

        private static double ConvertToDB(object obj)
        {
            try
            {
                return Convert.ToDouble(obj);
            }
            catch
            {
                return 0;
            }
        }

        #endregion

        /// <summary>
        /// 性能变化结果
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterID">IdAlis</param> 
        /// <param name="relationCounterIDs">IdAlis</param>
        /// <param name="alysTime">时间段</param>
        /// <param name="timeType">1：日，2：忙时</param>
        /// <returns></returns>
        public static MDataTable GetChangeResult(ObjFilter objFilter, string counterID, string[] relationCounterIDs, AlysTime alysTime, string timeType, IJobProgressListener progressListener)
        {
            MDataTable resultTable = new MDataTable();
            List<DataQueryColumn> columns = new List<DataQueryColumn>();
            //筛选条件
            List<DataQueryFilter> lstFilter = new List<DataQueryFilter>();
            if (alysTime != null)
                lstFilter.Add(new DataQueryFilter("", alysTime));

            // The columns with literal empty text or 0.0 are placeholders named lcName, the vendor
            // label, referenceValue, range and isException, selected as constants. Before any
            // extra counters, the counter is the only value column.
            columns.Add(new DataQueryColumn("oid", false));
            columns.Add(new DataQueryColumn("''", "lcName", false));
            columns.Add(new DataQueryColumn("''", "厂商", false));
            columns.Add(new DataQueryColumn("start_time", false));
            columns.Add(new DataQueryColumn("related_bsc", false));
            columns.Add(new DataQueryColumn("related_msc", false));
            columns.Add(new DataQueryColumn("district_id", false));
            columns.Add(new DataQueryColumn(counterID, true));
            columns.Add(new DataQueryColumn("0.0", "referenceValue", false));
            columns.Add(new DataQueryColumn("0.0", "range", false));
            columns.Add(new DataQueryColumn("''", "isException", false));

            if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
            {
                lstFilter.Add(new DataQueryFilter("related_bsc", objFilter.BscOid));
            }
            #region 根据条件查找
            // Each extra counter becomes another value column after the placeholders.
            if (relationCounterIDs != null && relationCounterIDs.Length > 0)
            {
                #region 监视指标
                foreach (string str in relationCounterIDs)
                {
                    columns.Add(new DataQueryColumn(str, true));
                }
                // With extra counters, only a selection of more than one cell takes the explicit
                // oid path. A single cell goes through GetFilter, which adds its oid as an array
                // filter.
                if (objFilter.CellOid != null && objFilter.CellOid.Length > 1)
                {
                    //对选择的小区做查询
                    if (objFilter.CellOid.Length == 1)//查询单条数据
                    {
                        lstFilter.Add(new DataQueryFilter("oid", "'" + objFilter.CellOid[0] + "'"));
                    }
                    else if (objFilter.CellOid.Length > 1)
                    {
                        lstFilter.Add(new DataQueryFilter("oid", objFilter.CellOid));
                    }
                    PmQuery query = new PmQuery(timeType);
                    query.JobProgressListener = progressListener;
                    resultTable = query.GetResult(columns.ToArray(), lstFilter.ToArray());
                }
                else
                {
                    //对表进行查询
                    GetFilter(lstFilter, objFilter);
                    PmQuery query = new PmQuery(timeType);
                    query.JobProgressListener = progressListener;
                    resultTable = query.GetResult(columns.ToArray(), lstFilter.ToArray());
                }
                #endregion   
            }
            else
            {
                #region 无监视指标
                // Without extra counters the split matches GetReferenceTable: any non-null CellOid
                // uses explicit oid filters, and a null one uses GetFilter.
                if (objFilter.CellOid != null)
                {
                    //对选择的小区做查询
                    if (objFilter.CellOid.Length == 1)//查询单条数据
                    {
                        lstFilter.Add(new DataQueryFilter("oid", "'" + objFilter.CellOid[0] + "'"));
                    }
                    else if (objFilter.CellOid.Length > 1)
                    {
                        lstFilter.Add(new DataQueryFilter("oid", objFilter.CellOid));
                    }
                    PmQuery query = new PmQuery(timeType);
                    query.JobProgressListener = progressListener;
                    resultTable = query.GetResult(columns.ToArray(), lstFilter.ToArray());
                }
                else
                {
                    //对表进行查询
                    GetFilter(lstFilter, objFilter);
                    PmQuery query = new PmQuery(timeType);
                    query.JobProgressListener = progressListener;
                    resultTable = query.GetResult(columns.ToArray(), lstFilter.ToArray());
                }
                #endregion
            }
            #endregion 根据条件查找
            // A null query result is replaced by a new empty table, so this overload never returns
            // null.
            if (resultTable == null)
            {
                resultTable = new MDataTable();
                return resultTable;
            }
            else
                return resultTable;
        }

        /// <summary>
        /// 绝对值方式
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterID"></param>
        /// <param name="referenceTime">基准时间段</param>
        /// <param name="computeModeID">计算指标</param>
        /// <param name="thresholdMin">最小幅度</param>
        /// <param name="thresholdMax">最大幅度</param>
        /// <param name="alysTime">数据提取时间</param>
        /// <returns></returns>
        public static MDataTable GetChangeResult(ObjFilter objFilter, string counterID, string[] relationCounterIDs, AlysTime referenceTime,
            int computeModeID, float thresholdMin, float thresholdMax, AlysTime alysTime)
        {
            MDataTable resultTable = new MDataTable();
            return resultTable;
        }

        /// <summary>
        /// 绝对值方式
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterID"></param>
        /// <param name="referenceValue">基准值</param>
        /// <param name="range">绝对幅度</param>
        /// <param name="alysTime">数据提取时间</param>
        /// <returns></returns>
        public static MDataTable GetChangeResult(ObjFilter objFilter, string counterID, string[] relationCounterIDs, float referenceValue, float range, AlysTime alysTime)
        {
            MDataTable resultTable = new MDataTable();
            return resultTable;
        }

        /// <summary>
        /// 绝对值方式(加减值方式)
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterID"></param>
        /// <param name="referenceValue">基准值</param>
        /// <param name="thresholdMin">最小值</param>
        /// <param name="thresholdMax">最大值</param>
        /// <param name="alysTime">数据提取时间</param>
        /// <returns></returns>
        public static MDataTable GetChangeResult(ObjFilter objFilter, string counterID, string[] relationCounterIDs,
            float referenceValue, float thresholdMin, float thresholdMax, AlysTime alysTime)
        {
            MDataTable resultTable = new MDataTable();
            return resultTable;
        }

        public static void GetFilter(List<DataQueryFilter> lstFilter, ObjFilter objFilter)
        {
            // Appends one filter for each scope property that is set. CityID, DistrictID and
            // GeoAreaID need only be non-null, the oid arrays must be non-empty, and CarrFreq must
            // be set and above 0. The list is changed in place, so filters the caller added
            // earlier, such as time or BSC, stay ahead of these.
            if (objFilter.CityID != null)
                lstFilter.Add(new DataQueryFilter("city_id", objFilter.CityID));//市
            if (objFilter.DistrictID != null)
                lstFilter.Add(new DataQueryFilter("district_id", objFilter.DistrictID));//分公司
            if (objFilter.GeoAreaID != null)
                lstFilter.Add(new DataQueryFilter("geoarea", objFilter.GeoAreaID));//地市
            if (objFilter.VendorID != null && objFilter.VendorID.Length > 0)
                lstFilter.Add(new DataQueryFilter("vendor_id", objFilter.VendorID));//厂商
            if (objFilter.MscOid != null && objFilter.MscOid.Length > 0)
                lstFilter.Add(new DataQueryFilter("related_msc", objFilter.MscOid));//MSC
            if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                lstFilter.Add(new DataQueryFilter("related_bsc", objFilter.BscOid));//BSC
            if (objFilter.BtsOid != null && objFilter.BtsOid.Length > 0)
                lstFilter.Add(new DataQueryFilter("related_bts", objFilter.BtsOid));//BTS
            if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
                lstFilter.Add(new DataQueryFilter("oid", objFilter.CellOid));//Cell
            if (objFilter.SectorOid != null && objFilter.SectorOid.Length > 0)
                lstFilter.Add(new DataQueryFilter("related_sector", objFilter.SectorOid));//sector
            if (objFilter.CarrFreq != null && objFilter.CarrFreq > 0)
                lstFilter.Add(new DataQueryFilter("carr_freq", objFilter.CarrFreq));//频点
        }
    }
}
