/*
 * Neighbour-relation check module. It reads the vendor and version pairs for the first city in the
 * context filter. For each pair it runs NeiCellOptim.NeiCheck with the filter, the analysis end
 * date and the carrier frequency, and it merges the tables into one. The static moduleInfo, built
 * from the constants, describes the module to the framework, and the result always carries
 * category 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize
{
    /// <summary>
    /// The registration name equals ModuleKey.
    /// </summary>
    [ServiceImplementation(new Type[] { typeof(IModule) }, Name = "AdjQuery")]
    public class AdjQueryModule : AbstractModule<AnalysisContext>, IModule
    {
        public const string ModuleKey = "AdjQuery";

        public const string DisplayName = "邻区关系检查";

        public const string GroupName = "邻区分析";

        public const string Description = "邻区关系检查";

        public const Image Icon = null;

        public static string[] ResultCategories = new string[] 
        { "继续执行" };

        // A static initializer runs before any constructor uses it; the single colour entry pairs
        // with the single result category.
        public static ModuleInfo moduleInfo = new ModuleInfo
        (
            ModuleKey,
            DisplayName,
            GroupName,
            Description,
            Icon,
            ResultCategories,
            new Color[] 
        { 
            Color.Gray
        },
            ModuleVisualStyles.vsSimple,
            new byte[] { 
               1,1,1,1 
            },
            Color.White,
            Color.LightSteelBlue,
            Color.Black
        );

        public AdjQueryModule(IResultsCollection results)
            : base(AdjQueryModule.moduleInfo, results)
        { }

        public override ResultUnit DoExecute()
        {
            NeiCellOptim nc = new NeiCellOptim();
            // Passes the module's listener on so that neighbour queries report progress to the
            // same job.
            nc.JobProgressListener = this.JobProgressListener;

            //通过CityId获得厂家ID和版本ID
            Int32 CityId = Int32.Parse(Context.ObjectFilter.CityID[0].ToString());
            // Only CityID[0] is used and any further cities are ignored; the parse throws if that
            // entry is not a number.
            IList<RNOP.UIDS.Model.Share.BaseData.CityVendor> cvs =
                RNOP.UIDS.Model.Share.BaseData.CityVendor.GetCityVendorList(CityId);

            //记录邻区数据
            MDataTable adjData = null;
            MDataTable table;

            //查询邻区
            foreach (RNOP.UIDS.Model.Share.BaseData.CityVendor cv in cvs)
            {
                table = nc.NeiCheck(Context.ObjectFilter,Context.AnalysisTime.EndDate,
                Context.CarrFreq,
                cv.VendorId, cv.VersionId);

                //合并记录
                if (adjData == null)
                {
                    // The first table becomes the base as is; if it is null, the next table takes
                    // its place, and later tables are merged only when they have rows.
                    adjData = table;
                }
                else if (table != null && table.Rows.Count > 0)
                {
                    adjData.Merge(table);
                }
            }

            DataSetResultUnit result;

            // Category 1 is reported even when nothing was found, in which case the DataSet stays
            // empty.
            result = new DataSetResultUnit(
    moduleInfo, 1, new DataSet());

            if (adjData != null && adjData.Rows.Count > 0)
            {
                // The table is attached only when it has rows, so the caption and name steps never
                // touch an empty result.
                adjData.SetupCaptions();
                adjData.TableName = "邻区关系检查";
                result.Content.Tables.Add(adjData);
            }

            return result;
        }

    }
}
