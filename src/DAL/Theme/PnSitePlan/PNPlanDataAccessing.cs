/*
 * Builds queries on ne_sector_c that return sector oid, name, BTS, PN and coordinates for PN
 * evaluation, each restricted to one time_stamp and ordered by PN. Results are filled into an
 * MDataTable; database errors are logged and the table is returned as it stands instead of
 * throwing.
 */
using System;
using System.Text;

using RNOP.UIDS.BLL.Share;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.Theme.PnSitePlan
{
    /// <summary>
    /// PN扇区评估数据访问
    /// </summary>
    public class PNPlanDataAccessing
    {
        public MDataTable Query()
        {
            return null;
        }
        /// <summary>
        /// 网络内PN扇区评估
        /// </summary>
        /// <param name="timeStamp">时间</param>
        /// <param name="cityId">城市ID</param>
        /// <param name="isIndoor">是否室内</param>
        /// <returns></returns>
        public MDataTable GetNetPN(DateTime timeStamp, int cityId, int isIndoor)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("select oid, lc_name, related_bts, pn, latitude, longitude from ne_sector_c ");
            sql.Append(" where time_stamp =").Append(AdoNetHelper.Instance.GetDateExpression(timeStamp));
            if (cityId > 0)
            {
                sql.Append(" and city_id=").Append(cityId.ToString());
            }
            if (isIndoor == 0)
            {
                sql.Append(" and is_indoor=").Append("0");
            }
            else if (isIndoor == 1)
            {
                sql.Append(" and is_indoor=").Append("1");
            }
            sql.Append("  order by PN asc ");

            MDataTable tableResult = new MDataTable();

            tableResult.TableName = "DTNetPN";

            try
            {
                tableResult.SetupCaptions();
                AdoNetHelper.Instance.Fill(sql.ToString(), tableResult);
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp.Message, exp);
            }
            return tableResult;
        }
        /// <summary>
        /// 同一基站内PN评估查询
        /// </summary>
        /// <param name="timeStamp">时间</param>
        /// <param name="cityId">城市ID</param>
        /// <param name="oid">小区OID</param>
        /// <returns></returns>
        public MDataTable GetSameBtsOID(DateTime timeStamp, int cityId, string oid)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("   select oid, lc_name, related_bts, pn, latitude, longitude  from ne_sector_c where related_bts in (select  related_bts from ne_sector_c where oid=");
            // Apostrophes in the oid are doubled so it stays a single quoted literal.
            sql.Append("'").Append(oid == null ? null : oid.Replace("'", "''")).Append("')");
            sql.Append(" and time_stamp =").Append(AdoNetHelper.Instance.GetDateExpression(timeStamp));
            if (cityId > 0)
            {
                sql.Append(" and city_id=").Append(cityId.ToString());
            }
            sql.Append("  order by PN asc ");

            MDataTable tableResult = new MDataTable();
            tableResult.TableName = "DTNetPN";
            try
            {
                tableResult.SetupCaptions();
                AdoNetHelper.Instance.Fill(sql.ToString(), tableResult);
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp.Message, exp);
            }
            return tableResult;
        }

        /// <summary>
        /// 相同PN的扇区
        /// </summary>
        /// <param name="timeStamp">业务日期,当天</param>
        /// <param name="cityId">城市ID</param>
        /// <param name="pn">PN</param>
        /// <returns>扇区结果集</returns>
        public MDataTable GetDtPNSameBorder(DateTime timeStamp, int cityId, string pn)
        {
            int pnValue;
            if (!int.TryParse(pn, out pnValue))
            {
                return new MDataTable();
            }
            StringBuilder sql = new StringBuilder();
            sql.Append("select oid, lc_name, related_bts, pn, latitude, longitude from ne_sector_c ");
            sql.Append(" where time_stamp =").Append(AdoNetHelper.Instance.GetDateExpression(timeStamp));
            sql.Append(" and city_id=").Append(cityId.ToString());
            sql.Append(" and pn=").Append(pnValue).Append(" order by PN asc");

            MDataTable table = new MDataTable();
            try
            {
                AdoNetHelper.Instance.Fill(sql.ToString(), table);
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp.Message, exp);
            }
            return table;

        }
    }
}
