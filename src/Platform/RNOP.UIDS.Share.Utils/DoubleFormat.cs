/*
 * Converts a column value to a double rounded to two decimals, or to null if it cannot be parsed.
 */
using System;
using System.Globalization;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.Share.Utils
{
    /// <summary>
    /// 数值列的格式化：保留两位小数
    /// </summary>
    public class DoubleFormat : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            double value;
            // Invariant culture is used both ways, so "3.14159" parses on any machine. A null
            // value becomes "" and gives null.
            if (!double.TryParse(Convert.ToString(identifiers[0], CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return null;
            // Math.Round rounds half to even by default: 0.125 becomes 0.12 and 0.375 becomes
            // 0.38. The result is a double, not formatted text.
            return Math.Round(value, 2);
        }
    }
}
