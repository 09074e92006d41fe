/*
 * Holds the congestion TOP-N settings in one float dictionary. The dictionary is seeded with
 * CongestionTimesTreashold 0, CongestionRateTreashold 3 and TopN 50. Each typed property reads and
 * writes its own key, so setting a property and editing ParmsStore change the same value.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    /// <summary>
    /// 拥塞重叠专题对TOPN的参数
    /// </summary>
    public class CongestionTopNParms
    {
        /// <summary>
        /// 拥塞专题的各个参数 Key为参数别名，用于显示，Value为参数值(见CongestionAlysParm.cs各属性说明)
        /// </summary>
        private Dictionary<string, float> parmsStore;

        public CongestionTopNParms()
        {
            parmsStore = new Dictionary<string, float>(4);
            parmsStore["CongestionTimesTreashold"] = 0;
            parmsStore["CongestionRateTreashold"] = 3;
            parmsStore["TopN"] = 50;
        }

     


        /// <summary>
        /// Replacing the store with a dictionary that lacks one of the three keys makes the
        /// matching property getter throw KeyNotFoundException.
        /// </summary>
        public Dictionary<string, float> ParmsStore
        {
            get { return parmsStore; }
            set { parmsStore = value; }
        }

        /// <summary>
        /// 掉话原因拥塞次数>=该值，且掉话原因拥塞占比>=该值的小区被认为是重叠覆盖小区
        /// </summary>
        public float CongestionTimesTreashold
        {
            get { return parmsStore["CongestionTimesTreashold"]; }
            set { parmsStore["CongestionTimesTreashold"] = value; }
        }

        /// <summary>
        /// 掉话原因拥塞次数>=该值，且掉话原因拥塞占比>=该值的小区被认为是重叠覆盖小区
        /// </summary>
        public float CongestionRateTreashold
        {
            get { return parmsStore["CongestionRateTreashold"]; }
            set { parmsStore["CongestionRateTreashold"] = value; }
        }

        /// <summary>
        /// 返回拥塞小区TOPN
        /// </summary>
        public int TopN
        {
            // The stored float is truncated by the cast, so 50.9 reads back as 50.
            get { return (int)parmsStore["TopN"]; }
            set { parmsStore["TopN"] = value; }
        }


    }
}
