using System.Data;

namespace RNOP.UIDS.CDMA.DAL.Theme.PNSitePlan.PNObjectTableAdapters
{
    /// <summary>
    /// PN规划的数据集
    /// </summary>
    public class PNObject : DataSet
    {
        /// <summary>
        /// 扇区：oid, lc_name, related_bts, pn, longitude, latitude
        /// </summary>
        public class SectorDataTable : DataTable
        {
            public SectorDataTable()
                : base("Sector")
            {
            }
        }
    }
}
