/*
 * Defines a synthetic-analysis module registered under the key HandoverFailure in the 性能分析 group.
 * The constructor hands the static ModuleInfo and the results collection to the base class, and
 * DoExecute returns an empty ResultUnit without reading the analysis context.
 */
using Ralvitor.RNOP.Common.Jobs;

using RNOP.Framework.Attributes;

using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.DAL.Share;



#region imported namespaces.
#endregion

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    /// <summary>
    /// 切换失败分析
    /// 分析切换问题
    /// </summary>
    class HandoverFailureModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
    {
        public const string ModuleKey = "HandoverFailure";
        public const string DisplayName = "切换失败分析";
        public const string GroupName = "性能分析";
        public const string Discription = "分析切换问题";

        /// <summary>
        /// Static, so every instance passes the same ModuleInfo to the base constructor; the last
        /// argument is null.
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Discription, null);

        public HandoverFailureModule(IResultsCollection results)
            : base(ModuleInfo, results)
        { }

        public override ResultUnit DoExecute()
        { 
            // Nothing is added to the unit, so each run yields an empty result.
            ResultUnit result = new ResultUnit();

            return result;
        }
    }
}
