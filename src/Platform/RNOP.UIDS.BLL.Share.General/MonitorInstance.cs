/*
 * Plain data holder for one automatic monitoring instance. It ties a monitor type to the time
 * expressions that raise and clear alarms, and carries the watched elements as MonitorNE items.
 */
using System;

namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 自动监控实例（表mod_mon_sevalm_instance）及其网元
    /// </summary>
    public class MonitorInstance
    {
        public int TypeID { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public string AlarmGenerateTimeExp { get; set; }
        public string AlarmResumeTimeExp { get; set; }
        public string UserName { get; set; }
        public DateTime TimeStamp { get; set; }
        public int IsValid { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// Holds one MonitorNE for each network element this instance watches.
        /// </summary>
        public MonitorNE[] NEs { get; set; }
    }
}
