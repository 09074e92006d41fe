/*
 * Builds the handover-check report tables for one sector and analysis time. The soft, hard and
 * combined switch methods query performance indicators through a ReportDS, caption the returned
 * columns and add derived rate and failure columns. The neighbour, parameter and alarm methods
 * pass the sector oid and end date to an INeiCellOptim service or to ReportDS. SwitchTableReport
 * and SwitchCharReport both run HardSoftSwitch, sum its columns per start_time and oid, and then
 * fold each numeric column into a Name/Value table through SumTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.Share;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.DAL.Reports;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Reports
{
	/// <summary>
	/// 说明：切换核查报告模块
	/// </summary>
    public class TchSwitchFlow
	{
		/// <summary>
		/// Shared by SoftSwitch, HardSwitch and HardSoftSwitch. Each of them overwrites it only
		/// when the query returns at least one table, and then returns it. A call whose query
		/// yields no table therefore returns whatever table an earlier call left here.
		/// </summary>
		private MDataTable perfTable;
		private readonly AlysTime currentAlysTime;
        private readonly ObjFilter currentObjFilter;

        private readonly INeiCellOptim instance;
        private readonly ReportDS tchSwtichReportDs;

        /// <summary>
        /// Configuration columns passed to the ReportDS constructor and to the PerfDataQuery calls
        /// here. HardSoftSwitch is the exception and asks only for oid and lc_name.
        /// </summary>
        readonly String[] configField = new String[] { "oid", "lc_name", "related_bts", "related_bsc", "sector_no" };
        /// <summary>
	    /// 构造函数
	    /// </summary>
        /// <param name="alysTime">分析时间</param>
        /// <param name="oid">扇区Oid</param>
        public TchSwitchFlow(AlysTime alysTime, string oid)
		{
            this.currentObjFilter = new ObjFilter();
            // Resolved once and reused by OneWayReport, TwoWayReport and NeiWayReport.
            instance = ServiceLocator.GetInstance<INeiCellOptim>();

            // The filter holds just this one sector oid, and the neighbour reports read it back as
            // CellOid[0].
            currentObjFilter.CellOid = new string[] { oid };

            currentAlysTime = alysTime;

             //初始化数据访问层入口类
            tchSwtichReportDs = new ReportDS(configField, currentObjFilter);
        }


        public MDataTable SoftSwitch()
		{
			try
			{
                IList<String> indicatorIDList = new List<string>();
                indicatorIDList.Add("MC0060400000012");
                indicatorIDList.Add("MC0060400000013");
                indicatorIDList.Add("MC0060400000015");
                indicatorIDList.Add("MC0060400000016");
                indicatorIDList.Add("MC0060400000009");
                indicatorIDList.Add("MC0060400000010");
                indicatorIDList.Add("MC0060400000035");
                indicatorIDList.Add("MC0060400000041");
                indicatorIDList.Add("MC0060400000106");

                // The returned columns are named by indicator id, so the captions below are looked
                // up by the same ids. A missing column makes the indexer return null, and the
                // caption assignment then throws, which the catch turns into a null result.
                DataSet ds = tchSwtichReportDs.PerfDataQuery(currentAlysTime, configField, indicatorIDList, string.Empty);
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        // If the first table is not an MDataTable, the as cast stores null in
                        // perfTable and the method returns null.
                        perfTable = ds.Tables[0] as MDataTable;

                        if (perfTable != null)
                        {

                            perfTable.Columns["MC0060400000012"].Caption = "切换请求次数(软+硬)";
                            perfTable.Columns["MC0060400000013"].Caption = "切换成功次数(软+硬)";
                            perfTable.Columns["MC0060400000015"].Caption = "TCH话务量(含切换)(话音)";
                            perfTable.Columns["MC0060400000016"].Caption = "TCH话务量(不含切换)(话音)";
                            perfTable.Columns["MC0060400000009"].Caption = "切换请求次数(软切换)";
                            perfTable.Columns["MC0060400000010"].Caption = "切换成功次数(软切换)";
                            perfTable.Columns["MC0060400000035"].Caption = "软切换因子(话音)";
                            perfTable.Columns["MC0060400000041"].Caption = "软切换成功率(%)";
                            perfTable.Columns["MC0060400000106"].Caption = "软切换因子";
                        }

                    }
                }
                // SetupCaptions is called only in this method, not in HardSwitch or
                // HardSoftSwitch.
                if (perfTable != null)
                    perfTable.SetupCaptions();

                return perfTable;
				 
			}
			catch(Exception ex)
			{
				LogHandle.Error(ex.Message,ex);
				return null;
			}
		}

        /// <summary>
        /// 获取辖区软切换
        /// </summary>
        /// <returns></returns>
        public MDataTable[] GetSoftSwitchResion()
        {
            IList<String> indicatorIDList = new List<string>();
            // Indicator ids come from the platform parameter list SoftSwitchResion, one per
            // entry's ItemValue, in list order.
            IList<ModCommCfgData> commCfgDatum = ModCommCfgData.GetPlatParaAttrDefList("SoftSwitchResion");
            if (commCfgDatum != null)
            {
                foreach (ModCommCfgData data in commCfgDatum)
                {
                    indicatorIDList.Add(data.ItemValue);
                }
                // An empty configuration list still issues the query, with an empty indicator
                // list.
                DataSet ds = tchSwtichReportDs.PerfDataQuery(currentAlysTime, configField, indicatorIDList, string.Empty);
                if (ds != null)
                {
                    List<MDataTable> mDts = new List<MDataTable>();
                    foreach (DataTable dt in ds.Tables)
                    {
                        // Each table is cast with as, so any table that is not an MDataTable
                        // becomes a null element of the returned array.
                        mDts.Add(dt as MDataTable);
                    }
                    return mDts.ToArray();
                }
            }
            // Reached when the configuration list or the DataSet is null. This method has no
            // try/catch, so exceptions reach the caller.
            return null;
        }
		
		/// <summary>
		/// m acts as a flag. Any non-zero value also requests the four combined soft-plus-hard
		/// indicators, while 0 requests only the hard request and success counts.
		/// </summary>
		public MDataTable HardSwitch(int m)
		{
			try
			{
                IList<String> indicatorIDList = new List<string>();
                if (m != 0)
                {
                    indicatorIDList.Add("MC0060400000012");
                    indicatorIDList.Add("MC0060400000013");
                    indicatorIDList.Add("MC0060400000015");
                    indicatorIDList.Add("MC0060400000016");
                }
                indicatorIDList.Add("MC0060400000007");
                indicatorIDList.Add("MC0060400000008");

				DataSet ds = tchSwtichReportDs.PerfDataQuery(currentAlysTime, configField, indicatorIDList, string.Empty);
				if(ds!=null)
				{
					if(ds.Tables.Count>0)
					{
                        perfTable = ds.Tables[0] as MDataTable;
                        if (perfTable != null)
                        {
                            if (m != 0)
                            {
                                perfTable.Columns["MC0060400000012"].Caption = "切换请求次数(软+硬)";
                                perfTable.Columns["MC0060400000013"].Caption = "切换成功次数(软+硬)";
                                perfTable.Columns["MC0060400000015"].Caption = "TCH话务量(含切换)(话音)";
                                perfTable.Columns["MC0060400000016"].Caption = "TCH话务量(不含切换)(话音)";
                            }
                            perfTable.Columns["MC0060400000007"].Caption = "切换请求次数(硬切换)";
                            perfTable.Columns["MC0060400000008"].Caption = "切换成功次数(硬切换)";
                            // Success count divided by request count, as a percentage rounded to
                            // four places. For example, 190 successes out of 200 requests gives
                            // 95. DBNull converts to an empty string that fails TryParse, so rows
                            // with a missing or non-numeric request count keep DBNull here.
                            perfTable.Columns.Add("硬切换成功率(%)", typeof(double));
                            indicatorIDList.Add("硬切换成功率(%)");
                            double j, k;
                            foreach (DataRow dr in perfTable.Rows)
                            {
                                if (double.TryParse(dr["MC0060400000007"].ToString(), out j))
                                {
                                    // The j > 0 check avoids dividing by zero. A success value
                                    // that doesn't parse also leaves the cell empty.
                                    if (double.TryParse(dr["MC0060400000008"].ToString(), out k) && j > 0)
                                        dr["硬切换成功率(%)"] = Math.Round(k / j * 100, 4);
                                }
                            }
                        }
					}
				}

                return perfTable;
			}
			catch(Exception ex)
			{
				LogHandle.Error(ex.Message,ex);
                return null;
			}

		}

        /// <summary>
        /// Requests every indicator of SoftSwitch plus the two hard counts in one query, with only
        /// oid and lc_name as configuration columns.
        /// </summary>
        public MDataTable HardSoftSwitch()
		{
			try
			{			
                IList<String> indicatorIDList = new List<string>();
                indicatorIDList.Add("MC0060400000012");
                indicatorIDList.Add("MC0060400000013");
                indicatorIDList.Add("MC0060400000015");
                indicatorIDList.Add("MC0060400000016");
                indicatorIDList.Add("MC0060400000009");
                indicatorIDList.Add("MC0060400000010");
                indicatorIDList.Add("MC0060400000035");
                indicatorIDList.Add("MC0060400000041");
                indicatorIDList.Add("MC0060400000106");
                indicatorIDList.Add("MC0060400000007");
                indicatorIDList.Add("MC0060400000008");
                string[] fields = { "oid", "lc_name" };

                DataSet ds = tchSwtichReportDs.PerfDataQuery(currentAlysTime, fields, indicatorIDList, string.Empty);
				if(ds!=null)
				{
					if(ds.Tables.Count>0)
					{
                        perfTable = ds.Tables[0] as MDataTable;
                        
                        if (perfTable != null)
                        {

                            perfTable.Columns["MC0060400000012"].Caption = "切换请求次数(软+硬)";
                            perfTable.Columns["MC0060400000013"].Caption = "切换成功次数(软+硬)";
                            perfTable.Columns["MC0060400000015"].Caption = "TCH话务量(含切换)(话音)";
                            perfTable.Columns["MC0060400000016"].Caption = "TCH话务量(不含切换)(话音)";
                            perfTable.Columns["MC0060400000009"].Caption = "切换请求次数(软切换)";
                            perfTable.Columns["MC0060400000010"].Caption = "切换成功次数(软切换)";
                            perfTable.Columns["MC0060400000035"].Caption = "软切换因子(话音)";
                            perfTable.Columns["MC0060400000041"].Caption = "软切换成功率(%)";
                            perfTable.Columns["MC0060400000106"].Caption = "软切换因子";
                            perfTable.Columns["MC0060400000007"].Caption = "切换请求次数(硬切换)";
                            perfTable.Columns["MC0060400000008"].Caption = "切换成功次数(硬切换)";
                            // Three derived columns are added after the query. SwitchCharReport
                            // later sums the two failure columns by these exact names.
                            perfTable.Columns.Add("硬切换成功率(%)", typeof(double));
                            perfTable.Columns.Add("软切换失败次数", typeof(double));
                            perfTable.Columns.Add("硬切换失败次数", typeof(double));
                            double j, k, l, m;
                            foreach (DataRow dr in perfTable.Rows)
                            {
                                if (double.TryParse(dr["MC0060400000007"].ToString(), out j))
                                {
                                    if (double.TryParse(dr["MC0060400000008"].ToString(), out k) && j > 0)
                                    {
                                        dr["硬切换成功率(%)"] = Math.Round(k / j * 100, 4);
                                    }
                                    // The failure count is request minus success with no zero
                                    // check, so it is filled even when requests are 0. For
                                    // example, 200 requests and 190 successes give 10. It is set
                                    // only when the request count parsed, because j comes from the
                                    // enclosing condition.
                                    if (double.TryParse(dr["MC0060400000008"].ToString(), out k))
                                    { 
                                        dr["硬切换失败次数"] = Math.Round((j - k), 4);
                                    }
                                }
                                // Soft failures follow the same rule from the soft request and
                                // success counts: 500 and 480 give 20.
                                if (double.TryParse(dr["MC0060400000009"].ToString(), out l))
                                {
                                    if (double.TryParse(dr["MC0060400000010"].ToString(), out m))
                                    { 
                                        dr["软切换失败次数"] = Math.Round((l - m), 4);
                                    }
                                } 
                            }
                        }
					}
				}
                return perfTable;
			}
			catch(Exception ex)
			{
				LogHandle.Error(ex.Message,ex);
                return null;
			}
		}
        /// <summary>
        /// 切换情况表
        /// </summary>
        /// <returns></returns>
        public MDataTable SwitchTableReport()
        {
            try
            {
                // Runs HardSoftSwitch, so perfTable is replaced as a side effect. A null or empty
                // result ends the report with null.
                MDataTable mDataTable = HardSoftSwitch();

                if (mDataTable == null || mDataTable.Rows.Count == 0)
                {
                    return null;
                }
                
                // Sums ten of the eleven queried indicators. MC0060400000041 and the derived
                // columns are not selected here, so they never reach the Name/Value table.
                string sumField =
                    "sum(MC0060400000012) MC0060400000012,sum(MC0060400000013) MC0060400000013,"+
                    "sum(MC0060400000015) MC0060400000015,sum(MC0060400000016) MC0060400000016,"+
                    "sum(MC0060400000009) MC0060400000009,sum(MC0060400000010) MC0060400000010,"+
                    "sum(MC0060400000035) MC0060400000035,sum(MC0060400000106) MC0060400000106,"+
                    "sum(MC0060400000007) MC0060400000007,sum(MC0060400000008) MC0060400000008";
                // Sums the selected columns grouped by start_time and oid before SumTable totals
                // each column.
                MDataTable summTable = mDataTable.SelectGroupByInto("result", sumField,  string.Empty, "start_time,oid");

                // SumTable turns each numeric column of the grouped table into one Name/Value row
                // under the table name given here.
                return SumTable(summTable, "切换设置");
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 切换信道状态
        /// </summary>
        /// <returns></returns>
        public MDataTable SwitchCharReport()
        {
            try
            {
                MDataTable mDataTable = HardSoftSwitch();
                if (mDataTable == null || mDataTable.Rows.Count == 0)
                {
                    return null;
                }
                // Only the two failure columns that HardSoftSwitch derives are summed, and
                // SumTable receives an empty table name.
                string sumField = "sum(软切换失败次数) 软切换失败次数,sum(硬切换失败次数) 硬切换失败次数";
                MDataTable summTable = mDataTable.SelectGroupByInto("result", sumField, string.Empty, "start_time,oid");

                return SumTable(summTable, "");
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 单向邻区统计
        /// </summary>
        /// <returns></returns>
        public MDataTable OneWayReport()
        {
            // Whitelist of columns kept from the OneWayCheck result. Names listed here that the
            // result lacks are never matched and cause no error.
            IList<String> indicatorIDList = new List<string>();
            indicatorIDList.Add("oid");
            indicatorIDList.Add("pn");
            indicatorIDList.Add("oid1");
            indicatorIDList.Add("lcName1");
            indicatorIDList.Add("pn1");
            indicatorIDList.Add("oid2");
            indicatorIDList.Add("lcName2");
            indicatorIDList.Add("pn2");
            try
            {
                // Queries by this report's single sector oid and the analysis end date only; the
                // start date is not passed.
                MDataTable dataTable = instance.OneWayCheck(currentObjFilter.CellOid[0], currentAlysTime.EndDate, null);
                if (dataTable != null)
                {
                    for (int i=0; i < dataTable.Columns.Count; i++)
                    {
                        if (! indicatorIDList.Contains(dataTable.Columns[i].ColumnName))
                        {
                            // Removing a column shifts the later columns down one index, so i is
                            // decremented to re-examine the same position. Without that, each
                            // column right after a removed one would be skipped.
                            dataTable.Columns.Remove(dataTable.Columns[i].ColumnName); i--;
                        }
                    }
                    return dataTable;
                }
                return null;
            }
            catch(Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 双向邻区统计
        /// </summary>
        /// <returns></returns>
        public MDataTable TwoWayReport()
        {
            // The same whitelist as OneWayReport, extended with a third oid, lcName and pn group.
            IList<String> indicatorIDList = new List<string>();
            indicatorIDList.Add("oid");
            indicatorIDList.Add("pn");
            indicatorIDList.Add("oid1");
            indicatorIDList.Add("lcName1");
            indicatorIDList.Add("pn1");
            indicatorIDList.Add("oid2");
            indicatorIDList.Add("lcName2");
            indicatorIDList.Add("pn2");
            indicatorIDList.Add("oid3");
            indicatorIDList.Add("lcName3");
            indicatorIDList.Add("pn3");
            try
            {
                // Same pruning loop as OneWayReport, applied to the TwoWayCheck result.
                MDataTable dataTable = instance.TwoWayCheck(currentObjFilter.CellOid[0], currentAlysTime.EndDate, null);
                if (dataTable != null)
                {
                    for (int i = 0; i < dataTable.Columns.Count; i++)
                    {
                        if (!indicatorIDList.Contains(dataTable.Columns[i].ColumnName))
                        {
                            dataTable.Columns.Remove(dataTable.Columns[i].ColumnName); i--;
                        }
                    }
                    return dataTable;
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 邻区核查统计
        /// </summary>
        /// <returns></returns>
        public MDataTable NeiWayReport()
        {
            // Only these six columns survive the pruning loop below.
            IList<String> indicatorIDList = new List<string>();
            indicatorIDList.Add("oid");
            indicatorIDList.Add("relatedBsc");
            indicatorIDList.Add("tgtOid");
            indicatorIDList.Add("tgtLcName");
            indicatorIDList.Add("tgtRelatedBsc");
            indicatorIDList.Add("comment");
            try
            {
                // Same sector oid and end date inputs as the other neighbour reports, with the
                // same in-place column removal.
                MDataTable dataTable = instance.NeiCheck(currentObjFilter.CellOid[0], currentAlysTime.EndDate, null);
                if (dataTable != null)
                {
                    for (int i = 0; i < dataTable.Columns.Count; i++)
                    {
                        if (!indicatorIDList.Contains(dataTable.Columns[i].ColumnName))
                        {
                            dataTable.Columns.Remove(dataTable.Columns[i].ColumnName); i--;
                        }
                    }
                    return dataTable;
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 参数检查
        /// </summary>
        /// <returns></returns>
        public MDataTable ParaValueCheck()
        {
            // Parameter ids checked by ParaStatusCheck for the oid and lc_name columns. This
            // method has no try/catch, so failures propagate to the caller.
            IList<String> indicatorIDList = new List<string>();
            indicatorIDList.Add("MP0260401600013");
            indicatorIDList.Add("MP0260401600028");
            indicatorIDList.Add("MP0260401400012");
            indicatorIDList.Add("MP0260401400001");
            indicatorIDList.Add("MP0260401400003");
            indicatorIDList.Add("MP0260401400007");
            indicatorIDList.Add("MP0260401400015");
            indicatorIDList.Add("MP0260401400017");
            indicatorIDList.Add("MP0260401400013");
            indicatorIDList.Add("MP0260401400011");
            indicatorIDList.Add("MP0260401400005");
            indicatorIDList.Add("MP0160500500009");
            indicatorIDList.Add("MP0160500500010");
            indicatorIDList.Add("MP0160500500011");
            indicatorIDList.Add("MP0160500500005");
            indicatorIDList.Add("MP0160500500004");
            indicatorIDList.Add("MP0160500500007");
            indicatorIDList.Add("MP0160500500006");
            return tchSwtichReportDs.ParaStatusCheck(currentAlysTime, new string[] { "oid", "lc_name" }, indicatorIDList);
        }
        
        /// <summary>
        /// 告警数量
        /// </summary>
        /// <returns></returns>
        public MDataTable AlarmCount()
        {
            // Passes only the analysis time; the sector filter was handed to ReportDS in the
            // constructor. Exceptions are not caught here.
            return tchSwtichReportDs.GetAlarmInfo(currentAlysTime);
        }

        /// <summary>
        /// Folds a table into two columns, with one row per column whose type is double, int, float
        /// or decimal. Each row is named by the column's caption, or by its column name when the
        /// caption is empty, and its value is the first element Sum returns for that column.
        /// Columns of other types, such as string oids, produce no row, and an empty Sum result
        /// adds nothing.
        /// </summary>
        private static MDataTable SumTable(MDataTable table, string tableName)
        {
            MDataTable mDataTable = new MDataTable(tableName);
            mDataTable.Columns.Add("Name",typeof(string));
            mDataTable.Columns.Add("Value", typeof(double));
            object[] vs;
            foreach (DataColumn dc in table.Columns)
            {
                if (dc.DataType == typeof(double) || dc.DataType == typeof(int) || dc.DataType == typeof(float) || dc.DataType == typeof(decimal))
                {
                    vs = table.Sum(new string[] { dc.ColumnName }, "");
                    if (vs.Length > 0)
                        mDataTable.Rows.Add(string.IsNullOrEmpty(dc.Caption) ? dc.ColumnName :dc.Caption, vs[0]);
                }
            }
            return mDataTable;
        }
    }
}
