/*
 * Names the table an entity maps to. EntityMap reads it, and the name also decides whether
 * EntityBuilder treats the table as a network element. The one-argument constructor leaves
 * CacheScope at Global (0).
 */
using System;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 把实体类映射到数据库表
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TableMapAttribute : Attribute
    {
        public TableMapAttribute(string tableName)
        {
            TableName = tableName;
        }

        public TableMapAttribute(string tableName, CacheScope cacheScope)
        {
            TableName = tableName;
            CacheScope = cacheScope;
        }

        /// <summary>表名；网元表（如bts_c）不带necur_/ne_前缀</summary>
        public string TableName { get; private set; }

        /// <summary>缓存范围（不缓存，只作标记）</summary>
        public CacheScope CacheScope { get; set; }
    }
}
