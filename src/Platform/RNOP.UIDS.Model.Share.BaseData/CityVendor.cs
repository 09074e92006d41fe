/*
 * Maps cfg_city_vendor, the vendor and version used in each city, and reads it through the shared
 * IEntityBuilder. GetCityVendorList filters by city, while GetVendorList scans every row and turns
 * the distinct vendor IDs into Vendor objects.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 地市的设备厂家及其版本（表cfg_city_vendor），一个地市可有多个厂家
    /// </summary>
    [TableMap("cfg_city_vendor", CacheScope.Global)]
    public class CityVendor
    {
        /// <summary>
        /// Resolved once, when the type is first used, so the IEntityBuilder must be registered
        /// with ServiceLocator before any member of this class is touched.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// 地市的厂家及版本列表，按厂家ID排序
        /// </summary>
        public static IList<CityVendor> GetCityVendorList(int cityId)
        {
            QueryCondition condition = QueryCondition.Create<CityVendor>("CityId", cityId);
            return Builder.GetList<CityVendor>(condition, SortSpec.Create<CityVendor>("VendorId"));
        }

        /// <summary>
        /// 网中使用的厂家（表cfg_city_vendor中出现的厂家），按厂家ID排序
        /// </summary>
        public static IList<Vendor> GetVendorList()
        {
            List<Vendor> vendors = new List<Vendor>();
            foreach (CityVendor cityVendor in Builder.GetList<CityVendor>(null, SortSpec.Create<CityVendor>("VendorId")))
            {
                // Several cities can share a vendor, so each vendor is loaded once: rows with
                // vendor IDs 3, 3, 5 give two Vendor objects, 3 and 5, in that order.
                if (!vendors.Exists(v => v.VendorId == cityVendor.VendorId))
                    vendors.Add(Vendor.GetById(cityVendor.VendorId));
            }
            return vendors;
        }

        /// <summary>地市ID</summary>
        [FieldMap("city_id")]
        public int CityId { get; set; }

        /// <summary>厂家ID</summary>
        [FieldMap("vendor_id")]
        public int VendorId { get; set; }

        /// <summary>版本ID</summary>
        [FieldMap("version_id")]
        public int VersionId { get; set; }
    }
}
