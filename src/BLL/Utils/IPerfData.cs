/*
 * Declares one call that returns cell-level performance counters for a filter and time range.
 */
namespace RNOP.UIDS.CDMA.BLL.Utils
{
    using RNOP.UIDS.CDMA.Model.Conditions;
    using RNOP.UIDS.CustomObjects;

    /// <summary>
    /// 小区级性能数据
    /// </summary>
    public interface IPerfData
    {
        MDataTable GetCellPerfTable(ObjFilter objFilter, string[] counterIDs, AlysTime alysTime);
    }
}
