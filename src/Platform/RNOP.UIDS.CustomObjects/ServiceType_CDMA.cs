namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// CDMA业务网络类型，值即service_type（0-1X）
    /// </summary>
    public enum ServiceType_CDMA
    {
        /// <summary>1X</summary>
        TYPE_1X = 0
    }
}
