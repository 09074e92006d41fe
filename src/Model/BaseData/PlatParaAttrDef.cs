/*
 * Maps rows of plat_para_attrdef to entities through FieldMap attributes. Static lookups build a
 * QueryCondition, add filters and pass it with a FieldInd sort to one shared IEntityBuilder. Most
 * lookups start with IsValid equal to 1 and then add one AND element per supplied argument,
 * skipping null or empty arguments, so passing nothing returns every valid row. GetCaption and
 * GetEnCaption build on the para id lookup and fall back to the id itself when no row matches.
 * GetById hands a para id to the builder's GetOne.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// Registers the entity for preloading as parameter attribute definitions in the system
    /// configuration group, and binds it to plat_para_attrdef with global cache scope.
    /// </summary>
    [PreloadableEntity("参数属性定义", GroupName = "系统配置数据"),TableMap("plat_para_attrdef",CacheScope.Global)]
    public class PlatParaAttrDef : IEntityWithKey
    {
        /// <summary>
        /// One builder, fetched from ServiceLocator when the type is first initialised, serves
        /// every static lookup below.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        private string paraId;

        [FieldMap("para_id")]
        public string ParaId
        {
            get { return paraId; }
            set { paraId = value; }
        }

        /// <summary>
        /// Key is the para id and has no setter, so it changes only through ParaId.
        /// </summary>
        public string Key
        {
            get { return paraId; }
        }

        /// <summary>
        /// int? lets these properties hold null, which a plain int could not.
        /// </summary>
        private int? vendorId;

        [FieldMap("vendor_id")]
        public int? VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }

        private int? versionId;

        [FieldMap("version_id")]
        public int? VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }

        private int? vGroupId;

        [FieldMap("vgroup_id")]
        public int? VGroupId
        {
            get { return vGroupId; }
            set { vGroupId = value; }
        }

        private string tableName;

        [FieldMap("table_name")]
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        private int? fieldInd;

        [FieldMap("field_ind")]
        public int? FieldInd
        {
            get { return fieldInd; }
            set { fieldInd = value; }
        }

        private string fieldName;

        [FieldMap("field_name")]
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }
        private int? serviceType;

        [FieldMap("service_type")]
        public int? ServiceType
        {
            get { return serviceType; }
            set { serviceType = value; }
        }
        private string enName;

        [FieldMap("en_name")]
        public string EnName
        {
            get { return enName; }
            set { enName = value; }
        }
        private string lcName;

        [FieldMap("lc_name")]
        public string LcName
        {
            get { return lcName; }
            set { lcName = value; }
        }
        private string equipName;

        [FieldMap("equip_name")]
        public string EquipName
        {
            get { return equipName; }
            set { equipName = value; }
        }
        /// <summary>
        /// DataType, LevelId and the health, advice, default and step values are strings, so any
        /// numeric comparison on them is left to callers.
        /// </summary>
        private string dataType; 

        [FieldMap("data_type")]
        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }
        private string levelId;

        [FieldMap("level_id")]
        public string LevelId
        {
            get { return levelId; }
            set { levelId = value; }
        }
        private int? unitId;

        [FieldMap("unit_id")]
        public int? UnitId
        {
            get { return unitId; }
            set { unitId = value; }
        }
        private string healthMin; 

        [FieldMap("health_min")]
        public string HealthMin
        {
            get { return healthMin; }
            set { healthMin = value; }
        }
        private string healthMax;

        [FieldMap("health_max")]
        public string HealthMax
        {
            get { return healthMax; }
            set { healthMax = value; }
        }
        private string adviceValue; 

        [FieldMap("advice_value")]
        public string AdviceValue
        {
            get { return adviceValue; }
            set { adviceValue = value; }
        }
        private string defaultValue; 

        /// <summary>
        /// Callers reach the default_value column through the property name DefalltValue.
        /// </summary>
        [FieldMap("default_value")]
        public string DefalltValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }
        private string stepValue;

        [FieldMap("step_value")]
        public string StepValue
        {
            get { return stepValue; }
            set { stepValue = value; }
        }
        private string promoteInfo;

        [FieldMap("promote_info")]
        public string PromoteInfo
        {
            get { return promoteInfo; }
            set { promoteInfo = value; }
        }
        private int? batchId;

        [FieldMap("batch_id")]
        public int? BatchId
        {
            get { return batchId; }
            set { batchId = value; }
        }
        private int? isUsed;

        [FieldMap("is_used")]
        public int? IsUsed
        {
            get { return isUsed; }
            set { isUsed = value; }
        }
        private int? isValid;

        [FieldMap("is_valid")]
        public int? IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }

        private string vComment;

        [FieldMap("v_comment")]
        public string VComment
        {
            get { return vComment; }
            set { vComment = value; }
        }

        /// <summary>
        /// Empty constructor: all state comes from the property setters.
        /// </summary>
        public PlatParaAttrDef()
        { }

        /// <summary> 根据条件获取参数属性定义列表 </summary>
        /// <param name="levelId"> 对象层： BSC PHS </param>
        /// <returns> 参数属性定义列表 </returns>
        public static IList<PlatParaAttrDef> GetPlatParaAttrDefList(string  paraId,int? vGroupId,string tableName, int? fieldInd,
            string enName,string lcName,string equipName,string dataType,  string levelId,int? unitId,int? isUsed)
        {
            //定义查询条件
            QueryCondition queryCondition = QueryCondition.Create<PlatParaAttrDef>();
            // Every query here is first limited to rows with IsValid 1, and each optional filter
            // is then added with AND.
            queryCondition.AddAndElement("IsValid", ConditionOp.Equal, 1);

            //如果参数ID不为空
            if (!string.IsNullOrEmpty(paraId))
            {
                // Null or empty arguments add nothing. For example, giving only tableName returns
                // the valid rows of that table, ordered by FieldInd.
                queryCondition.AddAndElement("ParaId", ConditionOp.Equal, paraId);
            }

            //如果参数表不为空
            if (!string.IsNullOrEmpty(tableName))
            {
                queryCondition.AddAndElement("TableName", ConditionOp.Equal, tableName);
            }
            //如果参数组ID不为空
            if (vGroupId.HasValue)
            {
                //组表ID
                queryCondition.AddAndElement("VGroupId", ConditionOp.Equal, vGroupId);
            }
            //如果相对位置不为空
            if (fieldInd.HasValue)
            {
                queryCondition.AddAndElement("FieldInd", ConditionOp.Equal, fieldInd);
            }

            //如果英文名称不为空
            if (!string.IsNullOrEmpty(enName))
            {
                // Both name filters use Contain, so enName "abc" matches any English name
                // containing that text, while equipName below must match exactly.
                queryCondition.AddAndElement("EnName", ConditionOp.Contain, enName);
            }
            //如果中文名称不为空
            if (!string.IsNullOrEmpty(lcName))
            {
                queryCondition.AddAndElement("LcName", ConditionOp.Contain, lcName);
            }

            //如果设备名称不为空
            if (!string.IsNullOrEmpty(equipName))
            {
                queryCondition.AddAndElement("EquipName", ConditionOp.Equal, equipName);
            }
            //如果数据类型不为空
            if (!string.IsNullOrEmpty(dataType))
            {
                queryCondition.AddAndElement("DataType", ConditionOp.Equal, dataType);
            }

            //如果等级不为空
            if (!string.IsNullOrEmpty(levelId))
            {
                queryCondition.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            }
            //如果单位不为空
            if (unitId.HasValue)
            {
                queryCondition.AddAndElement("UnitId", ConditionOp.Equal, unitId);
            }

            //如果是否使用不为空
            if (isUsed.HasValue)
            {
                queryCondition.AddAndElement("IsUsed", ConditionOp.Equal, isUsed);
            }

            //定义结果集的排序条件
            SortSpec sortSpec = SortSpec.Create<PlatParaAttrDef>("FieldInd");

            //根据条件查询参数属性定义列表并返回
            return Builder.GetList<PlatParaAttrDef>(queryCondition, sortSpec); ;
        }

        /// <summary> 根据条件获取参数属性定义列表 </summary>
        /// <param name="vendorId"> 厂家ID </param>
        /// <param name="versionId"> 设备版本ID </param>
        /// <param name="levelId"> 对象层： BSC PHS </param>
        /// <param name="serviceType"> 业务类型： 无线 </param>
        /// <returns> 参数属性定义列表 </returns>
        public static IList<PlatParaAttrDef> GetPlatParaAttrDefList(int? parentId, int? vendorId, int? versionId, string levelId, int? serviceType)
        {
            //定义查询条件
            QueryCondition queryCondition = QueryCondition.Create<PlatParaAttrDef>();
            // In this overload, parentId is matched against the VGroupId column. levelId is
            // trimmed only for the emptiness test: "  " adds no filter, but a non-blank value is
            // matched untrimmed.
            queryCondition.AddAndElement("IsValid", ConditionOp.Equal, 1);

            //如果参数组ID不为空
            if (parentId.HasValue)
            {
                //组表ID
                queryCondition.AddAndElement("VGroupId", ConditionOp.Equal, parentId);
            }

            //如果供应商ID不为空
            if (vendorId.HasValue)
            {
                //供应商ID
                queryCondition.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            //如果设备版本ID不为空
            if (versionId.HasValue)
            {
                //设备版本ID
                queryCondition.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            //如果对象层不为空
            if (levelId != null && !string.IsNullOrEmpty(levelId.Trim()))
            {
                //对象层
                queryCondition.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            }
            //如果业务类型不为空
            if (serviceType.HasValue)
            {
                // For service types 1 and 2, the array {serviceType, 0} is passed with
                // GreaterEqual, and QueryCondition decides how to read it. Any other value, for
                // example 3, must equal ServiceType exactly.
                if (serviceType==1|| serviceType==2)
                    queryCondition.AddAndElement("ServiceType", ConditionOp.GreaterEqual, new object[]{serviceType,0});
                else
                    //业务类型
                    queryCondition.AddAndElement("ServiceType", ConditionOp.Equal, serviceType);
            }

            //定义结果集的排序条件
            SortSpec sortSpec = SortSpec.Create<PlatParaAttrDef>("FieldInd");

            //根据条件查询参数属性定义列表并返回
            return Builder.GetList<PlatParaAttrDef>(queryCondition, sortSpec); ;
        }
        /// <summary> 根据条件获取参数属性定义列表 </summary>
        /// <param name="vendorId"> 厂家ID </param>
        /// <param name="versionId"> 设备版本ID </param>
        /// <param name="levelId"> 对象层： BSC PHS </param>
        /// <returns> 参数属性定义列表 </returns>
        public static IList<PlatParaAttrDef> GetPlatParaAttrDefList(int? parentId, int? vendorId, int? versionId, string levelId)
        {
            // Passes serviceType as null, so no service-type filter is applied.
            return GetPlatParaAttrDefList(parentId, vendorId, versionId,levelId,null);
        }
        /// <summary> 根据条件获取参数属性定义列表 </summary>
        /// <param name="tableName"> 数据表名 </param>
        /// <returns> 参数属性定义列表 </returns>
        public static IList<PlatParaAttrDef> GetPlatParaAttrDefList(string tableName)
        {
            //定义查询条件
            QueryCondition queryCondition = QueryCondition.Create<PlatParaAttrDef>();
            // If tableName is null or empty, this returns every valid row.
            queryCondition.AddAndElement("IsValid", ConditionOp.Equal, 1);
       
            //如果数据表名不为空
            if(!string.IsNullOrEmpty( tableName))
            {
                //数据表名
                queryCondition.AddAndElement("TableName", ConditionOp.Equal, tableName);
            }

            //定义结果集的排序条件
            SortSpec sortSpec = SortSpec.Create<PlatParaAttrDef>("FieldInd");

            //根据条件查询参数属性定义列表并返回
             return Builder.GetList<PlatParaAttrDef>(queryCondition, sortSpec); ;
        }

        /// <summary> 根据条件获取参数属性定义列表 </summary>
        /// <param name="Para_id"> 参数ID </param>
           /// <returns> 参数属性定义列表 </returns>
        public static IList<PlatParaAttrDef> GetPlatParaAttrDefListByCounterid(string Para_id)
        {
            //定义查询条件
            QueryCondition queryCondition = QueryCondition.Create<PlatParaAttrDef>();

            // Unlike the other lookups, this adds no IsValid filter, so rows whose is_valid is not
            // 1 are returned as well.
            queryCondition.AddAndElement("ParaId", ConditionOp.Equal, Para_id);

            //定义结果集的排序条件
            SortSpec sortSpec = SortSpec.Create<PlatParaAttrDef>("FieldInd");

            //根据条件查询参数属性定义列表并返回
            return Builder.GetList<PlatParaAttrDef>(queryCondition, sortSpec); ;

        }
        /// <summary>
        /// 获取中文名
        /// </summary>
        /// <param name="Para_id"></param>
        /// <returns></returns>
        public static string GetCaption(string Para_id)
        {
            // Runs the ParaId query up to three times, once for each check. It returns LcName from
            // the first row, or the id itself when the result is null or empty; for example, an id
            // with no rows gives back that same id.
            string Caption = "";
            if (GetPlatParaAttrDefListByCounterid(Para_id) != null)
            {
                if (GetPlatParaAttrDefListByCounterid(Para_id).Count > 0)
                {
                // Only the first row is used when several share the id, and its LcName may itself
                // be null.
                Caption = GetPlatParaAttrDefListByCounterid(Para_id)[0].LcName;
                }
                else
                {
                    Caption = Para_id;
                }
            }
            else 
            {
                Caption = Para_id;
            }
            return Caption;
        }

        /// <summary>
        /// 获取英文名
        /// </summary>
        /// <param name="Para_id"></param>
        /// <returns></returns>
        public static string GetEnCaption(string Para_id)
        {
            // Same lookup and fallback as GetCaption, but returns EnName from the first row.
            string Caption = "";
            if (GetPlatParaAttrDefListByCounterid(Para_id) != null)
            {
                if (GetPlatParaAttrDefListByCounterid(Para_id).Count > 0)
                {
                    Caption = GetPlatParaAttrDefListByCounterid(Para_id)[0].EnName;
                }
                else
                {
                    Caption = Para_id;
                }
            }
            else
            {
                Caption = Para_id;
            }
            return Caption;
        }


        public static IList<PlatParaAttrDef> GetAll()
        {
            //定义查询条件
            QueryCondition queryCondition = QueryCondition.Create<PlatParaAttrDef>();
            // Adds IsValid with value 1 through the AddAndElement overload that takes no
            // ConditionOp.
            queryCondition.AddAndElement("IsValid", 1);

            //定义结果集的排序条件
            SortSpec sortSpec = SortSpec.Create<PlatParaAttrDef>("FieldInd");

            //根据条件查询参数属性定义列表并返回
            IList<PlatParaAttrDef> list = Builder.GetList<PlatParaAttrDef>(queryCondition, sortSpec);

            return list;
        }
        /// <summary>
        /// 获取参数属性定义表
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetAllTable()
        {
            //定义查询条件
            QueryCondition queryCondition = QueryCondition.Create<PlatParaAttrDef>();
            // Same condition and sort as GetAll, but the builder's source table is passed to
            // MDataTable.CopyFrom and that result is returned.
            queryCondition.AddAndElement("IsValid", 1);

            //定义结果集的排序条件
            SortSpec sortSpec = SortSpec.Create<PlatParaAttrDef>("FieldInd");

            //根据条件查询参数属性定义表并返回
            MDataTable table = MDataTable.CopyFrom(Builder.GetSourceDataTable(typeof(PlatParaAttrDef), queryCondition, sortSpec));

            return table;
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="paraId">参数id</param>
        /// <returns></returns>
        public static PlatParaAttrDef GetById(string paraId)
        {
            // Looks up by key through the builder, with no IsValid filter, so invalid rows can
            // still be returned.
            PlatParaAttrDef para = Builder.GetOne<PlatParaAttrDef>(paraId);

            return para;
        }
    }
}
