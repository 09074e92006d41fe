/*
 * Runs a congestion check on averaged KPI data for the sectors in the filter. DoAnalysisFlow first
 * clears earlier results and then fetches the KPI table through QueryKPIData. It passes each
 * returned row to DealKPIDataRow and reports progress as it goes. DealKPIDataRow compares two KPI
 * columns against thresholds in _config. It records matching sectors through the base-class Add
 * methods and returns the result table held in _dtResult.
 */
using System;
using System.Data;
using System.Collections.Generic;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using PmQuery = RNOP.UIDS.CDMA.DAL.DataQuery.PmQuery;
using KPIDEFClass = System.Collections.Generic.Dictionary<string, string>;
using KPIDEF = System.Collections.Generic.KeyValuePair<string, string>;

namespace RNOP.UIDS.CDMA.BLL.Theme.Congestion
{
    /// <summary>
    /// 使用应用触发层(取话单)进行拥塞分析
    /// </summary>
    public class CongestionOnATL : CongestionAnalysisBase
    {
        public CongestionOnATL(ObjFilter objFilter, DateTime timeStamp, int vendorId, CongestionConfig config)
            :base(objFilter, timeStamp, vendorId, config)
        { }

        /// <summary>
        /// 查询KPI数据
        /// </summary>
        /// <returns></returns>
        private MDataTable QueryKPIData()
        {
            //组织结果数据项
            JobProgressListener.ReportWorkProgress("准备查询条件");
            PmQuery pm = new PmQuery(new string[] { "related_sector" });
            List<DataQueryColumn> displayFieldList = new List<DataQueryColumn>(4);
            // The same averaging function is attached to every KPI column, so each KPI comes back
            // as an average.
            DBFunction func = new DBFunction("avg", true);
            // Only the first city in the filter is queried. An empty CityID array makes this index
            // throw.
            int cityID = (int)_objFilter.CityID[0];

            displayFieldList.Add(new DataQueryColumn("related_sector"));
            foreach (KPIDEF kpi in _KPIFields)
            {
                // DealKPIDataRow reads two KPI columns by their names. Those names must be among
                // the columns produced from _KPIFields here, or the row indexer throws.
                displayFieldList.Add(new DataQueryColumn(kpi.Value, kpi.Key, func, true));
            }
            //组织查询过滤项
            List<DataQueryFilter> filterFieldList = new List<DataQueryFilter>(5);
            filterFieldList.Add(new DataQueryFilter("start_time", _KPITime));
            filterFieldList.Add(new DataQueryFilter("city_id", cityID));
            // Restricts the query to the sectors in _oidsInFilter, the base-class set of sector
            // ids taken from the filter.
            filterFieldList.Add(new DataQueryFilter("related_sector", _oidsInFilter));

            JobProgressListener.ReportWorkProgress("正在获取KPI数据");

            return pm.GetResult(displayFieldList.ToArray(), filterFieldList.ToArray());
        }

        public override MDataTable DoAnalysisFlow()
        {
            // Clears results first, so the table returned below holds only this run's findings.
            ClearResult();
            JobProgressListener.ReportWorkProgress("开始查询KPI数据");
            MDataTable kpiData = QueryKPIData();
            JobProgressListener.ReportWorkProgress("开始分析KPI数据");
            int rowCount = kpiData.Rows.Count;
            // Because row is a float, row / rowCount divides as floats. At 300 of 1200 rows the
            // message shows "25.00%". Progress is reported only on every 100th row.
            float row = 0;
            foreach (DataRow dataRow in kpiData.Rows)
            {
                DealKPIDataRow(dataRow);
                row++;
                if (row % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress("已分析话单" + string.Format("{0:0.00%}", row / rowCount));
                }
            }

            return _dtResult;
        }

        /// <summary>
        /// 处理当前的KPI数据行
        /// </summary>
        /// <param name="row"></param>
        private void DealKPIDataRow(DataRow row)
        {
            string sectorOid = row["related_sector"].ToString();
            // A null cell is skipped, so a sector with no value for a KPI is never flagged for it.
            float? kpiValueResult = GetCellValue(row["CE,PP和WC导致拥塞次数"]);
            if (kpiValueResult != null)
            {
                // The comparison is inclusive, so a value exactly equal to CongestionRate counts
                // as congested. The traffic check below works the same way.
                if (kpiValueResult.Value >= _config.CongestionRate)
                {
                    AddCELackResult(sectorOid);
                }
            }
            kpiValueResult = GetCellValue(row["TCH话务量(不含切换)"]);
            if (kpiValueResult != null)
            {
                if (kpiValueResult.Value >= _config.HighTrafficThreshold)
                {
                    AddHighTrafficResult(sectorOid);
                }
            }
        }
    }
}
