/*
 * Plain data holder for one cell row of a location error check: the cell's identity, vendor,
 * district, MSC and BSC, with its handover counts, success rate and traffic. Traffic is nullable,
 * so a missing value stays distinct from zero.
 */
using System;

namespace RNOP.UIDS.BLL.Share.Theme.LocErrorCheck
{
    /// <summary>
    /// 定位类错误检查结果（小区的切换、话务统计）
    /// </summary>
    public class LocErrorCheckResult
    {
        public DateTime timestamp;
        public string oid;
        public string lcName;
        public string vendor;
        public string district;
        public string relatedMsc;
        public string relatedBsc;
        public double SwitchCount;
        public double TrafficSwitch;
        public double? Traffic;
        public double SwitchSuccessCount;
        public double SwitchSuccessRate;
    }
}
