/*
 * Analyses sector search-window settings against delay spreads seen in call records.
 * GetSWAnalysisResult first loads each sector's current search-window values through
 * GetSectorSWParas, then streams call records and, for each record's first and last pilot-strength
 * report, turns every pilot's one-way delay into a difference from the reference pilot's delay.
 * The differences are grouped by sector and by pilot set and passed with the settings to the two
 * FormatTable overloads, which fill the returned DataSet. Both query loops report progress and
 * stop early on pause or abort. Any exception is logged and the caller gets null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.DAL.Theme.SWParaOptimize
{
    /// <summary>
    /// 搜索窗参数优化-旧版 的业务逻辑类。
    /// </summary>
    internal class SWAnalysisHW:SWAnalysisBase
    {
        #region 方法
        /// <summary>
        /// 主查询主方法
        /// </summary>
        /// <param name="cityId">地市编号</param>
        /// <param name="objFilter">条件过滤器</param>
        /// <param name="alysTime">统计时间段</param>
        /// <param name="winValueScale">窗宽比例值基准值。</param>
        /// <param name="maxMultiple">最大倍数。</param>
        /// <param name="maxGene">最大上下浮动幅度</param>
        /// <param name="minWinValue">最小窗值。</param>
        /// <param name="minDensityScale">最小密度比例。</param>
        /// <param name="minGene">最小上下浮动幅度。</param>
        /// <param name="nearAddValue">近似加值</param>
        /// <returns></returns>
        public override System.Data.DataSet GetSWAnalysisResult(int cityId, RNOP.UIDS.CDMA.Model.Conditions.ObjFilter objFilter, CustomObjects.AlysTime alysTime, double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, double minGene, double nearAddValue)
        {
            // ret is returned only when no exception escapes; the catch below turns every failure
            // into a logged null.
            DataSet ret = new DataSet();
            try
            {
                MDataTable dt = GetResultTable();
                // The parameter lookup returns null only from its own catch, so a failed lookup
                // ends the whole analysis; an empty dictionary still proceeds.
                Dictionary<string,SectorSWPara> sectorSWDict = GetSectorSWParas(objFilter,alysTime.EndDate);
                if(sectorSWDict==null) return null;
                // calls collects delay differences for pilot set 1 and meets for pilot set 0,
                // keyed by sector oid; pilots with any other pilot set value are dropped.
                Dictionary<string, List<double>> calls = new Dictionary<string, List<double>>();
                Dictionary<string, List<double>> meets = new Dictionary<string, List<double>>();

                JobProgressListener.ReportWorkProgress("正在查询通话记录...");

                // An empty query from GetCdlSql ends the analysis with null before any record is
                // read.
                string sql = GetCdlSql(cityId, objFilter, alysTime,1);
                if (string.IsNullOrEmpty(sql))
                {

                    return null;
                }
                 
                // pro is a raw count of rows read, and it is reported as such rather than as a
                // percentage.
                double pro = 0;
                 
                // The using covers the whole while statement, so the reader is disposed only after
                // the loop ends or breaks.
                using (DbDataReader dr = AdoNetHelper.Instance.GetDataReader(sql))
                
                while (dr.Read())
                {
                    // Abort only stops reading; the differences collected so far are still
                    // formatted and returned.
                    if (JobProgressListener.CheckPauseAndAbort()) break;
                    // The first_ columns are credited to the starting sector and the last_ columns
                    // to the ending sector.
                    string startSectorOid = dr["init_sector_oid"].ToString();
                    string endSectorOid = dr["last_sector_oid"].ToString();
                     double delay1 = 0, delayN = 0;
                    //1.1  子区,语音激活态,主服务小区
                    #region 1.1  start 
                    //搜索主服务小区的 主服务集，并记录到字典里面

                    for (int i = 0; i < 6; i++)
                    {
                        
                        // Slot 0 is the reference pilot: if its delay is null or not positive, the
                        // break discards every other pilot of this report.
                        if (i == 0)
                        {

                            if (dr["first_psmm_pn_onewaydelay0"] == DBNull.Value)
                                break;

                            delay1 = Convert.ToDouble(dr["first_psmm_pn_onewaydelay0"]);

                            if (delay1 <= 0)
                                break;
                        }
                        else
                        {
                            // delayN is assigned inside the condition, so short-circuiting reads
                            // it only when the column is not null, and a non-positive delay or a
                            // missing pilot set skips just this slot.
                            if (dr["first_psmm_pn_onewaydelay" + i] == DBNull.Value || (delayN = Convert.ToDouble(dr["first_psmm_pn_onewaydelay" + i])) <= 0 || dr["first_psmm_pn_pilotset" + i] == DBNull.Value)
                                continue;
                            // For example, a reference delay of 1.21 and a pilot delay of 1.23
                            // give (1.23 - 1.21) / 4 = 0.005.
                            double dValue = Compute(delay1,delayN);
                            int pilotSet = Convert.ToInt32(dr["first_psmm_pn_pilotset" + i]);
                            Dictionary<string, List<double>> dictTmp = null;
                            if (pilotSet == 0)
                                dictTmp = meets;
                            else if (pilotSet == 1)
                                dictTmp = calls;
                            if (dictTmp != null)
                            {

                                // A sector's list is created the first time that sector
                                // contributes to this dictionary.
                                if (!dictTmp.ContainsKey(startSectorOid))
                                    dictTmp.Add(startSectorOid, new List<double>());

                                dictTmp[startSectorOid].Add(dValue);

                            }
                        }
                    }

                    //搜索邻区的 主服务集，并记录到字典里面

                    for (int i = 0; i < 6; i++)
                    {

                        // delay1 is reloaded from the last_ reference slot, so nothing from the
                        // first_ pass carries over. A sector can collect values both as a start
                        // sector and as an end sector in the same dictionaries.
                        if (i == 0)
                        {

                            if (dr["last_psmm_pn_onewaydelay0"] == DBNull.Value)
                                break;

                            delay1 = Convert.ToDouble(dr["last_psmm_pn_onewaydelay0"]);

                            if (delay1 <= 0)
                                break;
                        }
                        else
                        {
                            if (dr["last_psmm_pn_onewaydelay" + i] == DBNull.Value || (delayN = Convert.ToDouble(dr["last_psmm_pn_onewaydelay" + i])) <= 0 || dr["last_psmm_pn_pilotset" + i] == DBNull.Value)
                                continue;
                            double dValue = Compute(delay1, delayN);
                            int pilotSet = Convert.ToInt32(dr["last_psmm_pn_pilotset" + i]);
                            Dictionary<string, List<double>> dictTmp = null;
                            if (pilotSet == 0)
                                dictTmp = meets;
                            else if (pilotSet == 1)
                                dictTmp = calls;
                            if (dictTmp != null)
                            {

                                if (!dictTmp.ContainsKey(endSectorOid))
                                    dictTmp.Add(endSectorOid, new List<double>());

                                dictTmp[endSectorOid].Add(dValue);

                            }
                        }
                    }
#endregion 
                    // This message is sent once per record, before the count is incremented.
                    JobProgressListener.ReportWorkProgress("正在查询通话记录，己经完成 "+pro);
                    pro++;
                }
                     
                     
                // 100% is reported even when the loop was left through the abort check.
                JobProgressListener.ReportWorkProgress("正在查询通话记录，己经完成100%", 100);

                
                // The first overload builds the result from dt, the collected lists, the current
                // settings and the tuning values. The second then works on the same ret with
                // nearAddValue, so this order matters.
                FormatTable(ret,dt, calls, meets, sectorSWDict, winValueScale, maxMultiple, maxGene, minWinValue, minDensityScale, minGene);
                FormatTable(ret,  nearAddValue);
                 

            }
            catch (Exception ex)
            {
                 
                LogHandle.Error(ex.Message,ex);
                return null;
            }

            return ret;

        }
        
        /// <summary>
        /// 计算例如（1.23-1.21）/4，要求保留8位小数
        /// </summary>
        /// <param name="delay1"></param>
        /// <param name="delayN"></param>
        /// <returns></returns>
        private static double Compute(double delay1, double delayN)
        {
            // A pilot whose delay is not later than the reference yields 0, and that zero is still
            // added to the sector's list by the caller.
            if (delay1 >= delayN)
                return 0;
            double ret;

            try
            {
                ret = (delayN - delay1) / 4;
                // Rounding to 8 decimals removes floating-point noise; for example (1.23 - 1.21) /
                // 4 gives about 0.0050000000000000044 and becomes 0.005.
                ret = Math.Round(ret, 8);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message);
                return 0;
            }
            return ret;
        }
        /// <summary>
        /// 获取小区当前设置的参数情况。
        /// </summary>
        /// <param name="objFilter">条件过滤器</param>
        /// <param name="timeStamp"></param>
        /// <returns></returns> 
         public Dictionary<string, SectorSWPara> GetSectorSWParas(ObjFilter objFilter, DateTime timeStamp)
        {
            // An empty dictionary means no field definitions were found; null is returned only
            // from the catch below.
            Dictionary<string, SectorSWPara> dict = new Dictionary<string, SectorSWPara>();
            string tmpTable =null;
            try
            {
                JobProgressListener.ReportWorkProgress("正在准备查询历史参数设置情况...");

                // The reader later looks up the columns srch_win_a and srch_win_n, so these must
                // come from the aliases built from ItemText below. A missing column throws inside
                // the per-column try and leaves that value unset.
                string sql = "select oid,related_sector";

                //注意如果是商用网络直接连接公司的网管，记得检查指标监测项是否已经添加相应字段进去。
                string code = "SWPara_1";
                //获得相应的参数定义
                IList<ModCommCfgData> fields = ModCommCfgData.GetPlatParaAttrDefList(code);
                string tabName = null;
                if (fields == null || fields.Count == 0)
                    return dict;
                foreach (var item in fields)
                {
                    if (string.IsNullOrEmpty(item.ItemValue))
                        continue;
                    // Definitions whose id does not resolve are skipped. The table name comes from
                    // the first one that resolves, and later definitions are assumed to share it.
                    PlatParaAttrDef pd = PlatParaAttrDef.GetById(item.ItemValue);
                    if (pd != null)
                    {
                        sql += "," + pd.FieldName + " as \"" + item.ItemText + "\"";
                        if (string.IsNullOrEmpty(tabName))
                        {
                            tabName = pd.TableName;
                        }
                    }
                }

                sql += " from " + tabName + " a";
            
                // Filters apply in order of precedence: BSC oids first, then cell oids, and
                // otherwise the first city id only.
                if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                {
                    sql += " where " + objFilter.GetNeCellWhere();
                }
                else if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
                {
                    // Fewer than four cell oids are filtered inline, with every "oid" in the
                    // generated clause replaced by related_sector. Larger lists are joined through
                    // a temporary table instead.
                    if (objFilter.CellOid.Length < 4)
                    {
                       
                        sql += " where " + objFilter.GetNeCellWhere().Replace("oid","related_sector");
                    }
                    else
                    {
                        // The temporary table is dropped in the finally block, whether the query
                        // succeeds, aborts or fails.
                        tmpTable = AdoNetHelper.Instance.SaveMiddleTempTable(objFilter.CellOid,"tmp_oid", "sector");
                        sql += "," + tmpTable + " b where a.related_sector=b.tmp_oid";
                    }
                }
                else
                {
                    
                    sql += " where city_id=" + objFilter.CityID[0];
                }
                // " and" is safe to append because every branch above has already added a where
                // clause or a join condition.
                sql += " and a.time_stamp=" + AdoNetHelper.Instance.GetDateExpression( timeStamp );

                int count = 0;
                
                using (DbDataReader dr = AdoNetHelper.Instance.GetDataReader(sql))
                while (dr.Read())
                {
                    // On abort the partial dictionary is returned; the finally block still drops
                    // the temp table, but the completion message is skipped.
                    if (JobProgressListener.CheckPauseAndAbort() )
                        return dict;

                    SectorSWPara sectorSWPara = new SectorSWPara();
                    //小区Oid
                    sectorSWPara.Oid = dr["related_sector"].ToString();
                    //获得小区pn码
                    CSector cSector = CSector.GetById(sectorSWPara.Oid);
                    
                    // When the sector is unknown, Pn keeps its default value.
                    if (cSector != null)
                    {
                        sectorSWPara.Pn = cSector.Pn;
                    }
                    //把606CHIPS 转化为 10（代号）
                    try
                    {
                        // A value such as "606CHIPS" is reduced to 606 before conversion. A parse
                        // failure is swallowed and leaves SwaValue unset.
                        if (dr["srch_win_a"] != DBNull.Value)
                            sectorSWPara.SwaValue = GetSWValue(Convert.ToInt32(dr["srch_win_a"].ToString().Replace("CHIPS", "")));
                    }
                    catch { }
                    try
                    {
                        //把606CHIPS 转化为 10（代号）
                        if (dr["srch_win_n"] != DBNull.Value)
                            sectorSWPara.SwnValue = GetSWValue(Convert.ToInt32(dr["srch_win_n"].ToString().Replace("CHIPS", "")));
                    }
                    catch { }


                    // When the same sector appears in several rows, the last row read wins.
                    if (dict.ContainsKey(sectorSWPara.Oid))
                    {
                        dict[sectorSWPara.Oid] = sectorSWPara;
                    }
                    else
                    {
                        dict.Add(sectorSWPara.Oid, sectorSWPara);
                    }

                    JobProgressListener.ReportWorkProgress("正在准备查询历史参数设置情况，己经获取记录 " + count + " 条记录");
                    
                    
                    count++;
                }
                 

            }
            catch (Exception ex)
            {
                 
                // Returning null here makes GetSWAnalysisResult stop with null.
                LogHandle.Error(ex.Message);
                return null;
            }
            finally
            {
                // Errors while dropping the temporary table are swallowed, so they cannot replace
                // the result or the original exception.
                if (!string.IsNullOrEmpty(tmpTable))
                {
                    try
                    {
                        AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTable);
                    }
                    catch { }
                }
            }

            JobProgressListener.ReportWorkProgress("历史参数设置情况查询完成");
            return dict;
        }
#endregion
    }
}
