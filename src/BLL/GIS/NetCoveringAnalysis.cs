/*
 * Computes network coverage statistics from call detail records for one city and time window,
 * aggregating a chosen counter either per map grid cell or per sector. A public Calc method stores
 * the analysis field and delegates to InternalCalc, which resets all accumulators, turns an area
 * polygon into a BTS list, obtains records from a query or from a preloaded reader, and streams
 * every row through CalcData. Each row is filtered, its counter value is counted in the value
 * groups given at construction, and the row is added to the global index and to a grid or sector
 * accumulator. TotalUp then derives group percentages and averages. The accumulators stay on the
 * instance, so ReGroupStat can later regroup the stored grid values inside another polygon without
 * reading the records again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;

using Ralvitor.RNOP.Common.Jobs;

using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.BLL.GIS.Cache;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.BLL.Utils;
using RNOP.UIDS.CDMA.DAL.GISData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Utils.Geography;
using RNOP.Framework;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.GIS
{
    /// <summary>
    /// 全网覆盖分析接口实现类。
    /// 用于分析确定区域内呼叫的话单集合，
    /// 根据时间段提取话单集，
    /// 按照栅格或扇区统计分析指标。
    /// 最终可以得到每个栅格和扇区的统计信息。
    /// </summary>
    [ServiceImplementation]
    public class NetCoveringAnalysis : INetCoveringAnalysis, IWorkComponent
    {
        /// <summary>
        /// Listener set by the caller; while it is null, the getter asks the service locator on
        /// every access instead of storing what it gets.
        /// </summary>
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }
        #region private 属性
        /// <summary>
        /// Whole-run totals (row count, sum, min, max, average); ClearResult rebuilds it around the
        /// current sampling dictionary so it shares the same group buckets.
        /// </summary>
        private GlobalStatIndex globalStatIndex = null;
        /// <summary>
        /// Query columns and conditions are built by QueryCdlDataByVendor for the current run and
        /// stay on the instance afterwards.
        /// </summary>
        private CdlQueryColumns _queryCols = null;
        private CdlQueryCondition _queryCondition = null;

        /// <summary>
        /// 位置索引：ColorGridCaclStorage(属性值：amount，用户量：count，分析话单量：cdlCount)
        /// </summary>
        private Dictionary<GridPoint, ICalcStorage> _colorGridResultList = null;

        /// <summary>
        /// 扇区索引：ColorGridCaclStorage(属性值：amount，用户量：count，分析话单量：cdlCount)
        /// </summary>
        private Dictionary<string, ICalcStorage> _colorSectorResultList = null;

        /// <summary>
        /// 用于累积每个分组（按采样点进行分组）累积的采样点个数
        /// 可以根据_samplingCalcResultList的计算结果得到每个分组的采样点比例：TotalUp()
        /// </summary>
        private Dictionary<GroupCondition, SamplingTempObject> _samplingCalcResultList = null;

        /// <summary>
        /// 采样点总数统计
        /// </summary>
        private int allSamplingCount = 0;

        /// <summary>
        /// “*”开头的计算条件
        /// </summary>
        private ModNetCovering _calcfield = null;

        /// <summary>
        /// 非常用呼叫分析：记录＋前缀非常用呼叫分析条件
        /// </summary>
        private Criterion cri = null;

        /// <summary>
        /// Set per run by InternalCalc; Sector sends rows to the sector dictionary, any other level
        /// to the grid dictionary, and ReGroupStat works only when it is Grid.
        /// </summary>
        private GroupLevel groupLevel = GroupLevel.None;

        /// <summary>
        /// Grid size given to InternalCalc; raw grid row and column numbers are divided by
        /// gridWidth / 10 to get the cell index, and the full value goes to the polygon test.
        /// </summary>
        private int gridWidth = 0;

        /// <summary>
        /// 城市中心经纬度
        /// </summary>
        private GeoPoint basePoint = new GeoPoint();

        /// <summary>
        /// 是否需要缓存底层全量话单数据以提高后面的聚类分析速度。
        /// </summary>
        private bool m_needCacheCdlData = false;
        #endregion

        #region IWorkComponent 成员
        /// <summary>
        /// Optional preloaded record source; InternalCalc reads it instead of querying and then
        /// sets it back to null, so it serves a single run.
        /// </summary>
        private IDataReader m_cdlData;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数，构造计算结果集合
        /// </summary>
        /// <param name="groupConditions">界限信息集合</param>
        public NetCoveringAnalysis(IList<GroupCondition> groupConditions)
        { 
            // Each group condition gets its own counter object, and a duplicated condition makes
            // Dictionary.Add throw. The keys stay fixed across runs because ClearResult only
            // clears the values.
            _samplingCalcResultList = new Dictionary<GroupCondition, SamplingTempObject>(groupConditions.Count);
            foreach (var Condition in groupConditions)
            {
                _samplingCalcResultList.Add(Condition, new SamplingTempObject());
            }
        } 
        #endregion

        #region private 方法
        /// <summary>
        /// Runs after all rows are processed: group percentages first, then per-grid and per-sector
        /// averages.
        /// </summary>
        private void TotalUp()
        {
            CalcSamplingPercent();
            CalcAverageValueInColorGroup();
        }

        /// <summary>
        /// Divides each group's hit count by allSamplingCount, the total of hits over all groups;
        /// with hits 30 and 10 the percentages are 0.75 and 0.25, and with no hits every percentage
        /// is 0.
        /// </summary>
        private void CalcSamplingPercent()
        {
            foreach (var item in _samplingCalcResultList.Values)
            {
  
                if (allSamplingCount == 0)
                    item.groupPercent = 0;
                else
                    item.groupPercent = ((float)item.groupSamplingCount / (float)allSamplingCount);
            } 
        }

        /// <summary>
        /// The average of each accumulator is its amount divided by the number of valid rows it
        /// received; amount 12 over count 4 gives 3, and a cell that only received invalid rows
        /// keeps count 0 and gets 0.
        /// </summary>
        private void CalcAverageValueInColorGroup()
        {
            ColorGridCaclStorage colorGridCal;
            foreach (var item in _colorGridResultList)
            {
                // The cast holds because this class only inserts ColorGridCaclStorage objects into
                // both dictionaries.
                colorGridCal = item.Value as ColorGridCaclStorage;
                if (colorGridCal.count == 0)
                    colorGridCal.avgResult = 0;
                else
                    colorGridCal.avgResult = colorGridCal.amount / colorGridCal.count;
            }

            foreach (var item in _colorSectorResultList)
            {
                colorGridCal = item.Value as ColorGridCaclStorage;
                if (colorGridCal.count == 0)
                    colorGridCal.avgResult = 0;
                else
                    colorGridCal.avgResult = colorGridCal.amount / colorGridCal.count;
            }

            return;
        }

        /// <summary>
        /// Resets every per-run accumulator at the start of InternalCalc so the same instance can
        /// run again; the sampling dictionary keeps its keys and only its values are cleared.
        /// </summary>
        private void ClearResult()
        {
            groupLevel = GroupLevel.None;
            basePoint = new GeoPoint();
            allSamplingCount = 0;
            _colorGridResultList = new Dictionary<GridPoint, ICalcStorage>(500);
            _colorSectorResultList = new Dictionary<string, ICalcStorage>(300);
            foreach (var item in _samplingCalcResultList.Values)
                item.Clear();

            // Built after the clear so the global index refers to the freshly cleared group
            // buckets.
            globalStatIndex = new GlobalStatIndex(_samplingCalcResultList);
        }

        /// <summary>
        /// Reads the counter named by the configured field with every '*' removed, so '*cfc' reads
        /// the cfc column. Returns null when that name has one character or fewer, the column is
        /// absent or empty, the text is not a float, or the value lies outside the inclusive range
        /// [minValue, maxValue]; otherwise the value is counted in every group whose range contains
        /// it.
        /// </summary>
        private float? CalcConditionGroupByCounterField(IDictionary<string, object> row, float minValue, float maxValue)
        {
            string fieldName = _calcfield.CDLFieldName.Replace("*", string.Empty);
            if (fieldName.Length <= 1 || !row.ContainsKey(fieldName)) return null;
            if (row[fieldName].ToString() == string.Empty) return null;
            //如果解析失败,返回null
            float counterData = 0.0f;
            if (!float.TryParse(row[fieldName].ToString(), out counterData))
            {
                return null;
            }
            //如果分析指标值不在上下限内,返回null
            if (counterData < minValue || counterData > maxValue) return null;

            //根据分析指标值得到每个界限
            foreach (var condi in _samplingCalcResultList.Keys)
            {
                // A value matching several overlapping groups is counted in each of them, so
                // allSamplingCount counts group hits rather than rows.
                if (condi.IsInGroupValue(counterData))
                {
                    _samplingCalcResultList[condi].groupSamplingCount++;
                    allSamplingCount++;
                }
            }
            return (float?)counterData;
        }

        /// <summary>
        /// Adds one row to the accumulator of its grid cell. Rows with an empty or non-integer
        /// grid_row or grid_col are dropped, as are cells outside the polygon when one is given;
        /// rows that pass always raise cdlCount, while only valid rows change count, sum, min, max
        /// and the value list.
        /// </summary>
        private void CalcValueForColorGrid(IDictionary<string, object> row, float? value, GeoPoint[] alysAreaPolygon, bool isCdlRowValid)
        {
            //一行话单对应一栅格，subKey为栅格。
            //如果gridrow或gridcol无效则返回。
            if (row["grid_row"].ToString() == "" || row["grid_col"].ToString() == "") return;

            int gridrow;
            int gridcol;
            try
            {
                gridrow = int.Parse(row["grid_row"].ToString());
                gridcol = int.Parse(row["grid_col"].ToString());
            }
            catch
            {
                return;
            }

            // Raw grid numbers are in tenths of the grid width: with gridWidth 50 the divisor is
            // 5, so raw row 23 and column 7 map to cell (4, 1) by integer division.
            gridrow = gridrow / (gridWidth / 10);
            gridcol = gridcol / (gridWidth / 10);

            GridPoint gridpoint = new GridPoint(gridrow, gridcol);

            //如果栅格不在区域内则返回
            if (alysAreaPolygon != null && alysAreaPolygon.Length > 0 && (!gridpoint.IsInGeoArea(basePoint, alysAreaPolygon, gridWidth))) { return; }

            //通过话单算出每个栅格的值，每个栅格的值是通过一些条件相加得来的。
            //颜色填充表示每个色块的值，一个栅格一般包含多行话单，那么如何将多行话单累加到一个栅格上呢
            //就假定这个栅格是中心点，然后将在该栅格范围内所有的值累加起来。
            ColorGridCaclStorage caclStorage = null;

            //如果成功得到指标值，在前面已经建立了一个初始indexObject。现在将值累加到相应的indexObject上。
            if (!_colorGridResultList.ContainsKey(gridpoint))
                _colorGridResultList.Add(gridpoint, new ColorGridCaclStorage());

            // cdlCount counts every row that reached this cell, including invalid ones, while
            // count further down counts only valid rows.
            caclStorage = _colorGridResultList[gridpoint] as ColorGridCaclStorage;
            caclStorage.cdlCount++;
            if (!isCdlRowValid) return;
            if (value.HasValue)
            {
                // Each value is kept so ReGroupStat can later rebucket the cell without reading
                // the rows again.
                caclStorage.counterValues.Add(value.Value);
                // The count == 0 test makes the first valid value initialise both max and min
                // regardless of what they held before.
                if (caclStorage.count == 0 || value > caclStorage.maxResult)
                    caclStorage.maxResult = value.Value;
                if (caclStorage.count == 0 || value < caclStorage.minResult)
                    caclStorage.minResult = value.Value;
                caclStorage.amount += value.Value;
            }
            else
            {
                caclStorage.minResult = caclStorage.maxResult = caclStorage.count;
                caclStorage.amount = caclStorage.count * caclStorage.count;
            }

            caclStorage.count++;
        }

        /// <summary>
        /// Same accumulation as CalcValueForColorGrid but keyed by the sector id read from
        /// sectorField, which CalcData sets to init_sector_oid or last_sector_oid; rows with an
        /// empty sector are dropped.
        /// </summary>
        private void CalcValueForColorSector(IDictionary<string, object> row, float? value, string sectorField, bool isCdlRowValid)
        {
            //一行话单对应一个扇区，subKey为扇区。
            //如果扇区无效则返回。

            string sector = row[sectorField].ToString();

            if (sector == "") return;

            ColorGridCaclStorage caclStorage = null;

            //如果成功得到指标值，在前面已经建立了一个初始indexObject。现在将值累加到相应的indexObject上。
            if (!_colorSectorResultList.ContainsKey(sector))
                _colorSectorResultList.Add(sector, new ColorGridCaclStorage());

            caclStorage = _colorSectorResultList[sector] as ColorGridCaclStorage;
            caclStorage.cdlCount++;

            if (!isCdlRowValid) 
            {
                return;
            }

            if (value.HasValue)
            {
                caclStorage.counterValues.Add(value.Value);
                if (caclStorage.count == 0 || value > caclStorage.maxResult)
                    caclStorage.maxResult = value.Value;
                if (caclStorage.count == 0 || value < caclStorage.minResult)
                    caclStorage.minResult = value.Value;
                caclStorage.amount += value.Value;
            }
            else
            {
                caclStorage.minResult = caclStorage.maxResult = caclStorage.count;
                caclStorage.amount = caclStorage.count * caclStorage.count;
            }

            caclStorage.count++;
        }

        /// <summary>
        /// 按地理区域查询 BTS 列表
        /// </summary>
        /// <param name="alysAreaPolygon"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        private string[] GetBtsList(GeoPoint[] alysAreaPolygon, int cityId)
        {
            // Keeps the oid of each BTS of the city whose latitude and longitude lie inside the
            // polygon; no match yields an empty array, which InternalCalc and the query treat as
            // no BTS restriction.
            IList<string> list = new List<string>(300);
            var infos = CBts.GetListByCity(cityId);
            foreach (var item in infos)
            {
                if (GeoUtils.IsPointInsidePolygon(new GeoPoint(item.Latitude, item.Longitude), alysAreaPolygon))
                {
                    list.Add(item.Oid);
                }
            }
            string[] btsOids = new string[list.Count];
            list.CopyTo(btsOids, 0);
            return btsOids;
        }
        #endregion

        #region protected 方法
        /// <summary>
        /// Registers the columns the query must return. The grid, cfc and sector id columns are
        /// always added because CalcData and the accumulators read them; which counter columns
        /// follow depends on whether rows are cached.
        /// </summary>
        private void AddAllFields(CdlQueryColumns _queryCols, ServiceTypes serviceType)
        {
            //增加栅格行号字段
            _queryCols.AddCommonFields("grid_row");
            //增加栅格列号字段
            _queryCols.AddCommonFields("grid_col");
            //增加cfc字段
            _queryCols.AddCommonFields("cfc");
            _queryCols.AddCommonFields("last_sector_oid");
            _queryCols.AddCommonFields("init_sector_oid");

            //如果需要给话单数据加上缓存,则需要将计算条件中需要的计数器都取出来。这一步的目的是为了规范话单数据。
            //如果不需要给话单数据加上缓存,则只需要依次循环取出每个话单即可,不会造成内存紧张。
            IList<ModNetCovering> commonFieldList;
            // When caching, every common counter is fetched so the cached rows hold more than the
            // analysed counter; otherwise only the analysed counter is needed.
            if (NeedCacheCdlData)
                commonFieldList = GetCommonFieldList();
            else
            {
                //只加分析指标需要的列。其他列将会在详细检索中取出来。
                commonFieldList = new List<ModNetCovering>();
                commonFieldList.Add(_calcfield);
            }
            foreach (var entity in commonFieldList)
            {
                // Counters of another service type are skipped, and fields starting with '*' are
                // derived values with no column of their own.
                if (entity.ServiceType != (int)serviceType) continue;
                string cDLFieldName = entity.CDLFieldName;
                if (cDLFieldName.StartsWith("*")) continue;  //非话单字段不需要查询
                // Vendor-independent fields are added by common name; any other name is resolved
                // as counter ids, and a failure there is rethrown with a message pointing to the
                // counter configuration.
                if (_queryCols.VendorFieldInfo.IsCommonField(cDLFieldName))
                {
                    //不区分厂商的字段。
                    _queryCols.AddCommonFields(cDLFieldName);
                }
                else
                {
                    try
                    {
                        _queryCols.AddByCounterIds(cDLFieldName);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("全网覆盖分析中分析指标字段配置错误", ex);
                    }
                }
            }
        }

        /// <summary>
        /// 按照厂商编号查找符合特定查询条件的话单集
        /// </summary>
        /// <param name="city">城市</param>
        /// <param name="sectorOids">分析扇区集合</param>
        /// <param name="btsOids">分析基站集合</param>
        /// <param name="carr">载波频率</param>
        /// <param name="sectorType">起呼类型：1.初始；2.终止</param>
        /// <param name="time">查询起始时间</param>
        /// <param name="vendorId">厂商编号</param>
        /// <returns>话单数据集</returns>
        private IRecordEnumerator QueryCdlDataByVendor(
            City city,
            string[] sectorOids,
            string[] btsOids,
            int? carr,
            CDLSectorType sectorType,
            AlysTime time,
            int vendorId, int versionId, bool IsUsingVipCdl, IList<string> vipUserImsiList, CfcBusinessTypes bizType, CdlCallType callType)
        {
            JobProgressListener.ReportWorkProgress("准备查询字段和过滤条件");
            
            // 查询字段处理情况
            //厂商相关字段
            ServiceTypes st = (ServiceTypes)_calcfield.ServiceType;
            // Columns and conditions are built for this vendor, version and the analysed field's
            // service type, and stored in fields of the instance.
            _queryCols = new CdlQueryColumns(vendorId, versionId, st);
            AddAllFields(_queryCols, st);

            //查询条件处理情况
            Regex regex = new Regex(@"\*(\d)");//捕获以*开头的数字（如*1,*2,*3）
            string fieldName = _calcfield.CDLFieldName;
            _queryCondition = new CdlQueryCondition(vendorId, versionId, st);
            // The configured filter string is added together with the grid_row counter definition;
            // the business-type and call-type conditions below are added only when not set to the
            // all value.
            CdlCounterDef counterDef = CdlVendorFields.GetInstance(vendorId, versionId, st).GetCounterDefByCommonName("grid_row");
            //如果存在过滤条件，将过滤条件提取出来放进filterObject中
            if (!string.IsNullOrEmpty(_calcfield.FilterStr))
            {
                _queryCondition.Add(new CdlQueryFilter(_calcfield.FilterStr, counterDef));
            }
            //创建查询条件
            if (bizType != CfcBusinessTypes.全部)
            {
                _queryCondition.Add("service_type", (int)bizType);
            }
            if (callType != CdlCallType.All)
            {
                _queryCondition.Add("call_type", (int)callType);
            }
            //如果分析的系指标是*j系列的，那么增加一个服务大类下的过滤条件。
            //如果选择的是*1或*2类型，那么将其加到服务类型下（因为话单中没有一个叫*1的列）
            if (regex.IsMatch(fieldName))
            {
                // Only the first '*' followed by a digit in the field name matters; for '*1' or
                // '*2' that digit becomes a service_type condition, and other digits add nothing.
                string serviceLargeType = regex.Match(fieldName).Groups[1].Value;
                if (serviceLargeType == "1")
                {
                    _queryCondition.Add("service_type", serviceLargeType);
                }
                else if (serviceLargeType == "2")
                {
                    _queryCondition.Add("service_type", serviceLargeType);
                }
            }
            //加入话单查询时间的条件
            _queryCondition.AddAlysTime(time);

            //如果设定了载波,扇区或基站查询条件
            string counterId = string.Empty;
            string counterIdSecOid;
            string counterIdSiteOid;
            // Terminating (终止) analysis filters and restricts on the last_* columns; any other
            // sector type uses the init_* columns. The carrier condition is added only when carr
            // has a value.
            if (sectorType == CDLSectorType.终止)
            {
                counterId = "last_pilot_str";
                if (carr != null) _queryCondition.Add("last_carr_freq", carr);
                counterIdSecOid = "last_sector_oid";
                counterIdSiteOid = "last_site_oid";
            }
            else
            {
                counterId = "init_pilot_str";
                if (carr != null) _queryCondition.Add("init_carr_freq", carr);
                counterIdSecOid = "init_sector_oid";
                counterIdSiteOid = "init_site_oid";
            }
            //添加Where子句

            IRecordEnumerator recordEnumerator = null;
            string tempTableName = string.Empty;
            try
            {
                string oidCounterId = string.Empty;
                // Sector ids take precedence: BTS ids are used only when no sector ids are given,
                // and with neither the query runs without an id table. The chosen ids are written
                // to a temp table that is passed to the query with the matching oid column.
                if (sectorOids != null && sectorOids.Length > 0)
                {
                    JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
                    tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorOids, "oid");
                    oidCounterId = counterIdSecOid;
                }
                else if (btsOids != null && btsOids.Length > 0)
                {
                    JobProgressListener.ReportWorkProgress("将查询条件中用到的Bts放进临时表");
                    tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(btsOids, "btsoid");
                    oidCounterId = counterIdSiteOid;
                }

                JobProgressListener.ReportWorkProgress("开始查询...");
                ICdlQuery query = ServiceLocator.GetInstance<ICdlQuery>();
                query.JobProgressListener = JobProgressListener;
                // The VIP query is set up only when the flag is set and an IMSI list is supplied;
                // otherwise the normal query is used.
                if (IsUsingVipCdl && vipUserImsiList != null)
                {
                    if (tempTableName != string.Empty)
                    {
                        query.SetupVipQuery(city.CityId, _queryCols, _queryCondition, tempTableName, oidCounterId, vipUserImsiList);
                    }
                    else
                    {
                        query.SetupVipQuery(city.CityId, _queryCols, _queryCondition, vipUserImsiList);
                    }
                }
                else
                {
                    if (tempTableName != string.Empty)
                    {
                        query.SetupQuery(city.CityId, _queryCols, _queryCondition, tempTableName, oidCounterId);
                    }else
                    {
                        query.SetupQuery(city.CityId, _queryCols, _queryCondition);
                    }
                }
                recordEnumerator = query.QueryForRecordEnumerator();
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown unchanged.
                LogHandle.Error(ex);
                throw;
            }
            finally
            {
                // The temp table name is attached to the enumerator only when a query actually
                // produced one, so the name travels with the records.
                if (tempTableName != string.Empty && recordEnumerator != null)
                {
                    recordEnumerator.TempTableName = tempTableName;
                }
            }

            if (recordEnumerator == null)
            {
                JobProgressListener.ReportWorkProgress("没有查询到数据...");
            }
            return recordEnumerator;
        }

        /// <summary>
        /// Streams every record once, in this order per row: optional cache write, progress report,
        /// CFC filter, value extraction and group counting, validity checks, global totals, then
        /// grid or sector accumulation. A null enumerator leaves all accumulators empty. The
        /// enumerator is disposed in every case, and a failure closes the cache batch before
        /// rethrowing.
        /// </summary>
        protected void CalcData(
            IRecordEnumerator recordEnumerator,
            CDLSectorType sectorType,
            GeoPoint[] alysAreaPolygon,
            int vendorId, int versionId,
            CheckKeyValueIsValid funcCheckKeyValueIsValid,
            List<string> listCfc,
            string cacheModuleKey,
            string cacheComments)
        {
            //如果查询到的数据为空则跳出
            if (recordEnumerator == null) return;

            // Sector aggregation uses the initial sector for 初始 and the last sector for any other
            // type.
            string sectorColumnName = "init_sector_oid";
            if (sectorType != CDLSectorType.初始)
                sectorColumnName = "last_sector_oid";

            //开始循环所有的话单并进行处理

            //计数器值的分组处理
            //根据客户需要的，分指标值分组显示，这样需要记录每组中的采样点个数。
            //需要一个采样点个数存储结构。
            //初始化采样点分组存储结构（GroupCondition为分组条件--可以是字符串或区间），
            //存到sampleCountResult中这样以后回每次加1
            //为每组加上分组条件
            float fltMinScope = _calcfield.CDLMinScope;
            float fltMaxScope = _calcfield.CDLMaxScope;
            JobProgressListener.ReportWorkProgress("开始分析每条话单");
            
            ICdlCacheController cdlCacheController = ServiceLocator.GetInstance<ICdlCacheController>();
            string cacheTableFile = string.Empty;
            // With caching on, a cache table is created from the record schema before any row is
            // read, and rows are then written in batches.
            if (NeedCacheCdlData)
            {
                cacheTableFile = cdlCacheController.LoadTable(recordEnumerator.GetTableSchema(), cacheModuleKey, cacheComments);
                cdlCacheController.BeginLoadRow(); 
            }

            int recordIndex = 0;
            int valueCount = 0;
            try
            {
                foreach (var row in recordEnumerator.Records)
                {
                    JobProgressListener.CheckPauseAndAbort();

                    if (NeedCacheCdlData)
                    {
                        //每隔50000行话单重新开始读写一次文件,减少内存消耗...
                        if ((recordIndex > 0) && (recordIndex % 50000 == 0))
                        {
                            // Every 50000 rows the current batch is closed and a new one opened;
                            // rows 0 to 49999 form the first batch, which is closed when row 50000
                            // arrives.
                            cdlCacheController.EndLoadRow();
                            cdlCacheController.BeginLoadRow();
                        }
                        cdlCacheController.LoadRow(row.Values, cacheTableFile);
                    }

                    // Progress is reported before recordIndex is incremented, so the reports read
                    // 0, 100, 200 and so on.
                    if ((recordIndex % 100 == 0))
                        JobProgressListener.ReportWorkProgress("已分析话单" + recordIndex + "条");

                    //话单指标计数值
                    recordIndex++;

                    //CFC小区车次过滤
                    if (listCfc != null && listCfc.Count > 0
                        && !listCfc.Contains(row["cfc"].ToString()))
                    {
                        // A row whose cfc is not in a non-empty CFC list is skipped after the
                        // cache write, so it is still cached but never reaches the totals or
                        // accumulators.
                        continue;
                    }

                    float? value = default(float?);
                    bool isCdlRowValid = true;
                    //如果不能找到分析指标或者找到的分析指标不在设定的上下限范围内则略过继续算后面的。
                    value = CalcConditionGroupByCounterField(row, fltMinScope, fltMaxScope);
                    // For a real column, a missing or out-of-range value makes the row invalid;
                    // for a '*' field a null value leaves the row valid.
                    if (value == null && !_calcfield.CDLFieldName.StartsWith("*"))
                    {
                        isCdlRowValid = false;
                    }

                    //判断常用及非常用cfc
                    if (funcCheckKeyValueIsValid == null && _calcfield.CDLFieldName == "*cfc")
                    {
                        // For the '*cfc' analysis without a delegate, only rows with an unusual
                        // cfc stay valid: an unparseable cfc or one the Criterion reports as
                        // normal for this vendor invalidates the row. The Criterion is created
                        // once and reused.
                        int cfc = 0;
                        try { cfc = int.Parse(row["cfc"].ToString()); }
                        catch { isCdlRowValid = false; }
                        if (cri == null) cri = new Criterion();
                        if (cri.IsNormalCFC(vendorId, cfc))
                            isCdlRowValid = false;
                    }
                    // When a delegate is given, a true result for the value marks the row invalid.
                    if (funcCheckKeyValueIsValid != null && funcCheckKeyValueIsValid(value)) isCdlRowValid = false;

                    //计算全局统计变量
                    globalStatIndex.cdlCount++;
                    // cdlCount above counts every row past the CFC filter; sum, min and max take
                    // only valid rows with a value. valueCount is incremented in the min test
                    // after the max test has seen it as 0, so the first value sets both: values 5,
                    // 3, 8 give max 8, min 3, sum 16 and average 16/3.
                    if (isCdlRowValid && value != null)
                    {
                        globalStatIndex.amount += value.Value;
                        if (valueCount == 0 || value.Value > globalStatIndex.maxResult) globalStatIndex.maxResult = value.Value;
                        if (valueCount++ == 0 || value.Value < globalStatIndex.minResult) globalStatIndex.minResult = value.Value;
                    }

                    //分组统计常规结果
                    if (groupLevel == GroupLevel.Sector)
                        CalcValueForColorSector(row, value, sectorColumnName, isCdlRowValid);
                    else
                        CalcValueForColorGrid(row, value, alysAreaPolygon, isCdlRowValid);
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                if (NeedCacheCdlData)
                    cdlCacheController.EndLoadRow();
                throw;
            }
            finally
            {
                // The enumerator is disposed even when processing fails.
                recordEnumerator.Dispose();
            }

            //计算全局均值
            if (valueCount > 0)
                globalStatIndex.avgResult = globalStatIndex.amount / valueCount;
            // On success the last cache batch is closed here; on failure the catch block has
            // already closed it.
            if (NeedCacheCdlData)
                cdlCacheController.EndLoadRow();
        }
        #endregion

        /// <summary>
        /// 获得本次操作的缓存模块key。
        /// 模块key的作用在于：
        /// 在模块级缓存时，独立地清除不再需要的缓存块
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="serviceType"></param>
        /// <param name="vendorId"></param>
        /// <returns></returns>
        public string GetCacheCdlModuleKey(int cityId, ServiceTypes serviceType, int vendorId)
        {
            // Joins the class name, city, service type and vendor with commas, so city 21 and
            // vendor 2 give 'NetCoveringAnalysis,21,<service type name>,2'; the time window is not
            // part of the key.
            return string.Format("{0},{1},{2},{3}", "NetCoveringAnalysis", cityId, serviceType, vendorId);
        }

        /// <summary>
        /// Shared body of the public Calc methods, which must set _calcfield first. It resets
        /// state, stores groupLevel and gridWidth for the accumulators and ReGroupStat, picks the
        /// record source, processes the rows and wraps the filled dictionaries and global index in
        /// the result.
        /// </summary>
        private INetCoveringResult InternalCalc(
            int cityID,
            AlysTime time,
            int? carr,
            CDLSectorType sectorType,
            TotalUpWay way,
            GeoPoint[] alysAreaPolygon,
            string[] sectorOids,
            int gridWidth,
            GroupLevel groupLevel,
            int vendorId, int versionId,
            CheckKeyValueIsValid funcCheckKeyValueIsValid,
            bool IsUsingVipCdl, IList<string> vipUserImsiList,
            CfcBusinessTypes bizType,
            CdlCallType callType,
            List<string> ListCfc)
        {
            ClearResult();
            this.groupLevel = groupLevel;
            this.gridWidth = gridWidth;
            

            string cacheModuleKey = GetCacheCdlModuleKey(cityID,
                                                    (ServiceTypes)_calcfield.ServiceType,
                                                    vendorId);
            // The scope label only feeds the cache description: 区域 when a polygon is given, 全网
            // when neither BTS nor sector ids remain (a polygon with no BTS inside also ends as
            // 全网), otherwise 若干扇区.
            string scope = "若干扇区";
            string[] btsOids = null;
            //先按地理区域从数据库查询btsoid的集合
            if (alysAreaPolygon != null && alysAreaPolygon.Length > 0)
            {
                JobProgressListener.ReportWorkProgress("获得所选区域内的扇区列表...");
                btsOids = GetBtsList(alysAreaPolygon, cityID);
                scope = "区域";
            }

            if ((btsOids == null || btsOids.Length == 0) && (sectorOids == null || sectorOids.Length == 0))
            {
                scope = "全网";
            }

            string calcConditionName = string.Format("cityid:{0}|time:{1}|carr:{2}|oidtype:{3}|IsUsingVipCdl:{4}|CfcBusinessTypes:{5}|CdlCallType:{6}",
                cityID, time, carr, scope, IsUsingVipCdl, bizType, callType);

            JobProgressListener.ReportWorkProgress("开始查询当前厂商话单...");
            //按特定查询条件查询话单
            City city = City.GetById(cityID);
            IRecordEnumerator recordEnumerator = null;

            // A preloaded reader replaces the query once: it is wrapped, cleared and caching is
            // switched off, and the flag stays off for later runs.
            if (CdlData != null)
            {
                recordEnumerator = new RecordEnumerator(CdlData);
                CdlData = null;
                NeedCacheCdlData = false;
            }
            else
                recordEnumerator = QueryCdlDataByVendor(city,
                    sectorOids,
                    btsOids,
                    carr,
                    sectorType,
                    time,
                    vendorId, versionId,
                    IsUsingVipCdl, vipUserImsiList,
                    bizType, callType);

            // basePoint must be set before CalcData, because the grid polygon test places cells
            // relative to the city's base point.
            basePoint = city.GetBasePoint();

            //开始分析每条话单
            JobProgressListener.ReportWorkProgress("开始分析每条话单...");
            CalcData(
                recordEnumerator,
                sectorType,
                alysAreaPolygon,
                vendorId, versionId,
                funcCheckKeyValueIsValid, ListCfc, cacheModuleKey, calcConditionName);

            //创建返回值
            JobProgressListener.ReportWorkProgress("正在统计话单结果...");
            // Group percentages and averages are computed only after every row has been
            // accumulated.
            TotalUp();
            JobProgressListener.ReportWorkProgress("分析已经完成...");
            return new NetCoveringResult(
                _colorGridResultList,
                _colorSectorResultList,
                globalStatIndex,
                way);
        }

        /// <summary>
        /// 统计话单计数
        /// </summary>
        private void StatCountPm()
        {
            // Buckets grid cells rather than values: each cell whose valid-row count lies in
            // [StartOperator, EndOperator) of a group adds one to that group, and each percentage
            // is the group's cell total over the number of cells. It adds to the existing group
            // counts without clearing them.
            int rawCount;
            KeyValuePair<GroupCondition, SamplingTempObject> groupCondition;
            foreach (var kvp in _colorGridResultList)
            {
                rawCount = (kvp.Value as ColorGridCaclStorage).count;
                foreach (var containGroup in _samplingCalcResultList)
                {
                    groupCondition = containGroup;
                    if (rawCount >= groupCondition.Key.StartOperator.Value
                        && rawCount < groupCondition.Key.EndOperator.Value)
                    {
                        groupCondition.Value.groupSamplingCount++;
                    }
                }
            }
            foreach (var principleItem in _samplingCalcResultList)
            {
                groupCondition = principleItem;
                groupCondition.Value.groupPercent = (float)groupCondition.Value.groupSamplingCount / (float)_colorGridResultList.Count;
            }
        }

        /// <summary>
        /// 按时间和地理位置分析
        /// </summary>
        /// <param name="cityID"></param>
        /// <param name="time"></param>
        /// <param name="carr"></param>
        /// <param name="sectorType">起呼类型：1.初始；2.终止</param>
        /// <param name="way">染色方案</param>
        /// <param name="alysAreaPolygon">分析区域坐标集合</param>
        /// <param name="calcfield">分析字段</param>
        /// <param name="gridWidth">染色栅格大小</param>
        /// <param name="groupLevel">染色方式</param>
        /// <returns></returns>
        public INetCoveringResult CalcByAreaPolygon(
            int cityID,
            AlysTime time, int? carr, CDLSectorType sectorType, TotalUpWay way,
            GeoPoint[] alysAreaPolygon,
            ModNetCovering calcfield, int gridWidth, GroupLevel groupLevel,
            int vendorId, int versionId,
            List<string> ListCfc)
        {
            // Convenience overload with no validity delegate, no VIP data, and all business and
            // call types.
            return CalcByAreaPolygon(
               cityID,
               time, carr, sectorType, way,
               alysAreaPolygon,
               calcfield,
               gridWidth, groupLevel, vendorId, versionId, null, false, null, CfcBusinessTypes.全部, CdlCallType.All, ListCfc);
        }


        public INetCoveringResult CalcByAreaPolygon(
            int cityID,
            AlysTime time, int? carr, CDLSectorType sectorType, TotalUpWay way,
            GeoPoint[] alysAreaPolygon,
            ModNetCovering calcfield, int gridWidth, GroupLevel groupLevel,
            int vendorId, int versionId,
            CheckKeyValueIsValid funcCheckKeyValueIsValid,
            bool IsUsingVipCdl, IList<string> vipUserImsiList,
            CfcBusinessTypes bizType, CdlCallType callType,
            List<string> ListCfc)
        {
            // The analysed field is stored before InternalCalc, which reads it throughout; sector
            // ids are passed as null so only the polygon restricts the area.
            _calcfield = calcfield;
            return InternalCalc(
                cityID,
                time, carr, sectorType, way,
                alysAreaPolygon, null,
                gridWidth, groupLevel, vendorId, versionId, funcCheckKeyValueIsValid,
                IsUsingVipCdl, vipUserImsiList, bizType, callType, ListCfc);
        }

        public INetCoveringResult CalcBySectorOids(
            int cityID,
            AlysTime time, int? carr, CDLSectorType sectorType, TotalUpWay way,
            string[] sectorOids,
            ModNetCovering calcfield,
            int gridWidth, GroupLevel groupLevel,
            int vendorId, int versionId,
            List<string> ListCfc)
        {
            // Same defaults as the polygon overload, with no preloaded VIP table.
            return CalcBySectorOids(cityID, time, carr, sectorType, way,
                sectorOids, calcfield, gridWidth, groupLevel, vendorId, versionId, null, false, null,
                CfcBusinessTypes.全部, CdlCallType.All, ListCfc, null);
        }

        public INetCoveringResult CalcBySectorOids(
            int cityID,
            AlysTime time, int? carr, CDLSectorType sectorType, TotalUpWay way,
            string[] sectorOids,
            ModNetCovering calcfield,
            int gridWidth, GroupLevel groupLevel,
            int vendorId, int versionId,
            CheckKeyValueIsValid funcCheckKeyValueIsValid,
            bool IsUsingVipCdl, IList<string> vipUserImsiList,
            CfcBusinessTypes bizType, CdlCallType callType,
            List<string> ListCfc,
            MDataTable mdtVipCdlInfo)
        {
            // A supplied table is turned into a reader that InternalCalc consumes instead of
            // running the query; no polygon is passed, so grid cells are not filtered by area.
            _calcfield = calcfield;
            if (mdtVipCdlInfo != null)
            {
                m_cdlData = mdtVipCdlInfo.CreateDataReader();
            }
            return InternalCalc(cityID, time, carr, sectorType, way, null,
                sectorOids, gridWidth, groupLevel, vendorId, versionId,
                funcCheckKeyValueIsValid,
                IsUsingVipCdl, vipUserImsiList, bizType, callType, ListCfc);
        }        


        public IList<ModNetCovering> GetCounterList(int vendorId, int versionId)
        {
            // Lists the counters configured for the given vendor and version.
            return RNOP.UIDS.CDMA.DAL.GISData.NetCoveringAnalysis.GetModNetCoveringList(vendorId, versionId);
        }

        public IList<ModNetCovering> GetCommonFieldList()
        {
            //厂商编号为0代表是非厂商相关的（通用的）计数器
            return RNOP.UIDS.CDMA.DAL.GISData.NetCoveringAnalysis.GetModNetCoveringList(0, 6);
        }

        /// <summary>
        /// When true, AddAllFields fetches all common counters and CalcData writes each row to the
        /// cache; InternalCalc turns it off when a preloaded reader is used.
        /// </summary>
        public bool NeedCacheCdlData
        {
            get { return m_needCacheCdlData; }
            set { m_needCacheCdlData = value; }
        }

        /// <summary>
        /// Setting a reader here makes the next run read it instead of querying; that run sets it
        /// back to null.
        /// </summary>
        public IDataReader CdlData
        {
            get { return m_cdlData; }
            set { m_cdlData = value; }
        }

        #region INetCoveringAnalysis 成员

        /// <summary>
        /// Recomputes statistics for the grid cells of the previous run that fall inside a new
        /// polygon, without reading records. It replaces the group dictionary with the new
        /// conditions, so later runs also use these groups, and returns null unless the last run
        /// was at grid level, a polygon is given and cells exist.
        /// </summary>
        public GlobalStatIndex ReGroupStat(
            GeoPoint[] alysAreaPolygon, 
            IList<GroupCondition> groupConditions)
        {
            _samplingCalcResultList = new Dictionary<GroupCondition, SamplingTempObject>(groupConditions.Count);
            foreach (var condition in groupConditions)
            {
                _samplingCalcResultList.Add(condition, new SamplingTempObject());
            }
            GlobalStatIndex gsi = new GlobalStatIndex(_samplingCalcResultList);

            if (groupLevel != GroupLevel.Grid
                || alysAreaPolygon == null
                || alysAreaPolygon.Length <= 0
                || _colorGridResultList == null
                || _colorGridResultList.Count <= 0)
                return null;
            // Only allSamplingCount needs resetting here, because the new group objects start
            // empty.
            allSamplingCount = 0;
            int gridCount = 0;
            int valueCount = 0;
            foreach (var item in _colorGridResultList)
            {
                if (!item.Key.IsInGeoArea(basePoint, alysAreaPolygon, gridWidth)) continue;
                var caclStorage = item.Value as ColorGridCaclStorage;

                // Cell totals are summed; the first cell inside the area sets min and max, and
                // later cells only widen them.
                gsi.cdlCount += caclStorage.cdlCount;
                gsi.amount += caclStorage.amount;
                valueCount += caclStorage.count;

                if (gridCount++ == 0 || gsi.minResult > caclStorage.minResult)
                    gsi.minResult = caclStorage.minResult;

                if (gridCount == 1 || gsi.maxResult < caclStorage.maxResult)
                    gsi.maxResult = caclStorage.maxResult;

                // Each stored valid value is rebucketed as in CalcConditionGroupByCounterField, so
                // the percentages reflect only values from cells inside the polygon.
                foreach (var value in caclStorage.counterValues)
                {
                    float cntValue = (float)value;
                    foreach (var sampleItem in _samplingCalcResultList.Keys)
                    {
                        if (sampleItem.IsInGroupValue(cntValue))
                        {
                            _samplingCalcResultList[sampleItem].groupSamplingCount++;
                            allSamplingCount++;
                        }
                    }
                }
            }

            CalcSamplingPercent();

            // The average divides the summed amounts by the summed valid-row counts, so cells
            // weigh in by their number of valid rows.
            if (valueCount > 0)
                gsi.avgResult = gsi.amount / valueCount;

            return gsi;
        }

        #endregion
    }
}
