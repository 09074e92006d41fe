/*
 * Runs a per-vendor consistency check of location areas against registration zones for the first
 * city in the filter, and returns the merged findings with a summary text. For each vendor of the
 * city, LacOptimizeFactory builds an ILacOptimize analyzer from the vendor id and the city id. The
 * analyzer gets the job's progress listener and is asked for its check table at the analysis end
 * date. Tables are merged into the first one returned, and the unit's description states whether
 * any rows were found.
 */
using System.Drawing;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.Theme.LACOptimize;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.LacOptimize
{
    [ServiceImplementation(typeof (IModule), Name = "CheckConsistentModule")]
    public class CheckConsistentModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
    {
        public const string ModuleKey = "CheckConsistentModule";
        public const string DisplayName = "位置区一致性检查";
        public const string GroupName = "位置区优化";
        public const string Description = "检查LAC和RegZone的一致性。";
        public const Image Icon = null;

        static public string[] ResultCategories = new[]
                                                      {
                                                          "继续执行",
                                                      };

        public static ModuleInfo moduleInfo = new ModuleInfo(
            ModuleKey,
            DisplayName,
            GroupName,
            Description,
            Icon,
            ResultCategories,
            new[] { Color.Gray },
            ModuleVisualStyles.Rounded,
            new byte[] { 1, 1, 1, 1 },
            Color.White,
            Color.LightSteelBlue,
            Color.Black);


        public CheckConsistentModule(IResultsCollection results)
            : base(moduleInfo, results)
        {

        }


        public override ResultUnit DoExecute()
        {
            // Only the first entry of the filter's CityID list is used, and the same id is passed
            // to the factory for every vendor.
            int cityId = int.Parse(Context.ObjectFilter.CityID[0].ToString());

			

            var cityVendorCollection = CityVendor.GetCityVendorList(cityId);

            MDataTable retTable = null;
            //厂家循环
            foreach (var item in cityVendorCollection)
            {
                // A fresh analyzer is created on each pass because the factory picks the
                // implementation from the vendor id.
                ILacOptimize analyzer = LacOptimizeFactory.CreateInstance(item.VendorId, cityId);
            	analyzer.JobProgressListener = JobProgressListener;
                var table = analyzer.CheckConsistentWithRegZone(Context.AnalysisTime.EndDate);
                // The first table returned becomes the accumulator, even when empty; a null result
                // leaves the accumulator null so a later vendor's table can take over.
                if (retTable == null)
                {
                    retTable = table;
                }
                else if (table != null && table.Rows.Count > 0)
                {
                    retTable.Merge(table);
                }
            }

            DataSetResultUnit unit = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet());
            if (retTable != null && retTable.Rows.Count > 0)
            {
                unit.Content.Tables.Add(retTable);
                // Renaming after Add still applies, because the data set holds this same table
                // object.
                retTable.TableName = DisplayName;
                unit.ResultDescription = "存在位置区不一致情况的明细：";
            }
            else
            {
                // The description is set in both branches, so the unit always carries a summary
                // even when its data set has no table.
                unit.ResultDescription = "不存在位置区不一致情况";
            }
            return unit;
        }
        

        
    }
}
