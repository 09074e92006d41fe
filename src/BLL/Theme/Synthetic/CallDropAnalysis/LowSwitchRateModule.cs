/*
 * Decides whether handover success rate is low for the context's object filter and analysis time.
 * It runs LowSwitchRate with the SwitchRateThreshold config value, which is parsed with
 * float.Parse and throws FormatException on non-numeric text. When rows come back, it returns
 * category 1 with the detail table and link/category column descriptors. Otherwise it returns
 * category 2 with an empty DataSet and no descriptors.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    using System.Data;
    using System.Drawing;

    using Ralvitor.RNOP.Common.Jobs;

    using RNOP.Framework.Attributes;
    using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
    using RNOP.UIDS.CustomObjects;
    using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

    /// <summary>
    /// The registration name is ModuleKey, which ties this class to the "LowSwitchRate" key.
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = LowSwitchRateModule.ModuleKey)]
    public class LowSwitchRateModule : AbstractModule<AnalysisContext>, IModule
    {
        /// <summary>
        /// The module key.
        /// </summary>
        public const string ModuleKey = "LowSwitchRate";

        /// <summary>
        /// The display name.
        /// </summary>
        public const string DisplayName = "切换成功率是否低";

        /// <summary>
        /// The group name.
        /// </summary>
        public const string GroupName = "新掉话分析";

        /// <summary>
        /// The description.
        /// </summary>
        public const string Description = "切换成功率是否低";

        /// <summary>
        /// The icon.
        /// </summary>
        public const Image Icon = null;

        /// <summary>
        /// The result categories.
        /// </summary>
        public static string[] ResultCategories = new[] { "存在切换问题", "不存在切换问题" };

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
            new[] { Color.Gray, Color.Gray },
            ModuleVisualStyles.pic,
            new byte[] { 1, 1, 1, 1 },
            Color.White,
            Color.LightSteelBlue,
            Color.Black);

        /// <summary>
        /// Initializes a new instance of the LowSwitchRateModule class.
        /// </summary>
        public LowSwitchRateModule(IResultsCollection results) : base(moduleInfo, results)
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
            //获取基础数据
            LowSwitchRate lsr = new LowSwitchRate(
                Context.ObjectFilter,
                this.Context.AnalysisTime,
                float.Parse(this.Config.Get("SwitchRateThreshold").ToString()));
            // The listener is set before DoAnalysis runs, so the analysis can report progress on
            // this job.
            lsr.JobProgressListener = this.JobProgressListener;
            MDataTable dataTable = lsr.DoAnalysis();
            // The same string is used as the table name and as the key in the columns dictionary
            // below.
            dataTable.TableName = "切换成功率是否低";

            DataSetResultUnit resultUnit = null;
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // Descriptors are built only when there are rows; the empty branch passes none.
                Dictionary<string, IList<ColumnDescriptor>> columns = new Dictionary<string, IList<ColumnDescriptor>>(1);
                columns.Add("切换成功率是否低", new List<ColumnDescriptor>(5));
                // The link columns are added in the order SECTOR, BTS, BSC.
                columns["切换成功率是否低"].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.StringLink, "SECTOR"));
                columns["切换成功率是否低"].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.StringLink, "BTS"));
                columns["切换成功率是否低"].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.StringLink, "BSC"));
                // Starting at 5 leaves columns 3 and 4 without a descriptor. For example, an
                // 8-column table gets 3 links plus 3 Category descriptors for columns 5–7.
                for (int i = 5; i < dataTable.Columns.Count; i++)
                {
                    columns["切换成功率是否低"].Add(new ColumnDescriptor(dataTable.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Category));
                }

                // Category 1 is the first entry of ResultCategories, "存在切换问题".
                resultUnit = new DataSetResultUnit(moduleInfo, 1, new DataSet(), null, columns);
                // The table is added after construction, into the new DataSet passed to the
                // constructor.
                resultUnit.Content.Tables.Add(dataTable);
                resultUnit.ResultDescription = "存在切换问题的小区明细：";
            }
            else
            {
                // Category 2 selects "不存在切换问题". The DataSet stays empty and no column dictionary
                // is passed.
                resultUnit = new DataSetResultUnit(moduleInfo, 2, new DataSet());
                resultUnit.ResultDescription = "不存在切换问题";
            }

            return resultUnit;
        }
    }
}
