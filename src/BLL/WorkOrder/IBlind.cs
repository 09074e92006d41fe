/*
 * Declares blind point calls: sector lookup by city and OIDs, a new serial number, adding a point,
 * and listing all blind data.
 */
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    /// <summary>
    /// 盲点：盲点和关联扇区的查询、新盲点编号、添加盲点
    /// </summary>
    public interface IBlind
    {
        MDataTable ExistBlindSector(int cityId, string[] oids);
        int GetNewSn();
        ActionResult AddBlindPoint(BlindPoint point);
        MDataTable GetBlindData();
    }
}
