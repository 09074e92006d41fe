/*
 * Holds the call drop analysis thresholds in a string-keyed float dictionary. The constructor
 * seeds four defaults, and each typed property reads or writes its own key. ParmsStore exposes the
 * whole dictionary for bulk get or replace.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    public class CallDropAnalysisParms
    {
        #region 构造及定义

        /// <summary>
        /// 参数维护表
        /// </summary>
        private Dictionary<string, float> parmsStore;
        public CallDropAnalysisParms()
        {
            // The defaults are traffic 1, drop count 3, drop rate 0.003 and TopN 50. Each property
            // getter depends on its key being present.
            parmsStore = new Dictionary<string, float>(4);
            parmsStore["TrafficTreashold"] = 1f;
            parmsStore["CallDropTimesTreashold"] = 3f;
            parmsStore["CallDropRateTreashold"] = 0.003f;
            parmsStore["TopN"] = 50f;
        }

        #endregion

        #region 对外放出的基本操作

        public Dictionary<string, float> ParmsStore
        {
            get { return parmsStore; }
            // A replacement dictionary must contain all four keys, or the matching getters throw
            // KeyNotFoundException.
            set { parmsStore = value; }
        }
        #endregion

        #region 特定方法及配置参数

        /// <summary>
        /// 业务信道话务量阈值（不含切）
        /// </summary>
        public float TrafficTreashold
        {
            get { return parmsStore["TrafficTreashold"]; }
            set { parmsStore["TrafficTreashold"] = value; }
        }

        /// <summary>
        /// 掉话阈值
        /// </summary>
        public float CallDropTimesTreashold
        {
            get { return parmsStore["CallDropTimesTreashold"]; }
            set { parmsStore["CallDropTimesTreashold"] = value; }
        }

        /// <summary>
        /// 掉话率阈值
        /// </summary>
        public float CallDropRateTreashold
        {
            get { return parmsStore["CallDropRateTreashold"]; }
            set { parmsStore["CallDropRateTreashold"] = value; }
        }

        /// <summary>
        /// 取值为前N条的小数
        /// </summary>
        public int TopN
        {
            // TopN is stored as a float, and the cast truncates it. For example, 50.9 becomes 50.
            get { return (int)parmsStore["TopN"]; }
            set { parmsStore["TopN"] = value; }
        }

        #endregion
     }

}
