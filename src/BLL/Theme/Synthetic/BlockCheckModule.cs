/*
 * Defines an analysis module registered under the key BlockCheck. Its two result categories and
 * its display text are bundled into a shared ModuleInfo, which the constructor hands to the base
 * class along with the results collection. Its execution step returns a new ResultUnit built with
 * no arguments.
 */
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Image = System.Drawing.Image;
using RNOP.Framework;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    public class BlockCheckModule : AbstractModule<AnalysisContext>
    {
        /// <summary>
        /// 结果分类
        /// </summary>
        public static string[] ResultCategories = new string[] { @"存在拥塞", @"不存在拥塞" };

        /// <summary>
        /// 模块信息
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo("BlockCheck", "拥塞情况检查", GroupName,
            Description, Icon, ResultCategories);

        /// <summary>
        /// 模块的索引
        /// </summary>
        public const string ModuleKey = @"BlockCheck";

        /// <summary>
        /// 模块显示名称
        /// </summary>
        public const string DisplayName = @"拥塞情况检查";

        /// <summary>
        /// 模块的分组
        /// </summary>
        public const string GroupName = @"性能分析";

        /// <summary>
        /// 模块的描述
        /// </summary>
        public const string Description =
            @"检查指定时间内指定网元是否有拥塞。";

        /// <summary>
        /// 模块的图标
        /// </summary>
        public const Image Icon = null;

        public BlockCheckModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {
        }

        /// <summary>
        /// 程序执行部分
        /// </summary>
        public override ResultUnit DoExecute()
        {
            ResultUnit resultUnit = new ResultUnit();
            return resultUnit;
        }
    }
}
