/*
 * Holds the outcome of one VIP customer analysis as an integer flag and four MDataTable results.
 * Each property reads or writes its backing field directly, with no checks, so readers get exactly
 * the reference a caller set, null included.
 */
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.DAL.VIPCustomer
{
    /// <summary>
    /// VIPCustomer分析效果对比类
    /// </summary>
    public class VipAlysisResult
    {
        /// <summary>
        /// Starts at 0, so Flag reads 0 until a caller sets it.
        /// </summary>
        private int _flag = 0;//整体Flag标识 
        /// <summary>
        /// All four tables start as null and stay null until their setters are called, so readers
        /// should check before use.
        /// </summary>
        private MDataTable _vipCdlTable;
        private MDataTable _vipDropSectors;
        private MDataTable _vipCall10000Table;
        private MDataTable _vipServicesSectorTable;

        /// <summary>
        /// VIPCustomer分析整体Flag标识 
        /// </summary>
        public int Flag
        {
            set { _flag = value; }
            get { return _flag; }
        }

        /// <summary>
        /// 根据web配置的VIPCustomer中CDLList显示任务表格
        /// </summary>
        public MDataTable VipCdlTable
        {
            get { return _vipCdlTable; }
            set { _vipCdlTable = value; }
        }

        /// <summary>
        /// 大话务量小区
        /// </summary>
        public MDataTable VipCall10000Table
        {
            get { return _vipCall10000Table; }
            set { _vipCall10000Table = value; }
        }

        /// <summary>
        /// 当前VIPCustomer服务区扇区
        /// </summary>
        public MDataTable VipServicesSectorTable
        {
            get { return _vipServicesSectorTable; }
            set { _vipServicesSectorTable = value; }
        }
        /// <summary>
        /// VIPCustomer分析掉话扇区表
        /// </summary>
        public MDataTable VipDropSectors
        {
            get { return _vipDropSectors; }
            set { _vipDropSectors = value; }
        }
    }
}
