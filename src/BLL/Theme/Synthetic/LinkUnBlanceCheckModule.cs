/*
 * Declares the link-balance check module with its key, display texts and two result categories.
 * Its metadata uses the short ModuleInfo constructor, which passes no colors, style or borders.
 * DoExecute returns a ResultUnit built with the parameterless constructor, so the unit carries
 * neither this module's metadata nor any table.
 */
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    public class LinkUnBlanceCheckModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
    {
        public const string ModuleKey = "LinkUnBlanceCheck";
        public const string DisplayName = "链路平衡检查";
        public const string GroupName = "性能分析";
        public const string Description = "检查指定时间内指定网元是否有前反向链路不平衡情况。";
        public const Image Icon = null;

        static public string[] ResultCategories = new[]
                                          	{
                                          		"存在链路不平衡情况",
                                          		"不存在链路不平衡情况"
                                          	};

        public static ModuleInfo ModuleInfo = new ModuleInfo(
            ModuleKey,
            DisplayName,
            GroupName,
            Description,
            Icon,
            ResultCategories);

        public LinkUnBlanceCheckModule(IResultsCollection results)
            : base(ModuleInfo, results)
		{

		}

        /// <summary>
        /// No data source is queried here; the result is produced without reading the context.
        /// </summary>
        public override ResultUnit DoExecute()
        {
            ResultUnit unit = new ResultUnit();
            return unit;
            
        }


    }
}
