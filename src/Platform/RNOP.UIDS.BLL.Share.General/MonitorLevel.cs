/*
 * Plain data holder for one alarm level of a monitoring type. It holds a colour stored as an int,
 * a time span with its unit, expressions for the alarm value and the SMS text, an SMS delay and an
 * enabled flag.
 */
namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 自动监控类别的告警等级（表mod_mon_sevalm_level）
    /// </summary>
    public class MonitorLevel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int ColorValue { get; set; }
        public float TimeSpan { get; set; }
        public int TimeUnit { get; set; }
        public string AlarmValueExpression { get; set; }
        public int SmsDelaySent { get; set; }
        public string SmsContentExpression { get; set; }
        public int Enabled { get; set; }
        public string Remark { get; set; }
    }
}
