/*
 * Reads necur_omc_c with hand-built SQL through AdoNetHelper: the whole table, a count to test for
 * one oid, and the name of one oid.
 */
using System;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// OMC数据（当前网元表necur_omc_c）
    /// </summary>
    public class OmcData
    {
        /// <summary>
        /// 全部OMC（city_list为其所属地市的列表）
        /// </summary>
        public static System.Data.DataTable FindOmces()
        {
            return AdoNetHelper.Instance.QueryDataTable("select * from necur_omc_c");
        }

        /// <summary>
        /// 是否有该OMC
        /// </summary>
        public static bool Exists(string oid)
        {
            // Single quotes are doubled so the value stays a single SQL literal: a'b is sent as
            // 'a''b'. A null oid is searched as the empty string.
            return Convert.ToInt32(AdoNetHelper.Instance.ExecuteScalar(
                "select count(*) from necur_omc_c where oid='" + (oid ?? "").Replace("'", "''") + "'")) > 0;
        }

        /// <summary>
        /// OMC的中文名；没有该OMC或名称为空时返回oid
        /// </summary>
        public static string GetName(string oid)
        {
            object name = AdoNetHelper.Instance.ExecuteScalar(
                "select lc_name from necur_omc_c where oid='" + (oid ?? "").Replace("'", "''") + "'");
            // Falls back to oid when no row matches (null), the column is NULL (DBNull), or the
            // name is empty.
            return name == null || name is DBNull || name.ToString().Length == 0 ? oid : name.ToString();
        }
    }
}
