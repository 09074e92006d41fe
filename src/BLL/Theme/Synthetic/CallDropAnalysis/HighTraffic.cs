/*
 * Runs the traffic-load step of the new call-drop analysis and shapes its output for a grid.
 * DoExecute builds a HighTraffic analyser from the context's object filter, the analysis time and
 * the "HighTrafficThreshold" setting, passes it this job's progress listener, and takes the table
 * it returns. A table with rows is wrapped with column descriptors that mark the oid, related_bts
 * and related_bsc columns as SECTOR, BTS and BSC object ids and the later columns as numbers.
 * Otherwise the default empty result is returned with a no-overload description. The static
 * moduleInfo feeds both the base constructor and every result unit.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Ralvitor.RNOP.Common.Jobs;
using DataTable = RNOP.UIDS.CustomObjects.MDataTable;
using DataSet = System.Data.DataSet;
using System.Drawing;
using System.Data;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model;


namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    /// <summary>
    /// 话务量是否高
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class HighTrafficModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
    {
     /// <summary>
        /// 模块唯一标识
        /// </summary>
        public const string ModuleKey = "HighTraffic";

        /// <summary>
        /// 模块显示名称
        /// </summary>
        public const string DisplayName = "话务量是否高";

        /// <summary>
        /// 分组名称
        /// </summary>
        public const string GroupName = "新掉话分析";

        /// <summary>
        /// 模块功能描述
        /// </summary>
        public const string Description = "话务量是否高";

        /// <summary>
        /// 模块图形
        /// </summary>
        public const Image Icon = null;

        /// <summary>
        /// 结果概要分类
        /// </summary>
        public static string[] ResultCategories = new string[] { "继续分析" };

        /// <summary>
        /// 模块信息
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(
            ModuleKey,
            DisplayName,
            GroupName,
            Description,
            Icon,
            ResultCategories,
            new[] { Color.Gray, Color.Gray },
            ModuleVisualStyles.ArrowChain,
            new byte[] { 1, 1, 1, 1 },
            Color.White, //节点填充色
            Color.LightSteelBlue,//topicfiling
            Color.Black//文本色
            );
                   /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="results"></param>
        public HighTrafficModule(IResultsCollection results)
            : base(moduleInfo, results)
        { }
         /// <summary>
        /// 执行分析
        /// </summary>
        /// <returns></returns>
        public override ResultUnit DoExecute()
        {
            // The setting is read through its ToString form and parsed with float.Parse, so a
            // stored value that is not numeric text throws FormatException before any analysis
            // runs.
            HighTraffic highTraffic = new HighTraffic(Context.ObjectFilter, Context.AnalysisTime, float.Parse(Config.Get("HighTrafficThreshold").ToString()));
            // Sharing the listener puts the analyser's progress messages under this module's job.
            highTraffic.JobProgressListener= JobProgressListener;
             DataTable dt = highTraffic.DoAnalysis();
             // The name must equal the key of the columns dictionary below so the descriptors bind
             // to this table.
             dt.TableName="话务量是否高";
              // Default result with an empty DataSet and no descriptors; the no-rows branch
              // returns it as is.
              DataSetResultUnit result = new DataSetResultUnit(moduleInfo, (int)GridPaneCategories.Grid, new DataSet());
               if (dt != null && dt.Rows.Count > 0)
              {
                  Dictionary<string, IList<ColumnDescriptor>> columns = new Dictionary<string, IList<ColumnDescriptor>>(1);
                              columns.Add("话务量是否高", new List<ColumnDescriptor>(5));
                              columns["话务量是否高"].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.AliasObjectId,"SECTOR"));
                              columns["话务量是否高"].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.AliasObjectId,"BTS"));
                              columns["话务量是否高"].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.AliasObjectId,"BSC"));
                              // Indexes 0 to 4 get no numeric descriptor; every column from index
                              // 5 on is numeric, so an 8-column table adds three, giving six
                              // descriptors in all.
                              for (int i = 5; i < dt.Columns.Count; i++)
                              {
                                  columns["话务量是否高"].Add(new ColumnDescriptor(dt.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Numeric));
                              }

                  // A new unit is built so the descriptor map travels with it; the default unit
                  // created above is discarded.
                  result = new DataSetResultUnit(moduleInfo, (int)GridPaneCategories.Grid, new DataSet(), null, columns);

                  // The table goes into the unit's own DataSet so the grid shows every returned
                  // row.
                  result.Content.Tables.Add(dt);
                  result.ResultDescription = "存在负荷过高问题的小区明细：";
                  return result;
            }
            else
            {
                result.ResultDescription = "不存在负荷过高问题";
                return result;
            }
        }
    }
}
