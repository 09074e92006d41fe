/*
 * Analyses sector resource use for one vendor and version. The constructor loads which PM counters
 * hold CE, Walsh code, Abis and power usage and the 2X, 4X, 8X and 16X counts. DoResourceAlys
 * queries their summed values per sector for the filter's time, first city and cells, and
 * AlysQryData divides each usage value by the combined counts. Sectors whose ratio exceeds the
 * matching ResourceConfig threshold go to one of four tables: CE, Walsh code, Abis, power. Per-row
 * numbers and flags are instance fields rewritten for each row.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.BLL.Share;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ResourceAlys;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.DataQuery;

namespace RNOP.UIDS.CDMA.DAL.Theme.ResourceAlys
{
    public class ResourceAlysTORTAVIA:ResourceAlysBase
    {
        private AlysTime _timeStamp;
        private int _vendorId;
        private int _versionId;
        private ResourceConfig _config;

        /// <summary>
        /// Result-column names of the configured counters; each stays null when its configuration
        /// entry is absent.
        /// </summary>
        private string _fieldCE = null;
        private string _fieldWalshCode = null;
        private string _fieldAbis = null;
        private string _fieldPower = null;

        private string _field2X = null;
        private string _field4X = null;
        private string _field8X = null;
        private string _field16X = null;

        /// <summary>
        /// Counter IDs read with the field names above and passed with them into each
        /// DataQueryColumn.
        /// </summary>
        private string _fieldCECounterId = null;
        private string _fieldWalshCodeCounterId = null;
        private string _fieldAbisCounterId = null;
        private string _fieldPowerCounterId = null;

        private string _field2XCounterId = null;
        private string _field4XCounterId = null;
        private string _field8XCounterId = null;
        private string _field16XCounterId = null;

        private string[] _oidsInFilter = null;
        private ObjFilter _objFilter = null; 

        /// <summary>
        /// Values parsed from the current row. Across rows a stale value is never used: each count
        /// is reassigned or the row is skipped, and each usage value is ignored when its flag below
        /// is false.
        /// </summary>
        double _numCE = 0;
        double _numWalshCode = 0;
        double _numAbis = 0;
        double _numPower = 0;

        /// <summary>
        /// Reset for every row. A flag is true only when that usage value came back non-empty, and
        /// it decides whether that resource's ratio is computed.
        /// </summary>
        bool _isExistCE;
        bool _isExistWalshCode;
        bool _isExistAbis;
        bool _isExistPower;

        double _num2X = 0;
        double _num4X = 0;
        double _num8X = 0;
        double _num16X = 0;
        private readonly string modeNameHead = "ResourceAlys_COUNTER_";

        /// <summary>
        /// versionId is kept only in this class because the base constructor takes no version.
        /// Counter mappings are resolved here once, so later configuration changes do not reach
        /// this instance.
        /// </summary>
        public ResourceAlysTORTAVIA(ObjFilter objFilter, AlysTime timeStamp, int vendorId, int versionId, ResourceConfig config)
            : base(objFilter, timeStamp, vendorId, config)
        {
            _config = config;
            _objFilter = objFilter;
            _vendorId = vendorId;
            _versionId = versionId;
            _timeStamp = timeStamp;
            _oidsInFilter = objFilter.CellOid;
            InitCounterIds(vendorId, versionId);
        }

        private void InitCounterIds(int vendorId, int versionId)
        {
            IList<ModCommCfgData> modCommCfgDatas = new List<ModCommCfgData>();
            // With vendor 3 and version 5 this gives ResourceAlys_COUNTER_3_5; only entries with
            // IsValid equal to 1 are read.
            string modName = string.Format(@"{0}{1}_{2}", modeNameHead, vendorId, versionId);
            modCommCfgDatas = ModCommCfgData.Find(@"ModName", modName, @"IsValid", 1);

            PlatPmCounterDef platPmCounterDef = new PlatPmCounterDef();

            string modItem;

            foreach (ModCommCfgData data in modCommCfgDatas)
            {
                // ItemText is lowercased and trimmed, so CE or " Power " still match. Unknown
                // texts fall through the switch, and a later entry with the same text overwrites
                // an earlier one.
                modItem = data.ItemText.ToLower().Trim();
                platPmCounterDef = PlatPmCounterDef.GetById(data.ItemValue.Trim());
                switch (modItem)
                {
                    case "walshcode":
                        _fieldWalshCode = platPmCounterDef.FieldName;
                        _fieldWalshCodeCounterId = platPmCounterDef.CounterId;
                        break;
                    case "ce":
                        _fieldCE = platPmCounterDef.FieldName;
                        _fieldCECounterId = platPmCounterDef.CounterId;
                        break;
                    case "abis":
                        _fieldAbis = platPmCounterDef.FieldName;
                        _fieldAbisCounterId = platPmCounterDef.CounterId;
                        break;
                    case "power":
                        _fieldPower = platPmCounterDef.FieldName;
                        _fieldPowerCounterId = platPmCounterDef.CounterId;
                        break;
                    case "2x":
                        _field2X = platPmCounterDef.FieldName;
                        _field2XCounterId = platPmCounterDef.CounterId;
                        break;
                    case "4x":
                        _field4X = platPmCounterDef.FieldName;
                        _field4XCounterId = platPmCounterDef.CounterId;
                        break;
                    case "8x":
                        _field8X = platPmCounterDef.FieldName;
                        _field8XCounterId = platPmCounterDef.CounterId;
                        break;
                    case "16x":
                        _field16X = platPmCounterDef.FieldName;
                        _field16XCounterId = platPmCounterDef.CounterId;
                        break;
                }
            }
        }

        private MDataTable QryAlysData()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);
            PmQuery pmQuery = new PmQuery(new string[] { @"related_sector" });

            //查询列设置
            List<DataQueryColumn> dataQryCols = new List<DataQueryColumn>(4);
            // One shared sum function wraps every counter column, so the values read later are
            // aggregates rather than raw samples.
            DBFunction dbFunc = new DBFunction("sum", true);

            // Only the first city in the filter is queried; an empty CityID array throws here.
            int nCityId = (int)this._objFilter.CityID[0];

            dataQryCols.Add(new DataQueryColumn(@"related_sector"));
            dataQryCols.Add(new DataQueryColumn(@"related_sector_lcname"));
            dataQryCols.Add(new DataQueryColumn(this._fieldCECounterId, this._fieldCE, dbFunc,true));
            dataQryCols.Add(new DataQueryColumn(this._fieldWalshCodeCounterId, this._fieldWalshCode, dbFunc, true));
            dataQryCols.Add(new DataQueryColumn(this._fieldAbisCounterId, this._fieldAbis, dbFunc, true));
            dataQryCols.Add(new DataQueryColumn(this._fieldPowerCounterId, this._fieldPower, dbFunc, true));
            dataQryCols.Add(new DataQueryColumn(this._field2XCounterId, this._field2X, dbFunc, true)); 
            dataQryCols.Add(new DataQueryColumn(this._field4XCounterId, this._field4X, dbFunc, true));
            dataQryCols.Add(new DataQueryColumn(this._field8XCounterId, this._field8X, dbFunc, true)); 
            dataQryCols.Add(new DataQueryColumn(this._field16XCounterId, this._field16X, dbFunc, true)); 

            //设置查询过滤条件
            List<DataQueryFilter> dataFilters = new List<DataQueryFilter>(5);

            //基础过滤条件
            dataFilters.Add(new DataQueryFilter(@"start_time", this._timeStamp));
            dataFilters.Add(new DataQueryFilter(@"city_id", (object)nCityId));
            // Restricts the query to the cell OIDs captured from the filter in the constructor.
            dataFilters.Add(new DataQueryFilter(@"related_sector", (object[])_oidsInFilter));

            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            MDataTable myData = null;
            // A pause or abort requested before the query returns null, which DoResourceAlys
            // treats like a query that produced nothing.
            if (JobProgressListener.CheckPauseAndAbort()) return myData;
            myData = pmQuery.GetResult(dataQryCols.ToArray(), dataFilters.ToArray());

            return myData;
        }
        public override MDataTable[] DoResourceAlys()
        {
            MDataTable orgData = QryAlysData();
            MDataTable[] myDataList = new MDataTable[4];
            // When the query gives null, the caller receives an array of four null entries rather
            // than empty tables.
            if (orgData != null)
            {
                myDataList = AlysQryData(orgData);
            }
            return myDataList;
        }
        private MDataTable[] AlysQryData(MDataTable qryData)
        {
            //创建返回对象
            MDataTable[] myDataList = new MDataTable[4];

            //临时变量
            string sTemp;
            string sectorId;//扇区ID
            string sectorName;//扇区名称
            double total;

            double fPercentCE;//CE资源利用率
            double fPercentWalshCode;//码道利用率
            double fPercentAbis;//Abis接口资源利用率
            double fPercentPower;//功率资源利用率

            try
            {
                //创建返回数据对象数据结构
                for (int i = 0; i < myDataList.Length; i++)
                {
                    // Every table gets the vendor-specific layout from CreateRstMDt. Index 0
                    // collects CE, 1 Walsh code, 2 Abis and 3 power.
                    myDataList[i] = CreateRstMDt(_vendorId);
                }

                //开始分析
                if (qryData.Rows.Count > 0)
                {
                    foreach (DataRow row in qryData.Rows)
                    {
                        // On abort the loop stops, and the rows collected so far are still
                        // returned.
                        if (JobProgressListener.CheckPauseAndAbort())
                        {
                            break;
                        }
                        //取出基础项
                        sectorId = row["related_sector"].ToString();
                        sectorName = row["related_sector_lcname"].ToString();
                        //名称为空时查库获取
                        if (sectorName.Length == 0)
                        {
                            // A blank name from the query is looked up by sector ID; if nothing is
                            // found, the name stays empty.
                            CSector cSector = CSector.GetById(sectorId);
                            if (cSector != null)
                            {
                                sectorName = cSector.LcName;
                            }
                        }

                        //取出分析值
                        sTemp = row[_fieldCE].ToString();
                        // A database null turns into an empty string, so an empty value marks this
                        // resource as absent for the row and its ratio is skipped below. Text that
                        // is not a number makes Double.Parse throw into the catch.
                        if (sTemp.Length > 0)
                        {
                            _numCE = Double.Parse(sTemp);
                            _isExistCE = true;
                        }
                        else
                        {
                            _isExistCE = false;
                        }
                        sTemp = row[_fieldWalshCode].ToString();
                        if (sTemp.Length > 0)
                        {
                            _numWalshCode = Double.Parse(sTemp);
                            _isExistWalshCode = true;
                        }
                        else
                        {
                            _isExistWalshCode = false;
                        }
                        sTemp = row[_fieldAbis].ToString();
                        if (sTemp.Length > 0)
                        {
                            _numAbis = Double.Parse(sTemp);
                            _isExistAbis = true;
                        }
                        else
                        {
                            _isExistAbis = false;
                        }
                        sTemp = row[_fieldPower].ToString();
                        if (sTemp.Length > 0)
                        {
                            _numPower = Double.Parse(sTemp);
                            _isExistPower = true;
                        }
                        else
                        {
                            _isExistPower = false;
                        }

                        //取出次数
                        sTemp = row[_field2X].ToString();
                        // Unlike the usage values, a missing 2X, 4X, 8X or 16X count drops the
                        // whole sector, since the denominator cannot be formed without it.
                        if (sTemp.Length > 0)
                        {
                            _num2X = Double.Parse(sTemp);
                        }
                        else
                        {
                            continue;
                        }
                        sTemp = row[_field4X].ToString();
                        if (sTemp.Length > 0)
                        {
                            _num4X = Double.Parse(sTemp);
                        }
                        else
                        {
                            continue;
                        }
                        sTemp = row[_field8X].ToString();
                        if (sTemp.Length > 0)
                        {
                            _num8X = Double.Parse(sTemp);
                        }
                        else
                        {
                            continue;
                        }
                        sTemp = row[_field16X].ToString();
                        if (sTemp.Length > 0)
                        {
                            _num16X = Double.Parse(sTemp);
                        }
                        else
                        {
                            continue;
                        }

                        // For example, counts of 10, 5, 3 and 2 give a total of 20.
                        total = _num2X + _num4X + _num8X + _num16X;
                        // A zero total would make every ratio infinite or NaN, so such sectors are
                        // skipped.
                        if (total == 0)
                        {
                            continue;
                        }
                        if (_isExistCE)
                        {
                            fPercentCE = _numCE / total;
                            // The comparison is strict. With CE 30 over a total of 20 the ratio is
                            // 1.5, so the sector is recorded only when ResourceCE is below 1.5.
                            if (fPercentCE > _config.ResourceCE)
                            {
                                AddRstMDt(ref myDataList[0], sectorId, sectorName, _numCE, _num2X, _num4X, _num8X, _num16X, fPercentCE);
                            }
                        }
                        if (_isExistWalshCode)
                        {
                            fPercentWalshCode = _numWalshCode / total;
                            if (fPercentWalshCode > _config.ResourceWalshCode)
                            {
                                AddRstMDt(ref myDataList[1], sectorId, sectorName, _numWalshCode, _num2X, _num4X, _num8X, _num16X, fPercentWalshCode);
                            }
                        }
                        if (_isExistAbis)
                        {
                            fPercentAbis = _numAbis / total;
                            if (fPercentAbis > _config.ResourceAbis)
                            {
                                AddRstMDt(ref myDataList[2], sectorId, sectorName, _numAbis, _num2X, _num4X, _num8X, _num16X, fPercentAbis);
                            }
                        }
                        if (_isExistPower)
                        {
                            fPercentPower = _numPower / total;
                            if (fPercentPower > _config.ResourcePower)
                            {
                                AddRstMDt(ref myDataList[3], sectorId, sectorName, _numPower, _num2X, _num4X, _num8X, _num16X, fPercentPower);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the analysis. It is logged, and the tables filled up to that
                // point are returned.
                LogHandle.Error("ResourceAlysTORTAVIA-AlysQryData内部错误", ex);
            }
            return myDataList;
        }

        /// <summary>
        /// dt must already have SectorOID, SectorName, numPrimary, num2X through num16X and Percent
        /// columns, or the indexer throws. The ratio is stored as a percentage string with at most
        /// two decimals, so 1.5 becomes 150 and 0.4567 becomes 45.67.
        /// </summary>
        public static void AddRstMDt(ref MDataTable dt, string oid, string name, double numPrimary, double num2X, double num4X, double num8X, double num16X, double percent)
        {
            DataRow row = dt.NewRow();
            row["SectorOID"] = oid;
            row["SectorName"] = name;
            row["numPrimary"] = numPrimary;
            row["num2X"] = num2X;
            row["num4X"] = num4X;
            row["num8X"] = num8X;
            row["num16X"] = num16X;
            row["Percent"] = (percent * 100).ToString("0.##");
            dt.Rows.Add(row);
        }
    }
}
