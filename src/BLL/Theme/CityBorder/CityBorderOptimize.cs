/*
 * Collects border-cell pairs for one city into a single result table, running one vendor-specific
 * query for each vendor configured for the city. GetCityBorderCarrs is the entry point. It first
 * saves the filter's sectors into a temporary table when the filter names cells, then queries each
 * vendor in turn and appends every returned row. Finally it drops the temporary table and sets
 * captions. The fields isFilterChoosed, _tmpTableName and _resultTable are shared state set by
 * that entry call, so the per-vendor query and the row copy only work after it has set them up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.DAL;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Theme.CityBorder {
    public class CityBorderOptimize : IWorkComponent {
        private IJobProgressListener _progressListener;
        /// <summary>
        /// 进度条管理器
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // When no listener has been assigned, each read resolves one from the service
                // locator, so a listener set explicitly takes precedence.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        private RNOP.UIDS.CDMA.Model.Conditions.ObjFilter _objFilter;
        private DateTime _timeStamp;
        private bool isFilterChoosed = false;
        private string _tmpTableName = string.Empty;
        private MDataTable _resultTable = null;

        public CityBorderOptimize(ObjFilter filter, DateTime timeStamp) {
            _timeStamp = timeStamp;
            _objFilter = filter;
        }

        private MDataTable InitReturnDataTable() {
            MDataTable dt = new MDataTable("DTAdjSamePnCheck") {
                Columns = {
						{"city_id", typeof (string)},
						{"lc_name", typeof (string)},
						{"related_sector", typeof (string)},
						{"related_bts", typeof (string)},
						{"related_bsc", typeof (string)},
						{"related_msc", typeof (string)},
						{"pn", typeof (int)},
						{"tgt_city_id", typeof (string)},						
						{"tgt_related_sector", typeof (string)},
						{"tgt_lc_name", typeof (string)},
						{"tgt_related_bts", typeof (string)},
						{"tgt_related_msc", typeof (string)},
						{"tgt_pn", typeof (int)},						 
					}
            };
            return dt;
        }

        /// <summary>
        /// 放入返回数据集
        /// </summary>
        /// <returns></returns>
        public MDataTable GetCityBorderCarrs() {
            // The table is recreated on every call, so rows from an earlier run are discarded;
            // rows from all vendors below accumulate in this one table.
            _resultTable = InitReturnDataTable();
            try {
                CreateTempTable();//邻区参数过滤条件可能有Sector列表，因此创建临时表,在查询时需要根据cell过滤时，用来与结果集合进行IN过滤
                // Only the first city id of the filter is used, and one query runs for each vendor
                // entry returned for that city.
                IList<CityVendor> cityVendorList = CityVendor.GetCityVendorList((int)_objFilter.CityID[0]);
                foreach (var VendorId in cityVendorList) {
                    GetCityBorderCarrsOnVendor(VendorId.VendorId);
                }
            }
            catch (Exception ex) { 
                // A failure is logged rather than rethrown, so the caller receives whatever rows
                // were gathered before it.
                LogHandle.Error(ex);
            }
            finally {
                JobProgressListener.ReportWorkProgress("删除临时表");
                // This runs whether or not the queries succeeded, so the temporary table made for
                // a cell filter is removed on the failure path too.
                AdoNetHelper.Instance.DeleteMiddleTempTable(_tmpTableName);
            }   
            _resultTable.SetupCaptions();
            return _resultTable;
        }

        private void AddRow2ResultTable(IDataRecord dr) {
            DataRow new_row = _resultTable.NewRow();
            for (int i = 0; i < _resultTable.Columns.Count; i++) {
                // Values are copied by column name, so the vendor query must return a column for
                // every result column; extra reader columns are ignored, and a missing one makes
                // the indexer throw.
                new_row[i] = dr[_resultTable.Columns[i].ColumnName];
            }
            _resultTable.Rows.Add(new_row);
        }

        private void GetCityBorderCarrsOnVendor(int vendorId) {
            JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            //根据查询的时间建立时间查询条件
            string timeCondition = AdoNetHelper.Instance.GetDateExpression(_timeStamp);
            int cityId = Convert.ToInt32(_objFilter.CityID[0]);

            //获取Cell
            NeiOptimizeBase noptimize = NeiOptimizeBase.CreateInstance(vendorId);
            // The negated flag is true when the filter names no cells, and the temporary table
            // name is only filled when it is false.
            string getCityBorderCarrSql = noptimize.BuildQueryCityBorderSql(_tmpTableName, timeCondition, !isFilterChoosed, cityId);
            JobProgressListener.ReportWorkProgress("开始查询数据");

            IDatabase iDatabase = ServiceLocator.GetInstance<IDatabase>();
            using (IDataReader dr = iDatabase.ExecuteReader(getCityBorderCarrSql)) {
                double rowCounter = 0;
                while (dr.Read()) {
                    rowCounter += 1;
                    //检查中止状态或暂停状态
                    if (JobProgressListener.CheckPauseAndAbort()) {
                        // Rows already added stay in the result, and the outer vendor loop still
                        // continues; the next vendor's query stops at its first row if
                        // CheckPauseAndAbort still returns true.
                        break;
                    }

                    AddRow2ResultTable(dr);

                    // Progress is reported every 100 rows, for example after rows 100, 200 and
                    // 300, rather than for each row.
                    if ((rowCounter % 100) == 0) {
                        JobProgressListener.ReportWorkProgress(@"正在查询邻区数据，己经完成" + rowCounter);
                    }
                }//while
            }//using
        }

        /// <summary>
        /// 如果Filter里有Cell需创建临时表，过滤Sector
        /// </summary>
        private void CreateTempTable() {
            // A null or empty CellOid array means no cell filter, so no temporary table is made
            // and the name stays as initialised.
            isFilterChoosed = (_objFilter.CellOid != null && _objFilter.CellOid.Length > 0);
            if (isFilterChoosed == false) {
                return;
            }

            JobProgressListener.ReportWorkProgress("查询过滤条件中的Sector集合");
            MDataTable dataTableSector = SectorData.FindSectors(_objFilter);
            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            // Only the oid column of the found sectors is saved, and the generated name is what
            // the vendor query receives.
            _tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(dataTableSector, new string[] { "oid" });
        }
    }
}
