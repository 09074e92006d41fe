/*
 * Collects WHERE-clause pieces for a CDL query as a list of CdlQueryFilter objects and renders
 * them joined by AND. Field names, CDL ids and table names come from the CdlVendorFields instance
 * picked by vendor, version and service type in the constructor. The Add overloads append typed
 * comparisons. AddAlysTime turns an AlysTime into raw SQL text through GetAlysTimeSqlPart.
 * ToString(aliasGetter) lets each filter render itself and adds the parentheses, RelatedTableNames
 * reports the tables the stored filters touch, and Clear empties the list so the object can be
 * reused.
 */
using System;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    public class CdlQueryCondition
    {
        /// <summary>
        /// Vendor- and version-specific field map that every common-name lookup in this class goes
        /// through; it is fixed for the object's lifetime.
        /// </summary>
        private readonly CdlVendorFields fieldInfo;

        private readonly System.Collections.Generic.IList<CdlQueryFilter> conditionElements;
        
        /// <summary>
        /// Always uses the 1X field set; the other constructor takes the service type explicitly.
        /// </summary>
        [Obsolete("考虑是否需要区分1X和EVDO的CDL字段")]
        public CdlQueryCondition(int vendorId, int versionId)
        {
            fieldInfo = CdlVendorFields.GetInstance(vendorId, versionId, ServiceTypes.OneX);
            conditionElements = new System.Collections.Generic.List<CdlQueryFilter>();
        }

        public CdlQueryCondition(int vendorId, int versionId, ServiceTypes serviceType)
        {
            fieldInfo = CdlVendorFields.GetInstance(vendorId, versionId, serviceType);
            conditionElements = new System.Collections.Generic.List<CdlQueryFilter>();
        }

        #region Private Method
        //时间条件
        private string GetTimeSpanUnitSqlCode(DateTime dt, int sHour, int eHour, string fieldName, IDbSqlHelper sqlHelper)
        {
            // 时间边界(左闭右开)

            string strResult = string.Empty;
            DateTime realBegin = dt.Date.AddHours(sHour);
            DateTime realEnd = dt.Date.AddHours(eHour);
            
            strResult = " {0}>=" + sqlHelper.GetDateTimeExpression(realBegin);
            // eHour is inclusive: the upper bound is one hour past it and strict, so sHour 8 and
            // eHour 10 cover 08:00 up to but not including 11:00 of that day.
            strResult = strResult + " AND {0}<" + sqlHelper.GetDateTimeExpression(realEnd.AddHours(1.0));
            strResult = string.Format(strResult, "$(table)" + fieldName);
            return strResult;
        }

        /// <summary>
        /// Groups hours into runs of consecutive values, each as the text "begin,end"; for example
        /// {3,1,2,7} yields "1,3" and "7,7", and an empty array yields an empty list.
        /// </summary>
        private System.Collections.Generic.List<string> SortDiscreteHours(uint[] hours)
        {
            System.Collections.Generic.List<string> hourSegments = new System.Collections.Generic.List<string>(4);
            // Sorts the caller's array in place, so alysTime.Hours is left in ascending order for
            // later use, such as the IN list in GetAlysTimeSqlPart.
            Array.Sort(hours);
            string segmentPattern = "{0},{1}";
            // 100 marks that no run has started yet.
            uint blockBegin = 100u;
            uint blockEnd = 100u;
            for (int i = 0; i < hours.Length; i++)
            {
                if (blockBegin == 100)
                {
                    blockEnd = blockBegin = hours[i];
                    continue;
                }

                // Because the array is sorted the difference is never negative; a gap of more than
                // one hour closes the current run, while a repeat (difference 0) or the next hour
                // extends it.
                if (Math.Abs(hours[i] - blockEnd) > 1)
                {
                    hourSegments.Add(String.Format(segmentPattern, blockBegin, blockEnd));
                    blockBegin = blockEnd = hours[i];
                }
                else
                {
                    blockEnd = hours[i];
                }
            }
            // Emits the last open run, which the loop itself never adds.
            if (blockBegin != 100)
            {
                hourSegments.Add(String.Format(segmentPattern, blockBegin, blockEnd));
            }
            return hourSegments;
        }

        /// <summary>
        /// Returns SQL text for the period in one of three forms: an OR of per-day hour ranges, a
        /// single-day date range with an hour IN list, or the result of AlysTime.GetTimeWhere.
        /// fieldName gets the $(table) prefix here, while sHourField arrives already prefixed.
        /// </summary>
        private string GetAlysTimeSqlPart(AlysTime alysTime, string fieldName, string sHourField, IDbSqlHelper sqlHelper)
        {
            string strResult = string.Empty;
            System.Collections.Generic.List<string> hourSegments=null;
            if (alysTime.HasHours)
            {
                hourSegments = SortDiscreteHours(alysTime.Hours);
                // Counts calendar days inclusively: the same start and end day give 1 and a
                // three-day span gives 3; if EndDate precedes StartDate the count is not positive
                // and the result stays empty.
                TimeSpan timeLongth = alysTime.EndDate.Date.AddDays(1) - alysTime.StartDate.Date;

                int days = (int)timeLongth.TotalDays;
                // Caps the OR list at six ranges: 2 days with segments "8,10" and "14,14" give 4
                // ranges and use the loop below, while 3 days with 3 segments give 9 and take this
                // branch.
                if (days * hourSegments.Count > 6)
                {
                    // For a single day the hour column is matched against an IN list of the sorted
                    // hours instead of time ranges.
                    if (alysTime.StartDate.Date==alysTime.EndDate.Date)
                    {
                        strResult =" {0}>="+sqlHelper.GetDateExpression(alysTime.EndDate.Date);
                        strResult = strResult + " AND {0}<" + sqlHelper.GetDateExpression(alysTime.EndDate.Date.AddDays(1.0));
                        strResult = strResult +" AND {1} IN ("+BasicOperatorHelper.ArrayToSplitedString(alysTime.Hours,",")+")";
                        
                        strResult = string.Format(strResult, "$(table)" + fieldName, sHourField);

                        return strResult;
                    }
                    // Writes to the caller's AlysTime, so the flag stays false after this call.
                    alysTime.EndDateTimeInclusive = false;
                    strResult = alysTime.GetTimeWhere(sHourField, "$(table)" + fieldName, "$(table)" + fieldName);
                    
                    return strResult;
                }

                // Each day contributes one range per segment, joined by " or " without outer
                // parentheses; ToString adds them once other filters are present.
                for (int statDay = 0; statDay < days; statDay++)
                {
                    DateTime dt = alysTime.StartDate.Date.AddDays(statDay);

                    foreach (string segment in hourSegments)
                    {
                        if (strResult.Length>0)
                        {
                            strResult += " or ";
                        }
                        var hours=segment.Split(new []{','});

                        int shour=int.Parse(hours[0]);
                        int ehour = int.Parse(hours[1]);
                        strResult += GetTimeSpanUnitSqlCode(dt, shour, ehour, fieldName, sqlHelper);
                    }
                }

            }
            else
            {
                // Without hour selection the whole period goes to GetTimeWhere, with
                // EndDateTimeInclusive set to false as in the branch above.
                alysTime.EndDateTimeInclusive = false;
                strResult = alysTime.GetTimeWhere(sHourField, "$(table)" + fieldName, "$(table)" + fieldName);
            }

            return strResult;
        }
        #endregion

        public void AddAlysTime(AlysTime alysTime)
        {
            

            // Only the hour column gets the $(table) prefix here; GetAlysTimeSqlPart adds it to
            // the time column itself.
            string shourFieldName = "$(table)" + fieldInfo.GetCounterDefByCommonName("s_hour").FieldName;
            string timeFieldName = fieldInfo.GetCounterDefByCommonName("call_start_time").FieldName;

            string strT = null;
            IDbSqlHelper sqlHelper = ServiceLocator.GetInstance<IDatabase>().SqlHelper;
            //根据实际需要生成合适的统计语句。即当时间连续并且时分段完整的情况下，生成类似[EventTime]>=CAST('2010-01-01 15:00:00' AS DATETIME) AND [EventTime]<=CAST('2010-01-10 17:00:00' AS DATETIME)
            //当时间不连续，或者时分段不完整的情况下，那么生成适当的where类容
            strT = GetAlysTimeSqlPart(alysTime, timeFieldName, shourFieldName, sqlHelper);

            
            // The raw-SQL filter is tied to the call_start_time counter definition, so
            // RelatedTableNames includes that column's table.
            CdlCounterDef s_hourDef=fieldInfo.GetCounterDefByCommonName("call_start_time");
            CdlQueryFilter newElement = new CdlQueryFilter(strT, s_hourDef);
            conditionElements.Add(newElement);
        }

        /// <summary>
        /// Builds the same time SQL as the overload above but ties the filter to the counter
        /// definition with CDL id counterId, so RelatedTableNames reports that counter's table
        /// instead.
        /// </summary>
        public void AddAlysTime(AlysTime alysTime, string counterId)
        {
            string shourFieldName = "$(table)" + fieldInfo.GetCounterDefByCommonName("s_hour").FieldName;
            string timeFieldName = fieldInfo.GetCounterDefByCommonName("call_start_time").FieldName;

            string strT = null;
            IDbSqlHelper sqlHelper = ServiceLocator.GetInstance<IDatabase>().SqlHelper;
            //根据实际需要生成合适的统计语句。即当时间连续并且时分段完整的情况下，生成类似[EventTime]>=CAST('2010-01-01 15:00:00' AS DATETIME) AND [EventTime]<=CAST('2010-01-10 17:00:00' AS DATETIME)
            //当时间不连续，或者时分段不完整的情况下，那么生成适当的where类容

            strT = GetAlysTimeSqlPart(alysTime, timeFieldName, shourFieldName, sqlHelper);
            CdlCounterDef s_hourDef = fieldInfo.GetCounterDefByCdlId(counterId);
            CdlQueryFilter newElement = new CdlQueryFilter(strT, s_hourDef);
            conditionElements.Add(newElement);
        }
        
        /// <summary>
        /// Resolves the common name to its CDL id and stores an In filter holding the values array.
        /// </summary>
        public void AddInSetExpression<T>(string commonFieldName, params T[] values)
        {
            string strCol = fieldInfo.GetCounterDefByCommonName(commonFieldName).CdlId;
            CdlQueryFilter newElement =
                new CdlQueryFilter(strCol, ConditionOp.In, values);
            Add(newElement);
        }

        public void Add(string commonFieldName, object value)
        {
            Add(commonFieldName, ConditionOp.EqualTo, value);
        }
        public void AddCounterId(string counterId, object value)
        {
            AddCounterId(counterId, ConditionOp.EqualTo, value);
        }
        public void Add(string commonFieldName, ConditionOp op, object value)
        {
            // Interval operators are rejected before the field lookup, so they throw
            // ArgumentException even for an unknown field name; they go through the two-value
            // overload.
            switch (op)
            {
                case ConditionOp.ClosedInterval:
                case ConditionOp.OpenInterval:
                case ConditionOp.OpenCloseInterval:
                case ConditionOp.CloseOpenInterval:
                    throw new ArgumentException("Operator '" + Enum.GetName(typeof(ConditionOp), op) + "' needs 2 values.", "op");
            }
            string strCol = fieldInfo.GetCounterDefByCommonName(commonFieldName).CdlId;

            CdlQueryFilter newElement = new CdlQueryFilter(strCol, op, value);
            Add(newElement);
        }

        public void AddCounterId(string counterId, ConditionOp op, object value)
        {
            switch (op)
            {
                case ConditionOp.ClosedInterval:
                case ConditionOp.OpenInterval:
                case ConditionOp.OpenCloseInterval:
                case ConditionOp.CloseOpenInterval:
                    throw new ArgumentException("Operator '" + Enum.GetName(typeof(ConditionOp), op) + "' needs 2 values.", "op");
            }

            CdlQueryFilter newElement = new CdlQueryFilter(counterId, op, value);
            Add(newElement);
        }

        /// <summary>
        /// Accepts only the four interval operators; any other operator throws ArgumentException
        /// before the field is looked up.
        /// </summary>
        public void Add(string commonFieldName, ConditionOp op, object value1, object value2)
        {
            switch (op)
            {
                case ConditionOp.ClosedInterval:
                case ConditionOp.OpenInterval:
                case ConditionOp.OpenCloseInterval:
                case ConditionOp.CloseOpenInterval:
                    // op are right
                    break;
                default:
                    throw new ArgumentException("Operator '" + Enum.GetName(typeof(ConditionOp), op) + "' dose not take 2 values.", "op");
            }
            string strCol = fieldInfo.GetCounterDefByCommonName(commonFieldName).CdlId;

            CdlQueryFilter newElement = new CdlQueryFilter(strCol, op, value1, value2);
            Add(newElement);
        }

        public void Add(CdlQueryFilter filter)
        {
            conditionElements.Add(filter);
        }

        public void Add(CdlQueryFilter[] filters)
        {
            foreach (var filter in filters)
            {
                Add(filter);
            }
        }
        
        [Obsolete("Switch to CdlQuerySqlBuilder.AddOidJoinTable")]
        public void AddRelatedTable(string strTableName1,string strTableName2,string col1,string col2)
        {
            // Stores a raw equality join such as "t1.c1=t2.c2 " with no counter definition, so
            // neither table appears in RelatedTableNames.
            CdlQueryFilter filter = new CdlQueryFilter(strTableName1+"."+col1+"="+strTableName2+"."+col2+" ", null);
            conditionElements.Add(filter);
        }

        public void Clear()
        {
            conditionElements.Clear();
        }

        /// <summary>
        /// Builds a new list on each read: the distinct table names of the filters' counter
        /// definitions in first-seen order, skipping raw filters that have none.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> RelatedTableNames
        {
            get
            {
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
                foreach (var element in conditionElements)
                {
                    if (element.CounterDef == null) continue;
                    if(!names.Contains(element.CounterDef.TableName))names.Add(element.CounterDef.TableName);
                }
                return names;
            }
        }

        /// <summary>
        /// Joins the filters on new lines with AND, each rendered by the filter with aliasGetter.
        /// One filter comes back bare, two give "( F1 )" then "AND ( F2 )", and no filters give an
        /// empty string.
        /// </summary>
        public string ToString(GetTableAlias aliasGetter)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            bool hasMultiElements = conditionElements.Count > 0 ? true : false;
            bool isFirst = true;
            foreach (CdlQueryFilter filter in conditionElements)
            {
                if (sb.Length > 0)
                {
                    // On reaching the second filter, the first one already in the builder is
                    // wrapped in parentheses once; isFirst then stays false for the rest.
                    if (hasMultiElements && isFirst)
                    {
                        sb.Insert(0, "( ");
                        sb.Append(" )");
                    }
                    isFirst = false;
                    sb.AppendLine();
                    sb.Append("AND ( ");
                }
                sb.Append(filter.ToString(aliasGetter));
                // Closes the "AND ( " opened above; the first filter never gets it here.
                if(!isFirst)sb.Append(" )");
            }
            return sb.ToString();
        }
    }
}
