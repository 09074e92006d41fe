/*
 * Maps rows of the module configuration table: each row is an option text and value under a module
 * name, with a validity flag and a sort order. Rows are read through the shared entity builder,
 * and the table map asks for global caching.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.BLL.Share.Utils
{
    /// <summary>
    /// 模块通用配置数据（mod_common_cfgdata）：按模块名配置的选项及其取值
    /// </summary>
    [TableMap("mod_common_cfgdata", CacheScope.Global)]
    public class ModCommCfgData
    {
        /// <summary>
        /// Resolved once from the service locator when the type is first used, then shared by every
        /// query.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>模块名</summary>
        [FieldMap]
        public string ModName { get; set; }

        /// <summary>选项文本</summary>
        [FieldMap]
        public string ItemText { get; set; }

        /// <summary>选项取值</summary>
        [FieldMap]
        public string ItemValue { get; set; }

        /// <summary>是否有效：1有效</summary>
        [FieldMap]
        public int IsValid { get; set; }

        /// <summary>说明</summary>
        [FieldMap("s_comment")]
        public string SCOMMENT { get; set; }

        /// <summary>排序号</summary>
        [FieldMap]
        public int OrderId { get; set; }

        /// <summary>
        /// 按属性和值（可以有多对）查找配置，按排序号排列
        /// </summary>
        public static IList<ModCommCfgData> Find(string propertyName, object value, params object[] namesAndValues)
        {
            // propertyName and value form the first condition, and namesAndValues adds more as
            // alternating name and value pairs, e.g. Find("ModName", "X", "IsValid", 1). Results
            // are ordered by OrderId.
            return Builder.GetList<ModCommCfgData>(QueryCondition.Create<ModCommCfgData>(propertyName, value, namesAndValues),
                SortSpec.Create<ModCommCfgData>("OrderId"));
        }

        /// <summary>
        /// 一个模块名下的全部配置
        /// </summary>
        public static IList<ModCommCfgData> GetPlatParaAttrDefList(string modName)
        {
            // No IsValid condition is added, so options not marked valid are returned as well.
            return Find("ModName", modName);
        }
    }
}
