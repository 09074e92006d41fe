/*
 * Builds report data for a set of network objects. Each constructor resolves the objects (sectors
 * by default, or BTSes for the BTS level code) and saves their configured fields into a temporary
 * table whose name is kept in tmpTable. The query methods then join that table with alarm,
 * parameter or performance tables in SQL assembled at run time, so every method depends on the
 * tmpTable set by a constructor. ParaStatusCheck and PerfDataQuery issue one query per distinct
 * source table, and perColumSwitch turns a performance table into one row per counter.
 * SectorReportDS takes the sector filter type and forwards to these methods.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;

using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;

using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;

using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Share.Model;

#region imported namespaces.
#endregion

namespace RNOP.UIDS.CDMA.DAL.Reports
{
    class ReportDS
    {
        /// <summary>
        /// Holds the name returned by SaveMiddleTempTable. Each query uses it verbatim as a table
        /// name and reads the configured fields as its columns.
        /// </summary>
        string tmpTable;

        internal ReportDS(string[] cfgFields, ObjFilterShare objFilter, string levelId)
        {
            Init(cfgFields, objFilter, levelId);
        }

        internal ReportDS(string[] cfgFields, ObjFilterShare objFilter)
        {
            Init(cfgFields, objFilter, GlobalVariable.GetLevelCode("CELLLEVEL"));
        }

        /// <summary>
        /// Builds a filter for the single given cell oid, so the temp table holds only that
        /// sector's rows; no level code is consulted.
        /// </summary>
        internal ReportDS(string[] cfgFields, string oid)
        {
            ObjFilterShare objFilter = new ObjFilterShare();
            objFilter.CellOid = new string[] { oid };

            MDataTable sectorTable = SectorData.FindSectors(objFilter);

            this.tmpTable = AdoNetHelper.Instance.SaveMiddleTempTable(sectorTable, cfgFields);
        }

        private void Init(string[] cfgFields, ObjFilterShare objFilter, string levelId)
        {
            MDataTable objTable = null;

            // Only the cell and BTS level codes choose a source; for any other level, objTable is
            // still null when it is passed to SaveMiddleTempTable.
            if (levelId == GlobalVariable.GetLevelCode("CELLLEVEL"))
                objTable = SectorData.FindSectors(objFilter);
            else if (levelId == GlobalVariable.GetLevelCode("BTSLEVEL"))
                objTable = BtsData.FindBtses(objFilter);


            this.tmpTable = AdoNetHelper.Instance.SaveMiddleTempTable(objTable, cfgFields);


        }


        #region 告警查询
        internal MDataTable GetAlarmInfo(AlysTime alysTime)
        {

            // Matches each alarm to a temp-table row either by the row's own oid or by its
            // related_bts, so the temp table must have a related_bts column. The time condition
            // comes from AlysTime, using s_hour and occur_time.
            string strSQL = string.Format(@"select  t1.oid 对象标识,objlevel 告警级别,obj_cnname 对象名,orig_cause 告警原因 from alm_info t1,{0} t2 where (t1.oid=t2.oid or t1.oid=t2.related_bts) and {1}",
                        tmpTable,
                        alysTime.GetTimeWhere("s_hour", "occur_time","occur_time"));

            MDataTable aTable = new MDataTable("AlarmInfoResult");

            AdoNetHelper.Instance.Fill(strSQL, aTable);

            // A non-empty result is grouped by cause, object and level, with a count per group; an
            // empty result makes the method return null.
            if (aTable.Rows.Count > 0 && aTable.Columns.Count > 0)
            {
                aTable = aTable.SelectGroupByInto("AlarmStatResult", "count(告警原因) 出现次数, 告警级别,  对象标识, 对象名, 告警原因", string.Empty, "告警原因,对象标识,告警级别");
            }
            else
            {
                aTable = null;
            }

            if (aTable != null)
                
            {
                if (aTable.Columns.Count>0 && aTable.Columns[0].Caption == "告警原因")
                {

                    aTable.Columns[0].Caption = "出现次数";
                }
            }

            return aTable;
        }
        #endregion

        #region 参数检查
        /// <summary>
        /// Returns one row per object and parameter whose value at alysTime.EndDate is out of
        /// range. configFields must include oid and lc_name, because the result rows read both.
        /// </summary>
        internal MDataTable ParaStatusCheck(AlysTime alysTime, string[] configFields, IEnumerable<string> paraIds)
        {
            MDataTable outTable = new MDataTable();
            outTable.Columns.AddRange(new  DataColumn[] { new DataColumn("日期", typeof(String)),
                                              new DataColumn("OID", typeof(String)),
                                              new DataColumn("中文名", typeof(String)),
                                              new DataColumn("参数名", typeof(String)),
                                              new DataColumn("当前值", typeof(String)),
                                              new DataColumn("取值范围", typeof(String)),
                                              new DataColumn("建议值", typeof(String))});
            string strSQL;

            IList<BaseObject> collParas = new List<BaseObject>();

            // Unknown parameter ids are skipped. Each known one is stored with its defining table
            // name, so parameters can be grouped by table.
            foreach (string paraId in paraIds)
            {
                string temp = paraId;

                DataRow paraInfo = ParaTables.GetPara(temp);

                if (paraInfo != null)
                {
                    collParas.Add(new BaseObject(paraInfo["table_name"].ToString(), paraInfo));
                }
            }

            // processed records the tables already queried, so all parameters of one table share a
            // single query.
            Hashtable processed = new Hashtable();
            foreach (BaseObject pIns in collParas)
            {
                strSQL = "select ";

                foreach (string configField in configFields)
                {
                    string temp = configField;

                    strSQL += (tmpTable + "." + temp + ",");
                }

                if (processed.Contains(pIns.ObjectName))
                    continue;

                strSQL += pIns.ObjectName + ".time_stamp,";

                // Adds every parameter of the current table as its field aliased to its para_id;
                // for example, fieldname f1 with para_id P1 becomes tbl.f1 as P1.
                foreach (BaseObject pIns2 in collParas)
                {
                    BaseObject vIns2 = pIns2;

                    if (vIns2.ObjectName == pIns.ObjectName)
                    {
                        DataRow pInfo2 = vIns2.ObjectKey as DataRow;

                        if (pInfo2 != null)
                        {
                            strSQL += vIns2.ObjectName + "." + pInfo2["fieldname"] + " as " + pInfo2["para_id"] + ",";
                        }
                    }
                }

                if (strSQL.EndsWith(","))
                    strSQL = strSQL.Substring(0, strSQL.Length - 1);

                strSQL += " from " + pIns.ObjectName + "," + tmpTable;

                // IndexOf(...) > 0 only matches a marker that appears after the first character.
                // Tables with _adj_ or carr_ join on related_sector; all other tables join on oid.
                if (pIns.ObjectName.IndexOf("_adj_") > 0)
                {
                    strSQL += "  where " + pIns.ObjectName + ".related_sector=" + tmpTable + ".oid and ";
                }
                //对于CarrierKpi表，用sector的oid进行链接
                else if (pIns.ObjectName.IndexOf("carr_") > 0)
                {
                    strSQL += "  where " + pIns.ObjectName + ".related_sector=" + tmpTable + ".oid and ";
                }
                else
                {
                    strSQL += "  where " + pIns.ObjectName + ".oid=" + tmpTable + ".oid and ";
                }

                // Only the snapshot whose time_stamp equals alysTime.EndDate is checked.
                strSQL += "time_stamp=" + AdoNetHelper.Instance.GetDateExpression(alysTime.EndDate);

                MDataTable tmpResult = new MDataTable();

                AdoNetHelper.Instance.Fill(strSQL, tmpResult);

                if (tmpResult.Columns.Count > 0)
                {
                    foreach (BaseObject vIns2 in collParas)
                    {
                        BaseObject pIns2 = vIns2;
                        if (pIns2.ObjectName == pIns.ObjectName)
                        {
                            DataRow pInfo2 = pIns2.ObjectKey as DataRow;
                            // Parameters missing either health bound are never checked. The filter
                            // flags values below the minimum, values above the maximum, and values
                            // that differ from a non-blank advice value. For example, with
                            // health_min 0, health_max 10, para_id P1 and advice 5, the filter
                            // reads "P1 <0 or P1>10  or P1<>5".
                            if (pInfo2 != null && !(string.IsNullOrEmpty(pInfo2["health_min"].ToString()) || string.IsNullOrEmpty(pInfo2["health_max"].ToString())))
                            {
                                string strCon4Para = string.Format("{2} <{0} or {2}>{1} {3}", pInfo2["health_min"], pInfo2["health_max"], pInfo2["para_id"],
                                    string.IsNullOrEmpty(pInfo2["advice_value"].ToString().Trim()) ? string.Empty : " or " + pInfo2["para_id"] + "<>" + pInfo2["advice_value"]);

                                DataRow[] tempRows = tmpResult.Select(strCon4Para, "oid");

                                foreach(DataRow tt in tempRows)
                                {
                                    DataRow newTR = outTable.NewRow();
                                    // The time_stamp value must parse as a date; only the short
                                    // date form is stored.
                                    newTR["日期"] = DateTime.Parse(tt["time_stamp"].ToString()).ToShortDateString();
                                    newTR["oid"] = tt["oid"];
                                    newTR["中文名"] = tt["lc_name"];
                                    newTR["参数名"] = pInfo2["lc_name"];
                                    newTR["当前值"] = tt[pInfo2["para_id"].ToString()];
                                    newTR["取值范围"] = pInfo2["health_min"] + "-" + pInfo2["health_max"];
                                    newTR["建议值"] = pInfo2["advice_value"];
                                    outTable.Rows.Add(newTR);
                                }
                            }
                        }
                    }
                }
                // The table is marked only after its query has run, so later parameters of the
                // same table reach the continue above and are skipped.
                processed.Add(pIns.ObjectName, pIns.ObjectName);
            }

            outTable.SetupCaptions();
            return outTable;
        }
        #endregion

        #region 小区性能查询
        /// <summary>
        /// 小区性能查询
        /// </summary>
        internal DataSet PerfDataQuery(AlysTime alysTime, string[] configFields, IEnumerable<string> counterIds, string filter)
        {

            // Returns one DataTable per distinct counter table, named after that table plus _3. An
            // empty counterIds list, or one containing only unknown ids, gives an empty DataSet.
            DataSet resultSet = new DataSet();

            string strSQL;

            IList<BaseObject> collCounters = new List<BaseObject>();

            foreach (string temp in counterIds)
            {

                // Counters that GetById does not find are skipped; the rest are grouped by
                // TableName, in the same way as ParaStatusCheck.
                PlatPmCounterDef cd = PlatPmCounterDef.GetById(temp);

                if (cd != null)
                {
                    collCounters.Add(new BaseObject(cd.TableName, cd));
                }
            }

            Hashtable processed = new Hashtable();
            foreach (BaseObject pIns in collCounters)
            {
                strSQL = "select ";

                foreach (string configField in configFields)
                {
                    string temp = configField;

                    strSQL += tmpTable + "." + temp + ",";
                }

                if (processed.Contains(pIns.ObjectName))
                    continue;

                // Counters are read from the table name plus _3, each as FieldName aliased to
                // CounterId, with start_time giving the period.
                strSQL += pIns.ObjectName + "_3.start_time,";

                foreach (BaseObject pIns2 in collCounters)
                {
                    if (pIns2.ObjectName == pIns.ObjectName)
                    {
                        PlatPmCounterDef cdIns2 = pIns2.ObjectKey as PlatPmCounterDef;

                        if (cdIns2 != null)
                        {
                            strSQL += pIns2.ObjectName + "_3." + cdIns2.FieldName + " as " + cdIns2.CounterId + ",";
                        }
                    }
                }

                if (strSQL.EndsWith(","))
                    strSQL = strSQL.Substring(0, strSQL.Length - 1);

                //carriid是carr_表的关联字段，写死近来，因为原来的clis没用写关联字段
                if (pIns.ObjectName.IndexOf("_adj_") > 0 || pIns.ObjectName.IndexOf("_carr") >0)
                {

                    // Tables with _adj_ or _carr also return carr_id and join on related_sector
                    // instead of oid.
                    strSQL += ",carr_id ";
                }

                strSQL += " from " + pIns.ObjectName + "_3," + tmpTable;

                //对于AdjPmKpi表，用sector的oid进行链接
                if (pIns.ObjectName.IndexOf("_adj_") > 0 || pIns.ObjectName.IndexOf("_carr") > 0)
                {
                    strSQL += "  where " + pIns.ObjectName + "_3.related_sector=" + tmpTable + ".oid and ";
                }
                else
                {
                    strSQL += "  where " + pIns.ObjectName + "_3.oid=" + tmpTable + ".oid and ";
                }

                // A non-empty filter is inserted verbatim as one more condition, ahead of the time
                // condition built on start_time.
                if (!string.IsNullOrEmpty(filter))
                {
                    strSQL += filter ;
                    strSQL += " and ";
                }

                strSQL += alysTime.GetTimeWhere("s_hour", "start_time", "start_time");

                MDataTable tmpResult = new MDataTable();
                AdoNetHelper.Instance.Fill(strSQL, tmpResult);

                tmpResult.SetupCaptions();
                // Each source table is queried only once, so these names stay distinct within the
                // DataSet.
                tmpResult.TableName = pIns.ObjectName + "_3";

                resultSet.Tables.Add(tmpResult);

                processed.Add(pIns.ObjectName, pIns.ObjectName);
            }

            return resultSet;
        }

        #endregion

        #region 点列转行专用

        /// <summary>
        /// Turns columns into rows: each input row yields one output row per id in perf, holding
        /// oid, lc_name, start_time, that column's caption as the type, and its value. For example,
        /// 2 rows and 3 ids give 6 rows. Null or empty input returns null. Every id in perf must
        /// name a column, and its values are stored in a double column.
        /// </summary>
        public MDataTable perColumSwitch(MDataTable mDataTable, IList<string> perf)
        {
            if (mDataTable == null || mDataTable.Rows.Count == 0)
                return null;

            MDataTable result = new MDataTable("性能数据");
            result.Columns.Add("小区OID", typeof(string));
            result.Columns.Add("中文名", typeof(string));
            result.Columns.Add("时间", typeof(string));
            result.Columns.Add("类型", typeof(string));
            result.Columns.Add("次数/比率", typeof(double));

            foreach (DataRow dr in mDataTable.Rows)
            {
                for (int index = 0; index < perf.Count; index++)
                {
                    DataRow nr = result.NewRow();
                    nr["小区OID"] = dr["oid"];
                    nr["中文名"] = dr["lc_name"];
                    nr["时间"] = dr["start_time"];
                    nr["类型"] = mDataTable.Columns[perf[index]].Caption;
                    nr["次数/比率"] = dr[perf[index]];
                    result.Rows.Add(nr);
                }
            }
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Entry point for the sector level. Its constructors cast ObjFilter to ObjFilterShare or take
    /// a single oid, and its methods pass their arguments unchanged to ReportDS.
    /// </summary>
    class SectorReportDS : ReportDS
    {
        public SectorReportDS(string[] cfgFields, ObjFilter objFilter):base(cfgFields,(ObjFilterShare)objFilter)
        {

        }


        public SectorReportDS(string[] cfgFields, string oid)
            : base(cfgFields,oid)
        {

        }

        #region 告警查询

        internal MDataTable QueryAlarm(AlysTime alysTime)
        {
            return base.GetAlarmInfo(alysTime);
        }
        #endregion

        #region 参数检查
        internal MDataTable ParaStatusCheck(AlysTime alysTime, string[] configFields, IEnumerable<string> paraIds)
        {
            return base.ParaStatusCheck(alysTime, configFields, paraIds);
        }
        #endregion

        #region 性能查询
        /// <summary>
        /// 小区性能查询
        /// </summary>
        internal DataSet PerfDataQuery(AlysTime alysTime, string[] configFields, IEnumerable<string> counterIds, string filter)
        {
            return base.PerfDataQuery(alysTime, configFields, counterIds, filter);
        }
        #endregion
    }
}
