/*
 * Runs the border-optimisation base-data query for the analysis context and returns the dataset as
 * a result unit hidden from the report. For each of six table names it recognises, it builds a
 * column-descriptor list. The first three entries link id columns to SECTOR, BSC and BTS. For most
 * tables, every column from a fixed index onward is then added as a Text or Category descriptor.
 * Tables with other names get no descriptors, and the result always uses category 1.
 */
using System;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.BorderOptimize
{
    using System.Data;
    using System.Drawing;

    using Ralvitor.RNOP.Common.Jobs;

    using RNOP.Framework.Attributes;
    using RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize;
    using RNOP.UIDS.CustomObjects;
    using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
    /// <summary>
    /// 查询基础数据，包括）1、小区基本信息2、小区邻区数据3、小区参数数据4、小区性能数据5、小区话单数据（话单性能统计），且要求能够模块化拆分并调用。
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = QueryBaseDataModule.ModuleKey)]
    public class QueryBaseDataModule : AbstractModule<AnalysisContext>, IModule
    {
        /// <summary>
        /// The module key.
        /// </summary>
        public const string ModuleKey = "QueryBaseData";

        /// <summary>
        /// The display name.
        /// </summary>
        public const string DisplayName = "呈现基础数据";

        /// <summary>
        /// The group name.
        /// </summary>
        public const string GroupName = "边界优化";

        /// <summary>
        /// The description.
        /// </summary>
        public const string Description = "查询指定网元范围内的邻区、配置、参数、性能以及话但数据";

        /// <summary>
        /// The icon.
        /// </summary>
        public const Image Icon = null;

        /// <summary>
        /// The result categories.
        /// </summary>
        public static string[] ResultCategories = new[] { "继续执行" };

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
        /// Initializes a new instance of the QueryBaseDataModule class.
        /// </summary>
        public QueryBaseDataModule(IResultsCollection results) : base(moduleInfo, results)
        {
        }

        /// <summary>
        /// 执行(查询边界优化基础数据)
        /// </summary>
        /// <returns>执行的结果单元。</returns>
        public override ResultUnit DoExecute()
        {
            // The filter, analysis time and data timestamp all come from the shared
            // AnalysisContext. The final false argument is passed to QueryData unchanged.
            DataSet ds = new QueryBaseData().QueryData(base.JobProgressListener, base.Context.ObjectFilter, 
                base.Context.AnalysisTime, base.Context.DataTimeStamp.Value,false);

            // Capacity 5 is only an initial size: six table names are checked below, and the
            // dictionary grows if all of them are present.
            Dictionary<string, IList<ColumnDescriptor>> columns = new Dictionary<string, IList<ColumnDescriptor>>(5);

            // The columns dictionary is still empty when handed to the constructor; entries for
            // each recognised table are added to it below.
            DataSetResultUnit resultUnit = new DataSetResultUnit(moduleInfo, 1, ds, null, columns);
            resultUnit.ShowInReport = false;
            // These locals are reused by every table block, and each for loop resets i, so no
            // value leaks from one block to the next.
            string tableName;
            DataTable dt;
            int i = 0;
            // If the query returned no tables, no descriptors are added, but the description below
            // is still set.
            if (resultUnit.Content.Tables.Count > 0)
            {
                tableName = string.Empty;
                tableName = "小区网元数据";
                // Each block is guarded by Tables.Contains. A table missing from the dataset is
                // skipped, and columns.Add never sees a duplicate key because the six names
                // differ.
                if (resultUnit.Content.Tables.Contains(tableName))
                {
                    // Only these three columns are marked as links; the loop below describes the
                    // rest.
                    columns.Add(tableName, new List<ColumnDescriptor>(15));
                    columns[tableName].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.StringLink, "SECTOR"));
                    columns[tableName].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.StringLink, "BSC"));
                    columns[tableName].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.StringLink, "BTS"));

                    dt = resultUnit.Content.Tables[tableName];

                    // Starting at 3 skips the first three columns. For example, a 10-column table
                    // gets 3 link descriptors plus 7 Text descriptors for columns 3–9.
                    for (i = 3; i < dt.Columns.Count; i++)
                    {
                        columns[tableName].Add(new ColumnDescriptor(dt.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Text));
                    }
                }

                // The neighbour table gets only the three link descriptors, with no loop over its
                // remaining columns.
                tableName = "邻区配置信息";
                if (resultUnit.Content.Tables.Contains(tableName))
                {
                    columns.Add(tableName, new List<ColumnDescriptor>(5));
                    columns[tableName].Add(new ColumnDescriptor("relatedSector", ColumnDescriptor.ColumnValueCategories.StringLink, "SECTOR"));
                    columns[tableName].Add(new ColumnDescriptor("relatedbsc", ColumnDescriptor.ColumnValueCategories.StringLink, "BSC"));
                    columns[tableName].Add(new ColumnDescriptor("relatedbts", ColumnDescriptor.ColumnValueCategories.StringLink, "BTS"));
                }

                tableName = "阿朗R30参数";
                if (resultUnit.Content.Tables.Contains(tableName))
                {
                    columns.Add(tableName, new List<ColumnDescriptor>(5));
                    columns[tableName].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.StringLink, "SECTOR"));
                    columns[tableName].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.StringLink, "BSC"));
                    columns[tableName].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.StringLink, "BTS"));

                    dt = resultUnit.Content.Tables[tableName];

                    // Starting at 7 means columns 3–6 get no descriptor. For example, a 12-column
                    // table ends up with 3 links plus 5 Category descriptors for columns 7–11.
                    for (i = 7; i < dt.Columns.Count; i++)
                    {
                        columns[tableName].Add(new ColumnDescriptor(dt.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Category));
                    }
                }

                tableName = "中兴V3扇区参数";
                if (resultUnit.Content.Tables.Contains(tableName))
                {
                    columns.Add(tableName, new List<ColumnDescriptor>(5));
                    columns[tableName].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.StringLink, "SECTOR"));
                    columns[tableName].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.StringLink, "BSC"));
                    columns[tableName].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.StringLink, "BTS"));

                    dt = resultUnit.Content.Tables[tableName];

                    // Same pattern as the Alcatel-Lucent table: generic Category descriptors only
                    // from column 7 onward.
                    for (i = 7; i < dt.Columns.Count; i++)
                    {
                        columns[tableName].Add(new ColumnDescriptor(dt.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Category));
                    }
                }

                tableName = "华为V6扇区参数";
                if (resultUnit.Content.Tables.Contains(tableName))
                {
                    columns.Add(tableName, new List<ColumnDescriptor>(5));
                    columns[tableName].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.StringLink, "SECTOR"));
                    columns[tableName].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.StringLink, "BSC"));
                    columns[tableName].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.StringLink, "BTS"));

                    dt = resultUnit.Content.Tables[tableName];

                    // Again columns from index 7 only, so columns 3–6 are left without
                    // descriptors.
                    for (i = 7; i < dt.Columns.Count; i++)
                    {
                        columns[tableName].Add(new ColumnDescriptor(dt.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Category));
                    }
                }

                tableName = "小区性能数据";
                if (resultUnit.Content.Tables.Contains(tableName))
                {
                    columns.Add(tableName, new List<ColumnDescriptor>(5));
                    columns[tableName].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.StringLink, "SECTOR"));
                    columns[tableName].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.StringLink, "BSC"));
                    columns[tableName].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.StringLink, "BTS"));

                    dt = resultUnit.Content.Tables[tableName];

                    // The performance table starts at 4, so only column 3 is skipped. For example,
                    // 9 columns yields 3 links plus 5 Category descriptors.
                    for (i = 4; i < dt.Columns.Count; i++)
                    {
                        columns[tableName].Add(new ColumnDescriptor(dt.Columns[i].ColumnName,  ColumnDescriptor.ColumnValueCategories.Category));
                    }
                }

            }

            // The description is set whether or not any table was present.
            resultUnit.ResultDescription = "网元的邻区、配置、参数以及性能数据：";
            return resultUnit;
        }
    }
}
