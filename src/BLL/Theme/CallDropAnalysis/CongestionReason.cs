/*
 * Builds the congestion-cause analysis for call drops. For each vendor configured for the first
 * city in the filter, it sums the configured congestion-cause counters per sector and derives an
 * "other" share from the totals held in the previous module's table. It then folds all vendors
 * into one detail table and one pie-chart table. DoAnalysis drives the vendor loop and the
 * merging, DoAnalysisOnVendor runs the query and fills in each row, and GetCellValue turns any
 * cell value into a float. The filter, time and previous-module table given to the constructor are
 * shared read-only state, and the previous table must hold an oid row for every sector the query
 * returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    /// <summary>
    /// 拥塞成因分析
    /// </summary>
    public class CongestionReason:KPIBase, IWorkComponent
    {
        private IJobProgressListener _progressListener;
        /// <summary>
        /// Until a listener is assigned, each read falls back to the service locator, and the
        /// fallback is not stored.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get { 
                return this._progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                this._progressListener = value;
            }
        }

        private readonly ObjFilter _objFilter;
        private readonly AlysTime _time;
        /// <summary>
        /// Table from the preceding analysis step, one row per sector keyed by its oid column. It
        /// supplies each result row's total congestion count and rate, name, BTS and BSC.
        /// </summary>
        private readonly MDataTable _dtLastModule;

        public CongestionReason(ObjFilter filter, AlysTime time, MDataTable dtLastModule)
        {
            _objFilter = filter;
            _time = time;
            _dtLastModule = dtLastModule;
        }

        public DataSet DoAnalysis()
        {
            DataSet ds = new DataSet();
            MDataTable retval = null;
            // Only the first city id in the filter is used, both here and in the per-vendor query.
            int cityId = (int)_objFilter.CityID[0];
            IList<CityVendor> cityVendors = CityVendor.GetCityVendorList(cityId);
            MDataTable dtPieChartTemp = new MDataTable();
            MDataTable tempRet;
            foreach (CityVendor cv in cityVendors)
            {
                tempRet = null;
                MDataTable vendorPie;
                // Two vendor ids run the same analysis. Any other vendor id ends the whole
                // analysis with NotImplementedException, even if earlier vendors already
                // succeeded.
                switch (cv.VendorId)
                {
                    case VendorDictionary.TORTAVIA:
                        tempRet = DoAnalysisOnVendor(cv.VendorId,out vendorPie);
                        break;
                    case VendorDictionary.HUAWEI:
                        tempRet = DoAnalysisOnVendor(cv.VendorId,out vendorPie);
                        break;
                    default:
                        throw new NotImplementedException("拥塞成因模块没有实现ATL厂商的算法！");
                }
                // The first vendor's pie table is taken as is. Later ones are merged by name:
                // counts are added for matching names and new names are appended. Example: A=5
                // from the first vendor and A=3 from the second give a single row A=8.
                if (dtPieChartTemp.Columns.Count == 0)
                {
                    dtPieChartTemp = vendorPie;
                }
                else
                {
                    foreach (DataRow pieRow in vendorPie.Rows)
                    {
                        DataRow existing = null;
                        foreach (DataRow r in dtPieChartTemp.Rows)
                        {
                            if (Equals(r["name"], pieRow["name"]))
                            {
                                existing = r;
                                break;
                            }
                        }
                        if (existing == null)
                        {
                            dtPieChartTemp.Rows.Add(pieRow.ItemArray);
                        }
                        else
                        {
                            existing["value"] = (int)existing["value"] + (int)pieRow["value"];
                        }
                    }
                }
                // The first vendor's table becomes the result, and later non-empty tables are
                // merged into it.
                if (retval == null)
                {
                    retval = tempRet;
                }
                else if (tempRet != null && tempRet.Rows.Count > 0)
                {
                    retval.Merge(tempRet);
                }
            }

            // When no vendor is configured, retval stays null and the set holds only the empty pie
            // table. Otherwise the detail table comes first and the pie table second.
            if (retval != null)
            {
                retval.Columns["related_sector"].Caption = "小区编号";
                ds.Tables.Add(retval);
            }
            ds.Tables.Add(dtPieChartTemp);
            
            return ds;
        }

        public MDataTable DoAnalysisOnVendor(int vendorId,out MDataTable dtPieChart)
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);
            //查询语句
            PmQuery query = new PmQuery(new string[] { "related_sector" });
            List<DataQueryColumn> selectColumns = new List<DataQueryColumn>(10);

            //对数据库运行一次SUM, alias = columnInDatabase
            Dictionary<string, string> moduleCfgCols = GetConfigFields("NewCallDrop_CongestionReason", vendorId);
            // Every cause and related counter is wrapped in SUM. The dictionary value names the
            // database column and the key becomes its alias, so later steps read each cause by
            // key.
            DBFunction sum = new DBFunction("sum", true);
            selectColumns.Add(new DataQueryColumn("related_sector"));

            //moduleCfgCols中每项的值作为字段名、Key作为字段别名
            foreach (KeyValuePair<string, string> kv in moduleCfgCols)
            {
                selectColumns.Add(new DataQueryColumn(kv.Value, kv.Key, sum, true));
            }

            //拥塞相关字段
            Dictionary<string, string> moduleRelatedCfgCols = GetConfigFields("NewCallDrop_CongestionReason_Related", vendorId);
            foreach (KeyValuePair<string, string> kv in moduleRelatedCfgCols)
            {
                // Related counters are queried and returned, but they are not part of the "other"
                // sum or the pie.
                selectColumns.Add(new DataQueryColumn(kv.Value, kv.Key, sum, true));
            }

            // Rows are limited to the analysis time, the first city and the sectors selected by
            // the filter.
            string[] objOids = GetOidsFromObjFilter(_objFilter);
            var filters = new List<DataQueryFilter>(3);
            filters.Add(new DataQueryFilter("start_time", this._time));

            int cityId = (int)_objFilter.CityID[0];
            filters.Add(new DataQueryFilter("city_id", cityId));
            filters.Add(new DataQueryFilter("related_sector", objOids));

            JobProgressListener.ReportWorkProgress("正在查询数据", 30);
            MDataTable dt = query.GetResult(selectColumns.ToArray(), filters.ToArray());

            JobProgressListener.ReportWorkProgress("正在处理拥塞成因", 60);
            // Maps each previous-module oid to its row index; a duplicate oid makes Add throw.
            Dictionary<string, int> htDtModuleIndex = new Dictionary<string, int>(this._dtLastModule.Rows.Count);
            int cnt = 0;
            foreach (DataRow row in this._dtLastModule.Rows)
            {
                htDtModuleIndex.Add(row["oid"].ToString(), cnt++);
            }

            //增加一个列（其他），用于保存总拥塞数与其它原因的差值（如果存在的话）
            dt.Columns.Add("其他", typeof(float));

            JobProgressListener.ReportWorkProgress(string.Empty, 70);

            //修改业务信道拥塞率为百分比
            dt.Columns.Add("业务信道拥塞率(%)", typeof(float));

            //拥塞次数
            dt.Columns.Add("业务信道拥塞次数", typeof(float));

            // The three descriptive columns end up at positions 1 to 3, right after
            // related_sector, in this order.
            DataColumn dataColumn = dt.Columns.Add("LC_Name", typeof(string));
            dataColumn.Caption = "小区名称";
            dataColumn.SetOrdinal(1);

            dataColumn = dt.Columns.Add("related_bts", typeof(string));
            dataColumn.Caption = "所属基站";
            dataColumn.SetOrdinal(2);

            dataColumn = dt.Columns.Add("related_bsc", typeof(string));
            dataColumn.Caption = "所属BSC";
            dataColumn.SetOrdinal(3);

            //拿各个项的和与总拥塞数做差，保存结果在“其它”列中
            foreach (DataRow row in dt.Rows)
            {
                //找出当前行对应的创建表格的当前行
                int idx = htDtModuleIndex[row["related_Sector"].ToString()];
                // The lookup key is the sector id from the query row. A sector that is missing
                // from the previous table makes the dictionary indexer throw KeyNotFoundException.
                DataRow rowCreateTable = this._dtLastModule.Rows[idx];

                //获取总拥塞数
                float totalValue = GetCellValue(rowCreateTable["业务信道拥塞次数"]);
                float totalPercent = GetCellValue(rowCreateTable["业务信道拥塞率(%)"]);
                //如果拥塞原因比总拥塞数还多，那么默认“其它”为0
                float value = 0;
                foreach (KeyValuePair<string, string> kv in moduleCfgCols)
                {
                    value += GetCellValue(row[kv.Key]);
                }
                // Example: a total of 10 with causes 4 and 3 gives 3; a total of 10 with causes 8
                // and 5 gives 0.
                float otherValue = totalValue - value;
                otherValue = otherValue < 0 ? 0 : otherValue;
                row["其他"] = otherValue;
                // Rate and count are copied from the previous module rather than taken from this
                // query, so they equal the earlier step's figures.
                row["业务信道拥塞率(%)"] = totalPercent;
                row["业务信道拥塞次数"] = totalValue;

                row["LC_Name"] = rowCreateTable["LC_Name"];
                row["related_bts"] = rowCreateTable["related_bts"];
                row["related_bsc"] = rowCreateTable["related_bsc"]; 
            }

            JobProgressListener.ReportWorkProgress(string.Empty, 80);

            //用于一起画饼图
            //首先，用于饼图的数据，设计表结构
            dtPieChart = new MDataTable("PieChart");
            dtPieChart.Columns.Add("name", typeof(string));
            dtPieChart.Columns.Add("value", typeof(int));
            dtPieChart.Columns[0].Caption = "拥塞原因";
            dtPieChart.Columns[1].Caption = "拥塞次数";
            //其次，制作出饼图所用的数据
            moduleCfgCols.Add("其他", "其他");
            foreach (KeyValuePair<string, string> kvp in moduleCfgCols)
            {
                string name = kvp.Key;
                dt.Columns[kvp.Key].Caption = name;
                
                // The column total is parsed as an integer to fit the pie table's int value
                // column.
                object[] sums = dt.Sum(new string[] { kvp.Key }, "");
                dtPieChart.Rows.Add(new object[] { name, int.Parse(sums[0].ToString()) });
            }

            JobProgressListener.ReportWorkProgress(string.Empty, 90);
            // Captions are copied from the previous table so both tables label these columns
            // alike.
            dt.Columns["lc_name"].Caption = this._dtLastModule.Columns["lc_name"].Caption;
            dt.Columns["related_bts"].Caption = this._dtLastModule.Columns["related_bts"].Caption;
            dt.Columns["related_bsc"].Caption = this._dtLastModule.Columns["related_bsc"].Caption;

            return dt;
        }

        /// <summary>
        /// DBNull and any other text that does not parse give 0, so missing values count as zero.
        /// </summary>
        private static float GetCellValue(object obj)
        { 
            string str = obj.ToString();
            float value;
            float.TryParse(str, out value);
            return value;
        }
    }
}
