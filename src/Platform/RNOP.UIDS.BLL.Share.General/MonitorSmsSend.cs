/*
 * Plain data holder for one SMS routing row: alarms of a monitor type, instance and level are sent
 * to the user given by UserID.
 */
namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 短信发送关系（表mod_mon_sms_user_relation）：监控类别、实例、等级的告警发给哪个用户
    /// </summary>
    public class MonitorSmsSend
    {
        public int MonitorTypeID { get; set; }
        public int MonitorInstanceID { get; set; }
        public int MonitorLevelID { get; set; }
        public int UserID { get; set; }
    }
}
