/*
 * Finds, for each selected BSC, site or sector, the time windows in which chosen CFC values occur
 * too often in raw CDL records. GetCFCAbnormalData picks the object level from the filter, saves
 * the object ids to a temporary table and fetches the matching records once into mdtOriginal. It
 * then slices those records in memory into statPeriod-minute periods, building each period's
 * DataTable.Select time predicate with GetCondition. A window of lastNum consecutive periods is
 * reported when, for some requested CFC, every period exceeds both the count threshold and the
 * ratio threshold. Progress and pause/abort go through JobProgressListener, and the city's vendor
 * and version are cached in fields across calls.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Diagnostics;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    [Framework.Attributes.ServiceImplementation]
    public class CfcAbnormalMon : ICfcAbnormalMon, Ralvitor.RNOP.Common.Jobs.IWorkComponent
    {
        #region 进度条提示
        private IJobProgressListener _progressListener;
        /// <summary>
        /// 当前后台工作线程进度提示器
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // While no listener has been assigned, every read resolves one from ServiceLocator
                // again, and the resolved instance is not kept in _progressListener.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            } 
        }
        #endregion

        #region 查询CFC分析结果数据
        /// <summary>
        /// 查询CFC分析结果数据
        /// </summary>
        /// <param name="objFilter">对象</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">截至时间</param>
        /// <param name="cfcList">指定CFC列表</param>
        /// <param name="statPeriod">统计周期</param>
        /// <param name="thresNum">出现次数阈值</param>
        /// <param name="thresRate">出现比例阈值</param>
        /// <param name="lastNum">持续次数</param>
        /// <returns></returns>
        public MDataTable GetCFCAbnormalData(ObjFilter objFilter, DateTime startTime, DateTime endTime, int[] cfcList, int statPeriod, int thresNum, double thresRate, int lastNum)
        {
            try
            {
                JobProgressListener.ReportWorkProgress("正在初始化查询条件...");
                // Returns null when there is no filter, no city, or none of the three object id
                // arrays; only the first city entry is used below.
                if (objFilter==null || objFilter.CityID.Length == 0 || (objFilter.BscOid == null && objFilter.BtsOid == null && objFilter.CellOid == null))
                {
                    return null;
                }
                mdtOriginal = new MDataTable("OriginalTable");
                int city_id = Convert.ToInt32(objFilter.CityID[0]);
                // Vendor and version are looked up only when the city differs from the one cached
                // by the previous call; the first CityVendor entry for that city is taken, and its
                // values feed the column and condition builders below.
                if (this.city != city_id)
                {
                    CityVendor cityVendor = CityVendor.GetCityVendorList(city_id)[0];
                    this.city = cityVendor.CityId;
                    this.vendor = cityVendor.VendorId;
                    this.version = cityVendor.VersionId;
                }

                // These defaults stay in place when no object array passes the checks below: no
                // filter column, no temporary table name, and a single empty oid.
                string filter = "";
                string[] oidArray = new string[] { "" };
                #region 查询表初始化
                CdlQueryColumns queryColumns = new CdlQueryColumns(vendor, version);
                queryColumns.AddCommonFields("time_stamp", "init_bsc_oid", "init_site_oid", "init_sector_oid", "s_hour", "s_5min", "cfc");
                CdlQueryCondition queryCondition = new CdlQueryCondition(vendor, version);
                MDataTable oidTable = new MDataTable();
                string tempTableName = "";
                #endregion

                #region 对象筛选
                // Only one object level is used, tested in the order BSC, site, sector; a level
                // counts when its array is non-empty and its first entry is not blank. filter
                // names the raw-data column the oids are matched on, and the ids are written to a
                // temporary table whose name is handed to the query.
                if (objFilter.BscOid != null && objFilter.BscOid.Length != 0 && objFilter.BscOid[0].Trim() != "")
                {
                    filter = "init_bsc_oid";
                    oidArray = objFilter.BscOid;
                    oidTable.Columns.Add("oid");
                    for (int i = 0; i < objFilter.BscOid.Length; i++)
                    {
                        oidTable.Rows.Add(objFilter.BscOid[i]);
                    }
                    tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oidTable, "oid");
                }
                else if (objFilter.BtsOid != null && objFilter.BtsOid.Length != 0 && objFilter.BtsOid[0].Trim() != "")
                {
                    filter = "init_site_oid";
                    oidArray = objFilter.BtsOid;
                    oidTable.Columns.Add("oid");
                    for (int i = 0; i < objFilter.BtsOid.Length; i++)
                    {
                        oidTable.Rows.Add(objFilter.BtsOid[i]);
                    }
                    tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oidTable, "oid");
                }
                else if (objFilter.CellOid != null && objFilter.CellOid.Length != 0 && objFilter.CellOid[0].Trim() != "")
                {
                    filter = "init_sector_oid";
                    oidArray = objFilter.CellOid;
                    oidTable.Columns.Add("oid");
                    for (int i = 0; i < objFilter.CellOid.Length; i++)
                    {
                        oidTable.Rows.Add(objFilter.CellOid[i]);
                    }
                    tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oidTable, "oid");
                }
                #endregion
                AlysTime alysTime = new AlysTime(startTime, endTime);
                queryCondition.AddAlysTime(alysTime);

                JobProgressListener.ReportWorkProgress("开始查询原始数据...");
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                // All raw rows for the time range and objects come back in this one call; the
                // per-period analysis below works only on this in-memory table.
                mdtOriginal = cdlQuery.Query(city_id, queryColumns, queryCondition, tempTableName, filter);
                JobProgressListener.ReportWorkProgress("分析符合条件的CFC信息...");
                #region 定义返回结果Table
                // The result has fixed oid, name and window start/end columns plus one text column
                // per requested CFC, e.g. cfcList {1, 2} adds CFC1 and CFC2.
                MDataTable cfcResultTable = new MDataTable("DTCFCAbnormalData");
                DataColumn col1 = new DataColumn("oid", typeof(System.String));
                col1.Caption = "对象OID";
                cfcResultTable.Columns.Add(col1);
                DataColumn col2 = new DataColumn("lcName", typeof(System.String));
                col2.Caption = "对象名称";
                cfcResultTable.Columns.Add(col2);
                DataColumn col3 = new DataColumn("startTime", typeof(DateTime));
                col3.Caption = "起始时间";
                cfcResultTable.Columns.Add(col3);
                DataColumn col4 = new DataColumn("endTime", typeof(DateTime));
                col4.Caption = "截止时间";
                cfcResultTable.Columns.Add(col4);
                for (int i = 0; i < cfcList.Length; i++)
                {
                    DataColumn col5 = new DataColumn("CFC" + cfcList[i], typeof(System.String));
                    col5.Caption = "CFC" + cfcList[i];
                    cfcResultTable.Columns.Add(col5);
                }
                // With no raw rows, the empty but fully shaped table is returned, so callers still
                // get its columns.
                if (mdtOriginal.Rows.Count == 0)
                {
                    return cfcResultTable;
                }
                #endregion

                bool addOrNot = false;
                int statNum = 0;
                // Periods are laid out from the earliest time_stamp to one hour past the latest,
                // because GetCondition treats each time_stamp as the start of an hour split into
                // 5-minute slots.
                DateTime startStamp = Convert.ToDateTime(((object[])mdtOriginal.Min(new string[] { "time_stamp" }, ""))[0]);
                DateTime endStamp = Convert.ToDateTime(((object[])mdtOriginal.Max(new string[] { "time_stamp" }, ""))[0]).AddHours(1);
                // statNum counts the periods needed to reach endStamp: stamps from 10:00 to 11:00
                // give endStamp 12:00, and a 15-minute period gives statNum = 8.
                while (startStamp.AddMinutes(statPeriod * statNum) < endStamp)
                {
                    statNum++;
                }

                #region 开始CFC分析
                for (int j = 0; j < oidArray.Length; j++)
                {
                    // A pause or abort stops before the next object, and the rows gathered so far
                    // are still returned.
                    if (JobProgressListener.CheckPauseAndAbort())
                        break;
                    JobProgressListener.ReportWorkProgress("分析进度：" + Math.Round((double)j / (double)oidArray.Length * 100, 2) + "%");
                    // Each k is a sliding window of lastNum periods starting at period k; with
                    // statNum 8 and lastNum 3, k runs from 0 to 4, and a fresh row is built for
                    // each window.
                    for (int k = 0; k < statNum - lastNum; k++)
                    {
                        DataRow resultRow = cfcResultTable.NewRow();
                        addOrNot = false;
                        // The lcName set next follows the same BSC, site, sector order that chose
                        // the filter column above.
                        resultRow["oid"] = oidArray[j];
                        //得到lcName
                        if (objFilter.BscOid != null && objFilter.BscOid.Length != 0 && objFilter.BscOid[0].Trim() != "")
                        {
                            resultRow["lcName"] = BscData.GetName(oidArray[j]).ToString();
                        }
                        else if (objFilter.BtsOid != null && objFilter.BtsOid.Length != 0 && objFilter.BtsOid[0].Trim() != "")
                        {
                            resultRow["lcName"] = BtsData.GetName(oidArray[j]).ToString();
                        }
                        else if (objFilter.CellOid != null && objFilter.CellOid.Length != 0 && objFilter.CellOid[0].Trim() != "")
                        {
                            resultRow["lcName"] = SectorData.GetName(oidArray[j]).ToString();
                        }
                        for (int i = 0; i < cfcList.Length; i++)
                        {
                            // The window ends startStamp plus (k + lastNum) periods and starts
                            // lastNum periods earlier: startStamp 10:00, period 15, lastNum 3 and
                            // k 2 give 10:30 to 11:15. The same values are rewritten for every
                            // CFC.
                            resultRow["endTime"] = startStamp.AddMinutes(statPeriod * (k + lastNum));
                            DateTime processStamp = Convert.ToDateTime(resultRow["endTime"]).AddMinutes(-statPeriod * lastNum);
                            resultRow["startTime"] = processStamp;

                            string conditionString = "";
                            int num = 0;
                            double percent = 0;
                            int conutNumAll = 0;
                            string detailString = "";
                            for (int m = 0; m < lastNum; m++)
                            {
                                // Each m checks one period of the window. GetCondition receives
                                // the hour containing the window start and a 1-based period index
                                // counted from that hour. For a start of 10:30 with period 15, 30
                                // / 15 = 2, so m = 0 asks for index 3, which is s_5min 6 to 8 of
                                // the 10:00 hour. num is the count of this object's rows with this
                                // CFC in that period.
                                conditionString = string.Format("{0} = '{1}' and cfc = {2} {3}", filter, oidArray[j], cfcList[i], this.GetCondition(processStamp.Date.AddHours(processStamp.Hour), statPeriod, m + 1 + processStamp.Minute / statPeriod));
                                num = mdtOriginal.Select(conditionString).Length;
                                conditionString = string.Format("{0} = '{1}' {2}", filter, oidArray[j], this.GetCondition(processStamp.Date.AddHours(processStamp.Hour), statPeriod, m + 1 + processStamp.Minute / statPeriod));
                                // The ratio is this CFC's row count over all of the object's rows
                                // in the same period, e.g. 3 of 12 gives 0.25; a period with no
                                // rows gives 0.
                                if (mdtOriginal.Select(conditionString).Length != 0)
                                    percent = Convert.ToDouble(num / Convert.ToDouble(mdtOriginal.Select(conditionString).Length));
                                else
                                    percent = 0;

                                // The cell text grows by one entry per period, separated by a
                                // semicolon and newline and ended with a full stop after the last;
                                // the cell is reassigned on each pass, so it ends up holding the
                                // full text.
                                detailString = detailString + "第 " + (m + 1) + " 次出现 " + num + " 次，出现比例 " + Math.Round(percent * 100, 2) + "%";
                                if(m<lastNum-1)
                                    detailString = detailString + "；\n"; 
                                else
                                    detailString = detailString + "。";

                                resultRow["CFC" + cfcList[i]] = detailString;
                                // Both thresholds are strict: num must exceed thresNum and the
                                // ratio must exceed thresRate. conutNumAll starts at zero for each
                                // CFC, so it reaches lastNum only when every period of the window
                                // passed for that CFC.
                                if (num > thresNum && percent > thresRate)
                                {
                                    conutNumAll++;
                                }
                                if (num > thresNum && percent > thresRate && conutNumAll >= lastNum)
                                {
                                    addOrNot = true;
                                }

                            }

                            
                        }

                        // A window is kept when any requested CFC passed in all of its periods;
                        // the text of the other CFCs is still filled in.
                        if(addOrNot)
                            cfcResultTable.Rows.Add(resultRow);
                    }
                }
                #endregion

                
                JobProgressListener.ReportWorkProgress("分析完毕。");
                return cfcResultTable;
            }
            catch (Exception ex)
            {
                // Any failure is only written to debug output and reaches the caller as null, the
                // same value returned for an unusable filter.
                System.Diagnostics.Debug.WriteLine(ex.Message);
                return null;
            }

        }
        #endregion

        #region 获得同一周期的SQL所需条件
        /// <summary>
        /// 获得同一周期的SQL所需条件
        /// </summary>
        /// <param name="startTime">小时开始时间</param>
        /// <param name="statPeriod">统计周期，分钟</param>
        /// <param name="lastIndex">周期序数</param>
        /// <returns></returns>
        private string GetCondition(DateTime startTime, int statPeriod, int lastIndex)
        {
            string conditionString = "";
            // Builds a DataTable.Select fragment, beginning with ' and ', for the 1-based period
            // lastIndex of statPeriod minutes after startTime. time_stamp selects the hour and
            // s_5min is compared against minute / 5. When the period ends inside the first hour,
            // both bounds fall in startTime's hour: period 15 with index 2 gives s_5min from 3 to
            // below 6.
            if (statPeriod * lastIndex / 60 < 1)
            {
                conditionString = string.Format(" and time_stamp = '{0}' and s_5min >= {1} and s_5min < {2}", startTime, statPeriod * (lastIndex - 1) / 5, statPeriod * lastIndex / 5);
            }
            else if (statPeriod * lastIndex / 60 >= 1 && statPeriod * lastIndex % 60 == 0)
            {
                // When the period ends exactly on an hour boundary, only a lower slot bound is
                // needed, in the hour where the period starts. Period 15 with index 4 gives
                // startTime's hour and s_5min >= 9; period 60 with index 2 gives startTime + 1
                // hour and s_5min >= 0.
                conditionString = string.Format(" and time_stamp = '{0}' and s_5min >= {1} ", startTime.AddHours(Math.Ceiling(Convert.ToDouble(statPeriod * lastIndex / 60)) - 1), statPeriod * (lastIndex - 1) % 60 / 5);
            }
            else
            {
                // Otherwise the lower bound uses the hour where the period starts and the upper
                // bound the hour where it ends, joined by 'and' when both are the same hour and by
                // 'or' when the period crosses an hour. Period 15 with index 5 gives hour + 1 with
                // s_5min from 0 to below 3. Period 45 with index 2 gives s_5min >= 9 in
                // startTime's hour or s_5min < 6 in the next hour.
                conditionString = string.Format(
                    " and ((time_stamp = '{0}' and s_5min >= {1}) {4} (time_stamp = '{2}' and s_5min < {3}))",
                    startTime.AddHours(statPeriod * (lastIndex - 1) / 60),
                    statPeriod * (lastIndex - 1) % 60 / 5,
                    startTime.AddHours(statPeriod * lastIndex / 60),
                    statPeriod * lastIndex % 60 / 5,
                    statPeriod * (lastIndex - 1) / 60 == statPeriod * lastIndex / 60 ? "and" : "or");
            }
            return conditionString;
        }
        #endregion

        #region 变量声明部分
        /// <summary>
        /// The last city looked up, with its vendor and version. They start at 0, so a first call
        /// with any other city id triggers the lookup.
        /// </summary>
        private int city = 0, vendor = 0, version = 0;
        private string tableName = "";
        /// <summary>
        /// Raw rows of the latest query, kept on the instance and read by the Select calls in the
        /// analysis loop.
        /// </summary>
        private MDataTable mdtOriginal;//原始查询出的CDL的结果集
        public CfcAbnormalMon()
        {
        }
        #endregion

    }
}
