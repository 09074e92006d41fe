/*
 * Declares completeness checks that return tables. BSC lists and BSC performance completeness are
 * queried by city and day, optionally narrowed by vendor. Cell performance is queried per BSC and
 * day. Parameter completeness is queried by year and month at both BSC and cell level.
 */
using System;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.DataMgr {
    /// <summary>
    /// 数据完整性检查：BSC列表，BSC和小区的性能、参数数据是否完整
    /// </summary>
    public interface IDataPerfectChk {
        MDataTable GetBscList(Int32 cityID, DateTime dateStamp);

        MDataTable GetBscList(Int32 cityID, Int32 vendorID, DateTime dateStamp);

        MDataTable GetBscPerfPerfect(Int32 cityID, DateTime dateStamp);

        MDataTable GetBscPerfPerfect(Int32 cityID, Int32 vendorID, DateTime dateStamp);

        MDataTable GetCellPerfPerfect(string bscOid, DateTime dateStamp);

        MDataTable GetBscParaPerfect(Int32 cityID, Int32 year, Int32 month);

        MDataTable GetBscParaPerfect(Int32 cityID, Int32 vendorID, Int32 year, Int32 month);

        MDataTable GetCellParaPerfect(string bscOid, Int32 year, Int32 month);
    }
}
