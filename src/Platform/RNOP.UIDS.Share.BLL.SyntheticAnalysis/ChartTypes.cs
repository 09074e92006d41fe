/*
 * Chart kinds for presenting module results.
 */
namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 图表类型
    /// </summary>
    public enum ChartTypes
    {
        Line,
        Pie,
        PieChart
    }
}
