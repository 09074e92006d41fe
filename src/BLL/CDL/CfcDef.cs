/*
 * Maps rows of the cdl_cfg_cfc_values table to CfcDef entities and offers static lookups over them
 * through a shared IEntityBuilder taken from the service locator. GetDictionary loads the whole
 * table once into a static dictionary and returns that same instance on later calls. GetAll,
 * GetTable and GetList query afresh on each call. Each entity is keyed by its vendor id and CFC
 * value joined with a comma.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    [PreloadableEntity("各厂家CFC定义", GroupName = "系统配置数据")]
    [TableMap("cdl_cfg_cfc_values", CacheScope.Both)]
    public class CfcDef : IEntityWithKey
    {
        /// <summary>
        /// Filled on the first GetDictionary call and never reset by this class, so later table
        /// changes are not seen through it.
        /// </summary>
        private static IDictionary<string, CfcDef> fullTableDict;
        public static IDictionary<string, CfcDef> GetDictionary()
        {
            if (fullTableDict == null)
            {
                fullTableDict = Builder.GetDictionary<CfcDef>(null);
            }
            return fullTableDict;
        }

        public static IList<CfcDef> GetAll()
        {
            return Builder.GetList<CfcDef>(null);
        }

        /// <summary>
        /// Each non-null argument adds an equality filter joined with AND, and a null argument
        /// leaves that column unfiltered. Rows come back sorted by CfcValue and are copied into an
        /// MDataTable.
        /// </summary>
        public static MDataTable GetTable(int? vendorId, int? cfcValue, int? serviceType)
        {
            QueryCondition cond = QueryCondition.Create<CfcDef>();
            if (vendorId != null) cond.AddAndElement("VendorId", ConditionOp.EQ, vendorId);
            if (cfcValue != null) cond.AddAndElement("CfcValue", ConditionOp.EQ, cfcValue);
            if (serviceType != null) cond.AddAndElement("ServiceType", ConditionOp.EQ, serviceType);
            SortSpec sort = SortSpec.Create<CfcDef>("CfcValue");
            return MDataTable.CopyFrom(Builder.GetDataTable<CfcDef>(cond, sort, "CDL_CFG_CFC_VALUES"));
        }
        public static IList<CfcDef> GetList(int? vendorId, int? cfcValue, int? serviceType)
        {
            QueryCondition cond = QueryCondition.Create<CfcDef>();
            if (vendorId != null) cond.AddAndElement("VendorId", ConditionOp.EQ, vendorId);
            if (cfcValue != null) cond.AddAndElement("CfcValue", ConditionOp.EQ, cfcValue);
            
            SortSpec sort = SortSpec.Create<CfcDef>("CfcValue");
            IList<CfcDef> allList = Builder.GetList<CfcDef>(cond, sort);
            // A separate copy is needed so the removals below change retList while allList is
            // being enumerated, rather than the collection the loop walks over.
            IList<CfcDef> retList = new List<CfcDef>();
            foreach (CfcDef def in allList)
            {
                retList.Add(def);
            }
            // Service type is filtered in memory rather than in the query so that rows with
            // service type 0 match every requested type. Example: asking for 2 keeps rows of type
            // 0 and 2 and removes a row of type 1.
            if (serviceType != null)
            {
                foreach (CfcDef def in allList)
                {
                    if (def.serviceType != 0 && def.serviceType != serviceType)
                    {
                        retList.Remove(def);
                    }
                }
            }
            return retList;
        }
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        /// <summary>
        /// Example: vendor 3 with CFC value 17 gives the key "3,17".
        /// </summary>
        public string Key { get { return VendorId + "," + CfcValue; } }

        private int vendorId;
        private int cfcValue;
        private string enMeaning;
        private string lcMeaning;
        private string cfcType;
        private bool isNormal;

        private int serviceType;
        private string cfcValueHex;

        [FieldMap]
        public int VendorId 
        { 
            set { vendorId = value; }
            get { return vendorId; } 
        }
        [FieldMap]
        public int CfcValue
        {
            set { cfcValue = value; }
            get { return cfcValue; } 
        }
        [FieldMap("en_meaning")]
        public string EnMeaning
        {
            set { enMeaning = value; }
            get { return enMeaning; } 
        }
        [FieldMap("lc_meaning")]
        public string LcMeaning
        {
            set { lcMeaning = value; }
            get { return lcMeaning; } 
        }
        [FieldMap]
        public string CfcType
        {
            set { cfcType = value; }
            get { return cfcType; } 
        }
        /// <summary>
        /// The column holds a number, which Num2Bool converts to the bool value.
        /// </summary>
        [FieldMap(ConvertMethod = ConvertMethods.Num2Bool)]
        public bool IsNormal
        {
            set { isNormal = value; }
            get { return isNormal; } 
        }
        [FieldMap("service_type")]
        public int ServiceType
        {
            set { serviceType = value; }
            get { return serviceType; }
        }
        [FieldMap("cfc_value_hex")]
        public string CfcValueHex
        {
            set { cfcValueHex = value; }
            get { return cfcValueHex; }
        }
    }
}
