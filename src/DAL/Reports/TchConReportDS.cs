/*
 * Builds CDMA sector reports from a temporary table of sectors that the constructor creates once
 * and stores by name. Every later query joins its source table to that temporary table, so only
 * the filtered sectors appear in the results. The alarm query groups alarm rows per cause and
 * object. The parameter check and the performance query both group the requested ids by source
 * table, then run one query per distinct table over the analysis time window. The parameter check
 * keeps only out-of-range values, while the performance query returns one DataTable per table.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;

namespace RNOP.UIDS.CDMA.DAL.Reports
{
    class TchConReportDS
    {
        /// <summary>
        /// Name of the temporary sector table built by the constructor and joined into every query
        /// in this class.
        /// </summary>
        readonly string tmpTable;

        internal TchConReportDS(string[] cfgFields, RNOP.UIDS.Share.Model.ObjFilterShare objFilter)
        {
            // The sectors selected by the filter are copied, restricted to cfgFields, into a
            // temporary table whose name is kept for all later queries.
            var dtObj = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSectors(objFilter);

            tmpTable = RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.
                SaveMiddleTempTable(dtObj, cfgFields);
        }

        /// <summary>
        /// 告警查询
        /// </summary>
        internal RNOP.UIDS.CustomObjects.MDataTable GetAlarmInfo(RNOP.UIDS.CustomObjects.AlysTime alysTime, RNOP.UIDS.CDMA.Model.Conditions.ObjFilter objFilter)
        {
            // An alarm matches a sector when its oid is either the sector's own oid or the
            // sector's related_bts, so alarms raised on a sector's base station are counted
            // against that sector too.
            string sql = string.Format(@"select  t2.lc_name 小区名,t2.oid 小区标识, t1.oid 对象标识,obj_cnname 对象名,orig_cause 告警原因 from alm_info t1,{0} t2 where (t1.oid=t2.oid or t1.oid=t2.related_bts) and {1}", tmpTable, alysTime.GetTimeWhere("s_hour", "occur_time", "occur_time"));
            var result = new RNOP.UIDS.CustomObjects.MDataTable("AlarmInfoResult");
            RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.Fill(sql, result);
            if (null != result && result.Columns.Count > 0)
            {
                // Groups by alarm cause and object id, so each row carries how often that cause
                // occurred on that object.
                result = result.SelectGroupByInto("AlarmStatResult", "count(告警原因) 出现次数,小区名, 小区标识,  对象标识, 对象名, 告警原因", string.Empty, "告警原因,对象标识");
            }
            else
            {
                // A missing result or one with no columns returns null, so callers must handle
                // null as well as an empty table.
                result = null;
            }
           
            if (null != result)
            {
                // When the first column's caption reads 告警原因, it is relabelled 出现次数.
                if (result.Columns.Count > 0 && result.Columns[0].Caption == "告警原因")
                {
                    result.Columns[0].Caption = "出现次数";
                }
            }
            return result;
        }

        internal RNOP.UIDS.CustomObjects.MDataTable ParaStatusCheck(RNOP.UIDS.CustomObjects.AlysTime alysTime, RNOP.UIDS.Share.Model.ObjFilterShare objFilter, string[] configFields, IEnumerable<string> paraIds)
        {
            //结果表
            var result = new RNOP.UIDS.CustomObjects.MDataTable();
            // Fixed output layout: one row per parameter value that falls outside its health range
            // or differs from its advice value.
            result.Columns.AddRange(new DataColumn[]{
                new DataColumn("日期", typeof(string)),
                new DataColumn("OID", typeof(string)),
                new DataColumn("中文名", typeof(string)),
                new DataColumn("参数名", typeof(string)),
                new DataColumn("当前值", typeof(string)),
                new DataColumn("取值范围", typeof(string)),
                new DataColumn("建议值", typeof(string)),
            });
            string sql = "select ";
            IList<RNOP.UIDS.Model.BaseObject> paraList = new List<RNOP.UIDS.Model.BaseObject>();
            // Ids with no parameter definition are skipped silently; each kept definition is
            // paired with its source table_name.
            foreach (string paraId in paraIds)
            {
                string id = paraId;
                DataRow paraRow = RNOP.UIDS.DAL.Share.BaseData.ParaTables.GetPara(id);
                if (null != paraRow)
                {
                    paraList.Add(new RNOP.UIDS.Model.BaseObject(paraRow["table_name"].ToString(), paraRow));
                }
            }

            // Records table names already queried, so parameters that share a table are fetched in
            // a single query instead of once per parameter.
            Hashtable hashTable = new Hashtable();
            foreach (RNOP.UIDS.Model.BaseObject item in paraList)
            {
                sql = "select ";
                foreach (string field in configFields)
                {
                    string f = field;
                    // The configured sector fields come first; the filtering below reads oid and
                    // lc_name from these rows, so configFields must include both.
                    sql += tmpTable + "." + f + ",";
                }
                if (!hashTable.Contains(item.ObjectName))
                {
                    sql += string.Format("{0}.time_stamp,", item.ObjectName);
                    foreach (RNOP.UIDS.Model.BaseObject paraInfo in paraList)
                    {
                        var para = paraInfo;
                        if (para.ObjectName == item.ObjectName)
                        {
                            var paraRow = para.ObjectKey as DataRow;
                            if (null != paraRow)
                            {
                                // Each parameter column is aliased to its para_id, which lets the
                                // range filter and the value lookup below refer to it by id.
                                sql += para.ObjectName + "." + paraRow["fieldname"] + " as " + paraRow["para_id"] + ",";
                            }
                        }
                    }
                    if (sql.EndsWith(","))
                    {
                        sql = sql.Substring(0, sql.Length - 1);
                    }

                    sql += " from " + item.ObjectName + "," + tmpTable;
                    // Tables whose name contains _adj_ after the first character join on
                    // related_sector; a match at the very start of the name does not count. All
                    // other tables join on oid.
                    if (item.ObjectName.IndexOf("_adj_") > 0)
                    {
                        sql += string.Format(@"  where {0}.related_sector={1}.oid and ",
                            item.ObjectName, tmpTable);
                
                    }
                    else
                    {
                        sql += string.Format(@"  where {0}.oid={1}.oid and ",
                           item.ObjectName, tmpTable);
                    }
                    // Only the date part of the analysis window is applied here, matching the
                    // daily time_stamp granularity.
                    sql +=alysTime.GetTimeWhereWithoutHour("time_stamp","time_stamp");
                    var tempResult = new RNOP.UIDS.CustomObjects.MDataTable();
                    RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.Fill(sql, tempResult);
                    if (tempResult.Columns.Count > 0)
                    {
                        foreach (RNOP.UIDS.Model.BaseObject paraInfo in paraList)
                        {
                            var para = paraInfo;
                            if (para.ObjectName == item.ObjectName)
                            {
                                var paraRow = para.ObjectKey as DataRow;
                                // Parameters that lack either health_min or health_max are not
                                // checked at all.
                                if (null != paraRow&&!string.IsNullOrEmpty(paraRow["health_min"].ToString())&&!string.IsNullOrEmpty(paraRow["health_max"].ToString()))
                                {
                                    // For example, with health_min 10, health_max 20, para_id P1
                                    // and advice_value 15, the filter becomes "P1 <10 or P1>20  or
                                    // P1<>15". A blank advice value drops the last clause.
                                    string filter =string.Format( "{2} <{0} or {2}>{1} {3}",
                                        paraRow["health_min"],paraRow["health_max"],
                                        paraRow["para_id"],string.IsNullOrEmpty(paraRow["advice_value"].ToString().Trim())
                                        ?string.Empty:" or "+paraRow["para_id"]+"<>"+ paraRow["advice_value"]);
                                    // Matching rows are taken in oid order.
                                    DataRow[] rows = tempResult.Select(filter, "oid");
                                    foreach (DataRow row in rows)
                                    {
                                        DataRow newRow = result.NewRow();
                                        newRow["日期"] = DateTime.Parse(row["time_stamp"].ToString()).ToShortDateString();
                                        // DataRow column lookup by name ignores case, so "oid"
                                        // resolves to the OID column.
                                        newRow["oid"] = row["oid"];
                                        newRow["中文名"] = row["lc_name"];
                                        newRow["参数名"] = paraRow["lc_name"];
                                        newRow["当前值"] = row[paraRow["para_id"].ToString()];
                                        newRow["取值范围"] = paraRow["health_min"]+"-"+ paraRow["health_max"];
                                        newRow["建议值"] = paraRow["advice_value"];
                                        result.Rows.Add(newRow);
                                    }
                                }
                            }
                        }
                    }

                    // The table is marked only after its query ran; any later parameter from the
                    // same table skips the whole block.
                    hashTable.Add(item.ObjectName,item.ObjectName);
                }
            }
            result.SetupCaptions();
            return result;
        }


        internal DataSet PerfDataQuery(RNOP.UIDS.CustomObjects.AlysTime alysTime, RNOP.UIDS.Share.Model.ObjFilterShare objFilter, string[] configFields, IEnumerable<string> counterIds, string filter)
        {
            DataSet result = new DataSet();
            string sql = "select ";
            IList<RNOP.UIDS.Model.BaseObject> counterList = new List<RNOP.UIDS.Model.BaseObject>();
            foreach (string counterId in counterIds)
            {
                string id = counterId;
                // Counter definitions are looked up by id; unknown ids are dropped. The queried
                // table is table_name with "_3" appended, so a table_name of T becomes T_3.
                DataRow counterRow =RNOP.UIDS.CDMA.Model.BaseData.PlatPmCounterDef.GetDataRowById(id);
                if (null != counterRow)
                {
                    counterList.Add(new RNOP.UIDS.Model.BaseObject(string.Format("{0}_3",counterRow["table_name"]), counterRow));
                }
            }

            // Ensures each distinct counter table is queried once, and all of its requested
            // counters go into that single query.
            Hashtable hashTable = new Hashtable();
            foreach (RNOP.UIDS.Model.BaseObject item in counterList)
            {
                sql = "select ";
                foreach (string field in configFields)
                {
                    string f = field;
                    sql += tmpTable + "." + f + ",";
                }
                if (!hashTable.Contains(item.ObjectName))
                {
                    sql += string.Format("{0}.start_time,", item.ObjectName);
                    foreach (RNOP.UIDS.Model.BaseObject counterInfo in counterList)
                    {
                        if (counterInfo.ObjectName == item.ObjectName)
                        {
                            var counterRow = counterInfo.ObjectKey as DataRow;
                            if (null != counterRow)
                            {
                                // Counter columns are aliased to their counter_id, so the returned
                                // tables are keyed by counter id rather than by field name.
                                sql += counterInfo.ObjectName + "." + counterRow["fieldname"] + " as " + counterRow["counter_id"] + ",";
                            }
                        }
                    }
                    if (sql.EndsWith(","))
                    {
                        sql = sql.Substring(0, sql.Length - 1);
                    }

                    sql += " from " + item.ObjectName + "," + tmpTable;
                    // Adjacency tables (_adj_) and carrier tables (_carr) are linked to sectors
                    // through related_sector. All others link on oid, and as above a match at
                    // position zero does not count.
                    if (item.ObjectName.IndexOf("_adj_")>0||item.ObjectName.IndexOf("_carr")>0)
                    {
                        sql += string.Format(@"  where {0}.related_sector={1}.oid and ",
                            item.ObjectName, tmpTable);  
                    }
                    else
                    {
                        sql += string.Format(@"  where {0}.oid={1}.oid and ",
                           item.ObjectName, tmpTable);
                    }
                    // The caller's filter is spliced in as raw SQL and followed by " and ", so it
                    // must be a complete condition without a leading or trailing connective.
                    if(!string.IsNullOrEmpty(filter))
                    {
                        sql +=filter;
                        sql +=" and ";
                    }
                   // Unlike the parameter check, this applies the hour-level window on s_hour and
                   // start_time.
                   sql +=alysTime.GetTimeWhere("s_hour","start_time","start_time");
                    var result1 = new RNOP.UIDS.CustomObjects.MDataTable();
                    RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.Fill(sql, result1);
                    result1.SetupCaptions();
                    // Each table is named after its source table, so callers can find a counter
                    // table's data in the DataSet by that name.
                    result1.TableName = item.ObjectName;
                    result.Tables.Add(result1);
                    hashTable.Add(item.ObjectName, item.ObjectName);
                }
            }
            return result;
        }

    }
}
