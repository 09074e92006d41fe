/*
 * Describes one result-table column by name, value category and, optionally, the network-element
 * type it refers to, such as SECTOR or BTS. DataSetResultUnit accepts these as lists keyed by
 * table name, alongside chart descriptors.
 */
namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 结果表中一列的描述，供界面展现结果（如把网元列显示为链接）
    /// </summary>
    public class ColumnDescriptor
    {
        /// <summary>
        /// 列值的类别。各模块的写法不一，同一含义有多个名称。
        /// </summary>
        public enum ColumnValueCategories
        {
            AliasObjectId,
            BtsObject,
            Category,
            cell,
            Entity,
            GridLayer,
            Identity,
            Important,
            NeOid,
            Normal,
            Number,
            Numeric,
            ObjectOidLink,
            OidCategory,
            Property,
            Relation,
            Representation,
            SectorOID,
            @string,
            StringLink,
            Text,
            TrafficQueryTime,
            Value,
            Worst
        }

        /// <param name="columnName">列名</param>
        /// <param name="category">列值的类别</param>
        /// <param name="objectType">列值所指的网元类型，如SECTOR、BTS、BSC</param>
        public ColumnDescriptor(string columnName, ColumnValueCategories category, string objectType = null)
        {
        }
    }
}
