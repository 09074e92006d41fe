/*
 * Reads a cell parameter's values for one day from the table and field named by its
 * PlatParaAttrDef definition. GetParaValues returns every sector's value for one city as an
 * oid-to-value dictionary, optionally limited to the oids in a temporary table. GetParaValue
 * returns one sector's value. Both build the SQL by string formatting, fill an MDataTable, and log
 * errors instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution {
    /// <summary>
    /// 参数查询类
    /// </summary>
    public class ParaValueQuery : IParaValueQuery {
        /// <summary>
        /// 查询参数
        /// </summary>
        /// <param name="sectorOidsTempTable">小区集合临时表名</param>
        /// <param name="sParaId">参数名</param>
        /// <param name="dt">日期</param>
        /// <param name="cityId">城市Id</param>
        /// <returns></returns>
        public Dictionary<string, string> GetParaValues(string sectorOidsTempTable, string sParaId, System.DateTime dt, int cityId) {
            Dictionary<String, String> paraCaches = new Dictionary<string, string>(300);
            PlatParaAttrDef def = PlatParaAttrDef.GetById(sParaId);
            try {       
                string querySqlTemp = @"select a.{0},a.oid from {1} a,{3}  b where {2} and a.oid = b.oid and a.city_id = {4}";

                string querySqlTemp2 = @"select a.{0},a.oid from {1} a  where {2} and {3} a.city_id = {4}";

                MDataTable table = new MDataTable();
                AlysTime time = new AlysTime(dt, dt);

                // With no temporary table name the second template is used; its {3} slot then gets
                // the empty or null name, which string.Format writes as nothing, so the clause
                // reads "and  a.city_id = ...".
                string sqlTemp = string.IsNullOrEmpty(sectorOidsTempTable) ? querySqlTemp2 : querySqlTemp;

                // The placeholders are {0} the parameter's field, {1} its table, {2} the day
                // condition on time_stamp from AlysTime with hours ignored, {3} the temporary
                // table and {4} the city.
                string querySql = string.Format(sqlTemp, def.FieldName,
                                                def.TableName, time.GetTimeWhereWithoutHour("time_stamp", "time_stamp"), sectorOidsTempTable, cityId);
                AdoNetHelper.Instance.Fill(querySql, table);

                if (table != null && table.Rows.Count > 0) {
                    foreach (System.Data.DataRow dr in table.Rows) {
                        // When a sector has several rows, the first one read wins and later
                        // duplicates are skipped.
                        if (!paraCaches.ContainsKey(dr["oid"].ToString())) {
                            paraCaches.Add(dr["oid"].ToString(), dr[def.FieldName].ToString());
                        }
                    }
                }
            }
            catch (Exception ex) {
                // On error the dictionary is returned as filled so far, which may be empty.
                LogHandle.Error(ex.Message, ex);
            }
            return paraCaches;
        }



        /// <summary>
        /// 查询单个值
        /// </summary>
        /// <param name="sOid">小区OID</param>
        /// <param name="sParaId">参数名</param>
        /// <param name="dt">处理时间</param>
        /// <returns></returns>
        public string GetParaValue(string sOid, string sParaId, System.DateTime dt) {
            PlatParaAttrDef def = PlatParaAttrDef.GetById(sParaId);
            try {
                string querySqlTemp = @"select {0}  from {1}
                        where oid = '{2}' 
                        and {3}";

                MDataTable table = new MDataTable();
                AlysTime time = new AlysTime(dt, dt);

                // Doubling single quotes keeps the oid a literal inside the quoted SQL string, and
                // a null oid becomes an empty one.
                string safeOid = (sOid ?? string.Empty).Replace("'", "''");
                string querySql = string.Format(querySqlTemp, def.FieldName,
                                                def.TableName, safeOid, time.GetTimeWhereWithoutHour("time_stamp", "time_stamp"));
                AdoNetHelper.Instance.Fill(querySql, table);

                if (table != null && table.Rows.Count > 0) {
                    // Only the first column of the first row is returned; an empty string means no
                    // row or an error.
                    return table.Rows[0][0].ToString();
                }
                return "";

            }
            catch (Exception ex) {
                LogHandle.Error(ex.Message, ex);
                return "";
            }
        }
    }
}
