namespace RNOP.UIDS.CDMA.Model.Enums
{
    /// <summary>
    /// 话单的呼叫类型，值即话单call_type字段的值；All表示不按呼叫类型过滤
    /// </summary>
    public enum CdlCallType
    {
        /// <summary>全部呼叫类型</summary>
        All = -1
    }
}
