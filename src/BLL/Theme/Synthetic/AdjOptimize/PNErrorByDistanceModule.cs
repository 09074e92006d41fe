/*
 * Registers an analysis module that checks neighbouring cells for reused PNs. DoExecute takes the
 * first city from the context filter and looks up that city's vendor/version pairs. It runs
 * NeiCellOptim.AdjSamePNCheck once per pair, with the configured AREA value, and merges the tables
 * into one. The merged table is wrapped in a category-1 result unit; when nothing was found, the
 * unit carries an empty DataSet instead.
 */
using System;
using System.Collections.Generic;
using System.Data;

using RNOP.Framework;
using RNOP.Framework.Attributes;

using RNOP.UIDS.Share.BLL;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.Model;
using System.Drawing;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize
{
    [ServiceImplementation(
        new Type[] { typeof(IModule) },
        Name = ModuleKey)]
    public class PNErrorByDistanceModule : AbstractModule<AnalysisContext>
    {
        #region Module Info
        public const string ModuleKey = "PNErrorByDistance";
        public const string DisplayName = "邻近小区同PN检查";
        public const string GroupName = "参数分析";
        public const string Description = "邻近小区同PN检查";
        public const Image Icon = null;

        // A single category, since DoExecute returns category 1 whether or not rows were found.
        public static string[] ResultCategories = new string[] { "继续执行" };
        public static ModuleInfo moduleInfo = new ModuleInfo(
                ModuleKey,
                DisplayName,
                GroupName,
                Description,
                Icon,
                ResultCategories,
                new Color[] { Color.Gray },
                ModuleVisualStyles.Default,
                new byte[] { 1, 1, 1, 1 },
                Color.White, Color.LightSteelBlue, Color.Black);
        #endregion

        //***构造函数***************
        public PNErrorByDistanceModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        //******************************
        public override ResultUnit DoExecute()
        {
            NeiCellOptim nco = new NeiCellOptim();
            // The module's listener is handed on so progress from the per-vendor checks reaches
            // the same job.
            nco.JobProgressListener = JobProgressListener;
            // Only the first city in the filter is analysed; CityID must hold at least one entry
            // whose text parses as an int, otherwise this throws.
            int cityID = int.Parse(Context.ObjectFilter.CityID[0].ToString());
            //获取厂家版本信息
            IList<CityVendor> addressList = CityVendor.GetCityVendorList(cityID);

            //逐个厂家版本进行分析,再将分析结果合并
            MDataTable dtRet = null;
            foreach (CityVendor address in addressList)
            {
                
                MDataTable dt = nco.AdjSamePNCheck(Context.ObjectFilter, Context.CarrFreq, Context.AnalysisTime.EndDate, address.VendorId, address.VersionId, (float)Config.Get("AREA"));
                // The first non-null table becomes the accumulator, even if it is empty; a null
                // result leaves dtRet null, so the next table can take its place.
                if (dtRet == null)
                {
                    dtRet = dt;
                }
                else
                {
                    // Later tables are merged only when they are non-null and have rows, so empty
                    // results from other vendor versions add nothing.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        dtRet.Merge(dt);
                    }
                }
            }
            DataSetResultUnit resultUnitSA = new DataSetResultUnit(moduleInfo, 1, new DataSet());
            // Captions and the table name are set only when rows exist; otherwise the result holds
            // a DataSet with no tables.
            if (dtRet != null && dtRet.Rows.Count > 0)
            {
                dtRet.SetupCaptions();
                dtRet.TableName = "邻近小区同PN检查";
                resultUnitSA.Content.Tables.Add(dtRet);
            }
            return resultUnitSA;
        }
    }
}
