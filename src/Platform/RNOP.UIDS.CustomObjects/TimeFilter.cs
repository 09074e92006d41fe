using System;

namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 时间段过滤条件：起始时间和结束时间
    /// </summary>
    public class TimeFilter
    {
        /// <summary>起始时间</summary>
        public DateTime startTime;

        /// <summary>结束时间</summary>
        public DateTime endTime;
    }
}
