/*
 * Maps cfg_district onto BaseObject: the district ID is stored as ObjectKey and the name as
 * ObjectName, so the mapped properties and the base fields always hold the same values. Lookups go
 * through the IEntityBuilder from ServiceLocator, and RelatedCity loads the owning city again on
 * each read.
 */
using System;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 区县（表cfg_district）：键值为区县ID，名称为区县名称
    /// </summary>
    [TableMap("cfg_district", CacheScope.Global)]
    public class District : BaseObject, IEntityWithKey
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        public District()
        {
        }

        public District(string name, object key)
            : base(name, key)
        {
        }

        /// <summary>
        /// 按区县ID取区县，没有时返回null
        /// </summary>
        public static District GetById(int districtId)
        {
            return Builder.GetOne<District>(districtId);
        }

        /// <summary>区县ID</summary>
        [FieldMap("district_id", IsKey = true)]
        public int DistrictId
        {
            // ObjectKey may hold any object, such as text passed to the two-argument constructor;
            // Convert.ToInt32 reads "12" as 12, and an unset key reads as 0.
            get { return ObjectKey == null ? 0 : Convert.ToInt32(ObjectKey); }
            set { ObjectKey = value; }
        }

        /// <summary>区县名称</summary>
        [FieldMap("district_name")]
        public string DistrictName
        {
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        /// <summary>所属地市ID</summary>
        [FieldMap("city_id")]
        public int CityId { get; set; }

        /// <summary>所属地市</summary>
        public City RelatedCity
        {
            get { return City.GetById(CityId); }
        }

        public string Key
        {
            // Text form of DistrictId, so an unset key gives "0".
            get { return DistrictId.ToString(); }
        }

        public override string ToString()
        {
            return DistrictName;
        }
    }
}
