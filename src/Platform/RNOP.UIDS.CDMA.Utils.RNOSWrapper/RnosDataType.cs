namespace RNOP.UIDS.CDMA.Utils.RNOSWrapper
{
    /// <summary>
    /// RNOS服务的数据类型（寻址参数data_type）
    /// </summary>
    public enum RnosDataType
    {
        /// <summary>性能数据</summary>
        Perf
    }
}
