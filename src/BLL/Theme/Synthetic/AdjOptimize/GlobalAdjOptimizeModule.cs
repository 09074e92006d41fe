/*
 * Runs global neighbour-cell optimisation over the cells in the analysis filter and returns the
 * findings as one data-set result. It resolves every vendor/version pair configured for the
 * filter's first city. For each pair it calls NeiCellOptim.NeiOptimize with the same filter, time
 * settings, carrier frequency and global optimisation parameters. It folds the two tables returned
 * by each run into two accumulated tables, names each table from its Tag, and packs both into a
 * DataSetResultUnit.
 */
using System.Collections.Generic;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize
{
    /// <summary>
    /// The attribute registers this class as an IModule implementation under ModuleKey, so the
    /// framework finds the module by that key string.
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class GlobalAdjOptimizeModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "GlobalAdjOptimize"; // 模块键名
        public const string DisplayName = "全局邻区优化"; // 模块显示名
        public const string GroupName = "邻区优化"; // 模块组名
        public const string Description = "全局邻区优化"; // 模块功能描述
        public const Image Icon = null; // 模块图片

        public static string[] ResultCategories = new string[] { "继续执行" };  // 结果分类
        /// <summary>
        /// This single static ModuleInfo goes to the base constructor and to every result unit
        /// built here, so all results carry the same module metadata and the one result category.
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, null, ResultCategories, new Color[] { Color.Gray }, ModuleVisualStyles.Both, new byte[] { 1, 1, 1, 1 }, Color.White, Color.LightSteelBlue, Color.Black);

        public GlobalAdjOptimizeModule(IResultsCollection results) : base(moduleInfo, results) { }

        public override ResultUnit DoExecute()
        {
            // With no cell selected, an empty data set is returned and no optimizer or vendor
            // lookup runs.
            if (this.Context.ObjectFilter.CellOid == null || this.Context.ObjectFilter.CellOid.Length == 0)
            {
                return new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet());
            }

            NeiCellOptim Optimizer = new NeiCellOptim();
            // The optimizer gets this module's progress listener, so its progress is reported
            // through the running job.
            Optimizer.JobProgressListener = this.JobProgressListener;

            // Only the first city id in the filter is used, and the vendor list comes from that
            // city alone.
            int cityId = int.Parse(this.Context.ObjectFilter.CityID[0].ToString());
            System.Collections.Generic.IList<CityVendor> vendors = RNOP.UIDS.Model.Share.BaseData.CityVendor.GetCityVendorList(cityId);

            AdjOptimPara optimPara = GlobalNeiOptimizeSettingHandler.GetAdjOptimPara();

            // Slot 0 and slot 1 each collect the matching table from every vendor run. For
            // example, with vendors A and B, slot 0 holds A's first table with B's first table
            // merged into it.
            MDataTable[] resultTables = new MDataTable[2]; // result table array

            foreach (CityVendor item in vendors)
            {
                // DataTimeStamp is read through .Value, so the context must carry a timestamp or
                // this call throws.
                MDataTable[] opsr = Optimizer.NeiOptimize(this.Context.ObjectFilter, item.VendorId, item.VersionId, this.Context.DataTimeStamp.Value, this.Context.AnalysisTime, this.Context.CarrFreq, optimPara);
                if (resultTables[0] == null)
                {
                    resultTables[0] = opsr[0];
                }
                else
                {
                    resultTables[0].Merge(opsr[0]);
                }
                if (resultTables[1] == null)
                {
                    resultTables[1] = opsr[1];
                }
                else
                {
                    resultTables[1].Merge(opsr[1]);
                }
            }
            DataSetResultUnit unit = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet());
            if (resultTables[0] != null)
            {
                // Each table is named from its Tag, so the optimizer must set Tag on the tables it
                // returns.
                resultTables[0].TableName = resultTables[0].Tag.ToString();
            }
            if (resultTables[1] != null)
            {
                resultTables[1].TableName = resultTables[1].Tag.ToString();
            }
            // Both slots are appended in order, slot 0 first.
            unit.Content.Tables.AddRange(resultTables);
            return unit;

        }
    }
}
