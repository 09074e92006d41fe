/*
 * Collects, for each sector, offsets computed from call-record phase measurements for SW parameter
 * optimisation analysis in CDMA. GetSWAnalysisResult loads sector parameters keyed by sector oid
 * and builds the query. It then streams the records, converts up to six active-set phases from the
 * first and last PSMM measurements with Compute, and appends each result to the list of the
 * record's initial or last sector. The filled lists go to the base class FormatTable, first with
 * the threshold arguments and then for the near-neighbour addition. Any exception is logged and
 * the result is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.Theme.SWParaOptimize
{
    /// <summary>
    /// SW参数优化分析（CDMA中兴场景空间SWParaOptimize）DAL类
    /// </summary>
    internal class SWAnalysisTORTAVIA : SWAnalysisBase
    {
        /// <summary>
        /// Returns null when the sector parameters or the SQL are missing, or on any exception; an
        /// abort request only stops reading, so the records collected so far are still formatted.
        /// </summary>
        public override DataSet GetSWAnalysisResult(int cityId,
            ObjFilter objFilter,RNOP.UIDS.CustomObjects.AlysTime alysTime,
            double winValueScale, double maxMultiple, double maxGene,
            double minWinValue, double minDensityScale, double minGene, double nearAddValue)
        {
            // Assigned inside the if conditions below; because && short-circuits, phase is read
            // only after its column has passed the DBNull check.
            double phase;
            DataSet ds = new DataSet();
            try
            {
                //获取显示格式的表
                RNOP.UIDS.CustomObjects.MDataTable tab = GetResultTable();
                //获取邻区和扇区的参数
                Dictionary<string, SectorSWPara> dictParas =
                GetSectorSWParas(2,objFilter, alysTime.EndDate);
                // Without sector parameters no phase can be converted, so the analysis ends here.
                if (dictParas == null) return null;

                // Keys are sector oid strings and values are the offsets computed for that sector;
                // both the first and last sector of a record write into this same dictionary.
                Dictionary<String, List<double>> gridArraies = new Dictionary<string, List<double>>();
                Dictionary<String, List<double>> gridArraiesSet = new Dictionary<string, List<double>>();

                JobProgressListener.ReportWorkProgress("正在查询通话记录...");
                //临时表格用于统计分析网格内每扇区监控集的平均Win值
                string sql = GetCdlSql(cityId, objFilter, alysTime, 2);
                if (string.IsNullOrEmpty(sql))
                {
                    return null;
                }
                // Counts processed records and is reported before it is incremented, so the first
                // progress message shows 0.
                double rows0 = 0;
                using (DbDataReader dr = AdoNetHelper.Instance.GetDataReader(sql))
                while (dr.Read())
                {
                    #region

                    // Checked once per record; break skips only the remaining records, and
                    // formatting below still runs.
                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        break;
                    }
                    string sFirstOid = null;
                    string sLastOid = null;
                    if (dr["init_sector_oid"] != DBNull.Value) sFirstOid = dr["init_sector_oid"].ToString();
                    if (dr["last_sector_oid"] != DBNull.Value) sLastOid = dr["last_sector_oid"].ToString();

                    SectorSWPara sectorSW1 = null;
                    SectorSWPara sectorSW2 = null;
                    if (!string.IsNullOrEmpty(sFirstOid) && dictParas.ContainsKey(sFirstOid))
                    {
                        sectorSW1 = dictParas[sFirstOid];
                    }
                    if (!string.IsNullOrEmpty(sLastOid) && dictParas.ContainsKey(sLastOid))
                    {
                        sectorSW2 = dictParas[sLastOid];
                    }
                    // -1 marks a missing first reference delay, and in that case the first-sector
                    // phases of this record are skipped.
                    double wRefOneWayDelay = -1;
                    if (dr["tFirst_PSMMRec_wRefOneWayDelay"] != DBNull.Value)
                    {
                        wRefOneWayDelay = Convert.ToDouble(dr["tFirst_PSMMRec_wRefOneWayDelay"]);
                    }
                    // Each measurement has six phase columns, with suffixes 0 to 5.
                    for (int i = 0; i < 6; i++)
                    {
                        // A first sector that is missing from the parameters, or has a null or
                        // non-positive PnInc, contributes nothing.
                        if (sectorSW1 != null && sectorSW1.PnInc != null && sectorSW1.PnInc > 0)
                        {
                            double ret;
                            // Only phases strictly between 0 and 65535 count, so both 0 and 65535
                            // are rejected.
                            if (wRefOneWayDelay != -1
                                && dr["tFirst_PSMMRec_awAct_Phase" + i] != DBNull.Value
                                && (phase = Convert.ToDouble(dr["tFirst_PSMMRec_awAct_Phase" + i])) > 0
                                && phase < 65535)
                            {
                                ret = Compute(sectorSW1.PnInc.Value, phase, wRefOneWayDelay);
                                #region 统计N、W
                                // The new list is stored only when the oid has no entry yet;
                                // otherwise the existing list receives the value.
                                List<double> arr = new List<double>();
                                if (!gridArraies.ContainsKey(sFirstOid))
                                {
                                    gridArraies.Add(sFirstOid, arr);
                                }
                                gridArraies[sFirstOid].Add(ret);
                                #endregion
                            }
                        }

                        // A null last reference delay skips only the last-sector part for this
                        // index, and the loop moves on to the next index.
                        if (dr["tLast_PSMMRec_wRefOneWayDelay"] == DBNull.Value)
                        {
                            continue;   //第二扇区为空
                        }
                        double wLastRefOneWayDelay = Convert.ToDouble(dr["tLast_PSMMRec_wRefOneWayDelay"]);
                        // No -1 sentinel is needed here, because a null delay has already been
                        // handled by the continue above.
                        if (sectorSW2 != null && sectorSW2.PnInc != null
                            && sectorSW2.PnInc > 0)
                        {
                            double ret;
                            if (dr["tLast_PSMMRec_awAct_Phase" + i] != DBNull.Value
                               && (phase = Convert.ToDouble(dr["tLast_PSMMRec_awAct_Phase" + i])) > 0
                               && phase < 65535)
                            {
                                ret = Compute(sectorSW2.PnInc.Value, phase, wLastRefOneWayDelay);
                                #region 统计W
                                List<double> arr = new List<double>();
                                if (!gridArraies.ContainsKey(sLastOid))
                                {
                                    gridArraies.Add(sLastOid, arr);
                                }
                                gridArraies[sLastOid].Add(ret);
                                #endregion
                            }
                        }
                    }
                    #endregion

                    // Reports a running count of records, since the total is not known while
                    // reading.
                    JobProgressListener.ReportWorkProgress("正在查询通话记录，己经完成 " + rows0);
                    rows0++;


                }
                JobProgressListener.ReportWorkProgress("正在查询通话记录，己经完成100%", 100);


                //显示表格
                FormatTable(ds, tab,
                    gridArraies, gridArraiesSet, dictParas,
                    winValueScale, maxMultiple, maxGene, minWinValue, minDensityScale, minGene);

                //近邻追加
                FormatTable(ds, nearAddValue);
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
            return ds;
        }
        /// <summary>
        /// Subtracts the reference delay from the phase, divides by 8, rounds to 8 decimals and
        /// clamps negatives to 0; for example, phase 1000 with delay 200 gives 100, while phase 100
        /// with delay 200 gives -12.5, which becomes 0.
        /// </summary>
        private static double Compute(int pnInc, double phase, double wRefOneWayDelay)
        {
            double ret;
            try
            {
                ret = Math.Round((phase - (wRefOneWayDelay)) / 8,8) ;
                if (ret < 0)
                {
                    ret = 0;
                }
            }
            catch (Exception e)
            {
                // On failure the error is logged and the offset counts as 0.
                LogHandle.Error(e.Message);
                return 0;
            }
            return ret;
        }
    }
}
