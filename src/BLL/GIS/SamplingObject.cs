namespace RNOP.UIDS.CDMA.BLL.GIS
{
    /// <summary>
    /// 用于抽稀的中间对象
    /// </summary>
    public class SamplingTempObject
    {
        /// <summary>
        /// Resets both fields to their declared starting value of zero, so one instance can be
        /// reused.
        /// </summary>
        public void Clear()
        {
            groupSamplingCount = 0;
            groupPercent = 0;
        }

        /// <summary>
        /// 组抽稀的记录个数统计
        /// </summary>
        public int groupSamplingCount = 0;

        /// <summary>
        /// 组抽稀记录百分比
        /// </summary>
        public float groupPercent = 0;
    }
}
