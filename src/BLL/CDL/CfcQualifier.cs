/*
 * Maps rows of the cdl_cfg_cfc_qualifiers table to CfcQualifier objects and reads them through one
 * IEntityBuilder taken from the service locator. GetAll fetches the rows with no condition.
 * GetList builds a QueryCondition from an optional vendor filter and an optional CFC-list filter,
 * and sorts by CfcValueList. Each object exposes a composite Key built from its vendor and
 * qualifier value, and IEntityWithKey consumers use that key to tell entries apart.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.Framework;


namespace RNOP.UIDS.CDMA.BLL.CDL
{
    [TableMap("cdl_cfg_cfc_qualifiers", CacheScope.AllInstances)]
    [PreloadableEntity("各厂家CfcQualifier",GroupName="系统配置数据")]
    public class CfcQualifier:IEntityWithKey
    {
        private static IDictionary<string, CfcQualifier> fullTableDict;

        /// <summary>
        /// 获取所有cfc参数
        /// </summary>
        /// <returns></returns>
        public static IList<CfcQualifier> GetAll()
        {
            // Unlike GetList, this passes no condition and no sort spec to the builder.
            return Builder.GetList<CfcQualifier>();
        }

        /// <summary>
        /// 自定义检索
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="cfcValueList"></param>
        /// <returns></returns>
        public static IList<CfcQualifier> GetList(Nullable<int> vendorId, string cfcValueList)
        {
            QueryCondition condition = QueryCondition.Create<CfcQualifier>();
            // A null vendorId adds no vendor condition, so rows of every vendor are searched.
            if (vendorId.HasValue)
            {
                condition.AddAndElement("VendorId", ConditionOp.EqualTo, vendorId);
            }
           
            // The list value is wrapped in dollar signs before the IntInCfcList comparison, so
            // "3,7" is sent as "$3,7$". A null value skips this filter entirely.
            if (cfcValueList != null) condition.AddAndElement("CfcValueList", ConditionOp.IntInCfcList, string.Format("${0}$", cfcValueList));

            // Results are ordered by the CfcValueList column whether or not either filter was
            // applied.
            SortSpec order = SortSpec.Create<CfcQualifier>("CfcValueList");
            return Builder.GetList<CfcQualifier>(condition, order);
        }    

        #region 实现IEntityWithKey
        public string Key
        {
            get { 
                // Vendor 5 with qualifier 12 gives "5,12". A null QualifierValue concatenates as
                // nothing and gives "5,", so two null-qualifier rows of one vendor share the same
                // key.
                return VendorId + "," + QualifierValue;
            }
        }
        #endregion


        #region 字段及属性列表
        /// <summary>
        /// 厂商
        /// </summary>
        private int _venderId;
        /// <summary>
        /// cfc值
        /// </summary>
        private Nullable<int> _qualifierValue;
        /// <summary>
        /// cfc英文名称
        /// </summary>
        private string _enName;
        /// <summary>
        /// cfc中文名称
        /// </summary>
        private string _lcName;
        /// <summary>
        /// 附加信息
        /// </summary>
        private string _additionalInfo;
        /// <summary>
        /// 附加信息
        /// </summary>
        private string _possibleSecQualifier;
        /// <summary>
        /// 附加信息
        /// </summary>
        private string _cfcValueList;
       /// <summary>
        /// 厂商
        /// </summary>
        [FieldMap("vendor_id")]
        public int VendorId
        {
            get { return _venderId; }
            set { _venderId = value; }
        }

       

        /// <summary>
        /// cfc类型值
        /// </summary>
        [FieldMap("qualifier_value")]
        public Nullable<int> QualifierValue
        {
            get { return _qualifierValue; }
            set { _qualifierValue = value; }
        }



        /// <summary>
        /// cfc英文名称
        /// </summary>
        [FieldMap("en_qualifier")]
        public string EnName
        {
            get { return _enName; }
            set { _enName = value; }
        }

        /// <summary>
        /// cfc中文名称
        /// </summary>
        [FieldMap("lc_qualifier")]
        public string LcName
        {
            get { return _lcName; }
            set { _lcName = value; }
        }

        /// <summary>
        /// 附加信息
        /// </summary>
        [FieldMap("additional_info")]
        public string AdditionalInfo
        {
            get { return _additionalInfo; }
            set { _additionalInfo = value; }
        }

        /// <summary>
        /// 附加信息
        /// </summary>
        [FieldMap("possible_sec_qualifier")]
        public string PossibleSecQulifier
        {
            get { return _possibleSecQualifier; }
            set { _possibleSecQualifier = value; }
        }

        /// <summary>
        /// 附加信息
        /// </summary>
        [FieldMap("cfc_value_list")]
        public string CfcValueList
        {
            get { return _cfcValueList; }
            set { _cfcValueList = value; }
        }
        #endregion

        /// <summary>
        /// As a static field initializer, this is set before its first read in GetAll or GetList,
        /// so both static methods use the same builder instance.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
    }
}
