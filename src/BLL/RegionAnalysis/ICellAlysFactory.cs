/*
 * Internal factory producing ICellAlys, with an optional forReport flag.
 */
namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    /// <summary>
    /// 小区分析组件工厂
    /// </summary>
    internal interface ICellAlysFactory
    {
        ICellAlys Create();
        ICellAlys Create(bool forReport);
    }
}
