using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.BLL.Share.GridStat;

namespace RNOP.UIDS.CDMA.BLL.GIS.SiteGrid
{
    /// <summary>
    /// One overload covers all cities and one covers a single city. Each maps grid cells, sized by
    /// gridWidth, to site counts.
    /// </summary>
    public interface ISiteDistribution : IWorkComponent
    {
        /// <summary>
        /// 站点分布计算（按所有地市）。
        /// </summary>
        /// <param name="gridWidth">网格宽度</param>
        /// <returns>网格值取站点数的网格总数</returns>
        Dictionary<GridPoint, float> CalcSiteDistribution(int gridWidth);


        /// <summary>
        /// 站点分布计算(单地市）。
        /// </summary>
        /// <param name="cityId">地市</param>
        /// <param name="gridWidth">网格宽度</param>
        /// <returns>网格值取站点数的网格总数</returns>
        Dictionary<GridPoint, float> CalcSiteDistribution(int cityId, int gridWidth);
    }
}
