/*
 * A synthetic-analysis module registered as "HighCongestion". It runs the congestion analysis with
 * a threshold taken from the module config and packages the resulting table as a dataset result.
 * The static module info defines the display texts, one result category and the chart-with-view
 * style. DoExecute either attaches the table together with column descriptors or returns an empty
 * dataset with a description saying no high-congestion sector was found.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.Model.Share;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using System.Data;
using RNOP.Framework.Attributes;
namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    [ServiceImplementation(typeof(IModule), Name = "HighCongestion")]
    public class HighCongestionModule : AbstractModule<AnalysisContext>
    {

        public const string ModuleKey = "HighCongestion";
        public const string DisplayName = "拥塞率高";
        public const string GroupName = "新掉话分析";
        public const string Description = "拥塞率高";
        public const Image Icon = null;


        /// <summary>
        /// The single result category; it is passed into moduleInfo below.
        /// </summary>
        public static string[] ResultCategories = new string[] { "继续分析" };
        #region 模块设置

        public static ModuleInfo moduleInfo = new ModuleInfo(ModuleKey,
            DisplayName,
            GroupName,
            Description,
            Icon,
            ResultCategories,
            new Color[] { Color.Gray, Color.Gray },
            ModuleVisualStyles.ChartWithView,
            new byte[] { 1, 1, 1, 1 },
            Color.White,
            Color.LightSteelBlue,
            Color.Black
            );
        #endregion

        #region  构造函数

        public HighCongestionModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }
        #endregion


        #region  执行方法

        public override ResultUnit DoExecute()
        {
            // The threshold comes from the config key "CongestionRateThreshold", which
            // HighCongestionConfig declares. A missing setting or a non-numeric value throws here.
            HighCongestion hc = new HighCongestion(this.Context.ObjectFilter, this.Context.AnalysisTime, float.Parse(this.Config.Get("CongestionRateThreshold").ToString()));
            hc.JobProgressListener = this.JobProgressListener;
            MDataTable rSet = hc.DoAnalysis();
            rSet.TableName = "拥塞率高";
            // Default result: an empty dataset without column descriptors, which is kept when the
            // analysis returns no rows.
            DataSetResultUnit retValue = new DataSetResultUnit(moduleInfo, 1, new DataSet());
            if (rSet != null && rSet.Rows.Count > 0)
            {
                
                Dictionary<string, IList<ColumnDescriptor>> columnDescription = new Dictionary<string, IList<ColumnDescriptor>>(1);
                columnDescription.Add("拥塞率高", new List<ColumnDescriptor>(5));
                // The first three descriptors map the id columns to the sector, BTS and BSC map
                // layers, so those cells can be located on the GIS view.
                columnDescription["拥塞率高"].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.GridLayer, "SECTOR"));
                columnDescription["拥塞率高"].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.GridLayer, "BTS"));
                columnDescription["拥塞率高"].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.GridLayer, "BSC"));
                // Columns from index 5 on are described as numbers, and columns 3 and 4 get no
                // descriptor. For example, a 9-column table gives 3 layer descriptors plus 4
                // numeric ones for indexes 5 to 8.
                for (int i = 5; i < rSet.Columns.Count; i++)
                {
                    columnDescription["拥塞率高"].Add(new ColumnDescriptor(rSet.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Number));
                }
              


                // Replaces the default unit with one that carries the descriptors, then adds the
                // analysis table to its dataset.
                retValue = new DataSetResultUnit(moduleInfo, 1, new DataSet(), null, columnDescription);
                retValue.Content.Tables.Add(rSet);
                retValue.ResultDescription = "存在资源或功率不足问题的小区明细";

            }
            else
            {
                retValue.ResultDescription = "不存在拥塞率高小区";
            }
            return retValue;
        }
        #endregion
    }
}
