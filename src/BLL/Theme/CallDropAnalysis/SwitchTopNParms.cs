/*
 * Holds the three handover-success TopN query settings in one float dictionary keyed by name.
 * Typed properties read and write its entries.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    /// <summary>
    /// 切换成功率TopN分析查询条件
    /// </summary>
    public class SwitchTopNParms
    {
        private Dictionary<string, float> parmsStore;

        /// <summary>
        /// 构造
        /// </summary>
        public SwitchTopNParms()
        {
            // The defaults are a traffic threshold of 1, a handover success rate threshold of 99
            // and a top count of 50. Every getter relies on these keys existing.
            parmsStore = new Dictionary<string, float>(3);
            parmsStore["TrafficTreashold"] = 1;//流量门限
            parmsStore["SwitchRateTreashold"] = 99;//切换成功率门限
            parmsStore["TopN"] = 50;//top数
        }

        /// <summary>
        /// 获取或设置查询条件存储字典
        /// </summary>
        public Dictionary<string, float> ParmsStore
        {
            get { return parmsStore; }
            // Assigning a new dictionary replaces all three settings at once. A getter whose key
            // is missing from the new dictionary throws KeyNotFoundException.
            set { parmsStore = value; }
        }
    
        /// <summary>
        /// 获取或设置流量门限
        /// </summary>
        public float TrafficTreashold
        {
            get
            {
                return parmsStore["TrafficTreashold"];
            }
            set
            {
                parmsStore["TrafficTreashold"] = value;
            }
        }
        /// <summary>
        /// 获取或设置切换成功率门限
        /// </summary>
        public float SwitchRateTreashold
        {
            get
            {
                return parmsStore["SwitchRateTreashold"];
            }
            set
            {
                parmsStore["SwitchRateTreashold"] = value;
            }
        }
       /// <summary>
        /// 获取或设置TopN
       /// </summary>
        public int TopN
        {
            get
            {
                // The cast truncates the float, so 50.9 stored through ParmsStore reads back as
                // 50.
                return (int)parmsStore["TopN"];
            }
            set
            {
                parmsStore["TopN"] = value;
            }
        }
    }
}
