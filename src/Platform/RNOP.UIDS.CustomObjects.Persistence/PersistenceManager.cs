/*
 * Runs a select for an entity type and returns either entity instances or a captioned MDataTable.
 * BuildSelect chooses the mapping: [TableEntity] with [Column] properties when present, otherwise
 * the EntityMap built from [TableMap] and [FieldMap]. It also turns each QueryStruct into a where
 * term joined with and. Both retrieval methods then read cells by column name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.CustomObjects.Persistence.Attributes;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CustomObjects.Persistence
{
    /// <summary>
    /// 按实体的[TableEntity]/[Column]（或[TableMap]/[FieldMap]）查询实体或结果表
    /// </summary>
    public class PersistenceManager
    {
        /// <summary>
        /// T needs a public parameterless constructor. Each row fills every mapped member, and null
        /// cells leave initial values.
        /// </summary>
        public IList<T> RetrieveCustom<T>(params QueryStruct[] conditions) where T : new()
        {
            List<MappedField> fields;
            Dictionary<string, string> captions;
            DataTable rows = AdoNetHelper.Instance.QueryDataTable(BuildSelect(typeof(T), conditions, out fields, out captions));
            List<T> result = new List<T>();
            foreach (DataRow row in rows.Rows)
            {
                T entity = new T();
                foreach (MappedField field in fields)
                    field.SetValue(entity, row[field.Column]);
                result.Add(entity);
            }
            return result;
        }

        /// <summary>
        /// 结果表的列名为属性名，标题为[Column]的ColumnCaption；整数列同Oracle的NUMBER为decimal
        /// </summary>
        public MDataTable RetrieveCustomTable<T>(params QueryStruct[] conditions)
        {
            List<MappedField> fields;
            Dictionary<string, string> captions;
            DataTable rows = AdoNetHelper.Instance.QueryDataTable(BuildSelect(typeof(T), conditions, out fields, out captions));
            MDataTable table = new MDataTable();
            foreach (MappedField field in fields)
                table.Columns.Add(field.Name, rows.Columns[field.Column].DataType == typeof(long) ? typeof(decimal) : rows.Columns[field.Column].DataType).Caption = captions[field.Name];
            foreach (DataRow row in rows.Rows)
                table.Rows.Add(fields.Select(f => row[f.Column]).ToArray());
            return table;
        }

        private static string BuildSelect(Type type, QueryStruct[] conditions, out List<MappedField> fields, out Dictionary<string, string> captions)
        {
            fields = new List<MappedField>();
            captions = new Dictionary<string, string>();
            string table, order = null;
            // [TableEntity] takes precedence. On that path only public properties with [Column]
            // are mapped, and fields are ignored.
            TableEntityAttribute entity = (TableEntityAttribute)Attribute.GetCustomAttribute(type, typeof(TableEntityAttribute));
            if (entity != null)
            {
                table = entity.TableName;
                order = entity.OrderExpress;
                foreach (PropertyInfo property in type.GetProperties())
                {
                    ColumnAttribute column = (ColumnAttribute)Attribute.GetCustomAttribute(property, typeof(ColumnAttribute));
                    if (column == null)
                        continue;
                    // Wrapping the column name in a FieldMapAttribute gives these members the same
                    // column-name fallback as [FieldMap] members.
                    fields.Add(new MappedField(property, new FieldMapAttribute(column.ColumnName)));
                    captions[property.Name] = column.ColumnCaption ?? property.Name;
                }
            }
            else
            {
                // Without [TableEntity] the class needs [TableMap], or EntityMap.Get throws. This
                // path selects all mapped fields, including those with IncludeInSelect set to
                // false, and each caption is the member name.
                EntityMap map = EntityMap.Get(type);
                table = map.TableName;
                fields.AddRange(map.Fields);
                foreach (MappedField field in map.Fields)
                    captions[field.Name] = field.Name;
            }
            List<string> where = new List<string>();
            foreach (QueryStruct condition in conditions)
            {
                // A condition name matches a member name or a column name, ignoring case; an
                // unmatched name is used as the column exactly as given.
                MappedField field = fields.FirstOrDefault(f => string.Equals(f.Name, condition.Name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(f.Column, condition.Name, StringComparison.OrdinalIgnoreCase));
                string column = field == null ? condition.Name : field.Column;
                switch (condition.Op)
                {
                    case QueryStruct.QueryOp.LIKE:
                        where.Add(column + " like '%" + Convert.ToString(condition.Value).Replace("'", "''") + "%'");
                        break;
                    case QueryStruct.QueryOp.IN:
                    case QueryStruct.QueryOp.In:
                        where.Add(column + " in (" + condition.Value + ")");
                        break;
                    default:
                        where.Add(column + "=" + (condition.Value is string ? "'" + ((string)condition.Value).Replace("'", "''") + "'" : Convert.ToString(condition.Value)));
                        break;
                }
            }
            // Distinct keeps one select column per column name. The where is left out when there
            // are no conditions, and the order by when no order expression is set.
            return "select " + string.Join(",", fields.Select(f => f.Column).Distinct()) + " from " + table
                + (where.Count > 0 ? " where " + string.Join(" and ", where) : "")
                + (string.IsNullOrEmpty(order) ? "" : " order by " + order);
        }
    }
}
