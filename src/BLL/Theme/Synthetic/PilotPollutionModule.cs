/*
 * Registers the pilot-pollution analysis module. DoExecute first copies module settings into the
 * static parameter holders for 1X, DO and shared values and reads the service type. It then gets
 * the matching calculator from a factory, runs it over the selected cells and renders the top-N
 * cells as a table. Because HandleParms writes static members, those values stay set for any later
 * reader of the holders. Category 1 carries the table; category 2 is returned when no cells are
 * selected or the top-N list is empty.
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
using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;
using RNOP.UIDS.CDMA.Model.Enums;


namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    [ServiceImplementation(
        new Type[] { typeof(IModule) },
        Name = ModuleKey)]
    public class PilotPollutionModule : AbstractModule<AnalysisContext>
    {
        #region Module Info
        public const string ModuleKey = "PilotPollution";
        public const string DisplayName = "导频污染分析";
        public const string GroupName = "导频污染分析";
        public const string Description = "工程上，导频污染通常指当移动台的激活集中有四个或者更多导频信号，这些导频信号强度都比T_ADD门限大，而且有时没有一个信号的强度足够大成为真正的主导频。";
        public const Image Icon = null;

        // DoExecute returns 1 when it produces a table and 2 otherwise, in the order these two
        // categories are listed.
        public static string[] ResultCategories = new string[] { "存在导频污染", "不存在导频污染" };
        public static ModuleInfo moduleInfo = new ModuleInfo(
                ModuleKey,
                DisplayName,
                GroupName,
                Description,
                Icon,
                ResultCategories,
                new Color[] { Color.Gray, Color.Gray },
                ModuleVisualStyles.Default,
                new byte[] { 1, 1, 1, 1 },
                Color.White, Color.LightSteelBlue, Color.Black);
        #endregion

        // Defaults to 1X but is overwritten from the ServiceType setting each time HandleParms
        // runs; it decides which calculator the factory returns.
        private ServiceTypes serviceType = ServiceTypes.OneX;
        //***构造函数***************
        public PilotPollutionModule(IResultsCollection results)
            : base(moduleInfo, results)
        {
        }

        //******************************
        /// <summary>
        /// 通过服务模块的参数配置获取计算方法需要的参数
        /// </summary>
        private void HandleParms()
        {
            // Each setting is looked up by the exact key written here and parsed; a missing key or
            // unparsable text throws, and any assignments made before that point remain in the
            // static holders.
            PilotPollutionParams1X.StrengthDeltaThreshold = float.Parse(Config.Get("StrengthDeltaThrehold").ToString());
            PilotPollutionParams1X.ActiveSetRatioWeight = float.Parse(Config.Get("ActiveSetRatioWeight").ToString());
            PilotPollutionParams1X.IsPollutedThreshold = float.Parse(Config.Get("IsPollutedThreshold").ToString());
            PilotPollutionParams1X.ActiveSetCountThreshold = float.Parse(Config.Get("AcitveSetThrehold").ToString());
            // 提取PSMM的方式
            PilotPollutionParams.PSMMSamplingPos = (PSMMSamplingPos)Enum.Parse(typeof(PSMMSamplingPos), Config.Get("PSMMSamplingPos").ToString());
            // T_ADD的默认值
            PilotPollutionParams1X.T_AddDefaultValue = float.Parse(Config.Get("TAddDefaultValue").ToString());
            // MinCdlCount and PSMMSamplingPos go to the shared holder, while the thresholds above
            // go to the 1X holder and those below to the DO holder.
            PilotPollutionParams.MinCdlCount = int.Parse(Config.Get("MinCdlCount").ToString());
            //DO参数
            PilotPollutionParamsDO.MinSINR = float.Parse(Config.Get("MinSINR").ToString());
            PilotPollutionParamsDO.MinRxPower = float.Parse(Config.Get("MinRxPower").ToString());
            PilotPollutionParamsDO.MinStrongPilotCount = int.Parse(Config.Get("MinStrongPilotCount").ToString());
            PilotPollutionParamsDO.MaxStrongWeakSINRDiffer = float.Parse(Config.Get("MaxStrongWeakSINRDiffer").ToString());

            //其它参数
            serviceType = (ServiceTypes)Enum.Parse(typeof(ServiceTypes), Config.Get("ServiceType").ToString());
        }

        public override ResultUnit DoExecute()
        {

            #region 根据分析维度获得计算运行时参数
            // Must come before the factory call, because serviceType and the static parameters it
            // sets are what the calculator uses.
            HandleParms();
            #endregion 根据分析维度获得计算运行时参数
            #region 对选择的小区进行计算
            IPilotPollutionCalculator calc = new PilotPollutionFactory().GetCalculator(serviceType);
            calc.JobProgressListener = JobProgressListener;
            // With a null or empty cell list no calculation runs and execution falls through to
            // category 2.
            if (Context.ObjectFilter.CellOid != null && Context.ObjectFilter.CellOid.Length > 0)
            {
                //获取计算结果
                IPilotPollutionResultForSectors calcRet =
                    calc.CalcForSectors(int.Parse(Context.ObjectFilter.CityID[0].ToString()), Context.ObjectFilter.CellOid,
                        Context.AnalysisTime, Context.CarrFreq);

                // TopNCount limits how many cells are listed and also names the table; for
                // example, 10 gives "导频污染 TOP10".
                int topN = Convert.ToInt32(Config.Get("TopNCount"));
                Dictionary<string, PilotPollutionCalcStorage> topNList = calcRet.GetTopNListWithFullInfo(topN);
                // Category 1 is returned only when at least one cell is in the top-N list.
                if (topNList.Count > 0)
                {
                    // cols maps each table name to its column descriptors and is given to the
                    // result unit, which thereby learns how to treat the columns of the table
                    // built below.
                    var cols = new Dictionary<string, IList<ColumnDescriptor>>(1);
                    DataSetResultUnit result = new DataSetResultUnit(moduleInfo, 1, new DataSet(), null, cols);
                    result.ResultDescription = "导频污染明细";
                    DataTable data = new DataTable();
                    data.TableName = "导频污染 TOP" + topN + "";
                    data.Columns.Add("小区OID", typeof(string));
                    data.Columns.Add("小区名称", typeof(string));
                    data.Columns.Add("被污染概率", typeof(string));
                    data.Columns.Add("污染数", typeof(int));
                    data.Columns.Add("通话数", typeof(int));
                    cols.Add(data.TableName, new List<ColumnDescriptor>(1));
                    // Marks the cell-OID column with the OID category and the SECTOR object type.
                    cols[data.TableName].Add(new ColumnDescriptor("小区oid", ColumnDescriptor.ColumnValueCategories.OidCategory, "SECTOR"));
                    foreach (KeyValuePair<string, PilotPollutionCalcStorage> kvp in topNList)
                    {
                        CSector sector = CSector.GetById(kvp.Key);
                        // If the sector lookup returns null, the label falls back to the key
                        // followed by a note that the sector is missing or outdated.
                        string name = kvp.Key + " （扇区不存在或者过时）";
                        if (sector != null)
                        {
                            name = sector.LcName;
                        }
                        // The pollution ratio is stored as a percent string rounded to two
                        // decimals; for example, 0.4567 becomes "45.67%". Because the column is a
                        // string, it sorts as text, not by number.
                        data.Rows.Add(new object[] 
                            {
                                kvp.Key,
                                name,
                                Math.Round((double)(kvp.Value.result*100), 2).ToString()+"%",
                                kvp.Value.isPollutedCount,
                                kvp.Value.cdlCount
                            });

                    }
                    result.Content.Tables.Add(data);
                    return result;
                }
            }
            #endregion 对选择的小区进行计算
            // Reached when no cells are selected or the top-N list is empty; it returns category 2
            // with an empty DataSet.
            return new DataSetResultUnit(moduleInfo, 2, new DataSet());
        }
    }

}
