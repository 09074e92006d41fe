/*
 * Runs the neighbouring-site alarm check for the context's object filter and analysis time, and is
 * registered as an IModule under ModuleKey. DoExecute first builds an AdjAlarmCheckConfig from
 * module configuration, then passes it with the filter and time to AdjAlarmCheckQuery, and wraps
 * any rows returned in a DataSetResultUnit. The result always carries category 1 ("继续分析"), found
 * alarms or not. Only the description and whether the dataset holds a table differ.
 */
using System;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    using System.Data;
    using System.Drawing;

    using Ralvitor.RNOP.Common.Jobs;

    using RNOP.Framework.Attributes;
    using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjAlarmCheck;
    using RNOP.UIDS.CDMA.DAL.Theme;
    using RNOP.UIDS.CustomObjects;
    using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
    /// <summary>
    /// The adj alarm check module.
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = AdjAlarmCheckModule.ModuleKey)]
    public class AdjAlarmCheckModule : AbstractModule<AnalysisContext>, IModule
    {
        /// <summary>
        /// The module key.
        /// </summary>
        public const string ModuleKey = "AdjAlarmCheck";

        /// <summary>
        /// The display name.
        /// </summary>
        public const string DisplayName = "邻站设备告警检查";

        /// <summary>
        /// The group name.
        /// </summary>
        public const string GroupName = "新掉话分析";

        /// <summary>
        /// The description.
        /// </summary>
        public const string Description = "检查指定时间内指定网元的邻站是否有告警发生。";

        /// <summary>
        /// The icon.
        /// </summary>
        public const Image Icon = null;

        /// <summary>
        /// The result categories.
        /// </summary>
        public static string[] ResultCategories = new[] { "继续分析" };

        /// <summary>
        /// The module information.
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(
            ModuleKey, 
            DisplayName, 
            GroupName, 
            Description, 
            Icon, 
            ResultCategories, 
            new[] { Color.Gray }, 
            ModuleVisualStyles.pic, 
            new byte[] { 1, 1, 1, 1 }, 
            Color.White, 
            Color.LightSteelBlue, 
            Color.Black);

        /// <summary>
        /// Every instance shares the static moduleInfo, so display metadata is fixed per class
        /// rather than per run.
        /// </summary>
        public AdjAlarmCheckModule(IResultsCollection results) : base(moduleInfo, results)
        {
        }

        /// <summary>
        /// The do execute.
        /// </summary>
        /// <returns>
        /// The result unit.
        /// </returns>
        public override ResultUnit DoExecute()
        {
            // The config has to exist before the query is built, because the query's constructor
            // takes it.
            AdjAlarmCheckConfig cfg = this.GetConfigObjectFromContext();

            this.JobProgressListener.ReportWorkProgress("准备告警信息查询", 2);

            // The query is given the module's progress listener so it can report its own progress
            // through the same job.
            AdjAlarmCheckQuery query = new AdjAlarmCheckQuery(this.Context.ObjectFilter, this.Context.AnalysisTime, cfg)
                                           {
                                               JobProgressListener = this.JobProgressListener
                                           };
            MDataTable dtS = query.CellExistAlertInfo();

            DataSet ds = new DataSet();
            // A null or empty query result leaves the DataSet with no tables, but the result unit
            // still gets a non-null DataSet.
            if (dtS != null && dtS.Rows.Count > 0)
            {
                ds.Tables.Add(dtS);
                // Index 0 is dtS here because ds was created empty just above.
                ds.Tables[0].TableName = "告警详细信息";
            }

            // This repeats the null-or-empty test, so the description always agrees with whether
            // the detail table was attached.
            string msg = dtS != null && dtS.Rows.Count > 0 ? "存在告警的小区明细：" : "不存在告警";

            return new DataSetResultUnit(moduleInfo, 1, ds) { ResultDescription = msg };
        }

        private AdjAlarmCheckConfig GetConfigObjectFromContext()
        {
            AdjAlarmCheckConfig cfg = new AdjAlarmCheckConfig();
            // The value goes through ToString and then Convert.ToInt32. A non-integer string
            // throws FormatException, and a null from Get throws at ToString.
            cfg.AdjAlarmCheckSpace = Convert.ToInt32(this.Config.Get("AdjAlarmCheckSpaceThreshold").ToString());
            return cfg;
        }
    }
}
