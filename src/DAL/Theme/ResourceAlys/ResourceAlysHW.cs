/*
 * Finds sectors whose resource counts are high relative to their activity on the code-rate
 * counters. The constructor loads, from config rows named ResourceAlys_COUNTER_<vendor>_<version>,
 * the PM field and counter id that stand for each resource and for each rate from 1X to 32X.
 * DoResourceAlys then gets summed values per sector through QryAlysData. AlysQryData divides each
 * of CE, Walsh code, Abis and power by the sum of the six rate values, and AddRstMDt adds the
 * sector to that resource's table when the ratio exceeds its ResourceConfig threshold. The _num
 * and _isExist fields are scratch state rewritten for every row.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ResourceAlys;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.DAL.Theme.ResourceAlys
{
    /// <summary>
    /// 华为资源分析
    /// </summary>
    public class ResourceAlysHW : ResourceAlysBase
    {
        /// <summary>
        /// 时间戳
        /// </summary>
        private AlysTime _timeStamp;
        /// <summary>
        /// 厂家ID
        /// </summary>
        private int _vendorId;
        /// <summary>
        /// 厂家制式版本ID
        /// </summary>
        private int _versionId;
        /// <summary>
        /// 筛选对象ＯＩＤ
        /// </summary>
        private string[] _oidsInFilter = null;
        /// <summary>
        /// 对象筛选器
        /// </summary>
        ObjFilter _objFilter = null;
        /// <summary>
        /// 配置
        /// </summary>
        private ResourceConfig _config;

        #region 指标名

        /// <summary>
        /// 指标配置模块名前缀
        /// </summary>
        private readonly string modeNameHead = "ResourceAlys_COUNTER_";
        /// <summary>
        /// CE数目指标
        /// </summary>
        private string _fieldCE;

        /// <summary>
        /// walsh码数目指标
        /// </summary>
        private string _fieldWalshCode;

        /// <summary>
        /// Abis资源数目指标
        /// </summary>
        private string _fieldAbis;

        /// <summary>
        /// 功率资源数目指标
        /// </summary>
        private string _fieldPower;
        #endregion

        #region 指标ID
        /// <summary>
        /// CE数目指标ID
        /// </summary>
        private string _fieldCECounterId;

        /// <summary>
        /// walsh码数目指标ID
        /// </summary>
        private string _fieldWalshCodeCounterId;

        /// <summary>
        /// Abis资源数目指标ID
        /// </summary>
        private string _fieldAbisCounterId;

        /// <summary>
        /// 功率资源数目指标ID
        /// </summary>
        private string _fieldPowerCounterId;
        #endregion

        #region 资源数目
        /// <summary>
        /// CE数目
        /// </summary>
        private double _numCE;

        /// <summary>
        /// walsh码数目
        /// </summary>
        private double _numWalshCode;

        /// <summary>
        /// Abis资源数目
        /// </summary>
        private double _numAbis;

        /// <summary>
        /// 功率资源数日
        /// </summary>
        private double _numPower;

        /// <summary>
        /// 获取指示CE资源配置是否有定义query语句片段
        /// </summary>
        private bool _isExistCE;

        /// <summary>
        /// 获取指示walsh码资源配置是否有定义query语句片段
        /// </summary>
        private bool _isExistWalshCode;

        /// <summary>
        /// 获取指示Abis资源配置是否有定义query语句片段
        /// </summary>
        private bool _isExistAbis;

        /// <summary>
        /// 获取指示功率资源配置是否有定义query语句片段
        /// </summary>
        private bool _isExistPower;

        #endregion

        #region 码速率对应的Walsh码资源
        /// <summary>
        /// 码速率对应的Walsh码资源
        /// </summary>
        private string _field1X, _field2X, _field4X, _field8X, _field16X, _field32X;
        /// <summary>
        /// 码速率对应的Walsh码资源标识
        /// </summary>
        private string _field1XCounterId, _field2XCounterId, _field4XCounterId, _field8XCounterId, _field16XCounterId, _field32XCounterId;

        /// <summary>
        /// Parsed values of the six rate counters for the current row; a row is only measured after
        /// all six have been read.
        /// </summary>
        private double _num1X, _num2X, _num4X, _num8X, _num16X, _num32X;
        #endregion

        #region 常规方法
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="objFilter">对象筛选器</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="vendorId">厂家ID</param>
        public ResourceAlysHW(ObjFilter objFilter, AlysTime timeStamp, int vendorId, int versionId, ResourceConfig config)
            : base(objFilter, timeStamp, vendorId, config)
        {
            // The same values also go to the base constructor; the copies stored here are the ones
            // this class reads.
            this._config = config;
            this._objFilter = objFilter;
            this._vendorId = vendorId;
            this._versionId = versionId;
            this._timeStamp = timeStamp;
            // The filter's cell OIDs become the related_sector condition in QryAlysData.
            _oidsInFilter = objFilter.CellOid;
            // Runs in the constructor so that every field name and counter id is set before a
            // query is built; a kind with no config row keeps a null field name.
            InitCounterIds(vendorId, versionId);
        }

        /// <summary>
        /// 初始各个指标及其ID
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="versionId">设备版本版本</param>
        void InitCounterIds(int vendorId, int versionId)
        {
            // Example: vendor 3 and version 2 give the module name ResourceAlys_COUNTER_3_2.
            string modeName = modeNameHead + vendorId + "_" + versionId;
            // Only rows flagged IsValid = 1 are read.
            IList<ModCommCfgData> dtCounterIds = ModCommCfgData.Find("ModName", modeName, "IsValid", 1);
            foreach (ModCommCfgData drCounter in dtCounterIds)
            {
                // Lower-casing and trimming let texts such as " CE" or "WalshCode" match the
                // lower-case cases below.
                string kpiTypeName = drCounter.ItemText.ToLower().Trim();
                // ItemValue holds the counter id. The counter found supplies both the field name,
                // which later serves as the result column name, and its id.
                PlatPmCounterDef counter = PlatPmCounterDef.GetById(drCounter.ItemValue.Trim());
                // Texts that match no case are ignored; if two rows name the same kind, the later
                // row wins.
                switch (kpiTypeName)
                {
                    case "walshcode":
                        _fieldWalshCode = counter.FieldName;
                        _fieldWalshCodeCounterId = counter.CounterId;
                        break;
                    case "ce":
                        _fieldCE = counter.FieldName;
                        _fieldCECounterId = counter.CounterId;
                        break;
                    case "abis":
                        _fieldAbis = counter.FieldName;
                        _fieldAbisCounterId = counter.CounterId;
                        break;
                    case "power":
                        _fieldPower = counter.FieldName;
                        _fieldPowerCounterId = counter.CounterId;
                        break;
                    case "1x":
                        _field1X = counter.FieldName;
                        _field1XCounterId = counter.CounterId;
                        break;
                    case "2x":
                        _field2X = counter.FieldName;
                        _field2XCounterId = counter.CounterId;
                        break;
                    case "4x":
                        _field4X = counter.FieldName;
                        _field4XCounterId = counter.CounterId;
                        break;
                    case "8x":
                        _field8X = counter.FieldName;
                        _field8XCounterId = counter.CounterId;
                        break;
                    case "16x":
                        _field16X = counter.FieldName;
                        _field16XCounterId = counter.CounterId;
                        break;
                    case "32x":
                        _field32X = counter.FieldName;
                        _field32XCounterId = counter.CounterId;
                        break;
                }
            }
        }

        /// <summary>
        /// 查询结果集
        /// </summary>
        /// <returns>查询结果集</returns>
        MDataTable QryAlysData()
        {
            // Progress is reported as 10 here and 30 before the query runs.
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);

            #region 构建查询对象
            // The query is built over related_sector, the column by which AlysQryData reads each
            // result row.
            PmQuery qryObj = new PmQuery(new string[] { "related_sector" });
            #endregion

            #region 构建查询列
            // The capacity of 4 is only a starting size; twelve columns are added.
            List<DataQueryColumn> lstColumn = new List<DataQueryColumn>(4);
            // One sum function object is shared by all ten counter columns, so each counter comes
            // back aggregated with sum.
            DBFunction func = new DBFunction("sum", true);
            #endregion

            #region 构建查询条件
            // Only the first city in the filter is used.
            int cityId = (int)_objFilter.CityID[0];
            lstColumn.Add(new DataQueryColumn("related_sector"));
            lstColumn.Add(new DataQueryColumn("related_sector_lcname"));
            // The counter id and field name come from InitCounterIds; the field name is the column
            // AlysQryData later reads from each row.
            lstColumn.Add(new DataQueryColumn(_fieldCECounterId, _fieldCE, func, true));
            lstColumn.Add(new DataQueryColumn(_fieldWalshCodeCounterId, _fieldWalshCode, func, true));
            lstColumn.Add(new DataQueryColumn(_fieldAbisCounterId, _fieldAbis, func, true));
            lstColumn.Add(new DataQueryColumn(_fieldPowerCounterId, _fieldPower, func, true));
            lstColumn.Add(new DataQueryColumn(_field1XCounterId, _field1X, func, true));
            lstColumn.Add(new DataQueryColumn(_field2XCounterId, _field2X, func, true));
            lstColumn.Add(new DataQueryColumn(_field4XCounterId, _field4X, func, true));
            lstColumn.Add(new DataQueryColumn(_field8XCounterId, _field8X, func, true));
            lstColumn.Add(new DataQueryColumn(_field16XCounterId, _field16X, func, true));
            lstColumn.Add(new DataQueryColumn(_field32XCounterId, _field32X, func, true));
            List<DataQueryFilter> lstFilter = new List<DataQueryFilter>(5);
            // Rows are limited to the analysis time, the city and the filtered sectors.
            lstFilter.Add(new DataQueryFilter("start_time", this._timeStamp));
            lstFilter.Add(new DataQueryFilter("city_id", (object)cityId));
            lstFilter.Add(new DataQueryFilter("related_sector", _oidsInFilter));
            #endregion

            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);

            MDataTable dt = null;
            // On pause or abort the method returns null, and DoResourceAlys then skips the
            // analysis.
            if (JobProgressListener.CheckPauseAndAbort()) return dt;
            dt = qryObj.GetResult(lstColumn.ToArray(), lstFilter.ToArray());
            return dt;
        }

        /// <summary>
        /// 执行资源分析
        /// </summary>
        /// <returns>分析结果</returns>
        public override MDataTable[] DoResourceAlys()
        {
            MDataTable qryData = QryAlysData();
            // If the query returned null, the caller gets four null slots rather than four empty
            // tables.
            MDataTable[] arrRstData = new MDataTable[4];
            if (qryData != null)
            {
                // Slots 0 to 3 hold the CE, Walsh code, Abis and power results in that order.
                arrRstData = AlysQryData(qryData);
            }
            return arrRstData;
        }

        /// <summary>
        /// 分析资源
        /// </summary>
        /// <param name="qryData">查询数据</param>
        /// <returns>分析结果</returns>
        MDataTable[] AlysQryData(MDataTable qryData)
        {
            MDataTable[] arrRstData = new MDataTable[4];
            string strValue;
            string strOid, strName;

            try
            {
                double dblRate1, dblRate2, dblRate3, dblRate4, dblIdentyRate;
                // All four tables are created before any row is read, so a query with no rows
                // still yields four empty tables.
                for (int i = 0; i < arrRstData.Length; i++)
                {
                    arrRstData[i] = CreateRstMDt(_vendorId);
                }
                if (qryData.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in qryData.Rows)
                    {
                        // A pause or abort stops the loop and returns the rows gathered so far.
                        if (JobProgressListener.CheckPauseAndAbort())
                        {
                            break;
                        }

                        strOid = row["related_sector"].ToString();
                        strName = row["related_sector_lcname"].ToString();
                        // An empty name falls back to the sector object's LcName; if no sector is
                        // found, the name stays empty.
                        if (strName.Length == 0)
                        {
                            CSector objSector = CSector.GetById(strOid);
                            if (objSector != null)
                            {
                                strName = objSector.LcName;
                            }
                        }

                        #region 基本资源处理

                        #region CE资源
                        // A database null reads as an empty string, so an empty value marks the
                        // resource as absent for this row. The flag is reset on every row, so a
                        // _numCE left over from an earlier sector is never used.
                        strValue = row[_fieldCE].ToString();
                        if (strValue.Length > 0)
                        {
                            _numCE = Double.Parse(strValue);
                            _isExistCE = true;
                        }
                        else
                        {
                            _isExistCE = false;
                        }
                        #endregion

                        #region  walsh资源
                        strValue = row[_fieldWalshCode].ToString();
                        if (strValue.Length > 0)
                        {
                            _numWalshCode = Double.Parse(strValue);
                            _isExistWalshCode = true;
                        }
                        else
                        {
                            _isExistWalshCode = false;
                        }
                        #endregion

                        #region Abis资源
                        strValue = row[_fieldAbis].ToString();
                        if (strValue.Length > 0)
                        {
                            _numAbis = Double.Parse(strValue);
                            _isExistAbis = true;
                        }
                        else
                        {
                            _isExistAbis = false;
                        }
                        #endregion

                        #region 功率资源
                        strValue = row[_fieldPower].ToString();
                        if (strValue.Length > 0)
                        {
                            _numPower = Double.Parse(strValue);
                            _isExistPower = true;
                        }
                        else
                        {
                            _isExistPower = false;
                        }
                        #endregion
                        #endregion

                        #region 码速率处理
                        // Unlike the four resources, a missing rate value skips the whole sector,
                        // even when its resource values are present; the rate fields keep their
                        // previous values but are not used.
                        strValue = row[_field1X].ToString();
                        if (strValue.Length > 0)
                        {
                            _num1X = Double.Parse(strValue);
                        }
                        else
                        {
                            continue;
                        }

                        strValue = row[_field2X].ToString();
                        if (strValue.Length > 0)
                        {
                            _num2X = Double.Parse(strValue);
                        }
                        else
                        {
                            continue;
                        }
                        strValue = row[_field4X].ToString();
                        if (strValue.Length > 0)
                        {
                            _num4X = Double.Parse(strValue);
                        }
                        else
                        {
                            continue;
                        }

                        strValue = row[_field8X].ToString();
                        if (strValue.Length > 0)
                        {
                            _num8X = Double.Parse(strValue);
                        }
                        else
                        {
                            continue;
                        }
                        strValue = row[_field16X].ToString();
                        if (strValue.Length > 0)
                        {
                            _num16X = Double.Parse(strValue);
                        }
                        else
                        {
                            continue;
                        }

                        strValue = row[_field32X].ToString();
                        if (strValue.Length > 0)
                        {
                            _num32X = Double.Parse(strValue);
                        }
                        else
                        {
                            continue;
                        }
                        #endregion

                        // Example: 1X = 10, 2X = 5 and the rest 0 give 15. With CE = 30 the CE
                        // ratio is 2.0, and if ResourceCE is 1.5 the sector goes into the CE table
                        // with Percent "200".
                        dblIdentyRate = _num1X + _num2X + _num4X + _num8X + _num16X + _num32X;

                        // A zero sum skips the sector, which keeps every division below from
                        // dividing by zero.
                        if (dblIdentyRate == 0)
                        {
                            continue;
                        }
                        else
                        {
                            #region CE资源是否需要计算
                            if (_isExistCE)
                            {
                                dblRate1 = _numCE / dblIdentyRate;
                                // The comparison is strict, so a ratio exactly equal to the
                                // threshold is not reported.
                                if (dblRate1 > _config.ResourceCE)
                                {
                                    AddRstMDt(ref arrRstData[0], strOid, strName,
                                        _numCE, _num1X, _num2X, _num4X, _num8X, _num16X, _num32X, dblRate1);
                                }
                            }
                            #endregion

                            #region walsh资源
                            // Same check as CE, using ResourceWalshCode, with results going to
                            // slot 1.
                            if (_isExistWalshCode)
                            {
                                dblRate2 = _numWalshCode / dblIdentyRate;
                                if (dblRate2 > _config.ResourceWalshCode)
                                {
                                    AddRstMDt(ref arrRstData[1], strOid, strName,
                                        _numWalshCode, _num1X, _num2X, _num4X, _num8X, _num16X, _num32X, dblRate2);
                                }
                            }
                            #endregion

                            #region Abis资源
                            // Same check, using ResourceAbis, with results going to slot 2.
                            if (_isExistAbis)
                            {
                                dblRate3 = _numAbis / dblIdentyRate;
                                if (dblRate3 > _config.ResourceAbis)
                                {
                                    AddRstMDt(ref arrRstData[2], strOid, strName,
                                        _numAbis, _num1X, _num2X, _num4X, _num8X, _num16X, _num32X, dblRate3);
                                }
                            }
                            #endregion

                            #region 功率资源
                            // Same check, using ResourcePower, with results going to slot 3.
                            if (_isExistPower)
                            {
                                dblRate4 = _numPower / dblIdentyRate;
                                if (dblRate4 > _config.ResourcePower)
                                {
                                    AddRstMDt(ref arrRstData[3], strOid, strName,
                                        _numPower, _num1X, _num2X, _num4X, _num8X, _num16X, _num32X, dblRate4);
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as Double.Parse meeting a non-numeric value, ends the loop
                // here. The tables keep the rows added before it, and the error is logged.
                LogHandle.Error("ResourceAlysHW-AlysQryData内部错误", ex);
            }
            return arrRstData;
        }

        /// <summary>
        /// 添加记录到结果集中
        /// </summary>
        /// <param name="dt">结果集</param>
        /// <param name="oid">对象OID</param>
        /// <param name="name">对象名称</param>
        /// <param name="numPrimary">主资源</param>
        /// <param name="num1X">1X码资源</param>
        /// <param name="num2X">2X码资源</param>
        /// <param name="num4X">4X码资源</param>
        /// <param name="num8X">8X码资源</param>
        /// <param name="num16X">16X码资源</param>
        /// <param name="num32X">32X码资源</param>
        /// <param name="percent">百分比</param>
        public static void AddRstMDt(ref MDataTable dt, string oid, string name,
            double numPrimary, double num1X, double num2X, double num4X, double num8X, double num16X, double num32X, double percent)
        {
            // dt must already have the columns created by CreateRstMDt, since each value is set by
            // column name.
            System.Data.DataRow dr = dt.NewRow();
            dr["SectorOID"] = oid;
            dr["SectorName"] = name;
            dr["numPrimary"] = numPrimary;
            dr["num1X"] = num1X;
            dr["num2X"] = num2X;
            dr["num4X"] = num4X;
            dr["num8X"] = num8X;
            dr["num16X"] = num16X;
            dr["num32X"] = num32X;
            // Percent is stored as text: the ratio is multiplied by 100 and shown with at most two
            // decimals, so 0.5 becomes "50" and 1.23456 becomes "123.46".
            dr["Percent"] = (percent * 100).ToString("0.##");
            dt.Rows.Add(dr);
        }
        #endregion
    }
}
