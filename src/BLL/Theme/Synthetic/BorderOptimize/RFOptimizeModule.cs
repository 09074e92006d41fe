/*
 * 网优系统2.0开发 - 边界优化分析模块
 */

using System;
using System.Collections.Generic;
using System.Drawing;

using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.CityBorder;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.BorderOptimize
{
    /// <summary>
    /// Registers a border RF optimisation step as an IModule under the name "RFOptimize". DoExecute
    /// gets the border carriers from CityBorderOptimize, using the context's object filter and data
    /// timestamp. It passes them to RFOptimize.DoRFOptimize and wraps any rows that come back in a
    /// DataSetResultUnit. The result's column layout is declared before any data is fetched, so
    /// even the empty early return carries a valid result.
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = "RFOptimize")]
    public class RFOptimizeModule : AbstractModule<AnalysisContext>, IModule
    {
        //模块标识
        public const string ModuleKey = "RFOptimize";
        /// <summary>
        /// DisplayName, GroupName and Description only feed the static moduleInfo below, which
        /// every instance shares.
        /// </summary>
        public const string DisplayName = "RF优化";
        //模块分组标识
        public const string GroupName = "边界优化";
        public const string Description = "城市或者省边界的RF优化主要遵循如下原则：1. 边界基站站距最好达到4公里左右;2. 边界基站天线倾角不宜太小，一般为4-7度左右，以避免双方基站造成越区覆盖。";
        //模块图标，暂时为空
        public const Image Icon = null;
        //模块结果分类
        public static string[] ResultCategories = new string[] { "继续执行" };
        //模块属性定义
        public static ModuleInfo moduleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName,
          Description, Icon, ResultCategories,
            new Color[] { Color.Gray, Color.Gray }, ModuleVisualStyles.Group2X2, new byte[] { 1, 1, 1, 1 },
            Color.White, Color.LightSteelBlue, Color.Black);
        /// <summary>
        /// Passes the shared static moduleInfo, so every instance reports the same metadata.
        /// </summary>
        public RFOptimizeModule(IResultsCollection results)
          : base(moduleInfo, results)
        {
           
        }
        public override ResultUnit DoExecute()
        {
            CityBorderOptimize clsCityBorder = new CityBorderOptimize(this.Context.ObjectFilter, this.Context.DataTimeStamp.Value);
            // Forwards this module's progress listener, so the border lookup reports progress
            // through the module.
            clsCityBorder.JobProgressListener = JobProgressListener;
            // Declares the "RF优化建议" table as two text columns, SectorOid and tgtSectorOid, before
            // any data exists.
            Dictionary<string, IList<RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor>> columns = new Dictionary<string, IList<RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor>>(1);
            columns.Add("RF优化建议", new List<RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor>(2));
            columns["RF优化建议"].Add(new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor("SectorOid", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor.ColumnValueCategories.Text));
            columns["RF优化建议"].Add(new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor("tgtSectorOid", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor.ColumnValueCategories.Text));
            // Starts with an empty DataSet, so every return path hands back a usable result unit.
            DataSetResultUnit result = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet(), null, columns);


            MDataTable dtBorderCarr = clsCityBorder.GetCityBorderCarrs();
            // Without border carriers it returns the empty result with no ResultDescription set.
            if (dtBorderCarr == null || dtBorderCarr.Rows.Count < 1)
            {
                return result;
            }
            result.ResultDescription = "RF优化结果";
            MDataTable dtRFOptResult = RNOP.UIDS.CDMA.BLL.Theme.CityBorder.RFOptimize.DoRFOptimize(dtBorderCarr);
            // The result table is added only when it has rows, so a result can carry a description
            // and still hold no tables.
            if (dtRFOptResult.Rows.Count > 0)
            {
                result.Content.Tables.Add(dtRFOptResult);
            }
            return result;
        }
    }
}
