/*
 * Runs the pseudo-pilot border parameter check for each vendor of the first filtered city. A
 * failed check stops the run and returns that vendor's error table. Border sectors from vendors
 * whose check passes are merged. If any exist, they overwrite the context filter's cell list,
 * which anything reading that context afterwards will see, and the result is marked as existing.
 * The static module info describes three categories shown as a pie chart.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    using System;
    using Framework.Attributes;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
    using UIDS.Share.BLL.SyntheticAnalysis;
    using UIDS.Model.Share.BaseData;

    [ServiceImplementation(typeof(IModule), Name = "DogusPilotBorderOptimize")]
    public class DogusPilotBorderOptimizeModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "DogusPilotBorderOptimize";
        public const string DisplayName = "伪导频边界参数核查";
        public const string GroupName = "边界优化";
        public const string Description = "伪导频边界问题在实际工程中发现大部分是由参数配置错误导致的。";
        public new const Image Icon = null;

        /// <summary>
        /// Labels in order: no border, border exists, and parameter check error.
        /// </summary>
        public static string[] ResultCategories = new string[]{"不存在边界"
                                                              ,"存在边界"
                                                              ,"参数检查错误"};

        /// <summary>
        /// 结果显示绘图样式
        /// </summary>
        public static RNOP.UIDS.Share.BLL.SyntheticAnalysis.ModuleInfo moduleInfo = new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ModuleInfo(
            ModuleKey,
            DisplayName,
            GroupName,
            Description,
            Icon,
            ResultCategories,
            new Color[] { Color.Gray, Color.Gray, Color.Gray },
            ModuleVisualStyles.Pie,
            new byte[] { 1, 1, 1, 1 },
            Color.White,/*显示细节*/                /*只有饼图有效*/
            Color.LightSteelBlue,
            Color.Black);

        public DogusPilotBorderOptimizeModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        /// <summary>
        /// Only the first city ID in the filter is used, and an empty city list would throw here.
        /// </summary>
        public override ResultUnit DoExecute()
        {
            /*准备网优对象*/
            IList<CityVendor> cityVendors = CityVendor.GetCityVendorList((Int32)Context.ObjectFilter.CityID[0]);
            // 100 is only the starting capacity, and the list grows as vendors add sectors.
            List<string> borderSectors = new List<string>(100);
            foreach (CityVendor cv in cityVendors)
            {
                Theme.DogusPilotBorderOptimize.DogusPilotCheckPara para;
                // A vendor whose check parameters cannot be created is skipped silently and
                // contributes no sectors.
                try
                {
                    para = Theme.DogusPilotBorderOptimize.DogusPilotCheckPara.Create(cv.VendorId, Context.ObjectFilter, Context.AnalysisTime, Context.DataTimeStamp.Value);
                    para.JobProgressListener = JobProgressListener;
                }
                catch
                {
                    continue;
                }
                // A failed check ends the whole run: later vendors go unchecked and sectors
                // already gathered are discarded.
                if (!para.GetDogusPilotBorderAndCheckPara())
                {
                    // The error table goes into a fresh DataSet because a DataTable can belong to
                    // only one DataSet at a time.
                    DataSetResultUnit errorResult = new DataSetResultUnit(moduleInfo, (int)Theme.DogusPilotBorderOptimize.ResultCategory.Error, new DataSet());
                    errorResult.Content.Tables.Add(para.DtErrorResult);
                    return errorResult;
                }
                /*将厂家的边界扇区结果拼接*/
                borderSectors.AddRange(para.BorderSectors);
            }

            // This branch is also reached when the city has no vendors or every vendor was
            // skipped.
            if (borderSectors.Count == 0)
                return new DataSetResultUnit(moduleInfo, (int)Theme.DogusPilotBorderOptimize.ResultCategory.NotExisted, new DataSet());

            /*替换Cell,重新进行查询*/
            Context.ObjectFilter.CellOid = borderSectors.ToArray();
            // The DataSet stays empty, so the found sectors reach callers only through the
            // rewritten filter.
            return new DataSetResultUnit(moduleInfo, (int)Theme.DogusPilotBorderOptimize.ResultCategory.Existed, new DataSet());
        }
    }
}
