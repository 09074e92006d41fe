/*
 * Runs the traffic balance step of the call-drop analysis and packages its result for display.
 * DoExecute requires a data timestamp, reads the balance threshold from configuration, runs a
 * TrafficBalance analysis and wraps the returned tables in a DataSetResultUnit together with two
 * line chart descriptors keyed on s_hour. When the analysis returns tables, the first is renamed
 * and described by column descriptors and the first three are added to the result; otherwise the
 * result carries an empty data set and the description "无数据". The static ModuleInfo built from the
 * constants below is shared by the constructor and every result unit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model;
using RNOP.Framework.Attributes;
using System.Data;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;


namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    /// <summary>
    /// 话务均衡分析主模块
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class TrafficBalanceModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
    {
        #region 静态成员

        /// <summary>
        /// Also used as the service name in the registration attribute above, so the two cannot
        /// drift apart.
        /// </summary>
        public const string ModuleKey = "TrafficBalance";
        public const string DisplayName = "话务均衡";
        public const string GroupName = "新掉话分析";
        public const string Description = "话务均衡";
        public const Image Icon = null;

        /// <summary>
        /// Holds a single category, which is the only label this module's results can use.
        /// </summary>
        public static string[] ResultCategories = new string[]{
            "继续分析"
         };

        public static ModuleInfo moduleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName
                                           , Description, Icon
                                           , ResultCategories
                                           , new Color[] { Color.Gray, Color.Gray }
                                           , ModuleVisualStyles.PieDiagram
                                           , new byte[] { 1, 1, 1, 1 }
                                           , Color.White, Color.LightSteelBlue, Color.Black);

        #endregion

        #region 构造函数
        /// <summary>
        /// Passes the shared module description and the results collection to the base class, which
        /// supplies Context, Config and the progress listener used below.
        /// </summary>
        public TrafficBalanceModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }
        #endregion

        /// <summary>
        /// 执行分析的算法
        /// </summary>
        /// <returns></returns>
        public override ResultUnit DoExecute()
        {
            // The timestamp is used both by the analysis and in the chart titles, so the step
            // stops here without it.
            if (!Context.DataTimeStamp.HasValue)
                throw new Exception("话务平衡模块必须设置数据时间!");
            
            //分析业务逻辑
         
            TrafficBalance trafficBalance = new TrafficBalance(
                Context.ObjectFilter,
                Context.AnalysisTime,
                Context.DataTimeStamp.Value,
                float.Parse(Config.Get("TrafficEquilibriumThreshold").ToString())
                ) { JobProgressListener = JobProgressListener };
            // float.Parse above throws if the configured TrafficEquilibriumThreshold is not
            // numeric text in the current culture.
            DataTable[] dataTables = trafficBalance.DoAnalysis();

            var chartDescProperties = new List<string>();
            chartDescProperties.Add("业务信道话务量");
            List<ChartDescriptor> chartDescriptors = new List<ChartDescriptor>(2);
            // Both charts use the same traffic property and take their title from the short date
            // form of the timestamp.
            chartDescriptors.Add(new ChartDescriptor(Context.DataTimeStamp.Value.ToShortDateString() + "上榜小区话务量趋势图 ", ChartTypes.Line, "上榜小区话务量趋势图", "s_hour", chartDescProperties));

            chartDescriptors.Add(new ChartDescriptor(Context.DataTimeStamp.Value.ToShortDateString() + "邻近小区话务量趋势图 ", ChartTypes.Line, "邻近小区话务量趋势图", "s_hour", chartDescProperties));
            // This default result has no column descriptors and an empty data set; it is returned
            // as is when the analysis gives no tables.
            DataSetResultUnit ru = new DataSetResultUnit(moduleInfo, 1, new DataSet(), chartDescriptors);

            if (dataTables != null && dataTables.Length > 0)
            {
                // The dictionary key must equal the table name set on dataTables[0] below, since
                // the descriptors are matched to the table by that name.
                var columnDescriptors = new Dictionary<string, IList<ColumnDescriptor>>(1);
                columnDescriptors.Add("话务均衡", new List<ColumnDescriptor>(5));
                columnDescriptors["话务均衡"].Add(new ColumnDescriptor("源小区", ColumnDescriptor.ColumnValueCategories.BtsObject, "SECTOR"));

                columnDescriptors["话务均衡"].Add(new ColumnDescriptor("源小区话务量", ColumnDescriptor.ColumnValueCategories.TrafficQueryTime));
                columnDescriptors["话务均衡"].Add(new ColumnDescriptor("话务量1", ColumnDescriptor.ColumnValueCategories.TrafficQueryTime));
                columnDescriptors["话务均衡"].Add(new ColumnDescriptor("话务量2", ColumnDescriptor.ColumnValueCategories.TrafficQueryTime));
                columnDescriptors["话务均衡"].Add(new ColumnDescriptor("话务量3", ColumnDescriptor.ColumnValueCategories.TrafficQueryTime));

                dataTables[0].TableName = "话务均衡";

                // Rebuilt so the result also carries the column descriptors.
                ru = new DataSetResultUnit(moduleInfo, 1, new DataSet(),
                                           chartDescriptors, columnDescriptors);

                // When any tables come back, at least three are expected; only the first is
                // renamed and covered by the column descriptors, the other two are added with the
                // names they already have.
                ru.Content.Tables.Add(dataTables[0]);
                ru.Content.Tables.Add(dataTables[1]);
                ru.Content.Tables.Add(dataTables[2]);

                ru.ResultDescription = "话务均衡分析明细：";
            }
            else
            {
                ru.ResultDescription = "无数据";
            }
            return ru;
        }
    }

}
