/*
 * Builds SQL over performance and parameter tables from a list of requested columns and filters,
 * runs one query per table, and merges all results into one MDataTable keyed by the fields from
 * GetKeyField. InternalGetResult drives the process: it decides whether real busy hours apply,
 * expands custom counters into their atomic counters, uses SetColumn to split columns into shared
 * key fields and per-table counter expressions, probes each table's column types, then queries and
 * merges rows. The two GetFilterStr overloads build the WHERE text. Busy-hour conditions come from
 * busy-hour tables by network, city or MSC, using NeFieldInfo gathered from filters. The
 * granularity and isGroupBy fields are changed during a call and read by later steps, and a
 * granularity switched to "_bh_3" stays for later calls on the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Text;
using RNOP.UIDS.DAL.Share;
using MetarExpression;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.Model.Share.BaseData;

using System.Linq;

namespace RNOP.UIDS.CDMA.DAL.DataQuery
{
    /// <summary>
    /// Query builder and runner used through the GetResult overloads; subclasses change behaviour
    /// through GetKeyField and GetRoundValue.
    /// </summary>
    internal class Query : IWorkComponent
    {
        #region Fields

        /// <summary>
        /// Backing store for JobProgressListener; while null, the getter resolves a listener from
        /// the ServiceLocator instead.
        /// </summary>
        private IJobProgressListener _progressListener;

        /// <summary>
        /// Set by SetColumn when any column uses a database function other than round; tableFormat
        /// and the main query loop then append a group by over the common fields.
        /// </summary>
        private bool isGroupBy;

        #endregion
        #region Properties

        public IJobProgressListener JobProgressListener
        {
            get 
            {
                // With no listener assigned, every get asks the ServiceLocator again, so different
                // reads may return different instances.
                return _progressListener ?? RNOP.Framework.ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set { _progressListener = value; }
        }

        #endregion

        #region Constructors
        public Query()
        {
            // "_3" is the default table suffix; it is also the text that gets swapped for another
            // granularity in perf table names.
            granularity = "_3";
        }

        public Query(string granularity)
        {
            this.granularity = granularity;
        }

        /// <summary>
        /// Suffix appended to counter table names in SetColumn and put in place of "_3" in
        /// custom-counter table names; InternalGetResult and GetFilterStr can change it to "_bh_3"
        /// in the middle of a call.
        /// </summary>
        private string granularity;
        #endregion
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="columns">查询的列</param>
        /// <returns></returns>
        public MDataTable GetResult(DataQueryColumn[] columns) 
        {
            // Every GetResult overload passes through to InternalGetResult; a null filter array
            // and a null filter string each mean that kind of filtering is skipped.
            return InternalGetResult(columns, null,null);
        }

        /// <summary>
        /// 查询filters为null或者没有值，则不参与过滤
        /// </summary>
        public MDataTable GetResult(DataQueryColumn[] columns, DataQueryFilter[] filters)
        {
            return InternalGetResult(columns, filters,null);
        }

        public MDataTable GetResult(DataQueryColumn[] columns, 
            DataQueryFilter[] filters, string filterString)
        {
            return InternalGetResult(columns, filters, filterString);
        }

        public MDataTable GetResult(DataQueryColumn[] columns, string filterStr) 
        {
            return InternalGetResult(columns, null, filterStr);
        }

        /// <summary>
        /// 处理COUNTER_TYPE为CUSTOM的指标
        /// </summary>
        /// <param name="columns"></param>
        /// <returns></returns>
        protected Dictionary<DataQueryColumn, IEnumerable<string>>
            HandleCustomPerfCounters(IList<DataQueryColumn> columns)
        {
            // Result maps each custom-counter column (already removed from columns) to the counter
            // ids in its formula, so InternalGetResult can evaluate the formula per row later.
            var dic = new Dictionary<DataQueryColumn, IEnumerable<string>>();
            
            // count tracks how many of the original columns are still unvisited. Removing a column
            // lowers it without moving i, so the next column slides into index i. Appended helper
            // columns sit past count and are not visited in this pass. Example: [A(custom, formula
            // [x]+[y]), B] gives count 2; A appends x and y, is removed, list becomes [B,x,y],
            // count becomes 1; B is kept, i becomes 1, and the loop ends.
            int count = columns.Count;
            for (int i = 0; i < count; )
            {
                DataQueryColumn column = columns[i];
                if (!column.IsCounterField)
                {
                    i++;
                    continue;
                }
                var def = PlatPmCounterDef.GetById(column.FieldName);
                
                if (def == null)
                {
                    // A counter id with no definition is dropped from the query and gets no result
                    // column from this path.
                    columns.Remove(column);
                    count--;
                    continue;
                }

                if (def.CounterType == (int)(PmCounterType.Custom))
                {
                    // counters is a lazy iterator, so the regex runs again each time it is
                    // enumerated, here and later in InternalGetResult.
                    IEnumerable<string> counters = ExtractCounterFromFormulaExp(def.Formula);
                    
                    foreach (string counter in counters)
                    {
                        // Matched on FieldName so an atomic counter the caller already asked for
                        // is not queried twice.
                        bool exists = false;
                        foreach (DataQueryColumn cc in columns)
                        {
                            if (cc.FieldName == counter)
                            {
                                exists = true;
                                break;
                            }
                        }
                        if (!exists) // 在columns列表里没找到时，才新增
                        {
                            // The "$$" alias marks a helper column; InternalGetResult reads it
                            // when evaluating the formula and removes every "$"-prefixed column
                            // afterwards.
                            columns.Add(new DataQueryColumn(counter, "$$" + counter, null, true));
                        }
                    }
                   
                    columns.Remove(column);
                    count--;
                    // Adding a second column that is the same object would throw, since the column
                    // object is the dictionary key.
                    dic.Add(column, counters);
                }
                else
                {
                    i++;
                }
            }
            return dic;
        }

        /// <summary>
        /// 判断是否为需要转换的实际忙时，如果是，则返回该agentfilter，不是返回null
        /// </summary>
        /// <param name="filters"></param>
        /// <returns></returns>
        private DataQueryFilter NeedHandleRealBusyHours(ICollection<DataQueryFilter> filters)
        {
            // Real busy-hour handling applies only when the granularity ends in "_3", exactly one
            // filter has a single field name plus an AlysTime, that time has hours, and
            // BusyHourHelper classes those hours as real busy hours. With two such time filters
            // the count is 2 and null comes back, so normal time filtering is used.
            if (filters == null || !granularity.EndsWith("_3"))//如果没有配置查询的粒度
                return null;
            int realBusyHourCount = 0;
            DataQueryFilter agentfilter = null;
            foreach (var filter in filters)
            {
                if (filter.FieldNames != null && filter.FieldNames.Length == 1 && filter.AlysTime != null)
                {
                    agentfilter = filter;
                    realBusyHourCount++;
                }
            }
            if (realBusyHourCount != 1)
                return null;
            // Without hours the time filter is a plain start-to-end range, which stays on the
            // normal path.
            if (agentfilter.AlysTime.HasHours) //当option = all时，没有hour
            {
                if (!BusyHourHelper.IsRealBusyHours(agentfilter.AlysTime.Hours))
                    return null;
            }
            else //如果只是起始到终止，也不处理，使用原来的算法
            {
                return null;
            }
            return agentfilter;
        }

        /// <summary>
        /// Holds what the filters say about network elements: an optional city id, the
        /// highest-ranked NE type seen (starting at Net) and the oids collected for it. Ranking
        /// uses the NeTypes enum order through &gt;= and &gt;. A newly found higher type appends
        /// its oids, so oids from earlier types stay in the list.
        /// </summary>
        private class NeFieldInfo
        {
            public NeFieldInfo()
            {
            }

            public NeFieldInfo(int? cityId, string oid, NeTypes neType)
            {
                CityId = cityId;
                NeType = neType;
                NeOids.Add(oid);
            }
            public int? CityId = null;
            public NeTypes NeType = NeTypes.Net;
            public List<string> NeOids = new List<string>();
        }

        /// <summary>
        /// Merges the element info from structured filters and from the free filter string. The
        /// higher-ranked NE type wins. When both have the same type, oids are concatenated. The
        /// missing city id is taken from the other side. filterInfo is null only for an empty
        /// filter collection, and GetFilterStr reaches this only with a non-empty one.
        /// </summary>
        private NeFieldInfo GetNeOidsForBusyHours(NeTypes neType, 
                ICollection<DataQueryFilter> filters, string filterString)
        {
            NeFieldInfo filterInfo = GetNeOidsInDataQueryFilter(neType, filters);
            NeFieldInfo strInfo = GetNeOidsInFilterString(neType, filterString);
            if (strInfo == null)
                return filterInfo;
            
            if (strInfo.NeType > filterInfo.NeType)
            {
                if (strInfo.CityId == null)
                    strInfo.CityId = filterInfo.CityId;
                return strInfo;
            }
            else if (strInfo.NeType == filterInfo.NeType)
            {
                if (filterInfo.CityId == null)
                    filterInfo.CityId = strInfo.CityId;
                if (strInfo.NeOids != null && strInfo.NeOids.Count > 0)
                    filterInfo.NeOids.AddRange(strInfo.NeOids);
                return filterInfo;
            }
            else
            {
                if (filterInfo.CityId == null)
                    filterInfo.CityId = strInfo.CityId;
                return filterInfo;
            }
        }

        /// <summary>
        /// Reads city, oid, district and related_* filters. Only filters with exactly one field
        /// name are considered. The regex match is taken as the field, so a name such as "bsc_oid"
        /// yields just "oid".
        /// </summary>
        private NeFieldInfo GetNeOidsInDataQueryFilter(NeTypes pmNeType, ICollection<DataQueryFilter> filters)
        {
            if (filters == null || filters.Count == 0)
                return null;
            string pattern = @"((?:city_id)|(?:oid)|(?:district_id)|(?:related_\w+))";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            var fieldInfo = new NeFieldInfo();

            foreach (var filter in filters)
            {
                if (filter.FieldNames == null || filter.FieldNames.Length != 1)
                    continue;
                if (!reg.IsMatch(filter.FieldNames[0]))
                    continue;
                var match = reg.Match(filter.FieldNames[0]);
                string filed = match.Value;

                string[] values = null;
                // Explicit oids win over field values. Field values have their quotes stripped so
                // they can be parsed or looked up as ids.
                if (filter.Oids != null && filter.Oids.Length > 0)
                {
                    values = filter.Oids;
                }
                else if (filter.FieldValues != null && filter.FieldValues.Length > 0)
                {
                    values = new string[filter.FieldValues.Length];
                    int i = 0;
                    foreach (var value in filter.FieldValues)
                    {
                        values[i++] = (value ?? string.Empty).ToString().Replace("'", string.Empty);
                    }
                }
                else
                    continue;

                if (filed == "city_id")
                {
                    // Only the first value is used as the city id, and int.Parse throws if it is
                    // not numeric.
                    fieldInfo.CityId = int.Parse(values[0]);
                }
                else if (filed == "district_id")
                {
                    // A district filter replaces the NE type only when District ranks at or above
                    // what was already seen.
                    if (NeTypes.District >= fieldInfo.NeType)
                    {
                        fieldInfo.NeType = NeTypes.District;
                        fieldInfo.NeOids.AddRange(values);
                    }
                }
                else if (filed == "oid")
                {
                    if (pmNeType >= fieldInfo.NeType)
                    {
                        fieldInfo.NeType = pmNeType;
                        fieldInfo.NeOids.AddRange(values);
                    }
                }
                else//相关性网元
                {
                    // The part after "related_" names the NE type, so for example "related_sector"
                    // ranks as a sector filter.
                    NeTypes type = NeTypesHelper.GetNeTypesByName(filed.Replace("related_", string.Empty));
                    if (type >= fieldInfo.NeType)
                    {
                        fieldInfo.NeType = type;
                        fieldInfo.NeOids.AddRange(values);
                    }
                }
            }
            
            return fieldInfo;
        }

        /// <summary>
        /// Parses the free filter string in two passes, first "field = value" pairs, then "field in
        /// (...)" lists, and fills one NeFieldInfo from both. The second pass needs a strictly
        /// higher rank, so an in-list of the same type as an earlier equality adds no oids.
        /// </summary>
        private NeFieldInfo GetNeOidsInFilterString(NeTypes pmNeType, string filterString)
        {
            if(string.IsNullOrEmpty(filterString)) return null;
            string field = @"((?:city_id)|(?:oid)|(?:district_id)|(?:related_\w+))\s*";
            // A value is either a quoted string matched lazily up to the next quote, or a run of
            // digits; group 1 is the field and group 2 the value.
            string singleEpressPattern = field + @"\=\s*((?:'.*?')|(?:\d+))";
            // (.*) is greedy, so the captured list runs to the last ')' in the whole filter
            // string.
            string moreExpressPattern = field + @"in\s*\((.*)\)";

            Regex reg = new Regex(singleEpressPattern, RegexOptions.IgnoreCase);
            MatchCollection matchs = reg.Matches(filterString);
            NeFieldInfo info = new NeFieldInfo();
           
            foreach (Match match in matchs)
            {
                // Lower-cased because the regex ignores case but the comparisons below do not.
                string field1 = match.Groups[1].Value.ToLower();
                string value = match.Groups[2].Value.Replace("'", string.Empty);
                if (field1 == "city_id")
                {
                    info.CityId = int.Parse(value);
                }
                else if (field1 == "district_id")
                {
                    if (NeTypes.District >= info.NeType)
                    {
                        info.NeType = NeTypes.District;
                        info.NeOids.Add(value);
                    }
                }
                else if (field1 == "oid")
                {
                    if (pmNeType >= info.NeType)
                    {
                        info.NeType = pmNeType;
                        info.NeOids.Add(value);
                    }
                }
                else//相关性网元
                {
                    NeTypes type = NeTypesHelper.GetNeTypesByName(field1.Replace("related_", string.Empty));
                    if (type >= info.NeType)
                    {
                        info.NeType = type;
                        info.NeOids.Add(value);
                    }
                }
            }
            reg = new Regex(moreExpressPattern, RegexOptions.IgnoreCase);
            matchs = reg.Matches(filterString);
            foreach (Match match in matchs)
            {
                string field1 = match.Groups[1].Value.ToLower();
                // Quotes are removed and the list is split on commas; "'a', 'b',''" becomes a and
                // b after trimming and dropping empties.
                List<string> values = new List<string>(match.Groups[2].Value.Replace("'", string.Empty).Split(new char[] { ',' }));
                for (int i = 0; i < values.Count; i++)
                {
                    values[i] = values[i].Trim();
                    if (values[i].Length == 0)
                    {
                        values.RemoveAt(i);
                        // Stepping back one index rechecks the item that moved into the removed
                        // slot.
                        i--;
                    }
                }
                if (values.Count == 0)
                    continue;

                if (field1 == "city_id")
                {
                    info.CityId = int.Parse(values[0]);
                    // With several cities and no element type yet, the city ids are kept as Net
                    // oids; GetCityIdsByNeFieldInfo later parses Net oids as city ids.
                    if (values.Count > 1 && info.NeType == NeTypes.Net)
                    {
                        info.NeOids.AddRange(values);
                    }
                }
                else if (field1 == "oid")
                {
                    if (pmNeType > info.NeType)
                    {
                        info.NeType = pmNeType;
                        info.NeOids.AddRange(values);
                    }
                }
                else if (field1 == "district_id")
                {
                    if (NeTypes.District > info.NeType)
                    {
                        info.NeType = NeTypes.District;
                        info.NeOids.AddRange(values);
                    }
                }
                else//相关性网元
                {
                    NeTypes type = NeTypesHelper.GetNeTypesByName(field1.Replace("related_", string.Empty));
                    if (type > info.NeType)
                    {
                        info.NeType = type;
                        info.NeOids.AddRange(values);
                    }
                }
            }
            return info;
        }

        private MDataTable InternalGetResult(DataQueryColumn[] parmColumns, 
            ICollection<DataQueryFilter> filters, string filterStr)
        {
            // Progress messages go to the same listener that CheckPauseAndAbort polls, so pausing
            // or aborting can cut the query short at each checkpoint.
            JobProgressListener.ReportWorkProgress("正在检查是否需要处理实际忙时");
            DataQueryFilter agentFilter = NeedHandleRealBusyHours(filters);
            bool needConvertBusyHour = agentFilter != null;
            if (needConvertBusyHour)
            {
                // When the busy hours are grouped per object, the busy-hour tables are read
                // directly. Setting the suffix here, before SetColumn, makes the counter table
                // names end in "_bh_3".
                BusyHourTranslateResult result =
                    BusyHourHelper.Translate(agentFilter.AlysTime.Hours);
                if (result.BusyGroup == "对象")
                {
                    granularity = "_bh_3";
                }
            }
            // Working on a copy keeps the caller's array unchanged when helper columns are added
            // and removed. The DataQueryColumn objects are shared, though, so alias changes are
            // visible to the caller.
            List<DataQueryColumn> columns = new List<DataQueryColumn>(parmColumns.Length);
            foreach (var column in parmColumns)
            {
                columns.Add(column);
            }
            MDataTable table = new MDataTable();
            // Key fields from the subclass join the selected common fields and also make up the
            // merge key for rows. The base class returns none.
            string[] strkeyField = GetKeyField();
            IList<string> lstCommonField = new List<string>();
            var dicFieldForTable = new Dictionary<string, IList<string>>();
            JobProgressListener.ReportWorkProgress("正在验证需要查询的字段");
          
            // An abort before any table work returns null rather than an empty table.
            if(JobProgressListener.CheckPauseAndAbort())
                return null;

            // Must run before SetColumn so custom columns are replaced by their "$$" atomic
            // columns before columns are assigned to tables.
            var dicCounters = HandleCustomPerfCounters(columns);
            try
            {
                // SetColumn throws when no columns are left, for example when every requested
                // counter was unknown; the catch logs it and returns null.
                SetColumn(columns, table, lstCommonField, dicFieldForTable);
                if (JobProgressListener.CheckPauseAndAbort())
                    return null;

                // Key fields are added only if the exact same text is not already a common field,
                // so no column is selected twice.
                foreach (string field in strkeyField)
                    if (lstCommonField.Contains(field))
                        continue;
                    else
                        lstCommonField.Add(field);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }

            JobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询");
            var htsqlarFilterToRowHandle = new Dictionary<string, System.Data.DataRow>();

            #region 往dicFieldForTable里加入 与自定义指标相关的原子指标（通过计数器配置中的公式）
            // key:xx_pmaaaadef_3(表名） - value(指标的field名列表)
            foreach (KeyValuePair<DataQueryColumn, IEnumerable<string>> item in dicCounters)
            {
                // Each custom counter's own perf table is added with no counter fields, so the key
                // and common fields are still read from it even when none of its atomic counters
                // were placed there.
                PlatPmCounterDef def = PlatPmCounterCustomDef.GetById(item.Key.FieldName);

                string perfTableName = PlatVendorTable.GetPerfTableName(def.VendorId,
                       def.VersionId,
                       def.LevelId,
                       def.ServiceType.Value - 1);
                if (string.IsNullOrEmpty(perfTableName))
                {
                    continue;
                }
                
                // Replace swaps every "_3" in the name, not just the ending, for the current
                // granularity.
                perfTableName = perfTableName.Replace("_3", granularity);
                if (dicFieldForTable.ContainsKey(perfTableName))
                {
                    continue;
                }

                dicFieldForTable.Add(perfTableName, new List<string>());  
            } 
            #endregion

            #region 执行针对每一个表的核心查询

            // First pass: probe every table with a query that returns no rows, to give the result
            // columns their database types. This is done before any rows are added because a
            // DataColumn's DataType can only be changed while the table holds no data.
            int indexAggration = 0;
            foreach (var kv in dicFieldForTable)
            {
                if (JobProgressListener.CheckPauseAndAbort())
                    return null;
                indexAggration++;

                // 创建需要查询的字段列表
                StringBuilder strText = new StringBuilder("select ");
                foreach (var field in lstCommonField)
                    if (!string.IsNullOrEmpty(field))
                        strText.Append(" " + field + ",");
                foreach (var fieldname in kv.Value)
                    strText.Append(" " + fieldname + ",");
                // Drops the trailing comma left by the field loops.
                strText = strText.Remove(strText.Length - 1, 1);
                strText.Append(" from " + kv.Key);

                // 往DataTable里添加列头信息
                try
                {
                    JobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询，正在获取第" + indexAggration + "个表的结构");

                    if (JobProgressListener.CheckPauseAndAbort())
                        return null;

                    // On carrier tables the lcname alias is read from the related sector column
                    // instead; only the exact text lc_name as "lcname" is replaced.
                    if (kv.Key.Contains("_carr_"))
                    {
                        strText.Replace("lc_name as \"lcname\"", "related_sector_lcname as \"lcname\"");
                    }
                    tableFormat(table, strText.ToString(),lstCommonField);
                }
                catch (Exception ex)
                {
                    LogHandle.Error(ex.Message, ex);
                    return null;
                }
            }

            //添加查询条件后，执行查询操作
            indexAggration = 0;
            // Second pass: build the full statement for each table, run it and merge its rows into
            // htsqlarFilterToRowHandle.
            foreach (var kv in dicFieldForTable)
            {
                if (JobProgressListener.CheckPauseAndAbort())
                    return null;
                indexAggration++;
                JobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询，正在构建第" + indexAggration + "个表的查询语句");

                StringBuilder strText = new StringBuilder("select ");
                foreach (var field in lstCommonField)
                {
                    if (!string.IsNullOrEmpty(field))
                        strText.Append(" " + field + ",");
                }

                foreach (var fieldname in kv.Value)
                {
                    strText.Append(" " + fieldname + ",");
                }

                strText = strText.Remove(strText.Length - 1, 1);

                string tmpTableNames = string.Empty;
                try
                {
                    JobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询，正在构建第" + indexAggration + "个表的查询条件");

                    // From here on, an abort returns the partly built table rather than null.
                    if (JobProgressListener.CheckPauseAndAbort())
                        return table;

                    string strwhere = string.Empty;
                    if (filters != null)
                    {
                        strwhere += GetFilterStr(kv.Key,
                                                 filters,
                                                 out tmpTableNames, needConvertBusyHour, filterStr);
                    }
                    // " and 1=2" means GetFilterStr already chose an empty result under the
                    // missing-busy-hour policy, so the string filter is not added.
                    if (!strwhere.EndsWith("and 1=2") && !string.IsNullOrEmpty(filterStr))
                    {
                        strwhere += GetFilterStr(kv.Key, filterStr);
                    }

                    string realKey = kv.Key;
                    // GetFilterStr may have switched granularity to "_bh_3" for this table, so the
                    // table name is rewritten here. The WHERE text is rewritten as well, because
                    // the oid join conditions name the table. Example: "perf_bsc_x_3" becomes
                    // "perf_bsc_x_bh_3".
                    if (needConvertBusyHour &&
                        granularity == "_bh_3" &&
                        !kv.Key.EndsWith(granularity))
                    {
                        realKey = realKey.Replace("_3", granularity);
                        strwhere = strwhere.Replace(kv.Key, realKey);
                        strText = strText.Replace(kv.Key, realKey);
                    }
                    strText.Append(" from " + realKey);
                    if (realKey.Contains("_carr_"))
                    {
                        strText.Replace("lc_name as \"lcname\"", "related_sector_lcname as \"lcname\"");
                    }
                    // tmpTableNames starts with a comma, such as ",t1,t2", so appending it after
                    // the table name makes a comma join with the oid temp tables; the WHERE text
                    // matches them on neoid.
                    strText.Append(tmpTableNames);
                    // "where 1=1" lets every condition from GetFilterStr start with " and ".
                    strText.Append(" where 1=1 ");
                    strText.Append(strwhere);

                    // Groups by every common field with its alias removed. Constant placeholders
                    // '' and 0 are skipped. Example: oid as "ne" becomes oid.
                    if (isGroupBy)
                    {
                        strText.Append(" group by ");
                        for (int j = 0; j < lstCommonField.Count; j++)
                        {
                            string groupField = lstCommonField[j];
                            if (groupField.IndexOf(" as ") != -1)
                            {
                                string str = groupField.Substring(0, groupField.IndexOf(" as "));
                                if (str == "''" || str == "0")
                                {
                                    continue;
                                }
                                groupField = str;

                            }
                            strText.Append(groupField + ",");
                        }
                        // When every common field was skipped, the dangling "group by " is
                        // removed; otherwise the trailing comma is.
                        if (strText.ToString().EndsWith("group by "))
                            strText = strText.Replace("group by ", "");
                        else
                            strText.Remove(strText.Length - 1, 1);
                    }
                }
                catch (Exception ex)
                {
                    // Temp tables created while building this statement are dropped before
                    // returning null.
                    LogHandle.Error(ex.Message, ex);
                    if (!string.IsNullOrEmpty(tmpTableNames))
                        AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableNames);
                    return null;
                }

                JobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询，正在查询第" + indexAggration + "个表");
                try
                {
                    #region 从数据库中读取数据

                    if (JobProgressListener.CheckPauseAndAbort())
                        return table;

                    int i = 0;
                    
                    // The database component shares this query's listener so its own long-running
                    // steps report and honour pause and abort; the cast requires the resolved
                    // IDatabase to implement IWorkComponent.
                    IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<IDatabase>();
                    ((IWorkComponent)database).JobProgressListener = JobProgressListener;
                    using (IDataReader reader = database.ExecuteReader(strText.ToString()))
                    while (reader.Read())
                    {
                        if (JobProgressListener.CheckPauseAndAbort())
                            return table;

                        #region 生成唯一字符串，方便聚合
                        i++;
                        if (i % 100 == 0)
                            JobProgressListener.ReportWorkProgress("己经从第" + indexAggration + "个表中获取记录：" + i);

                        //生成唯一字符串，方便聚合
                        string filter = "";
                        // Merge key: "_" plus each key value in GetKeyField order. Aliased key
                        // fields are read by their alias with the quotes removed. Example: values
                        // 7 and 101 give "_7_101". Rows from different tables with the same key
                        // fill one DataRow.
                        for (int j = 0; j < strkeyField.Length; j++)
                        {
                            if (strkeyField[j].IndexOf(" as ") != -1)
                            {
                                filter += "_" + reader[reader.GetOrdinal(strkeyField[j].Substring(strkeyField[j].IndexOf(" as ") + 4).Replace("\"", ""))];
                            }
                            else
                            {
                                filter += "_" + reader[reader.GetOrdinal(strkeyField[j])];
                            }
                        }

                        DataRow row;
                        // The existing row is taken out and added back at the end of the loop,
                        // because Dictionary.Add throws on a key that is still present.
                        if (htsqlarFilterToRowHandle.ContainsKey(filter))
                        {
                            row = htsqlarFilterToRowHandle[filter];
                            htsqlarFilterToRowHandle.Remove(filter);
                        }
                        else
                        {
                            // New rows are only created here; they join table.Rows after all
                            // tables have been read.
                            row = table.NewRow();
                        }

                        #endregion 生成唯一字符串，方便聚合

                        for (int j = 0; j < reader.FieldCount; j++)
                        {
                            string columnName = reader.GetName(j);
                            // Columns the reader returns but the result table lacks are ignored,
                            // and for a shared column the value from the last table read wins.
                            if (table.Columns.Contains(columnName))

                                // BUG RNO00056711 微开发:试验网必加项4：匹配类别报表计数器配置项，导出报表异常.
                                // 如果counter私有出来字段，就不可以insert进GetResult dt中了，因为dt已经是有列的
                                // 比如LTE的邻区匹配类别报表，类别是PCI时根据neighbourrelation.physcellid分的，有私有列
                                row[columnName] = reader[j];
                        }

                        htsqlarFilterToRowHandle.Add(filter, row);
                    }
                    #endregion 从数据库中读取数据
                }
                finally
                {
                    // 删除该次查询生成的中间临时表
                    if (!string.IsNullOrEmpty(tmpTableNames) && tmpTableNames.Length > 1)
                    {
                        tmpTableNames = tmpTableNames.Substring(1);
                        AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableNames);
                    }
                }
            }
            
            // Rows are added in the dictionary's enumeration order, not in query order.
            foreach (var item in htsqlarFilterToRowHandle.Values)
            {
                DataRow row = item;
                if (JobProgressListener.CheckPauseAndAbort())
                    return table;

                if (table.Rows.Count % 100 == 0)
                {
                    // Share of rows output so far, shown as a percentage; 250 of 1000 rows gives
                    // 0.25, formatted as "25%".
                    double i = (double)table.Rows.Count / (double)htsqlarFilterToRowHandle.Count;
                    JobProgressListener.ReportWorkProgress(
                        string.Format("正在输出查询结果，己经完成{0}",i.ToString("#.##%")));
                }
                table.Rows.Add(row);
            }

            #endregion 执行针对每一个表的核心查询

            #region 处理自定义指标的公式运算
            JobProgressListener.ReportWorkProgress("开始运算自定义指标值... ...");
            // Evaluates each custom counter's formula row by row from the merged atomic values,
            // writes the result into a double column named by the alias, then drops the "$" helper
            // columns.
            if (dicCounters.Count > 0 && table != null)
            {
                Dictionary<string, PlatPmCounterDef> defs = new Dictionary<string, PlatPmCounterDef>(dicCounters.Count);
                foreach (KeyValuePair<DataQueryColumn, IEnumerable<string>> kv in dicCounters)
                {
                    if (string.IsNullOrEmpty(kv.Key.FieldAlias))
                    {
                        // An empty alias falls back to the counter id. defs is keyed by alias, so
                        // two custom columns with the same alias make Add throw.
                        kv.Key.FieldAlias = kv.Key.FieldName;
                    }
                    defs.Add(kv.Key.FieldAlias, PlatPmCounterDef.GetById(kv.Key.FieldName));
                    if (!table.Columns.Contains(kv.Key.FieldAlias))
                    {
                        table.Columns.Add(kv.Key.FieldAlias, typeof(double));
                    }
                    columns.Add(kv.Key);
                }

                MFunctionManager mgr = new MFunctionManager();
                Expression exe = new Expression(mgr);
                // The function configuration is loaded from a path relative to the working
                // directory.
                exe.Init("data\\config\\AutoMonitorFunctionCfg.xml");

                foreach (DataRow row in table.Rows)
                {
                    foreach (KeyValuePair<DataQueryColumn, IEnumerable<string>> kv in dicCounters)
                    {
                        string fomula = defs[kv.Key.FieldAlias].Formula;

                        // Each [id] in the formula is replaced by the row's value, or by the word
                        // null when the value is DBNull. The value is read from a column named by
                        // the id if one exists, otherwise from the "$$" helper column. Example:
                        // "[a]/[b]" with a=3 and b DBNull becomes "3/null".
                        foreach (var variable in kv.Value)
                        {
                            string variableValue = string.Empty;
                            if (table.Columns.Contains(variable))
                            {
                                variableValue = row[variable] is DBNull ? "null" : row[variable].ToString();
                            }
                            else
                            {
                                variableValue = row["$$" + variable] is DBNull ? "null" : row["$$" + variable].ToString();
                            }
                            fomula = fomula.Replace("[" + variable + "]", variableValue);
                        }

                        object result = exe.Compute(fomula); //执行公式
                        // A null or blank result leaves the cell DBNull.
                        if (result == null || result.ToString().Trim() == string.Empty)//没有取到值
                            continue;
                        try
                        {
                            double tmpValue = 0.0;
                            // A result that does not parse as a double is ignored, so the cell
                            // stays DBNull.
                            if (double.TryParse(result.ToString(), out tmpValue))
                                row[kv.Key.FieldAlias] = tmpValue;
                        }
                        catch (Exception ex)
                        {
                            LogHandle.Error("自定义指标[" + kv.Key.FieldName + "]某行运算错误", ex);
                        }
                    }
                }
                // Helper columns start with "$", so this removes every "$$" atomic counter column
                // that was added only for formula evaluation.
                for (int i = 0; i < table.Columns.Count; )
                {
                    if (table.Columns[i].ColumnName.StartsWith("$"))
                        table.Columns.RemoveAt(i);
                    else
                        i++;
                }

                for (int i = 0; i < columns.Count; )
                {
                    if (columns[i].FieldAlias.StartsWith("$"))
                        columns.RemoveAt(i);
                    else
                        i++;
                }
            }
            #endregion

            JobProgressListener.ReportWorkProgress("数据已经查询完毕");
            return table;
        }

        private string GetFilterStr(string tableName, string filterStr)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(filterStr))
                return string.Empty;
            string[] fields0 = filterStr.Split('$');
           
                foreach (var str in fields0)
                {
                    if (str.IndexOf("@") == -1)
                    {
                        sb.Append(str);
                        continue;
                    }
                    string[] fields = str.Split('@');
                    var def = PlatPmCounterDef.GetById(fields[1]);
                    if (def != null)
                    {
                        string tableName1 = def.TableName + granularity;

                        if (tableName != tableName1)
                            continue;
                        sb.Append(fields[0]).Append(def.FieldName).Append(fields[2]);
                        continue;
                    }
                    sb.Append(fields[0]).Append(fields[1]).Append(fields[2]);
                }
                if (sb.Length > 0)
                {
                    sb.Insert(0, " and ( ");
                    sb.Append(") ");
                }
                return sb.ToString();
          
        }
        /// <summary>
        /// 时间里面的起止时间和忙时，在数据库的where表达式 
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private string GetBusyHoursExpByCityIds(List<int> cityIds, AlysTime time)
        {
            string busyHour = string.Empty;
            if (cityIds == null || cityIds.Count == 0)
            {
                busyHour = string.Empty;
            }
            else
            {
                busyHour = "(";
                foreach (var cityId in cityIds)
                {
                    string timeSql1 = CityTimeSql(time, cityId);
                    if (busyHour.Length > 1 && timeSql1.Length > 0)
                    {
                        busyHour += " or ";
                    }
                    if (timeSql1.Length > 0)
                        busyHour += string.Format(" {0} ", timeSql1);
                }
                busyHour += ")";
            }
            if (busyHour == "()")
            {
                return string.Empty;
            }
            return busyHour;
        }

        /// <summary>
        /// Same construction as GetBusyHoursExpByCityIds, but with one busy-hour condition per MSC
        /// oid.
        /// </summary>
        private string GetBusyHoursExpByMscIds(List<string> mscIds, AlysTime time)
        {
            string busyHour = string.Empty;
            if (mscIds == null || mscIds.Count == 0)
            {
                busyHour = string.Empty;
            }
            else
            {
                busyHour = "(";
                foreach (var id in mscIds)
                {
                    string timeSql1 = MscTimeSql(time, id);
                    if (busyHour.Length > 1 && timeSql1.Length > 0)
                    {
                        busyHour += " or ";
                    }
                    if (timeSql1.Length > 0)
                        busyHour += string.Format(" {0} ", timeSql1);
                }
                busyHour += ")";
            }

            if (busyHour == "()")
            {
                return string.Empty;
            }
            return busyHour;
        }

        /// <summary>
        /// Builds the " and ..." conditions for one table from the structured filters. The first
        /// pass uses only the first time filter. For perf tables it writes the time condition,
        /// swapped for real busy hours when asked. For para tables it writes a date-only condition
        /// on time_stamp. Other tables get no time condition. The second pass adds oid temp-table
        /// joins and value conditions. Names of temp tables created here are returned,
        /// comma-prefixed, through tmpTableNames.
        /// </summary>
        private string GetFilterStr(
            string tableName, 
            ICollection<DataQueryFilter> filters, 
            out string tmpTableNames, 
            bool isRealBusyHour,
            string filterStr)
        {
            tmpTableNames = "";
            if (filters == null || filters.Count == 0)
                return "";
            StringBuilder sb = new StringBuilder();
            foreach (var filter in filters)
            {
                if (filter.FieldNames == null || filter.FieldNames.Length == 0)
                    continue;

                if (filter.FieldNames.Length == 1 && filter.AlysTime != null)
                {
                    if (tableName.ToLower().StartsWith("perf"))
                    {
                        string timeSql = string.Empty;
                        if (isRealBusyHour)
                        {
                            // The NE type is read from the table name between "perf_" and the next
                            // underscore, so "perf_bts_..." gives "bts", parsed without regard to
                            // case. Enum.Parse throws when that text is not a NeTypes name.
                            string neType = tableName.Substring(5, tableName.IndexOf("_", 5) - 5);
                            NeTypes pmNeType = (NeTypes)Enum.Parse(typeof(NeTypes), neType, true);
                            NeFieldInfo fieldInfo = GetNeOidsForBusyHours(pmNeType, filters, filterStr);
                            BusyHourTranslateResult result =
                                BusyHourHelper.Translate(filter.AlysTime.Hours);

                            BusyHourType[] types = result.BusyHourTypes;
                            int[] flags = result.BusyFlags;
                            string busyGroup = result.BusyGroup;
                            
                            // The busy group decides where busy hours come from. The whole-network
                            // group reads the network busy-hour rows. The city group ORs the busy
                            // hours of each related city. The MSC group ORs those of each related
                            // MSC. Any other group keeps the filter's own hours. Net and Msc
                            // tables support only the whole-network group, and AP and HP tables
                            // always keep their own hours.
                            if (pmNeType == NeTypes.Net)
                            {
                                if (busyGroup == "全网")
                                {
                                    string sql = NetTimeSql(filter.AlysTime);
                                    if (sql.Length > 0)
                                        timeSql = string.Format(" ({0})", sql);
                                }
                                else
                                    timeSql = filter.AlysTime.GetTimeWhere();
                            }
                            else if (pmNeType == NeTypes.Msc)
                            {
                                if (busyGroup == "全网")
                                {
                                    string sql = NetTimeSql(filter.AlysTime);
                                    if (sql.Length > 0)
                                        timeSql = string.Format(" ({0})", sql);
                                }
                                else
                                    timeSql = filter.AlysTime.GetTimeWhere();
                            }
                            else if(pmNeType == NeTypes.District)
                            {
                                if (busyGroup == "全网")
                                {
                                    string sql = NetTimeSql(filter.AlysTime);
                                    if (sql.Length > 0)
                                        timeSql = string.Format(" ({0})", sql);
                                }
                                else if (busyGroup == "城市")
                                {
                                    List<int> cityIds = GetCityIdsByNeFieldInfo(fieldInfo);
                                    timeSql = GetBusyHoursExpByCityIds(cityIds, filter.AlysTime);
                                }
                                else
                                {
                                    timeSql = filter.AlysTime.GetTimeWhere();
                                }
                            }
                            else if (pmNeType == NeTypes.Bsc)
                            {
                                if (busyGroup == "全网")
                                {
                                    string sql = NetTimeSql(filter.AlysTime);
                                    if (sql.Length > 0)
                                        timeSql = string.Format(" ({0})", sql);
                                }
                                else if (busyGroup == "城市")
                                {
                                    List<int> cityIds = GetCityIdsByNeFieldInfo(fieldInfo);
                                    timeSql = GetBusyHoursExpByCityIds(cityIds, filter.AlysTime);
                                }
                                else if (busyGroup == "MSC")
                                {
                                    List<string> mscIds = GetMscOidByNeFieldInfo(fieldInfo);
                                    timeSql = GetBusyHoursExpByMscIds(mscIds, filter.AlysTime);
                                }
                                else
                                {
                                    timeSql = filter.AlysTime.GetTimeWhere();
                                }
                            }
                            else if (pmNeType == NeTypes.Bts)
                            {
                                if (busyGroup == "全网")
                                {
                                    string sql = NetTimeSql(filter.AlysTime);
                                    if (sql.Length > 0)
                                        timeSql = string.Format(" ({0})", sql);
                                }
                                else if (busyGroup == "城市")
                                {
                                    List<int> cityIds = GetCityIdsByNeFieldInfo(fieldInfo);
                                    timeSql = GetBusyHoursExpByCityIds(cityIds, filter.AlysTime);
                                }
                                else if (busyGroup == "MSC")
                                {
                                    List<string> mscIds = GetMscOidByNeFieldInfo(fieldInfo);
                                    timeSql = GetBusyHoursExpByMscIds(mscIds, filter.AlysTime);
                                }
                                else
                                {
                                    timeSql = filter.AlysTime.GetTimeWhere();
                                }
                            }
                            else if (pmNeType == NeTypes.Sector)
                            {
                                if (busyGroup == "全网")
                                {
                                    string sql = NetTimeSql(filter.AlysTime);
                                    if (sql.Length > 0)
                                        timeSql = string.Format(" ({0})", sql);
                                }
                                else if (busyGroup == "城市")
                                {
                                    List<int> cityIds = GetCityIdsByNeFieldInfo(fieldInfo);
                                    timeSql = GetBusyHoursExpByCityIds(cityIds, filter.AlysTime);
                                }
                                else if (busyGroup == "MSC")
                                {
                                    List<string> mscIds = GetMscOidByNeFieldInfo(fieldInfo);
                                    timeSql = GetBusyHoursExpByMscIds(mscIds, filter.AlysTime);
                                }
                                else
                                {
                                    timeSql = filter.AlysTime.GetTimeWhere();
                                }
                            }
                            else if (pmNeType == NeTypes.Carr)
                            {
                                if (busyGroup == "全网")
                                {
                                    string sql = NetTimeSql(filter.AlysTime);
                                    if (sql.Length > 0)
                                        timeSql = string.Format(" ({0})", sql);
                                }
                                else if (busyGroup == "城市")
                                {
                                    List<int> cityIds = GetCityIdsByNeFieldInfo(fieldInfo);
                                    timeSql = GetBusyHoursExpByCityIds(cityIds, filter.AlysTime);
                                }
                                else if (busyGroup == "MSC")
                                {
                                    List<string> mscIds = GetMscOidByNeFieldInfo(fieldInfo);
                                    timeSql = GetBusyHoursExpByMscIds(mscIds, filter.AlysTime);
                                }
                                else
                                {
                                    timeSql = filter.AlysTime.GetTimeWhere();
                                }
                            }
                            else if (pmNeType == NeTypes.AP ||
                                     pmNeType == NeTypes.HP)
                            {
                                timeSql = filter.AlysTime.GetTimeWhere();
                            }
                            // No busy-hour condition was produced, either because no busy-hour
                            // rows matched or because the NE type has no branch above, so the
                            // configured policy decides.
                            if (timeSql == string.Empty)
                            {
                                LackRealBusyHourPolicy policy = BusyHourHelper.GetRBHQueryPolicy();
                                switch (policy)
                                {
                                    case LackRealBusyHourPolicy.ResultInEmpty:
                                        // Returning at once skips the oid joins below, so no temp
                                        // tables are created and the caller sees the " and 1=2"
                                        // ending.
                                        return " and 1=2";
                                    case LackRealBusyHourPolicy.ResultInAllDayData:
                                        // Falls back to the busy-hour table for the full time
                                        // range; InternalGetResult notices the new suffix and
                                        // renames this table.
                                        granularity = "_bh_3";
                                        timeSql = filter.AlysTime.GetTimeWhere();
                                        break;
                                    case LackRealBusyHourPolicy.UseDefaultCTBusyHour:
                                        // Hours 10 and 20 are written into the caller's filter
                                        // object, so they stay for the remaining tables and any
                                        // later use of that filter.
                                        filter.AlysTime.Hours = new uint[] { 10, 20 };
                                        timeSql = filter.AlysTime.GetTimeWhere();
                                        break;
                                    default:
                                        return " and 1=2";//应该不会发生这种情况
                                }
                            }
                        }
                        else
                        {
                            timeSql = filter.AlysTime.GetTimeWhere();
                        }
                        sb.AppendFormat(" and {0}", timeSql);
                    }
                    else if (tableName.ToLower().StartsWith("para"))
                    {
                        sb.Append(" and "
                            + filter.AlysTime.GetTimeWhereWithoutHour("time_stamp", "time_stamp"));
                    }
                    // Only the first filter carrying a time is used for the time condition.
                    break;
                }
            }
            foreach (var filter in filters)
            {
                if (filter.FieldNames == null || filter.FieldNames.Length == 0)
                    continue;

                if (filter.FieldNames.Length == 1 && filter.Oids != null && filter.Oids.Length > 0)
                {
                    // The oids go into a temp table with a neoid column and are joined on the
                    // filter's field, so long oid lists need no inline IN list.
                    string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(filter.Oids, "neoid", "");
                    tmpTableNames = tmpTableNames + "," + tmpTableName;
                    sb.Append(" and " + tableName + "." + filter.FieldNames[0] + "=" + tmpTableName + ".neoid");
                }

                // Time filters were handled in the first pass.
                if (filter.FieldNames.Length == 1 && filter.AlysTime != null)
                    continue;
                if (filter.FieldValues == null)
                    continue;

                if (filter.FieldNames.Length == 1 && filter.FieldValues != null && filter.FieldValues.Length == 1)
                {
                    PlatPmCounterDef def = null;
                    // Only field names starting with "MC" are looked up as counter ids here. A
                    // counter whose table name is not a prefix of this table is skipped, so each
                    // counter filter applies only to its own table.
                    if (filter.FieldNames[0].StartsWith("MC"))
                    {
                        def = PlatPmCounterDef.GetById(filter.FieldNames[0]);
                        if ((def != null) && (!(tableName.StartsWith(def.TableName))))
                        {
                            continue;
                        }
                    }

                    if (def == null)
                    {
                        // The value is written verbatim after the operator, so the caller has to
                        // supply any quoting.
                        sb.Append(" and " + filter.FieldNames[0] + filter.OperatorString + filter.FieldValues[0].ToString());
                    }
                    else
                    {
                        sb.Append(" and " + def.FieldName + filter.OperatorString + filter.FieldValues[0]);
                    }
                }
                else
                {
                    // The seed "1=2" lets every alternative start with " or ", and a group with no
                    // alternatives stays false. Example: one field f with values 1 and 2 gives "
                    // and (1=2 or f=1 or f=2)".
                    sb.Append(" and (1=2");

                    if (filter.FieldNames.Length == 1 && filter.FieldValues.Length >= 1)
                    {
                        PlatPmCounterDef def;
                        for (int i = 0; i < filter.FieldNames.Length; i++)
                        {
                            def = PlatPmCounterDef.GetById(filter.FieldNames[i]);
                            if ((def != null) && (!(tableName.StartsWith(def.TableName))))
                            {
                                continue;
                            }

                            foreach (string st in filter.FieldValues)
                            {
                                if (def == null)
                                {
                                    sb.Append(" or " + filter.FieldNames[i] + "=" + st);
                                }
                                else
                                {
                                    sb.Append(" or " + def.FieldName + "=" + st);
                                }
                            }
                        }
                    }
                    else if (filter.FieldNames.Length == (filter.FieldValues.Length))
                    {
                        PlatPmCounterDef def;
                        for (int i = 0; i < filter.FieldNames.Length; i++)
                        {
                            if (filter.FieldValues == null || filter.FieldValues.Length <= i)
                                continue;

                            def = PlatPmCounterDef.GetById(filter.FieldNames[i]);
                            if ((def != null) && (!(tableName.StartsWith(def.TableName))))
                            {
                                continue;
                            }

                            if (def == null)
                            {
                                sb.Append(" or " + filter.FieldNames[i] + "=" + filter.FieldValues[i]);
                            }
                            else
                            {
                                sb.Append(" or " + def.FieldName + "=" + filter.FieldValues[i]);
                            }
                        }
                    }

                    sb.Append(")");
                }
            }
            
            return sb.ToString();
        }

        /// <summary>
        /// Skips null elements and items already present. For value types like int the null test is
        /// always false, so only duplicates are skipped.
        /// </summary>
        private void Add2ListUnique<T>(List<T> list, T element)
        {
            if (list == null || element == null || list.Contains(element))
                return;
            list.Add(element);
        }
        /// <summary>
        /// Turns the collected elements into the city ids whose busy hours apply. With no oids,
        /// only the known city is used. Otherwise each oid is looked up for its type and its city
        /// is collected. Net oids are themselves city ids, and an MSC contributes every city in its
        /// comma-separated list.
        /// </summary>
        private List<int> GetCityIdsByNeFieldInfo(NeFieldInfo fieldinfo)
        {
            List<int> cityIds = new List<int>();
            if (fieldinfo.NeOids.Count == 0 && fieldinfo.CityId != null)
            {
                cityIds.Add((int)fieldinfo.CityId);
                return cityIds;
            }
            // Sorting changes the NeOids list in place. Only an oid whose part before the first
            // '.' equals the previous one is skipped, which is why the list is sorted first.
            // Lookups still use the full oid.
            fieldinfo.NeOids.Sort();
            string lastNeOid = null;
            foreach (var oid in fieldinfo.NeOids)
            {
                string neOid = oid;
                if (neOid.Contains("."))
                {
                    neOid = neOid.Substring(0, neOid.IndexOf("."));
                }
                if (neOid == lastNeOid)
                    continue;
                lastNeOid = neOid;

                int intoid = 0;
                switch (fieldinfo.NeType)
                {
                    case NeTypes.Net:
                        if (int.TryParse(oid, out intoid))
                        {
                            Add2ListUnique(cityIds, intoid);
                        }
                        break;
                    case NeTypes.Msc:
                        CMsc mscinst = CMsc.GetById(oid);
                        if (mscinst != null)//city_list_id="0,17,18"
                        {
                            string[] cityid_list = mscinst.CityList.Split(new char[] { ',' });
                            foreach (string cityid in cityid_list)
                            {
                                if (int.TryParse(cityid, out intoid))
                                {
                                    Add2ListUnique(cityIds, intoid);
                                }
                            }
                        }
                        break;
                    case NeTypes.District:
                        try
                        {
                            int districtId = 0;
                            if (int.TryParse(oid, out districtId))
                            {
                                // The second int.Parse cannot fail here because TryParse just
                                // accepted the same text.
                                District district = RNOP.UIDS.Model.Share.BaseData.District.GetById(int.Parse(oid));
                                if (district != null)
                                {
                                    Add2ListUnique(cityIds, district.CityId);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            LogHandle.Error(e);
                        }
                        break;
                    case NeTypes.Bsc:
                        CBsc bsc = CBsc.GetById(oid);
                        if (bsc != null)
                        {
                            Add2ListUnique(cityIds, bsc.CityId);
                        }
                        break;
                    case NeTypes.Bts:
                        CBts bts = CBts.GetById(oid);
                        if (bts != null)
                        {
                            Add2ListUnique(cityIds, bts.CityId);
                        }
                        break;
                    case NeTypes.Sector:
                        CSector sec = CSector.GetById(oid);
                        if (sec != null)
                        {
                            Add2ListUnique(cityIds, sec.CityId);
                        }
                        break;
                    case NeTypes.Carr:
                        CCarr carr = CCarr.GetById(oid);
                        if (carr != null)
                        {
                            Add2ListUnique(cityIds, carr.CityId);
                        }
                        break;
                    case NeTypes.HP:
                        CWlanHp hp = CWlanHp.GetById(oid);
                        if (hp != null)
                        {
                            Add2ListUnique(cityIds, hp.City_id);
                        }
                        break;
                    case NeTypes.AP:
                        CWlanAp ap = CWlanAp.GetById(oid);
                        if (ap != null)
                        {
                            Add2ListUnique(cityIds, ap.City_id);
                        }
                        break;
                    default:
                        break;
                }
            }
            return cityIds;
        }

        /// <summary>
        /// Returns the oid of the first MSC whose comma-separated city list holds the city id after
        /// trimming; "0, 17,18" matches city 17. Returns an empty string when none does.
        /// </summary>
        private string GetMscOidByCityId(int cityId)
        {
            IList<CMsc> mscs = CMsc.GetMscs();
            foreach(CMsc msc in mscs)
            {
                if (msc.CityList.Split(',').Any(c => c.Trim() == cityId.ToString()))
                {
                    return msc.Oid;
                }
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Turns the collected elements into MSC oids. Element types with a related MSC use it
        /// directly. District, HP and AP elements, and a known city, go through the city-to-MSC
        /// lookup. The list is not sorted here, so only back-to-back duplicates in list order are
        /// skipped.
        /// </summary>
        private List<string> GetMscOidByNeFieldInfo(NeFieldInfo fieldinfo)
        {
            List<string> mscOids = new List<string>();
            string msc;
            if (fieldinfo.NeOids.Count == 0)
            {
                if (fieldinfo.CityId != null)
                {
                    msc = GetMscOidByCityId((int)fieldinfo.CityId);
                    if (!string.IsNullOrEmpty(msc))
                    {
                        mscOids.Add(msc);
                    }
                }
                return mscOids;
            }
            string lastNeOid = null;
            foreach (var oid in fieldinfo.NeOids)
            {
                string neOid = oid;
                if (neOid.Contains("."))
                {
                    neOid = neOid.Substring(0, neOid.IndexOf("."));
                }
                if (neOid == lastNeOid)
                    continue;
                lastNeOid = neOid;

                switch (fieldinfo.NeType)
                {
                    case NeTypes.Net:
                        // Net oids are read as city ids only when no single city is known;
                        // otherwise the known city is resolved in the fallback below.
                        if (fieldinfo.CityId == null)
                        {
                            int intoid = 0;
                            if (int.TryParse(oid, out intoid))
                            {
                                msc = GetMscOidByCityId(intoid);
                                if (!string.IsNullOrEmpty(msc))
                                {
                                    Add2ListUnique(mscOids, msc);
                                }
                            }
                        }
                        break;
                    case NeTypes.Msc:
                        Add2ListUnique(mscOids, oid);
                        break;
                    case NeTypes.District:
                        try
                        {
                            int districtId = 0;
                            if (int.TryParse(oid, out districtId))
                            {
                                District district = RNOP.UIDS.Model.Share.BaseData.District.GetById(districtId);
                                if (district != null)
                                {
                                    // The district's city is also stored on fieldinfo, so the
                                    // fallback below can use it if no MSC is found.
                                    fieldinfo.CityId = district.CityId;
                                    msc = GetMscOidByCityId(district.CityId);
                                    if (!string.IsNullOrEmpty(msc))
                                    {
                                        Add2ListUnique(mscOids, msc);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            LogHandle.Error(e);
                        }
                        break;
                    case NeTypes.Bsc:
                        CBsc bsc = CBsc.GetById(oid);
                        if (bsc != null)
                        {
                            Add2ListUnique(mscOids, bsc.RelatedMsc);
                        }
                        break;
                    case NeTypes.Bts:
                        CBts bts= CBts.GetById(oid);
                        if (bts != null)
                        {
                            Add2ListUnique(mscOids, bts.RelatedMsc);
                        }
                        break;
                    case NeTypes.Sector:
                        CSector sec= CSector.GetById(oid);
                        if (sec != null)
                        {
                            Add2ListUnique(mscOids, sec.RelatedMsc);
                        }
                        break;
                    case NeTypes.Carr:
                        CCarr carr= CCarr.GetById(oid);
                        if (carr != null)
                        {
                            Add2ListUnique(mscOids, carr.RelatedMsc);
                        }
                        break;
                    case NeTypes.HP:
                        CWlanHp hp = CWlanHp.GetById(oid);
                        if (hp != null)
                        {
                            // HP and AP elements only record their city, which the fallback below
                            // turns into an MSC.
                            fieldinfo.CityId = hp.City_id;
                        }
                        break;
                    case NeTypes.AP:
                        CWlanAp ap = CWlanAp.GetById(oid);
                        if (ap != null)
                        {
                            fieldinfo.CityId = ap.City_id;
                        }
                        break;
                    default:
                        break;
                }
            }
            // When no element gave an MSC, the city id, from the filters or stored above, picks
            // the first MSC that covers it.
            if (mscOids.Count == 0 && fieldinfo.CityId != null)
            {
                msc = GetMscOidByCityId((int)fieldinfo.CityId);
                if (!string.IsNullOrEmpty(msc))
                {
                    Add2ListUnique(mscOids, msc);
                }
            }
            return mscOids;
        }

        private string NetTimeSql(AlysTime time)
        {
            // Network-wide busy hours are the rows stored under city_id 0, limited to the
            // requested time range.
            string strBusyHourSql = "select start_time,s_hour from perf_net_1x_c_bh_3 where city_id =0 and " + time.GetTimeWhere();
            MDataTable busyHours = new MDataTable();
            AdoNetHelper.Instance.Fill(strBusyHourSql, busyHours);
            if (busyHours == null)
            {
                LogHandle.Error("没有查询到全网忙时。");
                return string.Empty;
            }
            return GetTimeSqlFormBusyDataTable(busyHours);
        }

        /// <summary>
        /// Turns busy-hour rows into one condition per day, joined with " or ". Rows are sorted by
        /// start_time and grouped by date, and each day becomes an AlysTime for that day with that
        /// day's hours. Example: day1 hour 10, day1 hour 20, day2 hour 11 gives cond(day1,[10,20])
        /// or cond(day2,[11]). No rows gives an empty string.
        /// </summary>
        private string GetTimeSqlFormBusyDataTable(MDataTable dtBusyHours)
        {
            if (dtBusyHours == null || dtBusyHours.Rows.Count == 0)
                return string.Empty;
            string str1 = string.Empty;
            dtBusyHours = dtBusyHours.Sort("start_time asc");
            // The MinValue sentinel never equals a real date, so the first row always starts a
            // group; nothing is written for the sentinel because its hour list is empty.
            DateTime dtmFlag = DateTime.MinValue.Date;
            List<uint> lstBusyHour = new List<uint>();
            foreach (DataRow dr in dtBusyHours.Rows)
            {
                DateTime dtm = DateTime.Parse(dr["start_time"].ToString()).Date;
                if (dtm != dtmFlag)
                {
                    if (lstBusyHour.Count > 0)
                    {
                        if (str1.Length > 0)
                        {
                            str1 += " or ";
                        }
                        AlysTime time = new AlysTime(dtmFlag, dtmFlag, lstBusyHour.ToArray());
                        str1 += time.GetTimeWhere();
                    }
                    dtmFlag = dtm;
                    lstBusyHour.Clear();
                }
                lstBusyHour.Add(uint.Parse(dr["s_hour"].ToString()));
            }
            // The last day's group is written after the loop because no later date change triggers
            // it.
            if (lstBusyHour.Count > 0)
            {
                if (str1.Length > 0)
                {
                    str1 += " or ";
                }
                AlysTime time = new AlysTime(dtmFlag.Date, dtmFlag.Date, lstBusyHour.ToArray());
                str1 += time.GetTimeWhere();
            }
            return str1;
        }

        private string CityTimeSql(AlysTime time, int cityId)
        {
            // Same lookup as NetTimeSql, but for rows of the given city.
            string strBusyHourSql = "select start_time,s_hour from perf_net_1x_c_bh_3 where city_id =" + cityId + " and " + time.GetTimeWhere();
            MDataTable busyHours = new MDataTable();
            AdoNetHelper.Instance.Fill(strBusyHourSql, busyHours);
            if (busyHours == null)
            {
                LogHandle.Error("没有查询到城市忙时。");
                return string.Empty;
            }
            return GetTimeSqlFormBusyDataTable(busyHours);
        }

        private string MscTimeSql(AlysTime time, string mscId)
        {
            string strBusyHourSql = 
                "select start_time,s_hour " +
                "from perf_msc_1x_c_bh_3 " +
                "where oid ='" + (mscId ?? string.Empty).Replace("'", "''") + "' and " + time.GetTimeWhere();
            MDataTable busyHours = new MDataTable();
            AdoNetHelper.Instance.Fill(strBusyHourSql, busyHours);
            if (busyHours == null)
            {
                LogHandle.Error("没有查询到MSC忙时。");
                return string.Empty;
            }
            return GetTimeSqlFormBusyDataTable(busyHours);
        }
        
        /// <summary>
        /// Runs the table's select with "where 1=2", so no rows come back but the columns carry
        /// database types. The same group by is added so that aggregate expressions stay valid.
        /// Matching result columns get these types; a column whose type cannot be changed keeps its
        /// old one.
        /// </summary>
        private void tableFormat(DataTable table, string strSql, IList<string> lstCommonField)
        {
            MDataTable t = new MDataTable();
            strSql += " where 1=2";
            if (isGroupBy)
            {
                strSql += " group by ";
                for (int j = 0; j < lstCommonField.Count; j++)
                {
                    string field = lstCommonField[j];
                    if (field.IndexOf(" as ") != -1)
                    {
                        string str = field.Substring(0, field.IndexOf(" as "));
                        if (str == "''" || str == "0")
                        {
                            continue;
                        }
                        field = str;

                    }
                    strSql += field + ",";
                }
                strSql = strSql.EndsWith("group by ") ? strSql.Replace("group by ", "") : strSql.Substring(0, strSql.Length - 1);
            }
            AdoNetHelper.Instance.Fill(strSql, t);

            if (t.Columns.Count == 0)
                return;

            foreach (DataColumn col in t.Columns)
            {
                if (table.Columns.Contains(col.ColumnName))
                {
                    try
                    {
                        table.Columns[col.ColumnName].DataType = col.DataType;
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
        }
        
        /// <summary>
        /// Sorts the requested columns. Counter columns become aliased expressions grouped by their
        /// table name (definition table plus granularity) in dicFieldForTable. Other columns become
        /// common fields selected from every table. Each column's alias is added to the result
        /// table as an untyped column, typed later by tableFormat. Columns without an alias get
        /// their field name as alias, which changes the caller's objects.
        /// </summary>
        private void SetColumn(ICollection<DataQueryColumn> columns, DataTable table, ICollection<string> lstCommonField, IDictionary<string, IList<string>> dicFieldForTable)
        {
            // Reset on each call so a group by from an earlier query does not carry over.
            isGroupBy = false;
            if (columns == null || columns.Count == 0)
            {
                throw new Exception("没有需要查询的列");
            }

            bool commonField = true;
            foreach (var column in columns)
            {
                string strFont = column.FieldName;
                PlatPmCounterDef def = null;

                if (column.IsCounterField)
                {
                    def = PlatPmCounterDef.GetById(column.FieldName);
                    // Unknown counters are skipped and get no result column.
                    if (def == null)
                        continue;
                    strFont = def.FieldName;
                }


                if (column.DbFunction != null && column.DbFunction.Name != null)
                {
                    if (column.DbFunction.Name.ToLower() != "round")
                    {
                        isGroupBy = true;
                    }
                    // Without parameters the function wraps the counter's field, for example
                    // sum(f). With parameters, each empty parameter stands for the counter field,
                    // so round with ["", "2"] gives round(f,2).
                    strFont = column.DbFunction.Name + "(";
                    if (column.DbFunction.LstPara == null || column.DbFunction.LstPara.Count == 0)
                    {
                        // A percentage counter whose formula contains '@', checked with
                        // IsCheckFormula, is computed from summed atomic fields instead of the
                        // function, and the function name built above is discarded. Example:
                        // "[A]/[B]" with fields fa and fb gives "case sum(fb) when 0 then 0 else
                        // round(sum(fa)/sum(fb),4) end", which yields 0 when the denominator is 0.
                        if (column.DbFunction.IsCheckFormula && def != null && def.UnitId == (int)PmCounterUnitTypes.PERCENT && !string.IsNullOrEmpty(def.Formula) && def.Formula.IndexOf("@") != -1)
                        {
                            string strFomu = "";
                            string formu = FormatFormula(def.Formula);
                            // Splitting on '[' leaves each piece starting with a counter id up to
                            // ']'; known ids are replaced by their field names and the '[' is put
                            // back.
                            foreach (var fomu in formu.Split('['))
                            {
                                string zb = fomu.Split(']')[0];
                                PlatPmCounterDef defzb = PlatPmCounterDef.GetById(zb);
                                if (defzb != null)
                                {
                                    strFomu += "[" + fomu.Replace(zb, defzb.FieldName);
                                }
                                else
                                {
                                    strFomu += fomu;
                                }
                            }

                            strFomu = strFomu.Replace("[", "sum(").Replace("]", ")");
                            if (strFomu.IndexOf("/") != -1)
                            {
                                strFont = "case " + strFomu.Substring(strFomu.IndexOf("/") + 1) + " when 0 then 0 else round(" + strFomu.Replace("[", "sum(").Replace("]", ")") + ",4) end";
                            }
                            else
                            {
                                strFont = "round(" + strFomu.Replace("[", "sum(").Replace("]", ")") + ",4)";
                            }
                        }
                        else
                        {
                            strFont = strFont + (def != null ? def.FieldName : column.FieldName) + ")";
                        }
                    }
                    else
                    {
                        foreach (var dft in column.DbFunction.LstPara)
                        {
                            if (string.IsNullOrEmpty(dft))
                            {
                                // An empty parameter stands for the counter's own field, so it
                                // needs a counter definition.
                                strFont = strFont + def.FieldName + ",";
                            }
                            else
                                strFont = strFont + dft + ",";
                        }

                        strFont = strFont.Substring(0, strFont.Length - 1);
                        strFont += ")";
                    }
                    if (strFont.StartsWith("avg"))
                    {
                        // avg results are rounded to GetRoundValue() places, for example
                        // round(avg(f),4) with the base value.
                        strFont = "round(" + strFont + "," + GetRoundValue() + ")";
                    }
                    if (!column.IsCounterField && string.IsNullOrEmpty(column.FieldAlias))
                    {
                        // Non-counter function columns need an alias because the function text
                        // alone would not give a usable column name.
                        column.FieldAlias = column.FieldName;
                    }
                }

                if (column.IsCounterField)
                {
                    if (!string.IsNullOrEmpty(column.FieldAlias))
                    {
                        strFont = strFont + " as \"" + column.FieldAlias + "\"";
                    }else
                    {
                        column.FieldAlias = column.FieldName;
                        strFont = strFont + " as \"" + column.FieldAlias + "\"";
                    }
                    // Counters whose definitions share a table land in one list, so one query per
                    // table selects them all.
                    string tbName =def.TableName + granularity;
                    if (!dicFieldForTable.ContainsKey(tbName))
                    {
                        dicFieldForTable.Add(tbName, new List<string>());
                    }
                    dicFieldForTable[tbName].Add(strFont);
                    commonField = false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(column.FieldAlias))
                    {
                        strFont = strFont + " as \"" + column.FieldAlias + "\"";
                    }
                    else
                    {
                        column.FieldAlias = column.FieldName;
                    }
                    lstCommonField.Add(strFont);
                    
                }
                if (!table.Columns.Contains(column.FieldAlias))
                {
                    table.Columns.Add(column.FieldAlias);
                }
            }
        }

        /// <summary>
        /// Rewrites a formula starting with "DIV" (any case) into infix form, upper-casing the
        /// whole formula. Example: "DIV([A]+[B],[C],1)*100" splits on commas into "DIV([A]+[B]",
        /// "[C]" and "1)*100", and gives "([A]+[B])/[C]*100". The formula needs at least three
        /// comma-separated parts, the third containing ')', and no other commas. Other formulas are
        /// returned unchanged.
        /// </summary>
        private static string FormatFormula(string formula)
        {
            if (!formula.ToUpper().StartsWith("DIV")) return formula;
            string strTmp = "";
            string ss = formula.ToUpper();
            string[] strfm = ss.Split(',');
            strTmp += FormatFormulaOperator(strfm[0].Replace("DIV(", ""));
            strTmp += "/";
            strTmp += FormatFormulaOperator(strfm[1]);
            strTmp += strfm[2].Split(')')[1];
            return strTmp;
        }

        /// <summary>
        /// Wraps an operand in parentheses when it refers to more than one counter. Splitting on
        /// '[' gives one more part than there are brackets, so more than 2 parts means at least two
        /// references.
        /// </summary>
        private static string FormatFormulaOperator(string formula)
        {
            if (formula.Split(new char[] { '[' }).Length > 2)
                return "(" + formula + ")";
            else
                return formula;
        }

        /// <summary>
        /// Yields each id written in square brackets, in order and with repeats, so "[a]+[b]*[a]"
        /// gives a, b, a. The character class accepts word characters and the literal '|'.
        /// </summary>
        private IEnumerable<string> ExtractCounterFromFormulaExp(string formula)
        {
            Regex reg = new Regex(@"\[([\w|\d]+)\]");
            MatchCollection matchs = reg.Matches(formula);
            foreach (Match match in matchs)
            {
                yield return match.Groups[1].Value;
            }
        }

        /// <summary>
        /// Key fields are selected from every table and joined into the merge key; the base class
        /// has none, so without an override every returned row has the same empty key.
        /// </summary>
        public virtual string[] GetKeyField()
        {
            return new string[0];
        }

        /// <summary>
        /// Decimal places used to round avg results in SetColumn.
        /// </summary>
        public virtual int GetRoundValue()
        {
            return 4;
        }
    }
}
