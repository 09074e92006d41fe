/*
 * Registers a synthetic-analysis module named "PCFSpeedHigh". It reads a threshold from
 * configuration, asks PCFSpeedHighAnalysis for results under the context's filter and time, and
 * wraps them in a key-value result unit. The static ModuleInfo, built from the constants above, is
 * handed to the base class by the constructor.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.BLL.Theme.PCFSpeedHigh;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using System.Drawing;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    /// <summary>
    /// PCF速率过高
    /// </summary>
    [Framework.Attributes.ServiceImplementation(typeof(IModule),Name="PCFSpeedHigh")]
    class PCFSpeedHighModule : AbstractModule<AnalysisContext>, IModule
    {
        /// <summary>
        /// 模块键
        /// </summary>
        public const string ModuleKey = "PCFSpeedHigh";
        /// <summary>
        /// 显示名
        /// </summary>
        public const string DisplayName = "PCF速率过高";
        /// <summary>
        /// 分类
        /// </summary>
        public const string GroupName = "数据速率分析";
        /// <summary>
        /// 说明
        /// </summary>
        public const string Description = "";
        /// <summary>
        /// 图标
        /// </summary>
        public const Image Icon = null;
        /// <summary>
        /// 结果列表
        /// </summary>
        public static string[] ResultCategories = new string[] { "PCF速率过高","PCF速率正常" };
        /// <summary>
        /// 模块
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey,DisplayName,GroupName,Description,Icon,ResultCategories);

        public PCFSpeedHighModule(IResultsCollection results):base(ModuleInfo, results)
        {
        }
            
        public override ResultUnit DoExecute()
        {
            // The configured value must be a number that parses under the current culture,
            // otherwise double.Parse throws.
            double pcfSpeedHighThreshold = double.Parse(Config.Get("PCFSpeedHighThreshold").ToString());
            Dictionary<string, double> result = PCFSpeedHighAnalysis.GetResult(JobProgressListener,Context.ObjectFilter,Context.AnalysisTime,pcfSpeedHighThreshold);
            // Any result yields category 1 with each key and value copied in; an empty result
            // yields category 2 with no content.
            if (result.Count > 0)
            {
                KeyValueResultUnit ret = new KeyValueResultUnit(ModuleInfo, 1);
                foreach (KeyValuePair<string,double> keyValuePair in result)
                {
                    ret.Content.Add(keyValuePair.Key,keyValuePair.Value);
                }
                return ret;
            }
            else
            {
                KeyValueResultUnit ret = new KeyValueResultUnit(ModuleInfo, 2);
                return ret;
            }
        }
    }
}
