/*
 * Holds the SQL queries behind the repeater alarm analysis. The queries read repeater rows, the
 * cells each repeater is tied to, and per-cell counter statistics. The Hashtable methods build an
 * "oid=… or oid=…" filter from cell ids, run it with a caller-supplied time condition, and return
 * one DataRow per oid. The HashTable overload of GetPmStatData2 goes through PmQuery and then
 * collapses rows per oid with StatResult and CalculateResult. GetDTAlysResult only supplies the
 * empty schema of the table used for export. Every cell or repeater id placed in SQL goes through
 * EscapeSql first, but the whereTime text is inserted as given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.Framework;
using RNOP.UIDS.Model.Share.PlatTables;

namespace RNOP.UIDS.CDMA.DAL.Theme
{

    /// <summary>
    /// 中继小区告警分析查询语句类
    /// </summary>
    class RepeaterAlysQuery
    {
        /// <summary>
        /// 根据参数查找小区列表(无参数表)
        /// </summary>
        public static MDataTable GetRepeaterTable(int cityID, DateTime timeStamp)
        {
            // Installing the CreateDataTable delegate makes ExecuteDataTable build an MDataTable,
            // which is what lets the result be cast to MDataTable below.
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            // Only rows with serial_no 0 for the given city and exact time stamp are read. Column
            // aliases rename the fields for callers, and cellName is selected as an empty string
            // column.
            string sql =
                " select oid,lc_name lcName,dredge_time workDate, related_sector sectorOid,'' cellName  from ne_repeater_c where serial_no=0 and city_id="
                + cityID + " AND time_stamp = " + db.SqlHelper.GetDateExpression(timeStamp) + "";
            MDataTable dt = (MDataTable)db.ExecuteDataTable(sql);
            return dt;
        }

        /// <summary>
        /// 获得计算结果
        /// </summary>
        public static DataTable GetAlysResultData(int cityID, string[] repeaterOids, string[] counterIDs, int severalDay, int alysTime)
        {
            // The parameter table and its field list come from the counter ids. Only the oid
            // filter built from repeaterOids narrows the rows, and the remaining arguments are not
            // used in the query.
            ParaTableInfo paraTable = CounterData.GetParaTableInfo(counterIDs);

            string sqlStr = "select " + paraTable.BuildFieldString() +
                " from "
                + paraTable.TableName + " where ("+ CounterData.GetFilterOid(repeaterOids)+")";

            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sqlStr);
            return dt;
        }   

        #region 

        /// <summary>
        /// 根据多个cellID进行汇总，获取汇总后的result
        /// </summary>
        public static Hashtable GetPmStatData(int cityID, string[] counterIDs, List<string> cellID, string whereTime)
        {
            Hashtable returnValue = new Hashtable();
            //Para表名
            ParaTableInfo paraTable = CounterData.GetParaTableInfo(counterIDs);
            // Each id adds "or oid='…'" with no leading space. For ids A and B this builds "or
            // oid='A'or oid='B'".
            string strWhere = "";
            int i;
            for (i = 0; i < cellID.Count; i++)
            {
                strWhere = strWhere + "or oid='" + EscapeSql(cellID[i]) + "'";
            }

            // Substring(2) strips the first "or", turning the example into " oid='A'or oid='B'".
            // An empty cellID list leaves "" here, so Substring throws. The grouping by oid and
            // start_time yields one averaged row per cell per time.
            string sqlStr = "select oid," + paraTable.BuildAvgFieldString() + " from " + paraTable.TableName + " where ("+
                strWhere.Substring(2) + ") and (" + whereTime + ")  group by oid,start_time";
            
            DataTable reTable = AdoNetHelper.Instance.QueryDataTable(sqlStr);
            foreach (DataRow r in reTable.Rows)
            {
                // A cell with several time rows keeps only the first row the database returns,
                // since later rows for the same oid are skipped.
                if (returnValue.Contains(r["oid"].ToString()))
                { continue; }
                else
                    returnValue.Add(r["oid"].ToString(), r);
            }

            return returnValue;
        }

        /// <summary>
        /// 获取小区参数Oid,从网优库中读取该信息
        /// </summary>
        /// <param name="repeaterOid">中继oid</param>
        /// <param name="timeStamp">时间戳</param>
        /// <returns>小区Oid集</returns>
        public static DataRow[] GetCellOid(string repeaterOid, DateTime timeStamp)
        {
            // The repeater oid is matched with IN on a single quoted value, limited to serial_no 0
            // and the exact time stamp.
            string sql = @" select oid,lc_name, related_sector,related_bts,dredge_time from ne_repeater_c " +
                      @" where serial_no=0" + " and oid in ('" + EscapeSql(repeaterOid) + "')  " + 
                      @" AND time_stamp = " +AdoNetHelper.Instance.GetDateExpression(timeStamp)+ "";
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            // Callers get null rather than an empty array when the repeater has no row, so they
            // must check for null.
            if (dt == null || (dt.Rows.Count < 1))
            {
                return null;
            }
            // Copies the rows into an array in query order. The rows still belong to the
            // DataTable.
            DataRow[] resultDr = new DataRow[dt.Rows.Count];
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                resultDr[j] = dt.Rows[j];
            }
            return resultDr;
        }
        #endregion


        #region 原因定位

        /// <summary>
        /// 返回需要导出的表格
        /// </summary>
        public static  MDataTable GetDTAlysResult()
        { 
            // Returns only the column layout, with no rows. The three counter columns are double,
            // while every other column is a string.
            MDataTable mdt = new MDataTable();
            #region 构建mdt
            mdt.Columns.Add("repeaterOid", typeof(string));
            mdt.Columns.Add("repeaterName", typeof(string));//中继名
            mdt.Columns.Add("cellType", typeof(string));//小区类型
            mdt.Columns.Add("AdjCell", typeof(string));
            mdt.Columns.Add("cellOid", typeof(string));//小区Oid
            mdt.Columns.Add("cellName", typeof(string));//小区名
            mdt.Columns.Add("sectorNo", typeof(string));//扇区号
            mdt.Columns.Add("workDate", typeof(string));//中继开通时间
            mdt.Columns.Add("counterName", typeof(string));//计数器名
            mdt.Columns.Add("counterID", typeof(string));//计数器ID
            mdt.Columns.Add("counterValue1", typeof(double));//计数器值1
            mdt.Columns.Add("counterValue2", typeof(double));//计数器值2
            mdt.Columns.Add("diffValue", typeof(double));//计数器值1-值2
            mdt.Columns.Add("relatedSector", typeof(string));//中继站上行扇区
            mdt.Columns.Add("relatedBts", typeof(string));//中继站上行BTS
            #endregion
            return mdt;
        }

        public static Hashtable GetPmStatData2(int cityID, string[] counterIDs, Hashtable cellID, string whereTime)
        {
            Hashtable returnValue = new Hashtable();
            List<DataQueryColumn> listcol = new List<DataQueryColumn>();
            List<DataQueryFilter> listWhere = new List<DataQueryFilter>();
            // start_time and oid are requested without aggregation, and every counter id is
            // requested with the aggregation flag set.
            listcol.Add(new DataQueryColumn("start_time", false));
            listcol.Add(new DataQueryColumn("oid", false));
            foreach (string col in counterIDs)
            {
                listcol.Add(new DataQueryColumn(col, true ));
            }
            string strWhere = "";
            foreach (string cell in cellID.Keys)
            {
                strWhere = strWhere + "or oid='" + EscapeSql(cell) + "'";
            }
            string sqlStr = "";
            // When the Hashtable has no keys, only the time condition filters the query, so every
            // cell in that time range is returned.
            if (strWhere == "")
            {
                sqlStr = " (" + whereTime + ")";
            }
            else
                sqlStr = "(" +
                strWhere.Substring(2) + ") and (" + whereTime + ")";

            PmQuery pq = new PmQuery();
            DataTable reTable = pq.GetResult(listcol.ToArray(), sqlStr);
            MDataTable mdtReTable = MDataTable.TableToMTable(reTable);
            // The query result still has one row per oid and time. StatResult reduces it to one
            // row per oid, so each oid is added to the result only once.
            mdtReTable = StatResult(mdtReTable);
            
            foreach (DataRow r in mdtReTable.Rows)
            {
                if (returnValue.Contains(r["oid"].ToString()))
                { continue; }
                else
                    returnValue.Add(r["oid"].ToString(), r);
            }

            return returnValue;
        }
        #region 统计

        /// <summary>
        /// 按小区oid和计数器分组后再进行汇总
        /// Gsm的忙时话务统计（求和）,噪声统计（求平均）
        /// </summary>
        private static MDataTable StatResult(MDataTable mdt)
        {
            try
            {
                // Clone copies the columns but no rows, so mdtSum has the input's schema and
                // receives one new row per distinct oid.
                MDataTable mdtSum = mdt.Clone();
                if (mdt == null ||mdt.Rows.Count == 0)
                {
                    return mdt;
                }

                // Tracks the oids already summarised, so each oid is processed only on its first
                // appearance.
                Dictionary<string,string> id = new Dictionary<string,string>();
                foreach (DataRow dr in mdt.Rows)
                {
                    if (!id.ContainsKey(dr["oid"].ToString()))
                    {
                        id.Add(dr["oid"].ToString(),dr["oid"].ToString());

                        DataRow drSum = mdtSum.NewRow();
                        // Gathers every row of the current oid, across all start_time values, as
                        // the input for the aggregation.
                        MDataTable mdtTemp = mdt.Filter("oid ='" + dr["oid"].ToString() + "'");
                        drSum["oid"] = dr["oid"];
                    
                        foreach (DataColumn col in mdt.Columns)
                        {

                            // Only columns whose caption starts with "MC" are aggregated. Other
                            // columns such as start_time stay empty in the summary row.
                            if (col.Caption.StartsWith("MC"))
                            {
                                int? unitId = PlatPmCounterDef.GetById(col.Caption).UnitId;
                                // A counter whose unit id is 6 is averaged over the cell's rows,
                                // and every other counter is summed. For example, values 2 and 4
                                // give 3 for unit 6 and 6 for other units.
                                if (unitId == 6 && unitId != null)
                                {
                                    drSum[col.Caption] = CalculateResult(mdtTemp, col.Caption, "avg");
                                }
                                else
                                {
                                    drSum[col.Caption] = CalculateResult(mdtTemp, col.Caption, "sum");
                                }
                            }
                        }
                        mdtSum.Rows.Add(drSum);
                    }
                }

                return mdtSum;
            }
            catch(Exception e)
            {
                // Any error is rethrown as a plain Exception carrying only the original message.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 根据需求指标名和汇总方式进行汇总
        /// </summary>
        private static double CalculateResult(MDataTable mdt, string countId, string calculateSign)
        {
            // An empty set gives 0 for both sum and avg, which also avoids dividing by zero.
            if (mdt == null || mdt.Rows.Count == 0)
            {
                return 0;
            }

            double returnValue = 0;
            // Any sign other than "sum" or "avg" leaves the value at 0.
            if (calculateSign == "sum")
            {
                foreach (DataRow dr in mdt.Rows)
                {
                    returnValue = returnValue + Convert.ToDouble(dr[countId]);
                }
            }
            else if (calculateSign == "avg")
            {
                foreach (DataRow dr in mdt.Rows)
                {
                    returnValue = returnValue + Convert.ToDouble(dr[countId]);
                }
                // Divides by the number of rows, so rows with zero values still count. For
                // example, 1, 2 and 2 give 5/3.
                returnValue = returnValue / mdt.Rows.Count;
            }

            // Rounds to four decimals, so the avg example 5/3 becomes 1.6667.
            return Math.Round(returnValue, 4);
        }

        #endregion

        public static Hashtable GetPmStatData2(int cityID, string[] counterIDs, List<string> cellID, string whereTime)
        {
            Hashtable returnValue = new Hashtable();
            //Para表名

            ParaTableInfo paraTable = CounterData.GetParaTableInfo(counterIDs);
            string strWhere = "";
            
            for (int i = 0; i < cellID.Count; i++)
            {
                strWhere = strWhere + "or oid='" + EscapeSql(cellID[i]) + "'";
            }

            // Same as GetPmStatData, but also selects lac and ci, and groups by them so they can
            // appear in the select list. The same Substring(2) rule applies, so an empty list
            // throws.
            string sqlStr = "select oid,lac,ci," + paraTable.BuildAvgFieldString() + " from " 
                + paraTable.TableName + " where ("+
                strWhere.Substring(2) + ") and (" + whereTime + ")  group by oid,start_time,lac,ci";
        
            DataTable reTable = AdoNetHelper.Instance.QueryDataTable(sqlStr);
            foreach (DataRow r in reTable.Rows)
            {
                if (returnValue.Contains(r["oid"].ToString()))
                { continue; }
                else
                    returnValue.Add(r["oid"].ToString(), r);
            }

            return returnValue;
        }

        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal. For
            // example, A'B becomes A''B. A null value stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
