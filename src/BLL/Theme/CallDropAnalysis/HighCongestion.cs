/*
 * Finds cells whose traffic channel congestion rate is above a threshold, for the objects in a
 * filter over an analysis time. DoAnalysis builds a column list of five fixed fields plus one per
 * configured counter, adds filters on time, city, object ids and the congestion counter, runs a
 * single performance query and returns the captioned table. Progress is reported at 10, 30 and 60
 * as the query is prepared and run.
 */
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    /// <summary>
    /// 拥塞率高小区
    /// </summary>
    public class HighCongestion : KPIBase, IWorkComponent
    {
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // When no listener has been set, each read asks the service locator again rather
                // than keeping the result.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        private Model.Conditions.ObjFilter _objFilter;
        private AlysTime _time;
        private float _congestionRateThreshold;

        public HighCongestion(Model.Conditions.ObjFilter filter, AlysTime time, float congestionRateThreshold)
        {
            _objFilter = filter;
            _congestionRateThreshold = congestionRateThreshold;
            _time = time;
        }

        public MDataTable DoAnalysis()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);

            PmQuery pmQuery = new PmQuery();
            List<DataQueryColumn> dataQueryColumns = new List<DataQueryColumn>(4);

            // Maps display names to counter entries; each entry becomes a query column below, and
            // the congestion-rate entry is also looked up again to build the threshold filter.
            var pmConfigFields = GetConfigFields("NewCallDrop_HighCongestion");
            // Only the first city in the filter is used for the city_id condition.
            int cityId = (int)_objFilter.CityID[0];

            dataQueryColumns.Add(new DataQueryColumn("oid"));
            dataQueryColumns.Add(new DataQueryColumn("LC_Name"));
            dataQueryColumns.Add(new DataQueryColumn("related_bts"));
            dataQueryColumns.Add(new DataQueryColumn("related_bsc"));
            dataQueryColumns.Add(new DataQueryColumn("start_time"));
            foreach (var field in pmConfigFields)
            {
                dataQueryColumns.Add(new DataQueryColumn(field.Value, field.Key, true));
            }

            // Restricts the query to the object ids chosen in the filter.
            string[] oids = GetOidsFromObjFilter(_objFilter);
            List<DataQueryFilter> dataQueryFilters = new List<DataQueryFilter>(5);
            dataQueryFilters.Add(new DataQueryFilter("start_time", _time));
            dataQueryFilters.Add(new DataQueryFilter("city_id", cityId));
            dataQueryFilters.Add(new DataQueryFilter("oid", oids));

            var pmKpi = PlatPmCounterDef.GetById(pmConfigFields["业务信道拥塞率(%)"]);
            // The threshold is a fraction and is scaled to percent for the comparison: 0.05
            // becomes 5, so only rows with a congestion rate above 5 are returned.
            dataQueryFilters.Add(new DataQueryFilter(pmKpi.FieldName, ">", _congestionRateThreshold * 100f));

            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            MDataTable dataTable = pmQuery.GetResult(dataQueryColumns.ToArray(), dataQueryFilters.ToArray());
            // Reports reaching 60 without a new message.
            JobProgressListener.ReportWorkProgress(null, 60);

            // The captions come from the inherited KPIBase helper.
            return SetCaption( dataTable);
        }
    }
}
