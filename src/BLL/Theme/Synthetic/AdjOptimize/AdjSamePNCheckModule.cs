/*
 * Runs an adjacent-cell same-PN check for one city and hands the rows back as a dataset result.
 * The class is registered as an IModule service under ModuleKey, and the shared static moduleInfo
 * is passed to the base module together with the results collection. DoExecute asks NeiCellOptim
 * for one table per vendor/version pair listed for the city, merges them, and wraps the merged
 * table in a DataSetResultUnit.
 */
using System;
using System.Collections.Generic;
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using System.Drawing;
using RNOP.UIDS.CDMA.DAL.HotPoint;
using RNOP.UIDS.CustomObjects;
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize
{
    /// <summary>
    /// 邻区同PN检查
    /// </summary>
    [ServiceImplementation(new Type[] { typeof(RNOP.UIDS.Share.BLL.SyntheticAnalysis.IModule) }, Name=ModuleKey)]
    public class AdjSamePNCheckModule:AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "AdjSamePNCheck";
        public const string DisplayName = "邻区同PN检查";
        public const string GroupName = "邻区优化";
        public const string Description = "邻区同PN检查";
        public const Image Icon = null;

        public static string[] ResultCategories = new string[] { "继续执行" };

        public static ModuleInfo moduleInfo = new ModuleInfo(
                                                    key: ModuleKey,
                                                    displayName: DisplayName,
                                                    groupName: GroupName,
                                                    description: Description,
                                                    icon: Icon,
                                                    resultCategories: ResultCategories,
                                                    resultColors: new Color[] { Color.Gray },
                                                    visualstyle: ModuleVisualStyles.NeedOverAllCaculating,
                                                    visualOrders: new byte[] { 1, 1, 1, 1 }
                                                    );
        /// <summary>
        /// 构造邻区同PN检查模块
        /// </summary>
        /// <param name="results">结果集合</param>
        public AdjSamePNCheckModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        public override ResultUnit DoExecute()
        {
            NeiCellOptim dbCalculator = new NeiCellOptim();
            // Passes this module's progress listener on, so progress from the per-vendor queries
            // reaches the same listener.
            dbCalculator.JobProgressListener = this.JobProgressListener;
            // Only the first city id in the filter is used. int.Parse throws if that value is not
            // an integer string.
            int cityid = int.Parse(Context.ObjectFilter.CityID[0].ToString());
            IList<RNOP.UIDS.Model.Share.BaseData.CityVendor> cvList = RNOP.UIDS.Model.Share.BaseData.CityVendor.GetCityVendorList(cityid);
            MDataTable dtTotal = null;
            foreach (RNOP.UIDS.Model.Share.BaseData.CityVendor vv in cvList)
            {
                MDataTable dt = dbCalculator.AdjSamePNCheck(Context.ObjectFilter, Context.CarrFreq, Context.AnalysisTime.EndDate, vv.VendorId, vv.VersionId);
                // The first table returned becomes the accumulator even when it is empty. If the
                // first call returns null, dtTotal stays null and the next table takes its place.
                if (dtTotal == null)
                {
                    dtTotal = dt;
                }
                else
                {
                    // Null or empty tables from later vendors are skipped rather than merged.
                    if (dt != null && dt.Rows.Count > 0)
                        dtTotal.Merge(dt);
                }
            }
            // A result unit is returned in every case. When no vendor produced rows, its DataSet
            // has no tables.
            DataSetResultUnit resultUnit = new DataSetResultUnit(moduleInfo, 1, new DataSet());
            if (dtTotal != null && dtTotal.Rows.Count > 0)
            {
                dtTotal.SetupCaptions();
                dtTotal.TableName = "邻区同PN检查";
                resultUnit.Content.Tables.Add(dtTotal);
            }
            return resultUnit;
        }
    }
}
