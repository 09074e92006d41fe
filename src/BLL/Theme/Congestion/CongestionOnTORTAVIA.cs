/*
 * Runs the congestion flow for one vendor. It queries averaged KPIs per related_sector for the
 * filtered cells, city and KPI time, then tests each row against the configured thresholds to
 * record CE, forward power, traffic and Walsh code results. Finally it runs the adjacent traffic
 * analysis on the traffic KPI field and returns the accumulated _dtResult.
 */
using System;
using System.Collections.Generic;
using System.Data;

using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.Congestion
{
    public class CongestionOnTORTAVIA : CongestionAnalysisBase
    {
        public CongestionOnTORTAVIA(
            ObjFilter objFilter
            , DateTime timeStamp
            , int vendorId
            , CongestionConfig config
            )
            : base(objFilter, timeStamp, vendorId, config)
        {
        }

        private MDataTable QueryKPIData()
        {
            JobProgressListener.ReportWorkProgress("准备查询条件");

            // related_sector is passed to the query constructor as well as selected, and every KPI
            // column is requested through the avg function under its display alias.
            PmQuery pmQuery = new PmQuery(new string[] { "related_sector" });

            //查询列
            List<DataQueryColumn> selects = new List<DataQueryColumn>(4);
            DBFunction avg = new DBFunction("avg", true);

            // Only the first city id in the filter is used.
            int cityId = (int)_objFilter.CityID[0];

            selects.Add(new DataQueryColumn("related_sector"));
            foreach (KeyValuePair<string, string> kv in _KPIFields)
            {
                //query column 字段的oid  显示时的alias name
                selects.Add(new DataQueryColumn(kv.Value, kv.Key, avg, true));
            }

            //查询条件
            List<DataQueryFilter> filters = new List<DataQueryFilter>(5);
            filters.Add(new DataQueryFilter("start_time", _KPITime));
            filters.Add(new DataQueryFilter("city_id", cityId));
            filters.Add(new DataQueryFilter("related_sector", _oidsInFilter));

            JobProgressListener.ReportWorkProgress("正在获取KPI数据");
            MDataTable table = pmQuery.GetResult(selects.ToArray(), filters.ToArray());
            return table;
        }

        public override RNOP.UIDS.CustomObjects.MDataTable DoAnalysisFlow()
        {
            ClearResult();

            JobProgressListener.ReportWorkProgress("开始查询KPI数据");
            MDataTable dt = QueryKPIData();

            JobProgressListener.ReportWorkProgress("开始分析KPI数据");

            int totalRow = dt.Rows.Count;
            // curRow is a float, so curRow / totalRow divides as floating point. With 250 rows,
            // progress is reported at row 100 as 40.00% and at row 200 as 80.00%.
            float curRow = 0;
            foreach (DataRow row in dt.Rows)
            {
                DealKPIDataRow(row);

                curRow++;
                if (curRow % 100 == 0)
                    JobProgressListener.ReportWorkProgress("已分析话单" + String.Format("{0:0.00%}", (curRow / totalRow)));
            }

            //还需要分析深度覆盖
            AnalysisAdjTraffic(_KPIFields["TCH话务量"]);

            return _dtResult;
        }

        private void DealKPIDataRow(DataRow row)
        {
            // Row values are read by display alias, so the configured KPI names must include these
            // four aliases.
            string cellName = row["related_sector"].ToString();

            // A null value skips the check, and values equal to the threshold count as hits.
            // Traffic is compared with HighTrafficThreshold, while the other three use
            // CongestionRate.
            float? cellValue = GetCellValue(row["CE不足"]);
            if (cellValue.HasValue && cellValue.Value >= _config.CongestionRate)
                AddCELackResult(cellName);

            cellValue = GetCellValue(row["前向功率不足"]);
            if (cellValue.HasValue && cellValue.Value >= _config.CongestionRate)
                AddForwordPowerResult(cellName);

            cellValue = GetCellValue(row["TCH话务量"]);
            if (cellValue.HasValue && cellValue.Value >= _config.HighTrafficThreshold)
                AddHighTrafficResult(cellName);

            cellValue = GetCellValue(row["WalshCode不足"]);
            if (cellValue.HasValue && cellValue.Value >= _config.CongestionRate)
                AddLackWalshCodeResult(cellName);
        }
    }
}
