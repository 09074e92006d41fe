/*
 * Finds the cells that match an object filter and returns them as an MDataTable.
 */
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;

namespace RNOP.UIDS.Share.DAL.BaseData
{
    /// <summary>
    /// 小区数据：按对象过滤条件查找小区，由各制式实现
    /// </summary>
    public interface ICellData
    {
        MDataTable FindCells(ObjFilterShare filter);
    }
}
