/*
 * Maps rows of the cdl_cfg_counter_def table onto CdlCounterDef entities and offers static finders
 * over them. Each finder builds a QueryCondition on mapped property names, sometimes adds a
 * SortSpec, and hands them to one shared IEntityBuilder resolved from the ServiceLocator. The
 * properties carry FieldMap attributes that bind them to columns, and IsCommonField is the one
 * member that reaches outside the entity, asking CdlVendorFields about this def's vendor, version
 * and service type.
 */
namespace RNOP.UIDS.CDMA.BLL.UserAlys {
    #region using
    using System;
    using System.Collections.Generic;
    using RNOP.Framework;
    using RNOP.UIDS.CDMA.BLL.CDL;
    using RNOP.UIDS.CDMA.Model.Enums;
    using RNOP.UIDS.CustomObjects.Mapper;
    using RNOP.UIDS.Model;
    using RNOP.UIDS.CustomObjects;
    #endregion

    [TableMap("cdl_cfg_counter_def", CacheScope.Extended)]
    [PreloadableEntity("CDL指标定义", GroupName = "系统配置数据")]
    public class CdlCounterDef : IEntityWithKey {
        #region private static field
        /// <summary>
        /// Resolved once in the static initializer, so a builder registered with the ServiceLocator
        /// after this type is first touched is never picked up, and if resolution throws, every
        /// later use of the type fails with a TypeInitializationException.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        #endregion

        #region 公共字段名
        public const string CurSubcriberNumber = "cur_subscriber_number";
        public const string CallStartTime = "call_start_time";
        public const string CallType = "call_type";
        public const string CallingNumber = "calling_number";
        public const string CalledNumber = "called_number";
        public const string Cfc = "cfc";
        public const string Cfc1Qualifier = "cfc_1_qualifier";
        public const string CallLen = "call_len";
        public const string IsDrop = "is_drop";
        public const string InitBscOid = "init_bsc_oid";
        public const string InitSectorOid = "init_sector_oid";
        public const string InitCarrFreq = "init_carr_freq";
        public const string InitCarrId = "init_carr_id";
        public const string CallingNumberProvince = "calling_number_province";
        public const string CallingNumberCity = "calling_number_city";
        public const string CalledNumberProvince = "called_number_province";
        public const string CalledNumberCity = "called_number_city";
        public const string MobileManufacture = "mobile_manufacture";
        #endregion

        #region Find method
        /// <summary>
        /// 获取所有信息
        /// </summary>
        /// <returns>信息列表</returns>
        public static IList<CdlCounterDef> GetAll() {
            QueryCondition condition = QueryCondition.Create<CdlCounterDef>();
            IList<CdlCounterDef> results = Builder.GetList<CdlCounterDef>(null);
            return results;
        }

        /// <summary>
        /// Filters on vendor and version only; unlike the list finders below it does not restrict
        /// to IsValid rows and applies no sort.
        /// </summary>
        public static IDictionary<string, CdlCounterDef> GetDictByVendorVersion(int vendorId, int versionId) {
            QueryCondition condition = QueryCondition.Create<CdlCounterDef>(
                 "VendorId", vendorId, "VersionId", versionId);
            IDictionary<string, CdlCounterDef> results = Builder.GetDictionary<CdlCounterDef>(condition);
            return results;
        }
        /// <summary>
        /// The enum is cast to its int value so it compares against ServiceTypeValue, the property
        /// bound to the Service_Type column.
        /// </summary>
        public static IDictionary<string, CdlCounterDef> GetDictByVendorVersionService(int vendorId, int versionId, ServiceTypes serviceType) {
            QueryCondition condition = QueryCondition.Create<CdlCounterDef>(
                "VendorId", vendorId, "VersionId", versionId, "ServiceTypeValue", (int)serviceType);
            IDictionary<string, CdlCounterDef> results = Builder.GetDictionary<CdlCounterDef>(condition);
            return results;
        }

        /// <summary>
        /// Only valid rows come back, ordered by TableName and then FieldIndex, so one table's defs
        /// are adjacent and in column order; e.g. (t2,1), (t1,3), (t1,0) come back as (t1,0),
        /// (t1,3), (t2,1).
        /// </summary>
        public static IList<CdlCounterDef> GetListByVendorVersion(int vendorId, int versionId) {
            QueryCondition condition = QueryCondition.Create<CdlCounterDef>("VendorId", vendorId);
            condition.AddAndElement("VersionId", versionId);
            condition.AddAndElement("IsValid", true);

            SortSpec sort = SortSpec.Create<CdlCounterDef>("TableName");
            sort.Add("FieldIndex");
            IList<CdlCounterDef> results = Builder.GetList<CdlCounterDef>(condition, sort);
            return results;
        }
        public static IList<CdlCounterDef> GetIsShowListByVendorVersion(int vendorId, int versionId) {
            QueryCondition condition = QueryCondition.Create<CdlCounterDef>("VendorId", vendorId);
            condition.AddAndElement("VersionId", versionId);
            condition.AddAndElement("IsValid", true);
            // IsShow is an int column, so only rows holding exactly 1 are returned; 0 or any other
            // value is left out.
            condition.AddAndElement("IsShow", (int)1);

            SortSpec sort = SortSpec.Create<CdlCounterDef>("TableName");
            sort.Add("FieldIndex");
            IList<CdlCounterDef> results = Builder.GetList<CdlCounterDef>(condition, sort);
            return results;
        }
        /// <summary>
        /// Same as the overload above plus a ServiceTypeValue filter; serviceType is a raw int
        /// here, unlike the ServiceTypes enum taken by GetDictByVendorVersionService.
        /// </summary>
        public static IList<CdlCounterDef> GetIsShowListByVendorVersion(int vendorId, int versionId,int serviceType) {
            QueryCondition condition = QueryCondition.Create<CdlCounterDef>("VendorId", vendorId);
            condition.AddAndElement("VersionId", versionId);
            condition.AddAndElement("IsValid", true);
            condition.AddAndElement("IsShow", 1);
            condition.AddAndElement("ServiceTypeValue", serviceType);

            SortSpec sort = SortSpec.Create<CdlCounterDef>("TableName");
            sort.Add("FieldIndex");
            IList<CdlCounterDef> results = Builder.GetList<CdlCounterDef>(condition, sort);
            return results;
        }
        /// <summary>
        /// Looks up by cdlId, the same value the entity exposes as its Key.
        /// </summary>
        public static CdlCounterDef GetById(string cdlId) {
            CdlCounterDef results = Builder.GetOne<CdlCounterDef>(cdlId);
            return results;
        }
        /// <summary>
        /// Returns the TableName of the first def whose FieldName matches within the vendor and
        /// version, without an IsValid filter; no sort is given, so among several matches the
        /// builder decides which is first, and an empty string means none matched.
        /// </summary>
        [Obsolete("No longer reliable.")]
        public static string GetTableNameByFieldName(string fieldName, int vendorId, int versionId) {
            QueryCondition condition = QueryCondition.Create<CdlCounterDef>("FieldName", fieldName);
            condition.AddAndElement("VersionId", versionId);
            condition.AddAndElement("VendorId", vendorId);
            IList<CdlCounterDef> defs = Builder.GetList<CdlCounterDef>(condition);
            if (defs != null && defs.Count > 0)
                return defs[0].tableName;
            return "";
        }
        #endregion

        #region private field
        private string cdlId;
        private int vendorId;
        private int versionId;
        private string tableName;
        private string fieldName;
        private int fieldIndex;
        private string originalName;
        private string enName;
        private string localName;
        /// <summary>
        /// new int() is 0, the same as the default for an int field.
        /// </summary>
        private int vGroupId = new int();
        private string dbDataType;
        private int fileColumnIndex;
     
        private bool isUsed;

        private bool isValid;

        private int isShow;

        /// <summary>
        /// Defaults to 1, so a def whose Service_Type is never set still carries service type 1.
        /// </summary>
        private int serviceType = 1;
        private string vComment;
        private string sComment;
        private string helpPath;
        private int batchId;
        private string remark;
        #endregion

        #region public property
        /// <summary>
        /// Queries filter by this property name, ServiceTypeValue, while the column it binds is
        /// Service_Type.
        /// </summary>
        [FieldMap("Service_Type")]
        public int ServiceTypeValue {
            get { return serviceType; }
            set { serviceType = value; }
        }
        /// <summary>
        /// Read-only and unmapped; the stored int is cast without a range check, so a number with
        /// no named ServiceTypes member still yields that numeric enum value.
        /// </summary>
        public ServiceTypes ServiceType {
            get { return (ServiceTypes)ServiceTypeValue; }
        }

        /// <summary>
        /// Satisfies IEntityWithKey with cdlId, so Key is null until CdlId is set.
        /// </summary>
        public string Key {
            get { return this.cdlId; }
        }

        [FieldMap()]
        public string CdlId {
            get { return cdlId; }
            set { cdlId = value; }
        }

        [FieldMap()]
        public int VendorId {
            get { return vendorId; }
            set { vendorId = value; }
        }

        [FieldMap()]
        public int VersionId {
            get { return versionId; }
            set { versionId = value; }
        }

        [FieldMap()]
        public string TableName {
            get { return tableName; }
            set { tableName = value; }
        }

        [FieldMap()]
        public string FieldName {
            get { return fieldName; }
            set { fieldName = value; }
        }

        [FieldMap("field_ind")]
        public int FieldIndex {
            get { return fieldIndex; }
            set { fieldIndex = value; }
        }

        [FieldMap("orig_name")]
        public string OriginalName {
            get { return originalName; }
            set { originalName = value; }
        }

        [FieldMap()]
        public string EnName {
            get { return enName; }
            set { enName = value; }
        }

        [FieldMap("lc_name")]
        public string LocalName {
            get { return localName; }
            set { localName = value; }
        }

        [FieldMap("vgroup_id")]
        public int VGroupId {
            get { return vGroupId; }
            set { vGroupId = value; }
        }

        [FieldMap("data_type")]
        public string DbDataType {
            get { return dbDataType; }
            set { dbDataType = value; }
        }

        /// <summary>
        /// ConvertMethods.Boolean turns the stored column value into a bool; IsValid uses the same
        /// conversion while IsShow stays an int.
        /// </summary>
        [FieldMap(ConvertMethod = ConvertMethods.Boolean)]
        public bool IsUsed {
            get { return isUsed; }
            set { isUsed = value; }
        }

        [FieldMap("is_valid", ConvertMethod = ConvertMethods.Boolean)]
        public bool IsValid {
            get { return isValid; }
            set { isValid = value; }
        }

        [FieldMap("is_show")]
        public int IsShow {
            get { return isShow; }
            set { isShow = value; }
        }

        /// <summary>
        /// 如果当前字段是Body或Header中系统自身所定义的字段，则为true。
        /// 如果定义在File Record List中，则为false。
        /// </summary>
        public bool IsCommonField {
            // Computed on every read and not mapped: CdlVendorFields.GetInstance is called each
            // time with this def's VendorId, VersionId and ServiceType, and the answer comes from
            // checking fieldName against that instance.
            get {
                CdlVendorFields cdlVendorFields = CdlVendorFields.GetInstance(VendorId, VersionId, ServiceType);
                return cdlVendorFields.IsCommonField(fieldName);
            }
        }

        [FieldMap("help_path")]
        public string HelpPath {
            get { return helpPath; }
            set { helpPath = value; }
        }

        /// <summary>
        /// Held as an int, so it reads 0 until a value is assigned.
        /// </summary>
        [FieldMap("batch_id")]
        public int BatchId {
            get { return batchId; }
            set { batchId = value; }
        }

        [FieldMap("v_comment")]
        public string VComment {
            get { return vComment; }
            set { vComment = value; }
        }

        [FieldMap("s_comment")]
        public string SComment {
            get { return sComment; }
            set { sComment = value; }
        }
        [FieldMap("remark")]
        public string Remark {
            get { return remark; }
            set { remark = value; }
        }

        
        #endregion
    }
}
