/*
 * Read by PersistenceManager; OrderExpress is appended as written after order by, and left out
 * when it is null or empty.
 */
using System;

namespace RNOP.UIDS.CustomObjects.Persistence.Attributes
{
    /// <summary>
    /// 持久化实体对应的表，及PersistenceManager查询时的排序表达式
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableEntityAttribute : Attribute
    {
        public string TableName { get; set; }

        public string OrderExpress { get; set; }
    }
}
