/*
 * Computes a per-sector PCF rate for one BSC. GetPCFSpeedValue reads the forward PCF-to-BSC data
 * volume counter from that counter's table with the _3 suffix, filtered by date range, hours and
 * BSC OID. It divides the first value by the BSC's sector count in ne_sector_c. It returns the
 * result with a label that carries the BSC's local name.
 */
using System;
using System.Text;
using RNOP.UIDS.CustomObjects;
using System.Data;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.Framework;
using RNOP.UIDS.DAL;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme.PCFSpeedHigh
{
    /// <summary>
    /// 华为PCF数据速率管理
    /// </summary>
    class PCFSpeedHighHW : PCFSpeedHighBase, IPCFSpeedHigh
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
            var pmDef = PlatPmCounterDef.GetById("MC0162870529724");
            string tableName = pmDef.TableName + "_3";
            string fieldNmae = pmDef.FieldName;
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            System.Text.StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            strSql.Append("t." + fieldNmae);
            strSql.Append(" from ");
            strSql.Append(tableName + " t ");
            strSql.Append("where start_time>=" + db.SqlHelper.GetDateTimeExpression(time.StartDate));
            strSql.Append(" and start_time<=" + db.SqlHelper.GetDateTimeExpression(time.EndDate));
            // Hours are joined with commas, so hours 8, 9 and 10 give "s_hour in(8,9,10)".
            strSql.Append(" and s_hour in(" + BasicOperatorHelper.ArrayToSplitedString(time.Hours,",")+ ")");
            string bscOid;
            // Without a BSC filter, the BSC is taken from the first selected cell, so CellOid must
            // then hold an entry.
            if (filter.BscOid == null)
            {
                CSector cell = CSector.GetById(filter.CellOid[0]);
                bscOid = cell.RelatedBsc;
            }
            else
            {
                bscOid = filter.BscOid[0];
            }
            strSql.Append(" and oid='" + EscapeSqlValue(bscOid) + "'");
            string sql = strSql.ToString();
            JobProgressListener.ReportWorkProgress("正在计算PCF速率");
            DataTable dtTempData = db.ExecuteDataTable(sql);
            // The key is set even when no rows come back, and in that case the value is left as it
            // was created.
            result.Key = "PCF速率(" + CBsc.GetById(bscOid).LcName + ")";
            if (dtTempData.Rows.Count > 0)
            {
                string sql1 = "select count(*) from ne_sector_c where related_bsc ='" + EscapeSqlValue(bscOid) + "'";
                object objTemp = db.ExecuteScalar(sql1);
                int intTemp = Convert.ToInt32(objTemp);
                double tempData = double.Parse(dtTempData.Rows[0][0].ToString());
                // Only the first column of the first row is used. For example, 1000 over 8 sectors
                // gives 125.00. With no sectors, the double division gives infinity or NaN.
                double tt = tempData / intTemp;
                result.Value = Math.Round(tt, 2);
            }
            return result;
        }
    }
}
