namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    /// <summary>
    /// 区域分析（RegionAlys没有公共方法）
    /// </summary>
    public interface IRegionAlys
    {
    }
}
