/*
 * Cache scope values carried by TableMapAttribute.CacheScope. Disabled aliases None (2), so the
 * numbering resumes with Extended at 3 and goes up by one for each later member.
 */
namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 实体的缓存范围。实体生成器不缓存，按需查询数据库，这里只作标记。
    /// </summary>
    public enum CacheScope
    {
        Global,
        Application,
        /// <summary>无缓存（即(CacheScope)2）</summary>
        None,
        Disabled = None,
        Extended,
        IgnoreDate,
        ByDate,
        IgnoreState,
        Static,
        Instance,
        Full,
        UserSpan,
        SystemSpan,
        MetaDataOnLocal,
        Resource,
        Persistent,
        Both,
        Session,
        ForProvider,
        Local,
        System,
        Identity,
        AllInstances,
        Shared,
        StaticCache,
        ReadOnly,
        App
    }
}
