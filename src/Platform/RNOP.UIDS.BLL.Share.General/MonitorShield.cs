/*
 * Plain data holder for one alarm shielding task. It records who asked for it and when, whether it
 * is running, who carried it out and why, the cancel reason, person and time, and a text
 * expression for the shield period.
 */
using System;

namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 监控屏蔽任务（表mod_mon_shield_info）
    /// </summary>
    public class MonitorShield
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string RequestUser { get; set; }
        public DateTime RequestTime { get; set; }
        public int IsRunning { get; set; }
        public string ExecuteUser { get; set; }
        /// <summary>
        /// DateTime fields here are not nullable, so a time that was never set reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ExecuteTime { get; set; }
        public string Cause { get; set; }
        public string Remark { get; set; }
        public string CancelResion { get; set; }
        public string CancelPeople { get; set; }
        public DateTime CancelTime { get; set; }
        public string ShieldTimeExp { get; set; }
    }
}
