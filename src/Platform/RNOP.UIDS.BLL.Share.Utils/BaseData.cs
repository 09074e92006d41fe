/*
 * Declares the name-based MSC, BSC and BTS searches that each network type implements, and
 * provides static reads of one day's rows from the BTS and sector config history tables. Each
 * static reader goes through GetConfig. GetConfig builds a select from the caller's filter plus a
 * time_stamp match and fills an MDataTable, which is passed through TablesManager when translation
 * is asked for.
 */
using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.BLL.Share.Utils
{
    /// <summary>
    /// 网元查找服务的基类：按名称查找MSC、BSC和基站，由各制式实现
    /// </summary>
    public abstract class BaseData
    {
        /// <summary>全部MSC</summary>
        public abstract MDataTable FindMsces();

        /// <summary>名称匹配的MSC</summary>
        public abstract MDataTable FindMsces(string name);

        /// <summary>地市内名称匹配的BSC</summary>
        public abstract MDataTable FindBsces(string name, int cityId);

        /// <summary>名称匹配的BSC</summary>
        public abstract MDataTable FindBsces(string name);

        /// <summary>名称匹配的基站</summary>
        public abstract MDataTable FindBtses(string name);

        /// <summary>地市内名称或OID匹配的基站</summary>
        public abstract MDataTable FindBtses(string name, int cityId);

        /// <summary>基站当日的配置（ne_bts_c）</summary>
        public static MDataTable GetBtsConfigData(DateTime timeStamp, string oid)
        {
            // Returns the rows untranslated.
            return GetBtsConfigData(timeStamp, oid, false);
        }

        /// <summary>基站当日的配置（ne_bts_c）；isTrans时按TablesManager翻译</summary>
        public static MDataTable GetBtsConfigData(DateTime timeStamp, string oid, bool isTrans)
        {
            // Single quotes in the OID are doubled so it fits inside the quoted SQL literal, e.g.
            // a'b becomes 'a''b'.
            return GetConfig("ne_bts_c", "oid='" + oid.Replace("'", "''") + "'", timeStamp, isTrans);
        }

        /// <summary>地市（逗号分隔的ID）的基站当日的配置（ne_bts_c）；isTrans时按TablesManager翻译</summary>
        public static MDataTable GetBtsConfigData(string cityIds, DateTime timeStamp, bool isTrans)
        {
            // cityIds goes into the IN list exactly as given, so it must be a non-empty,
            // comma-separated list of numeric ids such as "1,2".
            return GetConfig("ne_bts_c", "city_id in (" + cityIds + ")", timeStamp, isTrans);
        }

        /// <summary>地市（逗号分隔的ID）的小区当日的配置（ne_sector_c）</summary>
        public static MDataTable GetCellConfig(string cityIds, DateTime timeStamp)
        {
            return GetConfig("ne_sector_c", "city_id in (" + cityIds + ")", timeStamp, false);
        }

        private static MDataTable GetConfig(string table, string where, DateTime timeStamp, bool isTrans)
        {
            MDataTable config = new MDataTable(table);
            // The caller's filter is combined with a time_stamp match built by the helper for the
            // given time, and rows come back sorted by oid.
            AdoNetHelper.Instance.Fill("select * from " + table + " where " + where + " and time_stamp="
                + AdoNetHelper.Instance.GetDateExpression(timeStamp) + " order by oid", config);
            // When translation is asked for, the formatted table returned by TablesManager is
            // handed back in place of the raw one.
            return isTrans ? TablesManager.TableFormat(config) : config;
        }
    }
}
