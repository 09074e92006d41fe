/*
 * Presentation styles for module results. Default is the first member, value 0, and is what
 * ModuleInfo uses when no style is passed.
 */
namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 模块结果在界面上的展现样式。各模块的写法不一，同一含义有多个名称。
    /// </summary>
    public enum ModuleVisualStyles
    {
        Default,
        Annular,
        ArrowChain,
        Both,
        ChartWithView,
        Gradient,
        Group2X2,
        GroupedColumn,
        NeedOverAllCaculating,
        NoStyled,
        Normal,
        OverviewAscending,
        pic,
        Picture,
        Pie,
        PieDiagram,
        Rectangle,
        Rounded,
        Table,
        ValuesNoZero,
        vsSimple
    }
}
