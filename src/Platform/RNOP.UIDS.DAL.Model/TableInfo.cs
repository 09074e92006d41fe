/*
 * A holder for a per-day table's newest data date and the list of days that have data.
 */
using System;
using System.Collections.Generic;

namespace RNOP.UIDS.DAL.Model
{
    /// <summary>
    /// 按日保存数据的表：最新数据的日期和有数据的日期
    /// </summary>
    public class TableInfo
    {
        public TableInfo()
        {
            // The list is created here and has a private setter, so callers add to it instead of
            // replacing it.
            ListDateTime = new List<DateTime>();
        }

        /// <summary>最新数据的日期</summary>
        public DateTime LastDateTime { get; set; }

        /// <summary>有数据的日期</summary>
        public List<DateTime> ListDateTime { get; private set; }
    }
}
