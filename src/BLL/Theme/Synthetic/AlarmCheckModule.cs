/*
 * Checks whether the filtered network elements raised alarms during the analysis time and reports
 * the result as one data-set result. It queries cell alarm details through AlarmCheckQuery and
 * adds the table only when it has rows. The result description tells whether alarms were found.
 */
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    /// <summary>
    /// 告警检查
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class AlarmCheckModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "AlarmCheck"; // 模块键名
        public const string DisplayName = "设备告警检查"; // 模块显示名
        public const string GroupName = "新掉话分析"; // 模块组名
        public const string Description = "检查指定时间内指定网元是否有告警发生。"; // 模块功能描述
        public const Image Icon = null; // 模块图片

        public static string[] ResultCategories = new string[] { "继续分析" };  // 结果分类
        /// <summary>
        /// ModuleInfo has one result category, and the single result unit built in DoExecute uses
        /// it.
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, null, ResultCategories, new Color[] { Color.Gray }, ModuleVisualStyles.Both, new byte[] { 1, 1, 1, 1 }, Color.White, Color.LightSteelBlue, Color.Black);



        public AlarmCheckModule(IResultsCollection results) : base(moduleInfo, results) { }

        public override ResultUnit DoExecute()
        {
            AlarmCheckQuery aqh = new AlarmCheckQuery(this.Context.ObjectFilter, this.Context.AnalysisTime);
            // The query shares this module's progress listener, so its progress shows under the
            // same job.
            aqh.JobProgressListener = this.JobProgressListener;
            this.JobProgressListener.ReportWorkProgress("准备告警信息查询", 2);
            MDataTable alarmTable = aqh.CellAlertInfo();
            System.Data.DataSet ds = new System.Data.DataSet();
            string rdesc;
            // A null table and an empty table are treated the same. Both give an empty data set
            // with the no-alarm description.
            if (alarmTable != null && alarmTable.Rows.Count > 0)
            {
                ds.Tables.Add(alarmTable);
                // The table is renamed only after it is added to the data set, and it is always at
                // index 0 because the set starts empty.
                ds.Tables[0].TableName = "告警详细信息";
                rdesc = "存在告警的小区明细：";
            }
            else
            {
                rdesc = "不存在告警";
            }
            DataSetResultUnit unit = new DataSetResultUnit(moduleInfo, 1, ds) { ResultDescription = rdesc };
            return unit;
        }
    }
}
