/*
 * Wraps a double so it can be written back into formula text.
 */
using System.Globalization;

namespace Evaluator
{
    /// <summary>
    /// 表达式变量的值
    /// </summary>
    public class Variant
    {
        private readonly double _value;

        public Variant(double value)
        {
            _value = value;
        }

        /// <summary>
        /// 值的公式文本（不随区域设置变化）
        /// </summary>
        public override string ToString()
        {
            // The round-trip "R" format keeps every significant digit, and the invariant culture
            // always gives '.' as the decimal separator, so 0.1 is written as 0.1 in any locale.
            return _value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
