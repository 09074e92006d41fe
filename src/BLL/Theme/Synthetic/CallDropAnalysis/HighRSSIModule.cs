/*
 * Analysis module, registered under the name HighRSSI, that runs the HighRSSI check for the
 * context's object filter and time. It wraps the resulting table in a DataSetResultUnit with
 * column descriptors for display, and reads its threshold from the HighRSSIThreshold config entry.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Data;

using Ralvitor.RNOP.Common.Jobs;

using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    /// <summary>
    /// 较高RSSI指标分析
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = "HighRSSI")]
    public class HighRSSIModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "HighRSSI";
        public const string DisplayName = "RSSI指标";
        public const string GroupName = "新掉话分析";
        public const string Description = "RSSI指标";
        public const Image Icon = null;

        public static string[] ResultCategories = new string[] { 
            "继续分析"};
        /// <summary>
        /// Module metadata shared by the constructor and by both result units built in DoExecute.
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, Icon,
           ResultCategories,
            new Color[] { Color.Gray, Color.Gray },
            ModuleVisualStyles.Normal, new byte[] { (byte)1, (byte)1, (byte)1, (byte)1 }, Color.White, Color.LightSteelBlue, Color.Black);
        public HighRSSIModule(IResultsCollection results)
            : base(moduleInfo, results)
        {

        }

        public override ResultUnit DoExecute()
        {
            // The config value is turned into a string and parsed as a float, so a missing or
            // non-numeric entry throws here before any analysis runs.
            HighRSSI hRssi = new HighRSSI(base.Context.ObjectFilter, base.Context.AnalysisTime, float.Parse(this.Config.Get("HighRSSIThreshold").ToString()));
            // The listener is passed on before DoAnalysis, so the inner analysis reports progress
            // to this module's job.
            hRssi.JobProgressListener = this.JobProgressListener;
            MDataTable dt = hRssi.DoAnalysis();

            dt.TableName = "RSSI指标";
            DataSetResultUnit result = new DataSetResultUnit(moduleInfo, 1, new DataSet());
            if (dt != null && dt.Rows.Count > 0)
            {
                Dictionary<string, IList<ColumnDescriptor>> columnDescriptors = new Dictionary<string, IList<ColumnDescriptor>>(1);
                columnDescriptors.Add("RSSI指标", new List<ColumnDescriptor>(5));
                columnDescriptors["RSSI指标"].Add(new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.Text, "SECTOR"));
                columnDescriptors["RSSI指标"].Add(new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.Text, "BTS"));
                columnDescriptors["RSSI指标"].Add(new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.Text, "BSC"));
                // Columns 0 to 2 get the text descriptors above and every column from index 5 on
                // is marked numeric; columns 3 and 4 get no descriptor.
                for (int j = 5; j < dt.Columns.Count; j++)
                {
                    columnDescriptors["RSSI指标"].Add(new ColumnDescriptor(dt.Columns[j].ColumnName, ColumnDescriptor.ColumnValueCategories.Numeric));
                }
                // The unit is rebuilt with the descriptors, and the table is then added to its
                // DataSet.
                result = new DataSetResultUnit(moduleInfo, 1, new DataSet(), null, columnDescriptors);
                result.Content.Tables.Add(dt);
                result.ResultDescription = "存在反向干扰问题的小区明细：";
            }
            else
            {
                // An empty result keeps the first unit, whose DataSet has no tables.
                result.ResultDescription = "不存在反向干扰问题";
            }

            return result;
        }

    }
}
