/*
 * Builds performance-counter tables for trend views by collecting time and object filters plus
 * output columns and passing them to PmQuery.GetResult. GetCustomCollectTable also keeps its query
 * result in the static field dt and calls, by reflection, one Get...Table method chosen from the
 * PMCollectType name. That method cuts the time range into periods and hands them to Statistics.
 * Statistics groups the raw rows by the column held in objGroup, and CreateRows appends one summed
 * or formula-evaluated row for each group and period. GetAllCount then appends a single total row.
 * The static fields dt, Columns, htformula and objGroup must be set before any of these helpers
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Reflection;
using RNOP.UIDS;
using RNOP.UIDS.Model;
using RNOP.UIDS.BLL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using System.Globalization;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using MetarExpression;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.Model.Conditions;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    class ChangeTrendQuery
    {
        /// <summary>
        /// Builds the object-level list from the ChangeTrend module's configuration items, one
        /// BaseObject per item, made from the item's text and value.
        /// </summary>
        public static List<BaseObject> GetObjLevels()
        {
            List<BaseObject> lstObjLevel = new List<BaseObject>();
            IList<ModCommCfgData> lstMCCD = ModCommCfgData.Find("ModName","ChangeTrend","IsValid",1);
            foreach (var item in lstMCCD)
            {
                BaseObject level = new BaseObject(item.ItemText, item.ItemValue);
                lstObjLevel.Add(level);
            }
            return lstObjLevel;
        }

        /// <summary>
        /// 按组件形式查询 2010-11-05
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="objLevel"></param>
        /// <param name="objFilter"></param>
        /// <param name="counterIDs"></param>
        /// <param name="alysTime"></param>
        /// <param name="groupMode"></param>
        /// <param name="groupType"></param>
        /// <returns></returns>
        public static DataTable GetChangeTrendTable(int cityId, string objLevel, ObjFilter objFilter, string[] counterIDs, AlysTime alysTime, int groupMode, int groupType, IJobProgressListener progressListener)
        {
            // Stays an empty MDataTable if groupMode is neither 1 nor 2, or if the query throws
            // before assigning a result.
            DataTable dt = new MDataTable();
            try
            {
                List<DataQueryColumn> lstColumn = new List<DataQueryColumn>();
                List<DataQueryFilter> lstFilter = new List<DataQueryFilter>();
                // The analysis-time filter always comes first, so every query is limited to
                // alysTime whatever object filter follows.
                lstFilter.Add(new DataQueryFilter("", alysTime));

                // Cell oids take precedence over BSC oids. An empty CellOid array adds no object
                // filter at all, and in that case BscOid is not consulted either.
                if (objFilter.CellOid != null)
                {
                    // A single oid is passed as one quoted literal. Several oids are passed as the
                    // raw array.
                    if (objFilter.CellOid.Length == 1)
                        lstFilter.Add(new DataQueryFilter("oid", QuoteLiteral(objFilter.CellOid[0])));
                    else if (objFilter.CellOid.Length > 1)
                        lstFilter.Add(new DataQueryFilter("oid", objFilter.CellOid));
                }
                else if (objFilter.BscOid != null)
                {
                    // Quotes each BSC oid in place, so the caller's ObjFilter array is changed.
                    // Passing the same filter again quotes the values a second time.
                    for (int i = 0; i < objFilter.BscOid.Length; i++)
                    { 
                        objFilter.BscOid[i] = QuoteLiteral(objFilter.BscOid[i]);
                    }
                    lstFilter.Add(new DataQueryFilter(new string[] { "related_bsc" }, objFilter.BscOid)); 
                }

                // Mode 1 returns raw rows at the stored time resolution. Mode 2 aggregates them
                // per oid and day.
                if (groupMode == 1)
                {
                    lstColumn.Add(new DataQueryColumn("start_time", "alysTime", false));
                    // alysTimeTmp and, below, some name columns are selected as empty string
                    // literals. This keeps the result shape the same across modes and levels.
                    lstColumn.Add(new DataQueryColumn("''", "alysTimeTmp", false));
                    lstColumn.Add(new DataQueryColumn("oid", false));
                    // For level L00605 the name column is left empty, and the sector is returned
                    // under a separate Chinese-captioned column.
                    if (objLevel == "L00605")
                    {
                        lstColumn.Add(new DataQueryColumn("''", "lcname", false));
                        lstColumn.Add(new DataQueryColumn("related_sector", "扇区名称", false));
                    }
                    else lstColumn.Add(new DataQueryColumn("lc_name", "lcname", false));
                    foreach (string item in counterIDs)
                    {
                        lstColumn.Add(new DataQueryColumn(item, true));
                    }
                    PmQuery pmQuery = new PmQuery();
                    pmQuery.JobProgressListener = progressListener;
                    dt = pmQuery.GetResult(lstColumn.ToArray(), lstFilter.ToArray());
                }
                else if (groupMode == 2)
                {
                    // The strings given to the constructor match the non-aggregated oid and day
                    // expressions below, so counters are summed over each oid and day pair.
                    PmQuery pmQuery = new PmQuery(new string[] { "oid", "to_char(start_time,'yyyy-mm-dd') as \"alysTime\"" });
                    lstColumn.Add(new DataQueryColumn("to_char(start_time,'yyyy-mm-dd')", "alysTime", false));
                    lstColumn.Add(new DataQueryColumn("''", "alysTimeTmp", false));
                    lstColumn.Add(new DataQueryColumn("oid", false));
                    if (objLevel == "L00605")
                    {
                        lstColumn.Add(new DataQueryColumn("''", "lcname", false));
                        lstColumn.Add(new DataQueryColumn("related_sector", "扇区名称", false));
                    }
                    else lstColumn.Add(new DataQueryColumn("lc_name", "lcname", false));
                    // groupType chooses which DBFunction variant wraps each counter. Any other
                    // groupType adds no counter columns.
                    if (groupType == 1)
                    {
                        foreach (string item in counterIDs)
                        {
                            lstColumn.Add(new DataQueryColumn(item, item, new DBFunction("sum"), true));
                        }
                    }
                    else if (groupType == 2)
                    {
                        foreach (string item in counterIDs)
                        {
                            lstColumn.Add(new DataQueryColumn(item, item, new DBFunction("sum", true), true));
                        }
                    }
                    pmQuery.JobProgressListener = progressListener;
                    dt = pmQuery.GetResult(lstColumn.ToArray(), lstFilter.ToArray());
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console. The caller then receives the table as it
                // stood, usually the empty initial one.
                Console.WriteLine(ex.Message);
            }
            return dt;
        }

        /// <summary>
        /// 按专业术语形式查询 2010-11-05
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="objLevel"></param>
        /// <param name="objFilter"></param>
        /// <param name="counterIDs"></param>
        /// <param name="alysTime"></param>
        /// <param name="granularity"></param>
        /// <returns></returns>
        public static DataTable GetChangeTrendTable(int cityId, string objLevel, ObjFilter objFilter, string[] counterIDs, AlysTime alysTime,string granularity, IJobProgressListener progressListener)
        {
            // Same filter and column building as the component overload, but with no try/catch, so
            // query exceptions reach the caller.
            DataTable dt = new MDataTable();
            List<DataQueryColumn> lstColumn = new List<DataQueryColumn>();
            List<DataQueryFilter> lstFilter = new List<DataQueryFilter>();
            lstFilter.Add(new DataQueryFilter("", alysTime));


            if (objFilter.CellOid != null)
            {
                if (objFilter.CellOid.Length == 1)
                    lstFilter.Add(new DataQueryFilter("oid", QuoteLiteral(objFilter.CellOid[0])));
                else if (objFilter.CellOid.Length > 1)
                    lstFilter.Add(new DataQueryFilter("oid", objFilter.CellOid));
            }
            else if (objFilter.BscOid != null)
            {
                for (int i = 0; i < objFilter.BscOid.Length; i++)
                {
                    objFilter.BscOid[i] = QuoteLiteral(objFilter.BscOid[i]);
                }
                lstFilter.Add(new DataQueryFilter(new string[] { "related_bsc" }, objFilter.BscOid));
            }

            lstColumn.Add(new DataQueryColumn("start_time", "alysTime", false));
            lstColumn.Add(new DataQueryColumn("''", "alysTimeTmp", false));
            // date_scope is added for every granularity except the empty string, "_3" and "_8".
            if (granularity != "" && granularity != "_3" && granularity != "_8")
            {
                lstColumn.Add(new DataQueryColumn("''", "date_scope", false));
            }
            lstColumn.Add(new DataQueryColumn("oid", false));
            if (objLevel == "L00605")
            {
                // For L00605 the display name is built in SQL by joining the sector name and
                // carr_freq with a hyphen.
                lstColumn.Add(new DataQueryColumn("related_sector_lcname || '-' || carr_freq", "lcname", false));
                lstColumn.Add(new DataQueryColumn("related_sector", "扇区名称", false));
            }
            else lstColumn.Add(new DataQueryColumn("lc_name", "lcname", false));
            foreach (string item in counterIDs)
            {
                lstColumn.Add(new DataQueryColumn(item, true));
            }
            // The granularity string is handed to PmQuery unchanged, which decides the source of
            // the rows.
            PmQuery pmQuery = new PmQuery(granularity);
            pmQuery.JobProgressListener = progressListener;
            dt = pmQuery.GetResult(lstColumn.ToArray(), lstFilter.ToArray());
            return dt;
        }

        /// <summary>
        /// 获取统计表(支持定制指标统计版)
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="objLevel"></param>
        /// <param name="objFilter"></param>
        /// <param name="counterIDs"></param>
        /// <param name="alysTime"></param>
        /// <param name="pmtype"></param>
        /// <param name="level"></param>
        /// <param name="jobProgressListener"></param>
        /// <returns></returns>
        public static MDataTable GetCustomCollectTable(int cityId, string objLevel, ObjFilter objFilter, string[] counterIDs, AlysTime alysTime, PMCollectType pmtype, BaseObject level, IJobProgressListener jobProgressListener)
        {
            // Runs the query, then appends aggregate rows to the static dt: countType "2" rows per
            // period and group, and one countType "3" total row. Returns null on abort before the
            // query, an empty table on abort just after it or when no rows come back, and the
            // partly aggregated dt on later aborts.
            try
            {
                List<DataQueryColumn> lstColumn = new List<DataQueryColumn>();
                List<DataQueryFilter> lstFilter = new List<DataQueryFilter>();
                lstFilter.Add(new DataQueryFilter("", alysTime));
                // Levels L00600, L00601 and L00602 are not limited by city.
                if (objLevel != "L00600" && objLevel != "L00601" && objLevel != "L00602") lstFilter.Add(new DataQueryFilter("city_id", cityId));
                if (objFilter.CellOid != null)
                {
                    if (objFilter.CellOid.Length == 1)
                        lstFilter.Add(new DataQueryFilter("oid", QuoteLiteral(objFilter.CellOid[0])));
                    else if (objFilter.CellOid.Length > 1)
                        lstFilter.Add(new DataQueryFilter("oid", objFilter.CellOid));
                }
                else if (objFilter.BscOid != null)
                {
                    for (int i = 0; i < objFilter.BscOid.Length; i++)
                    {
                        objFilter.BscOid[i] = QuoteLiteral(objFilter.BscOid[i]);
                    }
                    lstFilter.Add(new DataQueryFilter(new string[] { "related_bsc" }, objFilter.BscOid));
                }

                // The literal '1' marks every queried row as raw data. CreateRows later tells
                // aggregates apart with "2" and "3", and GetAllCount totals only rows with
                // countType '1'.
                lstColumn.Add(new DataQueryColumn("'1'", "countType", false));
                lstColumn.Add(new DataQueryColumn("start_time", "alysTime", false));
                // ordertime starts as a copy of start_time. Aggregate rows copy their alysTime
                // into it.
                lstColumn.Add(new DataQueryColumn("start_time", "ordertime", false));
                lstColumn.Add(new DataQueryColumn("''", "alysTimeTmp", false));
                lstColumn.Add(new DataQueryColumn("''", "date_scope", false));
                lstColumn.Add(new DataQueryColumn("oid", false));
                if (jobProgressListener.CheckPauseAndAbort())
                {
                    return null;
                }
                // When the requested level equals the object level, rows are grouped by their own
                // oid. Otherwise they are grouped by a related-object column.
                bool isNE = level.ObjectKey.Equals(objLevel);
                if (!isNE)
                {
                    // District level groups by DISTRICT_ID, which is fetched here. The CUSTOM
                    // grouping column is not queried; it is added to the table after the query.
                    if (level.ObjectKey.ToString() == "L00691" && objLevel != level.ObjectKey.ToString())
                    {
                        lstColumn.Add(new DataQueryColumn("DISTRICT_ID", false));
                        objGroup = "DISTRICT_ID";
                    }
                    else if (level.ObjectKey.ToString() == "CUSTOM")
                    {
                        objGroup = "CUSTOM_ID";
                    }
                    else
                    {
                        // The group column name comes from the level's ObjectName. For example,
                        // ObjectName "BSC" gives RELATED_BSC.
                        lstColumn.Add(new DataQueryColumn(string.Format("RELATED_{0}", level.ObjectName), false));
                        objGroup = string.Format("RELATED_{0}", level.ObjectName);
                    }
                }
                else objGroup = "oid";

                if (objLevel == "L00605")
                {
                    lstColumn.Add(new DataQueryColumn("related_sector_lcname || '-' || carr_freq", "lcname", false));
                }
                else
                {
                    lstColumn.Add(new DataQueryColumn("lc_name", "lcname", false));
                }


                // addCols starts with the requested counters. deleteCols collects helper columns
                // that are fetched only so formulas can be evaluated, and these are dropped at the
                // end.
                List<string> deleteCols = new List<string>();
                List<string> addCols = new List<string>(counterIDs);
                PlatPmCounterDef ppcd = null;
                // Maps each formula counter id to its formula text. CreateRows reads it to decide
                // which columns are evaluated instead of summed. Hashtable.Add throws on a
                // duplicate counter id in counterIDs.
                htformula = new Hashtable();
                Array.ForEach(counterIDs, counter =>
                {
                    ppcd = PlatPmCounterDef.GetById(counter);
                    // Only counters with UnitId 6 or 32 and a non-null formula are treated as
                    // formulas.
                    if (ppcd != null && (ppcd.UnitId == 6 || ppcd.UnitId == 32))
                    {
                        if (ppcd.Formula != null)
                        {
                            // Both calls see the same addCols, so they return the same MC names.
                            // For "[MC1]/[MC2]" with neither MC1 nor MC2 requested, both are
                            // fetched and later removed.
                            deleteCols.AddRange(GetColumns(ppcd.Formula, addCols));
                            addCols.AddRange(GetColumns(ppcd.Formula, addCols));
                            htformula.Add(counter, ppcd.Formula);
                        }
                    }
                });
                if (jobProgressListener.CheckPauseAndAbort())
                {
                    return null;
                }
                else
                {
                    PmQuery pmQuery = new PmQuery();
                    pmQuery.JobProgressListener = jobProgressListener;
                    // Counter columns go after the descriptive columns, in the order of addCols.
                    Array.ForEach(addCols.ToArray(), col =>
                    {
                        lstColumn.Add(new DataQueryColumn(col, true));
                    });
                    dt = pmQuery.GetResult(lstColumn.ToArray(), lstFilter.ToArray());
                }
                if (jobProgressListener.CheckPauseAndAbort())
                {
                    return new MDataTable();
                }
                if (dt == null || dt.Rows.Count == 0) return new MDataTable();
                Console.WriteLine("开始统计:{0}", DateTime.Now);
                jobProgressListener.ReportWorkProgress("正在统计数据,请稍候……");
                // The key is oid, alysTime and countType, so raw and aggregated rows for the same
                // oid and time can coexist.
                dt.PrimaryKey = new DataColumn[] { dt.Columns["oid"], dt.Columns["alysTime"], dt.Columns["countType"] };

                if (level.ObjectKey.ToString() == "CUSTOM")
                {
                    // The key is dropped for CUSTOM because the same oid and time row is
                    // duplicated once for each custom group it belongs to.
                    dt.Columns.Add(new DataColumn("CUSTOM_ID"));
                    dt.PrimaryKey = null;
                }
                //********************************自定义对象统计*************************************
                Columns = new DataColumn[dt.Columns.Count];
                // Columns is taken after CUSTOM_ID is added. CreateRows fills only these snapshot
                // columns, and the removal step below walks the same list.
                dt.Columns.CopyTo(Columns, 0);

                if (level.ObjectKey.ToString() == "CUSTOM")
                {
                    // ObjectTag maps keys of the form "id$name" to member oids. A key without '$'
                    // makes the Split index below throw.
                    IDictionary<string, List<string>> dirOid = level.ObjectTag as IDictionary<string, List<string>>;

                    MDataTable tmpDt = dt.Clone();
                    if (dirOid != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Per row, the first matching custom group is written into the row
                            // itself. Each later match adds a copy to tmpDt carrying the other
                            // group, so an oid in two groups is counted in both.
                            bool isfirst = false;
                            foreach (var item in dirOid)
                            {
                                foreach (string key in item.Value)
                                {
                                    if (isfirst && dr["oid"].ToString() == key)
                                    {
                                        tmpDt.Rows.Add(dr.ItemArray);
                                        // A key "G1$North" is stored as "G1##North".
                                        tmpDt.Rows[tmpDt.Rows.Count - 1][objGroup] = item.Key.Split('$')[0] + "##" + item.Key.Split('$')[1];
                                    }
                                    else if (dr["oid"].ToString() == key)
                                    {
                                        dr[objGroup] = item.Key.Split('$')[0] + "##" + item.Key.Split('$')[1];
                                        isfirst = true;
                                    }
                                }
                            }
                        }
                        // With no primary key, Merge appends the copies as new rows.
                        dt.Merge(tmpDt);
                    }
                }
                //*********************************处理基站扇区/号段统计表******************************************
                //判断扇区/号段 && 指标是否需要来自于采集表
                if (pmtype != PMCollectType.NONE || !isNE)
                {
                    Type thisType = typeof(ChangeTrendQuery);
                    // The method is found by name: a PMCollectType member Day resolves to the
                    // private static GetDayTable. Each such target must take exactly one AlysTime.
                    MethodInfo getCollectTableMethod = thisType.GetMethod(string.Format("Get{0}Table", pmtype.ToString()), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                    getCollectTableMethod.Invoke(null, new object[] { alysTime });
                   
                }

                //******************************************************************************************
                if (jobProgressListener.CheckPauseAndAbort())
                {
                    return dt;
                }
                // The overall total row is added after the per-period rows. It sums only the
                // original countType '1' rows.
                GetAllCount(alysTime);
                if (jobProgressListener.CheckPauseAndAbort())
                {
                    return dt;
                }
                // Helper MC columns are removed only after every aggregate row has been computed,
                // because formula evaluation reads them.
                Array.ForEach(Columns, col =>
                {
                    bool isDelete = Array.Exists(deleteCols.ToArray(), c => c.Equals(col.ColumnName));
                    if (isDelete) dt.Columns.Remove(col.ColumnName);
                });
                jobProgressListener.ReportWorkProgress("数据统计完成,正在整理数据,请稍候……");

                Console.WriteLine("结束统计:{0}", DateTime.Now);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // The exception is logged and then passed on to the caller.
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// Wraps a value in single quotes and doubles any embedded quote. For example, O'Neil
        /// becomes 'O''Neil', and null becomes two quotes with nothing between them.
        /// </summary>
        private static string QuoteLiteral(object value)
        {
            string text = Convert.ToString(value);
            return "'" + text.Replace("'", "''") + "'";
        }

        private static DataTable GetMcDataTbale()
        {
            // Reads the definitions of every counter with unit_id 6 into a DataTable.
            string sql = "select counter_id, unit_id, stat_mode, formula from plat_pm_counter_def where unit_id = 6";
            DataTable mcTable = AdoNetHelper.Instance.QueryDataTable(sql);
            return mcTable;
        }
        /// <summary>
        /// Returns the distinct bracketed tokens of a formula that start with MC in any letter case
        /// and are not already in addcols. For "[MC1]*100/[mc2]", the split yields MC1, *100/ and
        /// mc2, and the result is MC1 and mc2.
        /// </summary>
        private static string[] GetColumns(string formula, List<string> addcols)
        {
            string[] strArray;
            strArray = formula.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> countCols = new List<string>();
            Array.ForEach(strArray, col =>
            {
                if (col.StartsWith("MC", true, CultureInfo.CurrentCulture))
                    if (!countCols.Contains(col) && !addcols.Contains(col))
                        countCols.Add(col);
            });
            return countCols.ToArray();
        }
        private static string GetFormulaById(string counterid)
        {
            // Unknown counter ids raise an exception with a Chinese message naming the id.
            PlatPmCounterDef p = PlatPmCounterDef.GetById(counterid);
            if (p == null) throw new Exception(string.Format("统计出错,错误原因:'{0}'不存在!", counterid));
            // Unit 6 or stat mode 1 counters become a formula expression, or avg(id) when the
            // formula is blank. Every other counter becomes sum(id); for example, MC7 gives
            // "sum(MC7)".
            if (p.UnitId != null && p.UnitId == 6 && p.UnitId != null || p.StatMode != null && p.StatMode == 1 && p.StatMode != null)
            {
                if (p.Formula == null || p.Formula.Trim().Length == 0)
                    return string.Format("avg({0})", counterid);
                return GetExpression(p.Formula);
            }
            return string.Format("sum({0})", counterid);
        }
        private static string GetExpression(string value)
        {
            // Checks run in order on the lower-cased text, so any formula containing "if" goes to
            // the if branch even if it also contains div. A formula containing only sum yields an
            // empty string.
            if (value.Trim().Length == 0) return "";
            else if (value.ToLower().Contains("if")) return GetDivExpression(GetIfExpression(value));
            else if (value.ToLower().Contains("div")) return GetDivExpression(value);
            else if (value.ToLower().Contains("sum")) return "";
            else return GetCommonExpression(value);
        }
        private static string GetIfExpression(string value)
        {
            // Takes the text from index 3 up to the first '>' and drops the first three
            // characters. For "if(a>b", the result is "a". A '>' before index 3 makes Substring
            // throw.
            return value.Substring(3, value.IndexOf('>') - 3);
        }
        /// <summary>
        /// Each comma-separated part becomes a parenthesised group. The first group is followed by
        /// "/", the second by "*", and any later ones by nothing, so three parts read
        /// (p1)/(p2)*(p3).
        /// </summary>
        private static string GetDivExpression(string value)
        {

            StringBuilder builder = new StringBuilder();
            string[] strArray1 = value.Split(new char[] { ',' }), strArray2;
            int index = 0;
            foreach (string str in strArray1)
            {
                index = index + 1;
                // Bracket splitting separates MC ids from the surrounding operators and literals.
                strArray2 = str.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                builder.Append("(");
                string res = null;
                foreach (string m in strArray2)
                {
                    string mc = m;
                    // res is non-null only when the whole token is one of the four operators.
                    res = Array.Find<string>(operations, oper => oper.Equals(mc));
                    if (m.ToLower().StartsWith("mc"))
                        builder.Append(GetFormulaById(m.Trim()));
                    else if (res != null)
                        builder.Append(m);
                    else if (m.Contains(")"))
                    {
                        // For tokens containing ')': with nothing left, "1" is appended. With one
                        // piece, its text without the first character is kept if it contains '*',
                        // else "1". With two pieces, the second is kept without its first
                        // character.
                        string[] temp = m.Split(new char[] { ')' }, StringSplitOptions.RemoveEmptyEntries);
                        if (temp.Length == 0)
                            builder.Append("1");
                        else if (temp.Length == 1)
                            if (temp[0].Contains("*")) builder.Append(temp[0].Remove(0, 1));
                            else builder.Append("1");
                        else if (temp.Length == 2) builder.Append(temp[1].Remove(0, 1));
                    }
                }
                if (index == 1) builder.Append(")/");
                else if (index == 2) builder.Append(")*");
                else builder.Append(")");
                // A trailing "100)*" is rewritten as ")*100", moving the factor outside the group.
                if (builder.ToString().EndsWith("100)*"))
                    builder.Replace("100)*", ")*100");
            }
            return builder.ToString();
        }
        private static string GetCommonExpression(string value)
        {
            // Every MC token is replaced by its aggregate expression and all other text is copied.
            // "[MC1]+[MC2]" becomes "sum(MC1)+sum(MC2)" for plain sum counters.
            string[] strArray = value.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder builder = new StringBuilder();
            foreach (string str in strArray)
            {
                if (str.ToLower().Trim().StartsWith("mc"))
                    builder.Append(GetFormulaById(str.Trim()));
                else
                    builder.Append(str);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Holds the query result of GetCustomCollectTable. The period helpers read it and
        /// CreateRows appends to it.
        /// </summary>
        private static MDataTable dt = null;
        /// <summary>
        /// Snapshot of dt's columns, used as the fill list for every aggregate row.
        /// </summary>
        private static DataColumn[] Columns = null;
        /// <summary>
        /// Counter id to formula text, for columns computed by expression rather than summed.
        /// </summary>
        private static Hashtable htformula = null;
        /// <summary>
        /// Name of the column aggregate rows are grouped by, such as oid, DISTRICT_ID, CUSTOM_ID or
        /// a RELATED_ column.
        /// </summary>
        private static string objGroup = string.Empty;
        /// <summary>
        /// Tokens GetDivExpression copies through unchanged.
        /// </summary>
        private static string[] operations = new string[] { "+", "-", "*", "/" };

        //统计全部
        private static void GetAllCount(AlysTime alysTime)
        {
            // One period spanning the whole range with flag 3 gives a single total row with oid
            // "999".
            List<AlysTime> arrays = new List<AlysTime>();
            arrays.Add(new AlysTime(alysTime.StartDate, alysTime.EndDate));
            Statistics(arrays, 3);
        }
        //统计小时数据
        private static void GetHourTable(AlysTime alysTime)
        {
            // Without an hour field, no hourly rows are produced.
            if (!alysTime.HasHourField) return;
            List<AlysTime> hours = new List<AlysTime>();
            #region
            // With no explicit hours, every hour from StartDate through EndDate becomes its own
            // period.
            if (alysTime.Hours == null || alysTime.Hours.Length == 0)
            {
                
                for (DateTime i = alysTime.StartDate; i <= alysTime.EndDate; i = i.AddHours(1))
                    hours.Add(new AlysTime(i, i));
            }
            #endregion
            // With explicit hours, each day in the range is paired with each listed hour. Hour "7"
            // gives the time 07:00 on that day.
            if (alysTime.HasHours)
            {
                for (DateTime date = alysTime.StartDate; date <= alysTime.EndDate; date = date.AddDays(1))
                    Array.ForEach(alysTime.Hours, hour =>
                    {
                        DateTime sTime = DateTime.Parse(string.Format("{0} {1}:00:00", date.ToString("yyyy-MM-dd"), hour));
                        hours.Add(new AlysTime(sTime, sTime));
                    });
            }
            string filter = string.Empty;
            
            
            List<DataRow> gourps = null;
            List<string> existGroups = null;
            DataRow[] Rows = null;

            Array.ForEach(hours.ToArray(), at =>
            {
                // Only rows whose alysTime equals the hour's start exactly fall into the period.
                string datefilter = string.Format("alysTime='{0}'", at.StartDate);
                Rows = dt.Select(datefilter);
                gourps = new List<DataRow>();
                existGroups = new List<string>();
                // The first row seen for each trimmed, non-empty group value represents that
                // group. Rows with an empty group value are skipped.
                Array.ForEach(Rows, dr =>
                {
                    if (dr[objGroup] != null && dr[objGroup].ToString().Trim().Length != 0
                        && !existGroups.Contains(dr[objGroup].ToString().Trim()))
                    {
                        existGroups.Add(dr[objGroup].ToString().Trim());
                        gourps.Add(dr);
                    }
                });
                Array.ForEach(gourps.ToArray(), group =>
                {
                    filter = string.Format("{0}='{1}' AND {2}", objGroup, group[objGroup], datefilter);
                    // Flag 1 makes the row's alysTime the hour itself rather than an end-of-day
                    // text.
                    CreateRows(1, filter, at, group);
                });
            });
        }
        //统计天数据
        private static void GetDayTable(AlysTime alysTime)
        {
            List<AlysTime> days = new List<AlysTime>();
            // One period per calendar step of one day from StartDate. Each period starts and ends
            // on the same date.
            for (DateTime i = alysTime.StartDate; i <= alysTime.EndDate; i = i.AddDays(1))
                days.Add(new AlysTime(i, i));
            Statistics(days);
        }
        //统计周数据
        private static void GetWeekTable(AlysTime alysTime)
        {
            List<AlysTime> arrays = new List<AlysTime>();
            // DayOfWeek counts Sunday as 0. Mapping it to 7 makes weeks run Monday to Sunday.
            int week = (int)alysTime.StartDate.DayOfWeek;
            if (week == 0) week = 7;
            // If StartDate is a Wednesday, week is 3, so start moves back two days to Monday and
            // end is the following Sunday.
            DateTime start = alysTime.StartDate.AddDays(-(week - 1));
            DateTime end = start.AddDays(6);
            if (end <= alysTime.EndDate)
            {
                // The first period is clipped to begin at StartDate, not at Monday.
                arrays.Add(new AlysTime(alysTime.StartDate, end));
                DateTime atime = end.AddDays(1);
                for (; atime.AddDays(6) <= alysTime.EndDate; atime = atime.AddDays(7))
                {
                    arrays.Add(new AlysTime(atime, atime.AddDays(6)));
                }
                // Any remaining days shorter than a full week form a final partial period.
                if (atime <= alysTime.EndDate) arrays.Add(new AlysTime(atime, alysTime.EndDate));
            }
            else arrays.Add(new AlysTime(alysTime.StartDate, alysTime.EndDate));
            Statistics(arrays);
        }
        //统计月数据
        private static void GetMonthTable(AlysTime alysTime)
        {
            List<AlysTime> arrays = new List<AlysTime>();
            // Last day of StartDate's month, built as text and parsed. A start on the 15th of a
            // 30-day month gives a first period from the 15th to the 30th.
            DateTime lasttime = DateTime.Parse(string.Format("{0}-{1}-{2}", alysTime.StartDate.Year, alysTime.StartDate.Month, DateTime.DaysInMonth(alysTime.StartDate.Year, alysTime.StartDate.Month)));
            if (lasttime > alysTime.EndDate) arrays.Add(new AlysTime(alysTime.StartDate, alysTime.EndDate));
            else
            {
                arrays.Add(new AlysTime(alysTime.StartDate, lasttime));
                DateTime atime = lasttime.AddDays(1);
                // Whole months follow, each from day 1 to the day before the next month's day 1.
                // Any remainder becomes a final partial month.
                for (; atime.AddMonths(1) <= alysTime.EndDate; atime = atime.AddMonths(1))
                {
                    arrays.Add(new AlysTime(atime, atime.AddMonths(1).AddDays(-1)));
                }
                if (atime <= alysTime.EndDate) arrays.Add(new AlysTime(atime, alysTime.EndDate));
            }
            Statistics(arrays);
        }
        //统计季度数据
        private static void GetQuarterTable(AlysTime alysTime)
        {
            List<AlysTime> arrays = new List<AlysTime>();

            // Moves back to the first month of the quarter, then to day 1, then forward three
            // months minus a day. For month 5, (5-1)%3 = 1 gives month 4, and the result is the
            // last day of month 6.
            DateTime lasttime = alysTime.StartDate.AddMonths(-((alysTime.StartDate.Month - 1) % 3)).AddDays(1 - alysTime.StartDate.Day).AddMonths(3).AddDays(-1);
            if (lasttime > alysTime.EndDate) arrays.Add(new AlysTime(alysTime.StartDate, alysTime.EndDate));
            else
            {
                arrays.Add(new AlysTime(alysTime.StartDate, lasttime));
                DateTime atime = lasttime.AddDays(1);
                // Whole quarters follow, with any remainder as a final partial quarter.
                for (; atime.AddMonths(3) <= alysTime.EndDate; atime = atime.AddMonths(3))
                {
                    arrays.Add(new AlysTime(atime, atime.AddMonths(3).AddDays(-1)));
                }
                if (atime <= alysTime.EndDate) arrays.Add(new AlysTime(atime, alysTime.EndDate));
            }
            Statistics(arrays);
        }
        //统计年数据
        private static void GetYearTable(AlysTime alysTime)
        {
            List<AlysTime> arrays = new List<AlysTime>();

            // The first period ends on the last day of December in StartDate's year. Whole years
            // and a partial tail follow.
            DateTime lasttime = DateTime.Parse(string.Format("{0}-{1}-{2}", alysTime.StartDate.Year, 12, DateTime.DaysInMonth(alysTime.StartDate.Year, 12)));
            if (lasttime > alysTime.EndDate) arrays.Add(new AlysTime(alysTime.StartDate, alysTime.EndDate));
            else
            {
                arrays.Add(new AlysTime(alysTime.StartDate, lasttime));
                DateTime atime = lasttime.AddDays(1);
                for (; atime.AddYears(1) <= alysTime.EndDate; atime = atime.AddYears(1))
                {
                    arrays.Add(new AlysTime(atime, atime.AddYears(1).AddDays(-1)));
                }
                if (atime <= alysTime.EndDate) arrays.Add(new AlysTime(atime, alysTime.EndDate));
            }
            Statistics(arrays);
        }


        private static void Statistics(List<AlysTime> arrays)
        {
            // Flag 2 means calendar-period rows grouped by objGroup.
            Statistics(arrays, 2);
        }

        #region 私有方法

        private static void Statistics(List<AlysTime> arrays, int flag)
        {
            string filter = string.Empty;
            //基站 | 扇区 | 号段
            List<DataRow> gourps = null;
            List<string> existGroups = null;
            DataRow[] Rows = null;
            foreach (AlysTime at in arrays.ToArray())
            {
                if (flag == 2)
                {
                    // The end bound is the day after EndDate, so the whole end day is included. A
                    // period from day 1 to day 7 selects alysTime >= day 1 and < day 8.
                    string datefilter = string.Format("alysTime>='{0}' AND alysTime<'{1}'", at.StartDate.ToString("yyyy-MM-dd"), at.EndDate.AddDays(1).ToString("yyyy-MM-dd"));
                    Rows = dt.Select(datefilter);
                    gourps = new List<DataRow>();
                    existGroups = new List<string>();
                    foreach (DataRow dr in Rows)
                    {
                        // Groups are keyed by trimmed value. Only the first row of each group is
                        // kept, and it supplies oid and group values for the new row.
                        if (dr[objGroup] != null && dr[objGroup].ToString().Trim().Length != 0
                            && !existGroups.Contains(dr[objGroup].ToString().Trim()))
                        {
                            existGroups.Add(dr[objGroup].ToString().Trim());
                            gourps.Add(dr);
                        }
                    }
                    foreach (DataRow group in gourps.ToArray())
                    {
                        filter = string.Format("{0}='{1}' AND {2}", objGroup, group[objGroup], datefilter);
                        CreateRows(flag, filter, at, group);
                    }
                }
                else
                {
                    // The total only covers raw countType '1' rows, so aggregate rows added
                    // earlier are not counted again.
                    filter = "countType = '1'";
                    CreateRows(flag, filter, at, null);
                }
            }
        }
        /// <summary>
        /// Builds one aggregate row for the rows matched by filter and appends it to dt. Each
        /// snapshot column is filled independently, and a failing column is left unset.
        /// </summary>
        private static void CreateRows(int flag, string filter, AlysTime at, DataRow group)
        {
            DataRow temp;
            
                temp = dt.NewRow();
                // The expression engine is set up from a configuration file path relative to the
                // working directory. A load failure is only printed, and later Compute calls may
                // then fail per column.
                MFunctionManager manager = new MFunctionManager();
                Expression exp = new Expression(manager);
                try
                {
                    exp.Init("data\\config\\AutoMonitorFunctionCfg.xml");
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                foreach (DataColumn column in Columns)
                {
                    try
                    {
                        // Flag 3 is marked "3". Flags 1 and 2 are both marked "2".
                        if (column.ColumnName.Equals("countType")) temp["countType"] = flag == 3 ? "3" : "2";
                    else if (htformula.ContainsKey(column.ColumnName))
                    {
                        // Formula columns sum, across the matched rows, every column whose name
                        // occurs anywhere in the formula text.
                        DataRow[] drs = dt.Select(filter);
                        Dictionary<string, double> exdr = new Dictionary<string, double>(drs.Length);
                        foreach (DataRow drrr in drs)
                        {
                            foreach (DataColumn dccc in dt.Columns)
                            {
                                if (htformula[column.ColumnName].ToString().Contains(dccc.ColumnName))
                                    if (!exdr.ContainsKey(dccc.ColumnName))
                                        exdr.Add(dccc.ColumnName, Convert.ToDouble(drrr[dccc.ColumnName].ToString()));
                                    else
                                    {
                                        double temp0 = Convert.ToDouble(drrr[dccc.ColumnName].ToString());
                                        exdr[dccc.ColumnName] += temp0;
                                    }
                            }

                        }
                        // Only exact "[name]" occurrences are replaced with sums. For
                        // "[MC1]/[MC2]" with sums 50 and 200, the engine computes 50/200.
                        string strCode = htformula[column.ColumnName].ToString();
                        foreach (KeyValuePair<string, double> keyval in exdr)
                        {
                            if (strCode.Contains(keyval.Key))
                                strCode = strCode.Replace("[" + keyval.Key + "]", keyval.Value.ToString());
                        }
                        object re = exp.Compute(strCode);
                        try
                        {
                            // The result is rounded to 4 decimals. A result that cannot be
                            // converted is logged, and the cell stays empty.
                            double dr =  Convert.ToDouble(re);
                            temp[column.ColumnName] = Math.Round(dr,4);
                        }
                        catch (Exception ex)
                        {
                            LogHandle.Error("自定义指标[" + column.ColumnName + "]某行运算错误", ex);
                        }
                    }
                    else if (column.ColumnName.ToString().Contains("MC"))
                        temp[column.ColumnName] = dt.Compute(string.Format("sum({0})", column.ColumnName), filter);
                    else
                    {
                        // The total row uses "999" for oid and the group column. Other rows copy
                        // them from the group's representative row.
                        if (column.ColumnName.ToLower().Equals("oid")) temp[column.ColumnName] = flag == 3 ? "999" : group["oid"];
                        else if (column.ColumnName.ToUpper().Equals(objGroup.ToUpper())) temp[column.ColumnName] = flag == 3 ? "999" : group[objGroup];
                        else if (column.ColumnName.ToLower().Equals("alystime")) if (flag == 1) temp[column.ColumnName] = at.EndDate; else temp[column.ColumnName] = at.EndDate.ToString("yyyy-MM-dd 23:59:59");
                        else if (column.ColumnName.ToLower().Equals("ordertime")) temp[column.ColumnName] = temp["alystime"];
                        else temp[column.ColumnName] = DBNull.Value;
                    }}
                    catch (Exception)
                    {
                    }
                }
                // The row is added only after all columns are filled, so the Select and Compute
                // calls above never see it.
                dt.Rows.Add(temp);
        }
        #endregion
    }
}
