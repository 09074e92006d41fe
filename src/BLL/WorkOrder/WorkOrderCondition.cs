/*
 * Represents one filter condition for work-order queries and renders it as SQL text through
 * ToString. A condition is either a prebuilt filter string, which is returned unchanged, or a
 * column, an operator and one or two values. GetTextByCounterFilter picks an operator template,
 * and WrapValue turns each value into a literal by quoting and escaping strings, listing arrays in
 * parentheses and asking the registered database for date syntax. Range operators need both
 * values, and a missing or empty value raises ArgumentNullException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.DAL;
using RNOP.Framework;
namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    public class WorkOrderCondition
    {
        private readonly string _column;
        private readonly OrderConditionOp _op;
        private readonly object _value;
        private readonly object _value2;
        private readonly string _strFilter;
        public WorkOrderCondition(string column, OrderConditionOp op, object value)
        {
            _column = column;
            _value = value;
            _op = op;
        }
        /// <summary>
        /// Range operators read value2 as the upper bound; other operators ignore it.
        /// </summary>
        public WorkOrderCondition(string column, OrderConditionOp op, object value, object value2)
            : this(column, op, value)
        {
        
            _value2 = value2;
        }
        /// <summary>
        /// A condition built this way leaves column, operator and values unset, and ToString
        /// returns the string as given.
        /// </summary>
        public WorkOrderCondition(string strFilter)  
        {
            _strFilter = strFilter;
        }
        /// <summary>
        /// 字符串表达方式
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (_strFilter != null) return _strFilter;
            return GetTextByCounterFilter();
        }
        private string GetTextByCounterFilter()
        {
            string filter;
            StringBuilder sb = new StringBuilder();
            sb.Append(_column);
            bool isRange = false;
            bool isLike = false;
            switch (_op)
            {
                case OrderConditionOp.GreaterThan:
                    sb.Append(">");
                    break;
                case OrderConditionOp.GreaterOrEqualTo:
                    sb.Append(">=");
                    break;
                case OrderConditionOp.EqualTo:
                    sb.Append("=");
                    break;
                case OrderConditionOp.NotEqualTo:
                    sb.Append("<>");
                    break;
                case OrderConditionOp.LessOrEqualTo:
                    sb.Append("<=");
                    break;
                case OrderConditionOp.LessThan:
                    sb.Append("<");
                    break;
                case OrderConditionOp.In:
                    sb.Append(" IN ");
                    break;
                case OrderConditionOp.Like:
                    // The Like template supplies its own quotes and wildcards, so a string value
                    // is only escaped, not wrapped: "ab" on name gives name LIKE '%ab%'.
                    sb.Append(" LIKE '%{0}%'");//混合对象'Obj%'
                    isLike = true;
                    break;
                case OrderConditionOp.ClosedInterval://闭区间
                    // Range templates repeat the column and leave {0} and {1} for the bounds;
                    // ClosedInterval with 1 and 5 on col gives col>=1 and col<=5.
                    sb.Append(">={0} and ");
                    sb.Append(_column);
                    sb.Append("<={1}");
                    isRange = true;
                    break;
                case OrderConditionOp.OpenInterval://开区间
                    sb.Append(">{0} and ");
                    sb.Append(_column);
                    sb.Append("<{1}");
                    isRange = true;
                    break;
                case OrderConditionOp.OpenCloseInterval://开闭区间
                    sb.Append(">{0} and ");
                    sb.Append(_column);
                    sb.Append("<={1}");
                    isRange = true;
                    break;
                case OrderConditionOp.CloseOpenInterval://闭开区间
                    sb.Append(">={0} and ");
                    sb.Append(_column);
                    sb.Append("<{1}");
                    isRange = true;
                    break;
                default:
                    // Any operator not listed here throws ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException();
            }
            if (!isRange)
            {
                
                
                if (isLike)
                {
                    string val = _value is string ? ((string)_value).Replace("'", "''") : WrapValue(_value);
                    filter = string.Format(sb.ToString(),val);
                }
                else
                {
                    // Plain comparisons append the literal directly: EqualTo with "done" on state
                    // gives state='done', and In with int[]{1,2} gives state IN (1,2).
                    string val = WrapValue(_value);
                    sb.Append(val);
                    filter = sb.ToString();
                }
            }
                
            else
            {
                string val1 = WrapValue(_value);
                string val2 = WrapValue(_value2);
                filter = string.Format(sb.ToString(), val1 , val2);
            }
            return filter;
        }
        private static string WrapValue(object value)
        {
            // Null, or a value whose text is empty, is rejected here before any formatting.
            if (value == null || string.IsNullOrEmpty(value.ToString())) throw new ArgumentNullException("value");
            string val = null;
            // Arrays of int, long, string or object become a parenthesised list; an array of any
            // other element type leaves val null.
            if (value is Array)
            {
                
                if (value is int[])
                {
                    int[] arr = value as int[];
                    val = BuildList(arr, false);
                }
                else if (value is long[])
                {
                    long[] arr = value as long[];
                    val = BuildList(arr, false);
                }
                else if (value is string[])
                {
                    string[] arr = value as string[];
                    val = BuildList(arr, true);
                }
                else if (value is object[])
                {
                    object[] arr = value as object[];
                    val = BuildList(arr, true);
                }
            }
            else if (value is DateTime)
            {
                // Date literal syntax comes from the SqlHelper of the IDatabase resolved through
                // ServiceLocator, so it follows the configured database.
                var db = ServiceLocator.GetInstance<IDatabase>();
                val = db.SqlHelper.GetDateTimeExpression((DateTime)value);
            }
            else if (value is string)
            {
                val = string.Concat("'", value.ToString().Replace("'", "''"), "'");
            }
            else if (value is bool)
            {
                // Booleans render as 1 or 0.
                val = (bool)value ? "1" : "0";
            }
            else if (value.GetType().IsPrimitive)
            {
                val = value.ToString();
            }
            else
            {
                val = value.ToString();
            }
            return val;
        }
        /// <summary>
        /// Items whose text is empty are skipped. String items are quoted with inner quotes
        /// doubled, so {"a","O'K"} gives ('a','O''K'), and an empty input gives ().
        /// </summary>
        private static string BuildList<T>(IEnumerable<T> arr, bool isString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in arr)
            {
                if (!string.IsNullOrEmpty(item.ToString()))
                {
                    if (sb.Length > 0) sb.Append(',');
                    if (isString)
                    {
                        // Appends an empty quote pair, then inserts the escaped text just before
                        // its closing quote.
                        sb.Append("''");
                        sb.Insert(sb.Length-1,item.ToString().Replace("'", "''"));
                    }
                    else
                    {
                        sb.Append(item.ToString());
                    }
                }
            }
            sb.Insert(0, '(');
            sb.Append(')');
            return sb.ToString();
        }
        public string ColumnName
        {
            get { return _column; }
        }
        public OrderConditionOp ConditionOp
        {
            get { return _op; }
        }
        public object Value
        {
            get { return _value; }
        }
        public object Value2
        {
            get { return _value2; }
        }
        public string StrFilter
        {
            get { return _strFilter; }
        }
    }
}
