/*
 * Wraps the HighSoftHandover analysis as an IModule registered under the key "HighSoftHandover".
 * DoExecute reads two float thresholds from the module configuration. It runs the analysis with
 * the context's object filter and time, passing on its own progress listener, and packages the
 * returned table in a DataSetResultUnit. When rows come back, the table is added with column
 * descriptors for the element and KPI columns; otherwise a result with an empty DataSet and a
 * "none found" description is returned.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using System.Drawing;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    [RNOP.Framework.Attributes.ServiceImplementation(
        new Type[] { typeof(IModule) }, Name = ModuleKey)]
    public class HighSoftHandoverModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
    {
        public const string ModuleKey = "HighSoftHandover";
        public const string DisplayName = "软切换比例高";
        public const string GroupName = "新掉话分析";
        public const string Description = "软切换比例高";
        public const Image Icon = null;
        public static string[] ResultCategories = new string[] { "继续分析" };
        // Static metadata shared by every instance and passed to each result unit built in
        // DoExecute.
        public static ModuleInfo moduleInfo = new ModuleInfo(
            HighSoftHandoverModule.ModuleKey, HighSoftHandoverModule.DisplayName,
            HighSoftHandoverModule.GroupName, HighSoftHandoverModule.Description, HighSoftHandoverModule.Icon,
            new List<string>(ResultCategories),
            new Color[] { Color.Gray, Color.Gray }, ModuleVisualStyles.OverviewAscending,
            new byte[] { 1, 1, 1, 1 }, Color.White, Color.LightSteelBlue, Color.Black);

        public HighSoftHandoverModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        public override ResultUnit DoExecute()
        {
            // Config.Get returns an object that is converted through its string form, so a null or
            // non-numeric setting throws before any analysis runs.
            HighSoftHandover hsh = new HighSoftHandover(
                Context.ObjectFilter,
                Context.AnalysisTime,
                float.Parse(Config.Get("HighSoftHandoverThreshold").ToString()),
                float.Parse(Config.Get("SoftHandoverTrafficThreshold").ToString()));
            hsh.JobProgressListener = JobProgressListener;
            MDataTable hshDataTable = hsh.DoAnalysis();
            // The table name must equal the key used in the column descriptor dictionary below.
            hshDataTable.TableName = "软切换比例高";
            // Default result with an empty DataSet, kept as-is when no rows are returned.
            DataSetResultUnit result = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet());
            if (hshDataTable != null && hshDataTable.Rows.Count > 0)
            {
                IDictionary<string, IList<ColumnDescriptor>> columnDescriptor =
                    new Dictionary<string, IList<ColumnDescriptor>>(1);
                columnDescriptor.Add("软切换比例高", new List<ColumnDescriptor>(5));
                // oid, related_bts and related_bsc are tagged as Worst, each with its element
                // level: SECTOR, BTS and BSC.
                columnDescriptor["软切换比例高"].Add(
                    new ColumnDescriptor("oid",
                    ColumnDescriptor.ColumnValueCategories.Worst,
                    "SECTOR"));
                columnDescriptor["软切换比例高"].Add(
                    new ColumnDescriptor("related_bts",
                    ColumnDescriptor.ColumnValueCategories.Worst,
                    "BTS"));
                columnDescriptor["软切换比例高"].Add(
                    new ColumnDescriptor("related_bsc",
                    ColumnDescriptor.ColumnValueCategories.Worst,
                    "BSC"));
                // Columns from index 5 onward are added as Representation; columns 0 to 4 get a
                // descriptor only if they are among the three named above.
                for (int i = 5; i < hshDataTable.Columns.Count; i++)
                {
                    columnDescriptor["软切换比例高"].Add(
                        new ColumnDescriptor(hshDataTable.Columns[i].ColumnName,
                        ColumnDescriptor.ColumnValueCategories.Representation));
                }
                // The result is rebuilt with the descriptors, and the analysis table is added to
                // its content afterwards.
                result = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet(),
                      null, columnDescriptor);
                result.Content.Tables.Add(hshDataTable);
                result.ResultDescription = "可能存在导频污染问题的小区明细：";
            }
            else
            {
                result.ResultDescription = "不存在软切换比例高小区";
            }
            return result;
        }
    }
}
