/*
 * Declares two mapped data objects. CheckParaGroupInfo is a pair of group names bound to the
 * groupLcName and groupEnName fields. CRepeater is an entity bound to the repeater_c table with
 * global cache scope, keyed by its oid and loaded through a shared entity builder.
 */
using System;
using Ralvitor.RNOP.Common;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;


namespace RNOP.UIDS.CDMA.Model.ParaCheck
{
    public class CheckParaGroupInfo
    {
        /// <summary>
        /// Leaves both names null; the mapper or the setters fill them.
        /// </summary>
        public CheckParaGroupInfo()
        {

        }
        public CheckParaGroupInfo(string lcName, string enName)
        {
            groupLcName = lcName;
            groupEnName = enName;
        }
        [RNOP.UIDS.CustomObjects.Mapper.FieldMapAttribute("groupLcName")]
        public string GroupLcName
        {
            get { return groupLcName; }
            set { groupLcName = value; }
        }

        [RNOP.UIDS.CustomObjects.Mapper.FieldMapAttribute("groupEnName")]
        public string GroupEnName
        {
            get { return groupEnName; }
            set { groupEnName = value; }
        }

        private String groupLcName;
        private String groupEnName;    
    }
}

namespace RNOP.UIDS.CDMA.Model
{
    #region Repeater
    /// <summary>
    /// Key and ToString both return OID, so the mapper and any display use the same value.
    /// </summary>
    [RNOP.UIDS.CustomObjects.Mapper.TableMap("repeater_c", RNOP.UIDS.CustomObjects.Mapper.CacheScope.Global)]
    public class CRepeater : RNOP.UIDS.CustomObjects.Mapper.IEntityWithKey
    {
        public CRepeater() { }
        public static CRepeater GetById(string repeaterOid)
        {
            // Asks the static builder for the entity with this oid.
            CRepeater repeater = builder.GetOne<CRepeater>(repeaterOid);
            return repeater;
        }

        [RNOP.UIDS.CustomObjects.Mapper.FieldMap("city_id")]
        public int CityId
        {
            get { return cityId; }
            set { cityId = value; }
        }

        [RNOP.UIDS.CustomObjects.Mapper.FieldMap("related_bts")]
        public string RelatedBtc
        {
            get { return relatedBts; }
            set { relatedBts = value; }
        }
        [RNOP.UIDS.CustomObjects.Mapper.FieldMap("related_sector")]
        public string RelatedSector
        {
            get { return relatedSector; }
            set { relatedSector = value; }
        }
        [RNOP.UIDS.CustomObjects.Mapper.FieldMap("oid")]
        public string OID
        {
            get { return oid; }
            set { oid = value; }
        }
        /// <summary>
        /// Starts empty, so Key and ToString give an empty string rather than null until OID is
        /// set.
        /// </summary>
        private string oid = "";

        public override string ToString()
        {
            return OID;
        }
        public string Key
        {
            get
            {
                return OID;
            }
        }

        private int cityId;
        private string relatedBts;
        private string relatedSector;
        /// <summary>
        /// Resolved once, when the type is first used. If this resolution throws, the failure
        /// surfaces as a TypeInitializationException on first use of CRepeater.
        /// </summary>
        private static RNOP.UIDS.CustomObjects.Mapper.IEntityBuilder builder = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.CustomObjects.Mapper.IEntityBuilder>();
    }
    #endregion
}
