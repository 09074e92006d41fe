namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 公共常量
    /// </summary>
    public static class CPub
    {
        /// <summary>
        /// 取值的舍入方式：四舍五入到的小数位数（CounterData.ToDouble的位数）
        /// </summary>
        public static class RoundingType
        {
            /// <summary>四舍五入，保留两位小数</summary>
            public const int Round_4_5 = 2;
        }
    }
}
