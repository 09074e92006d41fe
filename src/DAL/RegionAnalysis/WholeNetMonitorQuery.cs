/*
 * Builds SQL text for network-wide monitoring views and fills MDataTable results through the
 * IDatabase obtained from ServiceLocator. The views are performance counters per city or district,
 * alarm counts and alarm details, and top-N sector rankings. Counter IDs become select lists
 * through PlatPmCounterDef, ID arrays are flattened by JoinElementWithComma, and the timestamp
 * argument is pasted into the WHERE clause as a ready-made condition. Column captions come from
 * the QueryAlarm rows that GetModeCfgData reads. Every public method except GetModeCfgData logs
 * exceptions and returns null; GetModeCfgData logs and rethrows, so callers that wrap it also end
 * up returning null.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OracleClient;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.DAL;
using RNOP.Framework;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.BaseData;
using System.Collections.Generic;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.BLL.Share.Utils;

namespace RNOP.UIDS.CDMA.DAL.RegionAnalysis
{
    public class WholeNetMonitorQuery
    {
        /// <summary>
        /// The fixed arguments select a single performance table, which GetCityPerformance queries.
        /// What the arguments mean is decided inside PlatVendorTable.
        /// </summary>
        public static string GetPerfTableName()
        {
            return PlatVendorTable.GetPerfTableName(0, 6, "L00600", 0);
        }

        /// <summary>
        /// 地市性能指标结果(时间、地市、性能参数1，性能参数2,...性能参数N)
        /// </summary>
        public static MDataTable GetCityPerformance(int[] cityIds, string timestamp, string[] counterIds)
        {
            try
            {
                // An empty city list returns null, while an empty set of known counters returns an
                // empty table. A null array throws here, and the catch turns that into null as
                // well.
                if (cityIds.Length < 1)
                {
                    return null;
                }

                MDataTable districtData = new MDataTable();
                string fieldStr = string.Empty;

                // Each known counter adds "FieldName counterId", so the result column is named
                // after the counter ID. For example, counters A (field f1) and B (field f2) give
                // "f1 A,f2 B". IDs with no definition are skipped without notice.
                foreach (string counterId in counterIds)
                {
                    PlatPmCounterDef counter = PlatPmCounterDef.GetById(counterId);
                    if (counter == null)
                    {
                        continue;
                    }
                    if (fieldStr.Length > 0) fieldStr += ",";
                    fieldStr = fieldStr + counter.FieldName + " " + counterId;
                }

                // When no requested counter is known, the method returns a table with no columns
                // and runs no query.
                if (fieldStr == string.Empty) return districtData;

                // {1} must be a complete boolean SQL condition, such as a comparison on
                // start_time. Rows come back ordered by time and then by city, which gives callers
                // one block of cities per time point.
                string sql = string.Format("select {2} , city_id, start_time from {3} where city_id in ({0}) and {1} order by start_time, city_id  asc",
                                                                        JoinElementWithComma(cityIds), timestamp, fieldStr, GetPerfTableName());
                IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();
                // Each query method here sets the table factory on the resolved IDatabase before
                // calling FillDataTable.
                idatabase.CreateDataTable = MDataTable.CreateMDataTable;
                idatabase.FillDataTable(districtData, sql);
                return districtData;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Builds its select list the same way as GetCityPerformance but reads the fixed table
        /// perf_district_1x_c_3. Aliasing oid as city_id gives district results the same column
        /// names as city results.
        /// </summary>
        public static MDataTable GetDistrictPerformance(int[] disIds, string timestamp, string[] counterIds)
        {
            try
            {
                if (disIds.Length < 1)
                {
                    return null;
                }

                MDataTable districtData = new MDataTable();
                string fieldStr = string.Empty;

                foreach (string counterId in counterIds)
                {
                    PlatPmCounterDef counter = PlatPmCounterDef.GetById(counterId);
                    if (counter == null)
                    {
                        continue;
                    }
                    if (fieldStr.Length > 0) fieldStr += ",";
                    fieldStr = fieldStr + counter.FieldName + " " + counterId;
                }

                if (fieldStr == string.Empty) return districtData;

                string sql = string.Format("select {2} , oid as city_id, start_time from {3} where oid in ({0}) and {1} order by start_time, oid  asc",
                                                                        JoinElementWithComma(disIds), timestamp, fieldStr, "perf_district_1x_c_3");
                IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();
                idatabase.CreateDataTable = MDataTable.CreateMDataTable;
                idatabase.FillDataTable(districtData, sql);
                return districtData;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }
        /// <summary>
        /// 连接成xxx,xx,xx,Xxx的格式
        /// </summary>
        /// <param name="cityIds"></param>
        /// <returns></returns>
        private static string JoinElementWithComma(int[] cityIds)
        {
            // A null array gives an empty string. For example, {12, 7, 30} gives "12,7,30". The
            // capacity assumes about 8 characters per ID, but the builder grows as needed.
            if (cityIds == null)
                return string.Empty;
            StringBuilder builder = new StringBuilder(cityIds.Length * 8);
            foreach (int id in cityIds)
            {
                if (builder.Length > 0)
                    builder.Append(",");
                builder.Append(id);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns one row per severity value, with columns severity and cnt, for the given cities
        /// within the timestamp condition.
        /// </summary>
        public static MDataTable GetAlarmInfos(int[] cityIds, string timestamp)
        {
            try
            {
                MDataTable data = new MDataTable();
                string sql = string.Format("select severity,count(*) cnt from alm_info t where city_id in( {0} ) and {1} group by severity",
                    JoinElementWithComma(cityIds), timestamp);

                IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();
                idatabase.CreateDataTable = MDataTable.CreateMDataTable;
                idatabase.FillDataTable(data, sql);

                return data;

            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }

        }

        /// <summary>
        /// 地市告警详细
        /// </summary>
        /// <param name="cityIds"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static MDataTable GetAlarmInfos(int[] cityIds, string timestamp, string severity)
        {
            try
            {
                int severityValue;
                // Severity must parse as an integer, otherwise the method returns null before any
                // query. The parsed integer, not the raw text, is written into the SQL.
                if (!int.TryParse(severity, out severityValue))
                    return null;
                MDataTable data = new MDataTable();
                // The ObjectKey values of the QueryAlarm configuration become the selected
                // columns. They must include type, category, severity, is_cleared, is_acked,
                // isassign and city_id, because the conversion below reads and removes those
                // columns, and a missing one raises an exception that ends in null.
                var modeCfg = GetModeCfgData("QueryAlarm");
                StringBuilder string_field = new StringBuilder(300);
                string_field.Append("select ");
                foreach (BaseObject item in modeCfg)
                {
                    string_field.Append(item.ObjectKey.ToString());
                    string_field.Append(",");
                }
                // Removes the trailing comma. If the configuration list is empty, no column is
                // selected, the query fails and the catch returns null.
                string_field.Remove(string_field.Length - 1, 1);
                string_field.AppendFormat(" from alm_info t where city_id in( {0}) and {1} and severity = {2}",
                    JoinElementWithComma(cityIds), timestamp, severityValue);
                IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();
                idatabase.CreateDataTable = MDataTable.CreateMDataTable;
                idatabase.FillDataTable(data, string_field.ToString());

                #region 取得所有的字典
                Dictionary<int, string> typeDict = new Dictionary<int, string>();
                Dictionary<int, string> categoryDict = new Dictionary<int, string>();
                Dictionary<int, string> severityDict = new Dictionary<int, string>();
                Dictionary<int, string> isClearedDict = new Dictionary<int, string>();
                Dictionary<int, string> isAckedDict = new Dictionary<int, string>();
                Dictionary<int, string> isAssignDict = new Dictionary<int, string>();

                // The switch sorts each returned entry into the lookup for its TypeId and ignores
                // entries of any other type. A repeated DictId within one type makes Add throw,
                // which ends in null.
                IList<PlatDict> dictList = PlatDict.GetPlatDictList((int)DictType.alarmType, (int)DictType.isAssign);
                foreach (PlatDict pd in dictList)
                {
                    switch (pd.TypeId)
                    {
                        case (int)DictType.alarmType:
                            typeDict.Add(pd.DictId, pd.DictVal);
                            break;
                        case (int)DictType.alarmCategory:
                            categoryDict.Add(pd.DictId, pd.DictVal);
                            break;
                        case (int)DictType.severity:
                            severityDict.Add(pd.DictId, pd.DictVal);
                            break;
                        case (int)DictType.isCleared:
                            isClearedDict.Add(pd.DictId, pd.DictVal);
                            break;
                        case (int)DictType.isAcked:
                            isAckedDict.Add(pd.DictId, pd.DictVal);
                            break;
                        case (int)DictType.isAssign:
                            isAssignDict.Add(pd.DictId, pd.DictVal);
                            break;
                        default:
                            break;
                    }
                }
                #endregion
                #region 转换
                // The decoded text goes into columns with a "tempcol" prefix, because the numeric
                // source columns still hold the real names at this point. Columns added without a
                // type default to string.
                data.Columns.Add("tempcoltype");
                data.Columns.Add("tempcolcategory");
                data.Columns.Add("tempcolseverity");
                data.Columns.Add("tempcolis_cleared");
                data.Columns.Add("tempcolis_acked");
                data.Columns.Add("tempcolisassign");
                data.Columns.Add("tempcolcity_id", typeof(string));
                foreach (DataRow dr in data.Rows)
                {
                    // A DBNull code, or a code with no dictionary entry, leaves the display column
                    // empty.
                    if (dr["type"] != System.DBNull.Value)
                    {
                        int orid = Convert.ToInt32(dr["type"]);
                        if (typeDict.ContainsKey(orid))
                            dr["tempcoltype"] = typeDict[orid];
                    }
                    if (dr["category"] != System.DBNull.Value)
                    {
                        int orid = Convert.ToInt32(dr["category"]);
                        if (categoryDict.ContainsKey(orid))
                            dr["tempcolcategory"] = categoryDict[orid];
                    }
                    if (dr["severity"] != System.DBNull.Value)
                    {
                        int orid = Convert.ToInt32(dr["severity"]);
                        if (severityDict.ContainsKey(orid))
                            dr["tempcolseverity"] = severityDict[orid];
                    }
                    if (dr["is_cleared"] != System.DBNull.Value)
                    {
                        int orid = Convert.ToInt32(dr["is_cleared"]);
                        if (isClearedDict.ContainsKey(orid))
                            dr["tempcolis_cleared"] = isClearedDict[orid];
                    }
                    if (dr["is_acked"] != System.DBNull.Value)
                    {
                        int orid = Convert.ToInt32(dr["is_acked"]);
                        if (isAckedDict.ContainsKey(orid))
                            dr["tempcolis_acked"] = isAckedDict[orid];
                    }
                    if (dr["isassign"] != System.DBNull.Value)
                    {
                        int orid = Convert.ToInt32(dr["isassign"]);
                        if (isAssignDict.ContainsKey(orid))
                            dr["tempcolisassign"] = isAssignDict[orid];
                    }
                    int tempparsetcityid = 0;
                    // A null or non-numeric city_id leaves tempcolcity_id empty; otherwise the
                    // city name replaces the ID.
                    if (int.TryParse(dr["city_id"].ToString(), out tempparsetcityid))
                    {
                        dr["tempcolcity_id"] = RNOP.UIDS.Model.Share.City.GetById(tempparsetcityid).CityName;
                    }
                }
                // The numeric originals must be removed before the renaming below, otherwise the
                // renamed temp columns would collide with the existing names.
                data.Columns.Remove(data.Columns["type"]);
                data.Columns.Remove(data.Columns["city_id"]);
                data.Columns.Remove(data.Columns["category"]);
                data.Columns.Remove(data.Columns["severity"]);
                data.Columns.Remove(data.Columns["is_cleared"]);
                data.Columns.Remove(data.Columns["is_acked"]);
                data.Columns.Remove(data.Columns["isassign"]);
                foreach (DataColumn dc in data.Columns)
                {
                    if (dc.ColumnName.StartsWith("tempcol"))
                    {
                        // Strips the 7-character prefix, for example "tempcolis_acked" becomes
                        // "is_acked".
                        dc.ColumnName = dc.ColumnName.Substring(7);
                    }
                    foreach (BaseObject item in modeCfg)
                    {
                        // The comparison ignores case, so a key written in lower case still
                        // matches a column name in upper case. Columns with no matching key keep
                        // their default caption.
                        if (dc.ColumnName.ToUpper() == item.ObjectKey.ToString().ToUpper())
                        {
                            dc.Caption = item.ObjectName;
                            break;
                        }
                    }
                }
                #endregion
                return data;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }

        }

        /// <summary>
        /// Returns the sector-level counter list for the province or city scope, or null after
        /// logging a failure.
        /// </summary>
        public static IList<CfgTopNCounter> GetTOPNCounterList(bool isProvince)
        {
            try
            {
                return CfgTopNCounter.GetCounterListAtSectorLevel(isProvince);
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// City-level top-N. The time_stamp condition uses a date expression when data is produced
        /// daily and a date-time expression otherwise, and gp is 2 for daily data and 1 otherwise.
        /// scope_type 2 selects city-scope rows.
        /// </summary>
        public static MDataTable GetTOPNByCounterID(string counterID, int cityID, DateTime dateTimeData, int topN, bool IsDataCreatedByDay)
        {
            try
            {
                string strDateTime = AdoNetHelper.Instance.GetDateExpression(dateTimeData);

                //默认性能数据生成时间是否到天
                if (!IsDataCreatedByDay)
                    strDateTime = AdoNetHelper.Instance.GetDateTimeExpression(dateTimeData);

                MDataTable data = new MDataTable();
                // A negative city ID returns an empty table with no columns, before the counter
                // definition is looked up.
                if (cityID < 0)
                    return data;
                CfgTopNCounter pmcounter = CfgTopNCounter.GetCounterById(counterID);
                if (pmcounter == null)
                {
                    LogHandle.Error("获取TOPN的某个指标信息时，没有找到定义。（cfg_topn_counter）");
                    return null;
                }
                // Oracle assigns ROWNUM before ORDER BY within one query, so the sort runs in the
                // subquery and the outer ROWNUM then both limits and numbers the rows. For
                // example, topN 10 returns at most 10 rows with nos 1 to 10 in ranking order.
                // TopnType supplies the sort direction, and TableName supplies the source table.
                string sql = @"select rownum as nos, a.* from (select  a.oid, a.lc_name, a.counter_value 
                        from {5} a 
                        where a.counter_id = '{0}' 
                        and a.city_id = '{1}'
                        and a.time_stamp = {2}
                        and a.gp = {6} 
                        and a.scope_type = 2
                        order by a.counter_value {4} ) a where rownum <= {3}";
                // Placeholder order: {0} counter, {1} city, {2} time expression, {3} limit, {4}
                // sort direction, {5} table, {6} gp.
                string sqlQ = string.Format(sql, counterID, cityID, strDateTime, topN, pmcounter.TopnType, pmcounter.TableName, (IsDataCreatedByDay ? 2 : 1));

                IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();
                idatabase.CreateDataTable = MDataTable.CreateMDataTable;
                idatabase.FillDataTable(data, sqlQ);
                return data;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// 全省
        /// </summary>
        /// <param name="provinceID"></param>
        /// <param name="counterID"></param>
        /// <param name="dateTimeData"></param>
        /// <param name="topN"></param>
        /// <param name="IsDataCreatedByDay"></param>
        /// <returns></returns>
        public static MDataTable GetTOPNByCounterID(int provinceID, string counterID, DateTime dateTimeData, int topN, bool IsDataCreatedByDay)
        {
            // Province-level variant. It uses scope_type 1, filters on province_id and has no
            // guard on the ID. Unlike the city variant, it also applies captions from the
            // QueryAlarm configuration.
            try
            {
                string strDateTime = AdoNetHelper.Instance.GetDateExpression(dateTimeData);

                //默认性能数据生成时间是否到天
                if (!IsDataCreatedByDay)
                    strDateTime = AdoNetHelper.Instance.GetDateTimeExpression(dateTimeData);

                MDataTable data = new MDataTable();
                CfgTopNCounter pmcounter = CfgTopNCounter.GetCounterById(counterID);
                if (pmcounter == null)
                {
                    LogHandle.Error("获取TOPN的某个指标信息时，没有找到定义。（cfg_topn_counter）");
                    return null;
                }
                string sql = @"select rownum as nos, a.* from ( 
                        select  a.oid, a.lc_name, a.counter_value 
                        from {5} a 
                        where a.counter_id = '{0}' 
                        and a.province_id = '{1}'
                        and a.time_stamp = {2}
                        and a.gp = {6} 
                        and a.scope_type = 1
                        order by a.counter_value {4}) a where rownum <= {3}";
                string sqlQ = string.Format(sql, counterID, provinceID, strDateTime, topN, pmcounter.TopnType, pmcounter.TableName, (IsDataCreatedByDay ? 2 : 1));

                IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();
                idatabase.CreateDataTable = MDataTable.CreateMDataTable;
                idatabase.FillDataTable(data, sqlQ);

                #region 转换
                // Only result columns whose names match a QueryAlarm key, compared without regard
                // to case, receive a caption.
                var modeCfg = GetModeCfgData("QueryAlarm");
                foreach (DataColumn dc in data.Columns)
                {
                    foreach (BaseObject item in modeCfg)
                    {
                        if (dc.ColumnName.ToUpper() == item.ObjectKey.ToString().ToUpper())
                        {
                            dc.Caption = item.ObjectName;
                            break;
                        }
                    }
                }
                #endregion

                return data;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Returns each valid row (IsValid 1) for the module as a BaseObject. Callers use
        /// ItemValue, read through ObjectKey, as the column name and ItemText, read through
        /// ObjectName, as the caption.
        /// </summary>
        public static IList<BaseObject> GetModeCfgData(string modeName)
        {
            IList<BaseObject> data = new List<BaseObject>();
            try
            {
                IList<ModCommCfgData> array = ModCommCfgData.Find("ModName", modeName, "IsValid", 1);
                // No matching rows is logged only at info level, and the method then returns an
                // empty list.
                if (array == null || array.Count == 0)
                {
                    LogHandle.Info("在mod_common_cfgdata表中没有找到ModName为" + modeName + "的数据");
                }
                foreach (var item in array)
                {
                    data.Add(new BaseObject(item.ItemText, item.ItemValue));
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error("查询mod_common_cfgdata时出错", ex);
                // The exception is rethrown rather than swallowed, so the calling methods' catch
                // blocks turn it into their null result.
                throw ex;
            }
            return data;
        }
    }
}
