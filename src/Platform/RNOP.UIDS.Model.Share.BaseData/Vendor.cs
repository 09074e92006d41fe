/*
 * Maps cfg_vendor onto BaseObject, storing the vendor ID as ObjectKey and the name as ObjectName,
 * so LcName, VendorName, ChinaName and ToString all return the same text. Lookups use the
 * IEntityBuilder from ServiceLocator. Versions is rebuilt on each read by querying cfg_city_vendor
 * through the CityVendor mapping.
 */
using System;
using System.Collections.Generic;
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
            // ObjectKey may hold any object; Convert.ToInt32 turns it into the ID, and an unset
            // key reads as 0.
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

        /// <summary>
        /// 厂家在网中使用的版本（表cfg_city_vendor中该厂家的各个版本），按版本ID排序
        /// </summary>
        public IList<Version> Versions
        {
            get
            {
                QueryCondition condition = QueryCondition.Create<CityVendor>("VendorId", VendorId);
                List<Version> versions = new List<Version>();
                foreach (CityVendor cityVendor in Builder.GetList<CityVendor>(condition, SortSpec.Create<CityVendor>("VersionId")))
                {
                    // Several cities can use the same version, so duplicates are dropped: rows
                    // with versions 2, 2, 4 give Version objects 2 and 4. Each carries only its
                    // ID, and VersionName stays null here.
                    if (!versions.Exists(v => v.VersionId == cityVendor.VersionId))
                        versions.Add(new Version(cityVendor.VersionId));
                }
                return versions;
            }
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
