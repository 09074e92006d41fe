/*
 * Builds the data for a report that finds cells with high TCH call-drop rates. Each method queries
 * performance counters through a ReportDS and returns MDataTable results. GetStatTable must run
 * first: it creates the ReportDS and keeps the raw per-cell counter rows in _perfTable.
 * GetTopNBlock ranks cells from those rows, narrows the filter's CellOid to the top cells and
 * rebuilds the ReportDS, so later calls to ParaValueCheck, GetDropStat, GetDropRTopN and
 * AlarmCount cover only those cells. GetCarrStatTable replaces the ReportDS with one built from
 * the filter as it stands when it is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.DAL.Reports;
using RNOP.UIDS.CDMA.BLL.Reports;
using RNOP.UIDS.CDMA.Model.Conditions;
using System.Collections;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model;


namespace RNOP.UIDS.CDMA.BLL.Reports
{
    /// <summary>
    /// 网络整体质量-TCH掉话高的小区定位分析-报告
    /// </summary>
    public class TchDropReport
    {
        /// <summary>
        /// Configuration columns passed to every ReportDS this class creates.
        /// </summary>
        private readonly string[] _configField = new string[] { "oid", "lc_name", "related_bts", "related_bsc", "sector_no" };
        private readonly double _callAttCountValue;//发起次数
        private readonly AlysTime _currentAlysTime; //分析时间条件
        private readonly ObjFilter _currentObjFilter;//分析对象,
        private readonly double _tchRateValue;//掉话率
        /// <summary>
        /// Holds each oid already taken from the top-N table, so GetTopNBlock adds each cell to the
        /// filter only once.
        /// </summary>
        private Hashtable _hsOids;
        /// <summary>
        /// Unaggregated per-cell rows from GetStatTable's query. GetTopNBlock reads it, so it stays
        /// null until GetStatTable has found data.
        /// </summary>
        private MDataTable _perfTable;
        /// <summary>
        /// Recreated by GetStatTable, GetCarrStatTable and GetTopNBlock. ParaValueCheck,
        /// GetDropStat, GetDropRTopN and AlarmCount use it as it is and fail while it is still
        /// null.
        /// </summary>
        private ReportDS _tchDropReportDs;

        /// <summary>
        /// Only stores its arguments. No query runs and no ReportDS exists until one of the query
        /// methods is called.
        /// </summary>
        public TchDropReport(AlysTime alysTime,ObjFilter objFilter, double tchRate, double callAttCount)
        {
            _currentObjFilter = objFilter;
            _currentAlysTime = alysTime;
            _tchRateValue = tchRate;
            _callAttCountValue = callAttCount;
        }

        /// <summary>
        /// 获取总体掉话率统计结果表 
        /// </summary>
        /// <returns></returns>
        public MDataTable GetStatTable()
        {
            // MC0060400000020 and MC0060400000014 are the drop and attempt counts used for the
            // rate. MC0060400000019 is also fetched because GetTopNBlock later filters _perfTable
            // on it.
            IList<string> counterCodes = new List<string>();
            MDataTable ret = new MDataTable();
            counterCodes.Add("MC0060400000020");
            counterCodes.Add("MC0060400000019");
            counterCodes.Add("MC0060400000014");
            // Creating the ReportDS here makes it available to the methods that do not create
            // their own.
            _tchDropReportDs = new ReportDS(_configField, _currentObjFilter);
            string sqlCondition = string.Empty;
            DataSet ds = _tchDropReportDs.PerfDataQuery(_currentAlysTime, new string[] { "oid", "lc_name", "related_bsc", "sector_no" }, counterCodes, sqlCondition);
            decimal tchDropCount, tchAttempCount;
            // If any check below fails, the method returns the empty table created above, and
            // _perfTable may stay null.
            if (ds != null)
                if (ds.Tables.Count > 0)
                {
                    _perfTable = ds.Tables[0] as MDataTable;
                    if (_perfTable != null)
                    {
                        if (_perfTable.Columns.Contains("MC0060400000020") && _perfTable.Columns.Contains("MC0060400000014"))
                        {
                            // Sums both counters over all cells for each start_time, giving one
                            // network-wide row per time period.
                            ret = _perfTable.SelectGroupByInto("result", "sum(MC0060400000020) MC0060400000020,sum(MC0060400000014) MC0060400000014,start_time", string.Empty,
                                "start_time");
                            if (ret != null)
                            {
                                ret.Columns.Add("tch掉话率", typeof(double));
                                foreach (DataRow dr in ret.Rows)
                                {
                                    // A row whose counters do not parse, or whose attempt count is
                                    // 0, keeps a null rate instead of causing a division by zero.
                                    // Example: 37 drops over 1500 attempts gives 0.024666, which
                                    // rounds to 0.0247, and the row is stored as 2.47 percent.
                                    if (BasicOperatorHelper.TryParse(dr["MC0060400000020"].ToString(), out tchDropCount))
                                        if (BasicOperatorHelper.TryParse(dr["MC0060400000014"].ToString(), out tchAttempCount))
                                            if (tchAttempCount > 0)
                                                dr["tch掉话率"] = Math.Round((tchDropCount / tchAttempCount), 4) * 100;
                                }
                            }
                        }
                    }
                }

            return ret;
        }

        /// <summary>
        /// 获取载频掉话率统计结果表
        /// </summary>
        /// <returns></returns>
        public MDataTable GetCarrStatTable()
        {
            // Stays null if no table holds either counter, and the method then returns null.
            MDataTable carrStatTable = null;
            IList<string> counterCodes = new List<string>();
            // Each counter may come back in its own table, so every table in the DataSet is
            // examined.
            counterCodes.Add("MC0260888900039");
            counterCodes.Add("MC0168888900026");
            _tchDropReportDs = new ReportDS(_configField, _currentObjFilter);
            string sqlCondition = string.Empty;
            DataSet ds = _tchDropReportDs.PerfDataQuery(_currentAlysTime, new string[] { "oid", "lc_name", "related_bsc", "sector_no" }, counterCodes, sqlCondition);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    if (dt is MDataTable)
                    {
                        MDataTable tmpTab = null;
                        if (dt.Columns.Contains("MC0260888900039"))
                        {
                            // Sums the counter per carrier and BSC.
                            tmpTab = (dt as MDataTable).SelectGroupByInto("result", "sum(MC0260888900039) MC0260888900039,carr_id,related_bsc", string.Empty, "carr_id, related_bsc");
                            tmpTab.Columns["MC0260888900039"].Caption = "TCH掉话次数_语音";
                            // Both counters are renamed to the same column name, so Merge can
                            // stack the tables from different sources into a single column.
                            tmpTab.Columns["MC0260888900039"].ColumnName = "TCH掉话次数_语音";
                        }
                        if (dt.Columns.Contains("MC0168888900026"))
                        {
                            tmpTab = (dt as MDataTable).SelectGroupByInto("result", "sum(MC0168888900026) MC0168888900026,carr_id,related_bsc", string.Empty, "carr_id, related_bsc");
                            tmpTab.Columns["MC0168888900026"].Caption = "TCH掉话次数_语音";
                            tmpTab.Columns["MC0168888900026"].ColumnName = "TCH掉话次数_语音";
                        }
                        // The first non-null grouped table becomes the accumulator, and later ones
                        // are merged into it.
                        if (carrStatTable == null && tmpTab != null)
                            carrStatTable = tmpTab;
                        else
                        {
                            if (tmpTab != null)
                                carrStatTable.Merge(tmpTab);
                        }
                    }
                }
            }
            if (carrStatTable != null)
            {
                // A string column that receives whatever the frequency lookup returns for each
                // row.
                carrStatTable.Columns.Add(new DataColumn("carr_freq", typeof(string)));
                //获取小区频率
                foreach (DataRow row in carrStatTable.Rows)
                {
                    //为了保证载波频率的唯一，将载频号也作为查询条件，厂家取自所属BSC，保证不会出现多条记录
                    CBsc bsc = CBsc.GetById(row["related_bsc"].ToString());
                    // If the BSC is not found, the frequency is an empty string, so those rows are
                    // grouped together under "" in the final sum.
                    row["carr_freq"] = bsc == null ? "" : CfgCarrFreqDefine.GetCarrFreqLists(bsc.VendorId, null, Convert.ToInt32(row["carr_id"]));
                }
                // Adds up drops across carriers and BSCs that resolve to the same frequency,
                // giving one row per frequency.
                return carrStatTable.SelectGroupByInto("result", "sum(TCH掉话次数_语音) TCH掉话次数_语音,carr_freq", string.Empty, "carr_freq");
            }
            return null;
        }


        /// <summary>
        /// 查询参数状态正确性检查结果
        /// </summary>
        /// <returns></returns>
        public MDataTable ParaValueCheck()
        {
            // Checks eight parameter codes per oid and lc_name. The cell scope is whatever the
            // current ReportDS was built with.
            return _tchDropReportDs.ParaStatusCheck(_currentAlysTime, new string[] { "oid", "lc_name" },
                new string[] {"MP0260702600011","MP0260401500001",
                              "MP0260401500003","MP0260401500005","MP0260401500007","MP0260401700086","MP0260401700087","MP0260401700088" });
        }

        /// <summary>
        /// 获取掉话原因统计
        /// </summary>
        /// <returns></returns>
        public MDataTable[] GetDropStat()
        {
            // Both vendors' counter codes go in one query. Tables whose names carry the vendor
            // prefixes below decide which captions apply.
            IList<string> counterCodes = new List<string>();
            //中兴掉话统计日志（反向质量差）掉话次数（主导致掉话因素为坏帧导致掉话）,掉话次数（主导致掉话因素为反向无信号导致掉话）
            counterCodes.Add("MC0260102600006"); //MC0260102600006-中兴掉话统计日志（反向质量差）掉话次数（主导致掉话因素为坏帧导致掉话）
            counterCodes.Add("MC0260102600007"); //MC0260102600007,中兴掉话统计日志（反向质量差）掉话次数（主导致掉话因素为反向无信号导致掉话）
            //华为掉话分析日志掉话次数（Erasure帧多）,掉话次数（收不到反向帧）,掉话次数（Abis接口）,掉话次数（A2接口）,掉话次数（硬切换失败）,掉话次数（其他）
            counterCodes.Add("MC0162800628608");
            counterCodes.Add("MC0162800628609");
            counterCodes.Add("MC0162800628610");
            counterCodes.Add("MC0162800628611");
            counterCodes.Add("MC0162800628612");
            counterCodes.Add("MC0162800628613");
            counterCodes.Add("MC0162800628614");
            counterCodes.Add("MC0162800628615");
            counterCodes.Add("MC0162800628616");
            counterCodes.Add("MC0162800628617");
            counterCodes.Add("MC0162800628618");
            counterCodes.Add("MC0162800628619");
            // Grouped by oid, lc_name and related_bsc. Unlike the other queries, the DataSet is
            // used without a null check.
            DataSet ds = _tchDropReportDs.PerfDataQuery(_currentAlysTime, new string[] { "oid", "lc_name", "related_bsc" }, counterCodes, string.Empty);
            // Declared outside the loop, so a table that matches neither prefix keeps the previous
            // table's label, or "" if it is the first.
            string vendor = "";
            List<MDataTable> dts = new List<MDataTable>();
            foreach (DataTable dt in ds.Tables)
            {
                if(dt.TableName.StartsWith("perf_carr1x_c_tortavia_v3"))
                {
                    // SumTable uses these captions as the row names, so they become the labels
                    // shown for each sum.
                    dt.Columns["MC0260102600006"].Caption = "系统掉话";
                    dt.Columns["MC0260102600007"].Caption = "无线掉话";
                    vendor = "中兴";
                }
                    
                else if (dt.TableName.StartsWith("perf_carr_c_hw_v6_3"))
                {
                    dt.Columns["MC0162800628608"].Caption = "掉话次数(Erasure帧多)-CS-IS95";
                    dt.Columns["MC0162800628609"].Caption = "掉话次数(收不到反向帧)-CS-IS95";
                    dt.Columns["MC0162800628610"].Caption = "掉话次数(Abis接口)-CS-IS95";
                    dt.Columns["MC0162800628611"].Caption = "掉话次数(A2接口)-CS-IS95";
                    dt.Columns["MC0162800628612"].Caption = "掉话次数(硬切换失败)-CS-IS95";
                    dt.Columns["MC0162800628613"].Caption = "掉话次数(其它)-CS-IS95";
                    dt.Columns["MC0162800628614"].Caption = "掉话次数(Erasure帧多)-CS-IS2000";
                    dt.Columns["MC0162800628615"].Caption = "掉话次数(收不到反向帧)-CS-IS2000";
                    dt.Columns["MC0162800628616"].Caption = "掉话次数(Abis接口)-CS-IS2000";
                    dt.Columns["MC0162800628617"].Caption = "掉话次数(A2接口)-CS-IS2000";
                    dt.Columns["MC0162800628618"].Caption = "掉话次数(硬切换失败)-CS-IS2000";
                    dt.Columns["MC0162800628619"].Caption = "掉话次数(其它)-CS-IS2000";
                    vendor = "华为";
                }
                // Empty tables are skipped, so the array holds at most one summary per non-empty
                // table.
                if (dt.Rows.Count > 0)
                {
                    dts.Add(SumTable(dt as MDataTable, vendor));
                }
            }
            return dts.ToArray();
        }

        /// <summary>
        /// 获取各专题数据表TOP值
        /// </summary>
        /// <returns></returns>
        public List<MDataTable> GetDropRTopN(int n)
        {
            // Gets one table per counter column per vendor table. Example: a ZTE table with two MC
            // columns yields two top-N tables.
            List<MDataTable> mts = new List<MDataTable>();
            IList<string> counterCodes = new List<string>();
            counterCodes.Add("MC0260102600006"); 
            counterCodes.Add("MC0260102600007"); 
            string sqlCondition = string.Empty;
            // Only the first table of each query is kept, so ZTE counters come from the first
            // query and Huawei counters from the second.
            DataSet ds = _tchDropReportDs.PerfDataQuery(_currentAlysTime, new string[] { "oid", "lc_name","related_bsc" }, counterCodes, sqlCondition);
            IList<DataTable> dts = new List<DataTable>();
            if (ds != null && ds.Tables.Count > 0)
            {
                dts.Add(ds.Tables[0]);
            }
            // The list is reused, so it is cleared to make the second query request only the
            // Huawei codes.
            counterCodes.Clear();
            //华为掉话分析日志掉话次数（Erasure帧多）,掉话次数（收不到反向帧）,掉话次数（Abis接口）,掉话次数（A2接口）,掉话次数（硬切换失败）,掉话次数（其他）
            counterCodes.Add("MC0162800628608");
            counterCodes.Add("MC0162800628609");
            counterCodes.Add("MC0162800628610");
            counterCodes.Add("MC0162800628611");
            counterCodes.Add("MC0162800628612");
            counterCodes.Add("MC0162800628613");
            counterCodes.Add("MC0162800628614");
            counterCodes.Add("MC0162800628615");
            counterCodes.Add("MC0162800628616");
            counterCodes.Add("MC0162800628617");
            counterCodes.Add("MC0162800628618");
            counterCodes.Add("MC0162800628619");
            ds = _tchDropReportDs.PerfDataQuery(_currentAlysTime, new string[] { "oid", "lc_name", "related_bsc" }, counterCodes, sqlCondition);
            if (ds != null && ds.Tables.Count > 0)
            {
                dts.Add(ds.Tables[0]);
            }
            foreach (DataTable dt in dts)
            {
                // These captions are set on the source tables. The top-N tables below are
                // regrouped copies and keep only the counter's column name.
                if (dt.TableName.StartsWith("perf_carr1x_c_tortavia_v3"))
                {
                    dt.Columns["MC0260102600006"].Caption = "系统掉话";
                    dt.Columns["MC0260102600007"].Caption = "无线掉话";
                }
                else if (dt.TableName.StartsWith("perf_carr_c_hw_v6_3"))
                {
                    dt.Columns["MC0162800628608"].Caption = "掉话次数(Erasure帧多)-CS-IS95";
                    dt.Columns["MC0162800628609"].Caption = "掉话次数(收不到反向帧)-CS-IS95";
                    dt.Columns["MC0162800628610"].Caption = "掉话次数(Abis接口)-CS-IS95";
                    dt.Columns["MC0162800628611"].Caption = "掉话次数(A2接口)-CS-IS95";
                    dt.Columns["MC0162800628612"].Caption = "掉话次数(硬切换失败)-CS-IS95";
                    dt.Columns["MC0162800628613"].Caption = "掉话次数(其它)-CS-IS95";
                    dt.Columns["MC0162800628614"].Caption = "掉话次数(Erasure帧多)-CS-IS2000";
                    dt.Columns["MC0162800628615"].Caption = "掉话次数(收不到反向帧)-CS-IS2000";
                    dt.Columns["MC0162800628616"].Caption = "掉话次数(Abis接口)-CS-IS2000";
                    dt.Columns["MC0162800628617"].Caption = "掉话次数(A2接口)-CS-IS2000";
                    dt.Columns["MC0162800628618"].Caption = "掉话次数(硬切换失败)-CS-IS2000";
                    dt.Columns["MC0162800628619"].Caption = "掉话次数(其它)-CS-IS2000";
                }
                foreach (DataColumn dc in dt.Columns)
                {

                    // These prefix checks are wider than the caption checks above: any table whose
                    // name begins with these prefixes is ranked, even without captions.
                    if (dc.ColumnName.StartsWith("MC") && dt.TableName.StartsWith("perf_carr1x_c_tortavia"))
                    {
                        MDataTable tmpTab = MDataTable.TableToMTable(dt);
                        // Per counter: sums it per cell, then keeps the n largest. The summed
                        // counter is the first select item, so column 0 below is that counter.
                        tmpTab = tmpTab.SelectGroupByInto(string.Empty, string.Format("sum({0}) {0},oid,lc_name", dc.ColumnName), string.Empty, "oid,lc_name");
                        tmpTab = tmpTab.Top(n, dc.ColumnName + " DESC");
                        tmpTab.TableName = "中兴";
                        for (int i = 0; i < tmpTab.Rows.Count; i++)
                        {
                            // Drops cells whose sum is 0 or null. The index steps back after
                            // RemoveAt because the next row moves into position i. Fewer than n
                            // rows may remain.
                            if (tmpTab.Rows[i][0].ToString() == "0"||tmpTab.Rows[i][0] == DBNull.Value)
                            {
                                tmpTab.Rows.RemoveAt(i);
                                i--;
                            }
                        }
                        mts.Add(tmpTab);
                    }
                    if (dc.ColumnName.StartsWith("MC") && dt.TableName.StartsWith("perf_carr_c_hw_")) 
                    {
                        // Same ranking as the ZTE branch, with the table labelled as Huawei.
                        MDataTable tmpTab = MDataTable.TableToMTable(dt);
                        tmpTab = tmpTab.SelectGroupByInto(string.Empty, string.Format("sum({0}) {0},oid,lc_name", dc.ColumnName), string.Empty, "oid,lc_name");
                        tmpTab = tmpTab.Top(n, dc.ColumnName + " DESC");
                        tmpTab.TableName = "华为";
                        for (int i = 0; i < tmpTab.Rows.Count; i++)
                        {
                            if (tmpTab.Rows[i][0].ToString() == "0" || tmpTab.Rows[i][0] == DBNull.Value)
                            {
                                tmpTab.Rows.RemoveAt(i);
                                i--;
                            }
                        }
                        mts.Add(tmpTab);
                    }
                }
            }
            
            return mts;
        }

        /// <summary>
        /// 统计表格数据,并以指标名称,统计值，以2列格式返回
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private static MDataTable SumTable(MDataTable table, string title)
        {
            // Returns a two-column Name/Value table named after title, with one row per summed
            // counter column.
            MDataTable ret = new MDataTable(title);
            ret.Columns.Add("Name", typeof(string));
            ret.Columns.Add("Value", typeof(double));
            foreach (DataColumn column in table.Columns)
            {
                // Only columns starting with MC, in any letter case, are counter columns. Columns
                // such as oid and lc_name are skipped.
                if (!column.ColumnName.ToUpper().StartsWith("MC"))
                    continue;
                // Only double, int, float and decimal columns are summed. A counter column of any
                // other type, long for example, is left out.
                if (column.DataType == typeof(double) || column.DataType == typeof(int) || column.DataType == typeof(float) || column.DataType == typeof(decimal))
                {
                    object[] vals = table.Sum(new string[] { column.ColumnName });
                    if (vals.Length > 0)
                        ret.Rows.Add(new object[] { string.IsNullOrEmpty(column.Caption) ? column.ColumnName : column.Caption, vals[0] });
                }
            }
            return ret;
        }

        /// <summary>
        /// 获得TOP小区数
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public MDataTable GetTopNBlock(int n)
        {
            // Builds a condition with the codes inserted into positions 2 and 3. Example: tchRate
            // 2 and callAttCount 100 give "MC0060400000019>=2 and MC0060400000014>=100".
            string sqlCondition = string.Format("{2}>={0} and {3}>={1}", _tchRateValue, _callAttCountValue, "MC0060400000019","MC0060400000014");
            // Requires _perfTable from GetStatTable. Rows are filtered by the condition above and
            // summed per cell.
            MDataTable topNTable = _perfTable.SelectGroupByInto("result", "oid, lc_name, sum(MC0060400000020) MC0060400000020,sum(MC0060400000014) MC0060400000014"
                    , sqlCondition, "oid,lc_name");
            decimal tchDropCount, tchAttempCount;
            DataRow row;
            if (topNTable != null)
            {
                topNTable.Columns.Add("tch掉话率", typeof(double));
                foreach (DataRow dr in topNTable.Rows)
                {
                    row = (DataRow)dr;
                    // Same rate rule as GetStatTable: percent rounded to two decimals, and left
                    // null when the attempt count is 0 or a value does not parse.
                    if (BasicOperatorHelper.TryParse(dr["MC0060400000020"].ToString(), out tchDropCount))
                        if (BasicOperatorHelper.TryParse(dr["MC0060400000014"].ToString(), out tchAttempCount))
                            if (tchAttempCount > 0)
                                dr["tch掉话率"] = Math.Round((tchDropCount / tchAttempCount), 4) * 100;
                }

            }
            if (topNTable != null)
            {
                // Keeps the n cells with the highest rates. This is the return value and also the
                // source of the new filter.
                topNTable = topNTable.Top(n, "tch掉话率 desc");
                // A new set is created on each call, so duplicates are only removed within this
                // call's result.
                _hsOids = new Hashtable();
                List<string> oidList = new List<string>();
                foreach (DataRow dr in topNTable.Rows)
                {
                    row = (DataRow)dr;
                    if (!_hsOids.Contains(row["oid"].ToString()))
                    {
                        oidList.Add(row["oid"].ToString());
                        _hsOids.Add(row["oid"].ToString(), row["oid"].ToString());
                    }
                }
                // If the result is empty, CellOid keeps its previous value. The ReportDS is still
                // rebuilt either way.
                if (oidList.Count > 0)
                    _currentObjFilter.CellOid = oidList.ToArray();
                // Later queries go through this new ReportDS, so they use the narrowed CellOid.
                _tchDropReportDs = new ReportDS(_configField, _currentObjFilter); //数据层属性亦按更新分析对象时创建

            }
            return topNTable;
        }

        /// <summary>
        /// 告警
        /// </summary>
        /// <returns></returns>
        public MDataTable AlarmCount()
        {
            // Takes its scope from the current ReportDS, so after GetTopNBlock it covers only the
            // top cells.
            return _tchDropReportDs.GetAlarmInfo(_currentAlysTime);
        }
    }
}
