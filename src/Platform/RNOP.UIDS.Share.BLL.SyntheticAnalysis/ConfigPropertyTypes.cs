/*
 * Input kinds for configuration parameters. AbstractConfig.IsDecimal treats fourteen of them as
 * decimal, so an integer default under one of those is set as a double. The other kinds keep the
 * default's own type.
 */
namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 配置参数的输入类型（界面编辑参数用；--set 按它转换小数参数的值）。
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
