namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 按网元集合查询时SQL的写法：关联临时表、in表达式，或不限网元（全市）
    /// </summary>
    public enum NeCollectionSqlBuildType
    {
        /// <summary>尚未确定</summary>
        None,

        /// <summary>网元存入临时表后关联（join）</summary>
        JoinTempTable,

        /// <summary>网元写成in表达式</summary>
        InExp,

        /// <summary>不限网元，整个城市</summary>
        EntireCity
    }
}
