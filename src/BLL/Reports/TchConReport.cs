/*
 * Builds the tables of a TCH congestion report from performance counters, carrier statistics,
 * drop-reason counters, parameter checks and alarms, all fetched through one ReportDS.
 * GetStatTable must run first: it creates the ReportDS, fills perfTable and narrows the shared
 * object filter's CellOid to the cells that returned data. GetTopNBlock then ranks cells from
 * perfTable, narrows CellOid again to the top N and rebuilds the ReportDS. The carrier, drop,
 * parameter and alarm queries called after it therefore cover only those cells. The filter field
 * is shared too, and GetCarrStatTable passes whatever filter text the last call left behind.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
using System.Data;
using RNOP.UIDS.CDMA.DAL.Reports;
using RNOP.UIDS.CDMA.Model.BaseData;
using System.Collections;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Reports
{
    /// <summary>
    /// VIPCustomer诊断-TCH拥塞
    /// </summary>
    public class TchConReport
    {
        #region 变量定义
        /// <summary>
        /// Cell-level counter rows from the first query in GetStatTable. GetTopNBlock ranks from
        /// it, so it stays null until GetStatTable finds a result table.
        /// </summary>
        private MDataTable perfTable;
        /// <summary>
        /// Filter text shared between calls. GetStatTable empties it, GetTopNBlock and GetDropRTopN
        /// set a threshold expression, and GetCarrStatTable passes the current value to its query.
        /// </summary>
        private string filter;
        /// <summary>
        /// Configuration columns handed to each ReportDS built in this class.
        /// </summary>
        private readonly string[] configField = new string[] { "oid", "lc_name", "related_bts", "related_bsc", "sector_no" };
        /// <summary>
        /// Created by GetStatTable and rebuilt whenever CellOid changes. Every other query method
        /// dereferences it, so calling them before GetStatTable throws NullReferenceException.
        /// </summary>
        private ReportDS tchConReportDs;

        /// <summary>
        /// Lower bound for (MC0060400000001 - MC0060400000002) / MC0060400000001 in the TopN
        /// filters. It is on a 0–1 scale, not the percentage stored in the result column.
        /// </summary>
        private double tchRateValue;
        /// <summary>
        /// Minimum MC0060400000033 value a row needs to pass the TopN filters.
        /// </summary>
        private double callAttCountValue;

        /// <summary>
        /// The reference never changes, but GetStatTable and GetTopNBlock overwrite its CellOid to
        /// scope later queries.
        /// </summary>
        private readonly ObjFilter currentObjFilter;
        private readonly AlysTime currentAlysTime;
        #endregion


        #region 构造函数
        /// <summary>
        /// TchConReport构造函数
        /// </summary>
        /// <param name="alysTime">分析时间</param>
        /// <param name="objFilter">对象过滤器</param>
        /// <param name="tchRate">Tch成功率门限</param>
        /// <param name="callAttCount">试呼阈值</param>
        public TchConReport(AlysTime alysTime, ObjFilter objFilter, double tchRate, double callAttCount)
        {
            // Only stores values. No query runs here, and tchConReportDs stays null until
            // GetStatTable.
            currentObjFilter = objFilter;
            currentAlysTime = alysTime;
            tchRateValue = tchRate;
            callAttCountValue = callAttCount;
        }
        #endregion
                

        #region 概览分析
        /// <summary>
        /// VIPCustomer诊断-系统级-TCH拥塞成功率小区汇总
        /// </summary>
        public MDataTable GetStatTable(double tchRate, double callAttCount)
        {
            IList<string> counterOidList = new List<string>();
            MDataTable value = new MDataTable();

            // In this method MC0060400000001 serves as the total and MC0060400000002 is subtracted
            // from it. MC0060400000033 is only checked for presence and summed.
            counterOidList.Add("MC0060400000001");
            counterOidList.Add("MC0060400000002");
            counterOidList.Add("MC0060400000033");

            // This first ReportDS uses the caller's filter as given; it is replaced once the
            // returned cell oids are known.
            tchConReportDs = new ReportDS(configField, (Share.Model.ObjFilterShare)currentObjFilter);
            // The query runs with no extra filter text. Later GetCarrStatTable calls reuse this
            // empty value unless GetTopNBlock or GetDropRTopN set another.
            filter = string.Empty;
            DataSet dsNewValue = tchConReportDs.PerfDataQuery(currentAlysTime, new string[] { "oid", "lc_name", "related_bsc", "sector_no" }, counterOidList, filter);

            if (dsNewValue != null)
            {
                if (dsNewValue.Tables.Count > 0)
                {
                    // Only the first result table is used. A table that is not an MDataTable
                    // leaves perfTable null, and the method returns the empty table created above.
                    perfTable = dsNewValue.Tables[0] as MDataTable;
                    if (perfTable != null)
                    {
                        //此处是针对扇区级无基站数据性能，将基站和扇区基表关联
                        Hashtable hash = new Hashtable();
                        // The Hashtable only tracks oids already seen, so oidArray holds each oid
                        // once, in first-seen order.
                        List<string> oidArray = new List<string>();
                        foreach (DataRow dr in perfTable.Rows)
                        {
                            if (!hash.Contains(dr["oid"].ToString()))
                            {
                                hash.Add(dr["oid"].ToString(), null);
                                oidArray.Add(dr["oid"].ToString());
                            }
                        }
                        // With no rows, CellOid keeps whatever value it had before.
                        if (oidArray.Count > 0)
                            currentObjFilter.CellOid = oidArray.ToArray();

                        // Rebuilt so that later queries are constructed from the filter narrowed
                        // to these cells.
                        tchConReportDs = new ReportDS(configField, (Share.Model.ObjFilterShare)currentObjFilter);

                        hash = null;

                        // If any of the three counter columns is missing, the empty MDataTable
                        // created above is returned.
                        if (perfTable.Columns.Contains("MC0060400000001") &&
                            perfTable.Columns.Contains("MC0060400000002") &&
                            perfTable.Columns.Contains("MC0060400000033"))
                        {
                            // Sums the three counters over all cells per start_time, giving one
                            // row per time slot.
                            value = perfTable.SelectGroupByInto("result",
                                "sum(MC0060400000001) MC0060400000001" +
                                ",sum(MC0060400000002) MC0060400000002" +
                                ",sum(MC0060400000033) MC0060400000033" +
                                ",start_time", string.Empty, "start_time");
                            value.Columns.Add("呼叫建立失败率", typeof(double));
                            if (value != null && value.Rows.Count > 0)
                            {
                                foreach (DataRow dr in value.Rows)
                                {
                                    double totalCall;
                                    double callFailCount;
                                    // The rate is (total - MC0060400000002) / total, rounded to
                                    // four places and then multiplied by 100: a total of 200 with
                                    // 10 gives 190/200 = 0.95, stored as 95. Rows keep DBNull when
                                    // a value is unparsable, the total is 0 or less, or
                                    // MC0060400000002 exceeds the total.
                                    if (BasicOperatorHelper.TryParse(dr["MC0060400000002"].ToString(), out callFailCount))
                                        if (BasicOperatorHelper.TryParse(dr["MC0060400000001"].ToString(), out totalCall))
                                            if (totalCall > 0)
                                            {
                                                if (totalCall - callFailCount >= 0)
                                                {
                                                    dr["呼叫建立失败率"] = Math.Round((totalCall - callFailCount) / totalCall, 4) * 100;
                                                }
                                            }
                                }
                            }
                        }
                    }
                }
            }
            return value;
        }
        #endregion

        #region 载波统计
        /// <summary>
        /// VIPCustomer诊断-系统级-TCH拥塞成功率小区汇总
        /// </summary>
        public MDataTable GetCarrStatTable()
        {
            // Stays null unless at least one table matches a vendor prefix; in that case the
            // method returns null.
            MDataTable result = null;
            string strManufacturer = string.Empty;
            IList<string> counterOidList = new List<string>();
            // The first pair feeds the perf_carr1x_c_tortavia_v3 tables and the second pair feeds
            // the perf_carr_c_hw_v6 tables; each table uses only its own pair.
            counterOidList.Add("MC0260888900139");
            counterOidList.Add("MC0260888900142");
            counterOidList.Add("MC0168888900001");//TCH指配请求
            counterOidList.Add("MC0168888900002");//TCH指配成功

            // Uses the shared filter field, so the rows depend on which of GetStatTable,
            // GetTopNBlock or GetDropRTopN ran last. They also depend on the CellOid of the last
            // ReportDS rebuild.
            DataSet dsNewValue = tchConReportDs.PerfDataQuery(currentAlysTime, new string[] { "oid", "lc_name", "related_bsc", "sector_no" }, counterOidList, filter);

            DataRow dr;
            if (dsNewValue != null && dsNewValue.Tables.Count > 0)
            {
                foreach (DataTable dt in dsNewValue.Tables)
                {
                    // Each result table is handled on its own, and vendor tables are recognised by
                    // table-name prefix.
                    if (dt is MDataTable)
                    {
                        MDataTable temp = null;
                        if (dt.TableName.StartsWith("perf_carr1x_c_tortavia_v3"))
                        {
                            dt.Columns.Add("连接失败次数", typeof(double));
                            double val1;
                            double val2;
                            foreach (object obj in dt.Rows)
                            {
                                dr = (DataRow)obj;
                                // The failure count is val1 - val2 only when val1 exceeds val2.
                                // For example, 50 and 47 give 3, while 47 and 50, or equal values,
                                // leave DBNull.
                                if (BasicOperatorHelper.TryParse(dr["MC0260888900139"].ToString(), out val1))
                                    if (BasicOperatorHelper.TryParse(dr["MC0260888900142"].ToString(), out val2))
                                        if (val1 > val2)
                                        {
                                            dr["连接失败次数"] = Math.Round(val1 - val2, 4);
                                        }
                            }
                            // Sums failures per carrier within each cell and BSC.
                            temp = (dt as MDataTable).SelectGroupByInto("result", "sum(连接失败次数) 连接失败次数,carr_id,related_bsc,oid", string.Empty, "carr_id, related_bsc, oid");
                            strManufacturer = "中兴";
                        }
                        // Tested independently of the previous prefix, not as an else branch. A
                        // perf_carr_c_hw_v6_3 table also matches this prefix.
                        if (dt.TableName.StartsWith("perf_carr_c_hw_v6"))
                        {
                            dt.Columns.Add("连接失败次数", typeof(double));
                            double val1;
                            double val2;
                            foreach (object obj in dt.Rows)
                            {
                                dr = (DataRow)obj;
                                if (BasicOperatorHelper.TryParse(dr["MC0168888900001"].ToString(), out val1))
                                    if (BasicOperatorHelper.TryParse(dr["MC0168888900002"].ToString(), out val2))
                                        if (val1 > val2)
                                        {
                                            dr["连接失败次数"] = Math.Round(val1 - val2, 4);
                                        }
                            }
                            temp = (dt as MDataTable).SelectGroupByInto("result", "sum(连接失败次数) 连接失败次数,carr_id,related_bsc,oid", string.Empty, "carr_id, related_bsc, oid");
                            strManufacturer = "华为";
                        }
                        // The first non-null grouping becomes the result and later ones are merged
                        // into it, so rows from both vendors end up in one table.
                        if (result == null && temp != null)
                        {
                            result = temp;
                        }
                        else
                        {
                            if (temp != null)
                                result.Merge(temp);
                        }
                    }
                }
            }
            if (result != null)
            {
                // carr_freq is looked up per row from the sector's vendor and carr_id. A sector
                // not found by oid gets an empty string.
                result.Columns.Add(new DataColumn("carr_freq", typeof(string)));
                foreach (object obj in result.Rows)
                {
                    dr = (DataRow)obj;
                    CSector cell = CSector.GetById(dr["oid"].ToString());
                    dr["carr_freq"] = cell == null ? "" : CfgCarrFreqDefine.GetCarrFreqLists(cell.VendorId, null, Convert.ToInt32(dr["carr_id"]));
                }
                // The final grouping adds up the failures of every carrier that maps to the same
                // frequency text, across cells and vendors.
                return result.SelectGroupByInto("result", "sum(连接失败次数) 连接失败次数,carr_freq", string.Empty, "carr_freq");
            }
            else
                return null;
        }
        #endregion

        /// <summary>
        /// VIPCustomer诊断参数质量异常情况报表
        /// </summary>
        /// <returns>召测性能分析参数状态检测统计的结果集</returns>
        public MDataTable ParaValueCheck()
        {
            // Delegates to ParaStatusCheck for these MP parameter ids over oid and lc_name. The
            // check is scoped by the CellOid of the last ReportDS rebuild and needs GetStatTable
            // to have run.
            return tchConReportDs.ParaStatusCheck(currentAlysTime,
                                new string[] { "oid", "lc_name" },
                                new string[] { "MP0260502000005", "MP0260502000006",
                                "MP0260502000007", "MP0260502000008",
                                "MP0260502000009", "MP0260502000019",
                                "MP0260502000020", "MP0260502000021",
                                "MP0260502000022", "MP0260502000023",
                                "MP0260502000024" });
        }

        #region 掉话原因
        public MDataTable[] GetDropStat()
        {
            IList<string> counterOidList = new List<string>();
            // The MC02601008000xx counters belong to perf_carr1x_c_tortavia_v3 tables and the
            // MC01628004/5xxxxx ones to perf_carr_c_hw_v6_3 tables. Captions are set only on the
            // matching table.
            counterOidList.Add("MC0260100800007");
            counterOidList.Add("MC0260100800008");
            counterOidList.Add("MC0260100800009");
            counterOidList.Add("MC0260100800012");
            counterOidList.Add("MC0260100800013");
            counterOidList.Add("MC0162800428233");
            counterOidList.Add("MC0162800428234");
            counterOidList.Add("MC0162800428235");
            counterOidList.Add("MC0162800428236");
            counterOidList.Add("MC0162800528239");
            counterOidList.Add("MC0162800528240");
            counterOidList.Add("MC0162800528241");
            counterOidList.Add("MC0162800528242");
            string strManufacturer = "";
            // Passes an empty filter instead of the shared field, so only CellOid limits the rows.
            DataSet dsNewValue = tchConReportDs.PerfDataQuery(currentAlysTime, new string[] { "oid", "lc_name", "related_bsc", "sector_no" }, counterOidList, string.Empty);
            List<MDataTable> dt1 = new List<MDataTable>();
            foreach (DataTable dt in dsNewValue.Tables)
            {
                // Captions set here become the Name values in SumTable, which prefers Caption over
                // ColumnName.
                if (dt.TableName.StartsWith("perf_carr1x_c_tortavia_v3"))
                {
                    dt.Columns["MC0260100800007"].Caption = "普通呼叫外部中断";
                    dt.Columns["MC0260100800008"].Caption = "普通呼叫拥塞";
                    dt.Columns["MC0260100800009"].Caption = "普通呼叫其它原因";
                    dt.Columns["MC0260100800012"].Caption = "软切换呼叫外部中断";
                    dt.Columns["MC0260100800013"].Caption = "软切换呼叫拥塞";
                    strManufacturer = "中兴";
                }
                if (dt.TableName.StartsWith("perf_carr_c_hw_v6_3"))
                {
                    dt.Columns["MC0162800428233"].Caption = "A1接口失败次数-CS ";
                    dt.Columns["MC0162800428234"].Caption = "分配呼叫资源失败次数-CS";
                    dt.Columns["MC0162800428235"].Caption = "捕获反向业务信道前导失败次数";
                    dt.Columns["MC0162800428236"].Caption = "A1接口失败次数";
                    dt.Columns["MC0162800528239"].Caption = "业务信道信令交互失败次数";
                    dt.Columns["MC0162800528240"].Caption = "分配呼叫资源失败次数";
                    dt.Columns["MC0162800528241"].Caption = "捕获反向业务信道前导失败次数";
                    dt.Columns["MC0162800528242"].Caption = "业务信道信令交互失败次数";
                    strManufacturer = "华为";
                }
                // Empty tables are skipped, so the array can hold fewer entries than the DataSet
                // has tables, or none at all.
                if (dt.Rows.Count > 0)
                {
                    // Produces one Name/Value table per result table, named after the vendor
                    // label.
                    dt1.Add(SumTable(dt as MDataTable, strManufacturer));
                }
            }
            return dt1.ToArray();
        }

        public List<MDataTable> GetDropRTopN(int n)
        {
            // Collects one ranked table for each MC column of each vendor table.
            List<MDataTable> result = new List<MDataTable>();
            IList<string> counterOidList = new List<string>();
            counterOidList.Add("MC0260100800007");
            counterOidList.Add("MC0260100800008");
            counterOidList.Add("MC0260100800009");
            counterOidList.Add("MC0260100800012");
            counterOidList.Add("MC0260100800013");
            counterOidList.Add("MC0162800428233");
            counterOidList.Add("MC0162800428234");
            counterOidList.Add("MC0162800428235");
            counterOidList.Add("MC0162800428236");
            counterOidList.Add("MC0162800528239");
            counterOidList.Add("MC0162800528240");
            counterOidList.Add("MC0162800528241");
            counterOidList.Add("MC0162800528242");
            string strManufacturer = "";
            // Built from counter names returned by PlatPmCounterDef. With tchRate 0.9 and
            // callAttCount 100 the filter reads (A-B)/A>=0.9 and C>=100 and A>0, where A, B and C
            // are the names for MC0060400000001, MC0060400000002 and MC0060400000033.
            string strCarrCallDropRate = string.Format("({0}-{1})/{0}",
                                                         PlatPmCounterDef.GetPmName("MC0060400000001"),
                                                         PlatPmCounterDef.GetPmName("MC0060400000002"));
            filter = string.Format("{2}>={0} and {3}>={1} and {4}>0",
                                    tchRateValue,
                                    callAttCountValue,
                                    strCarrCallDropRate,
                                    PlatPmCounterDef.GetPmName("MC0060400000033"),
                                    PlatPmCounterDef.GetPmName("MC0060400000001"));
            // The expression above is stored only in the shared filter field, which
            // GetCarrStatTable passes to its query; this query uses an empty filter.
            DataSet dsNewValue = tchConReportDs.PerfDataQuery(currentAlysTime, new string[] { "oid", "lc_name", "related_bsc", "sector_no" }, counterOidList, string.Empty);
            List<MDataTable> dt1 = new List<MDataTable>();

            foreach (DataTable dt in dsNewValue.Tables)
            {
                if (dt.TableName.StartsWith("perf_carr1x_c_tortavia_v3"))
                {
                    dt.Columns["MC0260100800007"].Caption = "普通呼叫外部中断";
                    dt.Columns["MC0260100800008"].Caption = "普通呼叫拥塞";
                    dt.Columns["MC0260100800009"].Caption = "普通呼叫其它原因";
                    dt.Columns["MC0260100800012"].Caption = "软切换呼叫外部中断";
                    dt.Columns["MC0260100800013"].Caption = "软切换呼叫拥塞";
                    strManufacturer = "中兴";
                }
                if (dt.TableName.StartsWith("perf_carr_c_hw_v6_3"))
                {
                    dt.Columns["MC0162800428233"].Caption = "A1接口失败次数-CS ";
                    dt.Columns["MC0162800428234"].Caption = "分配呼叫资源失败次数-CS";
                    dt.Columns["MC0162800428235"].Caption = "捕获反向业务信道前导失败次数";
                    dt.Columns["MC0162800428236"].Caption = "A1接口失败次数";
                    dt.Columns["MC0162800528239"].Caption = "业务信道信令交互失败次数";
                    dt.Columns["MC0162800528240"].Caption = "分配呼叫资源失败次数";
                    dt.Columns["MC0162800528241"].Caption = "捕获反向业务信道前导失败次数";
                    dt.Columns["MC0162800528242"].Caption = "业务信道信令交互失败次数";
                    strManufacturer = "华为";
                }
                // Every column whose name starts with MC gets its own ranked table, including
                // counters that were given no caption above.
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dc.ColumnName.StartsWith("MC") && dt.TableName.StartsWith("perf_carr1x_c_tortavia_v3"))
                    {
                        // Converts the whole vendor table for each column, then sums that single
                        // counter per oid and lc_name.
                        MDataTable dataTable = MDataTable.TableToMTable(dt);
                        dataTable = dataTable.SelectGroupByInto("", string.Format("sum({0}) {0},oid,lc_name", dc.ColumnName),
                            string.Empty, "oid,lc_name");
                        // Keeps the n cells with the largest summed counter, in descending order.
                        dataTable = dataTable.Top(n, dc.ColumnName + " DESC");
                        // The vendor label becomes the table name so callers can tell the ranked
                        // tables apart.
                        dataTable.TableName = "中兴";
                        // Drops rows whose first column (the summed counter, listed first in the
                        // select text) is 0 or DBNull. This runs after Top, so n = 3 with sums 5,
                        // 0, 0 keeps one row. Decrementing i after RemoveAt rechecks the row that
                        // shifted into position i.
                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            if (dataTable.Rows[i][0].ToString() == "0" || dataTable.Rows[i][0] == System.DBNull.Value)
                            {
                                dataTable.Rows.RemoveAt(i);
                                i--;
                            }
                        }
                        result.Add(dataTable);
                        dataTable = null;

                    }
                    // Same steps for the perf_carr_c_hw_v6_3 tables, labelled with the other
                    // vendor name.
                    if (dc.ColumnName.StartsWith("MC") && dt.TableName.StartsWith("perf_carr_c_hw_v6_3"))
                    {
                        MDataTable dataTable = MDataTable.TableToMTable(dt);
                        dataTable = dataTable.SelectGroupByInto("", string.Format("sum({0}) {0},oid,lc_name", dc.ColumnName),
           string.Empty, "oid,lc_name");
                        dataTable = dataTable.Top(n, dc.ColumnName + " DESC");
                        dataTable.TableName = "华为";
                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            if (dataTable.Rows[i][0].ToString() == "0" || dataTable.Rows[i][0] == System.DBNull.Value)
                            {
                                dataTable.Rows.RemoveAt(i);
                                i--;
                            }
                        }
                        result.Add(dataTable);
                        dataTable = null;
                    }
                }
                if (dt.Rows.Count > 0)
                {
                    dt1.Add(SumTable(dt as MDataTable, strManufacturer));
                }
            }
            return result;
        }
        /// <summary>
        /// 统计dt
        /// </summary>
        private static MDataTable SumTable(MDataTable table, string tableName)
        {
            // The vendor label becomes the table name, and each counter becomes one Name/Value
            // row.
            MDataTable result = new MDataTable(tableName);
            result.Columns.AddRange(new DataColumn[2] { new DataColumn("Name", typeof(string)), 
                new DataColumn("Value", typeof(double))});
            foreach (DataColumn col in table.Columns)
            {
                // Only MC columns of type double, int, float or decimal are summed. The
                // upper-casing also accepts lower-case prefixes, while other types such as long or
                // string are skipped.
                if (col.ColumnName.ToUpper().StartsWith("MC"))
                    if (col.DataType == typeof(double) || col.DataType == typeof(int)
                        || col.DataType == typeof(float) || col.DataType == typeof(decimal))
                    {
                        // Sums the column over all rows with no filter. DataColumn.Caption falls
                        // back to ColumnName when never set, so uncaptioned counters appear under
                        // their id.
                        object[] objs = table.Sum(new string[] { col.ColumnName }, string.Empty);
                        if (objs.Length > 0)
                            result.Rows.Add(new object[] { string.IsNullOrEmpty(col.Caption) ? col.ColumnName :
                                col.Caption, objs[0] });
                    }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// VIPCustomer诊断-系统级-TCH拥塞成功率小区TopN分析
        /// </summary>
        /// <param name="n">取前N条记录</param>
        public MDataTable GetTopNBlock(int n)
        {
            // Uses raw column ids because perfTable holds the counters under those ids, as checked
            // in GetStatTable.
            string strCallBuildFailureRate = string.Format("({0}-{1})/{0}",
                                                            "MC0060400000001",
                                                            "MC0060400000002");
            // With tchRate 0.95 and callAttCount 100 this gives MC0060400000001>0 and
            // (MC0060400000001-MC0060400000002)/MC0060400000001>=0.95 and MC0060400000033>=100.
            filter = string.Format("{4}>0 and {2}>={0} and {3}>={1} ",
                                    tchRateValue,
                                    callAttCountValue,
                                    strCallBuildFailureRate,
                                    "MC0060400000033", "MC0060400000001");

            // Depends on perfTable from GetStatTable; if that found no table, perfTable is null
            // and this call throws. Rows that pass the filter are summed per oid and lc_name.
            MDataTable returnValue = perfTable.SelectGroupByInto("result",
                "oid, lc_name, sum(MC0060400000001) MC0060400000001" +
                ",sum(MC0060400000002) MC0060400000002",
                filter,
                "oid,lc_name");
            if (returnValue != null)
            {
                // Uses the same percentage as GetStatTable: 200 and 10 give 95. A total of 0 or an
                // unparsable value leaves DBNull.
                returnValue.Columns.Add("呼叫建立失败率", typeof(double));
                foreach (DataRow dr in returnValue.Rows)
                {
                    double totalCall;
                    double callFailCount = 0;
                    if (BasicOperatorHelper.TryParse(dr["MC0060400000001"].ToString(), out totalCall))
                        if (BasicOperatorHelper.TryParse(dr["MC0060400000002"].ToString(), out callFailCount))
                            if (totalCall > 0)
                            {
                                dr["呼叫建立失败率"] = Math.Round((totalCall - callFailCount) / totalCall, 4) * 100;
                            }
                }

            }
            if (returnValue != null && returnValue.Rows.Count > 0)
            {
                // Keeps the n cells with the highest percentage.
                returnValue = returnValue.Top(n, "呼叫建立失败率 desc");

                //缺少OID导致不能查性能，这里需要重新取下
                List<string> strOids = new List<string>();
                // Gathers the distinct oids of the top cells, in rank order, with the Hashtable
                // tracking those already added.
                Hashtable ht = new Hashtable();
                foreach (DataRow dr in returnValue.Rows)
                {
                    if (!ht.Contains(dr["oid"].ToString()))
                    {
                        strOids.Add(dr["oid"].ToString());
                        ht.Add(dr["oid"].ToString(), dr["oid"].ToString());
                    }
                }
                // Narrows CellOid to the ranked cells and rebuilds the ReportDS, so the carrier,
                // drop, parameter and alarm queries called afterwards cover only these cells. When
                // no row passes, this block is skipped and the previous scope stays.
                if (strOids.Count > 0)
                    currentObjFilter.CellOid = strOids.ToArray();

                tchConReportDs = new ReportDS(configField, (Share.Model.ObjFilterShare)currentObjFilter);
                returnValue.SetupCaptions("ne_sector_c");
            }
            return returnValue;
        }

        /// <summary>
        /// 告警数量
        /// </summary>
        public MDataTable AlarmCount()
        {
            // Returns alarm info for the analysis time, scoped by the CellOid the latest ReportDS
            // was built with. It needs GetStatTable to have run first.
            return tchConReportDs.GetAlarmInfo(currentAlysTime);
        }
    }
}
