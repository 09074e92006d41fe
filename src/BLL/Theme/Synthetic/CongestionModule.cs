/*
 * For each vendor of the filter's first city, builds a congestion analysis through
 * CongestionFactory using thresholds read from the module config, runs its flow and merges the
 * returned tables. If the merged table has rows, it gets seven fixed column captions and a table
 * name and becomes the only table in the returned DataSet result.
 */
using System.Collections.Generic;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using System.Data;
using RNOP.UIDS.CDMA.BLL.Theme.Congestion;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    class CongestionModule : AbstractModule<AnalysisContext>, IModule
    {
        #region 公开成员

        /// <summary>
        /// 模块键（标识）
        /// </summary>
        public const string ModuleKey = "CongestionModule";
        
        /// <summary>
        /// 显示名
        /// </summary>
        public const string DisplayName = "拥塞分析";

        /// <summary>
        /// 分组名
        /// </summary>
        public const string GroupName = "拥塞分析";
        
        /// <summary>
        /// 描述
        /// </summary>
        public const string Description = "";

        /// <summary>
        /// 图标
        /// </summary>
        public const Image Icon = null;

        /// <summary>
        /// 用带上下文参数以及结果集的构造函数。
        /// </summary>
        /// <param name="results">结果集</param>
        public CongestionModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {
        }
        
        /// <summary>
        /// 执行分析。
        /// </summary>
        public override ResultUnit DoExecute()
        {
            // This stays null when the city has no vendors, which leaves the result DataSet
            // without tables.
            MDataTable dCommon=null;
            
            #region 分析
            // The thresholds are read once and the same config object is shared by every vendor's
            // analysis.
            CongestionConfig ccg = GetConfigObjectFromContext();

            // Only the first city ID in the filter is used, and it is cast straight to int.
            IList<CityVendor> list = CityVendor.GetCityVendorList((int)Context.ObjectFilter.CityID[0]);
            foreach (CityVendor cv in list)
            {
                // DataTimeStamp must hold a value, because Value on an empty Nullable throws
                // InvalidOperationException.
                CongestionAnalysisBase cab = CongestionFactory.Create(Context.ObjectFilter, Context.DataTimeStamp.Value, cv.VendorId, ccg);
                // Each analysis reports progress through this module's listener.
                cab.JobProgressListener = this.JobProgressListener;
                MDataTable d = cab.DoAnalysisFlow();

                // The first vendor's table becomes the accumulator, and each later table is merged
                // into it.
                if (dCommon == null)
                {
                    dCommon = d;
                }
                else
                {
                    dCommon.Merge(d);
                }
            }
            #endregion

            #region 结果
            DataSetResultUnit dResult = new DataSetResultUnit(ModuleInfo, 1, new DataSet());
            
            if (dCommon != null && dCommon.Rows.Count > 0)
            {
                // Captions are assigned by position, so the analysis tables must hold cell number,
                // cell name, BTS, BSC, district, congestion cause and suggested solution in
                // columns 0 to 6.
                dCommon.Columns[0].Caption = "小区编号";
                dCommon.Columns[1].Caption = "小区名称";
                dCommon.Columns[2].Caption = "所属BTS";
                dCommon.Columns[3].Caption = "所属BSC";
                dCommon.Columns[4].Caption = "所属行政区";
                dCommon.Columns[5].Caption = "拥塞原因";
                dCommon.Columns[6].Caption = "建议解决方案";

                dResult.Content.Tables.Add(dCommon);
                dCommon.TableName = "拥塞分析";
            }
            #endregion

            return dResult;
        }

        /// <summary>
        /// The first two settings are unboxed directly, so the stored value must be a float.
        /// HighTrafficThreshold goes through its string form instead, so a double 0.8 and the
        /// string "0.8" are both accepted.
        /// </summary>
        private CongestionConfig GetConfigObjectFromContext()
        {
            return new CongestionConfig
            {
                CongestionRate = (float)Config.Get("CongestionRate"),
                TrafficEquilibriumThreshold = (float)Config.Get("TrafficEquilibriumThreshold"),
                HighTrafficThreshold = (float.Parse(Config.Get("HighTrafficThreshold").ToString()))
            };
        }
        #endregion

        #region 私有成员

        /// <summary>
        /// 分析结果的种类. 
        /// </summary>
        /// <remarks>
        /// 本分析中可能存在的结果种类.
        /// </remarks>
        public static string[] ResultCategories = { "继续" };

        /// <summary>
        /// 模块信息
        /// </summary>
        public static ModuleInfo ModuleInfo =
            new ModuleInfo(
                ModuleKey, DisplayName, GroupName, Description, Icon,
                ResultCategories);
        #endregion

    }
}
