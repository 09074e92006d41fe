/*
 * Entity for one OMC row of table omc_c, cached at resource scope. Its key and local name are
 * stored in the inherited ObjectKey and ObjectName. GetById loads one instance by key through a
 * shared entity builder, and Oid, Key and ToString all expose the same key text.
 */
using System;

using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model
{

    /// <summary>
    ///OMC
    /// </summary>
    [TableMap("omc_c", CacheScope.Resource)]
    public class COmc : BaseObject, IEntityWithKey
    {
        /// <summary>
        /// Resolved once from the service locator when the type is first used, then shared by every
        /// GetById call.
        /// </summary>
        private static IEntityBuilder builder = ServiceLocator.GetInstance<IEntityBuilder>();
        public static COmc GetById(string oid)
        {
            return builder.GetOne<COmc>(oid);
        }
        #region 实体属性

        [FieldMap]
        public string Oid
        {
            // A null key reads as an empty string, so Oid, Key and ToString never return null; the
            // setter writes the string straight into ObjectKey.
            get { return this.ObjectKey == null ? "" : this.ObjectKey.ToString(); }
            set { this.ObjectKey = value; }
        }

        private DateTime timeStamp;
        [FieldMap]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { this.timeStamp = value; }
        }

        private string cityList;
        [FieldMap]
        public int VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }
        [FieldMap]
        public string CityList
        {
            get { return cityList; }
            set { this.cityList = value; }
        }

        private int vendorId;

        private string version;
        [FieldMap]
        public string Version
        {
            get { return version; }
            set { this.version = value; }
        }
        [FieldMap]
        public string LcName
        {
            // Kept in the inherited ObjectName rather than in a field of its own.
            get { return ObjectName; }
            set { ObjectName = value; }
        }
        private string ipAddress;
        [FieldMap]
        public string IpAddress
        {
            get { return ipAddress; }
            set { this.ipAddress = value; }
        }
        [FieldMap]
        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        private string remark;
        #endregion
        public override string ToString()
        {
            return Oid;
        }

        #region IEntityWithKey 成员

        /// <summary>
        /// Same text as Oid, so the key used by IEntityWithKey matches the mapped oid column.
        /// </summary>
        public string Key
        {
            get { return Oid; }
        }

        #endregion
    }


}
