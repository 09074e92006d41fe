/*
 * Read by PersistenceManager. A null caption falls back to the property name, and a null column
 * name to the underscored property name.
 */
using System;

namespace RNOP.UIDS.CustomObjects.Persistence.Attributes
{
    /// <summary>
    /// 持久化实体的属性对应的列，及结果表中该列的标题
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public string ColumnName { get; set; }

        public string ColumnCaption { get; set; }
    }
}
