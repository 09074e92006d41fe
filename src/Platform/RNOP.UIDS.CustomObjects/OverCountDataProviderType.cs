namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 过载分析数据的来源
    /// </summary>
    public enum OverCountDataProviderType
    {
        /// <summary>Sybase IQ库</summary>
        Sybase_IQ,

        /// <summary>RNOS数据服务</summary>
        RNOS
    }
}
