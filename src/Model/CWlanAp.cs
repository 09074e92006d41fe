/*
 * Maps rows of ap_wlan to a WLAN access point entity registered as preloadable under "AP-WLAN",
 * with one private field per column and a property whose FieldMap names that column. Static
 * helpers share one builder from the service locator. They fetch by oid, fetch by a set of city
 * ids joined with OR, look up a display name that falls back to the given id, and load a raw
 * DataTable from a text filter. Key and ToString both return oid, so oid serves as the entity's
 * identity.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model
{
    /// <summary>
    /// AP-WLAN设备
    /// </summary>
    [PreloadableEntity("AP-WLAN")]
    [TableMap("ap_wlan", CacheScope = CacheScope.MetaDataOnLocal)]
    public class CWlanAp : IEntityWithKey
    {
        // 标识号
        private string oid;
        // 外部标识号
        private string ext_oid;
        // 更新时间
        private DateTime time_stamp;
        // 插入时间
        private DateTime insert_time;
        // 序号
        private int serial_no;
        // 省分ID
        private int province_id;
        // 地市ID
        private int city_id;
        // 名称
        private string lc_name;
        // 局域网ID
        private string localnet_id;
        private string ssid;
        // 相关HPOID
        private string related_hpoid;
        /// <summary>
        /// From here on, the AP device fields are stored as they come from the table: ap_fit,
        /// ap_mesh and ap_fgtype as ints, and the rest, including bras_ip and ap_ipaddr, as strings
        /// with no parsing or checking in this class.
        /// </summary>
        private string ap_manufactory;
        private string ap_type;
        private string ap_sn;
        private int ap_fit;
        private int ap_mesh;
        private string ap_physical_hardware_rer;
        private string ap_software_rer;
        private string nas_port_id;
        private string bras_ip;
        private string ap_ac_id;
        private int ap_fgtype;
        // 地址/备注
        private string address;
        private string ap_ipaddr;
        private string ap_physical_addr;
        // 场景类型（Hot/Home）
        private string sceneType;

        /// <summary>
        /// 标识号
        /// </summary>
        [FieldMap("oid")]
        public string Oid
        {
            // Oid is the value behind Key and ToString, and the id that GetById and GetName look
            // up.
            get { return oid; }
            set { oid = value; }
        }

        /// <summary>
        /// 外部标识号
        /// </summary>
        [FieldMap("ext_oid")]
        public string Ext_oid
        {
            get { return ext_oid; }
            set { ext_oid = value; }
        }

        /// <summary>
        /// 更新时间
        /// </summary>  
        [FieldMap("time_stamp")]
        public DateTime Time_stamp
        {
            get { return time_stamp; }
            set { time_stamp = value; }
        }

        /// <summary>
        /// 插入时间
        /// </summary>  
        [FieldMap("insert_time")]
        public DateTime Insert_time
        {
            get { return insert_time; }
            set { insert_time = value; }
        }

        /// <summary>
        /// 序号
        /// </summary>  
        [FieldMap("serial_no")]
        public int Serial_no
        {
            get { return serial_no; }
            set { serial_no = value; }
        }

        /// <summary>
        /// 省分ID
        /// </summary>  
        [FieldMap("province_id")]
        public int Province_id
        {
            get { return province_id; }
            set { province_id = value; }
        }

        /// <summary>
        /// 地市ID
        /// </summary>  
        [SectioningField(SectioningFields.City)]
        [FieldMap("city_id")]
        public int City_id
        {
            // The SectioningField attribute marks City_id as the city field this entity is
            // sectioned by.
            get { return city_id; }
            set { city_id = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>  
        [FieldMap("lc_name")]
        public string Lc_name
        {
            get { return lc_name; }
            set { lc_name = value; }
        }

        /// <summary>
        /// 局域网ID
        /// </summary>  
        [FieldMap("localnet_id")]
        public string Localnet_id
        {
            get { return localnet_id; }
            set { localnet_id = value; }
        }

        [FieldMap("ssid")]
        public string Ssid
        {
            get { return ssid; }
            set { ssid = value; }
        }

        /// <summary>
        /// 相关HPOID
        /// </summary>  
        [FieldMap("related_hp")]
        public string Related_hpoid
        {
            // The column bound to this property is related_hp, not related_hpoid, so text written
            // against the table must use the shorter name.
            get { return related_hpoid; }
            set { related_hpoid = value; }
        }

        [FieldMap("ap_manufactory")]
        public string Ap_manufactory
        {
            get { return ap_manufactory; }
            set { ap_manufactory = value; }
        }

        [FieldMap("ap_type")]
        public string Ap_type
        {
            get { return ap_type; }
            set { ap_type = value; }
        }

        [FieldMap("ap_sn")]
        public string Ap_sn
        {
            get { return ap_sn; }
            set { ap_sn = value; }
        }

        [FieldMap("ap_fit")]
        public int Ap_fit
        {
            get { return ap_fit; }
            set { ap_fit = value; }
        }

        [FieldMap("ap_mesh")]
        public int Ap_mesh
        {
            get { return ap_mesh; }
            set { ap_mesh = value; }
        }

        [FieldMap("ap_physical_hardware_rer")]
        public string Ap_physical_hardware_rer
        {
            get { return ap_physical_hardware_rer; }
            set { ap_physical_hardware_rer = value; }
        }

        [FieldMap("ap_software_rer")]
        public string Ap_software_rer
        {
            get { return ap_software_rer; }
            set { ap_software_rer = value; }
        }

        [FieldMap("nas_port_id")]
        public string Nas_port_id
        {
            get { return nas_port_id; }
            set { nas_port_id = value; }
        }

        [FieldMap("bras_ip")]
        public string Bras_ip
        {
            get { return bras_ip; }
            set { bras_ip = value; }
        }

        [FieldMap("ap_ac_id")]
        public string Ap_ac_id
        {
            get { return ap_ac_id; }
            set { ap_ac_id = value; }
        }

        [FieldMap("ap_fgtype")]
        public int Ap_fgtype
        {
            get { return ap_fgtype; }
            set { ap_fgtype = value; }
        }

        /// <summary>
        /// 地址/备注
        /// </summary>  
        [FieldMap("address")]
        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        [FieldMap("ap_ipaddr")]
        public string Ap_ipaddr
        {
            get { return ap_ipaddr; }
            set { ap_ipaddr = value; }
        }

        [FieldMap("ap_physical_addr")]
        public string Ap_physical_addr
        {
            get { return ap_physical_addr; }
            set { ap_physical_addr = value; }
        }

        /// <summary>
        /// 场景类型（Hot/Home）
        /// </summary>  
        [FieldMap("scene_type")]
        public string SceneType
        {
            get { return sceneType; }
            set { sceneType = value; }
        }

        /// <summary>
        /// Shared by all the static lookups below and resolved once when the type initializes.
        /// </summary>
        private static IEntityBuilder builder = Framework.ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// 根据AP oid获取AP
        /// </summary>
        public static CWlanAp GetById(string oid)
        {
            // Passes the oid to the builder's single-entity lookup; what comes back for an unknown
            // oid is up to the builder.
            return builder.GetOne<CWlanAp>(oid);
        }

        /// <summary>
        /// 根据一些Ids获取某些
        /// </summary>
        public static IList<CWlanAp> GetByCityId(uint[] cityIds)
        {
            // A null or empty array returns a new empty list before any query is built, which also
            // keeps the later read of cityIds[0] from failing.
            if (cityIds == null || cityIds.Length == 0)
                return new List<CWlanAp>();

            QueryCondition c = QueryCondition.Create<CWlanAp>();
            // The first id opens an OR group and each further id is added to it, e.g. {3, 5, 7}
            // yields CityId = 3 OR CityId = 5 OR CityId = 7; a single id gives a one-term group.
            ConditionGroup e = c.AddOrExpression("CityId", cityIds[0]);
            for (int i = 1; i < cityIds.Length; i++)
            {
                e.Add("CityId", cityIds[i]);
            }
            IList<CWlanAp> list = builder.GetList<CWlanAp>(c);
            return list;
        }

        /// <summary>
        /// 用于缓存
        /// </summary>
        public string Key
        {
            // Returns the raw oid field, which is null until it is set.
            get { return oid; }
        }

        public override string ToString()
        {
            // Same text as Key, and null when oid is unset.
            return oid;
        }
        
        /// <summary>
        /// 查询Name字段，如果没有值则返回OID。
        /// </summary>
        public static object GetName(string s)
        {
            // Does one GetById fetch and uses the name only when the entity exists and its Lc_name
            // is non-null and not blank after trimming; a name of "  " or a missing entity returns
            // the given id s unchanged.
            CWlanAp ap = GetById(s);
            if (ap != null && ap.Lc_name != null && ap.Lc_name.Trim() != string.Empty)
                return ap.Lc_name;
            else
                return s;
        }
        public static System.Data.DataTable GetSourceDataTableByFilter(string filter)
        {
            // The filter text is parsed by QueryCondition.CreateFromText, and the builder returns
            // the matching data as a DataTable rather than as CWlanAp objects.
            QueryCondition c = QueryCondition.CreateFromText<CWlanAp>(filter);
            System.Data.DataTable tab = builder.GetSourceDataTable<CWlanAp>(c);
            return tab;
        }


    }
}
