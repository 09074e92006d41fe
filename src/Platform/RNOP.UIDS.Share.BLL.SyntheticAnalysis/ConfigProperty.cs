namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 配置参数的描述：参数名和缺省值，其余各项供界面编辑参数时使用
    /// </summary>
    public class ConfigProperty
    {
        /// <param name="key">参数名</param>
        /// <param name="displayName">显示名</param>
        /// <param name="description">说明</param>
        /// <param name="propertyType">输入类型</param>
        /// <param name="readOnly">是否只读</param>
        /// <param name="defaultValue">缺省值，其类型即参数值的类型</param>
        public ConfigProperty(string key, string displayName, string description,
            ConfigPropertyTypes propertyType, bool readOnly, object defaultValue)
            : this(key, displayName, description, propertyType, readOnly, null, defaultValue)
        {
        }

        /// <param name="key">参数名</param>
        /// <param name="displayName">显示名</param>
        /// <param name="description">说明</param>
        /// <param name="propertyType">输入类型</param>
        /// <param name="readOnly">是否只读</param>
        /// <param name="values">可选的值</param>
        /// <param name="defaultValue">缺省值，其类型即参数值的类型</param>
        public ConfigProperty(string key, string displayName, string description,
            ConfigPropertyTypes propertyType, bool readOnly, string[] values, object defaultValue)
        {
            Key = key;
            PropertyType = propertyType;
            DefaultValue = defaultValue;
        }

        /// <summary>参数的输入类型</summary>
        public ConfigPropertyTypes PropertyType { get; private set; }

        /// <summary>参数名</summary>
        public string Key { get; private set; }

        /// <summary>缺省值</summary>
        public object DefaultValue { get; private set; }
    }
}
