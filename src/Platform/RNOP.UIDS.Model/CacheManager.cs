using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.Model
{
    /// <summary>
    /// 进程内缓存的配置表
    /// </summary>
    public static class CacheManager
    {
        /// <summary>数据字典（plat_dict），首次使用时载入</summary>
        public static MDataTable platDict;
    }
}
