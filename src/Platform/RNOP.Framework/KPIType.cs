/*
 * The explicit values 2 and 3 are what an int cast of these members yields.
 */
namespace RNOP.Framework
{
    /// <summary>
    /// 指标分类的业务类型（plat_pm_counter_vgroup.service_type）中查询时还包含通用分类（0）的两类
    /// </summary>
    public enum KPIType
    {
        TopTopTraffic = 2,
        NeighbTraffic = 3
    }
}
