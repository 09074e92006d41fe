/*
 * Base for module configurations whose parameters, defaults and input types come from a subclass's
 * descriptor list. The list is read once, on the first Get or SetValue, into two maps keyed by
 * parameter name: one for values and one for input types. SetValue turns text into the type of the
 * parameter's current value. When the input type is decimal, integer values are widened to double.
 * ModuleFlow uses SetValue to apply its text settings before a module runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 模块配置的基类：参数及其缺省值由子类描述，可按参数名取值和设置
    /// </summary>
    public abstract class AbstractConfig : IModuleConfig
    {
        /// <summary>
        /// Used only to name the configuration in the error for an unknown parameter.
        /// </summary>
        private readonly string _key;
        /// <summary>
        /// Null until Values first runs, so read it only through Values.
        /// </summary>
        private Dictionary<string, object> _values;
        /// <summary>
        /// Filled in the same loop as _values, so it has an entry for every key that _values has.
        /// </summary>
        private readonly Dictionary<string, ConfigPropertyTypes> _types = new Dictionary<string, ConfigPropertyTypes>();

        /// <param name="key">配置的键</param>
        protected AbstractConfig(string key)
            : this(key, null)
        {
        }

        /// <param name="key">配置的键</param>
        /// <param name="desc">配置的说明（界面显示用）</param>
        protected AbstractConfig(string key, string desc)
        {
            _key = key;
        }

        /// <summary>
        /// 返回配置参数的描述
        /// </summary>
        protected abstract IList<ConfigProperty> GetPropertyDescriptors();

        /// <summary>
        /// 参数的当前值，第一次使用时取参数描述中的缺省值
        /// </summary>
        private Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    // Called once per instance. If two descriptors share a key, the later one's
                    // default and type win, because the indexer overwrites.
                    foreach (ConfigProperty property in GetPropertyDescriptors())
                    {
                        _values[property.Key] = property.DefaultValue;
                        _types[property.Key] = property.PropertyType;
                    }
                }
                return _values;
            }
        }

        /// <summary>
        /// 取得参数的当前值：设置过的值，否则为缺省值
        /// </summary>
        public object Get(string key)
        {
            return Values[key];
        }

        /// <summary>
        /// 以文本设置参数的值：文本转换为缺省值的类型（枚举按名称），取值时拆箱转换仍然有效；
        /// 输入类型为小数（百分比、浮点数、数值）而缺省值为整数的参数转换为double
        /// </summary>
        public void SetValue(string key, string text)
        {
            object value;
            // Reading Values here also triggers the first load, which must happen before _types is
            // indexed below.
            if (!Values.TryGetValue(key, out value))
                throw new ArgumentException(string.Format("配置{0}没有参数{1}", _key, key));
            // The target type comes from the current value, not the first default. So the default
            // must be non-null, and after one decimal setting, later texts also convert to double.
            Type type = value.GetType();
            // Example: input type Percent with default 5 (int). The text "12.5" is converted as a
            // double to 12.5. With input type Int, the same text would have to convert to int and
            // fails.
            if (IsDecimal(_types[key]) && (type == typeof(int) || type == typeof(long) || type == typeof(short)))
                type = typeof(double);
            // Enum.Parse accepts member names (case-sensitive) or numeric text. The invariant
            // culture means "12.5" always uses a dot as the decimal separator, whatever the
            // machine culture.
            Values[key] = type.IsEnum
                ? Enum.Parse(type, text)
                : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True for fourteen fractional, numeric or percent input kinds. Integer, bool, enum and
        /// the other kinds return false and keep the value's own type.
        /// </summary>
        private static bool IsDecimal(ConfigPropertyTypes type)
        {
            switch (type)
            {
                case ConfigPropertyTypes.Double:
                case ConfigPropertyTypes.DoubleP:
                case ConfigPropertyTypes.Float:
                case ConfigPropertyTypes.FLOAT:
                case ConfigPropertyTypes.FloatEx:
                case ConfigPropertyTypes.FloatP:
                case ConfigPropertyTypes.FloatWithRetriction:
                case ConfigPropertyTypes.Number:
                case ConfigPropertyTypes.number:
                case ConfigPropertyTypes.Percent:
                case ConfigPropertyTypes.percent:
                case ConfigPropertyTypes.Percentage:
                case ConfigPropertyTypes.SingleNumberInput:
                case ConfigPropertyTypes.TypeNonNegativeFloat:
                    return true;
                default:
                    return false;
            }
        }
    }
}
