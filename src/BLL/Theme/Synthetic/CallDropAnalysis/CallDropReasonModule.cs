/*
 * Call-drop reason module. It runs CallDropReason over the context's filter and analysis time.
 * When rows come back, it packages the table with column descriptors: oid, related_bts and
 * related_bsc become sector, BTS and BSC references, and each column from index 5 on is a cell
 * value. It also replaces the shared context's ObjectFilter.CellOid with each row's first column,
 * so that other users of the context work on exactly these cells. Both branches report category 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;


namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    [ServiceImplementation(new Type[] { typeof(IModule) }, Name = "CallDropReason")]
    public class CallDropReasonModule : AbstractModule<AnalysisContext>, IModule
    {
        public const string ModuleKey = "CallDropReason";

        public const string DisplayName = "掉话原因分析";

        public const string GroupName = "新掉话分析";

        public const string Description = "掉话原因分析";

        public const Image Icon = null;

        public static string[] ResultCategories = new string[] 
        { "继续" };

        public static ModuleInfo moduleInfo = new ModuleInfo
        (
            ModuleKey,
            DisplayName,
            GroupName,
            Description,
            Icon,
            ResultCategories,
            new Color[] 
        { 
            Color.Gray, Color.Gray 
        },
            ModuleVisualStyles.vsSimple,
            new byte[] { 
               1,1,1,1 
            },
            Color.White,
            Color.LightSteelBlue,
            Color.Black
        );

        public CallDropReasonModule(IResultsCollection results)
            : base(CallDropReasonModule.moduleInfo, results)
        { }

        public override ResultUnit DoExecute()
        {
            CallDropReason obj = new CallDropReason(Context.ObjectFilter, Context.AnalysisTime);
            obj.JobProgressListener = this.JobProgressListener;
            MDataTable table = obj.DoAnalysis();
            // The descriptor dictionary below is keyed by the same literal, so the two strings
            // must change together.
            table.TableName = "掉话原因分析";

            DataSetResultUnit result;
            if (table != null && table.Rows.Count > 0)
            {
                Dictionary<string, IList<ColumnDescriptor>> columnDescripDict =
                    new Dictionary<string, IList<ColumnDescriptor>>(5);
                columnDescripDict.Add("掉话原因分析", new List<ColumnDescriptor>(5));
                columnDescripDict["掉话原因分析"].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.@string, "SECTOR"));
                columnDescripDict["掉话原因分析"].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.@string, "BTS"));
                columnDescripDict["掉话原因分析"].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.@string, "BSC"));
                // Columns at indices 3 and 4 get no descriptor; with 8 columns, indices 5, 6 and 7
                // are added as cell values.
                for (int c = 5; c < table.Columns.Count; c++)
                {
                    columnDescripDict["掉话原因分析"].Add(new ColumnDescriptor(
                        table.Columns[c].ColumnName,
                        ColumnDescriptor.ColumnValueCategories.cell));
                }

                result = new DataSetResultUnit(
        moduleInfo, 1, new DataSet(), null, columnDescripDict);
                result.Content.Tables.Add(table);

                //给chartConext赋值
                Context.ObjectFilter.CellOid = new String[table.Rows.Count];
                int j = 0;
                foreach (DataRow row in table.Rows)
                {
                    Context.ObjectFilter.CellOid[j++] = row[0].ToString();
                }
                result.ResultDescription = "掉话原因明细：";
            }
            else
            {
                // Without rows the result has an empty DataSet, no descriptors and no description,
                // yet still category 1.
                result = new DataSetResultUnit(
    moduleInfo, 1, new DataSet());
            }
            return result;
        }
    }
}
