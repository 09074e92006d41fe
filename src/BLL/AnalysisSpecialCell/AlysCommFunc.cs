/*
 * Builds and runs call-detail-record queries for special-cell analysis and turns evaluation
 * templates into the settings used to judge each record. GetCounterIds reads the module
 * configuration for a vendor and version and yields the counters to select, plus the time, join
 * and carrier counters. QueryData and both QuerySectorData overloads put these into
 * CdlQueryColumns and CdlQueryCondition, save the chosen sectors in a temporary table and pass
 * everything to an ICdlQuery from ServiceLocator. The template methods map a comma-separated ID
 * list, by position, onto cover and indicator settings. GetParaValue or GetEvDoParaValue then
 * supply values that GetBoolExpress substitutes into an item's expression and evaluates.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using System.Data.Odbc;
using Ralvitor.RNOP.Common.Jobs;

using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework;
using MetarExpression;

using RNOP.UIDS.BLL.Share.Utils;
using CmnModelCustomObj = RNOP.UIDS.CustomObjects;
using RNOP.UI.CDMA.AnalysisSpecialCell.Evaluation;
using RNOP.UIDS.CDMA.Model.AnalysisSpecialCell;
using CDMADAL = RNOP.UIDS.CDMA.DAL;
using System.Data.SQLite;

namespace RNOP.UIDS.CDMA.BLL.AnalysisSpecialCell
{
    /// <summary>
    /// Stateless static helpers: the only data members are the readonly and constant name strings
    /// below, so the methods can be called from any thread without shared state of their own.
    /// </summary>
    public class AlysCommFunc
    {
        /// <summary>
        /// 初始数据类型编码
        /// </summary>
        internal static readonly string InitDelayFiledName = "init_pilot_oneway_delay";

        /// <summary>
        /// 模块名称编号头部
        /// </summary>
        private const string ModNameHeadOneX = "AlysSpecialCell_CDL_COUNTER_";
        /// <summary>
        /// EV-DO counterpart of the prefix above, chosen only when the service type is EvDO.
        /// </summary>
        private const string ModNameHeadEvDo = "AlysSpecialCell_EVDO_CDL_COUNTER_";

        #region 数据查询

        /// <summary>
        /// 构造CDL请求参数(1x)
        /// </summary>
        /// <param name="isInitData">是否为初始数据请求</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="versionId">版本Id</param>
        /// <param name="timeCounterId">时间列编号(用于输出格式化时间对象)</param>
        /// <param name="joinCounterId">连表CounterId</param>
        /// <param name="carrfreqCounterId">载波字段名称</param>
        /// <returns>CounterId集合</returns>
        private static List<string> GetCounterIds(bool isInitData, int vendorId, int versionId,
            out string timeCounterId, out string joinCounterId, out string carrfreqCounterId)
        {
            // Always resolves the 1x module; both QuerySectorData overloads rely on this.
            return GetCounterIds(isInitData, vendorId, versionId, ServiceTypes.OneX, out timeCounterId, out joinCounterId, out carrfreqCounterId);
        }

        /// <summary>
        /// 构造CDL请求参数
        /// </summary>
        /// <param name="isInitData">是否为初始数据请求</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="versionId">版本Id</param>
        /// <param name="timeCounterId">时间列编号(用于输出格式化时间对象)</param>
        /// <param name="joinCounterId">连表CounterId</param>
        /// <param name="carrfreqCounterId">载波字段名称</param>
        /// <param name="serviceType">业务类型</param>
        /// <returns>CounterId集合</returns>
        private static List<string> GetCounterIds(bool isInitData, int vendorId, int versionId, ServiceTypes serviceType,
            out string timeCounterId, out string joinCounterId, out string carrfreqCounterId)
        {
            // Any service type other than EvDO falls back to the 1x prefix.
            string modName = (serviceType == ServiceTypes.EvDO) ? (ModNameHeadEvDo + vendorId + "_" + versionId) : (ModNameHeadOneX + vendorId + "_" + versionId);
            // Only rows for this module with IsValid equal to 1 are read. If none match, the
            // returned list is empty and all three out values keep the values set just below.
            IList<ModCommCfgData> configItems = ModCommCfgData.Find("ModName", modName, "IsValid", 1);
            List<string> counterIds = new List<string>();
            timeCounterId = "";
            joinCounterId = "";
            carrfreqCounterId = "";
            // Rows whose text begins with this prefix belong to the requested snapshot. For
            // example, with isInitData true, " Init_Sector_OID " becomes init_sector_oid, its
            // value is selected, and it also becomes the join counter.
            string currentParaName = isInitData ? "init_" : "last_";
            foreach (ModCommCfgData config in configItems)
            {
                // Text is trimmed and lowercased before matching, so the configured case and
                // padding do not matter; the value is only trimmed.
                string itemText = config.ItemText.Trim().ToLower();
                string itemValue = config.ItemValue.Trim();
                if (itemText.StartsWith(currentParaName))
                {
                    counterIds.Add(itemValue);
                    //获取当前数据（一条数据）关联小区的连接情况
                    if (itemText == currentParaName + "sector_oid") joinCounterId = itemValue;
                    //载波
                    else if (itemText == currentParaName + "carr_freq") carrfreqCounterId = itemValue;
                }
                else if (itemText == "call_start_time") timeCounterId = itemValue;
                else if (itemText == "pilot_str")
                    counterIds.Add(itemValue);
                else if (itemText == "last_actset_plt_num")
                    counterIds.Add(itemValue);
                else if (itemText == "init_actset_plt_num")
                    counterIds.Add(itemValue);
            }
            return counterIds;
        }

        /// <summary>
        /// 查询服务数据(结果集的迭代)
        /// </summary>
        /// <param name="progressListener">进度监听器</param>
        /// <param name="cityId">城市Id</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="versionId">话单版本Id</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="sectorOids">关选小区oids</param>
        /// <param name="carrFreq">载波</param>
        /// <param name="isInitData">是否为初始数据查询</param>
        /// <param name="time">时间对象</param>
        /// <returns>服务数据迭代器</returns>
        internal static IRecordEnumerator QueryData(IJobProgressListener progressListener, int cityId, int vendorId, int versionId, ServiceTypes serviceType, string[] sectorOids, int carrFreq, bool isInitData, AlysTime time)
        {
            // Returns a record enumerator instead of a filled table. The sector array must be
            // non-empty; otherwise the 请选择网元 exception thrown inside the try block is caught below
            // and rethrown wrapped.
            progressListener.ReportWorkProgress("构造输出字段对象");
            CdlQueryColumns outputColumns = new CdlQueryColumns(vendorId, versionId, serviceType);
            string timeCounterId, joinCounterId, carrfreqCounterId;
            // 构造字段
            List<string> queryCounterIds = GetCounterIds(isInitData, vendorId, versionId, serviceType, out timeCounterId, out joinCounterId, out carrfreqCounterId);
            // Each configured counter ID becomes an output column, in configuration order.
            for (int i = 0; i < queryCounterIds.Count; i++) outputColumns.AddByCounterIds(queryCounterIds[i]);

            // The join field name passed to the query is this literal, while the matching join
            // counter comes from the configuration.
            string currentParaName = isInitData ? "init_sector_oid" : "last_sector_oid";
            string currentCarrfreq = isInitData ? "init_carr_freq" : "last_carr_freq";
            if (ServiceTypes.OneX == serviceType)//如果为1x，添加 初始发射延时
            {
                outputColumns.AddCommonFields(isInitData ? AlysCommFunc.InitDelayFiledName : AlysCommFunc.InitDelayFiledName);
            }

            // 构造查询参数
            progressListener.ReportWorkProgress("构造查询条件对象");
            // Conditions are built for the same vendor, version and service type as the columns.
            CdlQueryCondition searchCondition = new CdlQueryCondition(vendorId, versionId, serviceType);
            string tempTableName = string.Empty;
            string joinCounterFiled = currentParaName;
            //设置时间条件
            searchCondition.AddAlysTime(time, timeCounterId);
            // -1 means no carrier filter. Any other value, for example 283, adds a condition on
            // the configured carrier counter.
            if (carrFreq != -1) searchCondition.AddCounterId(carrfreqCounterId, carrFreq);
            try
            {
                progressListener.ReportWorkProgress("构造选择网元集合临时表");
                // A temporary table is created only for a non-null, non-empty sector array.
                // Otherwise the name stays empty and the next line throws.
                if (null != sectorOids && sectorOids.Length > 0) tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorOids, "sectoroid");
                if (tempTableName == string.Empty) throw new Exception("请选择网元");

                progressListener.ReportWorkProgress("执行话单查询");
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = progressListener;
                // SetupQuery receives all parameters, and TempTableName is set again on the same
                // instance before the enumerator is produced from it.
                cdlQuery.SetupQuery(cityId, outputColumns, searchCondition, tempTableName, joinCounterFiled, joinCounterId);
                cdlQuery.TempTableName = tempTableName;
                // This method deletes no temporary table; the name is left set on cdlQuery.
                return cdlQuery.QueryForRecordEnumerator();
            }
            catch (Exception ex)
            {
                // Every failure, including the missing-sector check, is logged at info level and
                // rethrown with the original as the inner exception.
                LogHandle.Info(ex);
                throw new Exception("全网覆盖分析查询错误", ex);
            }
        }
        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="progressListener">进度监听器</param>
        /// <param name="cityId">城市Id</param>
        /// <param name="time">时间</param>
        /// <param name="sectorOids">待分析网元Id集合</param>
        /// <param name="vendorId">厂家</param>
        /// <param name="versionId">版本(话单xml配置项)</param>
        /// <param name="isInitData">是否初始数据</param>
        /// <returns>查询结果集对象</returns>
        public static MDataTable QuerySectorData(IJobProgressListener progressListener, int cityId, AlysTime time, string[] sectorOids, int vendorId, int versionId, bool isInitData)
        {
            // Same pipeline as QueryData, fixed to 1x, but it returns an MDataTable from Query,
            // applies no carrier filter and adds no delay field.
            progressListener.ReportWorkProgress("构造输出字段对象");
            CdlQueryColumns outputColumns = new CdlQueryColumns(vendorId, versionId, ServiceTypes.OneX);
            string timeCounterId, joinCounterId, carrfreqCounterId;
            // 构造字段
            List<string> queryCounterIds = GetCounterIds(isInitData, vendorId, versionId, out timeCounterId, out joinCounterId, out carrfreqCounterId);
            // Each configured counter ID becomes an output column, in configuration order.
            for (int i = 0; i < queryCounterIds.Count; i++) outputColumns.AddByCounterIds(queryCounterIds[i]);

            string currentParaName = isInitData ? "init_sector_oid" : "last_sector_oid";

            // 构造查询参数
            progressListener.ReportWorkProgress("构造查询条件对象");
            CdlQueryCondition searchCondition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.OneX);
            string tempTableName = string.Empty;
            string joinCounterFiled = currentParaName;
            //设置时间条件
            searchCondition.AddAlysTime(time, timeCounterId);
            try
            {
                progressListener.ReportWorkProgress("构造选择网元集合临时表");
                if (null != sectorOids && sectorOids.Length > 0) tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorOids, "sectoroid");
                if (tempTableName == string.Empty) throw new Exception("请选择网元");

                progressListener.ReportWorkProgress("执行话单查询");
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = progressListener;
                // The Query result is obtained before the finally block runs, so the temporary
                // table is deleted only after Query has returned.
                return cdlQuery.Query(cityId, outputColumns, searchCondition, tempTableName, joinCounterFiled, joinCounterId);
            }
            catch (Exception ex)
            {
                LogHandle.Info(ex);
                throw new Exception("查询CDL数据错误", ex);
            }
            finally
            {
                // Runs on success and on failure, so the temporary table is removed even when the
                // query throws.
                progressListener.ReportWorkProgress("删除临时表");
                AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
            }
        }

        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="progressListener">进度监听器</param>
        /// <param name="cityId">城市Id</param>
        /// <param name="time">时间</param>
        /// <param name="sectorOids">待分析网元Id集合</param>
        /// <param name="vendorId">厂家</param>
        /// <param name="versionId">版本(话单xml配置项)</param>
        /// <param name="isInitData">是否初始数据</param>
        /// <param name="serviceType">业务类型数组</param>
        /// <returns>查询结果集对象</returns>
        public static MDataTable QuerySectorData(IJobProgressListener progressListener, int cityId, AlysTime time,
            string[] sectorOids, int vendorId, int versionId, int[] serviceType, bool isInitData)
        {
            // Like the overload above, with an extra service_type filter. A null serviceType array
            // throws at the filter line, before the try block, so that error is not wrapped.
            progressListener.ReportWorkProgress("构造输出字段对象");
            CdlQueryColumns outputColumns = new CdlQueryColumns(vendorId, versionId, ServiceTypes.OneX);
            string timeCounterId, joinCounterId, carrfreqCounterId;
            // 构造字段
            List<string> queryCounterIds = GetCounterIds(isInitData, vendorId, versionId, out timeCounterId, out joinCounterId, out carrfreqCounterId);
            for (int i = 0; i < queryCounterIds.Count; i++)
            {
                outputColumns.AddByCounterIds(queryCounterIds[i]);
            }

            string currentParaName = isInitData ? "init_sector_oid" : "last_sector_oid";

            // 构造查询参数
            progressListener.ReportWorkProgress("构造查询条件对象");
            CdlQueryCondition searchCondition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.OneX);
            string tempTableName = string.Empty;
            string joinCounterFiled = currentParaName;
            //设置时间条件
            searchCondition.AddAlysTime(time, timeCounterId);
            // One value adds a single-value condition and several add an in-set expression, for
            // example {1} or {1, 2}; an empty array adds no service-type filter.
            if (serviceType.Length == 1) searchCondition.Add("service_type", serviceType[0]);
            else if (serviceType.Length > 1) searchCondition.AddInSetExpression("service_type", serviceType);
            try
            {
                progressListener.ReportWorkProgress("构造选择网元集合临时表");
                if (null != sectorOids && sectorOids.Length > 0) tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorOids, "sectoroid");
                if (tempTableName == string.Empty) throw new Exception("请选择网元");

                progressListener.ReportWorkProgress("执行话单查询");
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = progressListener;
                return cdlQuery.Query(cityId, outputColumns, searchCondition, tempTableName, joinCounterFiled, joinCounterId);
            }
            catch (Exception ex)
            {
                LogHandle.Info(ex);
                throw new Exception("查询CDL数据错误", ex);
            }
            finally
            {
                progressListener.ReportWorkProgress("删除临时表");
                AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
            }
        }
        #endregion

        #region 模板相关

        /// <summary>
        /// 根据模板ID初始化相应的分析判断条件
        /// </summary>
        /// <param name="tempIds">模板ID</param>
        /// <param name="overCoverCfg">过覆盖分析条件</param>
        /// <param name="weakCoverCfg">检测盲区判断分析条件</param>
        /// <param name="ecIoCountCfg">EcIo指标条件</param>
        /// <param name="alysUiCfg">分析界面设置条件</param>
        public static void InitTempInfo(
            string tempIds,
            OverCoverCfg overCoverCfg,
            WeakCoverCfg weakCoverCfg,
            EcIoCountCfg ecIoCountCfg,
            AlysUICfg alysUiCfg)
        {
            //获取模板信息
            IList<clsEvaluationItem> lstItems = new List<clsEvaluationItem>();
            // Each position in tempIds selects one setting: 0 is weak cover, 1 is over cover and 2
            // is EcIo counts; positions past 2 are fetched but ignored. For example, "11,12,13"
            // fills weak cover from template 11, over cover from 12 and EcIo counts from 13.
            clsEvaluationTemplate tempLate = new clsEvaluationTemplate();
            // A null tempIds throws here; a string with no comma yields a single ID.
            string[] arrTempInfo = tempIds.Split(',');
            for (int i = 0; i < arrTempInfo.Length; i++)
            {
                //取模板配置项
                if (!alysUiCfg.UserLevel)
                {
                    // System templates are looked up by the ID string exactly as given, without
                    // trimming.
                    lstItems = tempLate.GetSysTempInfo(arrTempInfo[i]);
                }
                else
                {
                    // User templates need numeric IDs. A non-numeric entry throws FormatException
                    // out of this method, because nothing here catches it.
                    lstItems = tempLate.getUserTempInfo(int.Parse(arrTempInfo[i]));
                }

                // A template that returns no items leaves its setting untouched, keeping whatever
                // the caller put there.
                if (lstItems.Count > 0)
                {
                    //根据每个模板的具体值初始化易用性条件项
                    switch (i)
                    {
                        case 0: //检测盲区模板信息
                            // Cover settings use only the first item of the template. Here i
                            // doubles as the InitCoverCfg type code, so positions 0 and 1 must
                            // stay aligned with that method's cases.
                            InitCoverCfg(lstItems[0], i, weakCoverCfg);
                            break;
                        case 1: //过覆盖模板信息
                            InitCoverCfg(lstItems[0], i, overCoverCfg);
                            break;
                        case 2: //EC/IO值统计模板信息
                            InitEcIoCountCfg(lstItems, ecIoCountCfg);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 根据模板ID初始化相应的分析判断条件
        /// </summary>
        /// <param name="tempIds">模板ID</param>
        /// <param name="overCoverCfg">过覆盖分析条件</param>
        /// <param name="weakCoverCfg">检测盲区判断分析条件</param>
        /// <param name="pilotCountCfg">Pilot指标条件</param>
        /// <param name="pilotNumCountCfg">PilotNum指标条件</param>
        /// <param name="alysUiCfg">分析界面设置条件</param>
        public static void InitEvDoTempInfo(
            string tempIds,
            OverCoverCfg overCoverCfg,
            WeakCoverCfg weakCoverCfg,
            PilotCountCfg pilotCountCfg,
            PilotNumCountCfg pilotNumCountCfg,
            AlysUICfg alysUiCfg)
        {
            //获取模板信息
            IList<clsEvaluationItem> lstItems = new List<clsEvaluationItem>();
            // Same position rule as InitTempInfo, with four slots: 0 is weak cover, 1 is over
            // cover, 2 is pilot counts and 3 is pilot-number counts. Later positions are ignored,
            // and an empty template leaves its setting untouched.
            clsEvaluationTemplate tempLate = new clsEvaluationTemplate();
            string[] arrTempInfo = tempIds.Split(',');
            for (int i = 0; i < arrTempInfo.Length; i++)
            {
                //取模板配置项
                if (!alysUiCfg.UserLevel)
                {
                    lstItems = tempLate.GetSysTempInfo(arrTempInfo[i]);
                }
                else
                {
                    // User templates need numeric IDs; a non-numeric entry throws FormatException
                    // to the caller.
                    lstItems = tempLate.getUserTempInfo(int.Parse(arrTempInfo[i]));
                }
                if (lstItems.Count > 0)
                {
                    //根据每个模板的具体值初始化易用性条件项
                    switch (i)
                    {
                        case 0: //检测盲区模板信息
                            InitCoverCfg(lstItems[0], i, weakCoverCfg);
                            break;
                        case 1: //过覆盖模板信息
                            InitCoverCfg(lstItems[0], i, overCoverCfg);
                            break;
                        case 2: //Pilot值统计模板信息
                            InitPilotCountCfg(lstItems, pilotCountCfg);
                            break;
                        case 3: //PilotNum值统计模板信息
                            InitPilotNumCountCfg(lstItems, pilotNumCountCfg);
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// 获取小区经纬度信息
        /// </summary>
        /// <param name="cityId">地市Id</param>
        /// <returns></returns>
        public static Dictionary<string, List<double>> GetDicBtsInfo(int cityId)
        {
            // Maps each base-station oid to a two-element list, longitude first and latitude
            // second. For example, a row with longitude 113.25 and latitude 23.12 gives oid →
            // [113.25, 23.12].
            Dictionary<string, List<double>> dicBtsInfo = new Dictionary<string, List<double>>();
            try
            {
                //获取基站信息
                MDataTable mdtBtsInfo = CDMADAL.BaseData.BtsData.FindBtses(cityId);
                // A null result leaves the dictionary empty.
                if (mdtBtsInfo != null)
                {
                    foreach (DataRow drBtsInfo in mdtBtsInfo.Rows)
                    {
                        string strOid = drBtsInfo["oid"].ToString();
                        // Only longitude is tested for emptiness. A DBNull longitude also prints
                        // as an empty string and is skipped.
                        if (drBtsInfo["longitude"].ToString() != "")   //如果经纬度为空不加入字典
                        {
                            // double.Parse reads the text using the current culture's number
                            // format.
                            double dLongitude = double.Parse(drBtsInfo["longitude"].ToString());
                            double dLatitude = double.Parse(drBtsInfo["latitude"].ToString());
                            // For a repeated oid, the first row's coordinates are kept.
                            if (!dicBtsInfo.ContainsKey(strOid))
                            {
                                List<double> lstLoCation = new List<double>();
                                lstLoCation.Add(dLongitude);
                                lstLoCation.Add(dLatitude);
                                dicBtsInfo.Add(strOid, lstLoCation); //键小区Oid 值为经纬度
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a latitude that cannot be parsed, is logged and the
                // dictionary built so far is returned. Callers may therefore receive a partial map
                // rather than an exception.
                LogHandle.Error(ex.Message, ex);
            }
            return dicBtsInfo;
        }

        /// <summary>
        /// 初始化过覆盖盲区相应的条件
        /// </summary>
        /// <param name="item">过覆盖项</param>
        /// <param name="itemType">过覆盖类型编码,0:盲区、1:过覆盖</param>
        public static void InitCoverCfg(clsEvaluationItem item, int itemType, object objCfg)
        {
            // Copies one template item into a cover setting: its counter keys as returned (neither
            // lowercased nor deduplicated, unlike the count settings), plus its expression,
            // threshold expression and remark.
            List<string> lstItemPara = new List<string>();
            List<string> lstItemCounter = new List<string>(); //依赖Counter项
            string[] arrPara = item.GetItemCounterKeyList();
            for (int i = 0; i < arrPara.Length; i++)
            {
                lstItemPara.Add(arrPara[i]);
            }
            switch (itemType)
            {
                case 0:
                    // objCfg must match itemType, otherwise the cast throws InvalidCastException.
                    // Any itemType other than 0 or 1 changes nothing.
                    WeakCoverCfg weakCoverCfg = (WeakCoverCfg)objCfg;
                    weakCoverCfg.WeakCoverPara = lstItemPara;
                    weakCoverCfg.WeakCoverExpress = item.ItemExpression;
                    weakCoverCfg.WeakCoverPercentExp = item.ItemThresholdExpression;
                    weakCoverCfg.WeakCoverDefine = item.ItemRemark;
                    break;
                case 1:
                    OverCoverCfg overCoverCfg = (OverCoverCfg)objCfg;
                    overCoverCfg.OverCoverPara = lstItemPara;
                    overCoverCfg.OverCoverExpress = item.ItemExpression;
                    overCoverCfg.OverCoverPercentExp = item.ItemThresholdExpression;
                    overCoverCfg.OverCoverDefine = item.ItemRemark;
                    break;
            }

        }

        /// <summary>
        /// 初始化Ecio计算指标
        /// </summary>
        /// <param name="lstItems">指标项</param>
        public static void InitEcIoCountCfg(IList<clsEvaluationItem> lstItems, EcIoCountCfg ecIoCountCfg)
        {
            // Builds three maps keyed by each item's position in lstItems: the remark (later used
            // as a column name), the expression, and the item's parameter names. These new
            // dictionaries replace whatever ecIoCountCfg held before.
            if (ecIoCountCfg == null) throw new ArgumentNullException("ecIoCountCfg");
            List<string> lstItemPara;
            List<int> lstItemType = new List<int>();
            int iCheckType = 0;
            Dictionary<int, string> dicEcIoCountName;    //指标名称
            Dictionary<int, string> dicEcIoCountExpress = new Dictionary<int, string>(); //指标表达式
            Dictionary<int, List<string>> dicEcIoCountPara; //指标依赖的字段
            dicEcIoCountName = new Dictionary<int, string>();
            dicEcIoCountExpress = new Dictionary<int, string>();
            dicEcIoCountPara = new Dictionary<int, List<string>>();
            for (int i = 0; i < lstItems.Count; i++)
            {
                clsEvaluationItem item = lstItems[i];
                Dictionary<string, string> dicPara = new Dictionary<string, string>(); //入参去重
                lstItemPara = new List<string>();
                if (!dicEcIoCountExpress.ContainsKey(i))
                {
                    dicEcIoCountExpress.Add(i, item.ItemExpression);
                }
                string[] arrPara = item.GetItemCounterKeyList(); //获取入参
                // Names are trimmed and lowercased and kept once each, in first-seen order. For
                // example, "%EC_IO%", " %ec_io% " and "%T_Space%" become %ec_io% and %t_space%.
                for (int j = 0; j < arrPara.Length; j++)
                {
                    if (!dicPara.ContainsKey(arrPara[j].ToLower().Trim()))
                    {
                        lstItemPara.Add(arrPara[j].ToLower().Trim());
                        dicPara.Add(arrPara[j].ToLower().Trim(), "");
                    }
                }
                if (!dicEcIoCountName.ContainsKey(i))
                {
                    dicEcIoCountName.Add(i, item.ItemRemark);//获取名称 以便生成列名
                    // Name and parameter maps are filled together, so for every position both are
                    // present.
                    dicEcIoCountPara.Add(i, lstItemPara);
                }
            }
            ecIoCountCfg.DicEcIoCountName = dicEcIoCountName;
            ecIoCountCfg.DicEcIoCountPara = dicEcIoCountPara;
            ecIoCountCfg.DicEcIoCountExpress = dicEcIoCountExpress;
        }

        /// <summary>
        /// 初始化Pilot计算指标
        /// </summary>
        /// <param name="lstItems">指标项</param>
        public static void InitPilotCountCfg(IList<clsEvaluationItem> lstItems, PilotCountCfg pilotCountCfg)
        {
            // Same construction as InitEcIoCountCfg: position-keyed remark, expression and
            // deduplicated lowercase parameter maps replace those in pilotCountCfg.
            if (pilotCountCfg == null) throw new ArgumentNullException("pilotCountCfg");
            List<string> lstItemPara;
            List<int> lstItemType = new List<int>();
            int iCheckType = 0;
            Dictionary<int, string> dicPilotCountName;    //指标名称
            Dictionary<int, string> dicPilotCountExpress = new Dictionary<int, string>(); //指标表达式
            Dictionary<int, List<string>> dicPilotCountPara; //指标依赖的字段
            dicPilotCountName = new Dictionary<int, string>();
            dicPilotCountExpress = new Dictionary<int, string>();
            dicPilotCountPara = new Dictionary<int, List<string>>();
            for (int i = 0; i < lstItems.Count; i++)
            {
                clsEvaluationItem item = lstItems[i];
                Dictionary<string, string> dicPara = new Dictionary<string, string>(); //入参去重
                lstItemPara = new List<string>();
                if (!dicPilotCountExpress.ContainsKey(i))
                {
                    dicPilotCountExpress.Add(i, item.ItemExpression);
                }
                string[] arrPara = item.GetItemCounterKeyList(); //获取入参
                // Parameter names are trimmed, lowercased and kept once per item, in first-seen
                // order.
                for (int j = 0; j < arrPara.Length; j++)
                {
                    if (!dicPara.ContainsKey(arrPara[j].ToLower().Trim()))
                    {
                        lstItemPara.Add(arrPara[j].ToLower().Trim());
                        dicPara.Add(arrPara[j].ToLower().Trim(), "");
                    }
                }
                if (!dicPilotCountName.ContainsKey(i))
                {
                    dicPilotCountName.Add(i, item.ItemRemark);//获取名称 以便生成列名
                    dicPilotCountPara.Add(i, lstItemPara);
                }
            }
            pilotCountCfg.DicPilotCountName = dicPilotCountName;
            pilotCountCfg.DicPilotCountPara = dicPilotCountPara;
            pilotCountCfg.DicPilotCountExpress = dicPilotCountExpress;
        }

        /// <summary>
        /// 初始化PilotNum计算指标
        /// </summary>
        /// <param name="lstItems">指标项</param>
        public static void InitPilotNumCountCfg(IList<clsEvaluationItem> lstItems, PilotNumCountCfg pilotNumCountCfg)
        {
            // Same construction as InitEcIoCountCfg, stored into the pilot-number setting's three
            // maps.
            if (pilotNumCountCfg == null) throw new ArgumentNullException("pilotNumCountCfg");
            List<string> lstItemPara;
            List<int> lstItemType = new List<int>();
            int iCheckType = 0;
            Dictionary<int, string> dicPilotNumCountName;    //指标名称
            Dictionary<int, string> dicPilotNumCountExpress = new Dictionary<int, string>(); //指标表达式
            Dictionary<int, List<string>> dicPilotNumCountPara; //指标依赖的字段
            dicPilotNumCountName = new Dictionary<int, string>();
            dicPilotNumCountExpress = new Dictionary<int, string>();
            dicPilotNumCountPara = new Dictionary<int, List<string>>();
            for (int i = 0; i < lstItems.Count; i++)
            {
                clsEvaluationItem item = lstItems[i];
                Dictionary<string, string> dicPara = new Dictionary<string, string>(); //入参去重
                lstItemPara = new List<string>();
                if (!dicPilotNumCountExpress.ContainsKey(i))
                {
                    dicPilotNumCountExpress.Add(i, item.ItemExpression);
                }
                string[] arrPara = item.GetItemCounterKeyList(); //获取入参
                // Parameter names are trimmed, lowercased and kept once per item, in first-seen
                // order.
                for (int j = 0; j < arrPara.Length; j++)
                {
                    if (!dicPara.ContainsKey(arrPara[j].ToLower().Trim()))
                    {
                        lstItemPara.Add(arrPara[j].ToLower().Trim());
                        dicPara.Add(arrPara[j].ToLower().Trim(), "");
                    }
                }
                if (!dicPilotNumCountName.ContainsKey(i))
                {
                    dicPilotNumCountName.Add(i, item.ItemRemark);//获取名称 以便生成列名
                    dicPilotNumCountPara.Add(i, lstItemPara);
                }
            }
            pilotNumCountCfg.DicPilotNumCountName = dicPilotNumCountName;
            pilotNumCountCfg.DicPilotNumCountPara = dicPilotNumCountPara;
            pilotNumCountCfg.DicPilotNumCountExpress = dicPilotNumCountExpress;
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="lstPara">参数名称信息</param>
        /// <param name="ecIo">Ec/Io值</param>
        /// <param name="tSpace">T_Space值</param>
        /// <returns></returns>
        public static List<double> GetParaValue(List<string> lstPara, double ecIo, double tSpace)
        {
            // Returns values in the same order as lstPara, and matching ignores case and padding.
            // Names other than %ec_io% and %t_space% add nothing, so the list comes out shorter
            // and GetBoolExpress then returns false without evaluating. For example, [%ec_io%,
            // %t_space%] with ecIo -12.5 and tSpace 3 gives [-12.5, 3].
            List<double> lstParaValue = new List<double>();
            for (int i = 0; i < lstPara.Count; i++)
            {
                string strPara = lstPara[i].ToLower().Trim();
                switch (strPara)
                {
                    case "%ec_io%":
                        lstParaValue.Add(ecIo);
                        break;
                    case "%t_space%":
                        lstParaValue.Add(tSpace);
                        break;
                }
            }
            return lstParaValue;
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="lstPara">参数名称信息</param>
        /// <param name="pilot">Pilot值</param>
        /// <param name="pilotNum">Pilot数目</param>
        /// <returns></returns>
        public static List<double> GetEvDoParaValue(List<string> lstPara, double pilot, int pilotNum)
        {
            // EV-DO counterpart of GetParaValue for %pilot% and %pilot_num%. pilotNum is widened
            // to double, so 4 is stored as 4.0; unknown names add nothing.
            List<double> lstParaValue = new List<double>();
            for (int i = 0; i < lstPara.Count; i++)
            {
                string strPara = lstPara[i].ToLower().Trim();
                switch (strPara)
                {
                    case "%pilot%":
                        lstParaValue.Add(pilot);
                        break;
                    case "%pilot_num%":
                        lstParaValue.Add(pilotNum);
                        break;
                }
            }
            return lstParaValue;
        }

        /// <summary>
        /// 表达式计算
        /// </summary>
        /// <param name="sourExpress">入参化后的表达式</param>
        /// <param name="lstPara">入参</param>
        /// <param name="lstParaValue">入参值</param>
        /// <returns>表达式计算结果</returns>
        public static bool GetBoolExpress(string sourExpress, List<string> lstPara, List<double> lstParaValue)
        {
            bool blResult = false;
            try
            {
                // Names and values pair by index and must have equal counts; otherwise the result
                // is false and nothing is logged.
                if (lstPara.Count == lstParaValue.Count)
                {
                    for (int i = 0; i < lstPara.Count; i++)
                    {
                        // The whole expression is lowercased before each replacement, and each
                        // value is written with ToString in the current culture.
                        sourExpress = sourExpress.ToLower().Replace(lstPara[i].ToLower().Trim(), lstParaValue[i].ToString());
                    }
                    //格式化表达式相关符号
                    sourExpress = sourExpress.Replace("and", "&&");
                    sourExpress = sourExpress.Replace("or", "||");
                    // Only an equals sign with a space on each side becomes ==.
                    sourExpress = sourExpress.Replace(" = ", " == ");
                    // For example, "%ec_io% < -12 and %t_space% > 2" with values -14 and 3 becomes
                    // "-14 < -12 && 3 > 2", which evaluates to true.
                    blResult = GetBoolExpress(sourExpress);
                }
            }
            catch (Exception ex)
            {
                // Substitution errors are logged with the partly rewritten expression and give
                // false.
                LogHandle.Error("AlysCommFunc-GetBoolExpress表达式计算错误：" + sourExpress, ex);
                return blResult;
            }
            return blResult;
        }

        /// <summary>
        /// 获取布尔表达式结果
        /// </summary>
        /// <param name="strExpress"></param>
        /// <returns></returns>
        public static bool GetBoolExpress(string strExpress)
        {
            bool blResult = false;
            // A new function manager and Expression are built for every call, so no state carries
            // over between evaluations.
            MFunctionManager functionManager = new MFunctionManager();
            Expression express = new Expression(functionManager);
            try
            {
                // Only a result whose text is "true" in any letter case counts. A numeric or other
                // result gives false, as does any exception.
                if (express.Compute(strExpress).ToString().ToLower() == "true") blResult = true;
            }
            catch (Exception ex)
            {
                LogHandle.Error("AlysCommFunc-GetBoolExpress表达式计算错误：" + strExpress, ex);
                return blResult;
            }
            return blResult;
        }
        #endregion


        /// <summary>
        /// 创建分析结果集MDataTable
        /// </summary>
        /// <returns></returns>
        public static MDataTable CreateRstMDt()
        {
            // Defines the six-column schema that AddRstMDt writes to; the column names here and
            // there must match.
            MDataTable mdt = new MDataTable();
            mdt.Columns.Add("SectorOID", typeof(string));
            mdt.Columns.Add("SectorName", typeof(string));
            mdt.Columns.Add("CoverNum", typeof(int));
            mdt.Columns.Add("CountNum", typeof(int));
            mdt.Columns.Add("Percent", typeof(string));
            mdt.Columns.Add("CoverType", typeof(string));
            return mdt;
        }

        /// <summary>
        /// 填充分析结果集
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="oid"></param>
        /// <param name="name"></param>
        /// <param name="covernum"></param>
        /// <param name="countnum"></param>
        /// <param name="percent"></param>
        /// <param name="covertype"></param>
        public static void AddRstMDt(ref MDataTable dt, string oid, string name, int covernum, int countnum, float percent, string covertype)
        {
            // dt should come from CreateRstMDt, because the DataRow name indexer throws
            // ArgumentException for a column the table lacks.
            DataRow dr = dt.NewRow();
            dr["SectorOID"] = oid;
            dr["SectorName"] = name;
            dr["CoverNum"] = covernum;
            dr["CountNum"] = countnum;
            dr["Percent"] = percent;
            dr["CoverType"] = covertype;
            // The new row is appended to the same table the caller passed in.
            dt.Rows.Add(dr);
        }

    }
}
