/*
 * Base for analysis modules run by ModuleFlow. It keeps the module info and the shared results of
 * earlier modules. It also carries the context, configuration and progress listener that the flow
 * assigns before calling DoExecute. The typed Context is also exposed through the untyped
 * IModule.Context, so the flow can hand one shared context to every module.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 综合分析模块的基类
    /// </summary>
    /// <typeparam name="TContext">模块执行的上下文类型</typeparam>
    public abstract class AbstractModule<TContext> : IModule where TContext : AbstractContext
    {
        /// <summary>
        /// 继续执行的结果分类编号（结果分类从1开始编号）
        /// </summary>
        public const int COMMAND_CONTINUE = 1;

        private IJobProgressListener _progressListener;

        /// <summary>
        /// 初始化模块
        /// </summary>
        /// <param name="info">模块信息</param>
        /// <param name="resultsCollection">同一流程中已执行模块的结果</param>
        protected AbstractModule(ModuleInfo info, IResultsCollection resultsCollection)
        {
            Info = info;
            ResultsCollection = resultsCollection;
        }

        /// <summary>模块信息</summary>
        public ModuleInfo Info { get; private set; }

        /// <summary>同一流程中已执行模块的结果</summary>
        public IResultsCollection ResultsCollection { get; private set; }

        /// <summary>模块执行的上下文</summary>
        public TContext Context { get; set; }

        /// <summary>模块的配置</summary>
        public IModuleConfig Config { get; set; }

        /// <summary>进度监听器，未设置时使用注册的监听器</summary>
        public IJobProgressListener JobProgressListener
        {
            // Resolved again on every read while unset. A null assigned by ModuleFlow therefore
            // falls back to the registered listener.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        object IModule.Context
        {
            get { return Context; }
            // The cast throws InvalidCastException if the context is not a TContext. Every module
            // in a flow must accept the context type passed to Execute.
            set { Context = (TContext)value; }
        }

        /// <summary>
        /// 执行模块，返回结果
        /// </summary>
        public abstract ResultUnit DoExecute();
    }
}
