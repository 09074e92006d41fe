/*
 * Carries the three result tables of the dual-carrier configuration check: the per-item check
 * results, the details of objects that failed, and the neighbour relations of the affected cells.
 * The properties hand out and accept the same table references with no copying or checks, and each
 * table stays null until it is assigned.
 */
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 检查双载频功能配置报告的各表的数据
    /// </summary>
    public class CheckMultiCarrierTables
    {

        /// <summary>
        /// 各要素检查结果表，对应RepotTypes中的CheckResult
        /// </summary>
        private MDataTable _DtCheckResult;

        /// <summary>
        /// 各要素检查筛选不通过对象的详细信息表，对应RepotTypes中的CheckDetail
        /// </summary>
        private MDataTable _DtCheckDetail;

        /// <summary>
        /// 存储所有所有相关小区的邻区关系，对应RepotTypes中的影响到的邻区情况表
        /// </summary>
        private MDataTable _DtAdj;

        /// <summary>
        /// 各要素检查结果表，对应RepotTypes中的CheckResult
        /// </summary>
        public MDataTable DtCheckResult
        {
            get
            {
                return _DtCheckResult;
            }
            set
            {
                _DtCheckResult = value;
            }
        }

        /// <summary>
        /// 各要素检查筛选不通过对象的详细信息表，对应RepotTypes中的CheckDetail
        /// </summary>
        public MDataTable DtCheckDetail
        {
            get
            {
                return _DtCheckDetail;
            }
            set
            {
                _DtCheckDetail = value;
            }

        }

        /// <summary>
        /// 存储所有所有相关小区的邻区关系，对应RepotTypes中的影响到的邻区情况
        /// </summary>
        public MDataTable DtAdj
        {
            get { return _DtAdj; }
            set { _DtAdj = value; }
        }

    }
}
