/*
 * Result number for modules whose only result is a table. Grid equals 1, the same as
 * COMMAND_CONTINUE, so such a result lets ModuleFlow go on to the next module.
 */
namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 以表格展现结果、只有一个结果分类的模块所用的结果编号
    /// </summary>
    public enum GridPaneCategories
    {
        Grid = 1
    }
}
