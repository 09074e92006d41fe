/*
 * Reads per-carrier handover counts, turns each source carrier's counts into shares of that
 * source's total, and adds them to _dtSwitchTimes. It also builds the SQL that reads adjacency
 * rows and reverse adjacency numbers. QuerySwitchTimes fetches rows through NeiOptimizeBase, sums
 * the counts for each run of rows with the same oid, and parks that total in the SwitchPercent of
 * the run's first entry. CalcSwitchTimesPercent then reads that total back as the divisor. Both
 * SQL builders take their table from the first name in GetParaTableName's comma-separated list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;
using System.Data.SqlClient;
using System.Data.OracleClient;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    internal class GlobalNeiOptimizeHW : GlobalNeiOptimize
    {
        /// <summary>
        /// Stores the vendor and version ids in inherited fields; serviceType and the filter read
        /// by QuerySwitchTimes are not set here.
        /// </summary>
        public GlobalNeiOptimizeHW(int p_vendorId, int p_versionId)
        {
            vendorId = p_vendorId;
            versionId = p_versionId;
        }

        protected override void QuerySwitchTimes()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            JobProgressListener.ReportWorkProgress("开始查询");
            NeiOptimizeBase nob = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            // Only the first city in the filter is queried, even if the filter holds more.
            int p_cityId = (int)_objFilter.CityID[0];
            dtTmpSwitchTimes = nob.QueryAllSwitchTimesOnSector(p_cityId, _tmpTableName, _time, _carrFreq);

            if (JobProgressListener.CheckPauseAndAbort()) return;
            double totalItem = 0;
            Dictionary<SwitchTimesKey, SwitchTimesStorage> switchTimesList = new Dictionary<SwitchTimesKey, SwitchTimesStorage>(300);
            JobProgressListener.ReportWorkProgress("开始读取数据");
            int totalTimes = 0;
            string preSectorOid = string.Empty;
            SwitchTimesStorage preSwitchTimesStorage = null;
            string sourceOid = "oid";
            string targetOid = "tgt_oid";
            foreach (DataRow row in dtTmpSwitchTimes.Rows)
            {
                totalItem++;
                if (JobProgressListener.CheckPauseAndAbort()) return;
                // Rows with an empty count are skipped but still counted in totalItem, so progress
                // reports include them.
                if (row["switch_times"].ToString() == String.Empty) continue;

                // Rows are expected grouped by oid: a change of oid closes the previous group by
                // writing its total into that group's first entry. A repeated oid/tgt_oid pair
                // makes Dictionary.Add throw an ArgumentException.
                if (row[sourceOid].ToString() != preSectorOid)
                {
                    if (preSwitchTimesStorage != null)
                    {
                        preSwitchTimesStorage.SwitchPercent = totalTimes;
                        preSwitchTimesStorage = null;
                    }
                    preSectorOid = row[sourceOid].ToString();
                    totalTimes = 0;
                }
                totalTimes += Int32.Parse(row["switch_times"].ToString());
                // SwitchPercent starts at 0 here; only the group's first entry gets a value, the
                // group total, before CalcSwitchTimesPercent runs.
                SwitchTimesStorage obj = new SwitchTimesStorage(preSectorOid, row[targetOid].ToString(), int.Parse(row["switch_times"].ToString()), 0);
                switchTimesList.Add(new SwitchTimesKey(preSectorOid, row[targetOid].ToString()), obj);

                // Only the first entry of each group is kept, as the carrier of the group total.
                if (preSwitchTimesStorage == null)
                {
                    preSwitchTimesStorage = obj;
                }

                if (totalItem % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress("正在读取切换次数数据，己经完成 " + totalItem.ToString());
                }
            }
            // The last group has no following change of oid, so its total is written after the
            // loop.
            if (preSwitchTimesStorage != null)
            {
                preSwitchTimesStorage.SwitchPercent = totalTimes; ;
            }
            CalcSwitchTimesPercent(switchTimesList);
        }

        /// <summary>
        /// 计算切换次数百分比
        /// </summary>
        /// <param name="switchTimesList"></param>
        protected void CalcSwitchTimesPercent(Dictionary<SwitchTimesKey, SwitchTimesStorage> switchTimesList)
        {
            string srcSectorOid = string.Empty;
            float totalSwitchPercent = 0;

            foreach (KeyValuePair<SwitchTimesKey, SwitchTimesStorage> p in switchTimesList)
            {
                // Relies on the dictionary yielding entries in the order they were added, so each
                // source's first entry, the one holding the total, is met first. Example: A→B with
                // 30 and A→C with 10 give a total of 40 stored on A→B; this loop reads 40, then
                // sets 30/40 = 0.75 and 10/40 = 0.25.
                if (srcSectorOid != p.Key.SourceOid)
                {
                    srcSectorOid = p.Key.SourceOid;
                    totalSwitchPercent = p.Value.SwitchPercent;
                }

                // The total must be captured before this line, because the line overwrites the
                // first entry's stored total with its own share. The divisor is a float, so a
                // source whose counts are all 0 yields NaN instead of an exception.
                p.Value.SwitchPercent = p.Value.SwitchTimes / totalSwitchPercent;

                // Each row carries source and target carrier, their related sectors, the raw count
                // and the share as a fraction of 1.
                _dtSwitchTimes.Rows.Add(new object[] {   p.Value.SrcCarrOid,
                                                                        p.Value.TgtCarrOid,
                                                                        NeiOptimizeBaseHelper.GetRelatedSectorByCarrOid(p.Value.SrcCarrOid),
                                                                        NeiOptimizeBaseHelper.GetRelatedSectorByCarrOid(p.Value.TgtCarrOid),
                                                                        p.Value.SwitchTimes,
                                                                        p.Value.SwitchPercent });
            }
        }

        /// <summary>
        /// 创建查询语句
        /// </summary>
        /// <param name="tempTableName"></param>
        public override void CreateAdjQuerySql(ref string querySql, string tempTableName, Nullable<int> cityId, string timeStampString, Nullable<int> carrFreq, bool hasCells)
        {
            string cellIdentification = string.Empty;
            // With hasCells, an inner join to the temp table keeps only carriers whose related
            // sector is listed in it.
            if (hasCells)
            {
                cellIdentification = string.Format("inner join {0} b on b.oid = a.related_sector", tempTableName);
            }

            // Placeholders are {0} for the parameter table, {1} for the timestamp, {2} for the
            // city filter, {3} for the frequency filter and {4} for the optional join; rows come
            // out sorted by carrier oid.
            string commandTextForQueryData = @"select 
                       a.oid carrOid,
                       a.related_sector sectorOid,
                       a.related_sector_lcname lcName,
                       a.related_bts relatedBts,
                       a.carr_freq carrFreq,
                       a.pn ,

                       a.adj_no adjNo,

                       a.tgt_oid tgtCarrOid,
                       a.tgt_related_sector tgtSectorOid,
                       a.tgt_related_sector_lcname tgtLcName,
                       a.tgt_carr_freq tgtCarrFreq,
                       a.tgt_pn tgtPn,
                       a.tgt_related_bts tgtRelatedBts
                from {0} a
                {4}
                where a.time_stamp = {1} {2} {3}
                order by a.oid";
            string cityRelation = string.Empty;
            string carrFreqRelation = string.Empty;
            // Example: cityId 5 and carrFreq 283 give " and a.city_id = 5 and a.carr_freq = 283";
            // a null value leaves its filter out.
            if (cityId.HasValue)
            {
                cityRelation = string.Format(" and a.city_id = {0}", cityId.Value);
            }
            if (carrFreq.HasValue)
            {
                carrFreqRelation = string.Format(" and a.carr_freq = {0}", carrFreq.Value);
            }

            string[] arrCurTableName = GetParaTableName().Split(',');
            // timeStampString is inserted as written, so it must already be a valid SQL expression
            // to compare with time_stamp.
            querySql = string.Format(commandTextForQueryData,
                                                   arrCurTableName[0],
                                                   timeStampString,
                                                   cityRelation,
                                                   carrFreqRelation,
                                                   cellIdentification);
        }

        protected override string BuildQueryOfReverseAdjNoSql(string templateTableName, string timeStamp)
        {
            // For each pair in the template table, picks the adjacency row running the opposite
            // way. A template row with oid X and tgtoid Y matches a.oid = Y and a.tgt_oid = X, and
            // returns that reverse row's adj_no.
            string commandText = @"
                select a.adj_no,  b.oid,b.tgtoid
                  from {0} a, {1} b
                 where a.tgt_oid = b.oid
                   and a.oid = b.tgtoid
                   and a.time_stamp = {2}";
            string[] arrCurTableName = GetParaTableName().Split(',');
            return string.Format(commandText,
                                            arrCurTableName[0],
                                            templateTableName,
                                            timeStamp);
        }
        /// <summary>
        /// No extra step is taken before returning for this variant.
        /// </summary>
        protected override void ActionBeforeReturn()
        {
        }
    }
}
