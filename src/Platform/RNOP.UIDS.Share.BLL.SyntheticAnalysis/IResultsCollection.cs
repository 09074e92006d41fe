using System.Collections.Generic;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 同一流程中已执行的模块及其结果
    /// </summary>
    public interface IResultsCollection
    {
        /// <summary>已执行的模块，按执行顺序</summary>
        IList<IModule> ExecutedModules { get; }

        /// <summary>已执行模块的结果</summary>
        ResultUnit this[IModule module] { get; }
    }
}
