/*
 * Maps rows of plat_pm_counter_def to counter definitions and supplies static queries that select
 * them by id, table, field, grouping, vendor, version, level and service type. All queries go
 * through the shared entity builder. Most list queries keep only rows with IsValid 1 and a
 * non-null FieldInd, and sort them by FieldInd. CounterType 3 marks custom counters: the
 * single-record lookups hand those ids to PlatPmCounterCustomDef, and the KPI list queries leave
 * them out, with two overloads able to add them back.
 */
using System.Data;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// This class provides customized methods and properites for PlatPmCounterDef class.
    /// </summary>
    [TableMap("plat_pm_counter_def", CacheScope.Global)]
    [PreloadableEntity("性能指标定义", GroupName="系统配置数据")]
	public class PlatPmCounterDef : IEntityWithKey
    {
        private string counterId;
        private int? vendorId;
        private int? versionId;
        private int? vGroupId;
        private string tableName;
        private string enName;
        private string lcName;
        private string equipName;
        private int? fieldInd;
        private string dataType;
        private string levelId;
        private int? unitId;
        private string promoteInfo;
        private int? batchId;
        private int? isUsed;
        private int? isValid;
        private string formula;
        private int? fileColind;
        private int? counterType;
        private string commonCounterId;
        private string vComment;
        private string sComment;
        private string fieldName;
        private int? serviceType;
        private int? statMode;
        private string formulaComment;

        /// <summary>
        /// Resolved once when the type is initialised and shared by every static query; being
        /// protected, it is also reachable from derived types.
        /// </summary>
        protected static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// Looks the record up by key, so the result may come from PlatPmCounterCustomDef instead
        /// of this table, and whether it can be null depends on that class.
        /// </summary>
        public static PlatPmCounterDef GetById(string counterId)
        {
            //根据counterId获取某条记录
            PlatPmCounterDef p = Builder.GetOne<PlatPmCounterDef>(counterId);
            if (p == null || p.CounterType == 3)
            {
                //未找到或该性能项为自定义性能项，执行指向自定义性能查询
                return PlatPmCounterCustomDef.GetById(counterId);
            }
            return p;
        }
        /// <summary>
        /// Unlike GetById, a counter missing from this table returns null here instead of being
        /// passed on. Only a present row whose type is 3 is looked up in the custom definitions.
        /// </summary>
        public static DataRow GetDataRowById(string counterId)
        {
            QueryCondition c = QueryCondition.Create<PlatPmCounterDef>("CounterId", counterId);
            DataTable dt = Builder.GetDataTable<PlatPmCounterDef>(c);
            if (dt != null && dt.Rows.Count > 0)
            {
                // The type is compared as text, so a row with a null Counter_Type gives an empty
                // string and is returned as a regular counter.
                if (dt.Rows[0]["Counter_Type"].ToString() != "3")
                {
                    return dt.Rows[0];
                }
                else
                {
                    return PlatPmCounterCustomDef.GetDataRowById(counterId);
                }
            }
            return null;
        }
        /// <summary>
        /// Returns FieldName, not the LcName used by ToString, and returns an empty string when
        /// neither table has the id.
        /// </summary>
        public static string GetPmName(string counterId)
        {
            //根据counterId返回性能指标名称
            PlatPmCounterDef p = GetById(counterId);
            return p != null ? p.FieldName : string.Empty;
        }
        /// <summary>
        /// Returns every counter of the table ordered by CounterId, with no validity, usage or
        /// custom-type filter.
        /// </summary>
        public static IList<PlatPmCounterDef> GetByTableName(string tableName)
        {
            QueryCondition qc = QueryCondition.Create<PlatPmCounterDef>("TableName", tableName);
            SortSpec ss = SortSpec.Create<PlatPmCounterDef>("CounterId");
            IList<PlatPmCounterDef> rnt = Builder.GetList<PlatPmCounterDef>(qc, ss);
            return rnt;
        }
        /// <summary>
        /// 根据表名和字段名得到性能项
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static PlatPmCounterDef GetPmByTableFieldName(string fieldName, string tableName)
        {
            // When several counters share the table and field, the one with the lowest CounterId
            // in sort order wins.
            QueryCondition qc = QueryCondition.Create<PlatPmCounterDef>("TableName", tableName);
            qc.AddAndElement("FieldName", fieldName);
            SortSpec ss = SortSpec.Create<PlatPmCounterDef>("CounterId");
            IList<PlatPmCounterDef> pms = Builder.GetList<PlatPmCounterDef>(qc, ss);
            if (pms.Count > 0)
            {
                return pms[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 公共KPI查询方法
        /// </summary>
        /// <returns></returns>
        public static IList<PlatPmCounterDef> GetAll()
        {
            // Only valid counters that have a FieldInd and are not custom are returned, ordered by
            // FieldInd.
            QueryCondition qc = QueryCondition.Create<PlatPmCounterDef>();
            qc.AddAndElement("IsValid", ConditionOp.Equal,1);
            qc.AddAndElement("FieldInd", ConditionOp.NotEqual, null);
            qc.AddAndElement("CounterType", ConditionOp.NotEqual, 3);
            SortSpec ss = SortSpec.Create<PlatPmCounterDef>("FieldInd");
            return Builder.GetList<PlatPmCounterDef>(qc, ss);
        }
        /// <summary>
        /// 公共KPI查询方法
        /// </summary>
        /// <returns></returns>
        public static IList<PlatPmCounterDef> GetAll(bool containCustomCounter)
        {
            QueryCondition qc = QueryCondition.Create<PlatPmCounterDef>();
            qc.AddAndElement("IsValid", ConditionOp.Equal, 1);
            qc.AddAndElement("FieldInd", ConditionOp.NotEqual, null);
            qc.AddAndElement("CounterType", ConditionOp.NotEqual, 3);
            SortSpec ss = SortSpec.Create<PlatPmCounterDef>("FieldInd");
            //取得指标列表
            IList<PlatPmCounterDef> pmList = Builder.GetList<PlatPmCounterDef>(qc, ss);
            // Custom counters are appended after the FieldInd-ordered list in the order
            // PlatPmCounterCustomDef returns them, so the combined list is not sorted as a whole.
            if (containCustomCounter)
            {
                IList<PlatPmCounterDef> customList = PlatPmCounterCustomDef.GetAll();
                foreach (PlatPmCounterDef pm in customList )
                {
                    pmList.Add(pm);
                }
            }
            return pmList;
        }

        /// <summary>
        /// 根据维度和表级别查找kpi 
        /// </summary>
        /// <returns></returns>
        public static IList<PlatPmCounterDef> GetPlatPmDefList(int vGroupId, string levelId)
        {
            // Both vGroupId and levelId are always filtered on, and unlike the vendor overloads
            // there is no IsUsed condition.
            QueryCondition qc = QueryCondition.Create<PlatPmCounterDef>();
            qc.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            qc.AddAndElement("VGroupId", ConditionOp.Equal, vGroupId);
            qc.AddAndElement("IsValid", ConditionOp.Equal, 1);
            qc.AddAndElement("FieldInd", ConditionOp.NotEqual,null);
            qc.AddAndElement("CounterType", ConditionOp.NotEqual, 3);
            SortSpec ss = SortSpec.Create<PlatPmCounterDef>("FieldInd");
            return Builder.GetList<PlatPmCounterDef>(qc, ss);
        }
        /// <summary>
        /// 根据设备厂家和层级查询KPI
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="levelId"></param>
        /// <returns></returns>
        public static IList<PlatPmCounterDef> GetPlatPmDefList(int? vGroupId,int vendorId, int versionId, string levelId,int? serviceType, bool containsCustomCounter)
        {
            // Vendor, version and level are required filters here. Only this overload and its
            // four-argument shorthand also require IsUsed to be 1.
            QueryCondition qc = QueryCondition.Create<PlatPmCounterDef>();
            if (vGroupId != null)
            {
                qc.AddAndElement("VGroupId", ConditionOp.Equal, vGroupId);
            }
            qc.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            qc.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            qc.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            qc.AddAndElement("IsValid", ConditionOp.Equal, 1);
            qc.AddAndElement("FieldInd", ConditionOp.NotEqual, null);
            qc.AddAndElement("IsUsed", ConditionOp.Equal, 1);
            if (serviceType != null)
            {
                // Service types 1 and 2 also match rows with service type 0. For example, 2
                // becomes ServiceType IN (2, 0), while 5 matches only 5, and null adds no
                // condition.
                if (serviceType == 1 || serviceType == 2)
                    qc.AddAndElement("ServiceType", ConditionOp.In, new object[]{serviceType,0});
                else
                    qc.AddAndElement("ServiceType", ConditionOp.Equal , serviceType);   
            }

            // Including custom counters here keeps type-3 rows from this same table rather than
            // merging in PlatPmCounterCustomDef as GetAll(bool) does.
            if (!containsCustomCounter)
                qc.AddAndElement("CounterType", ConditionOp.NotEqual, 3);

            SortSpec ss = SortSpec.Create<PlatPmCounterDef>("FieldInd");
            return Builder.GetList<PlatPmCounterDef>(qc, ss);
        }
        /// <summary>
        /// Shorthand with no service type filter and with custom counters left out.
        /// </summary>
        public static IList<PlatPmCounterDef> GetPlatPmDefList(int? vGroupId, int vendorId, int versionId, string levelId)
        {
            return GetPlatPmDefList(vGroupId, vendorId, versionId, levelId, null, false);
        }

        /// <summary>
        /// Differs from the four-argument overload above in that it has no VGroupId filter and no
        /// IsUsed condition.
        /// </summary>
        public static IList<PlatPmCounterDef> GetPlatPmDefList(int vendorId, int versionId, string levelId)
        {
            QueryCondition qc = QueryCondition.Create<PlatPmCounterDef>();
            qc.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            qc.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            qc.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            qc.AddAndElement("IsValid", ConditionOp.Equal, 1);
            qc.AddAndElement("FieldInd", ConditionOp.NotEqual, null);
            qc.AddAndElement("CounterType", ConditionOp.NotEqual, 3);
            SortSpec ss = SortSpec.Create<PlatPmCounterDef>("FieldInd");
            return Builder.GetList<PlatPmCounterDef>(qc, ss);
        }

        /// <summary>
        /// Returns the same field as CounterId, which is also the id GetById passes to the builder.
        /// </summary>
        public string Key
        {
            get { return counterId; }
        }

        [FieldMap("s_comment")]
        public string SComment
        {
            get { return sComment; }
            set { sComment = value; }
        }

        [FieldMap("v_comment")]
        public string VComment
        {
            get { return vComment; }
            set { vComment = value; }
        }

        [FieldMap("common_counter_id")]
        public string CommonCounterId
        {
            get { return commonCounterId; }
            set { commonCounterId = value; }
        }

        /// <summary>
        /// Value 3 is the custom-counter marker that the lookups and list filters above test.
        /// </summary>
        [FieldMap("counter_type")]
        public int? CounterType
        {
            get { return counterType; }
            set { counterType = value; }
        }

        [FieldMap("file_colind")]
        public int? FileColind
        {
            get { return fileColind; }
            set { fileColind = value; }
        }

        [FieldMap("formula")]
        public string Formula
        {
            get { return formula; }
            set { formula = value; }
        }

        [FieldMap("batch_id")]
        public int? BatchId
        {
            get { return batchId; }
            set { batchId = value; }
        }

        [FieldMap("promote_info")]
        public string PromoteInfo
        {
            get { return promoteInfo; }
            set { promoteInfo = value; }
        }

        [FieldMap("is_valid")]
        public int? IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }

        [FieldMap("is_used")]
        public int? IsUsed
        {
            get { return isUsed; }
            set { isUsed = value; }
        }

        [FieldMap("unit_id")]
        public int? UnitId
        {
            get { return unitId; }
            set { unitId = value; }
        }

        [FieldMap("level_id")]
        public string LevelId
        {
            get { return levelId; }
            set { levelId = value; }
        }

        [FieldMap("data_type")]
        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        [FieldMap("equip_name")]
        public string EquipName
        {
            get { return equipName; }
            set { equipName = value; }
        }

        [FieldMap("lc_name")]
        public string LcName
        {
            get { return lcName; }
            set { lcName = value; }
        }

        [FieldMap("en_name")]
        public string EnName
        {
            get { return enName; }
            set { enName = value; }
        }

        /// <summary>
        /// List queries drop rows where this is null and use it as their sort key.
        /// </summary>
        [FieldMap("field_ind")]
        public int? FieldInd
        {
            get { return fieldInd; }
            set { fieldInd = value; }
        }

        [FieldMap("table_name")]
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        [FieldMap("vgroup_id")]
        public int? VGroupId
        {
            get { return vGroupId; }
            set { vGroupId = value; }
        }

        [FieldMap("version_id")]
        public int? VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }

        [FieldMap("vendor_id")]
        public int? VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }

        [FieldMap("counter_id")]
        public string CounterId
        {
            get { return counterId; }
            set { counterId = value; }
        }

        [FieldMap("field_name")]
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        [FieldMap("service_type")]
        public int? ServiceType
        {
            get { return serviceType; }
            set { serviceType = value; }
        }

        [FieldMap("stat_mode")]
        public int? StatMode
        {
            get { return statMode; }
            set { statMode = value; }
        }

        [FieldMap("formula_comment")]
        public string FormulaComment
        {
            get { return formulaComment; }
            set { formulaComment = value; }
        }

        /// <summary>
        /// Displays LcName, whereas GetPmName returns FieldName.
        /// </summary>
        public override string ToString()
        {
            return lcName;
        }
    }
}
