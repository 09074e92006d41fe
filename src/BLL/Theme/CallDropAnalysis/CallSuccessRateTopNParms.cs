/*
 * 网优系统2.0开发 - 掉话分析模块
 */

using System.Collections.Generic;

using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    /// <summary>
    /// Holds four analysis thresholds as floats in one string-keyed dictionary, and each typed
    /// property reads and writes its own entry in that dictionary, so both views stay in step. The
    /// constructor seeds the defaults: traffic 1, call setup rate 99, call attempts 0 and TopN 50.
    /// </summary>
    public class CallSuccessRateTopNParms
    {
        private Dictionary<string, float> parmsStore;
        public CallSuccessRateTopNParms()
        {
            parmsStore = new Dictionary<string, float>(3);
            this.parmsStore["TrafficTreashold"] = 1;
            this.parmsStore["CallSetupRateTreashold"] = 99;
            this.parmsStore["CallAttemptTimesTreashold"] = 0;
            this.parmsStore["TopN"] = 50;
        }
        /// <summary>
        /// Replacing the dictionary through this setter makes every property read from the new one,
        /// and a getter throws KeyNotFoundException if the new dictionary lacks its key.
        /// </summary>
        public Dictionary<string, float> ParmsStore
        {
            get { return parmsStore; }
            set { parmsStore = value; }
        }
        /// <summary>
        /// 忙时话务量下限
        /// </summary>
        public float TrafficTreashold
        {
            get { return this.parmsStore["TrafficTreashold"]; }
            set { this.parmsStore["TrafficTreashold"] = value; }
        }
        /// <summary>
        /// 接入总次数下限
        /// </summary>
        public float CallAttemptTimesTreashold
        {
            get { return this.parmsStore["CallAttemptTimesTreashold"]; }
            set { this.parmsStore["CallAttemptTimesTreashold"] = value; }
        }
        /// <summary>
        /// 拨打建立成功率下限
        /// </summary>
        public float CallSetupRateTreashold
        {
            get { return this.parmsStore["CallSetupRateTreashold"]; }
            set { this.parmsStore["CallSetupRateTreashold"] =value; }
        }
        public int TopN
        {
            // The value is stored as a float, and the cast to int truncates it, so 50.7 written
            // through ParmsStore reads back here as 50.
            get { return (int)this.parmsStore["TopN"]; }
            set { this.parmsStore["TopN"] = (float)value; }
        }
    }
}
