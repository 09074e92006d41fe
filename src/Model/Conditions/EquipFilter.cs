using System;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model.Conditions
{
    /// <summary>
    /// 设备查询
    /// </summary>
    public class EquipFilter
    {
        /// <summary>
        /// 查询大类型: 原始数据,调整数据,冲突数据
        /// </summary>
        ObjFilter obj;
        /// <summary>
        /// 查询大类型: 原始数据,调整数据,冲突数据
        /// </summary>
        public ObjFilter objFilter
        {
            // The filter is only a holder. No property checks or converts its value, and each
            // BaseObject member stays null until it is set. The property name objFilter differs
            // from its backing field obj.
            get { return obj; }
            set { obj = value; }
        }
        /// <summary>
        /// 地市
        /// </summary>
        BaseObject city;
        /// <summary>
        /// 厂商
        /// </summary>
        BaseObject vendor;
        /// <summary>
        /// 厂商
        /// </summary>
        public BaseObject Vendor
        {
            // Every criterion is optional at this level. Code that reads the filter has to handle
            // null for any of these members.
            get { return vendor; }
            set { vendor = value; }
        }
        /// <summary>
        /// 基站类型: 2G，3G
        /// </summary>
        BaseObject equipType;
        /// <summary>
        /// 基站类型: 2G，3G
        /// </summary>
        public BaseObject EquipType
        {
            get { return equipType; }
            set { equipType = value; }
        }
        /// <summary>
        /// BSC
        /// </summary>
        BaseObject bsc;
        /// <summary>
        /// BSC
        /// </summary>
        public BaseObject Bsc
        {
            get { return bsc; }
            set { bsc = value; }
        }
        /// <summary>
        /// BTS
        /// </summary>
        BaseObject bts;
        /// <summary>
        /// BTS
        /// </summary>
        public BaseObject Bts
        {
            get { return bts; }
            set { bts = value; }
        }
        /// <summary>
        /// CELL
        /// </summary>
        BaseObject cell;
        /// <summary>
        /// CELL
        /// </summary>
        public BaseObject Cell
        {
            get { return cell; }
            set { cell = value; }
        }
        /// <summary>
        /// LAC
        /// </summary>
        BaseObject lac;
        /// <summary>
        /// LAC
        /// </summary>
        public BaseObject Lac
        {
            get { return lac; }
            set { lac = value; }
        }
        /// <summary>
        /// 查询时间
        /// </summary>
        DateTime time;
        /// <summary>
        /// 查询时间
        /// </summary>
        public DateTime Time
        {
            // Time is a non-nullable DateTime, so an unset filter carries DateTime.MinValue.
            // Readers cannot tell an unset time apart from that value.
            get { return time; }
            set { time = value; }
        }
        /// <summary>
        /// 参数类型 ： 配置参数 或 计数器
        /// </summary>
        BaseObject paraType;
        /// <summary>
        /// 参数类型 ： 配置参数 或 计数器
        /// </summary>
        public BaseObject ParaType
        {
            get { return paraType; }
            set { paraType = value; }
        }
        /// <summary>
        /// 查询类型
        /// </summary>
        BaseObject queryType;
        /// <summary>
        /// 查询类型
        /// </summary>
        public BaseObject QueryType
        {
            get { return queryType; }
            set { queryType = value; }
        }
        /// <summary>
        /// 设备版本
        /// </summary>
        BaseObject version;
        /// <summary>
        /// 设备版本
        /// </summary>
        public BaseObject Version
        {
            get { return version; }
            set { version = value; }
        }
        /// <summary>
        /// 城市
        /// </summary>
        public BaseObject City
        {
            // City uses the city field declared near the top of the class, not a field next to it.
            get { return city; }
            set { city = value; }
        }
    }
}
