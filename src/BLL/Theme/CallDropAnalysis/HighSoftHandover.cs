/*
 * Finds cells in the first filtered city whose soft handover rate and soft handover traffic both
 * exceed the given thresholds. DoAnalysis takes the counters to return from the
 * "NewCallDrop_HighSoftHandover" configuration and adds fixed identity and time columns. It
 * filters by time window, city and requested OIDs, runs one PmQuery and hands the result to
 * SetCaption. Progress is reported at 10, 30 and 60.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.BaseData;
using System.Windows.Forms;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    /// <summary>
    /// 软切换比例过高的小区
    /// </summary>
    public class HighSoftHandover : KPIBase, IWorkComponent
    {
        /// <summary>
        /// If no listener was set, each access resolves one from ServiceLocator.
        /// </summary>
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        private ObjFilter _objFilter;

        private AlysTime _time;

        private float _highSoftRateThreshold;
        
        private float _softHandoverTrafficThreshold;

        /// <summary>
        /// 初始化传参
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="time"></param>
        /// <param name="highSoftRateThreshold">软切换比例过高门限(百分比)</param>
        /// <param name="softHandoverTrafficThreshold">软切换话务量过低门限</param>
        public HighSoftHandover(ObjFilter filter, AlysTime time,
            float highSoftRateThreshold, float softHandoverTrafficThreshold)
        {
            _objFilter = filter;
            _highSoftRateThreshold = highSoftRateThreshold;
            _softHandoverTrafficThreshold = softHandoverTrafficThreshold;
            _time = time;
        }

        /// <summary>
        /// 执行分析 
        /// </summary>
        /// <returns></returns>
        public MDataTable DoAnalysis()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);
            PmQuery query = new PmQuery();
            List<DataQueryColumn> columns = new List<DataQueryColumn>(4);
            Dictionary<string, string> configs = GetConfigFields("NewCallDrop_HighSoftHandover");
            // Only the first city in the filter is analysed.
            int cityID = (int)_objFilter.CityID[0];

            columns.Add(new DataQueryColumn("oid"));
            columns.Add(new DataQueryColumn("LC_Name"));
            columns.Add(new DataQueryColumn("related_bts"));
            columns.Add(new DataQueryColumn("related_bsc"));
            columns.Add(new DataQueryColumn("start_time"));

            foreach (KeyValuePair<string, string> keyValuePair in configs)
            {
                // Each config value is a counter id used as the column, and each key is its
                // display alias.
                columns.Add(new DataQueryColumn(keyValuePair.Value, keyValuePair.Key, true));
            }
            //取得用户查询小区范围,并自动过滤掉基站级的管理对象范围
            string[] oidsList = GetOidsFromObjFilter(_objFilter);

            List<DataQueryFilter> filters = new List<DataQueryFilter>(5);
            filters.Add(new DataQueryFilter("start_time", _time));
            filters.Add(new DataQueryFilter("city_id", (object)cityID));
            filters.Add(new DataQueryFilter("oid", oidsList));
            // configs must contain the keys "软切换比例" and "软切换话务量"; a missing key throws
            // KeyNotFoundException from the indexer. The rate field is compared against the
            // threshold times 100, so a threshold of 0.3 becomes "> 30".
            PlatPmCounterDef pmDef = PlatPmCounterDef.GetById(configs["软切换比例"]);
            filters.Add(new DataQueryFilter(pmDef.FieldName, ">", _highSoftRateThreshold * 100));
            pmDef = PlatPmCounterDef.GetById(configs["软切换话务量"]);
            // Both comparisons are strict, so a cell exactly at either threshold is left out.
            filters.Add(new DataQueryFilter(pmDef.FieldName, ">", _softHandoverTrafficThreshold));
            //执行同步查询
            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            MDataTable dataTable = query.GetResult(columns.ToArray(), filters.ToArray());
            JobProgressListener.ReportWorkProgress(null, 60);
            return SetCaption(dataTable);
        }
    }
}
