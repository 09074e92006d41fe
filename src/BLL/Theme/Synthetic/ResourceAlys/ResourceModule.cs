/*
 * Runs the resource check for one city as a pluggable analysis module. DoExecute reads four
 * thresholds from configuration and creates one analyser for each vendor/version of the first city
 * in the context filter. Each analyser's four result tables are merged slot by slot. Non-empty
 * tables get column captions chosen by their column count, 8 or 10, and a name built from the
 * slot's limiting factor. Those tables go into a DataSetResultUnit together with a per-table
 * SectorOID column descriptor, and the unit's description says whether any problem rows were
 * found.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.Theme.ResourceAlys;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ResourceAlys
{
    /// <summary>
    /// Registered as an IModule under ModuleKey, so the module is located by that key.
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class ResourceModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "ResourceAlys";
        public const string DisplayName = "数据业务资源分析";
        public const string GroupName = "资源分析";
        public const string Description = "检查指定小区是否存在资源问题。";
        public const Image Icon = null;

        // 主体, 实际是“建议”的分类
        public static string[] ResultCategories = { "继续" };

        /// <summary>
        /// Built once from the constants above and shared by every instance.
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, Icon, ResultCategories);

        public ResourceModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {
        }

        public override ResultUnit DoExecute()
        {
            // Four slots. The slot index fixes the meaning used by the captions below: 0 for GE, 1
            // for WalshCode, 2 for Abis and 3 for power.
            MDataTable[] tbls = new MDataTable[4];
            //这里要根据 各个厂家 取不同数据
            ResourceConfig resourceConfig = GetConfigObjectFromContext();
            // Only the first city id in the filter is analysed.
            IList<CityVendor> lstCityVendor = CityVendor.GetCityVendorList((int)Context.ObjectFilter.CityID[0]);

            //形成总表
            foreach (CityVendor cityVendor in lstCityVendor)
            {
                ResourceAlysBase Base = ResourceAlysFactory.Create(Context.ObjectFilter, Context.AnalysisTime,
                                                                   cityVendor.VendorId, cityVendor.VersionId,
                                                                   resourceConfig);
                // The factory can return null for a vendor/version it has no analyser for; that
                // vendor is skipped.
                if (Base == null)
                    continue;
                // Each analyser reports through the module's listener, so progress appears on the
                // same job.
                Base.JobProgressListener = JobProgressListener;
                MDataTable[] tmpTbls = Base.DoResourceAlys();
                // The first vendor's table fills an empty slot, and later tables are merged into
                // it. DataTable.Merge matches columns by name and adds any columns that are
                // missing.
                for (int i = 0; i < tmpTbls.Length; i++)
                {
                    if (tbls[i] == null)
                    {
                        tbls[i] = tmpTbls[i];
                    }
                    else
                    {
                        //同一个小区的参数可能出现在不同的文件中，这是要汇总，在Merger显示同列列
                        tbls[i].Merge(tmpTbls[i]);
                    }
                }
            }
            //匹配数据
            string xianzhi = "";
            
            bool bHas = false;
            bool[] tblExist = new bool[tbls.Length];
            for (int i = 0; i < tbls.Length; i++)
            {
                if (tbls[i] != null && tbls[i].Rows.Count > 0)
                {
                    tblExist[i] = true;
                    bHas = true;
                    // Captions are set by column position. The 8-column layout lists 2X to 16X
                    // reductions, and the 10-column layout lists 1X to 32X. Slot 2 gets a
                    // different factor label in each layout.
                    if (tbls[i].Columns.Count == 8)
                    {
                        switch (i)
                        {
                            case 0:
                                xianzhi = "GE不足";
                                break;
                            case 1:
                                xianzhi = "WalshCode不足";
                                break;
                            case 2:
                                xianzhi = "Abis链路容量不足";
                                break;
                            case 3:
                                xianzhi = "功率不足";
                                break;
                            default:
                                break;
                        }

                        tbls[i].Columns[0].Caption = "小区编号";
                        tbls[i].Columns[1].Caption = "小区名称";
                        tbls[i].Columns[2].Caption = xianzhi + "导致降速次数";
                        tbls[i].Columns[3].Caption = "2X降速成功次数";
                        tbls[i].Columns[4].Caption = "4X降速成功次数";
                        tbls[i].Columns[5].Caption = "8X降速成功次数";
                        tbls[i].Columns[6].Caption = "16X降速成功次数";
                        tbls[i].Columns[7].Caption = xianzhi + "导致降速的比例%";
                    }
                    else if (tbls[i].Columns.Count == 10)
                    {
                        switch (i)
                        {
                            case 0:
                                xianzhi = "GE不足";
                                break;
                            case 1:
                                xianzhi = "WalshCode不足";
                                break;
                            case 2:
                                xianzhi = "前向Abis带宽限速";
                                break;
                            case 3:
                                xianzhi = "功率不足";
                                break;
                            default:
                                break;
                        }

                        tbls[i].Columns[0].Caption = "小区编号";
                        tbls[i].Columns[1].Caption = "小区名称";
                        tbls[i].Columns[2].Caption = "前向SCH限速总次数(" + xianzhi + ")";
                        tbls[i].Columns[3].Caption = "1X降速成功次数";
                        tbls[i].Columns[4].Caption = "2X降速成功次数";
                        tbls[i].Columns[5].Caption = "4X降速成功次数";
                        tbls[i].Columns[6].Caption = "8X降速成功次数";
                        tbls[i].Columns[7].Caption = "16X降速成功次数";
                        tbls[i].Columns[8].Caption = "32X降速成功次数";
                        tbls[i].Columns[9].Caption = "前向SCH限速(" + xianzhi + ")比例%";
                    }
                    // The table name carries the factor label and is also used as the key of the
                    // descriptor dictionary below.
                    tbls[i].TableName = "数据业务资源分析_" + xianzhi;
                }
                else
                {
                    tblExist[i] = false;
                }
            }
            //小区定制报表
            var dict = new Dictionary<string, IList<ColumnDescriptor>>();
            // Each non-empty table gets one descriptor for its SectorOID column, stored under the
            // table's name.
            for (int i = 0; i < tbls.Length; i++)
            {
                if (tblExist[i])
                {
                    dict.Add(tbls[i].TableName, new List<ColumnDescriptor>());
                    dict[tbls[i].TableName].Add(new ColumnDescriptor("SectorOID", ColumnDescriptor.ColumnValueCategories.SectorOID, "SECTOR"));
                }
            }

            DataSetResultUnit resultSetting;
            // The descriptor dictionary is passed only when problem rows exist. Otherwise the unit
            // is created without it.
            if (bHas == true)
            {
                resultSetting = new DataSetResultUnit(ModuleInfo, 1, new DataSet(), null, dict);
                resultSetting.ResultDescription = "存在资源问题";
            }
            else
            {
                resultSetting = new DataSetResultUnit(ModuleInfo, 1, new DataSet());
                resultSetting.ResultDescription = "不存在资源问题";
            }
            // Tables are added to the unit's DataSet in slot order after the unit is constructed.
            for (int i = 0; i < tbls.Length; i++)
            {
                if (tblExist[i])
                {
                    resultSetting.Content.Tables.Add(tbls[i]);
                }
            }


            return resultSetting;
        }


        /// <summary>
        /// float.Parse uses the current culture and throws FormatException when a threshold value
        /// is not numeric.
        /// </summary>
        private ResourceConfig GetConfigObjectFromContext()
        {
            return new ResourceConfig
                {
                    ResourceCE = float.Parse(Config.Get("ResourceCEThreshold").ToString()),
                    ResourceWalshCode = float.Parse(Config.Get("ResourceWalshCodeThreshold").ToString()),
                    ResourceAbis = float.Parse(Config.Get("ResourceAbisThreshold").ToString()),
                    ResourcePower = float.Parse(Config.Get("ResourcePowerThreshold").ToString())
                };
        }
    }
}
