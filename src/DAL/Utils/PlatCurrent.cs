/*
 * Finds the newest time in a city's parameter, performance or call-record tables by asking each
 * listed table for the max of one time column. The three public methods differ only in the table
 * text, column and filter they hand to GetLastTime, which keeps the largest value found. The
 * call-record method puts the city into the table name instead of adding a where clause.
 */
using System;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.Utils
{
    /// <summary>
    /// 平台当前状态：地市的参数、性能和呼叫记录表中最新数据的时间；表名为空、表不存在或没有数据时为DateTime.MinValue
    /// </summary>
    public class PlatCurrent
    {
        /// <summary>
        /// 参数表（可为逗号分隔的多个表）中地市最新的time_stamp
        /// </summary>
        public static DateTime GetParaLastTime(int cityId, string paraTable)
        {
            return GetLastTime(paraTable, "time_stamp", " where city_id=" + cityId);
        }

        /// <summary>
        /// 性能表（可为逗号分隔的多个表）中地市最新的start_time
        /// </summary>
        public static DateTime GetPerfLastTime(int cityId, string perfTable)
        {
            return GetLastTime(perfTable, "start_time", " where city_id=" + cityId);
        }

        /// <summary>
        /// 地市呼叫记录表（表名中的[cityId]按cdl_cfg_table_citymapping替换）中最新的call_start_time
        /// </summary>
        public static DateTime GetCdlLastTime(int cityId, string cdlTable)
        {
            // The city is mapped before substitution: if city 5 maps to 12, "cdl_[cityId]" becomes
            // "cdl_12"; the filter passed on is empty, so no where clause is added.
            return GetLastTime(cdlTable.Replace("[cityId]", CdlTableCityMapping.GetTableCityId(cityId).ToString()), "call_start_time", "");
        }

        private static DateTime GetLastTime(string tables, string timeField, string where)
        {
            DateTime last = DateTime.MinValue;
            // Null becomes "" and so yields MinValue; names are split on commas with empty entries
            // dropped, so "a,,b" queries a and then b.
            foreach (string table in (tables ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                try
                {
                    // Each table gets its own select max(...) built from the column name, the
                    // trimmed table name and the where text.
                    object value = AdoNetHelper.Instance.ExecuteScalar("select max(" + timeField + ") from " + table.Trim() + where);
                    // An empty table gives DBNull, which leaves last unchanged.
                    if (value != null && value != DBNull.Value && Convert.ToDateTime(value) > last)
                        last = Convert.ToDateTime(value);
                }
                catch (Exception ex)
                {
                    // A failing table is logged at debug level and skipped, so the max over the
                    // other tables is still returned.
                    LogHandle.Debug(table + ": " + ex.Message);
                }
            }
            return last;
        }
    }
}
