namespace RNOP.UIDS.CDMA.Model.Enums
{
    /// <summary>
    /// 话单的业务类型，值即话单service_type字段的值（0-语音业务，1-数据业务）；
    /// ALL表示不按业务类型过滤
    /// </summary>
    public enum BusinessTypes
    {
        /// <summary>全部业务</summary>
        ALL = -1,

        /// <summary>语音业务</summary>
        语音业务 = 0,

        /// <summary>数据业务</summary>
        数据业务 = 1
    }
}
