/*
 * Supplies the BSC (base station controller) list for a network-element group. It first tries a
 * city-to-BSC relation table loaded once from the database and filtered in memory, and falls back
 * to BscData.FindBsces when that gives no rows.
 */
using System;
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.Framework;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    public class BscGroupData : GroupData
    {
        private static MDataTable tableCityRelation;

        public override DataTable GetNeData(string filter)
        {
            // A leading "and" is cut off so that a fragment written to extend a SQL WHERE clause,
            // such as "and city_id=5", can be used as a standalone filter; the result keeps its
            // leading space, e.g. " city_id=5".
            if (!string.IsNullOrEmpty(filter) && filter.Trim().StartsWith("and"))
            {
                filter = filter.Trim().Substring(3);
            }
            DataTable dt = GetBscTableForCityRelation(filter);
            if (dt != null && dt.Rows.Count > 0)
            {
                return dt;
            }
            // Reached when the relation table is unavailable, the filter fails on it, or it has no
            // matching rows.
            return BscData.FindBsces(filter);
        }

        private static DataTable GetBscTableForCityRelation(string filter)
        {
            // The relation rows are loaded once and kept in a static field shared by every
            // instance, so later calls filter the cached copy and do not see later changes to the
            // tables.
            if (tableCityRelation == null)
            {
                try
                {
                    IDatabase client = ServiceLocator.GetInstance<IDatabase>();
                    DataTable table = client.ExecuteDataTable(
                        "select a.city_id,a.related_bsc as oid,b.lc_name from cfg_gsa_city_relation a inner join necur_bsc_c b on a.related_bsc=b.oid");
                    tableCityRelation = MDataTable.TableToMTable(table);
                }
                catch (Exception ex)
                {
                    LogHandle.Error("获取BSC与地市对应关系时出错：" + ex.Message, ex);
                    // On a load error the cache becomes an empty table rather than staying null,
                    // so the query is not retried and every later call falls through to
                    // BscData.FindBsces.
                    tableCityRelation = new MDataTable();
                }
            }

            if (tableCityRelation == null)
                return null;
            try
            {
                // A filter that MDataTable cannot parse, for example one naming a column outside
                // city_id, oid and lc_name, ends in the catch and returns null, which also
                // triggers the fallback.
                return tableCityRelation.Filter(filter);
            }
            catch
            {
                return null;
            }
        }
    }
}
