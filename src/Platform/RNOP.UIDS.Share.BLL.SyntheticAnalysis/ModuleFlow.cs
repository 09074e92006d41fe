/*
 * Runs a sequence of analysis modules against one shared context. SetConfigValue records text
 * parameters per module key. Execute first resolves every module by key from ServiceLocator,
 * passing it the flow's ResultsCollection, and gives each its configuration, context and listener.
 * Only then does it run the modules in order. Because everything is built first, an unknown
 * parameter or a missing configuration type fails before any module executes. Each result is
 * recorded before the stop check, so the module that ends the flow still has its result kept.
 */
using System;
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 模块流程：在同一个上下文对象上按顺序执行模块（按注册名取得），
    /// 模块的结果分类为“继续”（编号1，编号0也算作1）时才执行下一个模块
    /// </summary>
    public class ModuleFlow : IWorkComponent
    {
        /// <summary>
        /// Modules run in this order, and SetConfigValue accepts only keys in this list.
        /// </summary>
        private readonly IList<string> _moduleKeys;
        /// <summary>
        /// Maps module key to parameter name to raw text. The text is converted only when Execute
        /// builds the configuration.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _configValues =
            new Dictionary<string, Dictionary<string, string>>();
        private IJobProgressListener _progressListener;

        /// <param name="moduleKeys">按执行顺序排列的模块注册名</param>
        public ModuleFlow(IList<string> moduleKeys)
        {
            _moduleKeys = moduleKeys;
            Results = new ResultsCollection();
        }

        /// <summary>已执行的模块及其结果</summary>
        public ResultsCollection Results { get; private set; }

        /// <summary>进度监听器，未设置时使用注册的监听器</summary>
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        /// <summary>
        /// 设置流程中一个模块的配置参数，文本在执行时按参数缺省值的类型转换
        /// </summary>
        public void SetConfigValue(string moduleKey, string key, string text)
        {
            if (!_moduleKeys.Contains(moduleKey))
                throw new ArgumentException("流程中没有模块" + moduleKey);
            Dictionary<string, string> values;
            if (!_configValues.TryGetValue(moduleKey, out values))
                _configValues[moduleKey] = values = new Dictionary<string, string>();
            // A later value for the same module and parameter replaces the earlier one.
            values[key] = text;
        }

        /// <summary>
        /// 执行流程：先建好全部模块及其配置，再依次执行，遇到不是“继续”的结果分类即停止
        /// </summary>
        /// <param name="context">各模块共用的上下文</param>
        /// <returns>已执行的模块及其结果</returns>
        public ResultsCollection Execute(AbstractContext context)
        {
            List<IModule> modules = new List<IModule>();
            foreach (string key in _moduleKeys)
            {
                IModule module = ServiceLocator.GetInstance<IModule>(key, Results);
                module.Config = CreateConfig(key);
                module.Context = context;
                // The raw field is passed, so when no listener was set each module gets null and
                // falls back to the registered listener itself.
                module.JobProgressListener = _progressListener;
                modules.Add(module);
            }
            for (int i = 0; i < modules.Count; i++)
            {
                // The percent is the share of modules already finished. With 4 modules this
                // reports 0, 25, 50 and 75; 100 is not reported here.
                JobProgressListener.ReportWorkProgress(modules[i].Info.DisplayName, i * 100 / modules.Count);
                ResultUnit result = modules[i].DoExecute();
                Results.Add(modules[i], result);
                // Example: results 0 and 1 continue, and 2 or higher stops. A negative number is
                // raised to 1 by GetCategory and also continues.
                if (GetCategory(result) != AbstractModule<AbstractContext>.COMMAND_CONTINUE)
                    break;
            }
            // Results is the same instance on every call, so a second Execute on one flow appends
            // its modules after the first run's.
            return Results;
        }

        /// <summary>
        /// 结果分类的编号（从1开始）：有的模块以0表示第一个分类，按1计
        /// </summary>
        public static int GetCategory(ResultUnit result)
        {
            return Math.Max(result.ResultCategory, 1);
        }

        /// <summary>
        /// 建立按模块注册名注册的配置并设置参数；模块没有配置时返回null
        /// </summary>
        private IModuleConfig CreateConfig(string moduleKey)
        {
            Dictionary<string, string> values;
            _configValues.TryGetValue(moduleKey, out values);
            Type type = ServiceLocator.GetImplementation(typeof(IModuleConfig), moduleKey);
            if (type == null)
            {
                // Values given for a module that has no registered configuration type raise an
                // error rather than being ignored.
                if (values != null)
                    throw new ArgumentException("模块" + moduleKey + "没有配置参数");
                return null;
            }
            // The registered type needs a public parameterless constructor.
            IModuleConfig config = (IModuleConfig)Activator.CreateInstance(type);
            if (values != null)
            {
                foreach (KeyValuePair<string, string> value in values)
                    config.SetValue(value.Key, value.Value);
            }
            return config;
        }
    }
}
