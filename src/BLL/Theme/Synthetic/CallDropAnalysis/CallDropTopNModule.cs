/*
 * Registers a synthetic-analysis module that runs the call-drop Top-N analysis for the context's
 * object filter and analysis time, and wraps the table it gets back as a grouped-column result.
 * DoExecute reads four thresholds from the module configuration and passes them to CallDropTopN.
 * It then describes the returned columns for display and narrows the shared
 * Context.ObjectFilter.CellOid to the returned cells. A null or empty table yields the second
 * result category instead.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using System.Drawing;
using System.Data;
using RNOP.UIDS.Share.BLL;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis;
using RNOP.Framework.Attributes;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    [ServiceImplementation(typeof(IModule), Name = "CallDropTopN")]
    public class CallDropTopNModule : AbstractModule<AnalysisContext>, IModule
    {
        #region Module description
        /// <summary>
        /// DoExecute builds its result with 1 when the analysis returns rows and 2 otherwise, the
        /// same order as these two labels.
        /// </summary>
        public static string[] ResultCategories = new string[] { "存在高掉话小区", "不存在高掉话小区" };
        /// <summary>
        /// The static initializer can use ModuleKey, DisplayName and the other members below
        /// because they are constants, fixed before any static field is set.
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(
            ModuleKey,
            DisplayName,
            GroupName,
            Description,
            Icon,
            ResultCategories,
            new Color[] { Color.Gray, Color.Gray },
            ModuleVisualStyles.GroupedColumn,
            new byte[] { 1, 1, 1, 1 },
            Color.White,
            Color.LightSteelBlue,
            Color.Black
            );
        #endregion

        public const string ModuleKey = "CallDropTopN";
        public const string DisplayName = "掉话TOPN分析";
        public const string GroupName = "新掉话分析";
        public const string Description = "掉话TOPN分析";
        public const Image Icon = null;

        public CallDropTopNModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        public override ResultUnit DoExecute()
        {
            // These four parses sit outside the try block. A missing or non-numeric setting
            // therefore throws out of DoExecute instead of being logged.
            CallDropAnalysisParms analysisParms = new CallDropAnalysisParms();
            analysisParms.ParmsStore["TrafficTreashold"] = Single.Parse(Config.Get("TrafficTreashold").ToString());
            analysisParms.ParmsStore["CallDropTimesTreashold"] = Single.Parse(Config.Get("CallDropTimesTreashold").ToString());
            analysisParms.ParmsStore["CallDropRateTreashold"] = Single.Parse(Config.Get("CallDropRateTreashold").ToString());
            analysisParms.ParmsStore["TopN"] = Single.Parse(Config.Get("TopN").ToString());

            // Stays null if the analysis throws before a result unit is built, so callers can
            // receive null.
            DataSetResultUnit result = null;
            try
            {
                CallDropTopN callNum = new CallDropTopN(Context.ObjectFilter, Context.AnalysisTime, analysisParms);
                callNum.JobProgressListener = JobProgressListener;
                RNOP.UIDS.CustomObjects.MDataTable mdt = callNum.DoAnalysis();
                // The table name is set to the same text used as the key in colDescs, which ties
                // the descriptors to this table.
                if (mdt != null) mdt.TableName = "掉话TOPN分析";
                if (mdt != null && mdt.Rows.Count > 0)
                {
                    Dictionary<string, IList<ColumnDescriptor>> colDescs
                        = new Dictionary<string, IList<ColumnDescriptor>>(5);

                    colDescs.Add("掉话TOPN分析", new List<ColumnDescriptor>(5));
                    colDescs["掉话TOPN分析"].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.Relation, "SECTOR"));
                    colDescs["掉话TOPN分析"].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.Relation, "BTS"));
                    colDescs["掉话TOPN分析"].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.Relation, "BSC"));
                    // Only columns from index 5 on are described as numbers. For example, an
                    // 8-column table adds Number descriptors for columns 5, 6 and 7.
                    for (int i = 5; i < mdt.Columns.Count; i++)
                    {
                        colDescs["掉话TOPN分析"].Add(new ColumnDescriptor(mdt.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Number));
                    }

                    result = new DataSetResultUnit(moduleInfo, 1, new DataSet(), null,
                        colDescs);
                    result.Content.Tables.Add(mdt);

                    // Replaces the shared filter's cell list with column 0 of each returned row,
                    // in row order. Anything that reads this filter afterwards sees only these
                    // cells.
                    Context.ObjectFilter.CellOid = new String[mdt.Rows.Count];
                    int count = 0;
                    foreach (DataRow dr in mdt.Rows)
                    {
                        Context.ObjectFilter.CellOid[count++] = dr[0].ToString();
                    }

                    result.ResultDescription = "存在高掉话小区的明细：";
                }
                else
                {
                    result = new DataSetResultUnit(moduleInfo, 2, new DataSet());
                }
            }
            catch (Exception ex)
            {
                // An exception after the assignment at the result constructor still returns that
                // partly filled result. An earlier exception returns null.
                LogHandle.Error(ex);
            }
            return result;
        }
    }
}
