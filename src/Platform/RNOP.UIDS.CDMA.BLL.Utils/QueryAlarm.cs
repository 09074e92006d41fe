namespace RNOP.UIDS.CDMA.BLL.Utils
{
    /// <summary>
    /// 告警查询
    /// </summary>
    public class QueryAlarm
    {
        /// <summary>
        /// 告警查询类型（IAlarmInfo.QueryAlarm的alysQryType：0当前，1历史，-1当前和历史）
        /// </summary>
        public enum ALARMQRYTYPE
        {
            /// <summary>当前和历史告警</summary>
            CURRENT_HISTORY = -1
        }
    }
}
