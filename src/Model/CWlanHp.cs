/*
 * Maps rows of the hp_wlan table to objects keyed by oid, with static lookups by id, by a set of
 * city ids and by a text filter. The class attributes register it for preloading and for
 * per-session caching. The IEntityWithKey key and ToString both return oid, and GetName turns an
 * oid into a display name, falling back to the oid itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model
{
    /// <summary>
    /// 表 hp_wlan 的实体类;
    /// 家分装置：WLAN家分点;
    /// 该类依赖 UIDS 框架。
    /// </summary>
    [PreloadableEntity("HP-WLAN")]
    [TableMap("hp_wlan", CacheScope.Session)]
    public class CWlanHp : IEntityWithKey
    {
        /// <summary>
        /// Resolved once at type initialization and used by every static lookup.
        /// </summary>
        private static IEntityBuilder builder = Framework.ServiceLocator.GetInstance<IEntityBuilder>();

        #region 获取自身实体的方法
        public static CWlanHp GetById(string oid)
        {
            return builder.GetOne<CWlanHp>(oid);
        }

        public static IList<CWlanHp> GetByCityId(uint[] cityIds)
        {
            // A null or empty array returns an empty list without running a query.
            if (cityIds == null || cityIds.Length == 0) return new List<CWlanHp>();

            QueryCondition condition = QueryCondition.Create<CWlanHp>();
            // The first id opens an OR group and the rest join it, so a row matches when its
            // CityId equals any given id; for example, {3,5} selects city 3 or city 5.
            ConditionGroup orgroup = condition.AddOrExpression("CityId", cityIds[0]);
            for (int i = 1; i < cityIds.Length; i++)
            {
                orgroup.Add("CityId", cityIds[i]);
            }

            var cList = builder.GetList<CWlanHp>(condition);
            return cList;
        }

        public static DataTable GetSourceDataTableByFilter(string filter)
        {
            // The filter text is parsed into a condition for this entity, and the result is the
            // raw DataTable rather than entity objects.
            QueryCondition condition = QueryCondition.CreateFromText<CWlanHp>(filter);
            DataTable table = builder.GetSourceDataTable<CWlanHp>(condition);
            return table;
        }
        #endregion

        #region 覆盖的重载 与转型

        public override string ToString()
        {
            return oid;
        }

        /// <summary>
        /// Returns the local name when the oid is found and the name is not blank. An unknown oid
        /// or a blank name returns the input oid unchanged, and the result is typed object.
        /// </summary>
        public static object GetName(string s)
        {
            var p = GetById(s);
            if (p != null && p.lc_name != null && p.Lc_name.Trim() != string.Empty)
                return p.Lc_name;
            return s;
        }


        #endregion

        #region IEntityWithKey 成员

        public string Key
        {
            // The key is null until Oid has been set.
            get { return oid; }
        }

        #endregion

        #region 自身字段属性
       
        private string oid;
        [FieldMap("oid")]
        public string Oid
        {
            get { return oid; }
            set
            {
                oid = value;
            }
        }
        /// <summary>
        /// ext_oid is a column separate from oid and plays no part in the key.
        /// </summary>
        private string ext_oid;
        [FieldMap("ext_oid")]
        public string Ext_oid
        {
            get { return ext_oid; }
            set
            {
                ext_oid = value;
            }
        }
        private DateTime time_stamp;
        [FieldMap("time_stamp")]
        public DateTime Time_stamp
        {
            get { return time_stamp; }
            set
            {
                time_stamp = value;
            }
        }
        private DateTime insert_time;
        [FieldMap("insert_time")]
        public DateTime Insert_time
        {
            get { return insert_time; }
            set
            {
                insert_time = value;
            }
        }
        private int serial_no;
        [FieldMap("serial_no")]
        public int Serial_no
        {
            get { return serial_no; }
            set
            {
                serial_no = value;
            }
        }
        private int province_id;
        [FieldMap("province_id")]
        public int Province_id
        {
            get { return province_id; }
            set
            {
                province_id = value;
            }
        }

        private int city_id;
        /// <summary>
        /// Besides its column mapping, this field carries the SectioningFields.CityId marker.
        /// </summary>
        [SectioningField(SectioningFields.CityId), FieldMap("city_id")]
        public int City_id
        {
            get { return city_id; }
            set
            {
                city_id = value;
            }
        }
        private string lc_name;
        [FieldMap("lc_name")]
        public string Lc_name
        {
            get { return lc_name; }
            set
            {
                lc_name = value;
            }
        }
        private string localnet_id;
        [FieldMap("localnet_id")]
        public string Localnet_id
        {
            get { return localnet_id; }
            set
            {
                localnet_id = value;
            }
        }
        private string hp_address;
        [FieldMap("hp_address")]
        public string Hp_address
        {
            get { return hp_address; }
            set
            {
                hp_address = value;
            }
        }
        /// <summary>
        /// Longitude and latitude are stored as given; no range is checked here.
        /// </summary>
        private double hp_lon;
        [FieldMap("hp_lon")]
        public double Hp_lon
        {
            get { return hp_lon; }
            set
            {
                hp_lon = value;
            }
        }
        private double hp_lat;
        [FieldMap("hp_lat")]
        public double Hp_lat
        {
            get { return hp_lat; }
            set
            {
                hp_lat = value;
            }
        }
        private int hp_ap_count;
        [FieldMap("hp_ap_count")]
        public int Hp_ap_count
        {
            get { return hp_ap_count; }
            set
            {
                hp_ap_count = value;
            }
        }
        private int hp_ac_count;
        [FieldMap("hp_ac_count")]
        public int Hp_ac_count
        {
            get { return hp_ac_count; }
            set
            {
                hp_ac_count = value;
            }
        }
        private string sceneType;
        /// <summary>
        /// The property name differs from its column, scene_type; the FieldMap attribute links the
        /// two.
        /// </summary>
        [FieldMap("scene_type")]
        public string SceneType
        {
            get { return sceneType; }
            set
            {
                sceneType = value;
            }
        }

        #endregion

    }
}
