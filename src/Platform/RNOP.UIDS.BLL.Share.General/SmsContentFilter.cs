/*
 * Query filter for sent SMS messages: a null property puts no limit on that field, and the two
 * times bound the send time.
 */
using System;

namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 已发短信的查询条件：为null的不限，时间为发送时间
    /// </summary>
    public class SmsContentFilter
    {
        public int? CityID { get; set; }

        public int? UserID { get; set; }

        public DateTime? StartTime { get; set; }

        public DateTime? EndTime { get; set; }
    }
}
