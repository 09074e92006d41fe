using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 综合分析模块：由流程设置上下文、配置和进度监听器后执行
    /// </summary>
    public interface IModule : IWorkComponent
    {
        /// <summary>模块信息</summary>
        ModuleInfo Info { get; }

        /// <summary>模块执行的上下文，同一流程的模块共用一个上下文对象</summary>
        object Context { get; set; }

        /// <summary>模块的配置，模块没有配置时为null</summary>
        IModuleConfig Config { get; set; }

        /// <summary>
        /// 执行模块，返回结果
        /// </summary>
        ResultUnit DoExecute();
    }
}
