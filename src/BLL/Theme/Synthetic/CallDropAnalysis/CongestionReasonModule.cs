/*
 * A workflow step that must directly follow the congestion TopN module. It takes the first table
 * of that module's result and runs CongestionReason over it for the context's filter and time. It
 * returns the analysis with column descriptors and a pie chart descriptor. It throws if no module
 * has run yet or if the last executed one is not CongestionTopN.
 */
using System;
using System.Data;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class CongestionReasonModule : AbstractModule<AnalysisContext>, IModule
    {
        #region IModuleInfo 属性描述

        public const String ModuleKey = "CongestionReason";

        public const String DisplayName = "拥塞成因分析";

        public const string GroupName = "新掉话分析";

        public const String Description = "拥塞成因分析";

        public const Image Icon = null;

        public static string[] ResultCategories = new String[] { "继续分析" };

        public static ModuleInfo moduleInfo = new ModuleInfo(
            ModuleKey, DisplayName, GroupName, Description, Icon,
            ResultCategories,
            new Color[] { Color.Gray, Color.Gray },
            ModuleVisualStyles.Rectangle, new byte[] { 1, 1, 1, 1 }, Color.White, Color.LightSteelBlue, Color.Black
            );

        #endregion

        public CongestionReasonModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        public override ResultUnit DoExecute()
        {
            //获取上一结果
            IModule lastmodule = ResultsCollection.ExecutedModules.Count > 0 ? ResultsCollection.ExecutedModules[ResultsCollection.ExecutedModules.Count - 1] : null;
            // With no executed module the key is null, which fails the check below.
            String lastKey = lastmodule != null ? lastmodule.Info.Key : null;
            if (lastKey != "CongestionTopN")
            {
                throw new Exception("您的流程图设计有误，拥塞原因分析的上一个元素必须是拥塞TOPN！");
            }
            // The casts expect the previous result to be a DataSetResultUnit whose first table is
            // an MDataTable; anything else throws InvalidCastException.
            MDataTable lastResultTable = (MDataTable)((DataSetResultUnit)ResultsCollection[lastmodule]).Content.Tables[0];
            CongestionReason congestion = new CongestionReason(this.Context.ObjectFilter, this.Context.AnalysisTime, lastResultTable);
            // Sharing the listener lets the analysis report progress to the same job.
            congestion.JobProgressListener = this.JobProgressListener;
            DataSet ds = congestion.DoAnalysis();
            // The table is renamed so it matches the key used in tableDesc below.
            ds.Tables[0].TableName = "拥塞成因分析";
            //构建图形结构
            List<string> drillColumns = new List<string>();
            drillColumns.Add("value");//value展示点击饼图弹出的详细信息
            IDictionary<string, IList<ColumnDescriptor>> tableDesc = new Dictionary<string, IList<ColumnDescriptor>>(1);
            tableDesc.Add("拥塞成因分析", new List<ColumnDescriptor>(5));
            // The three related_* columns are marked as sector, BTS and BSC entities.
            tableDesc["拥塞成因分析"].Add(new ColumnDescriptor("related_sector", ColumnDescriptor.ColumnValueCategories.Entity, "SECTOR"));
            tableDesc["拥塞成因分析"].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.Entity, "BTS"));
            tableDesc["拥塞成因分析"].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.Entity, "BSC"));
            // Columns from index 4 onward are each registered as value columns; columns 0 to 3 get
            // no value descriptor here.
            for (int i = 4; i < ds.Tables[0].Columns.Count; i++)
            {
                tableDesc["拥塞成因分析"].Add(new ColumnDescriptor(ds.Tables[0].Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Value));
            }
            IList<ChartDescriptor> chartDesc = new List<ChartDescriptor>();
            // The chart is built from the renamed table, with the "value" column listed for
            // drill-down.
            chartDesc.Add(new ChartDescriptor("拥塞成因分析--饼图展示", ChartTypes.PieChart, "PieChart", "name", drillColumns));

            return new DataSetResultUnit(moduleInfo, COMMAND_CONTINUE, ds, chartDesc, tableDesc) { ResultDescription = "拥塞成因明细：" };
        }
    }
}
