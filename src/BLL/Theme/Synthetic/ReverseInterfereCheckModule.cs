/*
 * Module for the reverse interference check that publishes its key, display names, two result
 * categories and a shared ModuleInfo, and passes them to the base module. Unlike HighRSSIModule,
 * it carries no ServiceImplementation attribute.
 */
using System.Drawing;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    /// <summary>
    /// 反向干扰检查模块
    /// </summary>
    public class ReverseInterfereCheckModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "ReverseInterfereCheck";
        public const string DisplayName = "反向干扰检查";
        public const string GroupName = "邻区优化";
        public const string Description = "检查指定时间内指定网元是否有反向干扰情况。";
        public const Image Icon = null;
        /// <summary>
        /// 反向干扰检查的结果描述
        /// </summary>
        public static string[] ResultCategories = {
            "存在反向干扰"
            ,"不存在反向干扰"
        };
        /// <summary>
        /// 模块信息
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, Icon
            , ResultCategories);

        public ReverseInterfereCheckModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {
        }
        /// <summary>
        /// 子类实现具体的分析逻辑
        /// </summary>
        /// <returns></returns>
        public override ResultUnit DoExecute()
        {
            // Builds a new ResultUnit and returns it without setting any content, description or
            // category.
            ResultUnit result = new ResultUnit();
            
            return result;
        }
    }
}
