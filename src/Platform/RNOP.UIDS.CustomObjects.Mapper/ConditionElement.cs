/*
 * Renders one condition as a SQL fragment: either trimmed raw text, or a column, an operator and a
 * literal. The member name becomes a column through EntityMap.GetColumn, the operator chooses the
 * SQL shape, and ToSqlValue or ToSqlList renders the literals. ConditionGroup calls ToSql on each
 * element it holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RNOP.Framework;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 条件的一项：属性（或列）、运算符和值；或一段SQL条件文本
    /// </summary>
    internal class ConditionElement
    {
        public ConditionElement(string name, ConditionOp op, object value)
        {
            Name = name;
            Op = op;
            Value = value;
        }

        public ConditionElement(string text)
        {
            Text = text;
        }

        public string Name { get; private set; }

        public ConditionOp Op { get; private set; }

        public object Value { get; private set; }

        /// <summary>SQL条件文本（不含where）</summary>
        public string Text { get; private set; }

        /// <summary>
        /// 生成SQL条件；名称按实体映射转为列名
        /// </summary>
        public string ToSql(EntityMap map)
        {
            // Raw text takes precedence over any name and operator. Whitespace-only text trims to
            // an empty string, which ConditionGroup then drops.
            if (Text != null)
                return Text.Trim();
            string column = map.GetColumn(Name);
            switch (Op)
            {
                case ConditionOp.Equal:
                    // A null value yields is null or is not null rather than a comparison with
                    // null; for a member mapped to city_id, null gives city_id is null.
                    return Value == null ? column + " is null" : column + " = " + ToSqlValue(Value);
                case ConditionOp.NotEqual:
                    return Value == null ? column + " is not null" : column + " <> " + ToSqlValue(Value);
                case ConditionOp.GreaterThan:
                    return column + " > " + ToSqlValue(Value);
                case ConditionOp.GreaterOrEqualTo:
                    return column + " >= " + ToSqlValue(Value);
                case ConditionOp.LessThan:
                    return column + " < " + ToSqlValue(Value);
                case ConditionOp.LessOrEqualTo:
                    return column + " <= " + ToSqlValue(Value);
                case ConditionOp.In:
                    return column + " in " + ToSqlList(Value);
                case ConditionOp.NotNull:
                    return column + " is not null";
                case ConditionOp.Contain:
                // Both operators match a substring. The value becomes text with single quotes
                // doubled, wrapped in %...%, so 12 gives like '%12%'.
                case ConditionOp.IntInCfcList:
                    return column + " like '%" + Convert.ToString(Value).Replace("'", "''") + "%'";
                // The operator pair decides which ends of the range are inclusive.
                case ConditionOp.ClosedInterval:
                    return Interval(column, " >= ", " <= ");
                case ConditionOp.OpenInterval:
                    return Interval(column, " > ", " < ");
                case ConditionOp.CloseOpenInterval:
                    return Interval(column, " >= ", " < ");
                case ConditionOp.OpenCloseInterval:
                    return Interval(column, " > ", " <= ");
                default:
                    throw new ArgumentOutOfRangeException("Op", Op, "不支持的运算符");
            }
        }

        /// <summary>区间的两个值以两个元素的数组（或列表）给出</summary>
        private string Interval(string column, string lower, string upper)
        {
            // Value must be an IList, and only its first two items are read. With {1, 5} and
            // ClosedInterval on pn this gives pn >= 1 and pn <= 5.
            IList bounds = (IList)Value;
            return column + lower + ToSqlValue(bounds[0]) + " and " + column + upper + ToSqlValue(bounds[1]);
        }

        private static string ToSqlList(object value)
        {
            IEnumerable values = value as IEnumerable;
            // A string is enumerable as characters, so it is kept whole. Any single value becomes
            // a one-item list such as ('a').
            if (values == null || value is string)
                return "(" + ToSqlValue(value) + ")";
            return "(" + string.Join(", ", values.Cast<object>().Select(ToSqlValue)) + ")";
        }

        /// <summary>
        /// 值的SQL文本：字符串加引号，日期时间用数据库的日期时间表达式，布尔值为1/0，枚举为其数值
        /// </summary>
        private static string ToSqlValue(object value)
        {
            // Branch order matters: DateTime, bool, enums, strings and chars are all IConvertible,
            // so each must be caught before the IConvertible branch.
            if (value == null || value is DBNull)
                return "null";
            if (value is DateTime)
                return AdoNetHelper.Instance.GetDateTimeExpression((DateTime)value);
            if (value is bool)
                return (bool)value ? "1" : "0";
            if (value is Enum)
                return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
            if (value is string || value is char)
                return "'" + value.ToString().Replace("'", "''") + "'";
            // Invariant culture keeps a dot as the decimal separator, so 1.5 stays 1.5.
            if (value is IConvertible)
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            return "'" + value.ToString().Replace("'", "''") + "'";
        }
    }
}
