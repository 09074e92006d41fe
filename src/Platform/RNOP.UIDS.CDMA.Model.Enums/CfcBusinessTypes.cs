namespace RNOP.UIDS.CDMA.Model.Enums
{
    /// <summary>
    /// CFC分析的业务类型，值即话单service_type字段的值；
    /// 全部（None）表示不按业务类型过滤
    /// </summary>
    public enum CfcBusinessTypes
    {
        /// <summary>全部业务</summary>
        全部 = -1,
        None = 全部
    }
}
