/*
 * Provides a fixed set of network element history tables as static instances. Each gives its table
 * name, the name of the matching current-config table, and a query for the newest time_stamp in
 * the table. The constructor is private, so the five static fields are the only instances.
 */
using System;
using System.Globalization;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    /// <summary>
    /// 网元历史表（按time_stamp保存各日的配置）：表名和最新的时间戳
    /// </summary>
    public class TableNameDic
    {
        /// <summary>扇区</summary>
        public static readonly TableNameDic neCell = new TableNameDic("ne_sector_c");

        /// <summary>载频</summary>
        public static readonly TableNameDic neCarr = new TableNameDic("ne_carr_c");

        /// <summary>BSC</summary>
        public static readonly TableNameDic neBsc = new TableNameDic("ne_bsc_c");

        /// <summary>MSC</summary>
        public static readonly TableNameDic neMsc = new TableNameDic("ne_msc_c");

        /// <summary>OMC</summary>
        public static readonly TableNameDic neOmc = new TableNameDic("ne_omc_c");

        private readonly string tableName;

        private TableNameDic(string tableName)
        {
            this.tableName = tableName;
        }

        public string TableName
        {
            get { return tableName; }
        }

        /// <summary>当前配置表（necur_*）</summary>
        public string CurrTableName
        {
            // Drops the first three characters and adds the prefix necur_, e.g. ne_sector_c
            // becomes necur_sector_c. This relies on each name starting with a three-character
            // prefix such as ne_.
            get { return "necur_" + tableName.Substring(3); }
        }

        /// <summary>
        /// 表中最新的时间戳，表为空时为DateTime.MinValue
        /// </summary>
        public DateTime LastDateTime
        {
            get
            {
                // Queries the database on every read, so the value is not cached and reflects the
                // table at that moment.
                object value = AdoNetHelper.Instance.ExecuteScalar("select max(time_stamp) from " + tableName);
                // max over an empty table yields NULL, which arrives as DBNull and becomes
                // DateTime.MinValue. Any other value is converted using the invariant culture.
                return value == null || value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
