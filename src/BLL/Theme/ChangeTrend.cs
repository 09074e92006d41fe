/*
 * Builds performance-trend result tables for display. The public query methods fetch raw rows from
 * ChangeTrendQuery and pass them to GetTable. GetTable reformats each row's time for the chosen
 * granularity, swaps the formatted alysTimeTmp column in as alysTime, copies the rows into an
 * MDataTable and attaches captions plus an alias table taken from counter definitions.
 * GetCustomCollectTable runs the summary path on its own: it sorts rows by object, time and
 * countType, fills in object names and a date_scope text for each row, and relabels the counter
 * columns. Long steps report through a lazily resolved IJobProgressListener and stop early when
 * that listener signals pause or abort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    [ServiceImplementation]
    public class ChangeTrend : IChangeTrend
    {
        /// <summary>
        /// Backing field for the listener; it stays null until the first read or an explicit
        /// assignment.
        /// </summary>
        private IJobProgressListener _jobListener;

        public virtual IJobProgressListener JobProgressListener
        {
            get
            {
                // On first access the listener comes from the service locator unless a caller
                // assigned one earlier. Later reads reuse the same instance, so a caller who sets
                // its own listener before the first call replaces the default.
                if (_jobListener == null) _jobListener = ServiceLocator.GetInstance<IJobProgressListener>();
                return _jobListener;
            }
            set
            {
                _jobListener = value;
            }
        }


        /// <summary>
        /// 获得指标趋势分析支持的对象层级列表
        /// </summary>
        /// <returns></returns>
        public List<BaseObject> GetObjLevels()
        {
            return ChangeTrendQuery.GetObjLevels();
        }

        /// <summary>
        /// 计算性能数据趋势
        /// </summary>
        /// <param name="cityId">地市id</param>
        /// <param name="objLevel">分析级别:网络层级、地市、区域、vendor等</param>
        /// <param name="objFilter">分析对象</param>
        /// <param name="counterIDs">指标集合</param>
        /// <param name="alysTime">分析时间</param>
        /// <returns></returns>
        public MDataTable GetChangeTrendTable(int cityId, string objLevel, ObjFilter objFilter, string[] counterIDs, AlysTime alysTime, int groupMode, int groupType)
        {
            // The listener is passed down so the data layer reports progress on the same job.
            DataTable dt = ChangeTrendQuery.GetChangeTrendTable(cityId, objLevel, objFilter, counterIDs, alysTime, groupMode, groupType, JobProgressListener);

            // An empty granularity leaves GetTable at its Hour default, so each alysTime value is
            // copied without reformatting.
            return GetTable(objLevel, counterIDs, dt, "");
        }

        public MDataTable GetChangeTrendTableGranularity(int cityId, string objLevel, ObjFilter objFilter, string[] counterIDs, AlysTime alysTime, string granularity)
        {
            // The same granularity goes both to the query and to GetTable. GetTable maps "_8",
            // "_9" and "_a" to Day, Week and Month, and formats any other value as Hour.
            DataTable dt = ChangeTrendQuery.GetChangeTrendTable(cityId, objLevel, objFilter, counterIDs, alysTime, granularity, JobProgressListener);

            return GetTable(objLevel, counterIDs, dt, granularity);
        }

        public MDataTable GetChangeTrendTable(int cityId, string objLevel, ObjFilter objFilter, string[] counterIDs, AlysTime alysTime)
        {
            // Both groupMode and groupType default to 1.
            return GetChangeTrendTable(cityId, objLevel, objFilter, counterIDs, alysTime, 1, 1); //默认为动态对象
        }

        [JobDescription("性能趋势汇总")]
        public MDataTable GetCustomCollectTable(int cityID, string objLevel, ObjFilter objFilter, string[] counterIDs, AlysTime alysTime, PMCollectType pmCollectType, BaseObject level)
        {
            Console.WriteLine("统计开始时间:{0}", DateTime.Now);

            JobProgressListener.ReportWorkProgress("正在进行查询预处理...");

            MDataTable mDataTable = ChangeTrendQuery.GetCustomCollectTable(cityID, objLevel, objFilter, counterIDs, alysTime, pmCollectType, level, JobProgressListener);
            // An empty result is returned as a copy, without any of the reformatting below.
            if (mDataTable.Rows.Count == 0) return MDataTable.CopyFrom(mDataTable);

            // The parent object's id is read from the column named RELATED_ plus the level's
            // object name. The two level keys checked next override that name, and the CUSTOM
            // check runs last, so it wins.
            string relatedOidColumnName = string.Format("RELATED_{0}", level.ObjectName);
            if (level.ObjectKey.ToString() == "L00691" && objLevel != level.ObjectKey.ToString()) relatedOidColumnName = "DISTRICT_ID";

            if (level.ObjectKey.ToString() == "CUSTOM") relatedOidColumnName = "CUSTOM_ID";

            if (JobProgressListener.CheckPauseAndAbort())
            {
                return mDataTable;
            }
            // The date_scope logic below depends on this order. Within one oid, rows arrive by
            // time and, at equal time, by countType, so a countType 2 row comes after the detail
            // rows it summarizes.
            mDataTable = mDataTable.Sort("oid asc,ordertime asc,countType asc");

            // These hold the first and the latest alysTime seen since the last countType 2 row.
            // Example: detail rows at T1 and T2, then a countType 2 row, give that row "从T1到T2",
            // after which the start is cleared.
            string Date_Scope_Start = string.Empty;
            string Date_Scope_End = string.Empty;
            // When the analysis level equals the summary level, rows keep their own oid and only
            // missing names are looked up.
            if (objLevel.Equals(level.ObjectKey))
            {
                double _i = 0;
                foreach (DataRow dr in mDataTable.Rows)
                {

                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        return mDataTable;
                    }

                    // Reports progress every 100 rows as the fraction of rows processed so far,
                    // shown as a percentage.
                    if (_i % 100 == 0)
                    {
                        var count = _i / mDataTable.Rows.Count;
                        JobProgressListener.ReportWorkProgress("正在整理数据，已经完成" + count.ToString("0.00%"), (int)count);
                    }

                    // Passing 1 leaves countType 3 rows untouched and copies alysTime unchanged
                    // for countType 1 rows. All other rows are formatted by pmCollectType.
                    formatDateForRow(dr, pmCollectType, 1);

                    // A name is looked up only when lcname is empty and the oid is non-blank and
                    // not "999".
                    if (dr["lcname"] == DBNull.Value && dr["oid"].ToString().Trim().Length != 0 && !dr["oid"].ToString().Equals("999"))
                    {
                        dr["lcname"] = GetObjName(objLevel, dr["oid"].ToString());
                    }
                    if (dr["countType"].ToString().Equals("2"))
                    {
                        dr["date_scope"] = "从" + Date_Scope_Start + "到" + Date_Scope_End;
                        Date_Scope_Start = "";
                        Date_Scope_End = "";
                    }
                    // Any row whose countType is neither 2 nor 3 shows its own time. If no start
                    // has been recorded since the last summary row, this row's time opens a new
                    // range.
                    if (!dr["countType"].ToString().Equals("2") && !dr["countType"].ToString().Equals("3"))
                    {
                        dr["date_scope"] = dr["alysTime"].ToString();
                        if (string.IsNullOrEmpty(Date_Scope_Start))
                        {
                            Date_Scope_Start = dr["alysTime"].ToString();
                        }
                    }
                    // Every row, including countType 3 and summary rows, moves the range end. A
                    // summary row therefore leaves End set to its own time after clearing.
                    Date_Scope_End = dr["alysTime"].ToString();
                    _i++;
                }
            }
            else
            {
                // Counting starts at 1 here, so the first progress report comes on the 100th row
                // rather than on the first.
                double _i = 1;
                foreach (DataRow dr in mDataTable.Rows)
                {

                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        return mDataTable;
                    }

                    if (_i % 100 == 0)
                    {
                        var count = _i / mDataTable.Rows.Count;
                        JobProgressListener.ReportWorkProgress("正在整理数据，已经完成" + count.ToString("0.00%"), (int)count);
                    }

                    formatDateForRow(dr, pmCollectType, 1);

                    // On this path every row with a usable oid is renamed at objLevel, and
                    // date_scope starts as the raw alysTime value. Rows other than countType 2 and
                    // 3 have that value overwritten further down.
                    if (dr["oid"].ToString().Trim().Length != 0 && !dr["oid"].ToString().Equals("999"))
                    {
                        dr["lcname"] = GetObjName(objLevel, dr["oid"].ToString());
                        dr["date_scope"] = dr["alysTime"];
                    }
                    // A summary row with a usable related id is relabelled as the parent object:
                    // its oid becomes the related id, and its name is looked up at the summary
                    // level.
                    if (dr[relatedOidColumnName].ToString().Trim().Length != 0 && !dr[relatedOidColumnName].ToString().Equals("999") && dr["countType"].ToString().Equals("2"))
                    {
                        dr["oid"] = dr[relatedOidColumnName];
                        dr["lcname"] = GetObjName(level.ObjectKey.ToString(), dr[relatedOidColumnName].ToString());

                        if (relatedOidColumnName == "CUSTOM_ID")
                        {
                            string temp = dr[relatedOidColumnName].ToString();
                            // For custom groups the name is the text after the first "##". If the
                            // id has no "##", IndexOf returns -1, so Substring(1) just drops the
                            // first character.
                            dr["lcname"] = temp.Substring(temp.IndexOf("##") + 2);
                        }
                    }
                    if (dr["countType"].ToString().Equals("2"))
                    {
                        dr["date_scope"] = "从" + Date_Scope_Start + "到" + Date_Scope_End;
                        Date_Scope_Start = "";
                        Date_Scope_End = "";
                    }
                    if (!dr["countType"].ToString().Equals("2") && !dr["countType"].ToString().Equals("3"))
                    {
                        dr["date_scope"] = dr["alysTime"].ToString();
                        if (string.IsNullOrEmpty(Date_Scope_Start))
                        {
                            Date_Scope_Start = dr["alysTime"].ToString();
                        }
                    }
                    Date_Scope_End = dr["alysTime"].ToString();
                    _i++;
                }
            }

            mDataTable.TableName = "DTChangeTrend";
            mDataTable.SetupCaptions();

            //指标转义
            var matcher = new Regex(@"MC\d+C\d+", RegexOptions.IgnoreCase);
            // Columns named MC, then digits, then C, then digits (any case) get their caption from
            // the custom counter definition. Ids without a definition keep the caption set by
            // SetupCaptions. An abort here only stops the caption loop; the column swap below
            // still runs.
            foreach (DataColumn column in mDataTable.Columns)
            {
                if (JobProgressListener.CheckPauseAndAbort())
                {
                    break;
                }
                if (matcher.IsMatch(column.ColumnName))
                {
                    PlatPmCounterDef fd = PlatPmCounterCustomDef.GetById(column.ColumnName);
                    if (fd != null)
                    {
                        mDataTable.Columns[column.ColumnName].Caption = fd.LcName;
                    }
                }
            }
            // The key is cleared first so that removing alysTime below is not blocked by a key
            // that includes it.
            mDataTable.PrimaryKey = null;
            // The formatted time column replaces the original but keeps the original caption. If
            // either column is missing, only alysTimeTmp is removed.
            if (mDataTable.Columns.Contains("alysTimeTmp") && mDataTable.Columns.Contains("alysTime"))
            {
                mDataTable.Columns["alysTimeTmp"].Caption = mDataTable.Columns["alysTime"].Caption;
                mDataTable.Columns.Remove("alysTime");
                mDataTable.Columns["alysTimeTmp"].ColumnName = "alysTime";
            }
            else
            {
                mDataTable.Columns.Remove("alysTimeTmp");
            }

            if (JobProgressListener.CheckPauseAndAbort())
            {
                return mDataTable;
            }

            Console.WriteLine("统计结束时间:{0}", DateTime.Now);
            // Reported only when the run was not paused or aborted.
            JobProgressListener.ReportWorkProgress("正在整理数据，已经完成100%", 100);

            return mDataTable;
        }

        /// <summary>
        /// 格式化时间
        /// </summary>
        /// <param name="dataRow">数据行对象</param>
        /// <param name="pmCollectType">粒度</param>
        private void formatDateForRow(DataRow dataRow, PMCollectType pmCollectType, int isCounterType)
        {
            // The summary path passes 1 and stops early for countType 3 and countType 1 rows.
            // GetTable passes 0, so every one of its rows is formatted by granularity.
            if (isCounterType == 1)
            {
                if (dataRow["countType"].ToString() == "3")
                {
                    return;
                }
                if (dataRow["countType"].ToString() == "1")
                {
                    dataRow["alysTimeTmp"] = dataRow["alysTime"];
                    return;
                }
            }
            // Convert.ToDateTime throws on DBNull or on text it cannot parse. On this path no row
            // is skipped, so one such row stops the whole run.
            DateTime daq = Convert.ToDateTime(dataRow["alysTime"]);
            // Any pmCollectType not listed here leaves alysTimeTmp unset. Day uses the current
            // culture's short date format.
            switch (pmCollectType)
            {
                case PMCollectType.Hour:
                    dataRow["alysTimeTmp"] = dataRow["alysTime"];
                    break;
                case PMCollectType.Day:
                    dataRow["alysTimeTmp"] = daq.ToShortDateString();
                    break;
                case PMCollectType.Month:
                    dataRow["alysTimeTmp"] = PlatDateComparison.GetMonthFormatDate(daq);
                    break;
                case PMCollectType.Quarter:
                    dataRow["alysTimeTmp"] = PlatDateComparison.GetQuarterFormatDate(daq);
                    break;
                case PMCollectType.Year:
                    dataRow["alysTimeTmp"] = PlatDateComparison.GetYearFormatDate(daq);
                    break;
                case PMCollectType.Week:
                    dataRow["alysTimeTmp"] = PlatDateComparison.GetWeekFormatDate(daq);
                    break;
            }
        }

        /// <summary>
        /// 历史告警回放中使用
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="objLevel"></param>
        /// <param name="objFilter"></param>
        /// <param name="counterIDs"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        [JobDescription("性能趋势分析")]
        public MDataTable GetChangeTrendTableByHour(int cityId, string objLevel, ObjFilter objFilter, string[] counterIDs, AlysTime alysTime)
        {
            // Any exception is logged and the method returns null, so callers must handle a null
            // table.
            try
            {
                // Uses the same fixed groupMode and groupType of 1 as the five-argument overload.
                DataTable dt = ChangeTrendQuery.GetChangeTrendTable(cityId, objLevel, objFilter, counterIDs, alysTime, 1, 1, JobProgressListener
                    );  
                return GetTable(objLevel, counterIDs, dt, "");
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// GetTable
        /// </summary>
        /// <param name="objLevel"></param>
        /// <param name="counterIDs"></param>
        /// <param name="dt"></param>
        /// <param name="granularity"></param>
        /// <returns></returns>
        private MDataTable GetTable(string objLevel, string[] counterIDs, DataTable dt, string granularity)
        {
            // A null query result passes through as null.
            if (dt == null) return null;

            double _i = 0;



            // Hour is the fallback, so an empty or unrecognised granularity copies times
            // unchanged.
            PMCollectType pmCollectType = PMCollectType.Hour;

            switch (granularity)
            {
                case "_8":
                    pmCollectType = PMCollectType.Day;
                    break;
                case "_9":
                    pmCollectType = PMCollectType.Week;
                    break;
                case "_a":
                    pmCollectType = PMCollectType.Month;
                    break;
            }
            // Without an oid column no row is formatted, so alysTimeTmp stays unfilled.
            if (dt.Columns.Contains("oid"))
            {
                foreach (DataRow dr in dt.Rows)
                {

                    _i++;

                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        break;
                    }

                    // The row-count check guards the division used for the progress fraction.
                    if (_i % 100 == 0 && dt.Rows.Count != 0)
                    {
                        JobProgressListener.ReportWorkProgress(string.Format("正在进行数据翻译，己经完成{0}", (_i / dt.Rows.Count).ToString("0.00%")), (int)(_i / dt.Rows.Count));
                    }
                    // 格式化时间

                    formatDateForRow(dr, pmCollectType, 0);
                    // Date_scope is written only for Month, Year and Week. For other granularities
                    // it keeps whatever value the query returned.
                    formatDateDesc(dr, pmCollectType);

                }
            }

            //为了去掉无效列,把alysTime列删除
            if (dt.Columns.Contains("alysTimeTmp") && dt.Columns.Contains("alysTime"))
            {
                // The original alysTime column is dropped, and the formatted copy takes its name.
                dt.Columns.Remove("alysTime");
                dt.Columns["alysTimeTmp"].ColumnName = "alysTime";
            }

            // Later changes apply to the copy. The source DataTable is not touched again.
            MDataTable mDataTable = MDataTable.CopyFrom(dt);
            mDataTable.TableName = "DTChangeTrend";

            JobProgressListener.ReportWorkProgress("正在进行最后数据整理");

            mDataTable.SetupCaptions();

            // The alias table maps column names to display labels. The three fixed entries go in
            // first, and the ContainsKey check below keeps counter ids from replacing them.
            var hashColum = new Hashtable();
            hashColum.Add("alysTime", "分析时间");
            hashColum.Add("oid", "对象ID");
            hashColum.Add("lcname", "对象名称");

            var counterTable = PlatPmCounterDef.GetAll(true);
       
            //指标转义
            var matcher = new Regex(@"MC\d+C\d+", RegexOptions.IgnoreCase);
            foreach (DataColumn column in mDataTable.Columns)
            {
                if (matcher.IsMatch(column.ColumnName))
                {
                    var fd = PlatPmCounterCustomDef.GetById(column.ColumnName);
                    if (fd != null)
                    {
                        mDataTable.Columns[column.ColumnName].Caption = fd.LcName;
                    }
                }
            }

            // When several definitions share a CounterId, only the first is kept.
            var counterHashtable = new MHashtable();

            foreach (var counter in counterTable)
            {
                PlatPmCounterDef counterObj = counter;
                if (!counterHashtable.ContainsKey(counterObj.CounterId)) counterHashtable.Add(counterObj.CounterId, new BaseObject(counterObj.LcName, counterObj.FieldInd));
            }

            // Only requested counters that have a definition get an alias. The label is the
            // ObjectName of the BaseObject built from that definition.
            Array.ForEach(counterIDs, counter =>
            {
                if (counterHashtable.Contains(counter))
                {
                    var obj = counterHashtable[counter] as BaseObject;
                    if (obj != null)
                        if (!hashColum.ContainsKey(counter))
                        {
                            hashColum.Add(counter, obj.ObjectName);
                        }
                }
            });

            mDataTable.AliasTable = hashColum;

            Console.WriteLine("统计结束时间:{0}", DateTime.Now);
            JobProgressListener.ReportWorkProgress("正在进行数据翻译，己经完成100", 100);

            return mDataTable;
        }


        /// <summary>
        /// 格式化时间
        /// </summary>
        /// <param name="dataRow">数据行对象</param>
        /// <param name="pmCollectType">粒度</param>
        private void formatDateDesc(DataRow dataRow, PMCollectType pmCollectType)
        {
            // Parsing fails in the same way as in formatDateForRow when alysTime is empty or not a
            // date.
            DateTime dq = Convert.ToDateTime(dataRow["alysTime"]);
            switch (pmCollectType)
            {

                case PMCollectType.Month:
                    dataRow["date_scope"] = PlatDateComparison.GetMonthFormatDateDesc(dq);
                    break;
                case PMCollectType.Year:
                    dataRow["date_scope"] = PlatDateComparison.GetYearFormatDateDesc(dq);
                    break;
                case PMCollectType.Week:
                    dataRow["date_scope"] = PlatDateComparison.GetWeekFormatDateDesc(dq);
                    break;
            }
        }

        /// <summary>
        /// 根据源数据的Object列读取相应的“名称”列
        /// </summary>
        /// <param name="objLevel"></param>
        /// <param name="objID"></param>
        /// <returns></returns>
        private static string GetObjName(string objLevel, string objID)
        {
            // One level key is resolved through CarrData; every other level goes through
            // DataTrans.
            if (objLevel == "L00605")
            {
                return CarrData.GetName(objID).ToString();
            }
            return DataTrans.GetName(objLevel, objID);
        }
    }
}
