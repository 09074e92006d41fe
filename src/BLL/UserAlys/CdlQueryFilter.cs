/*
 * Builds the text of one SQL condition on a CDL counter column. The condition comes either from an
 * operator with one or two values, or from a raw expression containing a table placeholder.
 * ToString(GetTableAlias) asks the caller's delegate for the counter's table alias, then uses the
 * expression path if an expression exists and the operator path otherwise. The operator path
 * writes the aliased field name and SQL operator, then WrapValue turns each value into a literal,
 * quoting and escaping it where needed. Interval operators produce two comparisons joined by
 * "and".
 */
using System;
using System.Text;

using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.DAL;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    public class CdlQueryFilter
    {
        private readonly CdlCounterDef _counterDef;
        private readonly ConditionOp _op;
        private readonly object _value;
        private readonly object _value2;
        /// <summary>
        /// Set only by the internal constructor; when non-null it takes precedence over the
        /// operator and values in ToString.
        /// </summary>
        private readonly string _expression;

        public CdlQueryFilter(string counterId,  ConditionOp op, object value)
        {
            _counterDef = CdlCounterDef.GetById(counterId);
    	    _op = op;
        	_value = value;
        }

        public CdlQueryFilter(string counterId,  ConditionOp op, object value1, object value2)
            : this(counterId, op, value1)
        {
        	// The upper bound, used only by interval operators; the chained constructor supplies
        	// the operator and lower bound.
        	_value2 = value2;
        }

        /// <summary>
        /// For raw expressions the operator keeps its default and both values stay null, so only
        /// the alias and the expression shape the text.
        /// </summary>
        internal CdlQueryFilter(string filterExpression, CdlCounterDef primaryCounterDef)
        {
            _counterDef=primaryCounterDef;
            _expression = filterExpression;
        }

        public CdlCounterDef CounterDef
        {
            get { return _counterDef; }
        }

        public ConditionOp Op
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

    	public string ToString(GetTableAlias aliasGetter)
    	{
    		// Without a counter definition no alias is requested, and the expression is rendered
    		// without a prefix.
    		var alias = _counterDef==null?null:aliasGetter(_counterDef);

        	string text;
    		if(_expression!=null) text = GetTextByExpression(alias);
    		else text = GetTextByCounterFilter(alias);
        	return text;
    	}

    	private string GetTextByExpression(string alias)
    	{
    		string text;
    		if (!string.IsNullOrEmpty(alias))
    		{
    			// Example: "$(table)DUR>0" with alias "c" becomes "c.DUR>0". Without an alias,
    			// String.Replace with a null replacement deletes the placeholder, giving "DUR>0".
    			text = _expression.Replace("$(table)", alias + ".");
    		}
    		else
    		{
    			text = _expression.Replace("$(table)",null );
    		}
    		return text;
    	}

    	private string GetTextByCounterFilter(string alias)
    	{
    		string text;
    		var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(alias)) sb.Append(alias+ ".");
            string fieldName = _counterDef.FieldName;

    	    sb.Append(fieldName);

            bool isIntervalFilter = false;

            switch (_op)
            {
                case ConditionOp.GreaterThan:
                    sb.Append(">");
                    break;
                case ConditionOp.GreaterOrEqualTo:
                    sb.Append(">=");
                    break;
                case ConditionOp.EqualTo:
                    sb.Append("=");
                    break;
                case ConditionOp.NotEqualTo:
                    sb.Append("<>");
                    break;
                case ConditionOp.LessOrEqualTo:
                    sb.Append("<=");
                    break;
                case ConditionOp.LessThan:
                    sb.Append("<");
                    break;
                case ConditionOp.In:
                    sb.Append(" IN ");
                    break;
                // Interval cases repeat the aliased field for the second comparison and leave {0}
                // and {1} for string.Format. Alias "t", field "DUR" and values 5 and 10 give
                // "t.DUR>=5 and t.DUR<=10".
                case ConditionOp.ClosedInterval:
                    sb.Append(">={0} and ");
                    if (!string.IsNullOrEmpty(alias)) sb.Append(alias + ".");
                    sb.Append(fieldName);
                    sb.Append( "<={1}");
                    isIntervalFilter = true;
                    break;
                case ConditionOp.OpenInterval:
                    sb.Append(">{0} and ");
                    if (!string.IsNullOrEmpty(alias)) sb.Append(alias + ".");
                    sb.Append(fieldName);
                    sb.Append( "<{1}");
                    isIntervalFilter = true;
                    break;
                case ConditionOp.OpenCloseInterval:
                    sb.Append(">{0} and ");
                    if (!string.IsNullOrEmpty(alias)) sb.Append(alias + ".");
                    sb.Append(fieldName);
                    sb.Append( "<={1}");
                    isIntervalFilter = true;
                    break;
                case ConditionOp.CloseOpenInterval:
                    sb.Append(">={0} and ");
                    if (!string.IsNullOrEmpty(alias)) sb.Append(alias + ".");
                    sb.Append(fieldName);
                    sb.Append( "<{1}");
                    isIntervalFilter = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (!isIntervalFilter)
            {
                // Single-value operators get the literal right after the operator. Example: alias
                // "t", field "NAME", EqualTo and "O'Neil" give "t.NAME='O''Neil'".
                var v1 = WrapValue(_value, _counterDef);
                sb.Append(v1);
                text = sb.ToString();
            }
            else
            {
                string v1 = WrapValue(_value, _counterDef);
                string v2 = WrapValue(_value2, _counterDef);

                text = string.Format(sb.ToString(), v1, v2);
            }
    		return text;
    	}

    	private static string WrapValue(object value, CdlCounterDef counterDef)
        {
            // A null value, or one whose text is empty, is rejected, so interval filters need both
            // bounds set.
            if (value==null ||string.IsNullOrEmpty(value.ToString())) throw new ArgumentNullException("value");

            string text = null;
            if (value is Array)
            {
                // Arrays become a parenthesised list for IN. Items are quoted according to the
                // column's type, not the element type.
                bool isText = IsDbTextType(counterDef.DbDataType);

                if (value is string[])
                {
                    var arr = value as string[];
                    text = BuildList(arr, isText);
                }
                else if (value is object[])
                {
                    var arr = value as object[];
                    text = BuildList(arr, isText);
                }
                else if (value is int[])
                {
                    var arr = value as int[];
                    text = BuildList(arr, isText);
                }
                else if (value is long[])
                {
                    var arr = value as long[];
                    text = BuildList(arr, isText);
                }
            }
            else if (value is DateTime)
            {
                var sqlHelper = ServiceLocator.GetInstance<IDatabase>().SqlHelper;
                // The date literal comes from the SqlHelper of the IDatabase resolved through
                // ServiceLocator.
                text = sqlHelper.GetDateTimeExpression((DateTime)value);
            }
            else if (value is string || IsDbTextType(counterDef.DbDataType))
            {
                text = "'" + value.ToString().Replace("'", "''") + "'";
            }
            else if (value is bool)
            {
                text = (bool)value ? "1" : "0";
            }
            else if (value.GetType().IsPrimitive)
            {
                text = value.ToString();
            }
            else
            {
                text = value.ToString();
            }
            return text;
        }

        private static string BuildList<T>(System.Collections.Generic.IEnumerable<T> arr, bool isString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var o in arr)
            {
                // Items whose text is empty are skipped; if every item is empty, the result is
                // "()".
                if (string.IsNullOrEmpty(o.ToString()))
                    continue;
                if (sb.Length > 0)
                    sb.Append(',');
                if (isString)
                {
                    // An empty quoted pair is appended and the escaped text inserted before its
                    // closing quote; {"a","o'b"} becomes ('a','o''b').
                    sb.Append("''");
                    sb.Insert(sb.Length - 1, o.ToString().Replace("'", "''"));
                }
                else
                {
                    sb.Append(o.ToString());
                }
            }
            sb.Insert(0, '(');
            sb.Append(')');
            return sb.ToString();
        }

        private static bool IsDbTextType(string dbTypeName)
        {
            // The check is a case-insensitive substring match, so names such as varchar or ntext
            // count as text.
            var type = dbTypeName.ToLower();
            var isText = type.Contains("char") || type.Contains("text");
            return isText;
        }

        public override string ToString()
        {
            // Shows only the field name and the first value in quotes, without alias or operator,
            // so it differs from the SQL of the aliased overload.
            return _counterDef.FieldName + "='" + _value + "'";
        }
    }
}
