/*
 * Maps rows of msc_c onto a subclass of Msc. Its id and name are kept in the base class's
 * ObjectKey and ObjectName, and every other column is kept in a private field. Two static lookups,
 * one by id and one for the whole list, share a builder resolved from the service locator. Key
 * reuses Oid, so the entity is identified by that id.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Model.Share.Objects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model
{
    /// <summary>
    /// MSC
    /// </summary>
    [TableMap("msc_c", CacheScope = CacheScope.MetaDataOnLocal)]
    public class CMsc : Msc, IEntityWithKey
    {
        private DateTime _timeStamp;
        private int _vendorId;
        private string _version;
        private string _equipName;
        private string _cityList;
        private string _postion;
        private string _remark;
        private int _serialNo;
        /// <summary>
        /// Resolved once at type initialization and used by both GetById and GetMscs.
        /// </summary>
        private static IEntityBuilder builder = Framework.ServiceLocator.GetInstance<IEntityBuilder>();


        /// <summary>
        /// 根据msc id 获得msc。
        /// </summary>
        public static CMsc GetById(string mscOid)
        {
            CMsc msc = builder.GetOne<CMsc>(mscOid);
            return msc;
        }

        /// <summary>
        /// 获得MSC列表。
        /// </summary>
        public static IList<CMsc> GetMscs()
        {
            // The condition is created with no filter elements, so the query is narrowed only by
            // what the builder itself applies.
            IList<CMsc> list = builder.GetList<CMsc>(QueryCondition.Create<CMsc>());
            return list;
        }

        /// <summary>
        /// 标识号
        /// </summary>        
        [FieldMap]
        public string Oid
        {
            // A null ObjectKey reads as an empty string rather than null; the setter stores the
            // given string straight into ObjectKey.
            get { return ObjectKey == null ? "" : ObjectKey.ToString(); }
            set { ObjectKey = value; }
        }
        /// <summary>
        /// 更新时间
        /// </summary>        
        [FieldMap]
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
        /// <summary>
        /// 厂家标识，取值范围为: {华为 = 0, 中兴 = 1, 北电 = 2, 阿朗 = 3, 爱立信 = 4, 上海 = 5, 摩托罗拉 = 6, 其s = 7, 普天 = 8, 西门子 = 9}
        /// </summary>        
        [FieldMap]
        public int VendorId
        {
            get { return _vendorId; }
            set { _vendorId = value; }
        }
        /// <summary>
        /// 软件版本
        /// </summary>
        public string Version
        {
            // Version has no FieldMap attribute, unlike the other properties here, so it is not
            // declared as a mapped column.
            get { return _version; }
            set { _version = value; }
        }
        /// <summary>
        /// 设备名称
        /// </summary>        
        [FieldMap]
        public string EquipName
        {
            get { return _equipName; }
            set { _equipName = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        [FieldMap]
        public string LcName
        {
            // The name lives in the base class's ObjectName, so setting LcName and setting
            // ObjectName change the same value.
            get { return ObjectName; }
            set { ObjectName = value; }
        }
        /// <summary>
        /// 地市列表(地市Id逗号分隔)
        /// </summary>        
        [FieldMap]
        public string CityList
        {
            get { return _cityList; }
            set { _cityList = value; }
        }
        /// <summary>
        /// 物理位置
        /// </summary>        
        [FieldMap]
        public string Postion
        {
            get { return _postion; }
            set { _postion = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>        
        [FieldMap]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// 序号
        /// </summary>        
        [FieldMap]
        public int SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        #region IEntityWithKey Members

        public string Key
        {
            // Same value as Oid, so an object whose ObjectKey is null has an empty-string key.
            get { return this.Oid; }
        }

        #endregion
    }
}
