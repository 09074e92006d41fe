namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 平台字典（plat_dict）的类型编号
    /// </summary>
    public enum DictType
    {
        /// <summary>场景类型（基站的scene_type1~3）</summary>
        SceneType = 39
    }
}
