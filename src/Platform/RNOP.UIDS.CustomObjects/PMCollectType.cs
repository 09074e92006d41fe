namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 性能数据的汇总粒度；NONE表示不汇总。
    /// 名称与按粒度取数的方法名Get{名称}Table对应
    /// </summary>
    public enum PMCollectType
    {
        /// <summary>不汇总</summary>
        NONE,

        /// <summary>小时</summary>
        Hour,

        /// <summary>天</summary>
        Day,

        /// <summary>周</summary>
        Week,

        /// <summary>月</summary>
        Month,

        /// <summary>季度</summary>
        Quarter,

        /// <summary>年</summary>
        Year
    }
}
