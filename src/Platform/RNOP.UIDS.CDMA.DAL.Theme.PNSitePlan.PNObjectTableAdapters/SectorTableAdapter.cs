/*
 * Reads one city's sectors whose PN lies in an inclusive range into a typed
 * PNObject.SectorDataTable, ordered by PN and then oid.
 */
using System.Globalization;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.Theme.PNSitePlan.PNObjectTableAdapters
{
    /// <summary>
    /// PN规划数据集的扇区表（necur_sector_c）
    /// </summary>
    public class SectorTableAdapter
    {
        /// <summary>
        /// 地市中PN在上下限之间（含上下限）的扇区，按PN排列
        /// </summary>
        public PNObject.SectorDataTable GetPnById(double pnLowLimit, double pnUpLimit, int cityId)
        {
            // Invariant culture keeps a dot in the double bounds, so 12.5 stays 12.5 in the SQL
            // whatever the thread culture is.
            string sql = string.Format(CultureInfo.InvariantCulture,
                "select oid, lc_name, related_bts, pn, longitude, latitude from necur_sector_c where city_id = {0} and pn >= {1} and pn <= {2} order by pn, oid",
                cityId, pnLowLimit, pnUpLimit);
            PNObject.SectorDataTable table = new PNObject.SectorDataTable();
            AdoNetHelper.Instance.Fill(sql, table);
            return table;
        }
    }
}
