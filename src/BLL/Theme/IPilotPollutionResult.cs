/*
 * Declares a grid result read either one cell at a time by row and column or as a whole dictionary
 * keyed by GridPoint.
 */
using System.Collections.Generic;
using RNOP.UIDS.BLL.Share.GridStat;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface IPilotPollutionResultForGrids
    {
        /// <summary>
        /// 查询指定栅格结果
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <returns>如果当前栅格（row，column）超出了计算的栅格范围，将返回null</returns>
        float? GetGridValue(int row, int column);

        /// <summary>
        /// Values are non-nullable floats, so this dictionary cannot mark a cell with null the way
        /// GetGridValue does.
        /// </summary>
        Dictionary<GridPoint, float> GetAllGridResult();
    }
}
