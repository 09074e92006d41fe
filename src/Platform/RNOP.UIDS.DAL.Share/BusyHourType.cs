namespace RNOP.UIDS.DAL.Share
{
    /// <summary>
    /// 实际忙时的类型。分析时间的小时（AlysTime.Hours）取这些值（24以上，不是钟点）时，
    /// 性能查询按相应范围每天的忙时取数据，忙时来自忙时表（_bh_3）
    /// </summary>
    public enum BusyHourType
    {
        /// <summary>全网忙时：perf_net_1x_c_bh_3中city_id=0的忙时</summary>
        Net = 24,

        /// <summary>城市忙时：perf_net_1x_c_bh_3中该城市的忙时</summary>
        City = 25,

        /// <summary>MSC忙时：perf_msc_1x_c_bh_3中该MSC的忙时</summary>
        Msc = 26,

        /// <summary>对象忙时：各网元自身的忙时，即网元的忙时表</summary>
        Object = 27
    }
}
