/*
 * Holds condition elements joined by one connective that is fixed at construction: and for
 * QueryCondition's default group, or for groups made by AddOrExpression. QueryCondition calls
 * ToSql on each group and joins the results.
 */
using System.Collections.Generic;
using System.Linq;
using RNOP.Framework;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 一组条件，各项以and（默认组及其副本）或or（AddOrExpression生成的组）连接
    /// </summary>
    public class ConditionGroup
    {
        private readonly bool isOr;
        private readonly List<ConditionElement> elements = new List<ConditionElement>();

        internal ConditionGroup(bool isOr)
        {
            this.isOr = isOr;
        }

        /// <summary>
        /// 加一项“属性等于值”的条件
        /// </summary>
        public void Add(string propertyName, object value)
        {
            elements.Add(new ConditionElement(propertyName, ConditionOp.Equal, value));
        }

        internal void Add(ConditionElement element)
        {
            elements.Add(element);
        }

        /// <summary>
        /// 复制本组：已有的条件项相同，之后各自添加
        /// </summary>
        public ConditionGroup Clone()
        {
            ConditionGroup group = new ConditionGroup(isOr);
            // Only the list is new; the elements themselves cannot change, so sharing them does
            // not tie the two groups together.
            group.elements.AddRange(elements);
            return group;
        }

        /// <summary>
        /// 生成SQL条件；没有条件项时为空串
        /// </summary>
        internal string ToSql(EntityMap map)
        {
            // Empty fragments are dropped. A single part is returned bare; otherwise each part is
            // parenthesised, so a = 1 and b = 2 becomes (a = 1) and (b = 2). With no parts the
            // result is an empty string.
            List<string> parts = elements.Select(e => e.ToSql(map)).Where(s => s.Length > 0).ToList();
            if (parts.Count == 1)
                return parts[0];
            return string.Join(isOr ? " or " : " and ", parts.Select(s => "(" + s + ")"));
        }
    }
}
