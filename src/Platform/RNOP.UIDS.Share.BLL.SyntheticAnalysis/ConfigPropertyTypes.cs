namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 配置参数的输入类型（界面编辑参数用；参数值的类型由缺省值决定）。
    /// 各模块的写法不一，同一含义有多个名称。
    /// </summary>
    public enum ConfigPropertyTypes
    {
        Argument,
        Bool,
        Double,
        DoubleP,
        Enum,
        Float,
        FLOAT,
        FloatEx,
        FloatP,
        FloatWithRetriction,
        Int,
        Integer,
        integer,
        Number,
        number,
        Percent,
        percent,
        Percentage,
        SingleNumberInput,
        TypeNonNegativeFloat,
        TypeNonNegativeInt32,
        TypePositiveInt32,
        ValueCollection
    }
}
