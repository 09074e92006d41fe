namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    /// <summary>
    /// 导频强度测量（PSMM）的采样位置
    /// </summary>
    public enum PSMMSamplingPos
    {
        /// <summary>呼叫起始扇区（init_*字段）</summary>
        Inter,

        /// <summary>呼叫结束扇区（last_*字段）</summary>
        Last
    }
}
