/*
 * Filter for alarm results. Each null property leaves that criterion unrestricted, and the two
 * times bound the alarm time.
 */
using System;

namespace RNOP.UIDS.Share.BLL.General
{
    /// <summary>
    /// 监控告警结果的查询条件：为null的不限，时间为告警时间
    /// </summary>
    public class AlarmSentFilter
    {
        public int? CityID { get; set; }

        public int? MonitorTypeID { get; set; }

        public int? SevalmLevelID { get; set; }

        public DateTime? StartTime { get; set; }

        public DateTime? EndTime { get; set; }
    }
}
