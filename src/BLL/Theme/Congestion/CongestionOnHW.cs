/*
 * Runs congestion analysis for one vendor. It queries per-sector averages of the configured KPI
 * fields for one city and time, then checks each sector against the configured thresholds. Flagged
 * sectors are recorded through the base class's result adders, and the base traffic analysis runs
 * last. DoAnalysisFlow fixes the order: clear results, query, per-row checks, traffic analysis,
 * then return the shared result table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CDMA.DAL.BaseData;

using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.Congestion
{
    public class CongestionOnHW : CongestionAnalysisBase
    {
        public CongestionOnHW(ObjFilter objFilter, DateTime timeStamp, int vendorId, CongestionConfig config)
            : base(objFilter, timeStamp, vendorId, config)
        {

        }

        /// <summary>
        /// Groups by related_sector and adds one averaged column per _KPIFields entry.
        /// DealKPIDataRow later reads those columns by the dictionary keys.
        /// </summary>
        private MDataTable QueryKPIData()
        {
            JobProgressListener.ReportWorkProgress("准备查询条件");
            PmQuery query = new PmQuery(new string[] { "related_sector" });
            List<DataQueryColumn> columns = new List<DataQueryColumn>(4);
            DBFunction func = new DBFunction("avg", true);
            // Only the first city in the filter is queried.
            int cityId = (int)_objFilter.CityID[0];

            columns.Add(new DataQueryColumn("related_sector"));
            foreach (KeyValuePair<string, string> pair in _KPIFields)
            {
                columns.Add(new DataQueryColumn(pair.Value, pair.Key, func, true));
            }
            List<DataQueryFilter> filters = new List<DataQueryFilter>(5);
            filters.Add(new DataQueryFilter("start_time", _KPITime));
            filters.Add(new DataQueryFilter("city_id", cityId));
            filters.Add(new DataQueryFilter("related_sector", _oidsInFilter));

            JobProgressListener.ReportWorkProgress("正在获取KPI数据");

            return query.GetResult(columns.ToArray(), filters.ToArray());
        }
        public override RNOP.UIDS.CustomObjects.MDataTable DoAnalysisFlow()
        {
            ClearResult();

            JobProgressListener.ReportWorkProgress("开始查询KPI数据");
            MDataTable dtKPISource = QueryKPIData();

            //开始分析KPI数据
            JobProgressListener.ReportWorkProgress("开始分析KPI数据");
            int totalRowCount = dtKPISource.Rows.Count;
            // Progress is a float so that the division gives a fraction. With 250 rows, progress
            // is reported at 100 (40.00%) and at 200 (80.00%).
            float progress = 0;
            foreach (DataRow drKPI in dtKPISource.Rows)
            {
                DealKPIDataRow(drKPI);

                progress++;
                if (progress % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress( "已分析话单" + (progress / totalRowCount).ToString("0.00%"));
                }
            }

            //分析话务量强度
            AnalysisAdjTraffic(_KPIFields["话务量强度"]);

            return _dtResult;
        }

        /// <summary>
        /// Rows with a missing or zero request count are skipped, which avoids division by zero.
        /// Three counters are judged as a ratio to the requests: 5 channel shortages in 100
        /// requests give 0.05, which is flagged when CongestionRate is 0.05 or lower. Traffic
        /// intensity is compared as an absolute value.
        /// </summary>
        private void DealKPIDataRow(DataRow row)
        {
            string oid = row["related_sector"].ToString();
            float? txCount = GetCellValue(row["业务信道分配请求次数"]);//业务信道分配请求
            if (txCount == null || txCount.Value == 0)
            {
                return;
            }

            float? factor = GetCellValue(row["信道不足"]);
            if (factor != null && factor.Value / txCount.Value >= _config.CongestionRate)
            {
                AddCELackResult(oid);
            }

            factor = GetCellValue(row["前向功率不足"]);
            if (factor != null && factor.Value / txCount.Value >= _config.CongestionRate)
            {
                AddForwordPowerResult(oid);
            }

            factor = GetCellValue(row["话务量强度"]);
            if (factor != null && factor.Value >= _config.HighTrafficThreshold)
            {
                AddHighTrafficResult(oid);
            }

            factor = GetCellValue(row["WALSH不足"]);
            if (factor != null && factor.Value / txCount.Value >= _config.CongestionRate)
            {
                AddLackWalshCodeResult(oid);
            }
        }
    }
}
