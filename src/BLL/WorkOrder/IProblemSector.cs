/*
 * Declares problem sector calls keyed by city id and OID. Active entries can be looked up, added,
 * cancelled with a cause, or deleted; history entries can be deleted.
 */
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    /// <summary>
    /// 问题小区：活跃问题小区的查询、新增、取消和删除，历史问题小区的删除
    /// </summary>
    public interface IProblemSector
    {
        MDataTable ExistProblemSector(int cityId, string[] oids);
        ActionResult AddProblemSectorActive(ProblemSectorActive entity);
        ActionResult CancelProblemSectorActive(int cityId, string oid, string cancelCause);
        ActionResult DeleteProblemSectorActive(int cityId, string oid);
        ActionResult DeleteProblemSectorHistory(int cityId, string oid);
    }
}
