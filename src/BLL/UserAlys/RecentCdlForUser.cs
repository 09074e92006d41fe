/*
 * Polls CDL records for a set of users incrementally. The constructor reads the sequence field
 * names from the RecentCdlMonitor configuration and adds them to the requested counters. Each
 * GetNextRecords call queries 1X records since the start time, keeping only rows whose sequence
 * values exceed those remembered from the previous call, and then updates seqValues from the rows
 * returned. Because seqValues carries state between calls, calls on one instance must run in
 * order. The sequence columns are removed before the table is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    public class RecentCdlForUser
    {
        private int cityId;
        private int vendorId;
        private int versionId;
        private long[] userNumbers;
        private string[] selectedCounters;
        private DateTime lastTimestamp;
        private long[] seqValues = null;
        private readonly CdlVendorFields fieldInfo;
        private string[] seqFields;
        internal ICdlCommonAlys alys; 

        public RecentCdlForUser(ICdlCommonAlys alys, int cityId, int vendorId, int versionId, long[] userNumbers, IEnumerable<string> selectedCounters, DateTime startTime)
        {
            this.alys = alys;
            this.cityId = cityId;
            this.vendorId = vendorId;
            this.versionId = versionId;
            fieldInfo = CdlVendorFields.GetInstance(vendorId, versionId);
            IList<CdlCfgAlysData> cfgList = CdlCfgAlysData.GetCdlCfgAlysDataList("RecentCdlMonitor", vendorId, null, null, "SeqField", null);
            // Throws ApplicationException when no SeqField entry exists for this vendor; only the
            // first entry's comma-separated content is used, and the names are not trimmed.
            if (cfgList == null || cfgList.Count < 1) throw new ApplicationException("cdl_cfg_alysdata表RecentCdlMonitor配置项错误");
            string cfgContent = cfgList[0].Content;
            seqFields = cfgContent.Split(',');
            this.userNumbers = userNumbers;
            IList<string> list = new List<string>(selectedCounters);
            string[] arr = seqFields;
            // Sequence fields are appended unless already selected, so the query returns them and
            // GetNextRecords can read their values.
            foreach (string item in arr)
            {
                if (!list.Contains(item))
                    list.Add(item);
            }
            this.selectedCounters = new string[list.Count];
            list.CopyTo(this.selectedCounters, 0);
            this.lastTimestamp = startTime;
        }
        public MDataTable GetNextRecords()
        {
            IList<CdlQueryFilter> seqFilters = new List<CdlQueryFilter>();
            if (seqValues != null)
            {
                //需要加入时序值过滤条件
                for (int i = 0; i < seqFields.Length; i++)
                {
                    string seqField = seqFields[i];
                    CdlQueryFilter filter = new CdlQueryFilter(seqField, ConditionOp.GreaterThan, seqValues[i]);
                    seqFilters.Add(filter);
                }
            }
            CdlQueryFilter[] seqCoditions = null;
            if (seqFilters.Count > 0)
            {
                seqCoditions = new CdlQueryFilter[seqFilters.Count];
                seqFilters.CopyTo(seqCoditions, 0);
            }
            // On the first call, and while no positive sequence values have been stored,
            // seqCoditions is null and only lastTimestamp limits the query; lastTimestamp is never
            // changed after construction.
            MDataTable table = alys.QueryRecentCdlByUser(cityId, vendorId, versionId, lastTimestamp, userNumbers, selectedCounters, seqCoditions, ServiceTypes.OneX);
            //拿到最新的时序数值
            long[] newSeqValues = new long[seqFields.Length];
            for (int i = 0; i < newSeqValues.Length; i++)
            {
                newSeqValues[0] = 0;
            }
            foreach (DataRow row in table.Rows)
            {
                long[] rowValues = new long[seqFields.Length];
                bool allBiggerZero = false;
                for (int i = 0; i < seqFields.Length; i++)
                {
                    string seqField = seqFields[i];
                    string name = seqField;
                    // A null or empty value, such as DBNull, becomes 0; any other value must be a
                    // boxed decimal, or the cast throws InvalidCastException.
                    if(row[name]==null||row[name].ToString().Length==0)
                        rowValues[i] = 0;
                    else
                        rowValues[i] = (long)((decimal)row[name]);
                    allBiggerZero = allBiggerZero || rowValues[i] <= newSeqValues[i];
                }
                // A row replaces the candidate only when every sequence value is strictly greater
                // than the candidate's. For example, with fields A,B and rows (5,3), (7,4), (6,9),
                // the candidate goes from (0,0) to (5,3) to (7,4), and (6,9) is skipped because 6
                // <= 7.
                if (!allBiggerZero)
                {
                    newSeqValues = rowValues;
                }
            }
            bool allEquest0 = true;
            for (int i = 0; i < newSeqValues.Length; i++)
            {
                if (newSeqValues[i] > 0)
                {
                    allEquest0 = false;
                    break;
                }
            }
            // If every value stays 0, as with an empty result, the previous seqValues are kept, so
            // the next call repeats the same filters.
            if (!allEquest0)
                this.seqValues = newSeqValues;
            foreach (string item in seqFields)
            {
                string name = item;
                // Sequence columns are removed even when the caller also asked for them as
                // counters.
                if (table.Columns.Contains(name) && table.Columns.CanRemove(table.Columns[name]))
                {
                    table.Columns.Remove(name);
                }
            }
            return table;
        }
    }
}
