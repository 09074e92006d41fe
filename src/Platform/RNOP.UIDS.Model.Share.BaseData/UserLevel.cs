namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 用户级别
    /// </summary>
    public enum UserLevel
    {
        /// <summary>普通用户</summary>
        Normal,

        /// <summary>VIP用户：还可见全省（地市0）的网元分组</summary>
        VIP
    }
}
