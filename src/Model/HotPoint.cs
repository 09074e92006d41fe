/*
 * Maps rows of hp_wlan, the WLAN hot-point table, onto objects through the entity builder, cached
 * under CacheScope.Global. Each hot point stores its OID in the key held by BaseObject, and Key
 * returns that same text for IEntityWithKey. Static methods fetch one hot point by OID, a list for
 * the current province or a given city, or a city's rows as a raw DataTable.
 */
using System.Collections.Generic;
using System.Data;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share;

namespace RNOP.UIDS.CDMA.Model
{
    [TableMap("hp_wlan", CacheScope.Global)]
    public class HotPoint : BaseObject, IEntityWithKey
    {
        /// <summary>
        /// A single builder shared by every static lookup below.
        /// </summary>
        private static IEntityBuilder builder = ServiceLocator.GetInstance<IEntityBuilder>();
        int cityId;
        string lcName;
        int provinceId;
        string address;
        float lon;
        float lat;
        int apCount;
        int acCount;
        int serialNo;
        /// <summary>
        /// Hands the name and key to BaseObject; the key becomes ObjectKey and so the value Oid
        /// reads.
        /// </summary>
        public HotPoint(string name, object key)
            : base(name, key)
        {
        }
        public HotPoint()
        {
        }

        public static HotPoint GetById(string oid)
        {
            return builder.GetOne<HotPoint>(oid);
        }

        public override string ToString()
        {
            // Produces the local name in parentheses followed by the OID; for example LcName "A"
            // with OID "7" gives "(A)7".
            return "(" + lcName + ")" + Oid;
        }

        [FieldMap("OID")]
        public string Oid
        {
            // A null key reads as an empty string rather than null, so Key and ToString never see
            // null from here.
            get { return ObjectKey == null ? "" : ObjectKey.ToString(); }
            set { ObjectKey = value; }
        }
        /// <summary>
        /// 序号
        /// </summary>
        [FieldMap("SERIAL_NO")]
        public int SerialNo
        {
            get { return serialNo; }
            set { serialNo = value; }
        }
        [FieldMap("CITY_ID")]
        public int CityId
        {
            get { return cityId; }
            set { cityId = value; }
        }
        [FieldMap("PROVINCE_ID")]
        public int ProvinceId
        {
            get { return provinceId; }
            set { provinceId = value; }
        }
        [FieldMap("LC_NAME")]
        public string LcName
        {
            get { return lcName; }
            set { lcName = value; }
        }
        [FieldMap("HP_ADDRESS")]
        public string Address
        {
            get { return address; }
            set { address = value; }
        }
        [FieldMap("HP_LON")]
        public float Lon
        {
            get { return lon; }
            set { lon = value; }
        }
        [FieldMap("HP_LAT")]
        public float Lat
        {
            get { return lat; }
            set { lat = value; }
        }
        [FieldMap("HP_AP_COUNT")]
        public int ApCount
        {
            get { return apCount; }
            set { apCount = value; }
        }
        [FieldMap("HP_AC_COUNT")]
        public int AcCounnt
        {
            get { return acCount; }
            set { acCount = value; }
        }

        public string Key
        {
            get { return this.Oid; }
        }

        /// <summary>
        /// 获取当前查询省份的所有热点
        /// </summary>
        public static IList<HotPoint> GetCurrentProvinceHotPointList()
        {
            // The province comes from whatever Province.GetCurrent reports, so the result changes
            // with the current query context rather than with any argument.
            int province = RNOP.UIDS.Model.Share.BaseData.Province.GetCurrent().ProvinceId;
            QueryCondition qc = QueryCondition.Create<HotPoint>("ProvinceId", province);
            return builder.GetList<HotPoint>(qc);
        }

        /// <summary>
        /// 根据cityId获取热点列表
        /// </summary>
        public static IList<HotPoint> GetHotPointListByCityId(int cityId)
        {
            QueryCondition qc = QueryCondition.Create<HotPoint>("CityId", cityId);
            return builder.GetList<HotPoint>(qc);
        }

        /// <summary>
        /// 根据cityId获取热点数据
        /// </summary>
        public static DataTable GetHotPointDataByCityId(int cityId)
        {
            QueryCondition qc = QueryCondition.Create<HotPoint>("CityId", cityId);
            // Unlike GetHotPointListByCityId, this returns the source rows as a DataTable instead
            // of built HotPoint objects.
            return builder.GetSourceDataTable<HotPoint>(qc);
        }
    }
}
