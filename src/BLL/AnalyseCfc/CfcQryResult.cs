/*
 * Holds the results of one CFC query build as a plain container: eight MDataTable lists, eight
 * string-keyed integer dictionaries, one DateTime-keyed count dictionary and one total, each
 * exposed through a get/set property over a backing field. The class computes nothing itself; a
 * producer fills the properties and consumers read them back, so any agreement between a table and
 * its counts is kept by that producer. Apart from the DateTime-keyed dictionary, which starts
 * empty, every reference member starts as null and the total starts at zero until a setter assigns
 * it.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.AnalyseCfc
{
    /// <summary>
    /// 查询构建的结果
    /// </summary>
    public class CfcQryResult
    {
        /// <summary>
        /// CFC按次分组汇总列表
        /// </summary>
        private MDataTable _cfcGroupTable;
        /// <summary>
        /// 当前频点数据视图所绑定查询列表
        /// </summary>
        private MDataTable _cfcTable;
        /// <summary>
        /// CFC分109功能项按次分组列表
        /// </summary>
        private MDataTable _cfcNeGroupTable;
        /// <summary>
        /// CFC分109功能项按次明细列表
        /// </summary>
        private MDataTable _cfcNeTable;
        /// <summary>
        /// CFC按时间分组汇总列表
        /// </summary>
        private MDataTable _cfcTimeGroupTable;
        /// <summary>
        /// CFC按时间明细列表
        /// </summary>
        private MDataTable _cfcTimeTable;
        /// <summary>
        /// CFC按时间分组对比上次分组汇总对比列表
        /// </summary>
        private MDataTable _cfcLastTimeGroupTable;
        /// <summary>
        /// CFC按时间明细对比上次明细列表
        /// </summary>
        private MDataTable _cfcLastTimeTable;
        /// <summary>
        /// 总事件数
        /// </summary>
        private int _cfcAllNum;
        /// <summary>
        /// 按次分组数字表，key为Id，value为次数
        /// </summary>
        private Dictionary<string, int> _cfcDicGroupNum;

        #region CFC分专题展现

        
        /// <summary>
        /// 能力项总事件数量
        /// </summary>
        private Dictionary<string, int> _cfcDicNeAllNum;
        /// <summary>
        /// 能力项当前频点切换事件数量
        /// </summary>
        private Dictionary<string, int> _cfcDicNeCurNum;
        /// <summary>
        /// 能力项CFC切换事件数量
        /// </summary>
        private Dictionary<string, int> _cfcDicNeCfcNum;
        /// <summary>
        /// 替代路由本频点切换事件中的次数统计
        /// </summary>
        private Dictionary<string, int> _cfcDicAltGroupCfcNum;
        
        #endregion

        #region CFC分时间展现
        /// <summary>
        /// 总事件统计表
        /// </summary>
        public Dictionary<DateTime, int> _cfcTotalTime = new Dictionary<DateTime, int>();
        /// <summary>
        /// 时段中的总切换事件数
        /// </summary>
        private Dictionary<string, int> _cfcDicTimeAllNum;
        /// <summary>
        /// 目标频点数表
        /// </summary>
        private Dictionary<string, int> _cfcDicTimeCurNum;
        /// <summary>
        /// CFC切换次数统计表
        /// </summary>
        private Dictionary<string, int> _cfcDicTimeCfcNum; 
        #endregion

        #region 公共展现属性
        
        /// <summary>
        /// 用于总事件数统计表
        /// </summary>
        public Dictionary<DateTime,int> CfcTotalTime
        {
            // The backing field is public and starts as an empty dictionary, so this getter
            // returns a usable instance before any assignment; other code can also reach the same
            // instance directly through the field.
            get { return _cfcTotalTime; }
            // Assigning replaces the reference outright; the earlier dictionary is neither cleared
            // nor merged, and assigning null makes later reads return null.
            set { _cfcTotalTime = value; }
        }
        /// <summary>
        /// 总事件数
        /// </summary>
        public int CfcAllNum
        {
            // Starts at zero; nothing here derives it from the tables or dictionaries, so it stays
            // whatever the producer last set.
            get { return _cfcAllNum; }
            set { _cfcAllNum = value; }
        }
        /// <summary>
        /// 按次分组统计表
        /// </summary>
        public Dictionary<string, int> CfcDicGroupNum
        {
            // Null until assigned, so readers must check for null before enumerating or indexing.
            get { return _cfcDicGroupNum; }
            set { _cfcDicGroupNum = value; }
        }
        #endregion

        #region 分109种类统计
        
        /// <summary>
        /// 能力项总事件数量
        /// </summary>
        public Dictionary<string, int> CfcDicNeAllNum
        {
            // The four dictionaries in this region are independent references; nothing in this
            // class makes them share keys, so a key taken from one can miss in another.
            get { return _cfcDicNeAllNum; }
            set { _cfcDicNeAllNum = value; }
        }
        /// <summary>
        /// 能力项当前频点切换事件数量
        /// </summary>
        public Dictionary<string, int> CfcDicNeCurNum
        {
            get { return _cfcDicNeCurNum; }
            set { _cfcDicNeCurNum = value; }
        }
        /// <summary>
        /// 能力项CFC切换事件数量
        /// </summary>
        public Dictionary<string, int> CfcDicNeCfcNum
        {
            get { return _cfcDicNeCfcNum; }
            set { _cfcDicNeCfcNum = value; }
        }
        /// <summary>
        /// 替代路由本频点切换事件中的次数统计
        /// </summary>
        public Dictionary<string, int> CfcDicAltGroupCfcNum
        {
            // Stores the caller's dictionary reference as is, so later changes made through that
            // reference are visible here too.
            get { return _cfcDicAltGroupCfcNum; }
            set { _cfcDicAltGroupCfcNum = value; }
        }

        #endregion

        #region 分时段统计

        /// <summary>
        /// 时段中的总切换事件数
        /// </summary>
        public Dictionary<string, int> CfcDicTimeAllNum
        {
            // Like the other per-period dictionaries, this is null until set, and the class never
            // checks that these counts agree with CfcTotalTime.
            get { return _cfcDicTimeAllNum; }
            set { _cfcDicTimeAllNum = value; }
        }
        /// <summary>
        /// CFC切换次数统计表
        /// </summary>
        public Dictionary<string, int> CfcDicTimeCfcNum
        {
            get { return _cfcDicTimeCfcNum; }
            set { _cfcDicTimeCfcNum = value; }
        }
        /// <summary>
        /// 目标频点数表
        /// </summary>
        public Dictionary<string, int> CfcDicTimeCurNum
        {
            get { return _cfcDicTimeCurNum; }
            set { _cfcDicTimeCurNum = value; }
        }
        #endregion


        #region 公用Table数据列表

        /// <summary>
        /// CFC按次分组汇总列表
        /// </summary>
        public MDataTable CfcGroupTable
        {
            // The table properties only hold references; each is null until the producer assigns
            // it, and the class never builds or refreshes a table itself.
            get { return _cfcGroupTable; }
            set { _cfcGroupTable = value; }
        }
        /// <summary>
        /// 当前频点数据视图所绑定查询列表
        /// </summary>
        public MDataTable CfcTable
        {
            get { return _cfcTable; }
            set { _cfcTable = value; }
        }
        /// <summary>
        /// CFC分109功能项按次分组列表
        /// </summary>
        public MDataTable CfcNeGroupTable
        {
            get { return _cfcNeGroupTable; }
            set { _cfcNeGroupTable = value; }
        }
        /// <summary>
        /// CFC分109功能项按次明细列表
        /// </summary>
        public MDataTable CfcNeTable
        {
            get { return _cfcNeTable; }
            set { _cfcNeTable = value; }
        }
        
        /// <summary>
        /// CFC按时间明细列表
        /// </summary>
        public MDataTable CfcTimeTable
        {
            get { return _cfcTimeTable; }
            set { _cfcTimeTable = value; }
        }
        /// <summary>
        /// CFC按时间分组汇总列表
        /// </summary>
        public MDataTable CfcTimeGroupTable
        {
            get { return _cfcTimeGroupTable; }
            set { _cfcTimeGroupTable = value; }
        }

        /// <summary>
        /// CFC按时间明细对比上次明细列表
        /// </summary>
        public MDataTable CfcLastTimeTable
        {
            // The comparison tables are set separately from the current-period tables, so one pair
            // can be present while the other is still null.
            get { return _cfcLastTimeTable; }
            set { _cfcLastTimeTable = value; }
        }
        /// <summary>
        /// CFC按时间分组对比上次分组汇总对比列表
        /// </summary>
        public MDataTable CfcLastTimeGroupTable
        {
            get { return _cfcLastTimeGroupTable; }
            set { _cfcLastTimeGroupTable = value; }
        }
        #endregion
    }
}
