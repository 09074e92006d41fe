/*
 * Carries the values of a parameter query filter: vendor, equipment type, parameter type, name,
 * operation, value, time and city. Each value sits in a private field behind a plain get/set
 * property, with no checks or logic.
 */
using System;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model.Conditions
{
    /// <summary>
    /// Every property accepts any value, including null for the object-typed ones; nothing here
    /// relates one field to another.
    /// </summary>
    public class ParaFilter
    {
        private RNOP.UIDS.Model.BaseObject equipType;
        private RNOP.UIDS.Model.BaseObject operate;
        private RNOP.UIDS.Model.BaseObject paraName;
        private RNOP.UIDS.Model.BaseObject paraType;
        private string paraValue;
        /// <summary>
        /// Left unset, Time holds DateTime.MinValue.
        /// </summary>
        private DateTime time;
        private RNOP.UIDS.Model.BaseObject vendor;
        /// <summary>
        /// Left unset, CityId is 0.
        /// </summary>
        private int cityId;

        #region 属性区
        /// <summary>
        /// 厂家
        /// </summary>
        public RNOP.UIDS.Model.BaseObject Vendor
        {
            get { return vendor; }
            set { vendor = value; }
        }
        /// <summary>
        /// 基站类型
        /// </summary>
        public RNOP.UIDS.Model.BaseObject EquipType
        {
            get { return equipType; }
            set { equipType = value; }
        }
        /// <summary>
        /// 参数类型
        /// </summary>
        public RNOP.UIDS.Model.BaseObject ParaType
        {
            get { return paraType; }
            set { paraType = value; }
        }
        /// <summary>
        /// 参数名称
        /// </summary>
        public RNOP.UIDS.Model.BaseObject ParaName
        {
            get { return paraName; }
            set { paraName = value; }
        }
        /// <summary>
        /// 操作类型
        /// </summary>
        public RNOP.UIDS.Model.BaseObject Operate
        {
            get { return operate; }
            set { operate = value; }
        }
        /// <summary>
        /// 参数值
        /// </summary>
        public string ParaValue
        {
            get { return paraValue; }
            set { paraValue = value; }
        }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }

        /// <summary>
        /// 地市
        /// </summary>
        public int CityId
        {
            get { return cityId; }
            set { cityId = value; }
        }
        #endregion

    }
}
