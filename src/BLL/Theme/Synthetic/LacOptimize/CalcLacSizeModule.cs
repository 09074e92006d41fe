/*
 * Works out a suitable location-area size for each vendor in the filter's first city and compares
 * it with the current network's location areas. For each vendor that has a handler, the module
 * reads sizing parameters from the module configuration. It asks the handler for cell counts per
 * traffic case and records them as rows. It then passes two of those counts to the handler's
 * comparison, whose tables are merged. The comparison table and the size table are returned
 * together in one data-set result.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.LACOptimize;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.LacOptimize
{
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class CalcLacSizeModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "CalcLacSize"; // 模块键名
        public const string DisplayName = "位置区大小计算"; // 模块显示名
        public const string GroupName = "位置区优化"; // 模块组名
        public const string Description = "针对不同厂家计算合理的位置区大小。"; // 模块功能描述
        public const Image Icon = null; // 模块图片
        public static string[] ResultCategories = new string[] { "继续执行" };  // 结果分类
        public static ModuleInfo moduleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, null, ResultCategories, new Color[] { Color.Gray }, ModuleVisualStyles.Both, new byte[] { 1, 1, 1, 1 }, Color.White, Color.LightSteelBlue, Color.Black);


        public CalcLacSizeModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }
        /// <summary>
        /// Builds the sizing parameters from five configuration keys. Numeric values are read
        /// through ToString and double.Parse, so each must render as a number or a FormatException
        /// is thrown. IsCAMUsed must hold a bool and is stored as 1 or 0.
        /// </summary>
        private LacSizeConfig GetFromConfigContext()
        {
            LacSizeConfig my_Conf = new LacSizeConfig()
            {
                AdjCountPerCell = double.Parse((this.Config.Get("AdjCountPerCell")).ToString()),
                CarrierFrequencyCount = double.Parse((this.Config.Get("CarrierFrequencyCount")).ToString()),
                IsCAMUsed = (bool)this.Config.Get("IsCAMUsed") ? 1 : 0,
                PagingChannelCountPerCarr = double.Parse((this.Config.Get("PagingChannelCountPerCarr")).ToString()),
                SharedPagingChannelCount = double.Parse((this.Config.Get("SharedPagingChannelCount")).ToString()),
            };
            return my_Conf;
        }

        public override ResultUnit DoExecute()
        {
            // Only the first city id in the filter decides which vendors are processed.
            int cityId = int.Parse(this.Context.ObjectFilter.CityID[0].ToString());
            IList<CityVendor> vendors = CityVendor.GetCityVendorList(cityId);

            MDataTable disLacTB = null;
            // Each row of this table holds a vendor name, a traffic-case key from the handler's
            // dictionary, and the number of cells in a location area for that case.
            MDataTable lacSTB = new MDataTable("位置区大小");

            lacSTB.Columns.Add("厂商", typeof(string));
            lacSTB.Columns.Add("业务类型", typeof(string));
            lacSTB.Columns.Add("LAC内的小区数目", typeof(double));

            foreach (CityVendor item in vendors)
            {
                ILacOptimize lacOptHandler = LacOptimizeFactory.CreateInstance(item.VendorId, cityId);
                // Vendors with no handler are skipped, so they add no size rows and no comparison
                // rows.
                if (lacOptHandler == null)
                    continue;
                lacOptHandler.JobProgressListener = this.JobProgressListener;
                // The configuration is read again for each vendor, and the sizing uses the end
                // date of the analysis time.
                Dictionary<string, double> resultDic = lacOptHandler.CalcLacSize(this.GetFromConfigContext(), this.Context.AnalysisTime.EndDate);
                string vendorName = Vendor.GetById(item.VendorId).LcName;
                foreach (var pair in resultDic)
                {
                    lacSTB.Rows.Add(new object[] { vendorName, pair.Key, pair.Value });
                }
                // These two dictionary lookups throw KeyNotFoundException if the handler's result
                // lacks either case key. Cases (4) and (3) feed the comparison.
                double a4 = resultDic["（4）有短消息业务时，所有短消息全走业务信道"];
                double a3 = resultDic["（3）有短消息业务时，所有短消息全走寻呼信道"];
                MDataTable tb = lacOptHandler.CompareLacWithCurNetLac(a4, a3, this.Context.AnalysisTime.EndDate);
                // The first non-null comparison table becomes the accumulator. For example, if
                // vendor A returns null and vendor B returns a table, B's table becomes the
                // accumulator. After that, only non-empty tables are merged into it.
                if (disLacTB == null)
                {
                    disLacTB = tb;
                }
                else if (tb != null && tb.Rows.Count > 0)
                {
                    disLacTB.Merge(tb);
                }
            }

            // The comparison table, when present, is added before the size table.
            DataSetResultUnit resultUnit = new DataSetResultUnit(moduleInfo, 1, new DataSet());
            if (disLacTB != null)
            {
                resultUnit.Content.Tables.Add(disLacTB);
            }
            if (lacSTB != null)
            {
                resultUnit.Content.Tables.Add(lacSTB);
            }
            return resultUnit;
        }
    }
}
