/*
 * Registers an analysis module under the key HighTransmitPower. On execution it runs a
 * HighTransmitPower analysis over the context's object filter and analysis time, using the
 * AvgTransmitPowerThreshold value read from the module configuration. HighTransmitPowerConfig
 * declares that value under the same key, with a default of 43. The resulting table is wrapped in
 * a DataSetResultUnit. When the table has rows, column descriptors tag three identity columns as
 * SECTOR, BTS and BSC and treat the later columns as properties.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class HighTransmitPowerModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "HighTransmitPower";
        public const string DisplayName = "发射功率过大";
        public const string GroupName = "新掉话分析";
        public const string Description = "发射功率过大";
        public static string[] ResultCategories = { "继续分析" };
        public const Image Icon = null;

        /// <summary>
        /// Static description shared by every instance; it is passed to the base constructor and to
        /// each result unit this module builds.
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(
            ModuleKey,
            DisplayName,
            GroupName,
            Description,
            Icon,
            ResultCategories,
            new Color[] { Color.Gray, Color.Gray },
            ModuleVisualStyles.NoStyled,
            new byte[] {1, 1, 1, 1},
            Color.White,
            Color.LightSteelBlue,
            Color.Black);

        public HighTransmitPowerModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        public override ResultUnit DoExecute()
        {
            // float.Parse uses the current culture, so the stored threshold text must parse in
            // that culture; a non-numeric value makes it throw here.
            HighTransmitPower power = new HighTransmitPower(Context.ObjectFilter, Context.AnalysisTime, float.Parse(Config.Get("AvgTransmitPowerThreshold").ToString()));
            power.JobProgressListener = JobProgressListener;
            RNOP.UIDS.CustomObjects.MDataTable dataTable = power.DoAnalysis();
            dataTable.TableName = DisplayName;
            // Empty-result unit, kept only when the analysis returns no rows.
            DataSetResultUnit resultUnit = new DataSetResultUnit(moduleInfo, 1, new DataSet());

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                Dictionary<string, IList<ColumnDescriptor>> columnDescriptors = new Dictionary<string, IList<ColumnDescriptor>>(1);
                columnDescriptors.Add(DisplayName, new List<ColumnDescriptor>(dataTable.Columns.Count));
                columnDescriptors[DisplayName].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.Identity, "SECTOR"));                
                columnDescriptors[DisplayName].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.Identity, "BTS"));
                columnDescriptors[DisplayName].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.Identity, "BSC"));
                // Columns from index 5 on are described as plain properties; the first five get no
                // Property descriptor, only the three identity descriptors added above.
                for (int i = 5; i < dataTable.Columns.Count; i++)
                {
                    columnDescriptors[DisplayName].Add(new ColumnDescriptor(dataTable.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Property));
                }

                resultUnit = new DataSetResultUnit(moduleInfo, 1, new DataSet(), null, columnDescriptors);
                resultUnit.Content.Tables.Add(dataTable);

                resultUnit.ResultDescription = "存在切换问题的小区明细：";
            }
            else
            {
                resultUnit.ResultDescription = "不存在切换问题";
            }

            return resultUnit;
        }
    }
}
