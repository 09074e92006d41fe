/*
 * Links one shield task to one element OID under a monitor type and object level, with an int
 * cancel flag and the time of the latest operation on it.
 */
using System;

namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 屏蔽任务的网元（表mod_mon_shield_ne_info）
    /// </summary>
    public class MonitorShieldNE
    {
        public int ShieldID { get; set; }
        public int MonTypeID { get; set; }
        public string NEOid { get; set; }
        public int IsCancalShield { get; set; }
        public DateTime LatestOperationTime { get; set; }
        public string ObjectLevelID { get; set; }
    }
}
