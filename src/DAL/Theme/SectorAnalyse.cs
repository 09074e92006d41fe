/*
 * Builds and runs the sector analysis query and returns an open data reader. GetDataReader formats
 * five pieces into the SqlContent.sqlSectorAnalyse template in this order: the counter columns
 * from GetStrCounts, the fact table resolved for vendor, version, service type and city, the
 * quoted sector list from GetStrSectorOids, the time condition from GetAlysTime, and an optional
 * carrier-frequency filter. The helpers only return SQL text; the query runs once, through a new
 * AdoNetHelper, and the reader goes straight to the caller.
 */
namespace RNOP.UIDS.CDMA.DAL.Theme
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.OracleClient;
	using System.Text;
	using RNOP.UIDS.CDMA.DAL;
	using RNOP.UIDS.CDMA.BLL.UserAlys;
	using RNOP.UIDS.CDMA.Model.BaseData;
	using RNOP.UIDS.CDMA.Model.Enums;
	using RNOP.UIDS.CustomObjects;
	using RNOP.UIDS.DAL.Share;

	/// <summary>
    /// 扇区分析数据库操作类
    /// </summary>
    public class SectorAnlyse 
    {
        /// <summary>
        /// 获取datareaer
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="cityid"></param>
        /// <param name="sectorOid"></param>
        /// <param name="alysTime"></param>
        /// <param name="cdlCounters"></param>
        /// <param name="carrFreq"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public IDataReader GetDataReader(int vendorId, int versionId, int cityid, string[] sectorOid, AlysTime alysTime, IList<CdlCfgAlysData> cdlCounters,int? carrFreq, ServiceTypes serviceType)
        {
            string strSql = "";

            // The first definition returned for this vendor, version and service type supplies the
            // table name; its [cityId] placeholder is replaced with the city id.
            string strFactTable = CdlCounterDef.GetIsShowListByVendorVersion(vendorId, versionId, (int)serviceType)[0].TableName.Replace(
                                  "[cityId]", cityid.ToString());


            //输出的扇区分析的各个指标
            string strCounts = GetStrCounts(cdlCounters);

            //扇区id的输出列表
            string strSectorOids = GetStrSectorOids(sectorOid);

            string strCarrFreq = string.Empty;

            // Without a carrier frequency the fifth placeholder is empty, so no frequency
            // condition is added.
            if (carrFreq.HasValue)
            {
                strCarrFreq = "and init_carr_freq = " + carrFreq.Value.ToString();
            }

            strSql = string.Format(
                        SqlContent.sqlSectorAnalyse,
                        strCounts,
                        strFactTable,
                        strSectorOids,
                        GetAlysTime(alysTime),
						strCarrFreq
                    );
            AdoNetHelper adoNetHelper = AdoNetHelper.Create();

            IDataReader dataReader = adoNetHelper.GetDataReader(strSql);

            return dataReader;
        }

        /// <summary>
        /// 获得输出的扇区分析的各个指标
        /// </summary>
        /// <param name="cdlCounters"></param>
        /// <returns></returns>
        private string GetStrCounts(IList<CdlCfgAlysData> cdlCounters)
        {
            // An empty counter list leaves nothing to trim, and the Remove call below then throws
            // ArgumentOutOfRangeException.
            StringBuilder cols = new StringBuilder();

            //结果中的指标
            foreach (CdlCfgAlysData cdlcounters in cdlCounters)
            {
                // Only the first CdlConterDefs entry of each counter is used: its field name
                // becomes t.field and its id becomes the column alias.
                string fieldName = CdlCounterDef.GetById(cdlcounters.CdlConterDefs[0].CdlId).FieldName;

                cols.AppendFormat(" t.{0} as {1}", fieldName, cdlcounters.CdlConterDefs[0].CdlId);
                cols.Append(",");
            }
            //去掉最后一个“，”
            cols.Remove(cols.Length - 1, 1);

            return cols.ToString();
        }

        /// <summary>
        /// 获得扇区id的输出列表
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <returns></returns>
        private string GetStrSectorOids(string[] sectorOid)
        {
            // Ids A1 and B'2 give "( 'A1','B''2')": each id is quoted, inner quotes are doubled
            // and the trailing comma is removed. An empty array gives "()".
            StringBuilder cols = new StringBuilder();
            cols.Append("( ");
            foreach (string oid in sectorOid)
            {
                cols.AppendFormat("'{0}',", oid == null ? null : oid.Replace("'", "''"));
            }
            //去掉最后一个“，”
            cols.Remove(cols.Length - 1, 1);
            cols.Append(")");

            return cols.ToString();
        }
        /// <summary>
        /// 时间分析
        /// </summary>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        private string GetAlysTime(AlysTime alysTime)
        {
            // With hours selected, one range per hour is ORed together, from that hour on
            // StartDate up to the next hour on EndDate's date.
            if (alysTime.Hours.Length > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("(");
                foreach (uint hour in alysTime.Hours)
                {
                    // hour + 1 can reach 24, which rolls endTime to 0:00 of the next day, so hour
                    // 23 runs up to midnight.
                    DateTime endTime = alysTime.EndDate.Date.AddHours(hour + 1);
                    sb.AppendFormat(" (t.call_start_time >= to_date('{0} {1}:00:00', 'YYYY-MM-DD hh24:mi:ss') and "
                         + " t.call_start_time <  to_date('{2} {3}:00:00', 'YYYY-MM-DD hh24:mi:ss')) or",
                         alysTime.StartDate.ToShortDateString(), hour, endTime.ToShortDateString(),
                         endTime.Hour);
                }
                string strSql = sb.ToString();
                // Drops the trailing " or" and closes the group.
                strSql = strSql.Substring(0, strSql.Length - 3) + ")";

                return strSql;
            }

            else
            {
                // With no hours, the AlysTime's own condition text is reused, with start_time
                // renamed to match the t.call_start_time column.
                return alysTime.ToString().Replace("start_time", "call_start_time");
            }
        }
    }
}
