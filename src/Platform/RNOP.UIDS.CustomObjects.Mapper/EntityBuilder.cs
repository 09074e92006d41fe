/*
 * Builds and runs a select for an entity type from its EntityMap, then returns the rows as a
 * DataTable or copies them into new entity instances. Every public query funnels into Query, which
 * picks the table, combines the date filter with the caller's condition and sort, and fills an
 * MDataTable through AdoNetHelper. A builder made with a date reads network-element tables from
 * their history table for that day; without a date it reads the current table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.Framework.Attributes;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 实体生成器：生成 select 映射列 from 表 where 条件 order by 排序，把记录转为实体或数据表。
    /// 网元表（bts_c、sector_c等）读necur_前缀的当前表；带日期时读ne_前缀的历史表中time_stamp为该日的数据。
    /// </summary>
    [ServiceImplementation(typeof(IEntityBuilder))]
    public class EntityBuilder : IEntityBuilder
    {
        /// <summary>
        /// Null means current data; otherwise it holds a day with the time part removed.
        /// </summary>
        private readonly DateTime? date;

        public EntityBuilder()
        {
        }

        public EntityBuilder(DateTime date)
        {
            this.date = date.Date;
        }

        public IList<T> GetList<T>()
        {
            return GetList<T>(null, null);
        }

        public IList<T> GetList<T>(QueryCondition condition)
        {
            return GetList<T>(condition, null);
        }

        public IList<T> GetList<T>(QueryCondition condition, SortSpec sort)
        {
            EntityMap map = EntityMap.Get(typeof(T));
            List<MappedField> fields = SelectedFields(map);
            List<T> list = new List<T>();
            foreach (DataRow row in Query(map, condition, sort).Rows)
            {
                // The true argument allows a non-public parameterless constructor, but the type
                // must still have one.
                T entity = (T)Activator.CreateInstance(typeof(T), true);
                // Cells are read by position, which relies on Query selecting SelectedFields in
                // the same order. Null cells leave the member at its initial value.
                for (int i = 0; i < fields.Count; i++)
                    fields[i].SetValue(entity, row[i]);
                list.Add(entity);
            }
            return list;
        }

        public T GetOne<T>(object key)
        {
            EntityMap map = EntityMap.Get(typeof(T));
            // With a key field the lookup runs in SQL. Without one, every row is loaded and
            // compared by IEntityWithKey.Key, so T must implement that interface or the cast
            // throws.
            if (map.KeyField != null)
            {
                QueryCondition condition = QueryCondition.Create<T>(map.KeyField.Name, key);
                return GetList<T>(condition).FirstOrDefault();
            }
            string text = Convert.ToString(key);
            return GetList<T>().FirstOrDefault(e => ((IEntityWithKey)e).Key == text);
        }

        public IDictionary<string, T> GetDictionary<T>(QueryCondition condition)
        {
            Dictionary<string, T> dictionary = new Dictionary<string, T>();
            foreach (T entity in GetList<T>(condition))
                dictionary[((IEntityWithKey)entity).Key] = entity;
            return dictionary;
        }

        public DataTable GetSourceDataTable<T>(QueryCondition condition)
        {
            return GetSourceDataTable(typeof(T), condition, null);
        }

        public DataTable GetSourceDataTable(Type entityType, QueryCondition condition, SortSpec sort)
        {
            return Query(EntityMap.Get(entityType), condition, sort);
        }

        public DataTable GetDataTable<T>(QueryCondition condition)
        {
            return GetSourceDataTable(typeof(T), condition, null);
        }

        public DataTable GetDataTable<T>(QueryCondition condition, SortSpec sort, string tableName)
        {
            DataTable table = GetSourceDataTable(typeof(T), condition, sort);
            table.TableName = tableName;
            return table;
        }

        private static List<MappedField> SelectedFields(EntityMap map)
        {
            return map.Fields.Where(f => f.Attribute.IncludeInSelect).ToList();
        }

        /// <summary>
        /// 查询映射列，列的顺序与SelectedFields相同
        /// </summary>
        private DataTable Query(EntityMap map, QueryCondition condition, SortSpec sort)
        {
            string table = map.TableName;
            List<string> where = new List<string>();
            if (map.IsNetworkElement)
            {
                // For example, sector_c becomes necur_sector_c, or ne_sector_c when a date is set;
                // non-network tables keep their name.
                table = (date.HasValue ? "ne_" : "necur_") + table;
                if (date.HasValue)
                    where.Add("time_stamp = " + AdoNetHelper.Instance.GetDateExpression(date.Value));
            }
            string text = condition == null ? string.Empty : condition.ToSql(map);
            if (text.Length > 0)
                where.Add(where.Count > 0 ? "(" + text + ")" : text);

            string sql = "select " + string.Join(", ", SelectedFields(map).Select(f => f.Column)) + " from " + table;
            if (where.Count > 0)
                sql += " where " + string.Join(" and ", where);
            if (sort != null)
                sql += " order by " + sort.ToSql(map);
            // The result table is named after the queried table, prefix included.
            MDataTable result = new MDataTable(table);
            AdoNetHelper.Instance.Fill(sql, result);
            return result;
        }
    }
}
