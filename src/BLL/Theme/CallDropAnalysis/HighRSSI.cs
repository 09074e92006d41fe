/*
 * Queries performance counters for one city's scene objects over an analysis time. It keeps only
 * objects whose main average RSSI counter is above a threshold and not zero. DoAnalysis builds the
 * column and filter lists, reports progress at 10, 30 and 60 percent, runs a PmQuery and passes
 * the table through SetCaption.
 */
using System.Collections.Generic;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    public class HighRSSI : KPIBase, IWorkComponent
    {

        private IJobProgressListener _progressListener;

        private readonly ObjFilter _objFilter;        
        private readonly AlysTime _time;
        private readonly float _RSSIThreshold;

        public IJobProgressListener JobProgressListener
        {
            // When no listener has been set, each read fetches one from the service locator.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }
        
        public HighRSSI(ObjFilter filter, AlysTime time, float RSSIThreshold)
        {
            _objFilter = filter;
            _RSSIThreshold = RSSIThreshold;
            _time = time;
        }

        public MDataTable DoAnalysis()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);

            PmQuery query = new PmQuery();

            List<DataQueryColumn> cols = new List<DataQueryColumn>(4);
            // Each entry becomes an extra column built from its value and key. The same dictionary
            // must hold a 主集平均RSSI entry, or the lookup below throws KeyNotFoundException.
            Dictionary<string, string> configFields = GetConfigFields("NewCallDrop_HighRSSI");

            // Only the first city id in the filter is queried.
            int cityId = (int)_objFilter.CityID[0];

            cols.Add(new DataQueryColumn("oid"));
            cols.Add(new DataQueryColumn("LC_Name"));
            cols.Add(new DataQueryColumn("related_bts"));
            cols.Add(new DataQueryColumn("related_bsc"));
            cols.Add(new DataQueryColumn("start_time"));
            foreach (var kv in configFields)
            {
                cols.Add(new DataQueryColumn(kv.Value, kv.Key,true));
            }

            string[] sceneOids = GetOidsFromObjFilter(_objFilter);


            List<DataQueryFilter> filters = new List<DataQueryFilter>(5);

            filters.Add(new DataQueryFilter("start_time", _time));
            filters.Add(new DataQueryFilter("city_id", cityId));
            filters.Add(new DataQueryFilter("oid", sceneOids));
            PlatPmCounterDef KpiMeasure = PlatPmCounterDef.GetById(configFields["主集平均RSSI"]);
            // The threshold is compared against the counter's own field name, found from the
            // counter definition whose id is configured under 主集平均RSSI.
            filters.Add(new DataQueryFilter(KpiMeasure.FieldName, ">", _RSSIThreshold));
            // 剔除此指标为0的站
            filters.Add(new DataQueryFilter(KpiMeasure.FieldName, "<>", 0));

            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);

            MDataTable table = query.GetResult(cols.ToArray(), filters.ToArray());

            JobProgressListener.ReportWorkProgress(string.Empty, 60);
            return SetCaption(table);
        }

    }
}
