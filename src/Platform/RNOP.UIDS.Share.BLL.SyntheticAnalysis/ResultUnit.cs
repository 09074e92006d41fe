/*
 * Base result of a module run. It holds the producing module, the result number ModuleFlow checks
 * to decide whether to continue, an optional description and a report flag.
 */
namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 模块的执行结果
    /// </summary>
    public class ResultUnit
    {
        public ResultUnit()
        {
            // Both constructors pass through here, so every result appears in the report unless a
            // module clears the flag. With this constructor alone, ResultCategory stays 0.
            ShowInReport = true;
        }

        /// <param name="moduleInfo">产生结果的模块</param>
        /// <param name="resultCategory">结果编号：模块结果分类的序号，从1开始</param>
        public ResultUnit(ModuleInfo moduleInfo, int resultCategory)
            : this()
        {
            ModuleInfo = moduleInfo;
            ResultCategory = resultCategory;
        }

        /// <summary>产生结果的模块</summary>
        public ModuleInfo ModuleInfo { get; private set; }

        /// <summary>结果编号：模块结果分类的序号，从1开始</summary>
        public int ResultCategory { get; private set; }

        /// <summary>结果说明</summary>
        public string ResultDescription { get; set; }

        /// <summary>是否在分析报告中显示</summary>
        public bool ShowInReport { get; set; }
    }
}
