/*
 * Holds the tuning parameters for automatic neighbour-cell optimisation as a plain settings
 * object. Each private field has a default and a public property that reads and writes it without
 * any range or consistency check. Nothing here computes anything: callers fill the object in and
 * pass it on, so any field they do not set keeps its default (0, false or the initialiser shown).
 */
namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 自动化邻区优化所需参数
    /// </summary>
    public class AdjOptimPara
    {
        /// <summary>
        /// Defaults to 20; the setter accepts any int, including zero or negative values.
        /// </summary>
        private int maxAdjCount = 20;  //最大邻区个数
        public int MaxAdjCount
        {
            get { return maxAdjCount; }
            set { maxAdjCount = value; }
        }

        /// <summary>
        /// True by default, like IsShareSiteAdjFirst below; the two flags are independent and
        /// nothing here enforces any relation between them.
        /// </summary>
        private bool isShareSiteAdj = true;  //当指定的计算小区个数超过20时，按小区指标权重排名后，是否加上同站小区全部加入邻区
        public bool IsShareSiteAdj
        {
            get { return isShareSiteAdj; }
            set { isShareSiteAdj = value; }
        }

        private bool isShareSiteAdjFirst = true;  //最先选用的邻区是否同站
        public bool IsShareSiteAdjFirst
        {
            get { return isShareSiteAdjFirst; }
            set { isShareSiteAdjFirst = value; }
        }

        /// <summary>
        /// Has no initialiser, so it starts at 0, as do DistanceWeight, the distance and rank
        /// thresholds, MinPriorMargin and all ATL percentages; among the weights only SwitchWeight
        /// has a non-zero default (0.6).
        /// </summary>
        private float impCellWeight;
        /// <summary>
        /// 邻小区重要性权重
        /// </summary>
        public float ImpCellWeight
        {
            get { return impCellWeight; }
            set { impCellWeight = value; }
        }

        /// <summary>
        /// The weights are stored separately and are not normalised here, so nothing makes
        /// ImpCellWeight, SwitchWeight and DistanceWeight add up to 1.
        /// </summary>
        private float switchWeight = 0.6f;
        /// <summary>
        /// 切换关系权重
        /// </summary>
        public float SwitchWeight
        {
            get { return switchWeight; }
            set { switchWeight = value; }
        }

        private float distanceWeight;
        /// <summary>
        /// 距离权重
        /// </summary>
        public float DistanceWeight
        {
            get { return distanceWeight; }
            set { distanceWeight = value; }
        }

        private float checkLatLonDistance;
        /// <summary>
        /// 检查邻区间的最大距离
        /// </summary>
        public float CheckLatLonDistance
        {
            get { return checkLatLonDistance; }
            set { checkLatLonDistance = value; }
        }

        /// <summary>
        /// No relation between CheckLatLonRank1 and CheckLatLonRank2 is enforced; both start at 0.
        /// </summary>
        private int checkLatLonRank2;
        /// <summary>
        /// 检查邻区指标排名的阈值2
        /// </summary>
        public int CheckLatLonRank2
        {
            get { return checkLatLonRank2; }
            set { checkLatLonRank2 = value; }
        }

        private int checkLatLonRank1;
        /// <summary>
        /// 检查邻区指标排名的阈值1
        /// </summary>
        public int CheckLatLonRank1
        {
            get { return checkLatLonRank1; }
            set { checkLatLonRank1 = value; }
        }

        private int minPriorMargin;
        /// <summary>
        /// 删除邻区时，邻区优先级允许的最小差值
        /// </summary>
        public int MinPriorMargin
        {
            get { return minPriorMargin; }
            set { minPriorMargin = value; }
        }

        /// <summary>
        /// The add and remove confidences share the default 0.6 but are independent fields, so
        /// changing one leaves the other as it was.
        /// </summary>
        private float minAdjAddChance = 0.6f;
        /// <summary>
        /// 新增邻区时最低置信度
        /// </summary>
        public float MinAdjAddChance
        {
            get { return minAdjAddChance; }
            set { minAdjAddChance = value; }
        }

        private float minAdjRemoveChance = 0.6f;
        /// <summary>
        ///  删除邻区时最低置信度
        /// </summary>
        public float MinAdjRemoveChance
        {
            get { return minAdjRemoveChance; }
            set { minAdjRemoveChance = value; }
        }

        private bool checkReverseAdjPrior = false;
        /// <summary>
        /// 建议的邻区优先级是否需要检查反向优先级
        /// </summary>
        public bool CheckReverseAdjPrior
        {
            get { return checkReverseAdjPrior; }
            set { checkReverseAdjPrior = value; }
        }

        /// <summary>
        /// Starts as OrderPercent; the ATL_* percentage fields below are plain floats with no check
        /// that they lie in a range or sum to any total.
        /// </summary>
        private ATLPriorStrategy atl_PriorStrategy = ATLPriorStrategy.OrderPercent;
        /// <summary>
        /// 四级门限优先排序策略
        /// </summary>
        public ATLPriorStrategy ATL_PriorStrategy
        {
            get { return atl_PriorStrategy; }
            set { atl_PriorStrategy = value; }
        }
        /// <summary>
        /// The three switch percentages (L0 to L2) and the four level percentages (L0 to L3) are
        /// separate groups of settings, and all seven start at 0.
        /// </summary>
        private float atl_L0SwitchPercent;
        /// <summary>
        /// 与所有服务小区相邻的比例
        /// </summary>
        public float ATL_L0SwitchPercent
        {
            get { return atl_L0SwitchPercent; }
            set { atl_L0SwitchPercent = value; }
        }
        private float atl_L1SwitchPercent;
        /// <summary>
        ///  首选服务小区相邻的比例
        /// </summary>
        public float ATL_L1SwitchPercent
        {
            get { return atl_L1SwitchPercent; }
            set { atl_L1SwitchPercent = value; }
        }
        private float atl_L2SwitchPercent;
        /// <summary>
        /// 其他服务小区相邻的比例
        /// </summary>
        public float ATL_L2SwitchPercent
        {
            get { return atl_L2SwitchPercent; }
            set { atl_L2SwitchPercent = value; }
        }
        private float atl_L0Percent;
        /// <summary>
        /// 4级邻区L0优先级（与所有服务小区相邻）所占的比例
        /// </summary>
        public float ATL_L0Percent
        {
            get { return atl_L0Percent; }
            set { atl_L0Percent = value; }
        }
        private float atl_L1Percent;
        /// <summary>
        /// 4级邻区L1优先级（历史服务小区相邻）所占的比例
        /// </summary>
        public float ATL_L1Percent
        {
            get { return atl_L1Percent; }
            set { atl_L1Percent = value; }
        }
        private float atl_L2Percent;
        /// <summary>
        /// 4级邻区L2优先级（同载频又不是L0、L1的）所占的比例
        /// </summary>
        public float ATL_L2Percent
        {
            get { return atl_L2Percent; }
            set { atl_L2Percent = value; }
        }
        private float atl_L3Percent;
        /// <summary>
        /// 4级邻区L3优先级（不同载频又不是L0、L1的）所占的比例
        /// </summary>
        public float ATL_L3Percent
        {
            get { return atl_L3Percent; }
            set { atl_L3Percent = value; }
        }

        /// <summary>
        /// Defaults to 14; like every other setter here, it stores the value without bounds
        /// checking.
        /// </summary>
        private int maxPriorityOnRemove = 14;
        /// <summary>
        /// 邻区优先级最大可修改为的值
        /// </summary>
        public int MaxPriorityOnRemove
        {
            get { return maxPriorityOnRemove; }
            set { maxPriorityOnRemove = value; }
        }

    }
}
