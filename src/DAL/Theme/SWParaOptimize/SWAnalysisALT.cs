/*
 * Scans call records and, for each sector, collects a list of delay-gap values against up to five
 * of its measured neighbours. It needs a parameter map from GetSectorSWParas and a query string
 * from GetCdlSql first, then reads the query rows one by one. Each row feeds both its starting
 * sector and its final sector into the shared neighbNumMap. The two FormatTable calls then turn
 * the collected maps and the thresholds into the returned DataSet. Any exception is logged, and
 * the caller gets null instead of a partial result.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.GISKpi;
using System.Data.SqlClient;

namespace RNOP.UIDS.CDMA.DAL.Theme.SWParaOptimize
{
    class SWAnalysisALT : SWAnalysisBase
    {
        /// <summary>
        /// Returns null when the parameter map is missing, the record query string is empty or any
        /// step throws. Otherwise it returns the DataSet that the two FormatTable calls fill.
        /// </summary>
        public override DataSet GetSWAnalysisResult(int cityId, ObjFilter objFilter, AlysTime alysTime, double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, double minGene, double nearAddValue)
        {
            DataSet calcuResultSet = new DataSet();

            try
            {
                //1 创建表
                MDataTable resultTable = GetResultTable();

                //一、分析参数
                //1 分析参数Map
                Dictionary<string, SectorSWPara> sectorSWParaMap = GetSectorSWParas(4, objFilter, alysTime.EndDate);	//小区ID-分析参数Map
                if (sectorSWParaMap == null) return null;

                // Maps a sector id to every value Compute produced for that sector. The same list
                // grows across rows, so a sector seen in many records gets many entries.
                Dictionary<string, List<double>> neighbNumMap = new Dictionary<string, List<double>>();
                Dictionary<string, List<double>> tchDropNumMap = new Dictionary<string, List<double>>();

                //二、查询通话记录
                JobProgressListener.ReportWorkProgress("正在查询通话记录...");
                string cdlSql = GetCdlSql(cityId, objFilter, alysTime, 4);
                if (string.IsNullOrEmpty(cdlSql))
                {
                    return null;
                }

                // Counts rows that have been read, for the progress text only. It is reported
                // before it is incremented, so the first row shows 0.
                double finishCount = 0;
                // The reader is disposed once the while loop ends, whether it ends at the last row
                // or through the pause/abort break.
                using (DbDataReader dr = AdoNetHelper.Instance.GetDataReader(cdlSql))
                while (dr.Read())
                {
                    //任务暂停
                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        // Leaving the loop early still runs FormatTable, so an aborted job formats
                        // whatever rows were collected up to that point.
                        break;
                    }

                    //查询小区详细
                    string sector_oid1 = dr["init_sector_oid"].ToString();	//分析小区
                    string sector_oidn = dr["last_sector_oid"].ToString();	//邻区小区

                    double rfChips1 = 0;
                    double rfChipsn = 0;
                    // Slot 0 holds the sector's own chip value; slots 1 to 5 hold neighbours. A
                    // null or non-positive slot 0 breaks out, and that side of the record then
                    // adds no values.
                    for (int i = 0; i < 6; i++)
                    {
                        if (i == 0)
                        {
                            if (dr["access_rf_chips0"] == System.DBNull.Value)
                            {
                                break;
                            }
                            rfChips1 = Convert.ToDouble(dr["access_rf_chips0"]);
                            if (rfChips1 <= 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // A neighbour slot counts only when its chip value is non-null and
                            // positive and its handoff column is non-null. Slots that fail the
                            // test are skipped without ending the loop.
                            if (dr["access_rf_chips" + i] != System.DBNull.Value
                                && (rfChipsn = Convert.ToDouble(dr["access_rf_chips" + i])) > 0
                                && dr["access_rf_ho" + i] != System.DBNull.Value)
                            {

                                double calculateValue = Compute(rfChips1, rfChipsn);
                                //邻区数统计
                                int num = Convert.ToInt32(dr["access_rf_ho" + i]);//执行
                                Dictionary<string, List<double>> tempMap1N1;

                                tempMap1N1 = neighbNumMap;
                            
                                if (tempMap1N1 != null)
                                {
                                    List<double> dataList = new List<double>();
                                    if (!tempMap1N1.ContainsKey(sector_oid1))
                                    {
                                        tempMap1N1.Add(sector_oid1, dataList);
                                    }
                                    // The values for the access side are filed under the starting
                                    // sector.
                                    tempMap1N1[sector_oid1].Add(calculateValue);
                                }
                            }
                        }

                    }
                    // Same scan over the last_* columns. rfChips1 is reloaded from last_rf_chips0,
                    // so it does not depend on the access side.
                    for (int i = 0; i < 6; i++)
                    {
                        if (i == 0)
                        {
                            if (dr["last_rf_chips0"] == System.DBNull.Value)
                            {
                                break;
                            }
                            rfChips1 = Convert.ToDouble(dr["last_rf_chips0"]);
                            if (rfChips1 <= 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            if (dr["last_rf_chips" + i] != System.DBNull.Value
                                && (rfChipsn = Convert.ToDouble(dr["last_rf_chips" + i])) > 0
                                && dr["last_rf_ho" + i] != System.DBNull.Value)
                            {

                                double calculateValue = Compute(rfChips1, rfChipsn);
                                //邻区数统计 
                                int num = Convert.ToInt32(dr["last_rf_ho" + i]);//执行
                       

                                Dictionary<string, List<double>> tempMap1N1;

                                tempMap1N1 = neighbNumMap;
                            
                                if (tempMap1N1 != null)
                                {
                                    List<double> dataList = new List<double>();
                                    if (!tempMap1N1.ContainsKey(sector_oidn))
                                    {
                                        tempMap1N1.Add(sector_oidn, dataList);
                                    }
                                    // The values for the last side are filed under the final
                                    // sector, which may be the same key as the starting sector.
                                    tempMap1N1[sector_oidn].Add(calculateValue);
                                }
                            }

                        }

                    }



                    JobProgressListener.ReportWorkProgress("正在查询通话记录，己经完成 " + finishCount);
                    finishCount++;
                }
                JobProgressListener.ReportWorkProgress("正在查询通话记录，己经完成100%", 100);
           

                //四 格式化表格数据
                FormatTable(calcuResultSet, resultTable, neighbNumMap, tchDropNumMap, sectorSWParaMap, winValueScale, maxMultiple, maxGene, minWinValue, minDensityScale, minGene);
                // The second overload runs after the first one has filled calcuResultSet and takes
                // only nearAddValue, so the call order matters.
                FormatTable(calcuResultSet, nearAddValue);
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
            return calcuResultSet;
        }

        /// <summary>
        /// Returns the neighbour's lead over the sector divided by 8 and rounded to 8 decimals, or
        /// 0 when the neighbour is not larger. For example, delay1=10 and delayN=26 give 16/8=2,
        /// while delay1=26 and delayN=10 give 0. The result is never negative.
        /// </summary>
        private static double Compute(double delay1, double delayN)
        {
            //做减法，数值大的即为最好的小区
            //差值越大，表明双邻区关系越好
            if (delay1 >= delayN)
            {
                return 0;
            }

            double v = 0;
            try
            {
                v = Math.Round((delayN - delay1) / 8.0, 8);
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message);
                return 0;
            }
            return v;
        }
    }
}
