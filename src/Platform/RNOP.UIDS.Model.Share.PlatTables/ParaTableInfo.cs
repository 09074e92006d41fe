/*
 * Builds select-list SQL for one parameter or counter table from its field list.
 * TablesManager.FieldCodeToName turns each field code into a column, which is aliased with its key
 * in double quotes, so result columns are named by key rather than by field.
 */
using System.Collections.Generic;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.Model.Share.PlatTables
{
    /// <summary>
    /// 参数表（或指标表）和要查询的字段
    /// </summary>
    public class ParaTableInfo
    {
        /// <summary>表名</summary>
        public string TableName { get; set; }

        /// <summary>字段</summary>
        public List<ParaTableField> FieldInfo { get; set; }

        /// <summary>
        /// 查询语句：select 给定的列,各字段 as 其键 from 表名
        /// </summary>
        public string GetSqlString(string columns)
        {
            List<string> fields = new List<string>();
            foreach (ParaTableField field in FieldInfo)
            {
                // If FieldCodeToName gives col_a for a field with key 101, this adds col_a as
                // "101"; with columns "oid,time" and table t, the SQL reads select oid,time,col_a
                // as "101" from t.
                fields.Add(TablesManager.FieldCodeToName(field.FieldName) + " as \"" + field.FieldKey + "\"");
            }
            return "select " + columns + "," + string.Join(",", fields.ToArray()) + " from " + TableName;
        }

        /// <summary>
        /// 查询的字段：各字段 as 其键，逗号分隔
        /// </summary>
        public string BuildFieldString()
        {
            List<string> fields = new List<string>();
            foreach (ParaTableField field in FieldInfo)
            {
                fields.Add(TablesManager.FieldCodeToName(field.FieldName) + " as \"" + field.FieldKey + "\"");
            }
            return string.Join(",", fields.ToArray());
        }

        /// <summary>
        /// 分组查询的字段：各字段的平均值 as 其键，逗号分隔
        /// </summary>
        public string BuildAvgFieldString()
        {
            List<string> fields = new List<string>();
            foreach (ParaTableField field in FieldInfo)
            {
                // Wraps each column in avg() for grouped queries, e.g. avg(col_a) as "101".
                fields.Add("avg(" + TablesManager.FieldCodeToName(field.FieldName) + ") as \"" + field.FieldKey + "\"");
            }
            return string.Join(",", fields.ToArray());
        }
    }
}
