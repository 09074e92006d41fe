/*
 * Finds the cells with the highest traffic-channel congestion rate in one city over an analysis
 * period. DoAnalysis uses two configuration sets. "NewCallDrop_CongestionTopN_Show" supplies the
 * displayed counters, aggregated with sum or avg, and "NewCallDrop_CongestionTopN_Condition"
 * supplies the counters used in the threshold filters. The result is sorted by congestion rate,
 * highest first, trimmed to TopN rows and captioned, with progress reported at 10, 30, 60 and 80
 * percent.
 */
using System;
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    public class CongestionTopN : KPIBase
    {
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            // While no listener is assigned, every get falls back to the located listener without
            // storing it.
            get { return (_progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { _progressListener = value; }
        }

        private ObjFilter _objFilter;
        private AlysTime _time;
        private CongestionTopNParms _parms;

        public CongestionTopN(ObjFilter filter, AlysTime time, CongestionTopNParms parms)
        {
            _objFilter = filter;
            _parms = parms;
            _time = time;
        }

        /// <summary>
        /// 获取业务信道拥塞率最高的TopN小区
        /// </summary>
        /// <returns></returns>
        public MDataTable DoAnalysis()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);
            // The four names passed here are the same identity columns that are added below
            // without an aggregate function.
            PmQuery pmQuery = new PmQuery(new string[] { "oid", "LC_Name", "related_bts", "related_bsc" });
            List<DataQueryColumn> columns = new List<DataQueryColumn>(4);
            Dictionary<string, string> pmCounts = GetConfigFields("NewCallDrop_CongestionTopN_Show");
            int cityId = (int)_objFilter.CityID[0];
            DBFunction sumFunc = new DBFunction("sum", true);
            DBFunction avgFunc = new DBFunction("avg", true);
            columns.Add(new DataQueryColumn("oid"));
            columns.Add(new DataQueryColumn("LC_Name"));
            columns.Add(new DataQueryColumn("related_bts"));
            columns.Add(new DataQueryColumn("related_bsc"));
            columns.Add(new DataQueryColumn(pmCounts["业务信道拥塞次数"], "业务信道拥塞次数", sumFunc, true));
            // The rate is averaged over the period while the congestion count and traffic are
            // summed, because adding percentages across time slots would not give a rate.
            columns.Add(new DataQueryColumn(pmCounts["业务信道拥塞率(%)"], "业务信道拥塞率(%)", avgFunc, true));
            columns.Add(new DataQueryColumn(pmCounts["业务信道话务量"], "业务信道话务量", sumFunc, true));
            string[] objIDs = GetOidsFromObjFilter(_objFilter);
            List<DataQueryFilter> filters = new List<DataQueryFilter>(5);
            filters.Add(new DataQueryFilter("start_time", _time));
            filters.Add(new DataQueryFilter("city_id", cityId));
            filters.Add(new DataQueryFilter("oid", objIDs));
            // pmCounts is reassigned here, so the display mapping is no longer reachable. From
            // this point the condition counters are resolved by id through PlatPmCounterDef to get
            // their field names.
            pmCounts = GetConfigFields("NewCallDrop_CongestionTopN_Condition");
            PlatPmCounterDef pCounter = PlatPmCounterDef.GetById(pmCounts["业务信道拥塞率(%)"]);
            // The rate threshold is a fraction compared against a percentage counter, so 0.05
            // becomes > 5; the count bound below is inclusive.
            filters.Add(new DataQueryFilter(pCounter.FieldName,
                ">", _parms.CongestionRateTreashold * 100f));
            pCounter = PlatPmCounterDef.GetById(pmCounts["业务信道拥塞次数"]);
            filters.Add(new DataQueryFilter(pCounter.FieldName,
                ">=", _parms.CongestionTimesTreashold));
            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            MDataTable dataTable = pmQuery.GetResult(columns.ToArray(), filters.ToArray());
            JobProgressListener.ReportWorkProgress("正在排序获取TopN", 60);
            dataTable = dataTable.Sort("业务信道拥塞率(%) desc"); // 按拥塞率降序排列
            // Rows are removed from the end of the descending sort, keeping the TopN most
            // congested cells.
            while (dataTable.Rows.Count > _parms.TopN)
            {
                dataTable.Rows[dataTable.Rows.Count - 1].Delete();
            }
            JobProgressListener.ReportWorkProgress("", 80);
            return SetCaption(dataTable);
        }
    }
}
