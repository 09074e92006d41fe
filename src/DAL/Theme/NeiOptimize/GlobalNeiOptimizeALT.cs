/*
 * Adapts the global neighbour-optimisation flow to data kept per sector rather than per carrier.
 * QuerySwitchTimes reads handover counts for one city and groups them by source sector. It then
 * hands them to CalcSwitchTimesPercent, which turns each count into a share of its source's total
 * and appends rows to _dtSwitchTimes. CreateAdjQuerySql and BuildQueryOfReverseAdjNoSql make
 * sector oids look like carrier oids by adding or stripping a '.1' suffix, with carrier frequency
 * fixed at 0. ActionBeforeReturn drops those synthetic carrier columns from the first two result
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 全局邻区优化的实现类
    /// </summary>
    class GlobalNeiOptimizeALT : GlobalNeiOptimize
    {
        /// <summary>
        /// Builds one SwitchTimesStorage per source/target pair and stores each source's total
        /// count in that source's first record, which CalcSwitchTimesPercent later reads as the
        /// divisor. The running total is only correct when all rows of one oid arrive consecutively
        /// in the query result.
        /// </summary>
        protected override void QuerySwitchTimes()
        {         
            // 计算切换百分比时方案一只计算定义有邻区的小区之间的切换次数
            JobProgressListener.ReportWorkProgress("正在准备查询条件...");

            #region prepare condition
            string condition = string.Empty;
            #endregion

            JobProgressListener.ReportWorkProgress("开始查询");
            NeiOptimizeBase nPimpl = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            // Only the first city of the filter is queried, and int.Parse throws if that entry is
            // not an integer.
            int tmpCityId = int.Parse(_objFilter.CityID[0].ToString());
            dtTmpSwitchTimes = nPimpl.QueryAllSwitchTimesOnSector(tmpCityId, _tmpTableName, _time, _carrFreq);

            if (JobProgressListener.CheckPauseAndAbort()) return;

            double recordSum = 0;
            // 切换用尺码 key 源频点 vs mAdd 目标频点
            Dictionary<SwitchTimesKey, SwitchTimesStorage> switchTimeList = new Dictionary<SwitchTimesKey, SwitchTimesStorage>(300);
            JobProgressListener.ReportWorkProgress("开始读取数据");
            int tmpSwitchPercent = 0;
            string tmpSectorOid = string.Empty;
            SwitchTimesStorage tmpLastRecord = null;
            foreach (DataRow r in dtTmpSwitchTimes.Rows)
            {

                SwitchTimesStorage tmpRecord;
                recordSum++;
                if (JobProgressListener.CheckPauseAndAbort()) return;
                // A skipped row still counts toward recordSum for progress reporting but adds
                // nothing to the sector total.
                if (r["switch_times"].ToString() == string.Empty) continue; // 如果切换次数列为空则跳过
                # region read data
                // 按源小区累计切换总数,暂存在该源小区第一条记录的 SwitchPercent 中
                if (r["oid"].ToString() != tmpSectorOid)
                {
                    // When the oid changes, the finished total of the previous sector goes into
                    // that sector's first record before the counter resets. For example, counts 3
                    // and 7 for one sector leave 10 in its first record.
                    if (tmpLastRecord != null)
                    {
                        tmpLastRecord.SwitchPercent = tmpSwitchPercent;
                        tmpLastRecord = null;
                    }
                    tmpSectorOid = r["oid"].ToString();
                    tmpSwitchPercent = 0;
                }
                tmpSwitchPercent += int.Parse(r["switch_times"].ToString());
                // The sector oid gets a '.1' suffix so it looks like a carrier oid. The percentage
                // slot starts at 0 and, for the first record of a sector only, is later
                // overwritten with the sector total.
                tmpRecord = new SwitchTimesStorage(tmpSectorOid + ".1", r["tgt_oid"].ToString() + ".1", int.Parse(r["switch_times"].ToString()), 0);
                // The key pairs the bare source oid with the suffixed target oid. A repeated pair
                // makes Dictionary.Add throw ArgumentException, which ends the method.
                switchTimeList.Add(new SwitchTimesKey(tmpSectorOid, r["tgt_oid"].ToString() + ".1"), tmpRecord);
                if (tmpLastRecord == null)
                {
                    tmpLastRecord = tmpRecord;
                }
                #endregion

                #region report
                if (recordSum % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress("正在读取切换次数数据，己经完成 " + recordSum.ToString());
                }
                #endregion
            }

            // The loop only flushes a total when a new oid appears, so the last sector's total is
            // written here.
            if (tmpLastRecord != null)
            {
                tmpLastRecord.SwitchPercent = tmpSwitchPercent;
            }

            CalcSwitchTimesPercent(switchTimeList);
        }

        /// <summary>
        /// 计算比例
        /// </summary>
        /// <param name="switchTimesList"></param>
        protected void CalcSwitchTimesPercent(Dictionary<SwitchTimesKey, SwitchTimesStorage> switchTimesList)
        {
            string sourceOid = string.Empty;
            float total = 0;
            foreach (KeyValuePair<SwitchTimesKey, SwitchTimesStorage> r in switchTimesList)
            {
                // This needs each source's entries to be enumerated together, led by the record
                // holding the total, as QuerySwitchTimes inserts them. The total is read from that
                // first record before its own SwitchPercent is overwritten below; reversing these
                // steps would lose the divisor.
                if (sourceOid != r.Key.SourceOid)
                {
                    sourceOid = r.Key.SourceOid;
                    total = r.Value.SwitchPercent;
                }
                // Division is done in float because total is float, so times 3 with total 10 gives
                // 0.3. A source whose counts sum to 0 gives NaN.
                r.Value.SwitchPercent = r.Value.SwitchTimes / total;

                // The values go in this order: source carrier oid, target carrier oid, source
                // sector oid, target sector oid, count and share. This order must match the column
                // order of _dtSwitchTimes.
                _dtSwitchTimes.Rows.Add(new object[] { r.Value.SrcCarrOid, r.Value.TgtCarrOid, r.Key.SourceOid, GetRelatedSectorByCarrOid(r.Value.TgtCarrOid), r.Value.SwitchTimes, r.Value.SwitchPercent});
            }
        }

        private string GetRelatedSectorByCarrOid(string carrOid)
        {
            // Cuts the string at the last dot, so '123.1' gives '123'. A value without a dot makes
            // LastIndexOf return -1, and Substring then throws.
            return carrOid.Substring(0, carrOid.LastIndexOf("."));
        }

        /// <summary>
        /// Only vendor and version are stored here; serviceType, the filter and the other inherited
        /// state read by QuerySwitchTimes are not set by this constructor.
        /// </summary>
        public GlobalNeiOptimizeALT(int p_vendorId, int p_versionId)
        {
            vendorId = p_vendorId;
            versionId = p_versionId;
        }

        /// <summary>
        /// Fills querySql with sector-level adjacency rows shaped like carrier rows: each oid gets
        /// '.1' and both frequencies are 0. The template slots are the parameter table, the time
        /// stamp (inserted as given, so it must already be a valid SQL literal), an optional city
        /// filter, an optional join and the adjacency-priority column name.
        /// </summary>
        public override void CreateAdjQuerySql(ref string querySql, string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool hasCells)
        {
            string customCondition = string.Empty;
            if (hasCells)
            {
                // With hasCells set, the inner join keeps only the sectors listed in the temporary
                // table.
                customCondition = string.Format("inner join {0} b on a.oid = b.oid", tempTableName);
            }

            string sqlContent = @"
                select 
                       a.oid || '.1' carrOid,
                       a.oid sectorOid,
                       a.lc_name lcName,
                       a.related_bts relatedBts,
                       0  carrFreq,
                       a.pn,

                       a.{4} adjNo,

                       a.tgt_oid || '.1' tgtCarrOid,
                       a.tgt_oid tgtSectorOid,
                       a.tgt_lc_name tgtLcName,
                       a.tgt_related_bts tgtRelatedBts,
                       0 tgtCarrFreq,
                       a.tgt_pn tgtPn
                       
                  from {0} a
                 {3}
                 where a.time_stamp = {1} {2}
                 order by a.oid";

            string condition = string.Empty;
            if (cityId.HasValue)
            {
                condition = string.Format(" and a.city_id = {0}", cityId.Value);
            }
            querySql = string.Format(sqlContent, GetParaTableName(), timeStampString, condition, customCondition, NeiOptimizeBaseHelper.GetAdjCellPriorColName());
        }
      

        /// <summary>
        /// 从DataTable中移除指定列
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="colName"></param>
        private void RemoveColumnFromDataTable(DataTable dt, string colName)
        {
            // A null table or a missing column is ignored, so this can run on results that never
            // had the carrier columns.
            if (dt != null)
            {
                if (dt.Columns.Contains(colName))
                {
                    DataColumn dc = dt.Columns[colName];
                    if (dc != null)
                    {
                        dt.Columns.Remove(dc);
                    }
                }
            }
        }

        protected override void ActionBeforeReturn()
        {
            // The carrier columns hold only synthetic values ('.1' oids and zero frequencies), so
            // they are removed from both result tables. _result must hold at least two tables, or
            // the indexer throws.
            RemoveColumnFromDataTable(_result[0], "carrOid");
            RemoveColumnFromDataTable(_result[0], "carrFreq");
            RemoveColumnFromDataTable(_result[0], "tgtCarrOid");
            RemoveColumnFromDataTable(_result[0], "tgtCarrFreq");

            RemoveColumnFromDataTable(_result[1], "carrOid");
            RemoveColumnFromDataTable(_result[1], "carrFreq");
            RemoveColumnFromDataTable(_result[1], "tgtCarrOid");
            RemoveColumnFromDataTable(_result[1], "tgtCarrFreq");
        }

        protected override string BuildQueryOfReverseAdjNoSql(string templateTableName, string timeStamp)
        {
            // The expression keeps the first length-2 characters of the oid. This drops a
            // two-character suffix such as '.1', so temp-table carrier oids match the sector oids
            // in the parameter table.
            string subStringExp = RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.GetSubStringFuncExpression("b.oid", "0", "length(b.oid)-2");
            string tgtSubStringExp = RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.GetSubStringFuncExpression("b.tgtoid", "0", "length(b.tgtoid)-2");
            string querySql = @"
                select a.adj_no, b.oid,b.tgtoid
                  from {0} a, {1} b
                 where a.tgt_oid = {3}
                   and a.oid = {4}
                   and a.time_stamp = {2}";
            // Source and target are crossed: a.tgt_oid matches b's source and a.oid matches b's
            // target, so the adj_no returned belongs to the reverse neighbour relation.
            return string.Format(querySql, this.GetParaTableName(), templateTableName, timeStamp, subStringExp, tgtSubStringExp);
        }
    }
}
