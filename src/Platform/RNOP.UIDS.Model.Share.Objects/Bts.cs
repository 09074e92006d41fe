/*
 * Base for base-station objects: adds Longitude and Latitude as mapped fields and exposes the
 * BaseObject key as text through Key and OID.
 */
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.Model.Share.Objects
{
    /// <summary>
    /// 基站对象的基类：键值为基站OID，名称为基站中文名，带基站的经纬度
    /// </summary>
    public class Bts : BaseObject
    {
        private double longitude;
        private double latitude;

        /// <summary>实体的键值：基站OID</summary>
        public string Key
        {
            // An unset key reads as the empty string rather than null, and a non-text key is
            // converted with ToString.
            get { return ObjectKey == null ? "" : ObjectKey.ToString(); }
        }

        /// <summary>网元标识</summary>
        public string OID
        {
            get { return Key; }
        }

        /// <summary>经度</summary>
        [FieldMap]
        public double Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }

        /// <summary>纬度</summary>
        [FieldMap]
        public double Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }
    }
}
