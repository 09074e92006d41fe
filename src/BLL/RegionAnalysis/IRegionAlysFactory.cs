/*
 * Public factory whose one method builds an IRegionAlys for a forReport flag.
 */
namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    /// <summary>
    /// 区域分析组件工厂
    /// </summary>
    public interface IRegionAlysFactory
    {
        IRegionAlys Create(bool forReport);
    }
}
