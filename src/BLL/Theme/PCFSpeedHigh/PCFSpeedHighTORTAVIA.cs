/*
 * Computes an average per-sector forward data volume between PCF and BSC for one BSC. It sums a
 * counter field over the requested period, keeping only rows reported at hours 10 and 21, then
 * divides by that BSC's sector count and rounds to two decimals.
 */
using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.Framework;
using RNOP.UIDS.DAL;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme.PCFSpeedHigh
{
    /// <summary>
    /// 中兴PCF数据速率高管理
    /// </summary>
    class PCFSpeedHighTORTAVIA : PCFSpeedHighBase, IPCFSpeedHigh
    {
        /// <summary>
        /// 获取PCF速率
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public PCFSpeedHighAnalysis GetPCFSpeedValue(ObjFilter filter, AlysTime time, int vendor, int version)
        {
            PCFSpeedHighAnalysis result = new PCFSpeedHighAnalysis();
            JobProgressListener.ReportWorkProgress("正在获取PCF和BSC之间前向数据量指标");
            var pmDef=CdlCounterDef.GetById("ML0260000801032");
            string tableName =pmDef.TableName;
            // The counter's table name is a template, and only the first city ID fills its
            // placeholder.
            tableName = tableName.Replace("[cityId]", filter.CityID[0].ToString());
            string fieldNmae =pmDef.FieldName;
            string bscOid;
            // Without a BSC in the filter, the BSC comes from the first cell's related BSC.
            if (filter.BscOid == null)
            {
                CSector cell = CSector.GetById(filter.CellOid[0]);
                bscOid = cell.RelatedBsc;                   
            }
            else
            {
                bscOid = filter.BscOid[0];
            }
            // Both dates are inclusive bounds, and the hour check keeps only samples from 10:00
            // and 21:00.
            string sql = @"select sum({0}) from {1} t
where t.report_time>={2} and t.report_time<={3} and t.related_bsc='{4}'
and (to_char(t.report_time,'HH24')=10 or to_char(t.report_time,'HH24')=21)";
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            sql = string.Format(sql, fieldNmae,tableName, db.SqlHelper.GetDateTimeExpression(time.StartDate), db.SqlHelper.GetDateTimeExpression(time.EndDate), EscapeSqlValue(bscOid));
            object objTempData = db.ExecuteScalar(sql);
            // An empty sum leaves Key and Value at their defaults.
            if (objTempData != DBNull.Value && objTempData != null)
            {
                result.Key = "PCF速率(" + CBsc.GetById(bscOid).LcName + ")";
                string sql1 = "select count(*) from ne_sector_c where related_bsc ='" + EscapeSqlValue(bscOid) + "'";
                object objTemp = db.ExecuteScalar(sql1);
                int intTemp = Convert.ToInt32(objTemp);
                double tempData = Convert.ToDouble(objTempData);
                // For example, a sum of 1200 over 8 sectors gives 150. A count of zero yields
                // Infinity or NaN rather than an exception, since the division is done in double.
                double tt = tempData / intTemp;
                result.Value = Math.Round(tt,2);
            }
            return result;
        }
    }
}
