/*
 * Builds and runs a dynamic SQL query that puts performance counters, parameters and entity
 * attributes for a set of network elements side by side, and stores saved custom query templates.
 * GetData saves objFilter.CellOid into a temporary table and sorts every requested column and
 * filter by its code prefix: "MC" is a performance counter, "MP" is a parameter, anything else is
 * an attribute of configTablename. From that it builds the select list, a FROM list of distinct
 * tables, join and time conditions and the user filters. It then fills an MDataTable, sets the
 * captions and drops the temporary table. The private helpers look up table names, captions and
 * data types from the counter, parameter and entity definitions, and check or quote each filter
 * piece before it is concatenated into SQL. The template methods read, insert, update and delete
 * rows of MOD_CUSTOM_QUERY_TEMPLATE, storing field lists joined by "," and conditions joined by
 * "@".
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Collections;
using System.Data.OleDb;
using System.Globalization;

using RNOP.UIDS.Utils.Logging;

using RNOP.Framework;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Model.Share.CustomQuery;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.DAL.CustomQuery
{
    /// <summary>
    /// Holds only static members, so callers use it without an instance and the logger is its only
    /// shared state.
    /// </summary>
    class QueryQuery
    {

          /// <summary>
          /// Created once, when the type is first initialized, through the service locator's log
          /// manager.
          /// </summary>
          private static readonly ILog log = ServiceLocator.GetInstance<ILogManager>().GetCurrentClassLogger();

          #region 支持单网元查询
          /// <summary>
          /// 查询专题分析自定义模版数据。
          /// </summary>
          /// <param name="strShowColumns">查询列名，以逗号分割。</param>
          /// <param name="timeStamp">查询时间</param>
          /// <param name="alysTime">分析时间段</param>
          /// <param name="objFilter">对象过滤条件</param>
          /// <param name="resultFields">自定义查询条件</param>
          /// <param name="configTablename">属性表名称</param>
          /// <returns></returns>
          public static MDataTable GetData(string strShowColumns, DateTime timeStamp, AlysTime alysTime, ObjFilter objFilter, IList<ResultField> resultFields, string configTablename)
          {
             // On any failure this is set to null and the exception is rethrown, so callers get
             // either a filled table or an exception, never a partial result.
             MDataTable ret = new MDataTable();
             //configStringInfo中文名称对应
             Hashtable configStringInfo = new Hashtable();
             // Maps a lowercase result column name to its display caption. The fixed key columns
             // are seeded first, and requested columns are added as they are met. start_time
             // (performance tables) and time_stamp (parameter and entity tables) get the same
             // caption.
             configStringInfo.Add("oid", "网元编号");
             configStringInfo.Add("lc_name", "中文名称");
             configStringInfo.Add("start_time", "时间");
             configStringInfo.Add("time_stamp", "时间");
             try
             {
                //创建关联临时表
                string strRelatedTable = AdoNetHelper.Instance.SaveMiddleTempTable(objFilter.CellOid, "tableObj");

                //分离出动态条件：字段编号名 和 条件值
                string strFieldCode = "";
                string strFilterString = "";
                string strFilterValue = "";
                string strNextLogic = "";
                // Flattens each ResultField property into its own comma-joined string. For
                // example, two fields with codes MC01 and MP07 give "MC01,MP07," here.
                foreach (ResultField rf in resultFields)
                {
                   strFieldCode = strFieldCode + rf.FieldCode + ",";
                   strFilterString = strFilterString + rf.FilterString + ",";
                   strFilterValue = strFilterValue + rf.FilterValue + ",";
                   strNextLogic = strNextLogic + rf.NextLogic + ",";
                }
                // Drops the trailing comma, so "MC01,MP07," becomes "MC01,MP07". When there are no
                // fields the string stays empty and nothing is cut.
                if (strFieldCode.Length > 0)
                {
                   strFieldCode = strFieldCode.Substring(0, strFieldCode.Length - 1);
                }
                if (strFilterString.Length > 0)
                {
                   strFilterString = strFilterString.Substring(0, strFilterString.Length - 1);
                }
                if (strFilterValue.Length > 0)
                {
                   strFilterValue = strFilterValue.Substring(0, strFilterValue.Length - 1);
                }
                if (strNextLogic.Length > 0)
                {
                   strNextLogic = strNextLogic.Substring(0, strNextLogic.Length - 1);
                }

                string[] arrResult = new string[0];
                // An empty column list leaves arrResult empty, so no select columns and no data
                // tables are added.
                if (strShowColumns.Length > 0)
                {
                   arrResult = strShowColumns.Split(',');
                }
                string[] arrFieldCode = new string[0];
                // Splitting the joined strings gives arrays in resultFields order, so index i in
                // the filter loop refers to the i-th condition.
                if (resultFields.Count > 0)
                {
                   arrFieldCode = strFieldCode.Split(',');
                }
                string[] arrFilterString = new string[0];
                if (resultFields.Count > 0)
                {
                   arrFilterString = strFilterString.Split(',');
                }
                string[] arrFilterValue = new string[0];
                if (resultFields.Count > 0)
                {
                   // Values are copied straight from resultFields instead of split from
                   // strFilterValue, so a value containing a comma stays a single entry.
                   arrFilterValue = new string[resultFields.Count];
                   for (int k = 0; k < resultFields.Count; k++)
                   {
                      // Concatenating with "" turns a null FilterValue into an empty string.
                      arrFilterValue[k] = "" + resultFields[k].FilterValue;
                   }
                }
                string[] arrNextLogic = new string[0];
                if (resultFields.Count > 0)
                {
                   arrNextLogic = strNextLogic.Split(',');
                }

                #region 拼接sql语句

                //查询数据结果字段，以逗号拼接
                StringBuilder sbData = new StringBuilder();
                //时间限制条件
                StringBuilder sbTimeRelation = new StringBuilder();
                //自定义过滤条件
                StringBuilder sbFilterRelation = new StringBuilder();
                //性能表对象字段
                StringBuilder sbPerfObjData = new StringBuilder();
                //参数表对象字段
                StringBuilder sbParaObjData = new StringBuilder();
                //属性表对象字段
                StringBuilder sbEntityObjData = new StringBuilder();
                //过滤后的性能表
                Hashtable htPerfConditionTables = new Hashtable();
                //过滤后的参数表
                Hashtable htParaConditionTables = new Hashtable();
                //过滤后的属性表
                Hashtable htEntityConditionTables = new Hashtable();
                
                //属性表字段对应中文名
                Hashtable htNeEntityColumnName = GetPlatEntityColumnName(configTablename);

                #region 查询列拼接
                // These count the requested columns from each source. When building the statement
                // they decide which table supplies the leading oid, lc_name and time columns.
                int iCountPerfTable = 0;
                int iCountParaTable = 0;
                int iCountEntityTabl = 0;
                if (arrResult.Length > 0)
                {
                   for (int i = 0; i < arrResult.Length; i++)
                   {
                      // The prefix test is case-insensitive because the code is upper-cased first.
                      if (arrResult[i].ToUpper().StartsWith("MC"))//性能
                      {
                         //根据字段编号获得性能数据所在的表名
                         string PerfTablename = GetPerfTableName(arrResult[i].ToUpper());
                         // GetPerfTableName returns an empty string for an unknown counter, so one
                         // unsupported counter stops the whole query. The outer catch rethrows
                         // this exception unchanged.
                         if (PerfTablename == null || PerfTablename.Trim() == string.Empty)
                         {
                            throw new Exception("该厂商不支持当前操作，请重新选择。");
                         }
                         // Both the select list and the filter section append "_3", so they always
                         // name the same table. For example, a definition table "pm_cell" is read
                         // as "pm_cell_3".
                         PerfTablename = PerfTablename + "_3";

                         // A separator is written only once something is already in the list, so
                         // the select list never starts with a comma.
                         if (!string.IsNullOrEmpty(sbData.ToString()))
                         {
                            sbData.Append(" , ");
                         }
                         
                         // The check is needed because Hashtable.Add throws on a duplicate key,
                         // and the same code can appear twice in strShowColumns.
                         if (!configStringInfo.ContainsKey(arrResult[i].ToLower()))
                         {
                            configStringInfo.Add(arrResult[i].ToLower(), GetPerfColumnCaption(arrResult[i].ToString()));
                         }
                         // Produces "table.pmname as CODE", so the result column carries the
                         // requested code as its name. Lower-cased, that code matches the caption
                         // key added above.
                         sbData.Append(PerfTablename + ".");
                         sbData.Append(PlatPmCounterDef.GetPmName(arrResult[i].ToString()));
                         sbData.Append(" as ");
                         sbData.Append(arrResult[i].ToString());

                         //已经添加关联的表不再重复添加
                         if (!htPerfConditionTables.ContainsKey(PerfTablename))
                         {
                            htPerfConditionTables.Add(PerfTablename, PerfTablename);

                            // Counters whose definition has this LevelId take the element name
                            // from related_sector_lcname. All others use lc_name. Both are aliased
                            // to lc_name.
                            if (PlatPmCounterDef.GetById(arrResult[i].ToString()).LevelId == "L00605")
                            {
                               // The trailing ", " lets sbData follow directly in the select list.
                               sbPerfObjData.Append(PerfTablename + ".oid ," + PerfTablename + ".related_sector_lcname as lc_name," + PerfTablename + ". start_time,  ");
                            }
                            else
                            {
                               sbPerfObjData.Append(PerfTablename + ".oid ," + PerfTablename + ".lc_name as lc_name," + PerfTablename + ". start_time,  ");
                            }

                            if (!string.IsNullOrEmpty(sbTimeRelation.ToString()))
                            {
                               sbTimeRelation.Append(" and ");
                            }
                            sbTimeRelation.Append("(");
                            // GetTimeWhere builds the analysis-period condition from the table's
                            // s_hour and start_time columns. It is parenthesized and ANDed with
                            // the other tables' time conditions.
                            sbTimeRelation.Append(alysTime.GetTimeWhere(PerfTablename + ".s_hour", PerfTablename + ".start_time", PerfTablename + ".start_time"));
                            sbTimeRelation.Append(")");
                         }

                         iCountPerfTable++;
                      }
                      else if (arrResult[i].ToUpper().StartsWith("MP"))//参数
                      {
                         //根据参数所属的字段编号获得它的参数表名称
                         string ParaTablename = GetParaTableName(arrResult[i].ToUpper());
                         if (!string.IsNullOrEmpty(sbData.ToString()))
                         {
                            sbData.Append(" , ");
                         }

                         if (!configStringInfo.ContainsKey(arrResult[i].ToLower()))
                         {
                            configStringInfo.Add(arrResult[i].ToLower(), GetParaColumnCaption(arrResult[i].ToString()));
                         }
                         sbData.Append(ParaTablename + ".");
                         sbData.Append(ParaTables.GetFieldName(arrResult[i].ToString()));
                         sbData.Append(" as ");
                         sbData.Append(arrResult[i].ToString());

                         //已经添加关联的表不再重复添加
                         if (!htParaConditionTables.ContainsKey(ParaTablename))
                         {
                            htParaConditionTables.Add(ParaTablename, ParaTablename);

                            // Parameter tables supply oid, lc_name and time_stamp as their key
                            // columns. These are used only when no performance column was
                            // requested.
                            sbParaObjData.Append(ParaTablename + ".oid ," + ParaTablename + ".lc_name as lc_name ," + ParaTablename + ". time_stamp , ");

                            if (!string.IsNullOrEmpty(sbTimeRelation.ToString()))
                            {
                               sbTimeRelation.Append(" and ");
                            }

                            //参数按日保存
                            sbTimeRelation.Append("(" + ParaTablename + ".time_stamp = " + AdoNetHelper.Instance.GetDateExpression(timeStamp) + ")");
                         }

                         iCountParaTable++;
                      }

                      //属性
                      if ((!arrResult[i].ToUpper().StartsWith("MP")) && (!arrResult[i].ToUpper().StartsWith("MC")))
                      {
                         string EntityTablename = configTablename;
                         if (!string.IsNullOrEmpty(sbData.ToString()))
                         {
                            sbData.Append(" , ");
                         }

                         if (!configStringInfo.ContainsKey(arrResult[i].ToLower()))
                         {
                            // Requires the code to exist, with the same case, as a field_name of
                            // configTablename in plat_entity, because the caption is read straight
                            // from that map.
                            configStringInfo.Add(arrResult[i].ToLower(), htNeEntityColumnName[arrResult[i].ToString()].ToString());
                         }
                         sbData.Append(EntityTablename + ".");
                         // Entity attributes are selected by their own column name, aliased to
                         // itself.
                         sbData.Append(arrResult[i].ToString());
                         sbData.Append(" as ");
                         sbData.Append(arrResult[i].ToString());

                         //已经添加关联的表不再重复添加
                         if (!htEntityConditionTables.ContainsKey(EntityTablename))
                         {
                            htEntityConditionTables.Add(EntityTablename, EntityTablename);

                            // These entity key columns are not aliased. They lead the select list
                            // only when the request contains entity columns alone.
                            sbEntityObjData.Append(EntityTablename + ".oid ," + EntityTablename + ".lc_name ," + EntityTablename + ". time_stamp , ");

                            if (!string.IsNullOrEmpty(sbTimeRelation.ToString()))
                            {
                               sbTimeRelation.Append(" and ");
                            }
                            sbTimeRelation.Append("(" + EntityTablename + ".time_stamp = " + AdoNetHelper.Instance.GetDateExpression(timeStamp) + ")");
                         }

                         iCountEntityTabl++;
                      }
                   }
                }
                #endregion

                #region 自定义查询条件拼接
                // Walks the conditions in order. Each one becomes "table.field operator value"
                // followed by its own NextLogic word, and the dangling last word is closed when
                // the statement is assembled.
                if (arrFieldCode.Length > 0)
                {
                   for (int i = 0; i < arrFieldCode.Length; i++)
                   {
                      if (arrFieldCode[i].ToUpper().StartsWith("MC"))//性能
                      {
                         string PerfTablename = GetPerfTableName(arrFieldCode[i].ToUpper());
                         // Uses the same "_3" suffix as the select section, so the filter names
                         // the same table alias as the FROM list.
                         PerfTablename = PerfTablename + "_3";

                         if (arrFilterString[i].ToString() != null)
                         {
                            if (arrFilterValue[i].ToString() != null)
                            {
                               // LIKE and NOT LIKE are matched case-insensitively. The value is
                               // wrapped as '%value%' with single quotes doubled, so "it's"
                               // becomes '%it''s%'.
                               if (arrFilterString[i].ToString().ToLower() == "like" || arrFilterString[i].ToString().ToLower() == "not like")
                               {
                                  //性能表名.字段 操作符 '%过滤条件值%'
                                  sbFilterRelation.Append(PerfTablename + "." + PlatPmCounterDef.GetPmName(arrFieldCode[i].ToString()) + " " + arrFilterString[i].ToString() + " '%" + EscapeSqlString(arrFilterValue[i].ToString()) + "%'");
                               }
                               else
                               {
                                  //性能表名.字段 操作符 过滤条件值
                                  sbFilterRelation.Append(PerfTablename + "." + PlatPmCounterDef.GetPmName(arrFieldCode[i].ToString()) + CheckFilterOperator(arrFilterString[i].ToString()) + GetPerfColumnDataType(arrFieldCode[i].ToString(), arrFilterValue[i].ToString()));
                               }
                               // A condition has just been appended, so the builder is never empty
                               // here and the logic word is always added, even after the last
                               // condition.
                               if (!string.IsNullOrEmpty(sbFilterRelation.ToString()))
                               {
                                  //结果集后拼接逻辑操作符"and（且）"或"or（或者）"。
                                  sbFilterRelation.Append("  " + CheckNextLogic(arrNextLogic[i].ToString()) + " ");
                               }
                            }
                         }
                      }
                      else if (arrFieldCode[i].ToUpper().StartsWith("MP"))//参数
                      {
                         // The parameter branch mirrors the performance branch, but it uses the
                         // parameter table and field name and the parameter's own data type to
                         // format the value.
                         string ParaTablename = GetParaTableName(arrFieldCode[i].ToUpper());

                         if (arrFilterString[i].ToString() != null)
                         {
                            if (arrFilterValue[i].ToString() != null)
                            {
                               if (arrFilterString[i].ToString().ToLower() == "like" || arrFilterString[i].ToString().ToLower() == "not like")
                               {
                                  //参数表名.字段 操作符 '%过滤条件值%'
                                  sbFilterRelation.Append(ParaTablename + "." + ParaTables.GetFieldName(arrFieldCode[i].ToString()) + " " + arrFilterString[i].ToString() + " '%" + EscapeSqlString(arrFilterValue[i].ToString()) + "%'");
                               }
                               else
                               {
                                  //参数表名.字段 操作符 过滤条件值
                                  sbFilterRelation.Append(ParaTablename + "." + ParaTables.GetFieldName(arrFieldCode[i].ToString()) + CheckFilterOperator(arrFilterString[i].ToString()) + GetParaColumnDataType(arrFieldCode[i].ToString(), arrFilterValue[i].ToString()));
                               }
                               if (!string.IsNullOrEmpty(sbFilterRelation.ToString()))
                               {
                                  //结果集后拼接逻辑操作符"and（且）"或"or（或者）"。
                                  sbFilterRelation.Append("  " + CheckNextLogic(arrNextLogic[i].ToString()) + " ");
                               }
                            }
                         }
                      }
                      //属性
                      if ((!arrFieldCode[i].ToUpper().StartsWith("MP")) && (!arrFieldCode[i].ToUpper().StartsWith("MC")))
                      {
                         // Entity filters name a field of configTablename directly, so
                         // CheckEntityField first checks that the field exists in plat_entity for
                         // that table.
                         string EntityTablename = configTablename;

                         if (arrFilterString[i].ToString() != null)
                         {
                            if (arrFilterValue[i].ToString() != null)
                            {
                               if (arrFilterString[i].ToString().ToLower() == "like" || arrFilterString[i].ToString().ToLower() == "not like")
                               {
                                  //属性表名.字段 操作符 '%过滤条件值%'
                                  sbFilterRelation.Append(EntityTablename + "." + CheckEntityField(arrFieldCode[i].ToString(), htNeEntityColumnName) + " " + arrFilterString[i].ToString() + " '%" + EscapeSqlString(arrFilterValue[i].ToString()) + "%'");
                               }
                               else
                               {
                                  //属性表名.字段 操作符 过滤条件值
                                  sbFilterRelation.Append(EntityTablename + "." + CheckEntityField(arrFieldCode[i].ToString(), htNeEntityColumnName) + CheckFilterOperator(arrFilterString[i].ToString()) + GetEntityDatatype(arrFieldCode[i].ToString(), arrFilterValue[i].ToString(), configTablename));
                               }
                               if (!string.IsNullOrEmpty(sbFilterRelation.ToString()))
                               {
                                  //结果集后拼接逻辑操作符"and（且）"或"or（或者）"。
                                  sbFilterRelation.Append("  " + CheckNextLogic(arrNextLogic[i].ToString()) + " ");
                               }
                            }
                         }
                      }
                   }
                }
                #endregion

                #region 关联条件拼接
                // Builds an implicit-join FROM list: the temporary table first, then each distinct
                // performance, parameter and entity table, separated by commas.
                StringBuilder sbRelation = new StringBuilder();

                //关联临时表
                sbRelation.Append(strRelatedTable);

                foreach (object o in htPerfConditionTables.Keys)
                {
                   string perfTablename = (string)o;
                   if (!string.IsNullOrEmpty(sbRelation.ToString()))
                   {
                      sbRelation.Append(" , ");
                   }
                   sbRelation.Append(htPerfConditionTables[perfTablename]);
                }
				foreach (object o in htParaConditionTables.Keys)
				{
				   string paraTablename = (string)o;
				   if (!string.IsNullOrEmpty(sbRelation.ToString()))
				   {
					  sbRelation.Append(" , ");
				   }
				   sbRelation.Append(htParaConditionTables[paraTablename]);
				}
				foreach (object o in htEntityConditionTables.Keys)
				{
				   string entityTablename = (string)o;

				   if (!string.IsNullOrEmpty(sbRelation.ToString()))
				   {
					  sbRelation.Append(" , ");
				   }
				   sbRelation.Append(htEntityConditionTables[entityTablename]);
				}

                //各表与临时表的关联条件
                StringBuilder sbJoinRelation = new StringBuilder();
                // Each data table is joined to the temporary table's oid. The WHERE clause carries
                // these joins because the FROM list uses no JOIN syntax.
                string strRelatedOid = strRelatedTable + ".oid";
                foreach (object o in htPerfConditionTables.Keys)
                {
                   string perfTablename = (string)o;
                   if (!string.IsNullOrEmpty(sbJoinRelation.ToString()))
                   {
                      sbJoinRelation.Append("  and ");
                   }
                   // Tables whose name contains "trx" hold rows per sub-element, so they are
                   // matched through related_cell instead of their own oid.
                   if (htPerfConditionTables[perfTablename].ToString().Contains("trx"))
                   {
                      sbJoinRelation.Append(htPerfConditionTables[perfTablename] + ".related_cell=" + strRelatedOid);
                   }
                   else
                   {
                      sbJoinRelation.Append(htPerfConditionTables[perfTablename] + ".oid=" + strRelatedOid);
                   }
                }
                foreach (object o in htParaConditionTables.Keys)
                {
                   string paraTablename = (string)o;
                   if (!string.IsNullOrEmpty(sbJoinRelation.ToString()))
                   {
                      sbJoinRelation.Append("  and ");
                   }
                   if (htParaConditionTables[paraTablename].ToString().Contains("trx"))
                   {
                      sbJoinRelation.Append(htParaConditionTables[paraTablename] + ".related_cell=" + strRelatedOid);
                   }
                   else
                   {
                      sbJoinRelation.Append(htParaConditionTables[paraTablename] + ".oid=" + strRelatedOid);
                   }
                }
                foreach (object o in htEntityConditionTables.Keys)
                {
                   string entityTablename = (string)o;
                   if (!string.IsNullOrEmpty(sbJoinRelation.ToString()))
                   {
                      sbJoinRelation.Append("  and ");
                   }
                   // Entity tables always join on oid; there is no "trx" branch for them.
                   sbJoinRelation.Append(htEntityConditionTables[entityTablename] + ".oid=" + strRelatedOid);
                }
                #endregion 

                StringBuilder sbSql = new StringBuilder();
                sbSql.Append("select ");
                // Picks one table's key columns to lead the select list, in this order:
                // performance, then parameter, then entity only when the other two counts are
                // zero. For example, MC plus MP columns give the performance key columns only.
                if (iCountPerfTable > 0)
                {
                   sbSql.Append(sbPerfObjData.ToString());
                }
                else if (iCountParaTable > 0)
                {
                   sbSql.Append(sbParaObjData.ToString());
                }
                if (iCountParaTable == 0 && iCountEntityTabl > 0 && iCountPerfTable == 0)
                {
                   sbSql.Append(sbEntityObjData.ToString());
                }
                sbSql.Append(sbData.ToString());
                sbSql.Append(" from ");
                sbSql.Append(sbRelation.ToString());
                // The join conditions and time conditions are grouped in one pair of parentheses
                // ahead of the optional user filter.
                sbSql.Append(" where (");
                sbSql.Append(sbJoinRelation.ToString());
                sbSql.Append(" and  ");
                sbSql.Append(sbTimeRelation.ToString() + ")");
                // The last condition still ends in its logic word. A trailing AND gets " 1=1 " and
                // a trailing OR gets " 1=0 ", neither of which changes the result. For example,
                // "(a>1  and  1=1 )". An empty logic word adds nothing.
                if (arrFieldCode.Length > 0)
                {
                   sbSql.Append(" and  ");
                   string strFilterEnd = sbFilterRelation.ToString().Trim().ToUpper();
                   if (strFilterEnd.EndsWith("AND"))
                   {
                      sbSql.Append("(" + sbFilterRelation + " 1=1 )");
                   }
                   else if (strFilterEnd.EndsWith("OR"))
                   {
                      sbSql.Append("(" + sbFilterRelation + " 1=0 )");
                   }
                   else
                   {
                      sbSql.Append("(" + sbFilterRelation + "  )");
                   }
                }
                #endregion

                #region 数据源查询
                // Any failure while filling or formatting is replaced by one exception with a
                // fixed message about a missing vendor configuration table. The outer catch then
                // rethrows it.
                try
                {
                   AdoNetHelper.Instance.Fill(sbSql.ToString(), (DataTable)ret);
                   // Columns such as oid1 or lc_name2 are extra copies of key columns that several
                   // joined tables each return under the same name. They are removed so one set of
                   // key columns remains. Only these listed suffixes are handled.
                   if (ret.Columns.Contains("oid1"))
                   {
                      ret.Columns.Remove("oid1");
                   }

                   if (ret.Columns.Contains("oid2"))
                   {
                      ret.Columns.Remove("oid2");
                   }

                   if (ret.Columns.Contains("lc_name1"))
                   {
                      ret.Columns.Remove("lc_name1");
                   }

                   if (ret.Columns.Contains("lc_name2"))
                   {
                      ret.Columns.Remove("lc_name2");
                   }

                   if (ret.Columns.Contains("start_time1"))
                   {
                      ret.Columns.Remove("start_time1");
                   }

                   if (ret.Columns.Contains("start_time2"))
                   {
                      ret.Columns.Remove("start_time2");
                   }

                   if (ret.Columns.Contains("time_stamp1"))
                   {
                      ret.Columns.Remove("time_stamp1");
                   }

                   // Captions are looked up by lowercase column name. Columns without an entry
                   // keep their default caption.
                   foreach (DataColumn mydc in ret.Columns)
                   {
                      if (configStringInfo.ContainsKey(mydc.ColumnName.ToLower()))
                         mydc.Caption = configStringInfo[mydc.ColumnName.ToLower()].ToString();
                   }
                   // TableFormat returns a DataTable, which is cast back to MDataTable for the
                   // caller.
                   ret = (MDataTable)TablesManager.TableFormat(ret);

                   // Drops the temporary table created at the start. This happens only on the
                   // successful path.
                   bool t = AdoNetHelper.Instance.DeleteMiddleTempTable(strRelatedTable);
                   
                }
                catch (Exception ex)
                {
                   ret = null;
                   //弹出信息：该厂商没有相关配置表，请重新选择。
                   throw new Exception("该厂商没有相关配置表，请重新选择。");
                }
                #endregion
             }
             catch (Exception ex)
             {
                ret = null;
                throw ex;
             }

             return ret;
          }
          #endregion

          #region 翻译查询结果表的字段中文名、性能表名称、参数表名称
          /// <summary>
          /// 获取属性表字段在资源库中的中文名  
          /// key-字段名；Value-中文名。
          /// </summary>
          /// <returns></returns>
          private static Hashtable GetPlatEntityColumnName(string strTablename)
          {
             // Maps each field_name of the given entity in plat_entity to its Lc_name. The keys
             // keep their stored case, and a repeated field_name would make Hashtable.Add throw.
             Hashtable ht = new Hashtable();
             // Single quotes in the table name are doubled so the name stays inside the quoted
             // literal.
             string strHostSql = "select * from  plat_entity where entity_name='" + EscapeSqlString(strTablename) + "'";
             MDataTable dtHost = new MDataTable();
             AdoNetHelper.Instance.Fill(strHostSql, (DataTable)dtHost);
             foreach (DataRow dr in dtHost.Rows)
             {
                ht.Add(dr["field_name"].ToString(), dr["Lc_name"].ToString());
             }
             return ht;
          }

          /// <summary>
          /// 获得字段对应的性能表名称。
          /// </summary>
          /// <param name="strCounterID"></param>
          /// <returns></returns>
          private static string GetPerfTableName(string strCounterID)
          {
            // Returns an empty string when no counter definition exists. GetData treats that as an
            // unsupported operation.
            string strTableName = "";
            PlatPmCounterDef myDef = PlatPmCounterDef.GetById(strCounterID);
            if (myDef != null)
            {
                strTableName = myDef.TableName;
            }
            return strTableName;
          }

          /// <summary>
          /// 获得性能字段对应的中文名称
          /// </summary>
          /// <param name="CounterId"></param>
          /// <returns></returns>
          private static string GetPerfColumnCaption(string CounterId)
          {
             // Returns an empty caption when the counter is unknown, so that column keeps an empty
             // caption.
             string strCaption = "";
             PlatPmCounterDef myDef = PlatPmCounterDef.GetById(CounterId);
             if (myDef != null)
                strCaption = myDef.LcName;
             return strCaption;
          }

          /// <summary>
          /// 获得参数字段对应的参数表名称
          /// </summary>
          /// <param name="ParaID"></param>
          /// <returns></returns>
          private static string GetParaTableName(string ParaID)
          {
             string strTableName = "";
             // Uses the first definition returned for the code. An empty list gives an empty table
             // name.
             IList<PlatParaAttrDef> paraDef = PlatParaAttrDef.GetPlatParaAttrDefListByCounterid(ParaID);
             if (paraDef.Count > 0)
             {
                strTableName = paraDef[0].TableName;
             }
             else
             {
                strTableName = "";
             }
             
             return strTableName;
          }

          /// <summary>
          /// 获得参数字段对应的中文名称
          /// </summary>
          /// <param name="CounterId"></param>
          /// <returns></returns>
          private static string GetParaColumnCaption(string CounterId)
          {
             string strCaption = "";
             PlatParaAttrDef myDef = new PlatParaAttrDef();
             // As with the table name, the caption comes from the first definition, or is empty if
             // there is none.
             IList<PlatParaAttrDef> paraDef = PlatParaAttrDef.GetPlatParaAttrDefListByCounterid(CounterId);
             if (paraDef.Count > 0)
             {
                strCaption = paraDef[0].LcName;
             }
             else
             {
                strCaption = "";
             }
             return strCaption;
          }

          /// <summary>
          /// 获得自定义条件中参数字段对应的datatype
          /// </summary>
          /// <param name="strFieldCode"></param>
          /// <param name="FilterValue"></param>
          /// <returns></returns>
          private static string GetParaColumnDataType(string strFieldCode, string FilterValue)
          {
             string sqlValue = "";
             PlatParaAttrDef myDef = new PlatParaAttrDef();
             // Requires at least one definition for the code, since index 0 is read directly.
             IList<PlatParaAttrDef> paraDef = PlatParaAttrDef.GetPlatParaAttrDefListByCounterid(strFieldCode);
             string dataType = paraDef[0].DataType;
             dataType = dataType.ToLower();
             // The checks are separate ifs, so a later match overwrites an earlier one. "int32"
             // and "bigint" are checked as numbers, "datetime" goes through the date expression,
             // and "varchar" is quoted. A type matching none gives an empty string.
             if (dataType.StartsWith("int"))//int32等
             {
                sqlValue = CheckNumericValue(FilterValue);
             }
             if (dataType.EndsWith("int"))
             {
                sqlValue = CheckNumericValue(FilterValue);
             }
             if (dataType.ToLower().EndsWith("float"))
             {
                sqlValue = CheckNumericValue(FilterValue);
             }
             if (dataType.ToLower().Contains("date"))//Date DateTime等
             {
                // The raw text is handed to the provider's string-to-date expression, not parsed
                // here.
                sqlValue = AdoNetHelper.Instance.GetDateToStringExpression(FilterValue);
             }
             if (dataType.StartsWith("var"))//VarChar等
             {
                sqlValue = "'" + EscapeSqlString(FilterValue) + "'";
             }
             return sqlValue;
          }

          /// <summary>
          /// 获得自定义条件中性能表字段对应的datatype
          /// </summary>
          /// <param name="strFieldCode"></param>
          /// <param name="FilterValue"></param>
          /// <returns></returns>
          private static string GetPerfColumnDataType(string strFieldCode, string FilterValue)
          {
             string sqlValue = "";
             PlatPmCounterDef myDef = PlatPmCounterDef.GetById(strFieldCode);
             string dataType = myDef.DataType;
             dataType = dataType.ToLower();
             // Only types starting with "dec" are treated as numbers. Every other counter type is
             // compared as a quoted string.
             if (dataType.StartsWith("dec"))
             {
                sqlValue = CheckNumericValue(FilterValue);
             }
             else
             {
                sqlValue = "'" + EscapeSqlString(FilterValue) + "'";
             }
             return sqlValue;
          }

          /// <summary>
          /// 获得自定义条件中主机表或者设备表字段对应的datatype
          /// </summary>
          /// <param name="strFieldCode"></param>
          /// <param name="FilterValue"></param>
          /// <param name="tableName"></param>
          /// <returns></returns>
          private static string GetEntityDatatype(string strFieldCode, string FilterValue,string tableName)
          {
             string sqlValue = "";
             PlatEntity myDef = new PlatEntity();
             // Reads the first plat_entity row for this table and field. Its DataType must convert
             // to an int: 1 number, 2 string, 3 time.
             IList<PlatEntity> entityDef = PlatEntity.GetPlatEntityAttrDefListByEntityName(tableName, strFieldCode);
             int dataType = Convert.ToInt32(entityDef[0].DataType);
             if (dataType == 1)//数字类型
             {
                sqlValue = CheckNumericValue(FilterValue);
             }
             if (dataType == 2)//字符串类型
             {
                sqlValue = "'" + EscapeSqlString(FilterValue) + "'";
             }
             if (dataType == 3)//时间类型
             {
                // Convert.ToDateTime uses the current culture. Text it cannot parse leaves the
                // value empty instead of throwing.
                try
                {
                   sqlValue = AdoNetHelper.Instance.GetDateExpression(Convert.ToDateTime(FilterValue));
                }
                catch
                {
                   sqlValue = "";
                }
             }
             return sqlValue;            
          }

          /// <summary>
          /// 转义SQL字符串常量中的单引号
          /// </summary>
          /// <param name="value"></param>
          /// <returns></returns>
          private static string EscapeSqlString(string value)
          {
             // Doubling single quotes keeps the value inside a quoted literal: "it's" becomes
             // "it''s". A null input returns null.
             return value == null ? null : value.Replace("'", "''");
          }

          /// <summary>
          /// 检查比较操作符只由比较符号组成
          /// </summary>
          private static string CheckFilterOperator(string op)
          {
             // After trimming outer whitespace, all leading and trailing <, >, = and ! characters
             // are stripped. Anything left means the operator contains some other character. "<="
             // and "!=" pass, while "< =" or "like" fail. The original, untrimmed text is
             // returned.
             string text = op == null ? "" : op.Trim();
             if (text.Length == 0 || text.Trim('<', '>', '=', '!').Length != 0)
             {
                throw new ArgumentException("过滤条件操作符无效，请重新选择。");
             }
             return op;
          }

          /// <summary>
          /// 检查逻辑操作符为and或or
          /// </summary>
          private static string CheckNextLogic(string logic)
          {
             // The comparison is case-insensitive and allows empty or null, so "AND", "or" and ""
             // pass. The original text is returned.
             string text = logic == null ? "" : logic.Trim().ToLower();
             if (text != "" && text != "and" && text != "or")
             {
                throw new ArgumentException("过滤条件逻辑操作符无效，请重新选择。");
             }
             return logic;
          }

          /// <summary>
          /// 检查数字类型的条件值
          /// </summary>
          private static string CheckNumericValue(string value)
          {
             decimal number;
             // Parses with the invariant culture and NumberStyles.Float, which allows sign,
             // decimal point, exponent and surrounding whitespace but no thousands separator. So
             // "1.5e3" passes and "1,000" fails. The original text is inserted unchanged.
             if (value == null || !decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
             {
                throw new ArgumentException("过滤条件值不是有效的数字，请重新输入。");
             }
             return value;
          }

          /// <summary>
          /// 检查属性表字段存在于资源库中
          /// </summary>
          private static string CheckEntityField(string fieldName, Hashtable entityColumns)
          {
             // Hashtable's default comparer is case-sensitive, so the field must match a
             // plat_entity field_name exactly.
             if (fieldName == null || !entityColumns.ContainsKey(fieldName))
             {
                throw new ArgumentException("过滤条件字段无效，请重新选择。");
             }
             return fieldName;
          }

          #endregion

          #region 自定义查询模板操作
          /// <summary>
          /// 获取用户的指定自定义查询模板
          /// </summary>
          /// <param name="vendor_id"></param>
          /// <param name="version_id"></param>
          /// <param name="templete_theme"></param>
          /// <param name="Level_Id"></param>
          /// <returns></returns>
          public static IList<CustomQueryTemplate> GetQueryTemplate(int vendor_id, int version_id, string templete_theme, string Level_Id)
          {
             IList<CustomQueryTemplate> result = new List<CustomQueryTemplate>();
             CustomQueryTemplate cqt = null;
             // Returns templates owned by the current user or marked shared (IS_SHARE=1) for the
             // given vendor, version and level. Text values have single quotes doubled.
             string strSql = string.Format("select TEMPLATE_ID,TEMPLATE_NAME,VENDOR_ID,VERSION_ID,NE_FIELDS,PERF_FIELDS,PARA_FIELDS,CONDITION,USER_NAME,IS_SHARE,TEMPLATE_THEME_ID,REMARK from MOD_CUSTOM_QUERY_TEMPLATE t where (t.USER_NAME='{0}' or t.IS_SHARE=1) and t.VENDOR_ID = {1} and t.VERSION_ID = {2} and t.LEVEL_ID ='{3}'", EscapeSqlString(RunTime.CurrentLoginUser.UserName), vendor_id, version_id, EscapeSqlString(Level_Id));
             // The theme filter is added only when a non-blank theme is given.
             if (templete_theme != null && templete_theme.Trim() != string.Empty)
                 strSql += " and t.TEMPLATE_THEME_ID = '" + EscapeSqlString(templete_theme) + "'";
             strSql += " order by TEMPLATE_ID";
             MDataTable dt = new MDataTable();
             AdoNetHelper.Instance.Fill(strSql,dt);
             // No matching rows give an empty list, never null.
             if (dt == null || dt.Rows.Count == 0)
                 return result;
             for (int i = 0; i < dt.Rows.Count; i++)
             {
                cqt = new CustomQueryTemplate();
                cqt.TemplateId = int.Parse(dt.Rows[i]["template_id"].ToString());
                cqt.TemplateName = dt.Rows[i]["template_name"].ToString();
                cqt.VendorId = int.Parse(dt.Rows[i]["vendor_id"].ToString());
                cqt.VersionId = int.Parse(dt.Rows[i]["version_id"].ToString());
                // Field lists split on "," without removing empty entries, so an empty column
                // becomes an array with one empty string. Conditions split on "@" and drop empty
                // entries, so an empty column becomes an empty array.
                cqt.NeFields = dt.Rows[i]["ne_fields"].ToString().Split(',');
                cqt.PerfFields = dt.Rows[i]["perf_fields"].ToString().Split(',');
                cqt.ParaFields = dt.Rows[i]["para_fields"].ToString().Split(',');
                cqt.Conditions = dt.Rows[i]["condition"].ToString().Split(new string[] { "@" }, StringSplitOptions.RemoveEmptyEntries);
                cqt.UserName = dt.Rows[i]["user_name"].ToString();
                cqt.IsShare = int.Parse(dt.Rows[i]["is_share"].ToString());
                cqt.TemplateTheme = dt.Rows[i]["template_theme_id"].ToString();
                cqt.Remark = dt.Rows[i]["remark"].ToString();
                result.Add(cqt);
             }
             return result;
          }

          /// <summary>
          /// 新增自定义查询模板
          /// </summary>
          /// <param name="customQueryTemplate"></param>
          /// <returns></returns>
          public static bool AddQueryTemplate(CustomQueryTemplate customQueryTemplate)
          {
             // The new id is computed by a separate query before the insert and written back to
             // the object, so the caller sees the id that was stored.
             customQueryTemplate.TemplateId = GetTemplateNewId();
             // Text values have single quotes doubled. Numeric ones are formatted directly. Field
             // arrays are joined with "," and conditions with "@", the same separators
             // GetQueryTemplate splits on.
             string strSql = string.Format("insert into mod_custom_query_template(template_id,template_name,vendor_id,version_id,ne_fields,perf_fields,para_fields,condition,user_name,is_share,template_theme_id,remark,level_id) values({0},'{1}',{2},{3},'{4}','{5}','{6}','{7}','{8}',{9},'{10}','{11}','{12}')", customQueryTemplate.TemplateId, EscapeSqlString(customQueryTemplate.TemplateName), customQueryTemplate.VendorId, customQueryTemplate.VersionId, EscapeSqlString(FieldsArrayToString(customQueryTemplate.NeFields, ",")), EscapeSqlString(FieldsArrayToString(customQueryTemplate.PerfFields, ",")), EscapeSqlString(FieldsArrayToString(customQueryTemplate.ParaFields, ",")), EscapeSqlString(FieldsArrayToString(customQueryTemplate.Conditions, "@")), EscapeSqlString(customQueryTemplate.UserName), customQueryTemplate.IsShare, EscapeSqlString(customQueryTemplate.TemplateTheme), EscapeSqlString(customQueryTemplate.Remark), EscapeSqlString(customQueryTemplate.LevelID));
             return AdoNetHelper.Instance.DoExecute(strSql) > 0;
          }

          /// <summary>
          /// 删除自定义查询模板
          /// </summary>
          /// <param name="template_id"></param>
          /// <returns></returns>
          public static bool DeleteQueryTemplate(int template_id)
          {
             string strSql = string.Format("delete from MOD_CUSTOM_QUERY_TEMPLATE where TEMPLATE_ID = {0}", template_id);
             // Lowercasing touches only the keywords and identifiers, since the id is numeric.
             strSql = strSql.ToLower();
             return AdoNetHelper.Instance.DoExecute(strSql) > 0;
          }

          /// <summary>
          /// 更新自定义查询模板
          /// </summary>
          /// <param name="customQueryTemplate"></param>
          /// <returns></returns>
          public static bool UpdateQueryTemplate(CustomQueryTemplate customQueryTemplate)
          {
             // Overwrites every column of the row whose template_id matches. The id itself is not
             // changed, and the result is true only if at least one row was updated.
             string strSql = string.Format("update mod_custom_query_template set template_name='{0}',vendor_id={1},version_id={2},ne_fields='{3}',perf_fields='{4}',para_fields='{5}',condition='{6}',user_name='{7}',is_share={8},template_theme_id='{9}',remark='{10}', level_id ='{11}'where template_id  = {12}", EscapeSqlString(customQueryTemplate.TemplateName), customQueryTemplate.VendorId, customQueryTemplate.VersionId, EscapeSqlString(FieldsArrayToString(customQueryTemplate.NeFields, ",")), EscapeSqlString(FieldsArrayToString(customQueryTemplate.PerfFields, ",")), EscapeSqlString(FieldsArrayToString(customQueryTemplate.ParaFields, ",")), EscapeSqlString(FieldsArrayToString(customQueryTemplate.Conditions, "@")), EscapeSqlString(customQueryTemplate.UserName), customQueryTemplate.IsShare, EscapeSqlString(customQueryTemplate.TemplateTheme), EscapeSqlString(customQueryTemplate.Remark), EscapeSqlString(customQueryTemplate.LevelID), customQueryTemplate.TemplateId);
             return AdoNetHelper.Instance.DoExecute(strSql) > 0;
          }

          /// <summary>
          /// 数组转换为字符串，用分隔符隔开
          /// </summary>
          /// <param name="fields"></param>
          /// <param name="separator"></param>
          /// <returns></returns>
          private static string FieldsArrayToString(string[] fields, string separator)
          {
             string fieldString = "";
             // Joins the array with the separator and none after the last element: {"a","b"} with
             // "," gives "a,b", and an empty array gives "". The array must not be null.
             for (int i = 0; i < fields.Length; i++)
             {
                fieldString += fields[i];
                if (i < fields.Length - 1)
                    fieldString += separator;
             }
             return fieldString;
          }

          /// <summary>
          /// 获取新的模板编号
          /// </summary>
          /// <returns></returns>
          private static int GetTemplateNewId()
          {
             // The result is the last id in ascending order plus one, or 1 when the table is
             // empty. For example, existing ids 1, 4 and 7 give 8.
             int templateid = 1;
             string strSql = "select TEMPLATE_ID from MOD_CUSTOM_QUERY_TEMPLATE order by TEMPLATE_ID";
             MDataTable dt = new MDataTable();
             strSql = strSql.ToLower();
             AdoNetHelper.Instance.Fill(strSql, dt);
             if (dt != null && dt.Rows.Count != 0)
             {
                templateid = int.Parse(dt.Rows[dt.Rows.Count - 1]["template_id"].ToString()) + 1;
             }
             return templateid;
          }
          #endregion
    }
}
