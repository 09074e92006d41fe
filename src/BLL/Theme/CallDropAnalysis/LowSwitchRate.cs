/*
 * Finds cells whose configured success-rate KPI is below a threshold while their request-count KPI
 * is above zero. It builds one PM query for the first city in the filter and the given analysis
 * time. KPI columns come from the "NewCallDrop_LowSwitchRate" configuration, progress is reported
 * at 10, 30 and 60, and the returned table passes through SetCaption.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    public class LowSwitchRate : KPIBase
    {
        private IJobProgressListener _progressListener;
        

        public IJobProgressListener JobProgressListener
        {
            // When no listener has been assigned, every read asks ServiceLocator again rather than
            // caching the instance.
            get
            {
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        private readonly ObjFilter _objFilter;
        private readonly AlysTime _time;
        private readonly float _switchRateThreshold;
        
        public LowSwitchRate(ObjFilter filter, AlysTime time, float switchRateThreshold)
        {
            _objFilter = filter; 
            _switchRateThreshold = switchRateThreshold;
            _time = time;
        }

        public MDataTable DoAnalysis()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);

            PmQuery pmQuery = new PmQuery();

            //查询列
            List<DataQueryColumn> selects = new List<DataQueryColumn>(4);

            //KPI名
            Dictionary<string, string> kpiFields = GetConfigFields("NewCallDrop_LowSwitchRate");
            // Only the first city id is used; an empty CityID list makes this index throw.
            int cityId = (int)_objFilter.CityID[0];

            selects.Add(new DataQueryColumn("oid"));
            selects.Add(new DataQueryColumn("LC_Name"));
            selects.Add(new DataQueryColumn("related_bts"));
            selects.Add(new DataQueryColumn("related_bsc"));
            selects.Add(new DataQueryColumn("start_time"));

            foreach (KeyValuePair<string, string> kv in kpiFields)
            {
                //query column 字段的oid  显示时的alias name
                selects.Add(new DataQueryColumn(kv.Value, kv.Key,  true));
            }

            string[] oids=GetOidsFromObjFilter(_objFilter);
            //查询条件
            List<DataQueryFilter> filters = new List<DataQueryFilter>(5);
            filters.Add(new DataQueryFilter("start_time", _time));
            filters.Add(new DataQueryFilter("city_id", cityId));
            filters.Add(new DataQueryFilter("oid", oids));

            // Both KPI names must exist in the configuration, otherwise the dictionary lookup
            // throws KeyNotFoundException.
            PlatPmCounterDef pmCounterDef = PlatPmCounterDef.GetById(kpiFields["切换成功率(%)"]);
            // The threshold is a fraction compared with a percentage column, so 0.95 becomes the
            // filter value 95.
            filters.Add(new DataQueryFilter(pmCounterDef.FieldName, "<", _switchRateThreshold * 100));

            pmCounterDef = PlatPmCounterDef.GetById(kpiFields["切换请求次数"]);
            filters.Add(new DataQueryFilter(pmCounterDef.FieldName, ">", 0));
            filters.Add(new DataQueryFilter(pmCounterDef.FieldName, "<>", 0));

            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            MDataTable table = pmQuery.GetResult(selects.ToArray(), filters.ToArray());

            JobProgressListener.ReportWorkProgress(string.Empty, 60);
            return SetCaption(table);
        }
    }
}
