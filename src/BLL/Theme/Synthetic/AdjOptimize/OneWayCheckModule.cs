/*
 * Registers a synthetic-analysis module that runs the OneWay check of NeiCellOptim once for each
 * vendor configured in the filter's city. The results are merged into one table. The check uses
 * the analysis end date and carrier frequency from the module context, and it passes the module's
 * progress listener down so that the per-vendor runs report through it. The result is a DataSet
 * that holds the merged table only when at least one row was found.
 */
using System.Collections.Generic;

using RNOP.Framework;
using RNOP.Framework.Attributes;

using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.Share.BLL;
using RNOP.UIDS.Share.Model;

using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize;
using System.Drawing;
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize
{
    [ServiceImplementation(
        typeof(RNOP.UIDS.Share.BLL.SyntheticAnalysis.IModule),
        Name = OneWayCheckModule.ModuleKey)]
    public class OneWayCheckModule : AbstractModule<AnalysisContext>
    {
        #region 类定义
        public const string ModuleKey = "OneWayCheck";
        public const string DisplayName = "OneWay检查";
        public const string GroupName = "参数分析";
        public const string Description = "OneWay检查";
        public const Image Icon = null;
        public static string[] ResultCategories = new string[] { 
            "继续执行"
        };
        /// <summary>
        /// The one result category and its single colour line up by index. The module is registered
        /// under ModuleKey through the attribute above.
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, Icon, ResultCategories,
          new Color[] { Color.Gray }, 
          ModuleVisualStyles.ValuesNoZero,
          new byte[] { 1, 1, 1, 1 },
          Color.White, Color.LightSteelBlue, Color.Black);
        #endregion

        public OneWayCheckModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        public override ResultUnit DoExecute()
        {
            NeiCellOptim cellOptim = new NeiCellOptim();
            cellOptim.JobProgressListener = this.JobProgressListener;
            // Only the first city in the object filter is checked.
            int cityId = int.Parse(Context.ObjectFilter.CityID[0].ToString());
            IList<CityVendor> cityVendors = CityVendor.GetCityVendorList(cityId);
            MDataTable dt1 = null;
            foreach (CityVendor cityVendor in cityVendors)
            {
              MDataTable dt = cellOptim.OneWayCheck(Context.ObjectFilter, cityVendor.VendorId, cityVendor.VersionId
                    , this.Context.AnalysisTime.EndDate, this.Context.CarrFreq);
                // The first non-null table becomes the accumulator and later non-empty tables are
                // merged into it. A null result leaves the accumulator empty, so the next vendor's
                // table takes its place.
                if (dt1 == null)
                {
                    dt1 = dt;
                }
                else
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        dt1.Merge(dt);
                    }
                }
            }
            // With no vendors or no rows, the returned DataSet has no tables, and callers receive
            // an empty result rather than null.
            DataSetResultUnit result = new DataSetResultUnit(moduleInfo, 1, new DataSet());
            if (dt1 != null && dt1.Rows.Count > 0)
            {
                dt1.SetupCaptions();
                dt1.TableName = OneWayCheckModule.DisplayName;
                result.Content.Tables.Add(dt1);
            }
            return result;
        }
    }
}
