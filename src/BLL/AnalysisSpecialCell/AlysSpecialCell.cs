/*
 * Finds sectors with over-coverage or weak-coverage from call records, for either the 1X or the
 * EVDO network. QryAlysAllData loads the condition templates, then for each vendor of the city
 * runs a query and passes the records to AlysData (1X) or AlysEvDoData (EVDO). Those two methods
 * evaluate the configured expressions on each record and add per-sector hit counts, per-sector
 * record totals and per-condition point counts into the shared AlysSpecialCellRst. Each vendor
 * pass reads those counters from the result object and writes them back, so counts build up across
 * vendors. AlysRstMDt runs once at the end and turns each sector's hit ratio into a percentage
 * test, producing the result table and the summary counts.
 */
using Ralvitor.RNOP.Common;
using Ralvitor.RNOP.Common.Jobs;
using Ralvitor.RNOP.Common.UI;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.AnalysisSpecialCell;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.Model.Share.BaseData;
using System;
using System.Collections.Generic;


namespace RNOP.UIDS.CDMA.BLL.AnalysisSpecialCell
{
    /// <summary>
    /// Stateless apart from the progress listener; all analysis state travels in the
    /// AlysSpecialCellRst passed to QryAlysAllData.
    /// </summary>
    [ServiceImplementation]
    public class AlysSpecialCell : IAlysSpecialCell, IWorkComponent
    {
        /// <summary>
        /// Listener set by the caller; while it is null the property falls back to the service
        /// locator.
        /// </summary>
        IJobProgressListener _progressListener;

        /// <summary>
        /// The getter does not store the located instance, so each access made while no listener is
        /// set asks the locator again.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        /// <summary>
        /// Returns null in three cases: the template id count is wrong, the job is paused or
        /// aborted between vendors, or an exception escapes (its message is shown in a popup).
        /// tempIds must hold 3 comma-separated ids for 1X or 4 for EVDO; for example "5,6,7" passes
        /// for 1X but fails for EVDO. alysSpecialCellRst is both input and output: counts already
        /// in it are added to, not replaced, and its names, definitions and summary counts are
        /// filled here.
        /// </summary>
        [JobDescription("全网覆盖分析")]
        public MDataTable QryAlysAllData(string tempIds, int cityId, AlysTime time, string[] carrOids, int carrFreq, AlysUICfg alysUiCfg, AlysSpecialCellRst alysSpecialCellRst,bool isNet1X)
        {
            MDataTable result = null;
            Dictionary<string, List<double>> dicBtsInfo = new Dictionary<string, List<double>>();

            try
            {

                JobProgressListener.ReportWorkProgress("查询参数设置数据");
                // All five configs start empty and are filled from tempIds by one of the two Init
                // calls below; configs that the chosen network branch does not use stay as
                // constructed.
                OverCoverCfg overCoverCfg = new OverCoverCfg();     //过覆盖条件配置
                WeakCoverCfg weakCoverCfg = new WeakCoverCfg();     //弱覆盖条件配置
                EcIoCountCfg ecIoCountCfg = new EcIoCountCfg();     //Ec/Io统计条件配置
                PilotCountCfg pilotCountCfg = new PilotCountCfg();  //Pilot功率统计配置
                PilotNumCountCfg pilotNumCountCfg = new PilotNumCountCfg();     //可用Pilot记录个数统计
                string[] arrTempIds = tempIds.Split(',');
                
                //1X查询
                if (isNet1X)
                {
                    if ( arrTempIds.Length != 3 )
                    {
                        LogHandle.Error("条件配置参数个数错误");
                        return result;
                    }
                    AlysCommFunc.InitTempInfo(tempIds, overCoverCfg, weakCoverCfg, ecIoCountCfg, alysUiCfg);
                    // Copying the names here matters because AlysData later merges its
                    // per-condition counts by looping over alysSpecialCellRst.DicEcIoCountName,
                    // which must match the length of its own count array.
                    alysSpecialCellRst.DicEcIoCountName = ecIoCountCfg.DicEcIoCountName;
                }
                else    //EVDO查询
                {
                    if ( arrTempIds.Length != 4 )
                    {
                        LogHandle.Error("条件配置参数个数错误");
                        return result;
                    }
                    AlysCommFunc.InitEvDoTempInfo(tempIds, overCoverCfg, weakCoverCfg, pilotCountCfg, pilotNumCountCfg, alysUiCfg);
                    // Same reason as the 1X branch: AlysEvDoData's merge loops run over these two
                    // name dictionaries on the result object.
                    alysSpecialCellRst.DicPilotCountName = pilotCountCfg.DicPilotCountName;
                    alysSpecialCellRst.DicPilotNumCountName = pilotNumCountCfg.DicPilotNumCountName;
                }
                // Both definitions are copied for either network, since the over and weak tests
                // run in both analysis paths.
                alysSpecialCellRst.OverCoverDefine = overCoverCfg.OverCoverDefine;
                alysSpecialCellRst.WeakCoverDefine = weakCoverCfg.WeakCoverDefine;

                JobProgressListener.ReportWorkProgress("依据不同厂商查询数据");
                IList<CityVendor> CityVdLst = CityVendor.GetCityVendorList(cityId);                 
                // The same flag is passed to the query as bTaskOrBase and read again by
                // AlysData/AlysEvDoData to choose the init_ or last_ columns.
                bool bTaskOrBase = alysUiCfg.InitData;

                foreach ( CityVendor cityVendor in CityVdLst)   
                {
                    JobProgressListener.ReportWorkProgress("查询厂商ID=" + cityVendor.VendorId + "数据");

                    // Checked once per vendor, before its query, so an abort takes effect only
                    // between vendor passes; returning null discards counts gathered so far.
                    if ( JobProgressListener.CheckPauseAndAbort() )
                    {
                        return null;
                    }
                    if ( isNet1X )   //查询1X
                    {
                        // The using block disposes the record enumerator once the vendor pass
                        // ends, even if the analysis throws.
                        using (IRecordEnumerator cdlQueryResult = AlysCommFunc.QueryData(JobProgressListener, cityId, cityVendor.VendorId,cityVendor.VersionId, ServiceTypes.OneX, carrOids, carrFreq, bTaskOrBase, time))
                        {
                            JobProgressListener.ReportWorkProgress("计算厂家原始数据");
                            AlysData(dicBtsInfo, overCoverCfg, weakCoverCfg, ecIoCountCfg, alysUiCfg, alysSpecialCellRst, cdlQueryResult);
                        }
                    }
                    else    //查询EvDO
                    {
                        using (IRecordEnumerator cdlQueryResult = AlysCommFunc.QueryData(JobProgressListener, cityId, cityVendor.VendorId, cityVendor.VersionId, ServiceTypes.EvDO, carrOids, carrFreq, bTaskOrBase, time))
                        {
                            JobProgressListener.ReportWorkProgress("计算厂家原始数据");
                            AlysEvDoData(overCoverCfg, weakCoverCfg, pilotCountCfg, pilotNumCountCfg, alysUiCfg, alysSpecialCellRst, cdlQueryResult);
                        }
                    }
                }
                JobProgressListener.ReportWorkProgress("计算统计最终结果数据");
                // Runs only after every vendor has been processed, so ratios use totals summed
                // across all vendors.
                result = AlysRstMDt(overCoverCfg, weakCoverCfg, alysSpecialCellRst);
            }
            catch (Exception ex)
            {
                MsgPopup.Info(ex.Message);
                return null;
            }
            return result;
        }

        /// <summary>
        /// Scans one vendor's 1X records and adds their results into the counters held by
        /// alysSpecialCellRst. For each record with an Ec/Io value and a delay, it tests the
        /// over-coverage and weak-coverage expressions, counts the record toward its sector's
        /// total, and counts each Ec/Io condition it meets.
        /// </summary>
        private void AlysData(Dictionary<string, List<double>> dicBtsInfo, OverCoverCfg overCoverCfg, WeakCoverCfg weakCoverCfg, EcIoCountCfg ecIoCountCfg, AlysUICfg alysUiCfg, AlysSpecialCellRst alysSpecialCellRst, IRecordEnumerator cdlQueryResult)
        {
            List<double> lsOverCover = new List<double>();
            List<double> lsWeakCover = new List<double>();
            List<double> lsEcIoCount = new List<double>();

            Dictionary<string, int> dicOverCover = new Dictionary<string, int>();
            Dictionary<string, int> dicWeakCover = new Dictionary<string, int>();
            Dictionary<string, int> dicExistCell = new Dictionary<string, int>();
            Dictionary<string, string> dicCoverCellName = new Dictionary<string, string>();
            // The running counters come from the result object, so this pass continues from what
            // earlier vendor passes stored.
            dicOverCover = alysSpecialCellRst.DicOverCoverRst;
            dicWeakCover = alysSpecialCellRst.DicWeakCoverRst;
            dicExistCell = alysSpecialCellRst.DicExistCellRst;
            dicCoverCellName = alysSpecialCellRst.DicCoverCellName;

            // Per-condition counts for this call only; they start at zero and are added into
            // DicEcIoCountPoint after the loop.
            int[] arrEcIoCount = new int[ecIoCountCfg.DicEcIoCountName.Count];
            Dictionary<int, int> dicEcIoCountPoint = new Dictionary<int,int>();
            for ( int i = 0; i<ecIoCountCfg.DicEcIoCountName.Count; i++)
            {
                arrEcIoCount[i] = 0;
            }

            try
            {
                string strEcIoFiledName;
                string strSectorNameFiledName;
                string strCarrOidFiledName;
                string strSectorOidFiledName;
                string strSiteOidFiledName;
                string strLon;
                string strLat;
                // InitData picks which set of columns is read: the init_ values or the last_
                // values of each record.
                if ( alysUiCfg.InitData )
                {
                    strLon = "init_lon";
                    strLat = "init_lat";
                    strEcIoFiledName = "init_ecio";
                    strSectorNameFiledName = "init_sector_lcname";
                    strCarrOidFiledName = "init_carr_oid";
                    strSectorOidFiledName = "init_sector_oid";
                    strSiteOidFiledName = "init_site_oid";
                }
                else
                {
                    strLon = "last_lon";
                    strLat = "last_lat";
                    strEcIoFiledName = "last_ecio";
                    strSectorNameFiledName = "last_sector_lcname";
                    strCarrOidFiledName = "last_carr_oid";
                    strSectorOidFiledName = "last_sector_oid";
                    strSiteOidFiledName = "last_site_oid";
                }
               
               // Progress is reported every 300 records, e.g. at 300, 600 and 900.
               int cur_cnt=0;
               JobProgressListener.ReportWorkProgress("提交话单数据查询...");

               foreach (IDictionary<String, Object> record in cdlQueryResult.Records)
               {
                   cur_cnt++;
                   if ((cur_cnt % 300) == 0)
                   {
                       JobProgressListener.ReportWorkProgress(cur_cnt, "正在分析话单数据...");
                   }
                   double ecio;
                   // Records with no Ec/Io are skipped before they reach any counter, so they
                   // count neither as hits nor toward the sector total. A database null turns into
                   // empty text through ToString and is skipped by the length check; text that
                   // does not parse throws into the catch below.
                   if ( record[strEcIoFiledName] != null )
                   {
                       string s_ecio = record[strEcIoFiledName].ToString();
                       if (s_ecio.Length > 0)
                       {
                           ecio = double.Parse(s_ecio);
                       }
                       else
                       {
                           continue;   //不符合条件，继续
                       }
                   }
                   else
                   {
                       continue;   //不符合条件，继续
                   }

                   // The trimmed OID is the key for every per-sector dictionary; the name is kept
                   // as read and is used only for display.
                   string sectorOId = record[strSectorOidFiledName].ToString().Trim();   //当前小区的OID
                   string sectorName = record[strSectorNameFiledName].ToString();      //当前小区对应sector_lcname
                   string siteOId;

                   CSector cS = CSector.GetById(sectorOId);
                   if (cS != null)
                   {
                       siteOId = cS.RelatedBts;
                   }
                   else
                   {
                       siteOId = record[strSiteOidFiledName].ToString().Trim();
                   }

                   double delay;
                   double sectorDis;
                   // The delay always comes from AlysCommFunc.InitDelayFiledName, whatever
                   // InitData says. Records without one are skipped, so they are not counted in
                   // the sector total either.
                   if (record[AlysCommFunc.InitDelayFiledName] != DBNull.Value)
                   {
                       delay = Convert.ToDouble(record[AlysCommFunc.InitDelayFiledName]);
                       // Distance is 28 times the delay, e.g. delay 4 gives 224 * 4 / 8 = 112.
                       sectorDis = 224d * delay / 8d;  //（以码片数度量；且两端设备没有重复测试误差情况下）
                   }
                   else
                   {
                       continue;
                   }

                   // Builds the values for each condition's parameters from ecio and sectorDis;
                   // GetBoolExpress then evaluates the expression against the parameter list and
                   // these values.
                   lsOverCover = AlysCommFunc.GetParaValue(overCoverCfg.OverCoverPara, ecio, sectorDis);   //获取过覆盖参数
                   lsWeakCover = AlysCommFunc.GetParaValue(weakCoverCfg.WeakCoverPara, ecio, sectorDis);   //获取弱覆盖参数

                   //扫弱比小区 计算
                   if (AlysCommFunc.GetBoolExpress(overCoverCfg.OverCoverExpress, overCoverCfg.OverCoverPara, lsOverCover))
                   {
                       int iCount;
                       // Removing and re-adding with the incremented value acts as "count + 1", so
                       // a sector's first hit stores 1 and its third stores 3.
                       if (dicOverCover.ContainsKey(sectorOId))
                       {
                           iCount = dicOverCover[sectorOId] + 1;
                           dicOverCover.Remove(sectorOId);
                       }
                       else
                       {
                           iCount = 1;
                       }
                       dicOverCover.Add(sectorOId, iCount);
                       // A sector's display name is taken from its first over or weak hit and
                       // never overwritten.
                       if (!dicCoverCellName.ContainsKey(sectorOId))
                       {
                           dicCoverCellName.Add(sectorOId, sectorName);
                       }
                   }

                    //扫弱覆盖比小区 计算
                   if (AlysCommFunc.GetBoolExpress(weakCoverCfg.WeakCoverExpress, weakCoverCfg.WeakCoverPara, lsWeakCover))
                   {
                       int iCount;
                       if (dicWeakCover.ContainsKey(sectorOId))
                       {
                           iCount = dicWeakCover[sectorOId] + 1;
                           dicWeakCover.Remove(sectorOId);
                       }
                       else
                       {
                           iCount = 1;
                       }
                       dicWeakCover.Add(sectorOId, iCount);
                       if (!dicCoverCellName.ContainsKey(sectorOId))
                       {
                           dicCoverCellName.Add(sectorOId, sectorName);
                       }
                   }

                   // Every record that got this far counts toward its sector's total, whether or
                   // not it met a coverage condition; this total is the denominator in AlysRstMDt.
                   if (dicExistCell.ContainsKey(sectorOId))
                   {
                       int iExistCount = dicExistCell[sectorOId] + 1;
                       dicExistCell.Remove(sectorOId);
                       dicExistCell.Add(sectorOId, iExistCount);
                   }
                   else
                   {
                       dicExistCell.Add(sectorOId, 1);
                   }

                   // Only indices that have an expression are tested; the others keep a count of
                   // zero but are still merged below.
                   for (int i = 0; i < ecIoCountCfg.DicEcIoCountName.Count; i++)
                   {
                       if (ecIoCountCfg.DicEcIoCountExpress.ContainsKey(i))
                       {
                           lsEcIoCount = AlysCommFunc.GetParaValue(ecIoCountCfg.DicEcIoCountPara[i], ecio, sectorDis);
                           if ( AlysCommFunc.GetBoolExpress(ecIoCountCfg.DicEcIoCountExpress[i], ecIoCountCfg.DicEcIoCountPara[i], lsEcIoCount) )
                           {
                               arrEcIoCount[i]++;
                           }                           
                       }
                   } 
                                     
               }

               // Merges by condition index: if an earlier vendor stored 10 at index 0 and this
               // pass counted 4, index 0 becomes 14.
               dicEcIoCountPoint = alysSpecialCellRst.DicEcIoCountPoint;
               for (int i = 0; i < alysSpecialCellRst.DicEcIoCountName.Count; i++)
               {
                   int cnt;
                   if (dicEcIoCountPoint.ContainsKey(i))
                   {
                       cnt = dicEcIoCountPoint[i] + arrEcIoCount[i];
                       dicEcIoCountPoint.Remove(i);
                       dicEcIoCountPoint.Add(i, cnt);
                   }
                   else
                   {
                       cnt = arrEcIoCount[i];
                       dicEcIoCountPoint.Add(i, cnt);
                   }
               }

               // Writing the counters back is what passes them on to the next vendor pass and to
               // AlysRstMDt.
               alysSpecialCellRst.DicOverCoverRst = dicOverCover;
               alysSpecialCellRst.DicWeakCoverRst = dicWeakCover;
               alysSpecialCellRst.DicExistCellRst = dicExistCell;
               alysSpecialCellRst.DicEcIoCountPoint = dicEcIoCountPoint;
               alysSpecialCellRst.DicCoverCellName = dicCoverCellName;
            }
            catch ( Exception ex )
            {
                LogHandle.Error("AlysSpecialCell-AlysData内部错误", ex);
            }
        }

        /// <summary>
        /// Same flow as AlysData for EVDO records, but the condition values come from pilot_str and
        /// the active-set pilot count instead of Ec/Io and distance, and two sets of per-condition
        /// counts are kept instead of one.
        /// </summary>
        private void AlysEvDoData(OverCoverCfg overCoverCfg, WeakCoverCfg weakCoverCfg, PilotCountCfg pilotCountCfg, PilotNumCountCfg pilotNumCountCfg, AlysUICfg alysUiCfg, AlysSpecialCellRst alysSpecialCellRst, IRecordEnumerator cdlQueryResult)
        {
            List<double> lsOverCover = new List<double>();
            List<double> lsWeakCover = new List<double>();
            List<double> lsPilotCount = new List<double>();
            List<double> lsPilotNumCount = new List<double>();

            Dictionary<string, int> dicOverCover = new Dictionary<string, int>();
            Dictionary<string, int> dicWeakCover = new Dictionary<string, int>();
            Dictionary<string, int> dicExistCell = new Dictionary<string, int>();
            Dictionary<string, string> dicCoverCellName = new Dictionary<string, string>();
            dicOverCover = alysSpecialCellRst.DicOverCoverRst;
            dicWeakCover = alysSpecialCellRst.DicWeakCoverRst;
            dicExistCell = alysSpecialCellRst.DicExistCellRst;
            dicCoverCellName = alysSpecialCellRst.DicCoverCellName;

            int[] arrPilotCount = new int[pilotCountCfg.DicPilotCountName.Count];
            Dictionary<int, int> dicPilotCountPoint = new Dictionary<int, int>();

            int[] arrPilotNumCount = new int[pilotNumCountCfg.DicPilotNumCountName.Count];
            Dictionary<int, int> dicPilotNumCountPoint = new Dictionary<int, int>();

            for (int i = 0; i < pilotCountCfg.DicPilotCountName.Count; i++)
            {
                arrPilotCount[i] = 0;
            }

            for (int i = 0; i < pilotNumCountCfg.DicPilotNumCountName.Count; i++)
            {
                arrPilotNumCount[i] = 0;
            }

            try
            {
                // Primary and backup columns swap with InitData: the chosen side is read first and
                // the other side is the fallback.
                string strActsetPltcntFiledName;
                string strActsetPltcntBakFiledName;
                string strSectorNameFiledName;
                string strCarrOidFiledName;
                string strSectorOidFiledName;
                string strSiteOidFiledName;
                if ( alysUiCfg.InitData )
                {
                    strActsetPltcntFiledName = "init_actset_plt_num";
                    strActsetPltcntBakFiledName = "last_actset_plt_num";
                    strSectorNameFiledName = "init_sector_lcname";
                    strCarrOidFiledName = "init_carr_oid";
                    strSectorOidFiledName = "init_sector_oid";
                    strSiteOidFiledName = "init_site_oid";
                }
                else
                {
                    strActsetPltcntFiledName = "last_actset_plt_num";
                    strActsetPltcntBakFiledName = "init_actset_plt_num";
                    strSectorNameFiledName = "last_sector_lcname";
                    strCarrOidFiledName  = "last_carr_oid";
                    strSectorOidFiledName = "last_sector_oid";
                    strSiteOidFiledName = "last_site_oid";
                }

                int cur_cnt=0;
                JobProgressListener.ReportWorkProgress("提交话单数据查询...");

                foreach (IDictionary<String, Object> record in cdlQueryResult.Records)
                {
                    cur_cnt++;
                    if ((cur_cnt % 300) == 0)
                    {
                        JobProgressListener.ReportWorkProgress(cur_cnt, "正在分析话单数据...");
                    }
                    double pilotStr;
                    // pilot_str is read from the same column whatever InitData says; records
                    // without it are skipped before any counting.
                    if ( record["pilot_str"] != null )
                    {
                        string s_pilotStr = record["pilot_str"].ToString();
                        if (s_pilotStr.Length > 0)
                        {
                            pilotStr = double.Parse(s_pilotStr);
                        }
                        else
                        {
                            continue;   //不符合条件，继续
                        }
                    }
                    else
                    {
                        continue;   //不符合条件，继续
                    }

                    // Pilot count rules: a non-empty primary is parsed. An empty primary falls
                    // back to the backup column: a non-empty backup is parsed, an empty one gives
                    // -1, and a null one skips the record. A null primary also tries the backup,
                    // but there an empty or null backup skips the record. A database null reads as
                    // empty text, not null, so it takes the empty-primary path.
                    int actsetPltcnt;
                    if (record[strActsetPltcntFiledName] != null)
                    {
                        string s_actsetPltcnt = record[strActsetPltcntFiledName].ToString();
                        if (s_actsetPltcnt.Length > 0)
                        {
                            actsetPltcnt = int.Parse(s_actsetPltcnt);
                        }
                        else
                        {
                            //选取备用字段值
                            if (record[strActsetPltcntBakFiledName] != null)
                            {
                                s_actsetPltcnt = record[strActsetPltcntBakFiledName].ToString();

                                if (s_actsetPltcnt.Length > 0)
                                {
                                    actsetPltcnt = int.Parse(s_actsetPltcnt);
                                }
                                else
                                {
                                    // -1 reaches the condition evaluation like any other count, so
                                    // expressions on the pilot count see it for such records.
                                    actsetPltcnt = -1;
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (record[strActsetPltcntBakFiledName] != null)
                        {
                            string s_actsetPltcnt = record[strActsetPltcntBakFiledName].ToString();
                            if (s_actsetPltcnt.Length > 0)
                            {
                                actsetPltcnt = int.Parse(s_actsetPltcnt);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }

                    string sectorOId = record[strSectorOidFiledName].ToString().Trim();   //当前小区的OID
                    string sectorName = record[strSectorNameFiledName].ToString();      //当前小区对应sector_lcname
                    string siteOId;

                    CSector cS = CSector.GetById(sectorOId);
                    if (cS != null)
                    {
                        siteOId = cS.RelatedBts;
                    }
                    else
                    {
                        siteOId = record[strSiteOidFiledName].ToString().Trim();
                    }
                   
                    // Builds each condition's parameter values from pilotStr and actsetPltcnt,
                    // which GetBoolExpress tests with the matching parameter list.
                    lsOverCover = AlysCommFunc.GetEvDoParaValue(overCoverCfg.OverCoverPara, pilotStr, actsetPltcnt);   //获取过覆盖参数
                    lsWeakCover = AlysCommFunc.GetEvDoParaValue(weakCoverCfg.WeakCoverPara, pilotStr, actsetPltcnt);   //获取弱覆盖参数

                    //扫弱比小区 计算
                    if (AlysCommFunc.GetBoolExpress(overCoverCfg.OverCoverExpress, overCoverCfg.OverCoverPara, lsOverCover))
                    {
                        int iCount;
                        // Remove-then-Add increments the sector's over-coverage hits, starting at
                        // 1 on the first hit.
                        if (dicOverCover.ContainsKey(sectorOId))
                        {
                            iCount = dicOverCover[sectorOId] + 1;
                            dicOverCover.Remove(sectorOId);
                        }
                        else
                        {
                            iCount = 1;
                        }
                        dicOverCover.Add(sectorOId, iCount);
                        // The first over or weak hit fixes the sector's display name.
                        if (!dicCoverCellName.ContainsKey(sectorOId))
                        {
                            dicCoverCellName.Add(sectorOId, sectorName);
                        }
                    }

                    //扫弱覆盖比小区 计算
                    if (AlysCommFunc.GetBoolExpress(weakCoverCfg.WeakCoverExpress, weakCoverCfg.WeakCoverPara, lsWeakCover))
                    {
                        int iCount;
                        if (dicWeakCover.ContainsKey(sectorOId))
                        {
                            iCount = dicWeakCover[sectorOId] + 1;
                            dicWeakCover.Remove(sectorOId);
                        }
                        else
                        {
                            iCount = 1;
                        }
                        dicWeakCover.Add(sectorOId, iCount);
                        if (!dicCoverCellName.ContainsKey(sectorOId))
                        {
                            dicCoverCellName.Add(sectorOId, sectorName);
                        }
                    }

                    // Counted for every record that passed the field checks, matched or not;
                    // AlysRstMDt divides hit counts by this total.
                    if (dicExistCell.ContainsKey(sectorOId))
                    {
                        int iExistCount = dicExistCell[sectorOId] + 1;
                        dicExistCell.Remove(sectorOId);
                        dicExistCell.Add(sectorOId, iExistCount);
                    }
                    else
                    {
                        dicExistCell.Add(sectorOId, 1);
                    }

                    // Pilot-power conditions without an expression entry are not tested and keep a
                    // count of zero.
                    for (int i = 0; i < pilotCountCfg.DicPilotCountName.Count; i++)
                    {
                        if (pilotCountCfg.DicPilotCountExpress.ContainsKey(i))
                        {
                            lsPilotCount = AlysCommFunc.GetEvDoParaValue(pilotCountCfg.DicPilotCountPara[i], pilotStr, actsetPltcnt);
                            if (AlysCommFunc.GetBoolExpress(pilotCountCfg.DicPilotCountExpress[i], pilotCountCfg.DicPilotCountPara[i], lsPilotCount))
                            {
                                arrPilotCount[i]++;   //PILOT统计点
                            }                           
                        }
                    }

                    // Same per-index test for the usable-pilot-count conditions, using the same
                    // two inputs.
                    for (int i = 0; i < pilotNumCountCfg.DicPilotNumCountName.Count; i++)
                    {
                        if (pilotNumCountCfg.DicPilotNumCountExpress.ContainsKey(i))
                        {
                            lsPilotNumCount = AlysCommFunc.GetEvDoParaValue(pilotNumCountCfg.DicPilotNumCountPara[i], pilotStr, actsetPltcnt);
                            if (AlysCommFunc.GetBoolExpress(pilotNumCountCfg.DicPilotNumCountExpress[i], pilotNumCountCfg.DicPilotNumCountPara[i], lsPilotNumCount))
                            {
                                arrPilotNumCount[i]++;   //可用PILOT记录个数统计
                            }
                        }
                    }                   
                }

                // Adds this pass's pilot counts onto those stored by earlier vendor passes, index
                // by index.
                dicPilotCountPoint = alysSpecialCellRst.DicPilotCountPoint;
                for (int i = 0; i < alysSpecialCellRst.DicPilotCountName.Count; i++)
                {
                    int cnt;
                    if (dicPilotCountPoint.ContainsKey(i))
                    {
                        cnt = dicPilotCountPoint[i] + arrPilotCount[i];
                        dicPilotCountPoint.Remove(i);
                        dicPilotCountPoint.Add(i, cnt);
                    }
                    else
                    {
                        cnt = arrPilotCount[i];
                        dicPilotCountPoint.Add(i, cnt);
                    }
                }

                // Same index-wise merge for the pilot-number counts, looping over the names copied
                // onto the result in QryAlysAllData.
                dicPilotNumCountPoint = alysSpecialCellRst.DicPilotNumCountPoint;
                for (int i = 0; i < alysSpecialCellRst.DicPilotNumCountName.Count; i++)
                {
                    int cnt;
                    if (dicPilotNumCountPoint.ContainsKey(i))
                    {
                        cnt = dicPilotNumCountPoint[i] + arrPilotNumCount[i];
                        dicPilotNumCountPoint.Remove(i);
                        dicPilotNumCountPoint.Add(i, cnt);
                    }
                    else
                    {
                        cnt = arrPilotNumCount[i];
                        dicPilotNumCountPoint.Add(i, cnt);
                    }
                }

                // The write-back hands the totals on to the next vendor pass and to AlysRstMDt.
                alysSpecialCellRst.DicOverCoverRst = dicOverCover;
                alysSpecialCellRst.DicWeakCoverRst = dicWeakCover;
                alysSpecialCellRst.DicExistCellRst = dicExistCell;
                alysSpecialCellRst.DicPilotCountPoint = dicPilotCountPoint;
                alysSpecialCellRst.DicPilotNumCountPoint = dicPilotNumCountPoint;
                alysSpecialCellRst.DicCoverCellName = dicCoverCellName;
            }
            catch ( Exception ex )
            {
                LogHandle.Error("AlysSpecialCell-AlysEvDoData内部错误", ex);
            }
        }

        /// <summary>
        /// Builds the result table from the accumulated counters: each sector whose hit ratio
        /// passes the configured percentage expression becomes one row. The over-coverage rows come
        /// first, then the weak-coverage rows. It also sets the summary counts on
        /// alysSpecialCellRst.
        /// </summary>
        private MDataTable AlysRstMDt(OverCoverCfg overCoverCfg, WeakCoverCfg weakCoverCfg, AlysSpecialCellRst alysSpecialCellRst)
        {
            string keySector = "";
            string uiSectorName = "";
            string expStr = "";

            int iOverCount, iAllCount;
            float fPercent;
            MDataTable mdtResult = AlysCommFunc.CreateRstMDt();

            Dictionary<string, int> dicOverCover = alysSpecialCellRst.DicOverCoverRst;
            Dictionary<string, int> dicWeakCover = alysSpecialCellRst.DicWeakCoverRst;
            Dictionary<string, int> dicExistCell = alysSpecialCellRst.DicExistCellRst;
            Dictionary<string, string> dicCoverCellName = alysSpecialCellRst.DicCoverCellName;
            string overCoveType = "过覆盖小区";
            string weakCovertype = "弱覆盖小区";
            int overCellCnt = 0;
            int weakCellCnt = 0;
            
            // Sectors with no entry in the record totals are left out; normally each hit sector
            // has one, since both dictionaries are filled from the same records.
            foreach (KeyValuePair<string, int> kvpOver in dicOverCover)
            {
                keySector = kvpOver.Key;             //小区ID
                iOverCount = kvpOver.Value;         //过覆盖出现的次数

                uiSectorName = dicCoverCellName.ContainsKey(keySector) ? dicCoverCellName[keySector] : "";    //界面显示的小区名称

                if (dicExistCell.ContainsKey(keySector))
                {
                    iAllCount = dicExistCell[keySector];
                    // The ratio is a fraction between 0 and 1, e.g. 3 hits out of 12 records gives
                    // 0.25.
                    fPercent = float.Parse(iOverCount.ToString()) / float.Parse(iAllCount.ToString());
                    // The expression is lowercased and the %percent% placeholder is replaced by
                    // the fraction, so "%percent% > 0.2" becomes "0.25 > 0.2". Thresholds must
                    // therefore be written as fractions, not as percentages.
                    expStr = overCoverCfg.OverCoverPercentExp.ToLower().Replace("%percent%", fPercent.ToString());
                    
                    if (AlysCommFunc.GetBoolExpress(expStr))
                    {
                        // Converted to a percentage rounded to at most two decimals, e.g. 1/3
                        // gives 33.333... and is stored as 33.33.
                        fPercent = float.Parse((fPercent * 100).ToString("0.##"));
                        AlysCommFunc.AddRstMDt(ref mdtResult, keySector, uiSectorName, iOverCount, iAllCount, fPercent, overCoveType);
                        overCellCnt++;
                    }
                }
            }

            // A sector can appear in both loops and then produces one over-coverage row and one
            // weak-coverage row.
            foreach (KeyValuePair<string, int> kvpWeak in dicWeakCover)
            {
                keySector = kvpWeak.Key;             //小区ID
                iOverCount = kvpWeak.Value;          //弱覆盖出现次数

                uiSectorName = dicCoverCellName.ContainsKey(keySector) ? dicCoverCellName[keySector] : "";    //界面显示的小区名称

                if (dicExistCell.ContainsKey(keySector))
                {
                    iAllCount = dicExistCell[keySector];
                    fPercent = float.Parse(iOverCount.ToString()) / float.Parse(iAllCount.ToString());
                    expStr = weakCoverCfg.WeakCoverPercentExp.ToLower().Replace("%percent%", fPercent.ToString());

                    if (AlysCommFunc.GetBoolExpress(expStr))
                    {
                        fPercent = float.Parse((fPercent * 100).ToString("0.##"));
                        AlysCommFunc.AddRstMDt(ref mdtResult, keySector, uiSectorName, iOverCount, iAllCount, fPercent, weakCovertype);                     
                        weakCellCnt++;
                    }
                }
            }

            // CellCount is the number of distinct sectors with at least one usable record; the
            // other two count only rows actually added to the table.
            alysSpecialCellRst.CellCount = dicExistCell.Count;
            alysSpecialCellRst.OverCoverCount = overCellCnt;
            alysSpecialCellRst.WeakCoverCount = weakCellCnt;

            return mdtResult;
        }
    }
}
