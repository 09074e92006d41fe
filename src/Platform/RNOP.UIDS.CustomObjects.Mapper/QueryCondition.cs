/*
 * Builds the where clause for entity queries as a list of condition groups. The first group always
 * exists and joins its elements with and. Each AddOrExpression call appends another group, and
 * ToSql joins the non-empty groups with or. Names are resolved only when ToSql receives an
 * EntityMap, which EntityBuilder supplies at query time.
 */
using System.Collections.Generic;
using System.Linq;
using RNOP.Framework;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 实体查询条件。条件中的名称是实体的属性名（也可以是列名），查询时按所查实体的[FieldMap]转为列名；
    /// 值转为SQL常量。整个条件是默认组（and连接）与AddOrExpression加入的各组以or连接。
    /// </summary>
    public class QueryCondition
    {
        private readonly List<ConditionGroup> groups = new List<ConditionGroup>();

        /// <summary>
        /// This guarantees a groups[0], which DefaultGroup relies on.
        /// </summary>
        private QueryCondition()
        {
            groups.Add(new ConditionGroup(false));
        }

        /// <summary>默认组：AddAndElement加入的条件</summary>
        public ConditionGroup DefaultGroup
        {
            get { return groups[0]; }
        }

        /// <summary>
        /// 空条件（选出全部记录）
        /// </summary>
        public static QueryCondition Create<T>()
        {
            return new QueryCondition();
        }

        /// <summary>
        /// 属性等于值的条件；后续参数为更多的“属性名, 值”对，以and连接
        /// </summary>
        public static QueryCondition Create<T>(string propertyName, object value, params object[] moreNamesAndValues)
        {
            QueryCondition condition = new QueryCondition();
            condition.AddAndElement(propertyName, value);
            // Extra arguments are read two at a time and each name is cast to string; a trailing
            // name without a value is ignored. For example, ("A", 1, "B", 2, "C") adds A = 1 and B
            // = 2.
            for (int i = 0; i + 1 < moreNamesAndValues.Length; i += 2)
                condition.AddAndElement((string)moreNamesAndValues[i], moreNamesAndValues[i + 1]);
            return condition;
        }

        public static QueryCondition Create<T>(string propertyName, ConditionOp op, object value)
        {
            QueryCondition condition = new QueryCondition();
            condition.AddAndElement(propertyName, op, value);
            return condition;
        }

        /// <summary>
        /// 由SQL条件文本（不含where，列名）构成的条件；文本为空时选出全部记录
        /// </summary>
        public static QueryCondition CreateFromText(string where)
        {
            QueryCondition condition = new QueryCondition();
            // Null or empty text adds nothing, so ToSql returns an empty string and EntityBuilder
            // leaves out the where.
            if (!string.IsNullOrEmpty(where))
                condition.DefaultGroup.Add(new ConditionElement(where));
            return condition;
        }

        public static QueryCondition CreateFromText<T>(string where)
        {
            return CreateFromText(where);
        }

        public void AddAndElement(string propertyName, object value)
        {
            AddAndElement(propertyName, ConditionOp.Equal, value);
        }

        /// <summary>
        /// 在默认组中加一项条件；In的值为数组或列表，区间运算符的值为两个元素的数组
        /// </summary>
        public void AddAndElement(string propertyName, ConditionOp op, object value)
        {
            DefaultGroup.Add(new ConditionElement(propertyName, op, value));
        }

        /// <summary>
        /// 以or加入一个新组，组内先有“属性等于值”一项；返回该组，之后在组内加的项也以or连接
        /// </summary>
        public ConditionGroup AddOrExpression(string propertyName, object value)
        {
            // The new group joins its own items with or and is also joined to the other groups
            // with or.
            ConditionGroup group = new ConditionGroup(true);
            group.Add(propertyName, value);
            groups.Add(group);
            return group;
        }

        /// <summary>
        /// 以or加入一组条件（如默认组的副本再加上一项）
        /// </summary>
        public void AddOrExpression(ConditionGroup group)
        {
            // The group is added as given and keeps its own connective, so a clone of the default
            // group stays and-joined inside.
            groups.Add(group);
        }

        /// <summary>
        /// 生成SQL条件（不含where）；没有条件时为空串
        /// </summary>
        internal string ToSql(EntityMap map)
        {
            // Empty groups are skipped. With the default group a = 1, b = 2 and an or group c = 3
            // the result is ((a = 1) and (b = 2)) or (c = 3).
            List<string> parts = groups.Select(g => g.ToSql(map)).Where(s => s.Length > 0).ToList();
            if (parts.Count == 1)
                return parts[0];
            return string.Join(" or ", parts.Select(s => "(" + s + ")"));
        }
    }
}
