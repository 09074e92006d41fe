/*
 * Analysis module that sums traffic per location area. DoExecute reads the first city from the
 * context's object filter, fetches a table through LacTraffic.GetLacTraffic for that filter and
 * the analysis time, and wraps the table in a one-table DataSet result.
 */
using System.Data;
using System.Drawing;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.LACOptimize;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.Share.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.LacOptimize
{
    [ServiceImplementation(typeof(IModule), Name =ModuleKey)]
    public class LacTrafficModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "LacTrafficModule";

        public const string DisplayName = "LAC区话务量汇总";

        public const string GroupName = "位置区优化";

        public const string Description = "LAC区话务量汇总";

        public const Image Icon = null;

        /// <summary>
        /// Passes the static moduleInfo, which is built after ResultCategories because static
        /// initializers run in text order; moving moduleInfo above ResultCategories would hand it a
        /// null category list.
        /// </summary>
        public LacTrafficModule(IResultsCollection results)
            : base(moduleInfo, results)
        { }

        /// <summary>
        /// 默认分析结果的类型
        /// </summary>
        public static string[] ResultCategories = new[] { "继续执行" };

        public override ResultUnit DoExecute()
        {
            // Only element 0 is read, so a filter with no city throws here.
            int cityId = int.Parse(base.Context.ObjectFilter.CityID[0].ToString());
            MDataTable result = LacTraffic.GetLacTraffic(Context.ObjectFilter, Context.AnalysisTime, cityId);

            DataSetResultUnit ru = new DataSetResultUnit(moduleInfo, 1, new DataSet());
            // A null table still yields a result, holding an empty DataSet.
            if (result != null)
            {
                ru.Content.Tables.Add(result);
            }
            ru.ResultDescription = "LAC区话务量汇总：";

            return ru;
        }

        /// <summary>
        /// 默认的模块信息对象
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(ModuleKey, DisplayName,
            GroupName, Description, Icon, ResultCategories, new[] { System.Drawing.Color.Gray });
    }
}
