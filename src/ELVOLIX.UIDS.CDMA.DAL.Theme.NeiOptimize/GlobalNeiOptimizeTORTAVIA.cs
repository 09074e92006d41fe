/*
 * Builds the neighbor query for one vendor's parameter table and attaches switch-count statistics
 * to the results. QuerySwitchTimes loads per-carrier counts into dtTmpSwitchTimes and totals them
 * per source carrier. CalcSwitchTimesPercent turns each count into a share of that total and
 * appends rows to _dtSwitchTimes. ActionBeforeReturn later reads the same dtTmpSwitchTimes, adds
 * the configured count columns to result tables 1 and 2, and copies matching values in through
 * SetupDetailSwitchTimesFields.
 */
namespace ELVOLIX.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    using RNOP.UIDS.BLL.Share.Utils;
    using RNOP.UIDS.CustomObjects;
    using RNOP.UIDS.DAL.Share;
    using RNOP.UIDS.Model.Share;
    using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    internal class GlobalNeiOptimizeTORTAVIA : GlobalNeiOptimize
    {
        private string fBscOid;
        private string fCarrId;
        private string fCarrierFreq;
        private string fCarrOid;
        private string fSectorOid;
        

        /// <summary>
        /// Only vendor and version ids are stored here; serviceType, used later to create the
        /// NeiOptimizeBase instance, is not set by this constructor.
        /// </summary>
        public GlobalNeiOptimizeTORTAVIA(int p_vendorId, int p_versionId)
        {
            base.vendorId = p_vendorId;
            this.versionId = p_versionId;
        }

        /// <summary>
        /// On entry, each source's first entry holds that source's total count in SwitchPercent,
        /// put there by QuerySwitchTimes, and every entry of that source is divided by it.
        /// </summary>
        protected void CalcSwitchTimesPercent(Dictionary<SwitchTimesKey, SwitchTimesStorage> switchTimesList)
        {
            string sourceOid = string.Empty;
            float percent = 0f;
            foreach (KeyValuePair<SwitchTimesKey, SwitchTimesStorage> kvp in switchTimesList)
            {
                // A new source oid starts a group, so its total is read from the first entry
                // before the division below overwrites that entry's SwitchPercent.
                if (sourceOid != kvp.Key.SourceOid)
                {
                    sourceOid = kvp.Key.SourceOid;
                    percent = kvp.Value.SwitchPercent;
                }
                // Example: counts 3 and 1 for one source give a total of 4 and shares 0.75 and
                // 0.25; a group whose counts are all 0 gives 0/0, which is NaN in float division.
                kvp.Value.SwitchPercent = ((float) kvp.Value.SwitchTimes) / percent;
                // Row layout: source oid, target oid, the sectors of the source and target
                // carriers, the raw count, then the share.
                this._dtSwitchTimes.Rows.Add(new object[] { kvp.Key.SourceOid, kvp.Key.TargetOid, NeiOptimizeBaseHelper.GetRelatedSectorByCarrOid(kvp.Value.SrcCarrOid), NeiOptimizeBaseHelper.GetRelatedSectorByCarrOid(kvp.Value.TgtCarrOid), kvp.Value.SwitchTimes, kvp.Value.SwitchPercent });
            }
        }

        /// <summary>
        /// The result is returned through querySql. The template's slots are {0} parameter table,
        /// {1} timestamp, {2} city filter, {3} frequency filter and {4} the optional join, and
        /// values are inserted into the text as they are.
        /// </summary>
        public override void CreateAdjQuerySql(ref string querySql, string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool hasCells)
        {
            string strhasCellsSql = string.Empty;
            if (hasCells)
            {
                // Keeps only carriers whose related sector appears in the temporary table.
                strhasCellsSql = string.Format("inner join {0} b on b.oid = a.related_sector", tempTableName);
            }
            // Rows come back ordered by carrier oid, and the tgt_ columns describe the neighbor
            // carrier of each row.
            string sqlTemplate = "\r\n                select \r\n                       a.oid carrOid,\r\n                       a.related_sector sectorOid,\r\n                       a.related_sector_lcname lcName,\r\n                       a.related_bts relatedBts,\r\n                       a.carr_freq carrFreq,\r\n                       a.pn ,\r\n\r\n                       a.adj_no adjNo,\r\n\r\n                       a.tgt_oid tgtCarrOid,\r\n                       a.tgt_related_sector tgtSectorOid,\r\n                       a.tgt_related_sector_lcname tgtLcName,\r\n                       a.tgt_carr_freq tgtCarrFreq,\r\n                       a.tgt_pn tgtPn,\r\n                       a.tgt_related_bts tgtRelatedBts\r\n                       \r\n                  from {0} a\r\n                  {4} \r\n                 where a.time_stamp = {1} {2} {3}\r\n                 order by a.oid";
            string strCityId = string.Empty;
            string strCarrFreq = string.Empty;
            if (cityId.HasValue)
            {
                // For example, cityId 5 gives " and a.city_id = 5"; a null city or frequency
                // leaves its filter empty.
                strCityId = string.Format(" and a.city_id = {0}", cityId.Value);
            }
            if (carrFreq.HasValue)
            {
                strCarrFreq = string.Format(" and a.carr_freq = {0}", carrFreq.Value);
            }
            querySql = string.Format(sqlTemplate, new object[] { base.GetParaTableName(), timeStampString, strCityId, strCarrFreq, strhasCellsSql });
        }

        /// <summary>
        /// Does nothing when dtTmpSwitchTimes has no columns or when no switch-count field
        /// configuration is stored.
        /// </summary>
        protected override void ActionBeforeReturn()
        {
            if (dtTmpSwitchTimes.Columns.Count != 0)
            {
                List<string> colNames = new List<string>(5);
                NeiOptimizeBase baseBLL = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
                ModCommCfgData cfgData = baseBLL.GetSwitchTimesFieldConfig();
                if (cfgData == null)
                {
                    return;
                }
                // The configuration is a comma-separated list whose entries carry the column name
                // after a '|', so "p|colA,q|colB" yields colA and colB.
                string[] savedColNames = cfgData.ItemValue.Split(new char[] { ',' });
                string[] switchTimesColNames = new string[savedColNames.Length];
                int i = 0;
                foreach (string colName in savedColNames)
                {
                    switchTimesColNames[i++] = colName.Split(new char[] { '|' })[1];
                }
                if (switchTimesColNames.Length == 0)
                {
                    return;
                }
                foreach (string colName in switchTimesColNames)
                {
                    DataColumn col = this.dtTmpSwitchTimes.Columns[colName];
                    // The raw switch_times column, in any letter case, is skipped. Every other
                    // configured column is added to both result tables with the same name, type
                    // and caption, and is remembered in colNames for copying.
                    if (col.ColumnName.ToLower() != "switch_times")
                    {
                        DataColumn tmpCol = _result[1].Columns.Add(col.ColumnName, col.DataType, "0");
                        tmpCol.Caption = col.Caption;
                        tmpCol = _result[2].Columns.Add(col.ColumnName, col.DataType, "0");
                        tmpCol.Caption = col.Caption;
                        colNames.Add(col.ColumnName);
                    }
                }
                // Each table is sorted by carrier and neighbor carrier first, because the merge
                // walks it in step with dtTmpSwitchTimes.
                if (this._result[1].Rows.Count > 0)
                {
                    this._result[1] = this._result[1].Sort("carrOid asc,tgtCarrOid asc");
                    this.SetupDetailSwitchTimesFields(this._result[1], colNames);
                }
                if (this._result[2].Rows.Count > 0)
                {
                    this._result[2] = this._result[2].Sort("carrOid asc,tgtCarrOid asc");
                    this.SetupDetailSwitchTimesFields(this._result[2], colNames);
                    // Once the values are copied, table 2 is re-sorted by carrier and newLevel.
                    this._result[2] = this._result[2].Sort("carrOid asc, newLevel asc");
                }
            }
        }

        /// <summary>
        /// Pairs each template-table row with the parameter-table row for the opposite direction,
        /// from target back to source, at the given timestamp, and returns that row's adj_no.
        /// </summary>
        protected override string BuildQueryOfReverseAdjNoSql(string templateTableName, string timeStamp)
        {
            string sql = "\r\n                select a.adj_no,  b.oid,b.tgtoid\r\n                  from {0} a, {1} b\r\n                 where a.tgt_oid = b.oid\r\n                   and a.oid = b.tgtoid\r\n                   and a.time_stamp = {2}";
            return string.Format(sql, this.GetParaTableName(), templateTableName, timeStamp);
        }

        protected override void QuerySwitchTimes()
        {
            base.JobProgressListener.ReportWorkProgress("开始查询");
            NeiOptimizeBase baseBLL = NeiOptimizeBase.CreateInstance(base.vendorId, base.serviceType);
            // Only the first city in the filter is used, and its value must parse as an int.
            int cityId = int.Parse(this._objFilter.CityID[0].ToString());
            this.dtTmpSwitchTimes = baseBLL.QueryAllSwitchTimesOnSector(cityId, this._tmpTableName, this._time, this._carrFreq);
            // On pause or abort, here or inside the loop, the method returns before
            // CalcSwitchTimesPercent runs, so _dtSwitchTimes gets no rows.
            if (!base.JobProgressListener.CheckPauseAndAbort())
            {
                double percent = 0.0;
                Dictionary<SwitchTimesKey, SwitchTimesStorage> switchTimesList = new Dictionary<SwitchTimesKey, SwitchTimesStorage>(300);
                base.JobProgressListener.ReportWorkProgress("开始读取数据");
                int totalTimes = 0;
                string cacheCarrierOid = string.Empty;
                SwitchTimesStorage firstSwitchTimesStorage = null;
                string sourceColName = "oid";
                string targetColName = "tgt_oid";
                foreach (DataRow row in this.dtTmpSwitchTimes.Rows)
                {
                    SwitchTimesStorage switchTimesStorage;
                    // Every row is counted, including skipped blank ones; the count only drives a
                    // progress message every 100 rows.
                    percent += 1.0;
                    if (base.JobProgressListener.CheckPauseAndAbort())
                    {
                        return;
                    }
                    // Rows with a blank count are skipped and never open a new group.
                    if (row["switch_times"].ToString() == string.Empty)
                    {
                        continue;
                    }
                    // Groups are runs of consecutive rows with the same source oid. When the oid
                    // changes, the finished group's total goes into its first entry and the
                    // running total restarts, so a source that reappears later starts a fresh
                    // group.
                    if (row[sourceColName].ToString() != cacheCarrierOid)
                    {
                        if (firstSwitchTimesStorage != null)
                        {
                            firstSwitchTimesStorage.SwitchPercent = totalTimes;
                            firstSwitchTimesStorage = null;
                        }
                        cacheCarrierOid = row[sourceColName].ToString();
                        totalTimes = 0;
                    }
                    totalTimes += int.Parse(row["switch_times"].ToString());
                    switchTimesStorage = new SwitchTimesStorage(cacheCarrierOid, row[targetColName].ToString(), int.Parse(row["switch_times"].ToString()), 0f);
                    switchTimesList.Add(new SwitchTimesKey(cacheCarrierOid, row[targetColName].ToString()), switchTimesStorage);
                    if (firstSwitchTimesStorage == null)
                    {
                        firstSwitchTimesStorage = switchTimesStorage;
                    }
                    if ((percent % 100.0) == 0.0)
                    {
                        base.JobProgressListener.ReportWorkProgress("正在读取切换次数数据，己经完成 " + percent.ToString());
                    }
                }
                // Closes the last group, since no later oid change happens to trigger it.
                if (firstSwitchTimesStorage != null)
                {
                    firstSwitchTimesStorage.SwitchPercent = totalTimes;
                }
                this.CalcSwitchTimesPercent(switchTimesList);
            }
        }

        /// <summary>
        /// Two-pointer merge that expects dtTmpSwitchTimes and mdtResult to be ascending by source
        /// and target oid in ordinal order. Matched rows get the colNames values copied, and
        /// unmatched result rows keep their existing values.
        /// </summary>
        private void SetupDetailSwitchTimesFields(MDataTable mdtResult, List<string> colNames)
        {
            if (this.dtTmpSwitchTimes.Rows.Count != 0)
            {
                int targetResultIndex = 0;
                int sourceSwitchTimesIndex = 0;
                string switchTimesOid = string.Empty;
                string switchTimesTgtOid = string.Empty;
                string oid = string.Empty;
                string tgtOid = string.Empty;
                while ((targetResultIndex < mdtResult.Rows.Count) && (sourceSwitchTimesIndex < this.dtTmpSwitchTimes.Rows.Count))
                {
                    switchTimesOid = this.dtTmpSwitchTimes.Rows[sourceSwitchTimesIndex]["oid"].ToString();
                    switchTimesTgtOid = this.dtTmpSwitchTimes.Rows[sourceSwitchTimesIndex]["tgt_oid"].ToString();
                    oid = mdtResult.Rows[targetResultIndex]["carrOid"].ToString();
                    tgtOid = mdtResult.Rows[targetResultIndex]["tgtCarrOid"].ToString();
                    if ((switchTimesOid == oid) && (switchTimesTgtOid == tgtOid))
                    {
                        foreach (string colName in colNames)
                        {
                            mdtResult.Rows[targetResultIndex][colName] = this.dtTmpSwitchTimes.Rows[sourceSwitchTimesIndex][colName];
                        }
                        sourceSwitchTimesIndex++;
                        targetResultIndex++;
                    }
                    else if ((string.CompareOrdinal(switchTimesOid, oid) < 0) || ((switchTimesOid == oid) && (string.CompareOrdinal(switchTimesTgtOid, tgtOid) < 0)))
                    {
                        // The switch-count row sorts before the current result row, so it has no
                        // match and is passed. Example: switch rows (A,B),(A,C) against result row
                        // (A,C): (A,B) is passed, then (A,C) matches and is copied.
                        sourceSwitchTimesIndex++;
                    }
                    else
                    {
                        // Otherwise the result row sorts earlier and has no switch-count row.
                        targetResultIndex++;
                    }
                }
            }
        }
    }
}
