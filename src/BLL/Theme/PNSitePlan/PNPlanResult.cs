/*
 * Holds the outcome of a PN plan for one cell as a plain data carrier. It pairs the current PN
 * with a recommended PN, each with its own reuse count and reuse distance. It also carries six
 * tables: reuse details, the local network's PN counts, same-PN neighbours before and after
 * planning, candidate PNs and unusable PNs. Every property is a straight get/set over its backing
 * field with no checks, so readers get back exactly what the planning code assigned. Any field
 * that was never set keeps its default.
 */
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.PNSitePlan
{
    public class PNPlanResult
    {
        //当前PN是否受干扰
        private int _isInterfere;
        //当前PN
        private int _curPN;
        //当前PN为本市第_的复用
        private int _curPNReuseCount;
        //当前PN的距离复用
        private double _curPNReuseDistance;
        //推荐PN
        private int _advicePN;
        //推荐PN为本市第_的复用
        private int _advicePNReuseCount;
        //推荐PN的距离复用
        private double _advicePNReuseDistance;        
        //当前PN的所有复用小区情况
        private MDataTable _DTPNReuse;
        //本地网的PN数
        private MDataTable _DTNetPN;
        //当前的小区出现PN相同的小区
        private MDataTable _DTCurPNSameBorder;
        //规划后的小区出现PN相同的小区
        private MDataTable _DTPlanPNSameBorder;
        //推荐PN集
        private MDataTable _DTPNCandidate;
        //不可用PN集
        private MDataTable _DTPNIndisposed;

        /// <summary>
        /// The flag is kept as an int, not a bool. Nothing here limits it to 0 and 1, so any
        /// integer a caller stores comes back unchanged.
        /// </summary>
        public int IsInterfere
        {
            get
            {
                return _isInterfere;
            }
            set
            {
                _isInterfere = value;
            }
        }
        /// <summary>
        /// CurPN and AdvicePN are independent fields. Nothing here forces the recommended PN to
        /// differ from the current one or to lie in any range.
        /// </summary>
        public int CurPN
        {
            get
            {
                return _curPN;
            }
            set
            {
                _curPN = value;
            }
        }
        public int CurPNReuseCount
        {
            get
            {
                return _curPNReuseCount;
            }
            set
            {
                _curPNReuseCount = value;
            }
        }
        /// <summary>
        /// No unit is fixed for reuse distances in this class. A distance that was never set reads
        /// 0.0, which looks the same as a real zero.
        /// </summary>
        public double CurPNReuseDistance
        {
            get
            {
                return _curPNReuseDistance;
            }
            set
            {
                _curPNReuseDistance = value;
            }
        }
        public int AdvicePN
        {
            get
            {
                return _advicePN;
            }
            set
            {
                _advicePN = value;
            }
        }
        public int AdvicePNReuseCount
        {
            get
            {
                return _advicePNReuseCount;
            }
            set
            {
                _advicePNReuseCount = value;
            }
        }
        public double AdvicePNReuseDistance
        {
            get
            {
                return _advicePNReuseDistance;
            }
            set
            {
                _advicePNReuseDistance = value;
            }
        }

        /// <summary>
        /// The six table properties start unset and are only ever assigned whole. A later
        /// assignment replaces the earlier table instead of merging with it.
        /// </summary>
        public MDataTable DTPNReuse
        {
            get
            {
                return _DTPNReuse;
            }
            set
            {
                _DTPNReuse = value;
            }
        }
        public MDataTable DTNetPN
        {
            get
            {
                return _DTNetPN;
            }
            set
            {
                _DTNetPN = value;
            }
        }
        public MDataTable DTCurPNSameBorder
        {
            get
            {
                return _DTCurPNSameBorder;
            }
            set
            {
                _DTCurPNSameBorder = value;
            }
        }
        public MDataTable DTPlanPNSameBorder
        {
            get
            {
                return _DTPlanPNSameBorder;
            }
            set
            {
                _DTPlanPNSameBorder = value;
            }
        }
        public MDataTable DTPNCandidate
        {
            get
            {
                return _DTPNCandidate;
            }
            set
            {
                _DTPNCandidate = value;
            }
        }
        public MDataTable DTPNIndisposed
        {
            get
            {
                return _DTPNIndisposed;
            }
            set
            {
                _DTPNIndisposed = value;
            }
        }
    }
}
