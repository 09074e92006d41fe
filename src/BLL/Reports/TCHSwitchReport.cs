/*
 * Builds CDMA handover reports for the cells chosen by an ObjFilter over one AlysTime window. The
 * constructor runs HardSoftSwitch at once. That method fetches the handover performance counters
 * for cells whose combined request count reaches RequestN, adds a hard success rate and soft and
 * hard failure counts, and keeps the rows in SHtable. SwitchTableReport and SwitchCharReport turn
 * SHtable into Name/Value total tables through SumTable. TOPN ranks cells by soft and hard
 * failures, collects their oids in carrDefine and rebuilds tchSwtichReportDs with a filter
 * narrowed to those cells. ParaValueCheck and AlarmCount therefore depend on TOPN being called
 * first, and return null until it has picked at least one cell.
 */
using System;
using System.Data;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.DAL.Reports;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS;
using RNOP.UIDS.CDMA.Model;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Reports
{
    /// <summary>
    /// One instance serves one time window, filter and request threshold; its methods share
    /// SHtable, carrDefine and the current ReportDS, so results depend on call order.
    /// </summary>
    public class TchSwitchReport
    {
        #region 私有变量

        /// <summary>
        /// 存放 性能表 数据
        /// </summary>
        MDataTable perfTable = null;
        /// <summary>
        /// 当前查询条件
        /// </summary>
        readonly ObjFilter currentObjFilter = new ObjFilter();

        /// <summary>
        /// 当前查询时间
        /// </summary>
        readonly AlysTime currentAlysTime;
        //设置对象信息查询
        ReportDS tchSwtichReportDs = null;

        /// <summary>
        /// 目标Cfc、Ncc、Bcc、精确覆盖度 产生引荣对象
        /// </summary>
        readonly INeiCellOptim instance = ServiceLocator.GetInstance<INeiCellOptim>();

        /// <summary>
        /// Object columns given to every ReportDS built here; the constructor and TOPN both use
        /// this array, so the narrowed data source keeps the same columns.
        /// </summary>
        readonly string[] configField = 
                {"oid",
                 "lc_name",
                 "related_bts",
                 "related_bsc",
                 "sector_no"};

        /// <summary>
        /// 目标Carr容器
        /// </summary>
        readonly List<string> carrDefine = new List<string>();

        /// <summary>
        /// Minimum combined handover request count (MC0060400000012) a row must reach to be fetched
        /// at all; rows below it never reach SHtable.
        /// </summary>
        readonly int RequestN;

        /// <summary>
        /// Per-cell performance rows plus the three derived columns. It stays null when the query
        /// throws or returns no usable table, and every report method then returns null or nothing.
        /// </summary>
        MDataTable SHtable;

        #endregion
        /// <summary>
        /// Construction does the database work: the performance query runs here, and any error is
        /// logged rather than thrown, which leaves SHtable null.
        /// </summary>
        public TchSwitchReport(RNOP.UIDS.CustomObjects.AlysTime alysTime, ObjFilter CFilter, int Request)
        {
            // The caller's ObjFilter is kept by reference, and TOPN later overwrites its CellOid,
            // so the caller's object sees that change.
            currentObjFilter = CFilter;
            currentAlysTime = alysTime;
            RequestN = Request;
            // This first data source uses the filter as passed; TOPN replaces it with one limited
            // to the selected cells.
            tchSwtichReportDs = new ReportDS(configField, currentObjFilter);
            HardSoftSwitch();
        }

        /// <summary>
        /// 获取小区是否有切换数据
        /// </summary>
        private void HardSoftSwitch()
        {
            try
            {
                // Counter codes to fetch. Each comes back as a column named by its code, which is
                // why the captions below are looked up by code.
                IList<string> pmCodes = new List<string>();
                pmCodes.Add("MC0060400000012");//切换请求次数
                pmCodes.Add("MC0060400000013");//切换成功次数
                pmCodes.Add("MC0060400000015");//TCH话务量(含切换)(话音)
                pmCodes.Add("MC0060400000016");//TCH话务量(不含切换)(话音)
                pmCodes.Add("MC0060400000009");//切换请求次数(软切换)
                pmCodes.Add("MC0060400000010");//切换成功次数(软切换)
                pmCodes.Add("MC0060400000035");//软切换因子(话音)
                pmCodes.Add("MC0060400000041");//软切换成功率(%)
                pmCodes.Add("MC0060400000106");//软切换因子
                pmCodes.Add("MC0060400000007");//切换请求次数(硬切换)
                pmCodes.Add("MC0060400000008");//切换成功次数(硬切换)

                // Identifying columns returned alongside the counters; oid and lc_name are what
                // TOPN later groups by.
                string[] OtherFields = { "oid", "lc_name" };

                // The row filter is built from the name PlatPmCounterDef gives the request
                // counter. With RequestN = 50 it reads that name followed by ">=50", so only cells
                // with at least 50 requests come back.
                DataSet perfDS = tchSwtichReportDs.PerfDataQuery(currentAlysTime, OtherFields, pmCodes,
                                PlatPmCounterDef.GetPmName("MC0060400000012") + ">=" + RequestN);

                // A null DataSet, an empty table set, or a first table that is not an MDataTable
                // all leave perfTable null.
                if (perfDS != null)
                {
                    if (perfDS.Tables.Count > 0)
                    {
                        perfTable = perfDS.Tables[0] as MDataTable;
                        if (perfTable != null)
                        {
                            //设置各个性能指标的中文显示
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
                            // The three derived columns start as DBNull and are only filled per
                            // row when their inputs parse.
                            perfTable.Columns.Add("硬切换成功率(%)", typeof(double));
                            perfTable.Columns.Add("软切换失败次数", typeof(double));
                            perfTable.Columns.Add("硬切换失败次数", typeof(double));
                            double dHardReqest, dHardResponse, dSoftRequest, dSoftResponse;
                            foreach (DataRow dr in perfTable.Rows)
                            {
                                // Values are read through ToString, so a DBNull cell gives an
                                // empty string, TryParse fails, and that row's derived cells stay
                                // DBNull.
                                if (double.TryParse(dr["MC0060400000007"].ToString(), out dHardReqest))
                                {
                                    if (double.TryParse(dr["MC0060400000008"].ToString(), out dHardResponse))
                                    {
                                        // Guards the division: with zero hard requests the success
                                        // rate stays DBNull. Example: 200 requests and 190
                                        // successes give 95.
                                        if (dHardReqest > 0)
                                        {
                                            dr["硬切换成功率(%)"] = Math.Round(dHardResponse / dHardReqest * 100, 4);
                                        }
                                    }
                                    // The success count is parsed again outside the zero check, so
                                    // the failure count is still written when requests are zero;
                                    // 200 requests and 190 successes give 10.
                                    if (double.TryParse(dr["MC0060400000008"].ToString(), out dHardResponse))
                                    {
                                        dr["硬切换失败次数"] = Math.Round(dHardReqest - dHardResponse, 4);
                                    }
                                }
                                // Soft failures are requests minus successes, for example 120 -
                                // 117 = 3. No soft rate is derived here because MC0060400000041 is
                                // fetched directly.
                                if (double.TryParse(dr["MC0060400000009"].ToString(), out dSoftRequest))
                                {
                                    if (double.TryParse(dr["MC0060400000010"].ToString(), out dSoftResponse))
                                    {
                                        dr["软切换失败次数"] = (Math.Round(dSoftRequest - dSoftResponse, 4));
                                    }
                                }
                            }
                        }
                    }
                }
                // Assigned even when perfTable stayed null; the report methods' null checks rely
                // on that.
                SHtable = perfTable;
            }
            catch (Exception e)
            {
                // Failures are only logged; callers find out through SHtable being null.
                LogHandle.Error(e.Message, e);
            }
        }

        /// <summary>
        /// 获取小区状态检索报表信息 设置检查
        /// </summary>
        /// <returns></returns>
        public MDataTable SwitchTableReport()
        {
            try
            {
                // Missing or empty data returns null, not an empty total table.
                if (SHtable == null || SHtable.Rows.Count == 0) return null;
                // Sums each listed counter for every start_time and oid pair. MC0060400000041 and
                // the three derived columns are not in the list, so they never reach these totals.
                MDataTable resultTable = SHtable.SelectGroupByInto("result", "sum(MC0060400000012) MC0060400000012,sum(MC0060400000013) MC0060400000013,sum(MC0060400000015) MC0060400000015,sum(MC0060400000016) MC0060400000016,sum(MC0060400000009) MC0060400000009,sum(MC0060400000010) MC0060400000010,sum(MC0060400000035) MC0060400000035,sum(MC0060400000106) MC0060400000106,sum(MC0060400000007) MC0060400000007,sum(MC0060400000008) MC0060400000008", string.Empty, "start_time,oid");
                // SumTable then collapses the grouped rows into one total per numeric column,
                // labelled by the column's caption when it has one, otherwise by its code.
                return SumTable(resultTable, "切换设置");
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        ///  获取切换原因分析孩子只显示Reason字段为空的
        /// </summary>
        /// <returns></returns>
        public MDataTable SwitchCharReport()
        {
            try
            {
                if (SHtable == null || SHtable.Rows.Count == 0) return null;
                // Only the two derived failure counts are summed here, for each oid.
                MDataTable resultTable = SHtable.SelectGroupByInto("result", "sum(软切换失败次数) 软切换失败次数,sum(硬切换失败次数) 硬切换失败次数", string.Empty, "oid");
                // An empty string is passed on as the result table's name.
                return SumTable(resultTable, "");
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// 拿到并输出T(1.软切换N个 2.硬切换N个 )将对象储存起来 用于查询切换关系表的 【TwoWay NeiWay OneWay】
        /// </summary>
        public void TOPN(ref MDataTable TopStable, int SoftTopN, ref MDataTable TopHtable, int HardTopN)
        {
            try
            {
                // Without data the ref tables keep whatever the caller passed and carrDefine stays
                // empty, so later reports return null.
                if (SHtable == null || SHtable.Rows.Count == 0) return;

                //软切换
                MDataTable Stable = SHtable.SelectGroupByInto("result", "oid,lc_name,sum(软切换失败次数) 软切换失败次数", string.Empty, "oid,lc_name");
                // Keeps the SoftTopN cells with the most soft failures, then drops rows whose
                // total is null or zero, so fewer than SoftTopN rows can remain.
                TopStable = Stable.Top(SoftTopN, "软切换失败次数 desc");
                for (int i = 0; i < TopStable.Rows.Count; i++)
                {
                    // The zero test compares text, so only a total that prints exactly as "0" is
                    // dropped.
                    if (TopStable.Rows[i]["软切换失败次数"] == DBNull.Value || TopStable.Rows[i]["软切换失败次数"].ToString() == "0")
                    {
                        TopStable.Rows.RemoveAt(i);
                        // Stepping i back re-checks the row that moved into position i after the
                        // removal.
                        i--;
                    }
                    else
                    {
                        // Each surviving oid is added once; a cell in both the soft and hard lists
                        // appears only once in carrDefine.
                        if (!carrDefine.Contains(TopStable.Rows[i]["oid"].ToString()))
                            carrDefine.Add(TopStable.Rows[i]["oid"].ToString());
                    }
                }

                //硬切换
                MDataTable Htable = SHtable.SelectGroupByInto("result", "oid,lc_name,sum(硬切换失败次数) 硬切换失败次数", string.Empty, "oid,lc_name");
                // Same ranking and pruning for hard failures, adding to the same carrDefine as the
                // soft pass.
                TopHtable = Htable.Top(HardTopN, "硬切换失败次数 desc");
                for (int i = 0; i < TopHtable.Rows.Count; i++)
                {
                    if (TopHtable.Rows[i]["硬切换失败次数"] == DBNull.Value || TopHtable.Rows[i]["硬切换失败次数"].ToString() == "0")
                    {
                        TopHtable.Rows.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        if (!carrDefine.Contains(TopHtable.Rows[i]["oid"].ToString()))
                            carrDefine.Add(TopHtable.Rows[i]["oid"].ToString());

                    }
                }

                // The filter is narrowed only when at least one cell qualified; otherwise
                // tchSwtichReportDs keeps the original filter.
                if (carrDefine.Count > 0)
                {
                    // This writes into the caller's filter object. The new ReportDS is the one
                    // ParaValueCheck and AlarmCount query.
                    currentObjFilter.CellOid = carrDefine.ToArray();
                    tchSwtichReportDs = new ReportDS(configField, currentObjFilter);
                }
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
            }
        }

        /// <summary>
        /// 获取切换单向关系报表信息
        /// </summary>
        public MDataTable OneWayReport()
        {
            // Returns null until TOPN has selected at least one cell.
            if (carrDefine.Count == 0) return null;
            IList<string> fields = new List<string>();
            fields.Add("oid");
            fields.Add("pn");
            fields.Add("oid1");
            fields.Add("lcName1");
            fields.Add("pn1");
            fields.Add("oid2");
            fields.Add("lcName2");
            fields.Add("pn2");
            try
            {
                MDataTable table = null;
                //数据集不为空时执行
                if (table != null)
                {
                    //去除IList类型字段之外的所有字段select(params )
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (!fields.Contains(table.Columns[i].ColumnName))
                        {
                            table.Columns.Remove(table.Columns[i].ColumnName);
                            i--;
                        }
                    }
                    return table;
                }
                return null;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// 获取切换双向关系报表信息
        /// </summary>
        public MDataTable TwoWayReport()
        {
            // Returns null until TOPN has selected at least one cell.
            if (carrDefine.Count == 0) return null;
            IList<string> fields = new List<string>();
            fields.Add("oid");
            fields.Add("pn");
            fields.Add("oid1");
            fields.Add("lcName1");
            fields.Add("pn1");
            fields.Add("oid2");
            fields.Add("lcName2");
            fields.Add("pn2");
            fields.Add("oid3");
            fields.Add("lcName3");
            fields.Add("pn3");
            try
            {
                MDataTable table = null;
                //数据集不为空时执行
                if (table != null)
                {
                    //去除IList类型字段之外的所有字段select(params )
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (!fields.Contains(table.Columns[i].ColumnName))
                        {
                            table.Columns.Remove(table.Columns[i].ColumnName);
                            i--;
                        }
                    }
                    return table;
                }
                return null;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        public MDataTable NeiWayReport()
        {
            // Returns null until TOPN has selected at least one cell.
            if (carrDefine.Count == 0) return null;
            IList<string> fields = new List<string>();
            fields.Add("oid");
            fields.Add("relatedBsc");
            fields.Add("tgtOid");
            fields.Add("tgtLcName");
            fields.Add("tgtRelatedBsc");
            fields.Add("comment");
            try
            {
                MDataTable table = null;
                //数据集不为空时执行
                if (table != null)
                {
                    //去除IList类型字段之外的所有字段select(params )
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (!fields.Contains(table.Columns[i].ColumnName))
                        {
                            table.Columns.Remove(table.Columns[i].ColumnName);
                            i--;
                        }
                    }
                    //删除双向关系列
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        if (table.Rows[i]["comment"].ToString() == "双向邻区")
                        {
                            table.Rows.RemoveAt(i);
                            i--;
                        }
                    }
                    return table;
                }
                return null;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        public MDataTable ParaValueCheck()
        {
            // Null until TOPN has picked cells, so parameters are only read for the cells with the
            // most handover failures.
            if (carrDefine.Count == 0) return null;
            // Parameter codes checked for each selected cell; the trailing comments give each
            // code's meaning.
            IList<String> tchParaCode = new List<String>();

            tchParaCode.Add("MP0260401600013");//load_handover_allowed小区负荷切换允许
            tchParaCode.Add("MP0260401600028");//load_threshold负荷门限
            tchParaCode.Add("MP0260401400012");//interfere_handover_allowed干扰切换允许
            tchParaCode.Add("MP0260401400001");//handover_thresh_ec_i/_tc切换门限dB
            tchParaCode.Add("MP0260401400003");//handover_thresh_rsscell切换门限dBm
            tchParaCode.Add("MP0260401400007");//rx_qual_thr_ul/_dl上行/下行差质量判决门限
            tchParaCode.Add("MP0260401400015");//rltv_rx_lev_thr上行相对满足的接收电平门限
            tchParaCode.Add("MP0260401400017");//rltv_rx_qual_thrranking的平均次数
            tchParaCode.Add("MP0260401400013");//interfere_thr干扰门限
            tchParaCode.Add("MP0260401400011");//handover_ilim再次切换抑制
            tchParaCode.Add("MP0260401400005");//rss_pr切换候选小区差值指示
            tchParaCode.Add("MP0160500500009");//p_con_interval有效的连接指示间隔
            tchParaCode.Add("MP0160500500010");//p_con_ind连接的指示预算值
            tchParaCode.Add("MP0160500500011");//rx_qual_thr_ulTCH上行质量
            tchParaCode.Add("MP0160500500005");//ms_txpwr_min_cell_cdma小区允许的发射功率门限(下)
            tchParaCode.Add("MP0160500500004");//ms_txpwr_max_cell_cdma2000小区允许的发射功率门限(上)
            tchParaCode.Add("MP0160500500007");//lower_rxlevtchTCH下行接收电平门限上限
            tchParaCode.Add("MP0160500500006");//rxlev_threshTCH下行接收电平门限下限

            string[] fields = { "oid", "lc_name" };

            // Reads these parameters through the ReportDS that TOPN rebuilt with the narrowed cell
            // filter.
            return tchSwtichReportDs.ParaStatusCheck(currentAlysTime, fields, tchParaCode);
        }

        public MDataTable AlarmCount()
        {
            // Same precondition as ParaValueCheck: alarms are only counted for cells that TOPN
            // selected.
            if (carrDefine.Count == 0) return null;
            return tchSwtichReportDs.GetAlarmInfo(currentAlysTime);
        }


        /// <summary>
        /// 获取性能的合计结果表
        /// </summary>
        /// <param name="table">要计算结果的表</param>
        /// <param name="tableName">获取到的合计结果表名</param>
        /// <returns></returns>
        static MDataTable SumTable(MDataTable table, string tableName)
        {
            // Turns a wide table into a two-column Name/Value list, with one row holding the total
            // of each numeric column.
            MDataTable result = new MDataTable(tableName);
            result.Columns.Add("Name", typeof(string));
            result.Columns.Add("Value", typeof(double));
            foreach (DataColumn d in table.Columns)
            {
                // Only double, int, float and decimal columns are summed. Text columns such as oid
                // and lc_name, and numeric types such as long, are skipped.
                if (d.DataType == typeof(double) || d.DataType == typeof(int) || d.DataType == typeof(float) || d.DataType == typeof(decimal))
                {
                    // Asks for the sum of one column with no filter and uses the first element as
                    // its total; grouped values 10, 15 and 5 give one row with Value 30.
                    object[] sum = table.Sum(new string[] { d.ColumnName }, string.Empty);
                    if (sum.Length > 0)
                        result.Rows.Add(string.IsNullOrEmpty(d.Caption) ? d.ColumnName : d.Caption, sum[0]);
                }
            }
            // A table with no numeric columns gives an empty Name/Value table rather than null.
            return result;
        }
    }
}
