/*
 * Runs NeiCellOptim.PNErrorCheck once for each vendor and version configured for the filter's
 * first city, and merges the returned tables into one. The static moduleInfo, built from the
 * constants, is passed to the base constructor. If the merged table has rows, it is captioned,
 * named and placed in a single-table DataSet result.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Collections;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.Framework.Attributes;
using System.Data;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize
{
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class PNErrorCheckModule : AbstractModule<AnalysisContext>, IModule
    {
        #region 公开成员

        /// <summary>
        /// 模块键
        /// </summary>
        public const string ModuleKey = "PNErrorCheck";

        /// <summary>
        /// 显示名
        /// </summary>
        public const string DisplayName = "PN错误检查";

        /// <summary>
        /// 分组名
        /// </summary>
        public const string GroupName = "参数优化";

        /// <summary>
        /// 描述
        /// </summary>
        public const string Description = "PN错误检查";

        /// <summary>
        /// 图标
        /// </summary>
        public const Image Icon = null;

        /// <summary>
        /// 用带上下文参数以及结果集的构造函数。
        /// </summary>
        /// <param name="results">结果集</param>
        public PNErrorCheckModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        /// <summary>
        /// 执行分析。
        /// </summary>
        public override ResultUnit DoExecute()
        {
            #region 参数
            NeiCellOptim pNCheck = new NeiCellOptim();
            #endregion

            #region 检查
            // Giving the checker this module's listener lets its progress reports reach the same
            // place as the module's own.
            pNCheck.JobProgressListener = this.JobProgressListener;
            // Only the first city ID in the filter is used, and its string form must parse as an
            // int.
            int cityid = int.Parse(Context.ObjectFilter.CityID[0].ToString());
            IList<CityVendor> izv = CityVendor.GetCityVendorList(cityid);

            MDataTable dCommon = null;
            foreach (CityVendor zv in izv)
            {
                MDataTable d = pNCheck.PNErrorCheck(Context.ObjectFilter,
                        Context.CarrFreq, Context.AnalysisTime.EndDate, zv.VendorId, zv.VersionId);
                // The first result becomes the accumulator even when it is null, in which case the
                // next result replaces it. Later results are merged only when they are non-null
                // and have rows.
                if (dCommon == null)
                {
                    dCommon = d;
                }
                else
                {
                    if (d != null && d.Rows.Count > 0)
                    {
                        dCommon.Merge(d);
                    }
                }
            }
            #endregion

            #region 结果
            // The DataSet starts empty, so a run with no rows still returns a result unit, just
            // with no tables.
            DataSetResultUnit dResult = new DataSetResultUnit(moduleInfo, 1, new DataSet());
            if (dCommon != null && dCommon.Rows.Count > 0)
            {
                // Captions are set before the table is named and added to the result.
                dCommon.SetupCaptions();
                dCommon.TableName = "PN错误检查";
                dResult.Content.Tables.Add(dCommon);
            }
            return dResult;
            #endregion
        }
        #endregion

        #region 私有成员
        /// <summary>
        /// 分析结果的种类. 
        /// </summary>
        /// <remarks>
        /// 本分析中可能存在的结果种类.
        /// </remarks>
        public static string[] ResultCategories
            = { "继续执行"};
        
        /// <summary>
        /// 模块信息
        /// </summary>
        public static ModuleInfo moduleInfo =
            new ModuleInfo(
                ModuleKey, DisplayName, GroupName, Description, Icon,
                ResultCategories,
                new Color[] { Color.Gray },
                ModuleVisualStyles.Gradient,
                new byte[] { 1, 1, 1, 1 },
                Color.White, Color.LightSteelBlue, Color.Black);
        #endregion
    }
}
