/*
 * Queries performance counters for switch success and returns the objects with the lowest rates as
 * a captioned table. DoAnalysis takes counter IDs from the NewCallDrop_SwitchTopN config and
 * builds identity columns plus one column per configured counter. It filters by time, the first
 * city, the object IDs, minimum traffic, a maximum success rate and a nonzero request count. It
 * then sorts ascending so the worst rates come first and keeps TopN rows, reporting progress at
 * 10, 30, 60 and 80.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CustomObjects;
using System.Windows.Forms;
using RNOP.UIDS.CDMA.Model.BaseData;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    public class SwitchTopN : KPIBase
	{
	    private IJobProgressListener _progressListener;
		private ObjFilter _objFilter;
		private AlysTime _time;
		private SwitchTopNParms _parms;

	    public IJobProgressListener JobProgressListener
	    {
            // When no listener has been set, each read asks ServiceLocator for one, and an
            // assigned listener overrides that.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
	        set { _progressListener = value; }
	    }

	    public SwitchTopN(ObjFilter filter, AlysTime time, SwitchTopNParms parms)
        {
            _objFilter = filter;
            _parms = parms;
			_time = time;
        }

        public MDataTable DoAnalysis()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);

            PmQuery query = new PmQuery();

            List<DataQueryColumn> columns = new List<DataQueryColumn>(4);

            Dictionary<string, string> itemDic = GetConfigFields("NewCallDrop_SwitchTopN");

            int cityID = (int)_objFilter.CityID[0];

            columns.Add(new DataQueryColumn("oid"));
            // This query reads LC_Name as a real column under its own name.
            columns.Add(new DataQueryColumn("LC_Name"));
            columns.Add(new DataQueryColumn("related_bts"));
            columns.Add(new DataQueryColumn("related_bsc"));
            columns.Add(new DataQueryColumn("start_time"));
            foreach (var item in itemDic)
            {
                // Each column is named by its config key, which lets the sort below address it by
                // that key.
                columns.Add(new DataQueryColumn(item.Value, item.Key, true));
            }
            
            string[] oids = GetOidsFromObjFilter(_objFilter);

            List<DataQueryFilter> filters = new List<DataQueryFilter>(5);

            filters.Add(new DataQueryFilter("start_time", _time));
            filters.Add(new DataQueryFilter("city_id", cityID ));
            filters.Add(new DataQueryFilter("oid", oids));
			
            PlatPmCounterDef counter = PlatPmCounterDef.GetById(itemDic["业务信道话务量"]);
            filters.Add(new DataQueryFilter(counter.FieldName, ">=", _parms.TrafficTreashold));

            counter = PlatPmCounterDef.GetById(itemDic["切换成功率(%)"]);
            // The rate threshold is a fraction scaled to a percentage, so 0.95 is compared as 95,
            // and rates equal to it are kept.
            filters.Add(new DataQueryFilter(counter.FieldName, "<=", _parms.SwitchRateTreashold*100f));

            counter = PlatPmCounterDef.GetById(itemDic["切换请求次数"]);
            // Rows whose switch request count is zero are dropped, so only objects where a switch
            // was attempted are ranked.
            filters.Add(new DataQueryFilter(counter.FieldName, ">", 0));
          
            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            MDataTable data = query.GetResult(columns.ToArray(), filters.ToArray());
            // Here the null check comes before the 60 report, so an empty result ends the job at
            // 30 without later progress.
            if (data == null)
                return null;

            JobProgressListener.ReportWorkProgress("正在排序获取TopN", 60);

            data = data.Sort("切换成功率(%) asc");
            
            // For example, 40 rows with TopN 5 lose their last row on each pass until the five
            // lowest rates remain.
            while (data.Rows.Count > _parms.TopN)
            {
                data.Rows[data.Rows.Count - 1].Delete();
            }

            JobProgressListener.ReportWorkProgress("", 80);

            return SetCaption(data);
        }

    }
}
