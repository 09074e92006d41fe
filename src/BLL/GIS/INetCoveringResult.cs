using System.Collections.Generic;
using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.GIS
{
    /// <summary>
    /// 完整的对象计算值的表示。
    /// </summary>
    public interface INetCoveringResult
    {
        /// <summary>
        /// 按网格查找特定网格的值。
        /// </summary>
        /// <remarks>行列都是从0开始。</remarks>
        /// <param name="gridRow">行</param>
        /// <param name="girdCol">列</param>
        /// <returns>给定网格的值</returns>
        float GetValueByGrid(int gridRow, int girdCol);

        /// <summary>
        /// Same lookup as the row/column overload, whose indices start at 0.
        /// </summary>
        float GetValueByGrid(GridPoint point);
        /// <summary>
        /// Returns all grid values at once, keyed by GridPoint.
        /// </summary>
        Dictionary<GridPoint, float> GetAllGridValue();
        /// <summary>
        /// 取当前所有扇区的统计值。
        /// </summary>
        /// <returns>所有扇区的统计值</returns>
        /// <remarks>返回的字段包括：SECTOR_ID、SECTOR_OID和CALC_VALUE。</remarks>
        MDataTable GetAllSectorValue();

        /// <summary>
        /// 属性GlobalStatIndexData，返回全局统计信息
        /// </summary>
        GlobalStatIndex GlobalStatIndexData { get; }

    }
}
