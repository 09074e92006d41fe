/*
 * Pulls VIP call detail records for a list of IMSIs from a vendor-specific raw table into an
 * MDataTable. GetVipAnalysisTable first runs the select with a false condition to get the column
 * layout. It then writes the IMSIs to a temporary table and joins on it, adding service-type and
 * time conditions. Finally it streams the rows in through a data reader, reporting progress and
 * checking for pause or abort on each row.
 */
using System;
using System.Data;
using System.Text;

using Ralvitor.RNOP.Common.GlobalConst;



using RNOP.UIDS.DAL.Share;

using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;


using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.DAL.VIPCustomer
{
    public class VipAnalysisQuery
    {
        /// <summary>
        /// Column list shared by the schema query and the data query, so reader columns line up by
        /// ordinal with the columns of the returned table.
        /// </summary>
        const string SQL_CDL = "select city_id,vip_imsi,vip_mdn,vip_name,call_start_time,call_len,calling_number,called_number,cfc,service_type,call_type,init_sector_oid,last_sector_oid," +
            "init_ecio,last_ecio,is_drop,carr_rvs_rssi,traffic_erl,lon,lat,init_lon,init_lat,last_lon,last_lat from ";

        //根据模板导出话单数据
        public static MDataTable GetVipAnalysisTable(int vendorId, AlysTime alysTime, string[] imsiList, CfcBusinessTypes[] serviceType,IJobProgressListener job)
        {
            // Any failure, including an empty serviceType array when its first entry is read, ends
            // in the catch below and the caller gets null.
            try
            {
                job.ReportWorkProgress("正在构造提取话单的语句……");
                StringBuilder SQL = new StringBuilder();
                SQL.Append(SQL_CDL);

                SQL.Append(GetTableName(vendorId));

                // The 1=2 condition returns no rows, so this call yields only the columns of the
                // vendor table, which become the layout of the returned table.
                MDataTable tds = MDataTable.CopyFrom(AdoNetHelper.Instance.QueryDataTable(SQL + " where 1=2"));


                SQL.Append(" t1,");
                // The IMSIs go into a temporary table with a single numbers column, and the join
                // below narrows t1 to those subscribers.
                string sTable = AdoNetHelper.Instance.SaveMiddleTempTable(imsiList, "numbers", "");
                SQL.Append(sTable + " t2");

                SQL.Append(" where 1=1 ");
                
                SQL.Append(" and t1." + NumberColumn(vendorId) + " = t2.numbers ");

                // The service type filter is added only when the first entry is not None and fewer
                // than three types are given; for example types a and b produce and ( service_type
                // = a or service_type = b ), while three or more types add no service condition.
                if (serviceType[0] != CfcBusinessTypes.None && serviceType.Length <3)
                {
                    SQL.Append(" and (");
                    for (int i = 0; i < serviceType.Length; i++)
                    {
                        SQL.Append(" service_type = " + (int)serviceType[i] + " ");
                        if (i < serviceType.Length - 1) SQL.Append(" or ");
                    }
                    SQL.Append(") ");
                }
                // The time condition is built by alysTime, given s_hour and time_stamp as its
                // column names.
                SQL.Append(" and " + alysTime.GetTimeWhere("s_hour","time_stamp", "time_stamp") + " ");
                
                
                job.ReportWorkProgress("正在准备获取数据……");
                using (IDataReader dr = AdoNetHelper.Instance.GetDataReader(SQL + ""))
                {
                int Cnt = 0;
                while (dr.Read())
                {
                    // On pause or abort the loop stops and the rows read so far are still
                    // returned.
                    if (job.CheckPauseAndAbort())
                    {
                        job.ReportWorkProgress("用户终止获取进程。");
                        break;
                    }
                    Cnt++;
                    DataRow tmpdr = tds.NewRow();

                    // Values are copied by ordinal, which holds because both queries use the same
                    // select list.
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        tmpdr[i] = dr[i];
                    }
                    tds.Rows.Add(tmpdr);
                    job.ReportWorkProgress(Cnt, "正在获取话单数据，以获取数量：");
                }
                }
                // The temporary table is dropped only if the helper still lists it among its temp
                // tables.
                if(AdoNetHelper.Instance.tmpTableNames.Contains(sTable))
                    AdoNetHelper.Instance.DeleteMiddleTempTable(sTable);
                return tds;
            }
            catch (Exception e)
            {
                // Errors go to the shared handler instead of being thrown, so callers must check
                // the result for null.
                Ralvitor.RNOP.Common.GlobalConst.ExceptionHandle.HandleException(e);
                return null;
            }

        }

        public static MDataTable GetKpiTable(AlysTime alysTime, string[] oids, string[] counterIds)
        {
            return null;
        }
        /// <summary>
        /// Returns vip_imsi for every vendor id.
        /// </summary>
        private static string NumberColumn(int vendorId)
        {
            return "vip_imsi";

        }


        /// <summary>
        /// Vendor ids 1, 2 and 4 each map to their own raw table name, padded with spaces so it can
        /// be appended straight into the SQL; any other id gives an empty string.
        /// </summary>
        private static string GetTableName(int vendorId)
        {
            switch (vendorId)
            {
                case 1:
                    return " cdl_raw_1x_vip_hwv6 ";
                case 2:
                    return " cdl_raw_1x_vip_ztev8 ";
                case 4:
                    return " cdl_raw_1x_vip_atl32 ";
                default:
                    return string.Empty;
            }

        }
    }
}
