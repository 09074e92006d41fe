namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 列值转为属性值的方法
    /// </summary>
    public enum ConvertMethods
    {
        /// <summary>按属性类型转换</summary>
        None,
        /// <summary>整数转为布尔值，非0为true</summary>
        IntToBool,
        /// <summary>数值转为布尔值，非0为true</summary>
        Num2Bool,
        /// <summary>以0/1表示的布尔列转为布尔值</summary>
        BoolIntToBool,
        /// <summary>布尔列（库中以数值保存）转为布尔值</summary>
        Boolean
    }
}
