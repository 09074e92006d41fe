/*
 * Maps rows of the mod_vendor_paraview view, each tying a vendor, version and level to one
 * parameter and its column name. Two static readers use the shared Builder: one filters by
 * optional ids and level, the other passes a free-form condition straight through.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Model.Conditions
{
    /// <summary>
    /// 厂家参数修改视图
    /// </summary>
    [TableMap("mod_vendor_paraview", CacheScope.SystemSpan)]
    public class VendorPara
    {
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="viewParaId">视图参数ID</param>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="levelId">层级（GSM_BSC、CDMA_BSC等）</param>
        /// <returns></returns>
        public static IList<VendorPara> GetList(int? viewParaId, int? vendorId, int? versionId, string levelId)
        {
            // Nullable ids add an equality test only when they have a value, and a null or empty
            // levelId adds nothing. No sort is set, so the row order is whatever Builder returns.
            QueryCondition query = QueryCondition.Create<VendorPara>();
            if (viewParaId.HasValue) query.AddAndElement("ViewParaID", ConditionOp.Equal, viewParaId);
            if (vendorId.HasValue) query.AddAndElement("VendorID", ConditionOp.Equal, vendorId);
            if (versionId.HasValue) query.AddAndElement("VersionID", ConditionOp.Equal, versionId);
            if (!string.IsNullOrEmpty(levelId)) query.AddAndElement("LevelID", ConditionOp.Equal, levelId);
            return Builder.GetList<VendorPara>(query);
        }

        public static IList<VendorPara> Find(string paraName, object paraValue, params object[] args)
        {
            // The whole condition comes from QueryCondition.Create using the given name, value and
            // extra arguments. As in GetList, no sort is added.
            QueryCondition query = QueryCondition.Create<VendorPara>(paraName, paraValue, args);
            return Builder.GetList<VendorPara>(query);
        }

        #region 属性(表示中文)

        /// <summary>
        /// 厂家参数视图ID
        /// </summary>
        [FieldMap("view_para_id")]
        public int? ViewParaID { get; set; }

        /// <summary>
        /// 厂家参数视图名称
        /// </summary>
        [FieldMap("view_para_name")]
        public string ViewParaName { get; set; }

        /// <summary>
        /// 厂家ID
        /// </summary>
        [FieldMap("vendor_id")]
        public int? VendorID { get; set; }

        /// <summary>
        /// 版本ID
        /// </summary>
        [FieldMap("version_id")]
        public int? VersionID { get; set; }

        /// <summary>
        /// 层级ID
        /// </summary>
        [FieldMap("level_id")]
        public string LevelID { get; set; }

        /// <summary>
        /// 参数ID
        /// </summary>
        [FieldMap("para_id")]
        public string ParaID { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        [FieldMap("para_name")]
        public string ParaName { get; set; }

        /// <summary>
        /// 参数对应的字段名
        /// </summary>
        [FieldMap("column_name")]
        public string ColumnName { get; set; }

        /// <summary>
        /// 实体生成器
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        #endregion
    }
}
