/*
 * Lists the operators for work order query conditions. There are six single-value comparisons, In
 * for a set of values, Like for text, and four interval forms that each take two bounds.
 */
namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    /// <summary>
    /// 工单查询条件的运算符
    /// </summary>
    public enum OrderConditionOp
    {
        GreaterThan,
        GreaterOrEqualTo,
        EqualTo,
        NotEqualTo,
        LessOrEqualTo,
        LessThan,
        /// <summary>
        /// Takes a set of values rather than one.
        /// </summary>
        In,
        /// <summary>包含文本（like '%值%'）</summary>
        Like,
        /// <summary>闭区间[值1,值2]</summary>
        ClosedInterval,
        /// <summary>开区间(值1,值2)</summary>
        OpenInterval,
        /// <summary>左开右闭区间(值1,值2]</summary>
        OpenCloseInterval,
        /// <summary>左闭右开区间[值1,值2)</summary>
        CloseOpenInterval
    }
}
