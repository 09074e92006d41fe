namespace RNOP.UIDS.CDMA.Model.Enums
{
    /// <summary>
    /// 话单的进入类型，值即话单generate_type字段的值；ALL表示不按进入类型过滤
    /// </summary>
    public enum EntryTypes
    {
        /// <summary>全部进入类型</summary>
        ALL = -1
    }
}
