/*
 * Reads every row of plat_vendor_table through the shared AdoNetHelper instance, so the helper
 * must already be configured; columns keep the query's own names.
 */
using System.Data;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.DAL.Share.BaseData
{
    /// <summary>
    /// 厂家表配置（表plat_vendor_table）：各厂家、版本和级别的参数表、性能表和话单表
    /// </summary>
    public static class VendorTables
    {
        /// <summary>
        /// 全部厂家表配置记录
        /// </summary>
        public static DataTable GetVendorTableRecords()
        {
            return AdoNetHelper.Instance.QueryDataTable("select * from plat_vendor_table");
        }
    }
}
