namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    /// <summary>
    /// The underlying values follow declaration order: GSM900 is 0 and DCS1800 is 1. Reordering the
    /// members changes them.
    /// </summary>
    public enum Frequency
    {
        GSM900,
        DCS1800
    }

    /// <summary>
    /// 选址密度查询接口
    /// </summary>
    internal interface ISiteDensity
    {
        /// <summary>
        /// 根据指定的 '城市、栅格宽度' 条件，返回选址密度分析结果。
        /// </summary>
        /// <param name="cityId">待统计的城市标示。</param>
        /// <param name="gridWidth">栅格宽度，宽度单位为米。</param>
        /// <returns>选址密度结果的封装对象。</returns>
        SiteDensityResult QuerySiteDensity(int cityId, float gridWidth);
    }
}
