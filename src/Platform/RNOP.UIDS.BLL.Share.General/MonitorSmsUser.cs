/*
 * Plain data holder for one SMS recipient in a city and district, with up to three mobile numbers
 * and an email address.
 */
namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 监控短信用户（表mod_mon_sms_user）
    /// </summary>
    public class MonitorSmsUser
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int CityID { get; set; }
        public int DistrictID { get; set; }
        public string Mobile1 { get; set; }
        public string Mobile2 { get; set; }
        public string Mobile3 { get; set; }
        /// <summary>
        /// IsUsed1 to IsUsed3 pair with Mobile1 to Mobile3 by their number, and IsUsedMail pairs
        /// with EmailAddress.
        /// </summary>
        public int IsUsed1 { get; set; }
        public int IsUsed2 { get; set; }
        public int IsUsed3 { get; set; }
        public string EmailAddress { get; set; }
        public int IsUsedMail { get; set; }
    }
}
