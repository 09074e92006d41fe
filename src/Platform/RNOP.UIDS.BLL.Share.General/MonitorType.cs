/*
 * Plain data holder for one automatic monitoring type. It holds the object level it applies to,
 * the conditions that raise and clear an alarm, the value and SMS expressions used on clearing, an
 * SMS merge flag, validity and publish flags, and the category, mode and statistics granularity.
 */
using System;

namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 自动监控类别（表mod_mon_sevalm_type）
    /// </summary>
    public class MonitorType
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string ObjectLevelID { get; set; }
        public string AlarmGenerateCondition { get; set; }
        public string AlarmResumeCondition { get; set; }
        public string AlarmResumeValueExp { get; set; }
        public string AlarmResumeSmsConExp { get; set; }
        public string UserName { get; set; }
        public string Remark { get; set; }
        public int IsSmsMerge { get; set; }
        public int IsValid { get; set; }
        /// <summary>
        /// Reads as DateTime.MinValue when never set.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        public int MonCategory { get; set; }
        public int MonMod { get; set; }
        public int StatGranularity { get; set; }
        public int PublishFlag { get; set; }
    }
}
