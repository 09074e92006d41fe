/*
 * Lists the comparison operators for query conditions, with alias spellings that share the value
 * of their main member.
 */
namespace RNOP.Framework
{
    /// <summary>
    /// 条件运算符（实体查询条件QueryCondition和CDL查询条件共用）。
    /// 同一含义的不同写法取同一个值。
    /// </summary>
    public enum ConditionOp
    {
        /// <summary>等于</summary>
        Equal,
        /// <summary>
        /// Because aliases share a value, Enum.Parse on any spelling gives Equal, while ToString on
        /// that value may return any one of the names that have it.
        /// </summary>
        EqualTo = Equal,
        EQUAL = Equal,
        Equals = Equal,
        EQ = Equal,
        Eq = Equal,

        /// <summary>不等于</summary>
        NotEqual,
        /// <summary>
        /// An implicit value is the previous member's value plus one; Eq equals Equal (0), so
        /// NotEqual is 1. Adding a member with a new value anywhere above would shift every later
        /// value.
        /// </summary>
        NotEqualTo = NotEqual,

        /// <summary>大于</summary>
        GreaterThan,
        Greater = GreaterThan,

        /// <summary>大于等于</summary>
        GreaterOrEqualTo,
        GreaterOrEqual = GreaterOrEqualTo,
        GreaterEqual = GreaterOrEqualTo,
        GreatEqual = GreaterOrEqualTo,
        Geq = GreaterOrEqualTo,

        /// <summary>小于</summary>
        LessThan,
        Less = LessThan,
        LESS = LessThan,

        /// <summary>小于等于</summary>
        LessOrEqualTo,
        LessOrEqual = LessOrEqualTo,

        /// <summary>在值的集合中</summary>
        In,
        IN = In,

        /// <summary>不为空（不用值）</summary>
        NotNull,
        /// <summary>
        /// NotNull is 7, so Contain through OpenCloseInterval take the values 8 to 13 in
        /// declaration order.
        /// </summary>
        IS_NOT_NULL = NotNull,

        /// <summary>包含文本（like '%值%'）</summary>
        Contain,

        /// <summary>以$分隔的整数列表（如$1$5$）中含有值（值的形式为$5$）</summary>
        IntInCfcList,

        /// <summary>闭区间[值1,值2]</summary>
        ClosedInterval,

        /// <summary>开区间(值1,值2)</summary>
        OpenInterval,

        /// <summary>左闭右开区间[值1,值2)</summary>
        CloseOpenInterval,

        /// <summary>左开右闭区间(值1,值2]</summary>
        OpenCloseInterval
    }
}
