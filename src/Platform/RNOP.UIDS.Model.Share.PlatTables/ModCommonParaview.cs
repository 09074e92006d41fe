/*
 * Maps mod_common_paraview, which records the column that holds a view parameter for each vendor
 * and version, and reads it through the IEntityBuilder from ServiceLocator.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.Model.Share.PlatTables
{
    /// <summary>
    /// 参数视图配置（mod_common_paraview）：按视图参数编号、厂家和版本配置的参数所在表和列
    /// </summary>
    [TableMap("mod_common_paraview", CacheScope.Global)]
    public class ModCommonParaview
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>视图参数编号</summary>
        [FieldMap]
        public int ViewParaId { get; set; }

        /// <summary>厂家ID</summary>
        [FieldMap]
        public int VendorId { get; set; }

        /// <summary>版本ID</summary>
        [FieldMap]
        public int VersionId { get; set; }

        /// <summary>参数所在列</summary>
        [FieldMap]
        public string ColumnName { get; set; }

        /// <summary>
        /// 一个厂家版本的某个视图参数的配置
        /// </summary>
        public static IList<ModCommonParaview> Get(int viewParaId, int vendorId, int versionId)
        {
            // A row must match all three values. The result is a list, so a parameter configured
            // more than once for the same vendor and version gives several rows.
            return Builder.GetList<ModCommonParaview>(QueryCondition.Create<ModCommonParaview>("ViewParaId", viewParaId, "VendorId", vendorId, "VersionId", versionId));
        }
    }
}
