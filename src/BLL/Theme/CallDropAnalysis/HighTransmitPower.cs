/*
 * Finds cells whose carrier average transmit power is above a threshold during the analysis time,
 * as part of the call-drop analysis. DoAnalysis reads the configured counters and adds fixed cell
 * identity columns plus one column per counter. It filters by time, the first city, the selected
 * OIDs and the power threshold, then runs PmQuery. It captions the result through KPIBase and
 * reports progress at 10, 30 and 60 percent.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.Framework;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    public class HighTransmitPower : KPIBase, IWorkComponent
    {
        /// <summary>
        /// While no listener is set, each read of JobProgressListener resolves one from the service
        /// locator.
        /// </summary>
        private IJobProgressListener _progressListener;
        /// <summary>
        /// 任务进度监听器
        /// </summary>
        public IJobProgressListener JobProgressListener { get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); } set { _progressListener = value; } }

        /// <summary>
        /// 分析门限对象
        /// </summary>
        private ObjFilter _objFilter;
        private AlysTime _time;
        private float _avgTransmitPowerThreshold;
        /// <summary>
        /// 构造
        /// </summary>
        public HighTransmitPower(ObjFilter filter, AlysTime time, float avgTransmitPowerThreshold)
        {
            _objFilter = filter;
            _avgTransmitPowerThreshold = avgTransmitPowerThreshold;
            _time = time;
        }

     

        public MDataTable DoAnalysis()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);
            PmQuery pmQuery = new PmQuery();
            List<DataQueryColumn> outColumnList = new List<DataQueryColumn>(4);
            var outCounter = GetConfigFields("NewCallDrop_HighTransmitPower");//获取该指标的配置项
            // Only the first city in the filter is used, so CityID must hold at least one entry.
            int cityId = (int)_objFilter.CityID[0];
            outColumnList.Add(new DataQueryColumn("oid"));//小区OID
            outColumnList.Add(new DataQueryColumn("LC_Name"));//小区名称
            outColumnList.Add(new DataQueryColumn("related_bts"));//小区所属基站
            outColumnList.Add(new DataQueryColumn("related_bsc"));//小区所属基站控制器
            outColumnList.Add(new DataQueryColumn("start_time"));//统计时间
            foreach (var kvp in outCounter)//所有统计字段，因为查询得到的表列名只有统计对象的编码，所以统计字段的字段名要用t1,t2,t3....来表示
            {
                outColumnList.Add(new DataQueryColumn(kvp.Value, kvp.Key, true));
            }            
            string[] oids = GetOidsFromObjFilter(_objFilter);            //这个是区域筛选条件
            List<DataQueryFilter> filterList = new List<DataQueryFilter>(5);
            filterList.Add(new DataQueryFilter("start_time", _time));
            filterList.Add(new DataQueryFilter("city_id", cityId));
            filterList.Add(new DataQueryFilter("oid", oids));
            // The power counter's definition is looked up by its configured Id to get the database
            // field name that the two value filters compare against.
            PlatPmCounterDef counter = PlatPmCounterDef.GetById(outCounter["载频的平均发射功率"]);
            // With a threshold of 40, a value of 45 passes and 30 does not. The second filter also
            // drops zero values, which makes a difference when the threshold is below zero.
            filterList.Add(new DataQueryFilter(counter.FieldName, ">", _avgTransmitPowerThreshold));
            filterList.Add(new DataQueryFilter(counter.FieldName, "<>", 0));
            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            MDataTable result = pmQuery.GetResult(outColumnList.ToArray(), filterList.ToArray());
            JobProgressListener.ReportWorkProgress(null, 60);
            return SetCaption(result);
        }

    }
}
