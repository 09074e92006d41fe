using System;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 设备厂家（表cfg_vendor）：键值为厂家ID，名称为厂家名称
    /// </summary>
    [TableMap("cfg_vendor", CacheScope.Global)]
    public class Vendor : BaseObject, IEntityWithKey
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// 按厂家ID取厂家，没有时返回null
        /// </summary>
        public static Vendor GetById(int vendorId)
        {
            return Builder.GetOne<Vendor>(vendorId);
        }

        /// <summary>厂家ID</summary>
        [FieldMap("vendor_id", IsKey = true)]
        public int VendorId
        {
            get { return ObjectKey == null ? 0 : Convert.ToInt32(ObjectKey); }
            set { ObjectKey = value; }
        }

        /// <summary>厂家名称</summary>
        [FieldMap("lc_name")]
        public string LcName
        {
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        /// <summary>厂家名称</summary>
        public string VendorName
        {
            get { return LcName; }
        }

        public string Key
        {
            get { return VendorId.ToString(); }
        }

        public override string ToString()
        {
            return LcName;
        }
    }
}
