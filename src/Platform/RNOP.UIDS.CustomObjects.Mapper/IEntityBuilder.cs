/*
 * Contract for querying mapped entities, implemented by EntityBuilder and also handed out per date
 * by IEntityBuilderWithDateFactory. The list methods return instances, GetOne and GetDictionary
 * locate them by key, and the DataTable methods return the raw selected columns.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 实体生成器：按实体类的[TableMap]/[FieldMap]查询表，把记录转为实体或数据表。
    /// 条件和排序为null时选出全部记录、不排序。
    /// </summary>
    public interface IEntityBuilder
    {
        IList<T> GetList<T>();

        IList<T> GetList<T>(QueryCondition condition);

        IList<T> GetList<T>(QueryCondition condition, SortSpec sort);

        /// <summary>
        /// 按键取一个实体：有IsKey列时按该列查询，否则按实体的IEntityWithKey.Key查找；没有时返回null
        /// </summary>
        T GetOne<T>(object key);

        /// <summary>
        /// 以实体的Key为键的字典
        /// </summary>
        IDictionary<string, T> GetDictionary<T>(QueryCondition condition);

        /// <summary>
        /// 映射列的数据表，列名为库中的列名
        /// </summary>
        DataTable GetSourceDataTable<T>(QueryCondition condition);

        DataTable GetSourceDataTable(Type entityType, QueryCondition condition, SortSpec sort);

        /// <summary>
        /// In EntityBuilder this behaves like GetSourceDataTable&lt;T&gt;: no sort, and the table
        /// keeps its default name.
        /// </summary>
        DataTable GetDataTable<T>(QueryCondition condition);

        /// <summary>
        /// 映射列的数据表，表名为tableName
        /// </summary>
        DataTable GetDataTable<T>(QueryCondition condition, SortSpec sort, string tableName);
    }
}
