/*
 * Describes a row of the bsc_c table as an entity that the shared entity builder can load by oid,
 * or return as a raw table for a text filter. It builds on Bsc: the oid and local name live in the
 * inherited ObjectKey and ObjectName. The time stamp, city, MSC, OMC, vendor, version and
 * coordinates are kept in its own fields. The mapped properties carry FieldMap() without a column
 * name.
 */
#region using

using System;
using System.Data;


using Ralvitor.RNOP.Common.GlobalConst;



using RNOP.UIDS.Model.Share.Objects;

using RNOP.UIDS.CustomObjects;



using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;
#endregion

namespace RNOP.UIDS.CDMA.Model
{
    [TableMap("bsc_c", CacheScope.ReadOnly)]
    public class CBsc : Bsc,IEntityWithKey 
    {
        /// <summary>
        /// Resolved once from the service locator when the class is initialized, and shared by both
        /// static lookups.
        /// </summary>
        private static IEntityBuilder builder = ServiceLocator.GetInstance<IEntityBuilder>();
        public static CBsc GetById(String oid)
        {
            CBsc bsc = builder.GetOne<CBsc>(oid);
            return bsc;
        }

        /// <summary>
        /// The filter text is turned into a QueryCondition for CBsc, and the builder returns the
        /// matching rows as a DataTable rather than as entities.
        /// </summary>
        public static System.Data.DataTable GetSourceDataTableByFilter(string filter)
        {
            RNOP.UIDS.CustomObjects.Mapper.QueryCondition qc = RNOP.UIDS.CustomObjects.Mapper.QueryCondition.CreateFromText<CBsc>(filter);
            System.Data.DataTable dt = builder.GetSourceDataTable<CBsc>(qc);
            return dt;
        }

        private DateTime _timeStamp;
        [FieldMap()]public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        /// <summary>
        /// Stored in the inherited ObjectKey; reads return an empty string while no key is set.
        /// </summary>
        [FieldMap()] public string Oid
        {
            get { return ObjectKey == null ? "" : ObjectKey.ToString(); }
            set { ObjectKey = value; }
        }

        private int cityId;
        [FieldMap()]
        public int CityId
        {
            get
            {
                return cityId;
            }
            set
            {
                cityId = value;
            }
        }

        private string relatedMsc;
        [FieldMap()]
        public string RelatedMsc
        {
            get
            {
                return relatedMsc;
            }
            set
            {
                relatedMsc = value;
            }
        }

        private string relatedOmc;
        [FieldMap()]
        public string RelatedOmc
        {
            get
            {
                return relatedOmc;
            }
            set
            {
                relatedOmc = value;
            }
        }

        private int vendorId;
        [FieldMap()]
        public int VendorId
        {
            get
            {
                return vendorId;
            }
            set
            {
                vendorId = value;
            }
        }

        private int versionId;
        [FieldMap()]
        public int VersionId
        {
            get
            {
                return versionId;
            }
            set
            {
                versionId = value;
            }
        }

        /// <summary>
        /// LcName reads and writes the inherited ObjectName.
        /// </summary>
        [FieldMap()]
        public string LcName
        {
            get
            {
                return ObjectName;
            }
            set
            {
                ObjectName = value;
            }
        }
     
        private double longitude;

        [FieldMap()]
        public double Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }
        private double latitude;
        [FieldMap()]
        public double Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }


        /// <summary>
        /// Key and ToString both return Oid, so an entity with no key shows as an empty string.
        /// </summary>
        public string Key
        {
            get { return Oid; }
        }
        public override string ToString()
        {
            return Oid;
        }
    }
}
