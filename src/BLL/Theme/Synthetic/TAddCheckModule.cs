/*
 * Checks T_ADD parameter settings for the context. Module configuration says which parameter
 * column belongs to each parameter table. For every vendor and version serving the first city,
 * TAddCheck then runs against that vendor's parameter table with an upper limit of -12. Each
 * vendor's flagged rows become a table of their own. A combined TAdd distribution table, summed
 * across vendors, feeds a pie chart in the returned DataSetResultUnit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Image = System.Drawing.Image;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.Framework.Attributes;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    [ServiceImplementation(new Type[]{typeof(IModule)}, Name = "TAddCheck")]
    public class TAddCheckModule : AbstractModule<AnalysisContext>
    {
        /// <summary>
        /// 结果分类
        /// </summary>
        public static string[] ResultCategories = new string[] { @"未超出门限", @"超出门限" };

        /// <summary>
        /// 模块信息
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo("TAddCheck", "T_ADD设置检查", GroupName,
            Description, Icon, ResultCategories);

        /// <summary>
        /// 模块的描述
        /// </summary>
        public const string Description =
            @"检查指定时间内指定网元的T_ADD参数设置情况。";

        /// <summary>
        /// 模块显示名称
        /// </summary>
        public const string DisplayName = @"T_ADD设置检查";

        /// <summary>
        /// 模块的分组
        /// </summary>
        public const string GroupName = @"参数优化";
        
        /// <summary>
        /// 模块的图标
        /// </summary>
        public const Image Icon = null;
        
        /// <summary>
        /// 模块的索引
        /// </summary>
        public const string ModuleKey = @"TAddCheck";

        public TAddCheckModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {
        }
        public override ResultUnit DoExecute()
        {
            // This default carries no ModuleInfo. The caller gets it when the filter has no city,
            // the context has no timestamp, or no vendor yields rows.
            DataSetResultUnit result = new DataSetResultUnit(new DataSet());
            double fTaddUpLimit = -12;
            if (Context.ObjectFilter.CityID.Length > 0)
            {
                IList<ModCommCfgData> dataList = ModCommCfgData.GetPlatParaAttrDefList(ModuleKey);
                // Maps parameter table name to parameter ID. When two configured definitions share
                // a table name, the first one kept wins; IDs with no definition are skipped.
                Hashtable hashtable = new Hashtable();
                foreach(var data in dataList)
                {
                    PlatParaAttrDef platParaAttrDef = PlatParaAttrDef.GetById(data.ItemValue);
                    if (platParaAttrDef != null)
                        if (!hashtable.Contains(platParaAttrDef.TableName))
                            hashtable.Add(platParaAttrDef.TableName, platParaAttrDef.ParaId);
                }
                

                IList<CityVendor> cityVendorList = CityVendor.GetCityVendorList(int.Parse(Context.ObjectFilter.CityID[0].ToString()));

                DataSet ds = new DataSet();
                foreach (var item in cityVendorList)
                {
                    // Resolves the vendor- and version-specific parameter table. A vendor whose
                    // table has no entry in the map is skipped entirely.
                    string sTableName = PlatVendorTable.GetParaTableName(item.VendorId, item.VersionId, "L00604", 0);
                    TAddCheck check = new TAddCheck();

                    if (hashtable.Contains(sTableName))
                    {
                        if (Context.DataTimeStamp.HasValue)
                        {
                            MDataTable mdata = check.CheckTadd(sTableName, hashtable[sTableName].ToString(), fTaddUpLimit, Context.DataTimeStamp.Value);

                            IElementData vendorTrans = new VendorTrans();
                            mdata.TableName = vendorTrans.GetName(item.VendorId).ToString() + "Tadd超门限";
                            if (mdata.Rows.Count > 0)
                            {
                                ds.Tables.Add(mdata);

                                List<string> yColumns = new List<string>();
                                // Counts how often each value of the configured parameter column
                                // appears in this vendor's rows, exposing that value as TAdd so
                                // distributions from different vendors share columns.
                                MDataTable distribution = mdata.SelectGroupByInto("TAdd分布统计", string.Format("count({0}) 出现次数,{0} TAdd", hashtable[sTableName]), "", hashtable[sTableName].ToString());
                                // When an earlier vendor already produced a distribution, its rows
                                // are merged in and regrouped with a sum. Vendor A with -14 seen 3
                                // times, plus vendor B with -14 twice and -13 once, ends as -14: 5
                                // and -13: 1.
                                if (ds.Tables.Contains("TAdd分布统计"))
                                {
                                    distribution.Merge(ds.Tables["TAdd分布统计"]);
                                    // The old table is removed before the regrouped one is added
                                    // back, because a DataSet cannot hold two tables with the same
                                    // name.
                                    ds.Tables.Remove("TAdd分布统计");
                                    distribution = distribution.SelectGroupByInto("TAdd分布统计", "sum(出现次数) 出现次数,TAdd", "", "TAdd");
                                }
                                ds.Tables.Add(distribution);
                                yColumns.Add("出现次数");

                                ChartDescriptor chart = new ChartDescriptor("分布图", ChartTypes.Pie, "TAdd分布统计", "TAdd", yColumns);
                                IList<ChartDescriptor> charts = new List<ChartDescriptor>();
                                charts.Add(chart);
                                if (ds.Tables.Count > 0)
                                {
                                    // The result is rebuilt after each vendor from the shared,
                                    // growing DataSet, using category 2. The last vendor with rows
                                    // therefore produces the returned object, and earlier vendors'
                                    // tables stay included in it.
                                    result = new DataSetResultUnit(ModuleInfo, 2, ds, charts);
                                }
                                else
                                {
                                    result = new DataSetResultUnit(ModuleInfo, 0, ds);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
