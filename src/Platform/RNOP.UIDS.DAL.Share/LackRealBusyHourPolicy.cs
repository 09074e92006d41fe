namespace RNOP.UIDS.DAL.Share
{
    /// <summary>
    /// 查不到实际忙时（忙时表没有数据）时的处理办法
    /// </summary>
    public enum LackRealBusyHourPolicy
    {
        /// <summary>结果为空</summary>
        ResultInEmpty,

        /// <summary>取忙时表中分析日期内的全部数据</summary>
        ResultInAllDayData,

        /// <summary>用电信缺省的忙时（10点和20点）</summary>
        UseDefaultCTBusyHour
    }
}
