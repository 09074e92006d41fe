/*
 * Records executed modules in run order, together with each module's result. ModuleFlow adds each
 * module right after it runs, and every module in the flow receives this same instance to read
 * earlier results.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 同一流程中已执行的模块及其结果，模块执行后由流程加入
    /// </summary>
    public class ResultsCollection : IResultsCollection
    {
        private readonly List<IModule> _executedModules = new List<IModule>();
        private readonly Dictionary<IModule, ResultUnit> _results = new Dictionary<IModule, ResultUnit>();

        /// <summary>已执行的模块，按执行顺序</summary>
        public IList<IModule> ExecutedModules
        {
            get { return _executedModules; }
        }

        /// <summary>已执行模块的结果</summary>
        public ResultUnit this[IModule module]
        {
            // Throws KeyNotFoundException for a module that has not been added, so check
            // ExecutedModules first.
            get { return _results[module]; }
        }

        /// <summary>
        /// 加入执行完的模块及其结果
        /// </summary>
        public void Add(IModule module, ResultUnit result)
        {
            _executedModules.Add(module);
            // A module instance can be added only once; Dictionary.Add throws ArgumentException on
            // a repeat.
            _results.Add(module, result);
        }
    }
}
