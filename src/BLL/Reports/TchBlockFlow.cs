/*
 * Builds congestion and traffic-comparison report tables for one sector over one analysis period.
 * The constructor fixes the sector oid and the time window; each public method then builds its own
 * list of performance counter fields, runs ReportDS.PerfDataQuery and relabels the returned
 * columns for display. TchBlock filters on the sector's parent BTS, TchWashBlock filters on the
 * sector itself and adds a derived column, and TrafficImBlance compares the parent BTS's summed
 * traffic with the BTSs that own neighbour sectors. Every method replaces the shared BlockReportDs
 * field, and perfTable keeps its value between calls, being reassigned only when a query returns
 * at least one table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.DAL.Reports;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.BLL.Theme;

namespace RNOP.UIDS.CDMA.BLL.Reports
{
    /// <summary>
    /// One instance serves one sector and one AlysTime; create a new instance to report on another
    /// sector or period.
    /// </summary>
    public class TchBlockFlow
    {
        private readonly string[] configAlarmField;
        /// <summary>
        /// Key columns passed both to the ReportDS constructor and to PerfDataQuery; the group-by
        /// expressions in TrafficImBlance rely on oid and lc_name being present in the returned
        /// tables.
        /// </summary>
        private readonly string[] configField;
        private readonly AlysTime currentAlysTime;
        /// <summary>
        /// Only CellOid is set, with exactly one entry, and every method reads CellOid[0];
        /// BTS-level filters are built per call from that sector's RelatedBts.
        /// </summary>
        private readonly ObjFilter currentObjFilter;
        private ReportDS BlockReportDs;//数据归属业务类
        private MDataTable perfTable = null;

        public TchBlockFlow(string oid, AlysTime alysTime)
        {
            configAlarmField = new string[] { "oid", "lc_name", "related_bts", "related_bsc", "sector_no" };
            configField = new string[] { "oid", "lc_name" };
            currentObjFilter = new ObjFilter();
            currentObjFilter.CellOid = new string[] { oid };
            currentAlysTime = alysTime;
        }

        /// <summary>
        /// Looks up the sector, then queries the listed counters with the parent BTS as filter and
        /// the level code "L00603", so the rows describe that BTS rather than the single sector.
        /// </summary>
        public MDataTable TchBlock()
        {
            // Any exception is swallowed and null returned, including a failed sector lookup or a
            // counter column missing from the result, since Columns["..."] then yields null and
            // setting Caption throws.
            try
            {
                IList<string> fieldList = new List<string>();
                //拥塞率
                fieldList.Add("MC0060300000047");
                //TCH发生拥塞的次数
                fieldList.Add("MC0060300000046");
                //CE，PP和WC导致拥塞次数（话音）
                fieldList.Add("MC0060300000037");
                //PP导致拥塞次数（话音）
                fieldList.Add("MC0060300000040");
                //CE，PP和WC导致拥塞次数
                fieldList.Add("MC0060300000113");
                //PP导致拥塞次数
                fieldList.Add("MC0060300000116");
                //CE，PP和WC导致拥塞次数（数据）
                fieldList.Add("MC0060300000093");
                //PP导致拥塞次数（数据）
                fieldList.Add("MC0060300000096");
                //EV-DO会话建立拥塞次数
                fieldList.Add("MC0060300000174");

                // The result is used without a null check; if it were null the next line would
                // throw and the catch would turn that into a null return.
                CSector cell = CSector.GetById(currentObjFilter.CellOid[0]);
                string btsOid = cell.RelatedBts;
                ObjFilter bsFilter = new ObjFilter() { BtsOid = new string[] { btsOid } };
                BlockReportDs = new ReportDS(configField, bsFilter, "L00603");
                DataSet dsResult = BlockReportDs.PerfDataQuery(currentAlysTime, configField, fieldList, string.Empty);
                if (dsResult != null)
                {
                    if (dsResult.Tables.Count > 0)
                    {
                        // If the first table is not an MDataTable, the as-cast yields null, the
                        // captions are skipped and null is returned.
                        perfTable = dsResult.Tables[0] as MDataTable;
                        if (perfTable != null)
                        {
                            // Only captions change; column names stay as the counter IDs, so any
                            // code reading values must still use the IDs.
                            perfTable.Columns["MC0060300000047"].Caption = "TCH拥塞率";
                            perfTable.Columns["MC0060300000046"].Caption = "TCH拥塞次数";
                            perfTable.Columns["MC0060300000037"].Caption = "CE,PP和WC导致拥塞次数(话音)";
                            perfTable.Columns["MC0060300000040"].Caption = "PP拥塞次数(话音)";
                            perfTable.Columns["MC0060300000113"].Caption = "CE,PP和WC导致拥塞次数";
                            perfTable.Columns["MC0060300000116"].Caption = "PP拥塞次数";
                            perfTable.Columns["MC0060300000093"].Caption = "CE,PP和WC导致拥塞次数(数据)";
                            perfTable.Columns["MC0060300000096"].Caption = "PP拥塞次数(数据)";
                            perfTable.Columns["MC0060300000174"].Caption = "EV-DO 会话建立拥塞次数";
                        }
                    }
                }
                // When the query returns null or no tables, perfTable was not reassigned here, so
                // this returns whatever an earlier call on this instance stored, or null on a
                // fresh instance.
                return perfTable;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Queries six counters for the sector itself, relabels them and appends a computed column
        /// holding the total count minus the PP count; returns null on any exception.
        /// </summary>
        public MDataTable TchWashBlock()
        {
            try
            {
                IList<string> fieldList = new List<string>();
                //CE，PP和WC导致拥塞次数
                fieldList.Add("MC0060400000108");
                //PP导致拥塞次数
                fieldList.Add("MC0060400000111");
                //CE，PP和WC导致拥塞次数（话音）
                fieldList.Add("MC0060400000037");
                //PP导致拥塞次数（话音）
                fieldList.Add("MC0060400000040");
                //CE，PP和WC导致拥塞次数（数据）
                fieldList.Add("MC0060400000088");
                //PP导致拥塞次数（数据）
                fieldList.Add("MC0060400000091");

                // The two-argument ReportDS constructor is used with the cell filter, so no level
                // code is supplied, unlike TchBlock.
                BlockReportDs = new ReportDS(configField, currentObjFilter);
                DataSet dsResult = BlockReportDs.PerfDataQuery(currentAlysTime, configField, fieldList, string.Empty);
                if (dsResult != null)
                {
                    if (dsResult.Tables.Count > 0)
                    {
                        perfTable = dsResult.Tables[0] as MDataTable;
                        if (perfTable != null)
                        {
                            perfTable.Columns["MC0060400000108"].Caption = "CE,PP和WC导致拥塞次数";
                            perfTable.Columns["MC0060400000111"].Caption = "PP拥塞次数";
                            perfTable.Columns["MC0060400000037"].Caption = "CE,PP和WC导致拥塞次数(话音)";
                            perfTable.Columns["MC0060400000040"].Caption = "PP拥塞次数(话音)";
                            perfTable.Columns["MC0060400000088"].Caption = "CE,PP和WC导致拥塞次数(数据)";
                            perfTable.Columns["MC0060400000091"].Caption = "PP拥塞次数(数据)";
                            // The new column starts as DBNull in every row and gets a value only
                            // when the loop below succeeds for that row.
                            perfTable.Columns.Add("WC导致拥塞次数", typeof(double));
                            double result;
                            double pp;
                            foreach (DataRow dr in perfTable.Rows)
                            {
                                // Values go through ToString and TryParse, so a DBNull counter
                                // becomes an empty string, fails to parse and leaves that row's
                                // derived value DBNull. Example: total 12 and PP 5 give 12 - 5 =
                                // 7.
                                if (double.TryParse(dr["MC0060400000108"].ToString(), out result))
                                {
                                    if (double.TryParse(dr["MC0060400000111"].ToString(), out pp))
                                    {
                                        // Only a positive total is written; a total of 0 leaves
                                        // the derived cell DBNull rather than storing 0 minus PP.
                                        if (result > 0)
                                            dr["WC导致拥塞次数"] = Math.Round(result - pp, 4);
                                    }
                                }
                            }
                        }
                    }
                }
                return perfTable;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns one table per matching result table, listing neighbour BTSs with their summed
        /// traffic, distance from the parent BTS, the parent's traffic and the difference, sorted
        /// nearest first. Returns null when the sector has no neighbours. There is no try/catch, so
        /// exceptions reach the caller.
        /// </summary>
        public List<MDataTable> TrafficImBlance()
        {
            List<MDataTable> retMTable = new List<MDataTable>();
            ObjFilter objFilter = new ObjFilter();
            IList<string> fieldList = new List<string>();
            List<string> btsOid = new List<string>();
            fieldList.Add("MC0060300000066");
            IList<CSector> neiSectorList = new List<CSector>();
            NeiCellOptim neiCellOptim = new NeiCellOptim();
            MDataTable NeiResult = new MDataTable();
            CSector sector = CSector.GetById(currentObjFilter.CellOid[0]);
            string related_Bts = sector.RelatedBts;
            CBts bts = CBts.GetById(related_Bts);
            double mainLongitude = bts.Longitude;
            double mainLatitude = bts.Latitude;
            // Stays null when the parent BTS query yields no grouped row or its value fails to
            // parse; the parent-traffic column then holds DBNull and no difference is computed.
            double? mainSectorFlow = null;
            #region 1-获取本扇区BTS的话务量
            objFilter.BtsOid = new string[] { sector.RelatedBts };
            BlockReportDs = new ReportDS(configField, objFilter, "L00603");
            DataSet dsMainResult = BlockReportDs.PerfDataQuery(currentAlysTime, configField, fieldList, string.Empty);
            // Only tables whose name starts with "perf_bts_c" are used; if several match, the
            // value from the last one is kept.
            foreach (DataTable dr in dsMainResult.Tables)
            {
                if (dr.TableName.StartsWith("perf_bts_c"))
                {
                    MDataTable dtMainResult = MDataTable.TableToMTable(dr);
                    // Sums the traffic counter over all time rows of the parent BTS, giving one
                    // row per oid and lc_name, with lc_name aliased as 站名.
                    MDataTable result = dtMainResult.SelectGroupByInto("result",
                        "oid, lc_name 站名,sum(MC0060300000066) MC0060300000066",
                        "", "oid,lc_name");
                    double flowValue = 0;
                    // Only the first grouped row is read, which with the single-BTS filter is the
                    // parent BTS's total.
                    if (result.Rows.Count > 0 && BasicOperatorHelper.TryParse(result.Rows[0]["MC0060300000066"].ToString(), ref flowValue))
                        mainSectorFlow = flowValue;
                }
            }
            #endregion
            // Neighbour sectors are fetched as of the analysis end date; formatting to yyyy-MM-dd
            // and parsing back drops its time of day.
            IList<CSector> list = neiCellOptim.GetNeiSectors(currentObjFilter.CellOid[0], DateTime.Parse(currentAlysTime.EndDate.ToString("yyyy-MM-dd")), null);

            // Callers get null for no neighbours but an empty list when no result table matches
            // below, so both must be handled.
            if (list == null || list.Count <= 0)
                return null;
            else
            {
                // Several neighbour sectors on one BTS add its oid more than once; the later
                // group-by on oid collapses them to one row per BTS.
                foreach (CSector sec in list)
                {
                    if (!neiSectorList.Contains(sec))
                    {
                        btsOid.Add(sec.RelatedBts);
                    }
                }
                // The same filter object is reused, its parent BTS replaced by the neighbour BTSs;
                // the parent may reappear here if a neighbour sector sits on it, and that row is
                // dropped below.
                objFilter.BtsOid = btsOid.ToArray();
                BlockReportDs = new ReportDS(configField, objFilter, "L00603");
                DataSet dsResult = BlockReportDs.PerfDataQuery(currentAlysTime, configField, fieldList, string.Empty);
                foreach (DataTable dr in dsResult.Tables)
                {
                    if (dr.TableName.StartsWith("perf_bts_c"))
                    {
                        dr.Columns["MC0060300000066"].Caption = "话务量";
                        MDataTable dtResult = MDataTable.TableToMTable(dr);
                        // Sums traffic per neighbour BTS over the period; the three added columns
                        // are filled per row below.
                        NeiResult = dtResult.SelectGroupByInto("",
                            "oid, lc_name ,sum(MC0060300000066) MC0060300000066",
                            "", "oid,lc_name");
                        NeiResult.Columns["lc_name"].Caption = "站名";
                        NeiResult.Columns.Add("与本站距离(Km)", typeof(double));
                        NeiResult.Columns.Add("本站话务量", typeof(double));
                        NeiResult.Columns.Add("差值(本站-邻站)", typeof(double));
                    }
                    if (NeiResult.Rows.Count > 0)
                    {
                        for (int i = 0; i < NeiResult.Rows.Count; i++)
                        {
                            // Removes the parent BTS's own row; i-- keeps the loop from skipping
                            // the row that shifts into the removed index.
                            if (NeiResult.Rows[i]["oid"].ToString() == sector.RelatedBts)
                            {
                                NeiResult.Rows.RemoveAt(i);
                                i--;
                            }
                            else
                            {
                                // Reuses bts for the neighbour; the parent coordinates were
                                // already copied into mainLongitude and mainLatitude, so they are
                                // unaffected.
                                bts = CBts.GetById(NeiResult.Rows[i]["oid"].ToString());
                                // Distance between parent and neighbour BTS from
                                // BasicOperatorHelper.GetDistance, rounded to four decimals.
                                NeiResult.Rows[i]["与本站距离(Km)"] = Math.Round(BasicOperatorHelper.GetDistance(
                                                                              mainLongitude,
                                                                              mainLatitude, bts.Longitude, bts.Latitude), 4);
                                NeiResult.Rows[i]["本站话务量"] = (object)mainSectorFlow ?? DBNull.Value;
                                // Difference is parent minus neighbour, e.g. 120.5 - 80.25 =
                                // 40.25. double.Parse throws on an empty neighbour value, and that
                                // exception leaves the method.
                                if (mainSectorFlow != null)
                                    NeiResult.Rows[i]["差值(本站-邻站)"] = Math.Round((
                                        double?)(mainSectorFlow - double.Parse(NeiResult.Rows[i]["MC0060300000066"].ToString())) ?? 0, 4);
                            }
                        }
                        // Drops the first column, which is oid from the group-by; this has to come
                        // after the loop because the loop reads oid.
                        NeiResult.Columns.RemoveAt(0);
                        // Sort returns a new table ordered by ascending distance, so the
                        // reassignment is needed for the ordering to take effect.
                        NeiResult = NeiResult.Sort("与本站距离(Km) asc");
                        retMTable.Add(NeiResult);
                    }
                }
                return retMTable;
            }
        }
    }
}
