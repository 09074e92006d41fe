/*
 * Describes a numeric bucket as up to two bound comparisons, a start item and an end item, each
 * pairing a GroupOperator with a float limit. A value falls inside the group only when both items
 * accept it. An item whose operator has no comparison, such as None, accepts everything, so a
 * one-sided range is built by leaving one item at None. ToString renders the active bounds as
 * comparison fragments, joined by " and " when both are active.
 */
using System;

namespace RNOP.UIDS.CDMA.BLL.GIS
{
    /// <summary>
    /// 用于分组条件的查询
    /// </summary>
    public class GroupCondition
    {
        /// <summary>
        /// 分组条件的起始操作符
        /// </summary>
        public GroupConditionItem StartOperator;
        /// <summary>
        /// 分组条件的截至操作符
        /// </summary>
        public GroupConditionItem EndOperator;

        /// <summary>
        /// Ordering key for the group; only the three-argument constructor sets it, otherwise it
        /// stays 0.
        /// </summary>
        public int Sequence = 0;

        /// <summary>
        /// csttor
        /// </summary>
        /// <param name="startOperator">起始操作符</param>
        /// <param name="endOperator">终止操作符</param>
        public GroupCondition(int sequence, GroupConditionItem startOperator, GroupConditionItem endOperator)
        {
            Sequence = sequence;
            StartOperator = startOperator;
            EndOperator = endOperator;
            // The check runs after the fields are assigned. For example, (None, 0) with (LessThan,
            // 10) passes, while two None items throw.
            if (StartOperator.BeUseful() == false && EndOperator.BeUseful() == false)
            {
                throw new Exception("构造一个GroupCondition至少需要一个有效的GroupConditionItem！");
            }
        }

        /// <summary>
        /// This constructor skips the validity check and leaves Sequence at 0. A group with two
        /// None items therefore accepts every value and renders as an empty string.
        /// </summary>
        public GroupCondition(GroupConditionItem startOperator, GroupConditionItem endOperator)
        {
            StartOperator = startOperator;
            EndOperator = endOperator;
        }

        /// <summary>
        /// 返回表达式
        /// </summary>
        /// <returns>description string</returns>
        public override string ToString()
        {
            // Example: start (>=, -90) and end (<, -80) give " >= -90 and  < -80". The compared
            // column is not part of the text, and float.ToString follows the current culture's
            // decimal separator.
            string strResult = StartOperator.ToString();
            if (StartOperator.BeUseful() && EndOperator.BeUseful())
            {
                strResult += " and ";
            }
            strResult += EndOperator.ToString();
            return strResult;
        }

        /// <summary>
        /// 判断某一个值是否落到分组内
        /// </summary>
        /// <param name="theValue">某一个值</param>
        /// <returns> 落入返回true, 反之为false</returns>
        public bool IsInGroupValue(float theValue)
        {
            // Example: with >= -90 and < -80, the value -85 is inside, but -80 is not because the
            // end bound is strict.
            return StartOperator.IsInGroupValue(theValue)
                && EndOperator.IsInGroupValue(theValue);
        }
    }

    /// <summary>
    /// 分组条件的项
    /// </summary>
    public class GroupConditionItem
    {
        public GroupOperator Operator;
        public float Value;

        public GroupConditionItem(GroupOperator gOperator, float gValue)
        {
            Operator = gOperator;
            Value = gValue;
        }

        /// <summary>
        /// 判断这个ConditionITem是否有效
        /// </summary>
        /// <returns>是否有效</returns>
        public bool BeUseful()
        {
            // Any operator other than None counts as useful, including values that the switches
            // below do not handle.
            return !(this.Operator == GroupOperator.None);
        }

        /// <summary>
        /// 获取SQL语句的形式
        /// </summary>
        /// <returns>description string</returns>
        public override string ToString()
        {
            string strResult = string.Empty;

            switch (this.Operator)
            {
                case GroupOperator.LessThan:
                    strResult = " < ";
                    break;
                case GroupOperator.LessThanAndEqual:
                    strResult = " <= ";
                    break;
                case GroupOperator.LargerThan:
                    strResult = " > ";
                    break;
                case GroupOperator.LargerThanAndEqual:
                    strResult = " >= ";
                    break;
            }

            // When the operator is unhandled, the text stays empty and the limit is left out too,
            // so the item renders as an empty string.
            if (strResult != string.Empty)
            {
                strResult += Value.ToString();
            }
            return strResult;
        }

        public bool IsInGroupValue(float theValue)
        {
            bool bResult = false;

            switch (this.Operator)
            {
                case GroupOperator.LessThan:
                    bResult = theValue < this.Value;
                    break;
                case GroupOperator.LessThanAndEqual:
                    bResult = theValue <= this.Value;
                    break;
                case GroupOperator.LargerThan:
                    bResult = theValue > this.Value;
                    break;
                case GroupOperator.LargerThanAndEqual:
                    bResult = theValue >= this.Value;
                    break;
                default:
                    // Operators without a comparison, such as None, never exclude a value.
                    bResult = true;
                    break;
            }

            return bResult;
        }
    }
}
