/*
 * Copies the sectors that match a filter into a middle temp table once, in the constructor, and
 * then joins that table against alarm, parameter and performance tables. The parameter and
 * performance methods group the requested IDs by their source table. A Hashtable of tables already
 * handled ensures each table is queried only once per call. Every query selects the configured
 * sector fields from the temp table, so the same field list is expected in the constructor and in
 * those methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.DAL.Reports
{
    class TchDropReportDs
    {
        // 临时存取扇区信息的全内存表
        private readonly string tmpTable;

        /// <summary>
        /// Keeps the temp table name returned by SaveMiddleTempTable; cfgFields decides which
        /// sector columns the table holds. The method queries below select tmpTable.field for each
        /// configured field, so these fields must exist in the table.
        /// </summary>
        internal TchDropReportDs(string[] cfgFields, ObjFilterShare objFilter)
        {
            //获取小区
            MDataTable sectors = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSectors(objFilter);
            this.tmpTable = AdoNetHelper.Instance.SaveMiddleTempTable(sectors, cfgFields);
        }

        /// <summary>
        /// Joins alarms to sectors when the alarm object is the sector itself or its related_bts.
        /// The time range is applied to occur_time.
        /// </summary>
        internal MDataTable GetAlarmInfo(AlysTime alysTime, ObjFilter objFilter)
        {
            // data 查询结果
            string sql = string.Format("select  t2.lc_name 小区名,t2.oid 小区标识, t1.oid 对象标识,obj_cnname 对象名,orig_cause 告警原因 from alm_info t1,{0} t2 where (t1.oid=t2.oid or t1.oid=t2.related_bts) and {1}",
                this.tmpTable,
                alysTime.GetTimeWhere("s_hour", "occur_time", "occur_time"));

            MDataTable data = new MDataTable("AlarmInfoResult");
            AdoNetHelper.Instance.Fill(sql, data);
            // 告警出现数统计表
            if (data != null && data.Columns.Count > 0)
            {
                // Groups the rows by alarm reason and object, adding an occurrence count. A fill
                // that returns no columns makes the method return null.
                data = data.SelectGroupByInto("AlarmStatResult", "count(告警原因) 出现次数,小区名, 小区标识,  对象标识, 对象名, 告警原因", string.Empty, "告警原因,对象标识");
            }
            else
            {
                data = null;
            }

            if (data != null)
            {
                if (data.Columns.Count > 0 && data.Columns[0].Caption == "告警原因")
                {
                    data.Columns[0].Caption = "出现次数";
                }
            }

            return data;
        }

        /// <summary>
        /// 参数异常
        /// </summary>
        internal MDataTable ParaStatusCheck(AlysTime alysTime, ObjFilterShare objFilter,string[] configFields, IEnumerable<string> paraIds)
        {
            // The output columns are: date, OID, sector Chinese name, parameter name, current
            // value, allowed range and advised value.
            MDataTable data = new MDataTable();
            data.Columns.AddRange(new DataColumn[]{
                                    new DataColumn("日期", typeof(string)),
                                    new DataColumn("OID", typeof(string)),
                                    new DataColumn("中文名", typeof(string)),
                                    new DataColumn("参数名", typeof(string)),
                                    new DataColumn("当前值", typeof(string)),
                                    new DataColumn("取值范围", typeof(string)),
                                    new DataColumn("建议值", typeof(string))
                                    });

            string sql = "select ";
            //获取对应指标列表 参数
            IList<BaseObject> obs = new List<BaseObject>();
            foreach (string p in paraIds)
            {
                string paraID = p;
                // Each ID is resolved to its definition row, and unknown IDs are dropped. The row
                // is stored under its table_name, so IDs that share a table fall into one group.
                DataRow row = RNOP.UIDS.DAL.Share.BaseData.ParaTables.GetPara(paraID);

                if (row != null)
                {
                    obs.Add(new BaseObject(row["table_name"].ToString(), row));
                }
            }

            Hashtable htTable = new Hashtable();

            foreach (BaseObject ob in obs)
            {
                sql = "select ";

                foreach (string f in configFields)
                {
                    string field = f;
                    sql += this.tmpTable + "." + field + ",";
                }
                // Only the first ID of each table builds a query, and that query covers every
                // requested parameter of the table. For example, P1 and P2 in table T plus P3 in
                // table U give exactly two queries.
                if (!htTable.Contains(ob.ObjectName))
                {
                    sql += string.Format("{0}.time_stamp,", ob.ObjectName);

                    foreach (BaseObject autoPara in obs)
                    {
                        var bs = autoPara;

                        if (bs.ObjectName == ob.ObjectName)
                        {
                            var dr = bs.ObjectKey as DataRow;

                            if (dr != null)
                            { 
                                 // Each parameter column is aliased by its para_id, so the checks
                                 // below can read the value by ID.
                                 sql += string.Format("{0}.{1} as {2},", bs.ObjectName, dr["fieldname"], dr["para_id"]);
                            }
                        }
                    }
                    if (sql.EndsWith(","))
                        sql = sql.Substring(0, sql.Length - 1);

                    sql += " from " + ob.ObjectName + "," + this.tmpTable;

                    // Tables whose name contains "_adj_" after the first character join on
                    // related_sector; all other tables join on oid.
                    if (ob.ObjectName.IndexOf("_adj_") > 0)
                        sql += string.Format("  where {0}.related_sector={1}.oid and ", ob.ObjectName, this.tmpTable);
                    else
                        sql += string.Format("  where {0}.oid={1}.oid and ", ob.ObjectName, this.tmpTable);
                    sql += alysTime.GetTimeWhereWithoutHour("time_stamp", "time_stamp");


                    MDataTable tempTable = new MDataTable();
                    AdoNetHelper.Instance.Fill(sql, tempTable);

                    if (tempTable.Columns.Count > 0)
                    {
                        foreach (BaseObject autoPara in obs)
                        {
                            var bs = autoPara;

                            if (bs.ObjectName == ob.ObjectName)
                            {
                                var dr = bs.ObjectKey as DataRow;

                                // Only parameters with both health_min and health_max set are
                                // checked. A value is flagged when it is below the minimum, above
                                // the maximum, or different from a non-empty advice_value. For
                                // example, min 0, max 10 and advice 5 give "P <0 or P>10  or
                                // P<>5", so 7 is flagged and 5 is not.
                                if (dr != null && !string.IsNullOrEmpty(dr["health_min"].ToString()) && !string.IsNullOrEmpty(dr["health_max"].ToString()))
                                {
                                    string where = string.Format("{2} <{0} or {2}>{1} {3}", dr["health_min"], dr["health_max"], dr["para_id"], string.IsNullOrEmpty(dr["advice_value"].ToString().Trim()) ? string.Empty : " or " + dr["para_id"] + "<>" + dr["advice_value"]);

                                    // Results are sorted by oid. configFields must include oid and
                                    // lc_name, because both are read from each flagged row.
                                    DataRow[] paraBadRows = tempTable.Select(where, "oid");
                                    foreach (DataRow r in paraBadRows)
                                    {
                                        var dr1 = data.NewRow();
                                        // time_stamp is parsed as text using the current culture,
                                        // and only the date part is kept.
                                        dr1["日期"] = DateTime.Parse(r["time_stamp"].ToString()).ToShortDateString();
                                        // The DataRow indexer finds the "OID" column despite the
                                        // different case, because the name is unique apart from
                                        // case.
                                        dr1["oid"] = r["oid"];
                                        dr1["中文名"] = r["lc_name"];
                                        dr1["参数名"] = dr["lc_name"];
                                        dr1["当前值"] = r[dr["para_id"].ToString()];
                                        dr1["取值范围"] = dr["health_min"] + "-" + dr["health_max"];
                                        dr1["建议值"] = dr["advice_value"];
                                        data.Rows.Add(dr1);
                                    }
                                }
                            }
                        }
                    }
                    htTable.Add(ob.ObjectName, ob.ObjectName);
                }
            }
            data.SetupCaptions();
            return data;
        }

        #region  性能数据
        /// <summary>
        /// Returns one DataTable per distinct source table, named after that table. Each table
        /// holds the configured sector fields, start_time and one column per counter ID.
        /// </summary>
        internal DataSet PerfDataQuery(AlysTime alysTime, ObjFilterShare objFilter, string[] configFields, IEnumerable<string> counterIds, string filter)
        {
            DataSet dataSet = new DataSet();
            string sql = "select ";
            //获取对应指标列表 参数
            IList<BaseObject> obs = new List<BaseObject>();
            foreach (string t in counterIds)
            {
                string counterid = t;
                var row = PlatPmCounterDef.GetDataRowById(counterid);

                if (row != null)
                {
                    // The "_3" suffix is appended to the counter's table_name, so counters are
                    // grouped and queried by the suffixed name.
                    obs.Add(new BaseObject(string.Format("{0}_3", row["table_name"]), row));
                }
            }

            Hashtable htTable = new Hashtable();

            foreach (BaseObject ob in obs)
            {
                sql = "select ";

                foreach (string f in configFields)
                {
                    string field = f;
                    sql += this.tmpTable + "." + field + ",";
                }

                if (!htTable.Contains(ob.ObjectName))
                {
                    sql += string.Format("{0}.start_time,", ob.ObjectName);

                    foreach (BaseObject autoPara in obs)
                    {
                        var bs = autoPara;
                        if (bs.ObjectName == ob.ObjectName)
                        {
                            var dr = bs.ObjectKey as DataRow;

                            if (dr != null)
                            {
                                sql += string.Format("{0}.{1} as {2},", bs.ObjectName, dr["fieldname"], dr["counter_id"]);
                            }
                        }
                    }
                    if (sql.EndsWith(","))
                        sql = sql.Substring(0, sql.Length - 1);

                    // Tables whose names contain "_adj_" or "_carr" also return carr_id and join
                    // on related_sector instead of oid.
                    if (ob.ObjectName.IndexOf("_adj_") > 0 || ob.ObjectName.IndexOf("_carr") > 0)
                    {
                        sql += string.Format(" ,{0}.carr_id ", ob.ObjectName);
                    }

                    sql += " from " + ob.ObjectName + "," + this.tmpTable;

                    if (ob.ObjectName.IndexOf("_adj_") > 0 || ob.ObjectName.IndexOf("_carr") > 0)
                        sql += string.Format("  where {0}.related_sector={1}.oid and ", ob.ObjectName, this.tmpTable);
                    else
                        sql += string.Format("  where {0}.oid={1}.oid and ", ob.ObjectName, this.tmpTable);
                    // The caller's filter is inserted as an extra condition before the time range.
                    if (!string.IsNullOrEmpty(filter))
                    {
                        sql += filter;
                        sql += " and ";
                    }
                    // The time range applies to start_time, with s_hour as the hour column name
                    // handed to GetTimeWhere.
                    sql += alysTime.GetTimeWhere("s_hour", "start_time", "start_time");

                    MDataTable data = new MDataTable();
                    AdoNetHelper.Instance.Fill(sql, data);
                    data.SetupCaptions();
                    data.TableName = ob.ObjectName;
                    dataSet.Tables.Add(data);

                    htTable.Add(ob.ObjectName, ob.ObjectName);
                }
            }

            return dataSet;
        }
        #endregion
    }
}
