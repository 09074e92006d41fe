/*
 * Builds a map from each network element level's table name, taken from the registered
 * INetworkElements, to the latest time_stamp in that table's history table (the name with an ne_
 * prefix). Each lookup is independent, so one failure doesn't stop the others.
 */
using System;
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Share.Model.NetworkElements;

namespace RNOP.UIDS.DAL.Model
{
    /// <summary>
    /// 网元数据的日期：各级网元表（如sector_c）在其历史表（ne_前缀）中最新的time_stamp
    /// </summary>
    public static class NetworkElementDataDate
    {
        /// <summary>
        /// 网元表名到最新数据日期的字典；历史表不存在或没有数据时为null
        /// </summary>
        public static IDictionary<string, DateTime?> GetAll()
        {
            INetworkElements ne = ServiceLocator.GetInstance<INetworkElements>();
            IDictionary<string, DateTime?> dates = new Dictionary<string, DateTime?>();
            foreach (string table in new[] { ne.OmcTableName, ne.MscTableName, ne.BscTableName, ne.BtsTableName, ne.CellTableName,
                ne.CarrierTableName, ne.RepeaterTableName, ne.SiteRoomTableName })
            {
                DateTime? date = null;
                // A failing query, such as one against a missing history table, is logged at debug
                // level and only leaves that one entry null.
                try
                {
                    object value = AdoNetHelper.Instance.ExecuteScalar("select max(time_stamp) from ne_" + table);
                    // Both null and DBNull (max over an empty table) leave the date null.
                    if (value != null && value != DBNull.Value)
                        date = Convert.ToDateTime(value);
                }
                catch (Exception ex)
                {
                    LogHandle.Debug("ne_" + table + ": " + ex.Message);
                }
                // Indexer assignment means that two levels sharing a table name give one entry,
                // with the later level's value kept.
                dates[table] = date;
            }
            return dates;
        }
    }
}
