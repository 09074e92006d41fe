/*
 * Maps rows of plat_vendor_table, which give for a vendor, version, level and service type the
 * names of its parameter, performance and CDL tables, and offers static lookups over them. Every
 * lookup builds a QueryCondition from the filters it receives, fetches matching rows through one
 * shared entity builder, and returns the chosen column of the first row, or an empty string when
 * nothing matches. The adjacency wrappers pick a level code from the vendor, pass a null version
 * so every version matches, and turn an empty result into an exception; the CDL lookups fix their
 * own level code, and the list methods return whole rows.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// Binds the class to plat_vendor_table; the FieldMap attributes below name the column behind
    /// each property.
    /// </summary>
    [TableMap("plat_vendor_table", CacheScope.Persistent)]
    public class PlatVendorTable
    {
       #region Builder

        /// <summary>
        /// Resolved once when the type is initialised and shared by every static query in this
        /// class.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        #endregion 

        #region 查询服务
        /// <summary>
        /// Passes service type 0, which then goes through the vendor-based level choice below,
        /// giving the parameter table for that vendor across any version.
        /// </summary>
        public static string GetAdjParaTableName(int vendorId)
        {
            return GetAdjParaTableName(vendorId, 0);
        }
        /// <summary>
        /// 根据设备厂家、版本返回表名
        /// </summary>
        /// <param name="vendorId"></param>
        /// <returns></returns>
        public static string GetAdjParaTableName(int vendorId, int serviceType,string levelId)
        {
            // A null version adds no version filter, so rows of every version compete and the
            // first one returned wins.
            string tableName = GetParaTableName(vendorId, null, levelId, serviceType);
            if (string.IsNullOrEmpty(tableName))
            {
                // An empty string from the lookup means no row matched or its ParaTable column was
                // empty; both cases surface as this exception instead of an empty name.
                throw new Exception("未能获取到邻区表名");
            }
            return tableName;
        }
        /// <summary>
        /// 获取邻区参数表
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public static string GetAdjParaTableName(int vendorId,int serviceType)
        {
            // The level code defaults to L00607 and only vendor 4 uses L00611; for example
            // vendorId 4 with serviceType 0 calls GetAdjParaTableName(4, 0, "L00611"), while any
            // other vendor passes "L00607".
            var levelId = "L00607";
            if (vendorId == 4)
            {
                levelId = "L00611";
            }
            return GetAdjParaTableName(vendorId, serviceType, levelId);
        }
        /// <summary>
        /// Same level rule and error handling as the parameter-table path, but it reads the
        /// PerfTable column through GetPerfTableName; the thrown message is the same text as for
        /// parameters.
        /// </summary>
        public static string GetAdjPerfTableName(int vendorId, int serviceType)
        {
            var levelId = "L00607";
            if (vendorId == 4)
            {
                levelId = "L00611";
            }
            string tableName = GetPerfTableName(vendorId, null, levelId, serviceType);
            if (string.IsNullOrEmpty(tableName))
            {
                throw new Exception("未能获取到邻区表名");
            }
            return tableName;
        }
        public static string GetAdjPerfTableName(int vendorId)
        {
            return GetAdjPerfTableName(vendorId, 0);
        }
        /// <summary>
        /// 按条件查询策略类型列表
        /// </summary>
        /// <returns></returns>
        public static IList<PlatVendorTable> GetAll()
        {
            // A null condition applies no filter, so every row of the table is returned.
            return Builder.GetList<PlatVendorTable>(null);
        }

        public static IList<PlatVendorTable> GetPlatVendorTableList()
        {
            // With all three filters null no condition element is added, so the result matches
            // GetAll.
            return GetPlatVendorTableList(null, null, null);
        }

        /// <summary>
        /// 按条件查询策略类型列表
        /// </summary>
        /// <returns></returns>
        public static IList<PlatVendorTable> GetPlatVendorTableList(int? vendorId, int? versionId,string levelId)
        {
            // Each filter is optional: a null id or a null or empty level adds nothing, and the
            // filters that are given are joined with AND as equality tests.
            QueryCondition qrycondition = QueryCondition.Create<PlatVendorTable>();
            if (vendorId != null)
            {
                qrycondition.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            if (versionId != null)
            {
                qrycondition.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            if (!string.IsNullOrEmpty(levelId))
            {
                qrycondition.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            }
            return Builder.GetList<PlatVendorTable>(qrycondition);
        }

        /// <summary>
        /// 按条件查询设备类型策略版本表列表
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="levelId"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public static string GetParaTableName(int? vendorId, int? versionId, string levelId, int serviceType)
        {
            QueryCondition qrycondition = QueryCondition.Create<PlatVendorTable>();
            if (vendorId != null)
            {
                qrycondition.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            if (versionId != null)
            {
                qrycondition.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            if (!string.IsNullOrEmpty(levelId))
            {
                qrycondition.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            }
            // Service type is always added, unlike the other filters, so a value of 0 matches only
            // rows whose service type is 0 rather than meaning any.
            qrycondition.AddAndElement("ServiceType", ConditionOp.Equal, serviceType);

            // Only the first row is used; if several rows match, which one that is depends on the
            // order the builder returns, and the rest are ignored.
            IList<PlatVendorTable> list = Builder.GetList<PlatVendorTable>(qrycondition);
            if (list != null && list.Count > 0)
            {
                return list[0].paraTable;
            }
            // No match yields an empty string rather than null, which the adjacency wrappers test
            // with string.IsNullOrEmpty.
            return "";
        }

        /// <summary>
        /// 按条件查询设备类型策略版本表列表
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="levelId"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public static string GetPerfTableName(int? vendorId, int? versionId, string levelId, int serviceType)
        {
            QueryCondition qrycondition = QueryCondition.Create<PlatVendorTable>();
            if (vendorId != null)
            {
                qrycondition.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            if (versionId != null)
            {
                qrycondition.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            if (!string.IsNullOrEmpty(levelId))
            {
                qrycondition.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            }
            qrycondition.AddAndElement("ServiceType", ConditionOp.Equal, serviceType);

            IList<PlatVendorTable> list = Builder.GetList<PlatVendorTable>(qrycondition);
            if (list != null && list.Count > 0)
            {
                // Mirrors GetParaTableName with the same filters but returns the PerfTable column
                // of the first row.
                return list[0].PerfTable;
            }
            return "";
        }

        public static string GetCdlTableName(int? vendorId, int? versionId)
        {
            QueryCondition qrycondition = QueryCondition.Create<PlatVendorTable>();
            if (vendorId != null)
            {
                qrycondition.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            if (versionId != null)
            {
                qrycondition.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            // Level is fixed to L00604 and service type to 0 here, so only vendor and version are
            // chosen by the caller; an empty string comes back when no row matches.
            qrycondition.AddAndElement("LevelId", ConditionOp.Equal, "L00604");
            qrycondition.AddAndElement("ServiceType", ConditionOp.Equal, 0);

            IList<PlatVendorTable> list = Builder.GetList<PlatVendorTable>(qrycondition);
            if (list != null && list.Count > 0)
            {
                return list[0].CdlTable;
            }
            return "";
        }
        /// <summary>
        /// Same as the two-argument overload except that the service type comes from the caller
        /// instead of being fixed at 0.
        /// </summary>
        public static string GetCdlTableName(int? vendorId, int? versionId, int service_type)
        {
            QueryCondition qrycondition = QueryCondition.Create<PlatVendorTable>();
            if (vendorId != null)
            {
                qrycondition.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            if (versionId != null)
            {
                qrycondition.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            qrycondition.AddAndElement("LevelId", ConditionOp.Equal, "L00604");
            qrycondition.AddAndElement("ServiceType", ConditionOp.Equal, service_type);

            IList<PlatVendorTable> list = Builder.GetList<PlatVendorTable>(qrycondition);
            if (list != null && list.Count > 0)
            {
                return list[0].CdlTable;
            }
            return "";
        }
   
        #endregion

        #region Model
        /// <summary>
        /// Each private field below backs one mapped property; the FieldMap name is the column the
        /// builder fills it from.
        /// </summary>
        private int vendorId;
        [FieldMap("vendor_id")]
        public int VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }
        private int versionId;
        [FieldMap("version_id")]
        public int VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }
        private string levelId;
        [FieldMap("level_id")]
        public string LevelId
        {
            get { return levelId; }
            set { levelId = value; }
        }
        private string paraTable;
        [FieldMap("para_table")]
        public string ParaTable
        {
            get { return paraTable; }
            set { paraTable = value; }
        }
        private string perfTable;
        [FieldMap("perf_table")]
        public string PerfTable
        {
            get { return perfTable; }
            set { perfTable = value; }
        }
        private string cdlTable;
        [FieldMap("cdl_table")]
        public string CdlTable
        {
            get { return cdlTable; }
            set { cdlTable = value; }
        }
        /// <summary>
        /// Mapped from the table but not read by any of the lookups above.
        /// </summary>
        private string cdlTableRelation;
        [FieldMap("cdl_table_relation")]
        public string CdlTableRelation
        {
            get { return cdlTableRelation; }
            set { cdlTableRelation = value; }
        }
        private int serviceType;
        [FieldMap("service_type")]
        public int ServiceType
        {
            get { return serviceType; }
            set { serviceType = value; }
        }
        #endregion
    }
}
