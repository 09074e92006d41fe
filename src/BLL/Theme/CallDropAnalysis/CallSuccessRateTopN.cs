/*
 * Finds the cells with the worst call setup success rate in one city over an analysis period.
 * DoAnalysis builds the select list from fixed identity columns plus the counters configured under
 * "NewCallDrop_CallSuccessRateTopN". It filters by time, city, object ids and three counter
 * thresholds, then runs PmQuery. The rows are sorted by success rate, lowest first, trimmed to
 * TopN and captioned, with progress reported at 10, 30, 60 and 80 percent.
 */
using System;
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.Framework;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    public class CallSuccessRateTopN : KPIBase, IWorkComponent
    {
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            // While no listener is assigned, every get falls back to the located listener without
            // storing it.
            get { return (_progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { _progressListener = value; }
        }

        private readonly ObjFilter _objFilter;
        private readonly AlysTime _time;
        private readonly CallSuccessRateTopNParms _parms;

        public CallSuccessRateTopN(ObjFilter filter, AlysTime time, CallSuccessRateTopNParms parms)
        {
            _objFilter = filter;
            _parms = parms;
            _time = time;
        }

        public MDataTable DoAnalysis()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);
            PmQuery pmQuery = new PmQuery();
            List<DataQueryColumn> columns = new List<DataQueryColumn>(4);
            Dictionary<string, string> pmCounts = GetConfigFields("NewCallDrop_CallSuccessRateTopN");
            // Only the first city in the filter is used, so an empty CityID list throws here.
            int cityId = (int)_objFilter.CityID[0];
            columns.Add(new DataQueryColumn("oid"));
            columns.Add(new DataQueryColumn("LC_Name"));
            columns.Add(new DataQueryColumn("related_bts"));
            columns.Add(new DataQueryColumn("related_bsc"));
            columns.Add(new DataQueryColumn("start_time"));
            foreach (KeyValuePair<string, string> pic in pmCounts)
            {
                // Each configured counter is selected using the dictionary value as the field and
                // the key as the display name. The three keys looked up below must exist in this
                // configuration, or the indexer throws KeyNotFoundException.
                columns.Add(new DataQueryColumn(pic.Value, pic.Key, true));
            }
            string[] objIDs = GetOidsFromObjFilter(_objFilter);
            List<DataQueryFilter> filters = new List<DataQueryFilter>(5);
            filters.Add(new DataQueryFilter("start_time", _time));
            filters.Add(new DataQueryFilter("city_id", cityId));
            filters.Add(new DataQueryFilter("oid", objIDs));
            PlatPmCounterDef pCounter = PlatPmCounterDef.GetById(pmCounts["业务信道话务量"]);
            filters.Add(new DataQueryFilter(pCounter.FieldName, ">=", _parms.TrafficTreashold));
            pCounter = PlatPmCounterDef.GetById(pmCounts["呼叫建立成功率(%)"]);
            // The threshold is a fraction while the counter is a percentage, so 0.95 becomes a
            // filter of <= 95.
            filters.Add(new DataQueryFilter(pCounter.FieldName, "<=", _parms.CallSetupRateTreashold * 100f));
            pCounter = PlatPmCounterDef.GetById(pmCounts["呼叫尝试次数"]);
            // Only cells with strictly more attempts than the threshold pass, whereas the traffic
            // bound above is inclusive.
            filters.Add(new DataQueryFilter(pCounter.FieldName, ">", _parms.CallAttemptTimesTreashold));
            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            MDataTable dataTable = pmQuery.GetResult(columns.ToArray(), filters.ToArray());
            // A null query result ends the analysis with null before any sorting or progress
            // beyond 30.
            if (dataTable == null)
                return null;
            JobProgressListener.ReportWorkProgress("正在排序获取TopN", 60);
            dataTable = dataTable.Sort("呼叫建立成功率(%) asc"); // 按接通率升序排列
            // Rows are deleted from the end of the ascending sort until TopN remain, which keeps
            // the lowest rates; a TopN of 0 or less empties the table.
            while (dataTable.Rows.Count > _parms.TopN)
            {
                dataTable.Rows[dataTable.Rows.Count - 1].Delete();
            }
            JobProgressListener.ReportWorkProgress(string.Empty, 80);
            return SetCaption(dataTable);
        }
    }
}
