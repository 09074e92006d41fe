namespace RNOP.UIDS.CDMA.BLL.Theme.DogusPilotBorderOptimize
{
    /// <summary>
    /// 伪导频边界参数核查的结果分类（从1开始编号，与模块的结果分类一一对应）
    /// </summary>
    public enum ResultCategory
    {
        /// <summary>不存在边界</summary>
        NotExisted = 1,
        /// <summary>存在边界</summary>
        Existed = 2,
        /// <summary>参数检查错误</summary>
        Error = 3
    }
}
