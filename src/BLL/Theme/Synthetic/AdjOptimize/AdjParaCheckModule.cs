/*
 * Runs the neighbour-parameter consistency check for each vendor and version configured in the
 * first city of the analysis filter, and returns the combined rows as one result. DoExecute
 * fetches the city's vendor list and calls NeiCellOptim.AdjParaCheck once per entry, using the
 * analysis end date. Each non-empty table is merged into the first table returned. The checker
 * receives the job's progress listener before the loop, so every per-vendor call reports through
 * the running job.
 */
using System.Drawing;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.Framework;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize
{
    [ServiceImplementation(typeof (IModule), Name = "AdjParaCheck")]
    public class AdjParaCheckModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
    {
        public const string ModuleKey = "AdjParaCheck";
        public const string DisplayName = "邻区参数一致性检查";
        public const string GroupName = "参数分析";
        public const string Description = "邻区参数一致性检查";
        public const Image Icon = null;

        static public string[] ResultCategories = new[]
                                                      {
                                                          "继续执行"
                                                      };

        /// <summary>
        /// Built once for the type and handed both to the base constructor and to the result unit
        /// created in DoExecute.
        /// </summary>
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

        public AdjParaCheckModule(IResultsCollection results)
            : base(moduleInfo, results)
        {

        }


        public override ResultUnit DoExecute()
        {
            NeiCellOptim neiChkObj = new NeiCellOptim();
            neiChkObj.JobProgressListener = JobProgressListener;
            // Only the first CityID entry is analysed, and int.Parse throws if its text is not an
            // integer.
            int cityId = int.Parse(Context.ObjectFilter.CityID[0].ToString());
            System.Collections.Generic.IList<CityVendor> cityVendorCollection 
                = CityVendor.GetCityVendorList(cityId);

            MDataTable retTable = null;
            MDataTable table;
            foreach (CityVendor item in cityVendorCollection)
            {
                table = neiChkObj.AdjParaCheck(Context.ObjectFilter, item.VendorId, item.VersionId, Context.AnalysisTime.EndDate);
                // The first table returned becomes the accumulator, even when it is empty. If an
                // earlier vendor returned null, the accumulator stays null and the next vendor's
                // table takes its place.
                if (retTable == null)
                {
                    retTable = table;
                }
                else if (table != null && table.Rows.Count > 0)
                {
                    retTable.Merge(table);
                }
            }
            // The data set starts empty, so a unit is returned even when no vendor yields rows.
            DataSetResultUnit unit = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet());

            if (retTable != null && retTable.Rows.Count > 0)
            {
                // Captions are set up only on the merged table that is actually returned.
                retTable.SetupCaptions();
                retTable.TableName = "邻区参数一致性检查";
                unit.Content.Tables.Add(retTable);
            }

            return unit;
        }
    }
}
