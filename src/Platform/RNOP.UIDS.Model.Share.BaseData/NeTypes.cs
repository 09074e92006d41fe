/*
 * Orders element types from coarsest to finest, so comparing values compares granularity, e.g. Bsc
 * < Sector.
 */
namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 网元类型，按粒度由粗到细排列（比较大小即比较粒度）；名称与性能表名中的级别（perf_sector_...）一致，不区分大小写
    /// </summary>
    public enum NeTypes
    {
        None,
        Net,
        Msc,
        District,
        Bsc,
        Bts,
        Sector,
        Carr,
        HP,
        AP
    }
}
