/*
 * Query filter for SMS routing rows, where each null property leaves that field unrestricted.
 */
namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 短信发送关系的查询条件：为null的不限
    /// </summary>
    public class SmsSendFilter
    {
        public int? UserID { get; set; }

        public int? MonitorTypeID { get; set; }

        public int? MonitorInstanceID { get; set; }
    }
}
