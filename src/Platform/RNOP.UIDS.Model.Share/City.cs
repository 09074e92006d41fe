/*
 * Maps cfg_city onto BaseObject, storing the city ID as ObjectKey and the name as ObjectName,
 * along with the corners of the city's grid area and a nullable province ID. Lookups go through
 * the IEntityBuilder from ServiceLocator, and Districts queries cfg_district for this city again
 * on each read. GetBasePoint turns the top-left corner into the GeoPoint from which grid rows and
 * columns are counted.
 */
using System;
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Utils.Geography;

namespace RNOP.UIDS.Model.Share
{
    /// <summary>
    /// 地市（表cfg_city）：键值为地市ID，名称为地市名称
    /// </summary>
    [TableMap("cfg_city", CacheScope.Global)]
    public class City : BaseObject, IEntityWithKey
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        public City()
        {
        }

        public City(string name, object key)
            : base(name, key)
        {
        }

        /// <summary>
        /// 按地市ID（文本）取地市，没有时返回null
        /// </summary>
        public static City Create(string cityId)
        {
            // int.Parse throws for null or non-numeric text: "21" finds city 21, while "abc"
            // raises FormatException before any lookup.
            return GetById(int.Parse(cityId));
        }

        /// <summary>
        /// 按地市ID取地市，没有时返回null
        /// </summary>
        public static City GetById(int cityId)
        {
            return Builder.GetOne<City>(cityId);
        }

        /// <summary>地市ID</summary>
        [FieldMap("city_id", IsKey = true)]
        public int CityId
        {
            // ObjectKey may hold any object; Convert.ToInt32 gives the ID, and an unset key reads
            // as 0.
            get { return ObjectKey == null ? 0 : Convert.ToInt32(ObjectKey); }
            set { ObjectKey = value; }
        }

        /// <summary>地市名称</summary>
        [FieldMap("city_name")]
        public string CityName
        {
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        /// <summary>地市简称（工单编号的前缀）</summary>
        [FieldMap("ab_name")]
        public string AbName { get; set; }

        /// <summary>地市栅格区域左上角的经度（话单的栅格行列号从此点起算）</summary>
        [FieldMap("lon_left_top")]
        public double LonLeftTop { get; set; }

        /// <summary>地市栅格区域左上角的纬度</summary>
        [FieldMap("lat_left_top")]
        public double LatLeftTop { get; set; }

        /// <summary>地市栅格区域右下角的经度</summary>
        [FieldMap("lon_right_bottom")]
        public double LonRightBottom { get; set; }

        /// <summary>地市栅格区域右下角的纬度</summary>
        [FieldMap("lat_right_bottom")]
        public double LatRightBottom { get; set; }

        /// <summary>地市的区县（表cfg_district）</summary>
        public IList<District> Districts
        {
            get { return Builder.GetList<District>(QueryCondition.Create<District>("CityId", CityId)); }
        }

        /// <summary>
        /// 栅格的基准点：地市栅格区域的左上角
        /// </summary>
        public GeoPoint GetBasePoint()
        {
            // Passes latitude first and longitude second; only the top-left corner is used.
            return new GeoPoint(LatLeftTop, LonLeftTop);
        }

        /// <summary>省份ID</summary>
        [FieldMap("province_id")]
        public int? ProvinceId { get; set; }

        public string Key
        {
            // Text form of CityId, so an unset key gives "0".
            get { return CityId.ToString(); }
        }

        public override string ToString()
        {
            return CityName;
        }
    }
}
