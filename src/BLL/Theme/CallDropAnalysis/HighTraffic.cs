/*
 * Finds cells in one city and time period whose traffic counter exceeds a threshold, and returns
 * them as a captioned table. DoAnalysis builds the requested columns from five fixed identity
 * columns plus the counter fields read from configuration. It builds filters from the time, the
 * first city ID, the cell OIDs taken from the object filter, and the threshold. It then runs the
 * query through PmQuery and hands the table to the inherited SetCaption, reporting progress at 10,
 * 30 and 60.
 */
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    public class HighTraffic : KPIBase, IWorkComponent
    {
        private IJobProgressListener _progressListener;

        public IJobProgressListener JobProgressListener
        {
            // Falls back to a listener from the service locator whenever none has been set, so
            // callers never need to assign one.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }
        private ObjFilter _objFilter;
        private AlysTime _time;
        private float _highTrafficThreshold;

        public HighTraffic(ObjFilter filter, AlysTime time,float highTrafficThreshold)
        {
            _objFilter = filter;
            _highTrafficThreshold = highTrafficThreshold;
            _time = time;
        }

        public MDataTable DoAnalysis()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);
            PmQuery result = new PmQuery();
            List<DataQueryColumn> columns = new List<DataQueryColumn>(4);
            Dictionary<string, string> confDic = GetConfigFields(@"NewCallDrop_HighTraffic");
            // Only the first city in the filter is used; an empty CityID list throws here.
            int cityId = (int)_objFilter.CityID[0];
            // These five columns must stay first and in this order, because SetCaption captions
            // and translates columns 0 to 4 by position.
            columns.Add(new DataQueryColumn("oid"));
            columns.Add(new DataQueryColumn("LC_Name"));
            columns.Add(new DataQueryColumn("related_bts"));
            columns.Add(new DataQueryColumn("related_bsc"));
            columns.Add(new DataQueryColumn("start_time"));
            foreach (KeyValuePair<string, string> field in confDic)
            {
                // Each configuration entry adds one counter column, passing its alias first and
                // its content second.
                columns.Add(new DataQueryColumn(field.Value, field.Key, true));
            }

            string[] oids = GetOidsFromObjFilter(_objFilter);
            List<DataQueryFilter> filter = new List<DataQueryFilter>(5);

            filter.Add(new DataQueryFilter("start_time", _time));
            filter.Add(new DataQueryFilter("city_id", cityId));
            filter.Add(new DataQueryFilter("oid", oids)); //OID列表
            // The indexer throws KeyNotFoundException when the configuration has no entry with
            // this content.
            PlatPmCounterDef cntDefBts = PlatPmCounterDef.GetById(confDic["业务信道话务量"]);

            filter.Add(new DataQueryFilter(cntDefBts.FieldName, ">", _highTrafficThreshold)); //业务信道话务量
            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            RNOP.UIDS.CustomObjects.MDataTable dt = result.GetResult(columns.ToArray(), filter.ToArray());
            JobProgressListener.ReportWorkProgress(null, 60);
            return SetCaption(dt);
        }
    }
}
