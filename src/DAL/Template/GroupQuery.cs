/*
 * Builds template performance queries and post-processes their result tables. GetTemplateData is
 * the main path. It merges default element fields, resolves the element table for the region, and
 * splits "|avg" ratio counters into their summed components. It then turns the filter expression
 * into a where clause, runs PmQuery, re-checks type-3 counter conditions row by row in memory, and
 * joins PM rows to element rows in BuildResult, optionally adding a summary row. As an instance,
 * the class wraps one table and serves as the evaluator's variable context. GroupResult recomputes
 * division-formula counters, and Get reads cells through the shared row cursor idx.
 */
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Evaluator;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.Share.Utils;
using RNOP.UIDS.Utils.Logger;
using log4net;

namespace RNOP.UIDS.CDMA.DAL.Template
{

    /// <summary>
    /// 聚合查询的文法处理分析类
    /// </summary>
    class GroupQuery : MetarExpression.IMContext, Evaluator.IContext
    {
        private static readonly ILog logger = Logger.GetLogger(typeof(GroupQuery));

        /// <summary>
        /// The table that GroupResult rewrites in place and that Has and Get read variable values
        /// from.
        /// </summary>
        MDataTable currentTable;//当前反式表

        /// <summary>
        /// 构建方法里面初始化中间结果
        /// </summary>
        /// <param name="table">表格</param>
        public GroupQuery(MDataTable table)
        {
            currentTable = table;
        }

        /// <summary>
        /// Row cursor shared by GroupResult and Get. GroupResult resets it to 0 per field and
        /// advances it once per row, so Get reads the row currently being recomputed.
        /// </summary>
        int idx = 0;

        /// <summary>
        /// 处理结果集，解英为中，并添加系统定义的基本字段
        /// </summary>
        /// <param name="fieldsResult"></param>
        /// <returns></returns>
        internal static Result BuildReuslt(Result fieldsResult)
        {

            // A null argument is returned unchanged. A null display list is also left as is.
            if (fieldsResult != null)
            {
                // A fresh list is filled in order and then replaces the original, so added
                // component fields sit just before the ratio they belong to.
                List<string> displayFields=new List<string>();
                if (fieldsResult.displayFields != null)
                {

                    //先判断是否有需要特殊化防舍的结果集
                    foreach (string displayField in fieldsResult.displayFields)
                    {
                        // Only counters whose id starts with "MC" (any case) and that end exactly
                        // with lowercase "|avg" are expanded. For example, "MC100|avg" qualifies,
                        // but "MC100|sum" is copied unchanged.
                        if (displayField.ToUpper().StartsWith("MC") && displayField.EndsWith("|avg"))
                        {
                            string[] arytempfield= displayField.Split('|');
                            // A value such as "MC1|x|avg" splits into three parts and is copied
                            // through without expansion.
                            if (arytempfield.Length == 2)
                            {
                                // For "MC100|avg" with formula div([MC1],[MC2]), where neither
                                // component is itself a division, this yields MC1 and MC2. The
                                // list then becomes "MC1|sum", "MC2|sum", "MC100|avg".
                                string[] arysum = GetCounter(arytempfield[0]);
                                foreach (string tempsum in arysum)
                                {
                                    // A component "|sum" entry is skipped when an earlier
                                    // expansion already added it. This check does not compare
                                    // against display fields that are copied later.
                                    if (!displayFields.Contains(tempsum + "|sum"))
                                        displayFields.Add(tempsum + "|sum");
                                }
                                displayFields.Add(displayField);

                            }
                            else
                            {
                                displayFields.Add(displayField);
                            }
                        }
                        else
                        {
                            displayFields.Add(displayField);
                        }
                    }
                    // The caller's Result object is modified in place and also returned.
                    fieldsResult.displayFields = displayFields;//处理完成之后进行替代
                }
            }
            return fieldsResult;
        }
        //递归获取比率类型的性能指标构成指标
        internal static string[] GetCounter(string counterId)
        {
            string TempFormat = string.Empty;

            // An unknown counter id yields an empty array, so the caller adds nothing for it.
            PlatPmCounterDef tempPmCounter = PlatPmCounterDef.GetById(counterId);
            if (tempPmCounter != null)
            {
                TempFormat = tempPmCounter.Formula;
            }
            else { return new string[] { }; }
            // Only formulas whose trimmed text begins with "div" are broken down. Any other
            // formula, or an empty one, returns an empty array.
            if (!string.IsNullOrEmpty(TempFormat) && TempFormat.Trim().StartsWith("div"))
            {
                //如果是除法定义则进行递归调用
                List<string> counters = new List<string>();
                // Every "MC" followed by digits in the formula is taken as a component id, in
                // order of appearance.
                Regex regex = new Regex("MC[0-9]*");
                MatchCollection matches = regex.Matches(TempFormat);
                foreach (Match match in matches)
                {
                    //去掉[]
                    string field = match.Value.Replace("[", string.Empty).Replace("]", string.Empty);
                    // Only the matched id itself is deduplicated. Components returned by the
                    // recursive call are appended without a check.
                    if (!counters.Contains(field))
                    {
                        //递归获取
                        counters.AddRange(GetCounter(field));
                        counters.Add(field);
                    }
                }
                return counters.ToArray();

            }
            else return new string[] { };
        }
        /// <summary>
        /// 处理区域表达式数据
        /// </summary>
        /// <param name="perfExpression"></param>
        /// <returns></returns>
        private static string ExpressionParse(PerfExpression perfExpression, List<string> customCounters, List<string> regionCounters)
        {
            // The caller must pass its own lists to receive the collected ids. A null argument
            // only gets a local list the caller never sees. Lists that are passed in are cleared
            // first.
            if (customCounters == null)
            {
                customCounters = new List<string>();
            }
            else customCounters.Clear();
            if (regionCounters == null)
            {
                regionCounters = new List<string>();
            }
            else regionCounters.Clear();


            StringBuilder sb = new StringBuilder(100);
            string structLogical = string.Empty;
            string expressionLogical = string.Empty;
            if (perfExpression != null)
            {
                if (perfExpression.expressionStruct != null)
                {
                    foreach (ExpressionStruct expStruct in perfExpression.expressionStruct)
                    {
                        if (expStruct.perfES != null)
                            if (expStruct.perfES.Length > 0)
                            {
                                // Initial capacity is a size hint of 20 characters per condition.
                                StringBuilder sbstruct = new StringBuilder(expStruct.perfES.Length * 20);
                                foreach (PerfExpStruct pExpStruct in expStruct.perfES)
                                {
                                    PlatPmCounterDef temppmcounter = PlatPmCounterDef.GetById(pExpStruct.field);
                                    // Conditions on unknown counters are dropped entirely,
                                    // including their nextLogic, so the next known condition joins
                                    // with the connector of the last known one.
                                    if (temppmcounter == null)
                                    {
                                    }
                                    else
                                    {
                                        // Each condition after the first in a group is prefixed
                                        // with the connector stored from the previous condition.
                                        if (structLogical.Length > 0)
                                        {
                                            sbstruct.AppendFormat(" {0} ", structLogical);
                                        }
                                        // Type-3 counters are replaced with the always-true " 1=1
                                        // " so the clause stays well formed. Their real condition
                                        // is re-checked later in memory by GetTemplateData.
                                        if (temppmcounter.CounterType == 3)
                                        {
                                            sbstruct.Append(" 1=1 ");
                                            customCounters.Add(temppmcounter.CounterId);
                                        }
                                        else
                                        {
                                            regionCounters.Add(temppmcounter.CounterId);
                                            // Other counters become " @FieldName@ op value$ ",
                                            // using the counter's FieldName rather than its id.
                                            // For example, " @f1@ > 5$ ".
                                            sbstruct.AppendFormat(" @{0}@ {1} {2}$ ", temppmcounter.FieldName, pExpStruct.operatorString, pExpStruct.operatorValue);

                                        }
                                        structLogical = pExpStruct.nextLogic;
                                    }
                                }
                                // The connector is reset so the first condition of the next group
                                // has no leading logic word.
                                structLogical = string.Empty;
                                if (sbstruct.Length > 0)
                                {
                                    // Each non-empty group is wrapped in parentheses after the
                                    // previous group's connector. The first group has an empty
                                    // connector, giving "  (  @f1@ > 5$  AND  @f2@ < 3$  ) ", and
                                    // a second group joined by OR is appended as " OR ( ... ) ".
                                    sb.AppendFormat(" {1} ( {0} ) ", sbstruct, expressionLogical);
                                }

                                // This is set even when the group produced no text, so an empty
                                // group still passes its connector on to the next group.
                                expressionLogical = expStruct.nextLogic;
                            }

                    }
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 判断自定义指标的逐行校验方法
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="expFormat"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private static bool CalcExpressionRowByRow(MetarExpression.Expression expression, string expFormat, DataRow row)
        {
            // Placeholders are "@" around an id of "MC" followed by C or digits, matched in any
            // case. This is the CounterId form produced by ExpressionParseForCalc.
            Regex r = new Regex(@"\@(MC[C0-9]+)\@", RegexOptions.IgnoreCase);
            MatchCollection matches = r.Matches(expFormat);
            foreach (Match match in matches)
            {
                // Each placeholder is replaced with the row's value, or with the word null for
                // DBNull. The row must contain a column for every referenced id, or the indexer
                // throws.
                expFormat=expFormat.Replace(match.Value, row[match.Groups[1].Value] is DBNull ? "null" : row[match.Groups[1].Value].ToString());
            }


            // A DBNull result counts as a failed condition. Any other result must read as a
            // boolean string for bool.Parse to succeed.
            object oResult = expression.Compute(expFormat);
            //空值参与的条件不成立
            return !(oResult is DBNull) && bool.Parse(oResult.ToString());
        }
        /// <summary>
        /// 处理区域表达式数据
        /// </summary>
        /// <param name="perfExpression"></param>
        /// <returns></returns>
        private static string ExpressionParseForCalc(PerfExpression perfExpression)
        {
            // Follows the same grouping and connector rules as ExpressionParse, with two
            // differences. Every known counter, type 3 included, becomes a condition, and
            // placeholders use CounterId without the trailing "$".
            StringBuilder sb = new StringBuilder(100);
            string structLogical = string.Empty;
            string expressionLogical = string.Empty;
            if (perfExpression != null)
            {
                if (perfExpression.expressionStruct != null)
                {
                    foreach (ExpressionStruct expStruct in perfExpression.expressionStruct)
                    {
                        if (expStruct.perfES != null)
                            if (expStruct.perfES.Length > 0)
                            {
                                StringBuilder sbstruct = new StringBuilder(expStruct.perfES.Length * 20);
                                foreach (PerfExpStruct pExpStruct in expStruct.perfES)
                                {
                                    PlatPmCounterDef temppmcounter = PlatPmCounterDef.GetById(pExpStruct.field);
                                    if (temppmcounter == null)
                                    {
                                    }
                                    else
                                    {
                                        if (structLogical.Length > 0)
                                        {
                                            sbstruct.AppendFormat(" {0} ", structLogical);
                                        }
                                        // For example, " @MC1@ > 5 " is produced, which
                                        // CalcExpressionRowByRow later fills with the row's MC1
                                        // value.
                                        sbstruct.AppendFormat(" @{0}@ {1} {2} ", temppmcounter.CounterId, pExpStruct.operatorString, pExpStruct.operatorValue);
                                        structLogical = pExpStruct.nextLogic;
                                    }

                                }
                                structLogical = string.Empty;
                                if (sbstruct.Length > 0)
                                {
                                    sb.AppendFormat(" {1} ( {0} ) ", sbstruct, expressionLogical);
                                }

                                expressionLogical = expStruct.nextLogic;
                            }

                    }
                }
            }
            // Uppercase AND and OR are replaced throughout the whole string to give the
            // evaluator's operators. Lowercase forms are left as they are.
            return sb.ToString().Replace("AND", "&&").Replace("OR", "||");
        }


        /// <summary>
        /// 获取模板的查询结果，city传入除空的话为全网，否则调用该方法之前首先判断范围分析类型是否有效
        /// </summary>
        /// <param name="_as"></param>
        /// <param name="region"></param>
        /// <param name="perfExpressionStruct"></param>
        /// <param name="fieldsResult"></param>
        /// <param name="time"></param>
        /// <param name="addGroupRow"></param>
        /// <returns></returns>
        public static MDataTable GetTemplateData(AnalysisModle _as, Region region, PerfExpression perfExpressionStruct, Result fieldsResult, AlysTime time, bool addGroupRow, string perfDataGrading)
        {
            // Start mark for the timing written to the debug log. It is reset after each phase.
            DateTime dt = DateTime.Now;

            // A null analysis model makes the method return null rather than an empty table.
            if (_as != null)
            {
                //预处理结果集
                string defaultElementFields = _as.DefaultElementFields;
                // Each comma-separated default element field is added to the requested element
                // fields when no trimmed match exists. The untrimmed text is what gets added.
                string[] eFieldAry = defaultElementFields.Split(',');
                foreach (string tempElementField in eFieldAry)
                {
                    string elementField = tempElementField;
                    bool hasTheField = false;
                    foreach (string sField in fieldsResult.elementFields)
                    {
                        if (elementField.Trim() == sField.Trim())
                        {
                            hasTheField = true;
                            break;
                        }
                    }
                    if (!hasTheField)
                        fieldsResult.elementFields.Add(elementField);
                }



                // A null table means the region could not be resolved. A table with no rows only
                // logs a warning, and the query still runs with an empty id filter.
                MDataTable elementTable = TemplateParse.RegionParse(region, _as);
                if (elementTable == null)
                    logger.Warn("[GetTemplateData] 根据配置范围获取从内存过滤网元对象的结果表出错。范围条件为：\n\r城市："
                        + BasicOperatorHelper.ArrayToSplitedString(region.cities, ",") + "\n\r行政区："
                        + BasicOperatorHelper.ArrayToSplitedString(region.districtList, ","));
                else if (elementTable.Rows.Count == 0)
                {
                    logger.Warn("[GetTemplateData] 没有找到配置的范围对象对应的网元对象。");
                }
                logger.Debug("过滤元素表结束：" + (DateTime.Now - dt));
                dt = DateTime.Now;

                PmQuery pmQuery;

                // perfDataGrading must not be null, because Trim is called on it.
                perfDataGrading = perfDataGrading.Trim();

                // A busy-hour PM table takes precedence over the grading. Otherwise hour, day,
                // week and month select the "_3", "_8", "_9" and "_A" suffixes, and any other
                // grading uses the parameterless PmQuery.
                if (_as.PMTablename.EndsWith("_bh_3"))
                    pmQuery = new PmQuery("_bh_3");
                else if (perfDataGrading == "时")
                {
                    pmQuery = new PmQuery("_3");
                }
                else if (perfDataGrading == "天")
                {
                    pmQuery = new PmQuery("_8");
                }
                else if (perfDataGrading == "周")
                {
                    pmQuery = new PmQuery("_9");
                }
                else if (perfDataGrading == "月")
                {
                    pmQuery = new PmQuery("_A");

                }
                else
                {
                    pmQuery = new PmQuery();
                }

                List<DataQueryColumn> columns = new List<DataQueryColumn>(4);
                // The element key column named by ElementPmConstraints is read from every element
                // row to restrict the PM query to those elements.
                string[] ids = new string[elementTable == null ? 0 : elementTable.Rows.Count];
                int pos = 0;
                if (elementTable != null)
                    foreach (DataRow dr in elementTable.Rows)
                    {
                        ids[pos++] = dr[_as.ElementPmConstraints].ToString();
                    }
                List<DataQueryFilter> filterValues = new List<DataQueryFilter>();
                filterValues.Add(new DataQueryFilter("start_time", time));
                filterValues.Add(new DataQueryFilter(_as.ElementPmConstraints, ids));




                string orderby = string.Empty;
                // This check comes after the filters are built. An unresolved element table ends
                // with an empty MDataTable, not null.
                if (elementTable == null)
                {
                    logger.Warn("查询了不支持的级别");
                    return new MDataTable();
                }


                //对传入的Result结果集进行预处理，将【比率】指标全部拆分为【除数】与【被除数】
                //如果指标为空忽略不处理
                //构建返回结果 
                fieldsResult = BuildReuslt(fieldsResult);

                //处理过滤条件
                List<string> customCounters = new List<string>();
                List<string> regionCounters = new List<string>();
                // templateWhere holds placeholders and "$" marks for PmQuery to resolve.
                // customCounters and regionCounters receive the ids of the type-3 and other
                // counters in the filter.
                string templateWhere = ExpressionParse(perfExpressionStruct, customCounters, regionCounters);
                //处理忙时指标
                if (_as.PMTablename.EndsWith("_bh_3"))
                {
                    // Busy-hour tables also return the busy flag column.
                    columns.Add(new DataQueryColumn("busy_flag", "忙时"));

                }
                columns.Add(new DataQueryColumn("start_time", false));
                columns.Add(new DataQueryColumn(_as.ElementPmConstraints, false));
                // Collects ids of counters already requested for display, so extra filter columns
                // are not requested twice.
                List<string> ackvice = new List<string>(10);

                //包含结果集中指标
                if (fieldsResult != null)
                {
                    if (fieldsResult.displayFields != null)
                    {
                        foreach (string displayField in fieldsResult.displayFields)
                        {
                            string field = displayField;

                            // The text before '|' is the counter id. The aggregation suffix is not
                            // used when selecting columns.
                            string[] fields = field.Split('|');
                            PlatPmCounterDef pmcounter;
                            pmcounter = PlatPmCounterDef.GetById(fields[0]);
                            if (pmcounter != null)
                            {
                                ackvice.Add(pmcounter.CounterId);
                                columns.Add(new DataQueryColumn(pmcounter.CounterId, true));
                            }
                        }
                    }
                }
                //自定义计算指标
                List<string> viceList = new List<string>(2);
                // Custom counters that are not displayed are still fetched, because their
                // conditions are checked in memory. They are also recorded in viceList for removal
                // afterwards.
                foreach (string customCounter in customCounters)
                {
                    if (!ackvice.Contains(customCounter))
                    {
                        columns.Add(new DataQueryColumn(customCounter, true));
                        viceList.Add(customCounter);
                    }
                }

                //oracle 在组织sql语句时，如果出现即不是消息量也不是PM指标，而是结果集中的特殊指标时那么将这些指标进行拼接

                if (customCounters.Count > 0)
                {

                    // When any custom counter exists, the whole filter is re-evaluated in memory
                    // by id, so region counters must be fetched as well. Undisplayed ones are
                    // added to viceList too.
                    foreach (string customCounter in regionCounters)
                    {
                        string field = customCounter;
                        if (!ackvice.Contains(field))
                        {
                            //oracle 在组织sql语句时，如果出现即不是消息量也不是PM指标，而是结果集中的特殊指标时那么将这些指标进行拼接
                            columns.Add(new DataQueryColumn(field, true));
                            viceList.Add(field);
                        }
                    }
                }

                // The PM query applies the start time, the element ids and the where clause, in
                // which custom conditions are still always true.
                MDataTable table = pmQuery.GetResult(columns.ToArray(), filterValues.ToArray(), templateWhere);
                logger.Debug("查询数据结束：" + (DateTime.Now - dt));
                //进一步处理指标，将自定义维度的指标结果集清走
                if (customCounters.Count > 0 && table != null)
                {

                    //针对非null非求和的指标，逐行进行判断，不满足条件的从结果集中进行删除
                    MetarExpression.MFunctionManager funcMag = new MetarExpression.MFunctionManager();
                    // The evaluator's functions are loaded from a relative configuration path
                    // before any row is computed.
                    MetarExpression.Expression expression = new MetarExpression.Expression(funcMag);
                    expression.Init("data\\config\\AutoMonitorFunctionCfg.xml");

                    // The in-memory form references every filtered counter by CounterId, matching
                    // the column names requested above.
                    string expFormat = GroupQuery.ExpressionParseForCalc(perfExpressionStruct);

                    // The index advances only when a row is kept, because RemoveAt shifts the next
                    // row into the current position.
                    for (int i = 0; i < table.Rows.Count; )
                    {
                        bool result = CalcExpressionRowByRow(expression, expFormat, table.Rows[i]);
                        if (!result)
                        {
                            table.Rows.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                    //添加自定义维度的清除机制，逐项
                    foreach (string field in viceList)
                    {
                        // Helper columns are removed so that only the requested columns reach
                        // BuildResult.
                        string tempfiield = field;
                        if (table.Columns.Contains(tempfiield))
                        {
                            table.Columns.Remove(tempfiield);
                        }
                    }
                }


                // When no custom counter exists, the PM table is passed on as returned, and it may
                // be null.
                return BuildResult(_as, fieldsResult, elementTable, table, addGroupRow);
            }
            return null;
        }

        private static MDataTable BuildResult(AnalysisModle _as, Result fieldsResult, DataTable elementTable, DataTable table, bool addGroupRow)
        {
            DateTime dt = DateTime.Now;
            // Result columns are start_time first, then element fields found in the element table,
            // then every PM column not already present.
            MDataTable resultTable = new MDataTable();
            resultTable.Columns.Add(new DataColumn("start_time", typeof(DateTime)));
            foreach (string field in fieldsResult.elementFields)
            {
                if (!string.IsNullOrEmpty(field.Trim()))
                {
                    string temp = field;

                    // A "|group" suffix is stripped, so "city|group" becomes the element column
                    // "city".
                    if (temp.EndsWith("|group"))
                        temp = temp.Split('|')[0];

                    // Element fields that are not columns of the element table are dropped.
                    // Duplicates are added only once.
                    if (elementTable.Columns.Contains(temp))
                    {
                        if (!resultTable.Columns.Contains(temp))
                        {
                            resultTable.Columns.Add(new DataColumn(temp, elementTable.Columns[temp].DataType));
                        }

                    }
                }
            }

            // A PM column that shares a name with an element field keeps the element column's
            // type, and its values come from the PM row below.
            foreach (DataColumn pmColumn in table.Columns)
            {
                if (!resultTable.Columns.Contains(pmColumn.ColumnName))
                {
                    resultTable.Columns.Add(new DataColumn(pmColumn.ColumnName, pmColumn.DataType));
                }

            }
            // Without the key column in the PM table, the join cannot be made and the result has
            // columns but no rows.
            if (table.Columns.Contains(_as.ElementPmConstraints))
            {
                foreach (DataRow elementRow in elementTable.Rows)
                {
                    // Single quotes in the key are doubled to escape them in the DataTable filter.
                    // Elements with no PM rows produce no output rows, and output follows
                    // element-table order.
                    DataRow[] rows = table.Select(_as.ElementPmConstraints + "='" + elementRow[_as.ElementPmConstraints].ToString().Replace("'", "''") + "'");
                    foreach (DataRow row in rows)
                    {
                        DataRow newRow = resultTable.NewRow();
                        foreach (DataColumn column in resultTable.Columns)
                        {
                            // Columns present in the PM table take the PM row's value, and all
                            // others come from the element row. Every non-PM column was taken from
                            // the element table, so the lookup always finds it.
                            newRow[column.ColumnName] = table.Columns.Contains(column.ColumnName) ? row[column.ColumnName] : elementRow[column.ColumnName];
                        }
                        resultTable.Rows.Add(newRow);
                    }
                }

                //添加汇总行处理
                List<BaseObject> boitems = new List<BaseObject>();
                // Aggregates are computed before the summary row is added, so they cover only the
                // detail rows.
                if (addGroupRow)
                {

                    foreach (CustomField field in fieldsResult.customFieldSet)
                    {
                        if (resultTable.Columns.Contains(field.field))
                        {
                            // The stat type is matched in lowercase. It accepts the English name,
                            // the Chinese label or the digits 1 to 4 for sum, average, minimum and
                            // maximum. Other values add nothing.
                            switch (field.statType.ToLower())
                            {
                                case "sum":
                                case "求和":
                                case "1":
                                    boitems.Add(new BaseObject(field.field, resultTable.Sum(new string[] { field.field }, "").GetValue(0)));
                                    break;
                                case "avg":
                                case "求平均":
                                case "2":
                                    // Averages are rounded to 4 decimal places. Sum, min and max
                                    // are stored as returned.
                                    object[] results = resultTable.Avg(new string[] { field.field }, "");
                                    if (results.Length > 0)
                                        boitems.Add(new BaseObject(field.field, Math.Round(double.Parse(results[0].ToString()), 4)));
                                    break;
                                case "min":
                                case "最小值":
                                case "3":
                                    boitems.Add(new BaseObject(field.field, resultTable.Min(new string[] { field.field }, "").GetValue(0)));
                                    break;
                                case "max":
                                case "最大值":
                                case "4":
                                    boitems.Add(new BaseObject(field.field, resultTable.Max(new string[] { field.field }, "").GetValue(0)));
                                    break;
                            }
                        }
                    }
                }
                // The summary row is added only when at least one aggregate was produced. Entries
                // with a null value leave their cell empty.
                if (boitems.Count > 0)
                {
                    DataRow targetRow = resultTable.NewRow();
                    foreach (BaseObject boitem in boitems)
                    {
                        if (boitem.ObjectKey != null)
                        {
                            targetRow[boitem.ObjectName] = boitem.ObjectKey;
                        }
                    }
                    // The name column, in either spelling, is labelled with the summary label so
                    // the total row can be identified.
                    if (targetRow.Table.Columns.Contains("lcname")) targetRow["lcname"] = "汇总";
                    if (targetRow.Table.Columns.Contains("lc_name")) targetRow["lc_name"] = "汇总";
                    resultTable.Rows.Add(targetRow);
                }
            }
            else
            {
                // A missing key column is logged as a configuration problem, and the unjoined
                // result table is still formatted and returned.
                LogHandle.Warn("查询过程出现异常，没有找到配置的关联值，出现这种情况的最常见原因是模板配置不正确，请检查模板配置。");
            }
            LogHandle.Debug("构造结果表结束：" + (DateTime.Now - dt));
            // The result is always passed through TableFormat with the element table's name for
            // captions.
            return TableFormat(resultTable, _as.ElementTtablename);
        }

        /// <summary>
        /// 表格格式化
        /// </summary>
        /// <param name="dataTable"></param>
        public static MDataTable TableFormat(MDataTable dataTable, string tableName)
        {

            if (dataTable != null)
            {
                // Captions are first set from the table name. Qualifying counter columns are then
                // overridden with the counter's LcName.
                dataTable.SetupCaptions(tableName);
                foreach (DataColumn column in dataTable.Columns)
                {
                    // The name must start with "MC" and contain a 'C' at index 3 or later. For
                    // example, "MC100" has its last C at index 1 and is skipped, while "MC1C2" has
                    // it at index 3 and is looked up.
                    if (column.ColumnName.ToUpper().StartsWith("MC") && column.ColumnName.ToUpper().LastIndexOf('C') > 2)
                    {
                        PlatPmCounterDef pmcounter = PlatPmCounterDef.GetById(column.ColumnName);
                        if (pmcounter != null)
                        {
                            column.Caption = pmcounter.LcName;
                        }
                    }
                }
            }
            // This step runs even when dataTable is null, so the final formatting decides what a
            // null table becomes.
            ITablesManager _tablesManager = new TablesManagerImpl();
            return _tablesManager.TableFormat(dataTable);
        }

        /// <summary>
        /// 对表格数据进行聚合操作
        /// </summary>
        /// <param name="fieldsResult"></param>
        /// <returns></returns>
        public MDataTable GroupResult(Result fieldsResult)
        {
            // The wrapped table is changed in place and returned. fieldsResult.displayFields must
            // not be null.
            foreach (string field in fieldsResult.displayFields)
            {
                if (field.ToUpper().StartsWith("MC"))
                {
                    string[] fields = field.Split('|');
                    if (fields.Length == 2)
                    {
                        // Fields aggregated by "sum" keep their queried values. Only other
                        // two-part MC fields are considered for recomputation.
                        if (fields[1].Trim() != "sum")
                        {
                            PlatPmCounterDef counter = PlatPmCounterDef.GetById(fields[0]);
                            if (counter != null)
                            {
                                string TempFormat = counter.Formula;
                                // Counters without a formula keep their values.
                                if (string.IsNullOrEmpty(TempFormat))
                                {
                                    continue;
                                }
                                // Brackets are removed so that ids appear as bare names, which the
                                // evaluator resolves through Has and Get.
                                TempFormat = TempFormat.Replace("[", "").Replace("]", "");
                                // The cursor is reset before every recomputed field, so evaluation
                                // starts again at row 0.
                                idx = 0;
                                if (!string.IsNullOrEmpty(TempFormat) && TempFormat.Trim().StartsWith("div"))
                                {
                                    // Only division formulas are recomputed, one row at a time.
                                    // For "|avg" fields, the operands are the "|sum" components
                                    // that BuildReuslt adds to the display list.
                                    foreach (DataRow row in currentTable.Rows)
                                    {
                                        try
                                        {
                                            object obj = row[fields[0]];
                                            // The evaluator reads each variable through Get, which
                                            // uses idx rather than this row object. The foreach
                                            // order and idx must therefore stay in step.
                                            row[fields[0]] = GlobalVariable.ComputeExpress(TempFormat, this);
                                            // A result that reads back as null restores the value
                                            // the query returned.
                                            if (row[fields[0]] == null)
                                            {
                                                row[fields[0]] = obj;
                                            }
                                            else
                                            {
                                                obj = row[fields[0]];
                                                // Successful results are rounded to 2 decimal
                                                // places. For example, 0.98765 becomes 0.99.
                                                row[fields[0]] = Math.Round(double.Parse(row[fields[0]].ToString()), 2);
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            logger.Error(ex.Message, ex);
                                        }
                                        // The cursor advances even after an exception is logged,
                                        // so later rows still read their own values.
                                        idx++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return currentTable;
        }
        #region IContext 成员

        /// <summary>
        /// 判定是否存在变量
        /// </summary>
        /// <param name="name">变量名称</param>
        /// <returns></returns>
        public bool Has(string name)
        {
            // Without a table, no name is known, so every lookup fails.
            if (currentTable != null)
            {
                return currentTable.Columns.Contains(name);
            }
            return false;
        }

        /// <summary>
        /// 获取变量
        /// </summary>
        /// <param name="name">变量名称</param>
        /// <returns></returns>
        public Variant Get(string name)
        {
            // Only names that start with uppercase "MC" and exist as columns are served. Anything
            // else returns null.
            if (Has(name) && name.StartsWith("MC"))
            {
                if (currentTable.Rows.Count > idx)
                {
                    // The cell at the current cursor row is parsed from its string form by
                    // DoubleParse.
                    double value = BasicOperatorHelper.DoubleParse(currentTable.Rows[idx][name].ToString());
                    return new Variant(value);
                }
            }
            // A null return also covers a cursor past the last row.
            return null;
        }

        #endregion


    }


}
