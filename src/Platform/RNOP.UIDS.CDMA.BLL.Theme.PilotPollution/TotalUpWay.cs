namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    /// <summary>
    /// 栅格（扇区）内指标值的汇总方式
    /// </summary>
    public enum TotalUpWay
    {
        /// <summary>总和</summary>
        Amount,

        /// <summary>平均值</summary>
        Average,

        /// <summary>最小值</summary>
        Min,

        /// <summary>最大值</summary>
        Max,

        /// <summary>有效采样点数</summary>
        Count,

        /// <summary>有效采样点数占话单数的比例</summary>
        Percent
    }
}
