/*
 * Maps rows of the cdl_cfc_value_sorts table onto entity objects and reads them through a shared
 * entity builder taken from the service locator. GetAll and GetList both hand a query to that
 * builder. GetList narrows it by vendor and service type when they are given, and orders the
 * result by VendorId. Each row is identified by a composite Key of vendor and sort id, and
 * ToString shows the local name.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;

using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share.BaseData;
using Ralvitor.RNOP.Common.Security;


namespace RNOP.UIDS.CDMA.BLL.CDL
{
    [TableMap("cdl_cfc_value_sorts",(CacheScope)2)]//无缓存
    [PreloadableEntityAttribute("cdl_cfc_value_sorts", GroupName = "系统配置数据")]
    public partial class CdlCfcValueSorts: IEntityWithKey
    {
        /// <summary>
        /// Resolved once when the type is first used, so the service locator must already have an
        /// IEntityBuilder registered by then.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        //actual members
        private Nullable<Int32> _vendorId;
        private Nullable<Int32> _serviceType;
        private Nullable<Int32> _sortId;
        private String _enName;
        private String _lcName;
        private Nullable<Int32> _isCustom;
        private String _userName;
        /// <summary>
        /// Unlike the other mapped values this one is not nullable, so an instance whose time was
        /// never set holds DateTime.MinValue.
        /// </summary>
        private DateTime _createdTime;


        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static IList<CdlCfcValueSorts> GetAll()
        {           
            // Passes a null condition and no sort spec, unlike GetList.
            return Builder.GetList<CdlCfcValueSorts>(null);
        }

        /// <summary>
        /// 获取待配置，或已配置的
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="serviceType">0,1</param>
        /// <returns></returns>
        public static IList<CdlCfcValueSorts> GetList(Nullable<Int32> vendorId,Nullable<Int32> serviceType)
        {
            QueryCondition cond = QueryCondition.Create<CfcQualifier>();

            // A null argument adds no condition, so calling with both null leaves the condition
            // empty; the results are still sorted by VendorId.
            if (vendorId.HasValue)
                cond.AddAndElement("VendorId", ConditionOp.Equal, vendorId);

            if (serviceType.HasValue)
                cond.AddAndElement("ServiceType", ConditionOp.Equal, serviceType);

            SortSpec sort = SortSpec.Create<CdlCfcValueSorts>("VendorId");

            return Builder.GetList<CdlCfcValueSorts>(cond, sort);
        }


        /// <summary>
        /// Null parts concatenate as empty text: vendor 3 with sort 7 gives "3,7", and a missing
        /// vendor with sort 7 gives ",7".
        /// </summary>
        public string Key { get { return VendorId + "," + SortId; } }

        public override string ToString()
        {
            // Returns the local name field as it is, which can be null.
            return _lcName;
        }

        #region members mapper


        [FieldMap("vendor_id")]
        public Nullable<Int32> VendorId
        {
            get { return _vendorId; }
            set { _vendorId = value; }
        }


        [FieldMap("service_type")]
        public Nullable<Int32> ServiceType
        {
            get { return _serviceType; }
            set { _serviceType = value; }
        }


        [FieldMap("sort_id")]
        public Nullable<Int32> SortId
        {
            get { return _sortId; }
            set { _sortId = value; }
        }


        [FieldMap("en_name")]
        public String EnName
        {
            get { return _enName; }
            set { _enName = value; }
        }


        [FieldMap("lc_name")]
        public String LcName
        {
            get { return _lcName; }
            set { _lcName = value; }
        }


        [FieldMap("is_custom")]
        public Nullable<Int32> IsCustom
        {
            get { return _isCustom; }
            set { _isCustom = value; }
        }


        [FieldMap("user_name")]
        public String UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }


        [FieldMap("created_time")]
        public DateTime CreatedTime
        {
            get { return _createdTime; }
            set { _createdTime = value; }
        }


        #endregion members mapper
    }
}
