/*
 * Declares the traffic-channel load analysis module and its metadata. DoExecute returns a new
 * ResultUnit without filling in any content.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.Utils;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    /// <summary>
    /// The class has no access modifier, so it is internal. It has no ServiceImplementation
    /// attribute, so it is not registered by key the way the attributed modules are.
    /// </summary>
    class TrafficChannelLoadModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "TrafficChannelLoad"; // 模块键名
        public const string DisplayName = "业务信道负荷分析"; // 模块显示名
        public const string GroupName = "性能分析"; // 模块组名

        public const string Description = @""; // 模块功能描述

        /// <summary>
        /// The static ModuleInfo field is initialised before any instance is built, so the base
        /// constructor receives it even though it is declared below.
        /// </summary>
        public TrafficChannelLoadModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {
        }

        public override ResultUnit DoExecute()
        {
            ResultUnit unit = new ResultUnit();

            return unit;

        }

        /// <summary>
        /// The module info object.
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, null);
    }
}
