/*
 * Runs a search-window check for the analysis context. It looks up the vendor and version for the
 * first city in the object filter, then asks the ISearchWinQuery service to analyse that city with
 * eight thresholds read from Config. The service's DTSWAnalysisResult table is returned under a
 * display name inside a DataSetResultUnit. The progress listener is attached before the query so
 * the service reports through it. Each early exit and the exception path return the same
 * category-0 result holding an empty DataSet.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Image = System.Drawing.Image;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.Model.Share.BaseData;
using System.Data;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.Framework;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    [ServiceImplementation(new Type[]{typeof(IModule)}, Name = "SearchWinCheck")]
    public class SearchWinCheckModule : AbstractModule<AnalysisContext>
    {
        /// <summary>
        /// 结果分类
        /// </summary>
        public static string[] ResultCategories = new string[] { @"继续" };

        /// <summary>
        /// 模块信息
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo("SearchWinCheck", "搜索窗参数设置检查", GroupName,
            Description, Icon, ResultCategories);

        /// <summary>
        /// 模块的索引
        /// </summary>
        public const string ModuleKey = @"SearchWinCheck";

        /// <summary>
        /// 模块显示名称
        /// </summary>
        public const string DisplayName = @"搜索窗参数设置检查";

        /// <summary>
        /// 模块的分组
        /// </summary>
        public const string GroupName = @"参数优化";

        /// <summary>
        /// 模块的描述
        /// </summary>
        public const string Description =
            @"检查指定时间内指定网元的搜索窗参数设置是否合理。";

        /// <summary>
        /// 模块的图标
        /// </summary>
        public const Image Icon = null;

        public SearchWinCheckModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {
        }

        /// <summary>
        /// 程序执行部分
        /// </summary>
        public override ResultUnit DoExecute()
        {
            DataSet ds = new DataSet();
            // Built before the try block so that the early returns and the catch all hand back a
            // category-0 result with an empty DataSet rather than null.
            ResultUnit result = new DataSetResultUnit(ModuleInfo, 0, ds);
            try
            {
                // Only the first city ID of the filter is used, and below only the first vendor
                // entry for that city. An empty CityID array throws here and ends in the catch.
                IList<CityVendor> cityVendorList = CityVendor.GetCityVendorList((int)Context.ObjectFilter.CityID[0]);
                if (cityVendorList == null || cityVendorList.Count == 0)
                    return result;
                ISearchWinQuery query = ServiceLocator.GetInstance<ISearchWinQuery>();
                query.JobProgressListener = JobProgressListener;
                // Each Config.Get value is unboxed with a double cast, so a setting stored as any
                // other type throws InvalidCastException, which the catch turns into the empty
                // result.
                DataSet temp = query.SWAnalysis(
                    cityVendorList[0].CityId, 
                    cityVendorList[0].VendorId,
                    cityVendorList[0].VersionId,
                    Context.ObjectFilter, 
                    Context.AnalysisTime,
                    (double)Config.Get("winValueScale"), 
                    (double)Config.Get("maxMultiple"),
                    (double)Config.Get("maxGene"),
                    (double)Config.Get("minWinValue"), 
                    (double)Config.Get("minDensityScale"), 
                    (double)Config.Get("minGene"),
                    (double)Config.Get("nearAddValue"));
                if (temp == null || !temp.Tables.Contains("DTSWAnalysisResult"))
                    return result;
                // The table is copied because a DataTable owned by the service's DataSet cannot
                // also be added to ds. The copy is then renamed for display.
                ds.Tables.Add(temp.Tables["DTSWAnalysisResult"].Copy());
                ds.Tables["DTSWAnalysisResult"].TableName = "搜索窗口优化";
                result = new DataSetResultUnit(ModuleInfo, 0, ds);
            }
            catch(Exception ex)
            {
                LogHandle.Error(ex.Message,ex);
                return result;
            }
            return result;
        }
    }
}
