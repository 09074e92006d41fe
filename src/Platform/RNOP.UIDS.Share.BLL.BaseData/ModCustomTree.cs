/*
 * Maps mod_custom_tree, the configuration of element tree levels, and reads it through the
 * IEntityBuilder from ServiceLocator. Each row is a node under ParentId for one TypeName and
 * LevelId. DataSourceType says how DataSource is read, and the field-name columns say which fields
 * supply keys, captions, order and nesting. Unlike the other mappings here, TableMap is given no
 * CacheScope.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.Share.BLL.BaseData
{
    /// <summary>
    /// 网元树的配置（表mod_custom_tree）：按分组类型和级别配置的各层节点及其数据来源。
    /// 数据来源类型：1 SQL语句，2 实现IGroupData的类名，3 逗号分隔的OID列表
    /// </summary>
    [TableMap("mod_custom_tree")]
    public class ModCustomTree
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>节点ID</summary>
        [FieldMap]
        public int Id { get; set; }

        /// <summary>上级节点ID，顶层为-1</summary>
        [FieldMap]
        public int ParentId { get; set; }

        /// <summary>分组类型</summary>
        [FieldMap]
        public string TypeName { get; set; }

        /// <summary>级别ID（如L00604）</summary>
        [FieldMap]
        public string LevelId { get; set; }

        /// <summary>标题</summary>
        [FieldMap]
        public string Caption { get; set; }

        /// <summary>数据来源类型</summary>
        [FieldMap]
        public int DataSourceType { get; set; }

        /// <summary>数据来源</summary>
        [FieldMap]
        public string DataSource { get; set; }

        /// <summary>键字段</summary>
        [FieldMap]
        public string KeyField { get; set; }

        /// <summary>标题字段</summary>
        [FieldMap]
        public string CaptionField { get; set; }

        /// <summary>过滤条件，多个条件以$$分隔，可含@CityId、@Vendor</summary>
        [FieldMap]
        public string FilterString { get; set; }

        /// <summary>取名称的IElementData类名</summary>
        [FieldMap]
        public string TransInstance { get; set; }

        /// <summary>排序字段</summary>
        [FieldMap]
        public string OrderField { get; set; }

        /// <summary>上级键字段：按它把同层的数据嵌套为文件夹</summary>
        [FieldMap]
        public string ParentKey { get; set; }

        /// <summary>
        /// 分组类型和级别下某上级节点的下级节点（caption为null时不限标题），按ID排列
        /// </summary>
        public static IList<ModCustomTree> GetModCustomTreeList(string typeName, string levelId, string caption, int parentId)
        {
            // Type, level and parent must always match; caption is added only when given, so null
            // lists every child. For example, parentId -1 with a null caption gives every top node
            // of that type and level, ordered by Id.
            QueryCondition condition = QueryCondition.Create<ModCustomTree>("TypeName", typeName, "LevelId", levelId, "ParentId", parentId);
            if (caption != null)
                condition.AddAndElement("Caption", caption);
            return Builder.GetList<ModCustomTree>(condition, SortSpec.Create<ModCustomTree>("Id"));
        }

        /// <summary>
        /// 分组类型和级别下标题为caption的节点数
        /// </summary>
        public static int GetObjectCount(string typeName, string levelId, string caption)
        {
            // Unlike GetModCustomTreeList, caption is always part of the condition and ParentId is
            // not, so matching nodes at every depth are counted.
            return Builder.GetList<ModCustomTree>(QueryCondition.Create<ModCustomTree>("TypeName", typeName, "LevelId", levelId, "Caption", caption)).Count;
        }
    }
}
