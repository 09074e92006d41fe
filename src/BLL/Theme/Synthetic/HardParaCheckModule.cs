/*
 * Module that runs two hard-handoff parameter checks in order, for each vendor of the first city
 * in the filter, and stops at the first failure. Stage one runs DogusPilotCheckPara for each
 * vendor, and stage two runs CheckDBPara.CheckPara for each vendor. The first failing vendor's
 * error table is returned as result type 2. If every vendor passes both stages, an empty result of
 * type 1 is returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.BLL.Theme.DogusPilotBorderOptimize;
using RNOP.UIDS.CDMA.BLL.Theme.CityBorder;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    /// <summary>
    /// 硬切换参数检查模块。
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = HardParaCheckModule.ModuleKey)]
    public class HardParaCheckModule : AbstractModule<AnalysisContext>
    {
        /// <summary>
        /// 本模块的惟一键值。
        /// </summary>
        public const string ModuleKey = "HardParaCheckModule";
        /// <summary>
        /// 本模块在界面中显示的名称。
        /// </summary>
        public const string DisplayName = "硬切换参数检查";
        /// <summary>
        /// 本模块在界面中所处的组名称。
        /// </summary>
        public const string GroupName = "边界优化";
        /// <summary>
        /// 本模块在界面中的描述文字。
        /// </summary>
        public const string Description = "硬切换参数检查";

        /// <summary>
        /// 本模块在界面中的图标资源。
        /// </summary>
        public const Image Icon = null;

        /// <summary>
        /// 本模块输出的分类列表。
        /// </summary>
        public static string[] ResultCategories = new string[]
      {
        "参数检查通过",
        "参数检查错误",
        };

        public static ModuleInfo moduleInfo = new ModuleInfo(
           ModuleKey, DisplayName, GroupName, Description, null,
           ResultCategories,
           new Color[] { Color.Gray, Color.Gray },
           ModuleVisualStyles.Annular, new Byte[] { 0x01, 0x01, 0x01, 0x01 },
           Color.White, Color.LightSteelBlue, Color.Black);

        public HardParaCheckModule(IResultsCollection results)
            : base(moduleInfo, results)
        {

        }

        public override ResultUnit DoExecute()
        {
            DataSetResultUnit resultUnit = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet());
            //1.伪导频硬切换
            IList<CityVendor> cityVendorList = CityVendor.GetCityVendorList((int)Context.ObjectFilter.CityID[0]);
            // Only CityID[0] is used, so the filter needs at least one city id; DataTimeStamp must
            // also be set, since .Value on a null timestamp throws.
            foreach (CityVendor cv in cityVendorList)
            {
                int cityvendorid = cv.VendorId;
                DogusPilotCheckPara dpcp;
                // Any exception while creating the checker skips that vendor, with no error row
                // added.
                try
                {
                    dpcp = DogusPilotCheckPara.Create(cityvendorid, this.Context.ObjectFilter, this.Context.AnalysisTime, this.Context.DataTimeStamp.Value);
                    dpcp.JobProgressListener = JobProgressListener;
                }
                catch
                {
                    continue;//找不到版本
                }
                // A failing vendor ends the module at once: its DtErrorResult is returned, and
                // neither later vendors nor the second stage run.
                if (!dpcp.GetDogusPilotBorderAndCheckPara())
                {
                    DataSetResultUnit ret = new DataSetResultUnit(moduleInfo, 2, new System.Data.DataSet());
                    ret.Content.Tables.Add(dpcp.DtErrorResult);
                    return ret;
                }
            }
            //2。负邻区检查
            CheckDBPara cd = new CheckDBPara();
            // Reached only when every vendor passed or was skipped in stage one; the same city
            // vendor list is walked again.
            foreach (CityVendor cv in cityVendorList)
            {
                int cityvendorid = cv.VendorId;
                MDataTable mt = cd.CheckPara(cityvendorid, this.Context.ObjectFilter, this.Context.DataTimeStamp.Value);
                // Any row in the returned table counts as a failure and is returned as the type 2
                // result.
                if(mt.Rows.Count>0)
                {
                    DataSetResultUnit ret = new DataSetResultUnit(moduleInfo, 2, new System.Data.DataSet());
                    ret.Content.Tables.Add(mt);
                    return ret;
                }
            }
            // Both stages passed, so the empty type 1 result built at the start is returned.
            return resultUnit;
        }
    }
}
