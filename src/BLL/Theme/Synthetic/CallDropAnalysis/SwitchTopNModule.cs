/*
 * Handover top-N module. It reads a traffic threshold, a success-rate threshold and TopN from the
 * module configuration and runs the SwitchTopN analysis. With rows it reports category 1 together
 * with the table and its column descriptors; without rows it reports category 2 and an empty
 * DataSet. Like the call-drop reason module, it also overwrites the context's ObjectFilter.CellOid
 * with each row's first column.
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
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    [ServiceImplementation(new Type[] { typeof(IModule) }, Name = "SwitchTopN")]
    public class SwitchTopNModule : AbstractModule<AnalysisContext>, IModule
    {
        public const string ModuleKey = "SwitchTopN";

        public const string DisplayName = "切换TOPN分析";

        public const string GroupName = "新掉话分析";

        public const string Description = "切换TOPN分析";

        public const Image Icon = null;

        // Two categories, paired with the two gray colours below.
        public static string[] ResultCategories = new string[] 
        { "存在低切换成功率小区", "不存在低切换成功率小区" };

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

        public SwitchTopNModule(IResultsCollection results)
            : base(SwitchTopNModule.moduleInfo, results)
        { }

        public override ResultUnit DoExecute()
        {
            SwitchTopNParms parms = new SwitchTopNParms();
            // The keys must match SwitchTopNConfig's property names exactly, including the
            // "Treashold" spelling. A missing key makes ToString on a null value throw, and a
            // non-numeric value makes the parse throw.
            parms.TrafficTreashold = float.Parse(Config.Get("TrafficTreashold").ToString());
            parms.SwitchRateTreashold = float.Parse(Config.Get("SwitchRateTreashold").ToString());
            // TopN must parse as a whole number, for example "50" becomes 50.
            parms.TopN = int.Parse(Config.Get("TopN").ToString());
            SwitchTopN curBll = new SwitchTopN(Context.ObjectFilter, Context.AnalysisTime, parms);
            curBll.JobProgressListener = this.JobProgressListener;
            MDataTable table = curBll.DoAnalysis();
            // This name also serves as the descriptor dictionary key below, so descriptors follow
            // any rename automatically.
            table.TableName = "切换TOPN分析小区明细：";

            DataSetResultUnit result;

            if (table != null && table.Rows.Count > 0)
            {
                Dictionary<string, IList<ColumnDescriptor>> columnDescripDict =
                    new Dictionary<string, IList<ColumnDescriptor>>(1);
                columnDescripDict.Add(table.TableName, new List<ColumnDescriptor>(1));
                columnDescripDict[table.TableName].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.@string, "SECTOR"));
                columnDescripDict[table.TableName].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.@string, "BTS"));
                columnDescripDict[table.TableName].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.@string, "BSC"));
                // As in the call-drop module, columns 3 and 4 are skipped and every column from
                // index 5 on is a cell value.
                for (int c = 5; c < table.Columns.Count; c++)
                {
                    columnDescripDict[table.TableName].Add(new ColumnDescriptor(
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
            }
            else
            {
                // Category 2 marks the case with no rows.
                result = new DataSetResultUnit(
    moduleInfo, 2, new DataSet());
            }
            return result;
        }
    }
}
