/*
 * Counts, per sector, grid cell or site, how many call detail records a vendor-specific calculator
 * judges as pilot-polluted, for 1X or EV-DO depending on the service type given at construction.
 * Each calculation clears earlier results, then QueryData loads one table of records per vendor of
 * the city into _cdlQueryDataCache, with that vendor's calculator in _cdlCalcorCache. One CalcData
 * method then walks every row, groups it by key and tallies totals and polluted counts, and
 * TotalUpOneResult drops groups with too few records and finalises the rest. All of this lives in
 * instance fields, including the chosen sector and site column names, so each calculation replaces
 * what the previous one left.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Linq;
using System.Data.SqlClient;
using Ralvitor.RNOP.Common;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.DAL.CDL;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Model.Share;
using RNOP.Framework.Attributes;
using RNOP.Framework;
using System.Data;
using RNOP.UIDS.CDMA.Model.Enums;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution {

    /// <summary>
    /// 导频污染计算器(PCIP算法)
    /// </summary>
    [ServiceImplementation]
    public class PilotPollutionCalculator : IPilotPollutionCalculator, IWorkComponent {

        #region 

        /// <summary>
        /// 创建对象.
        /// </summary>
        public PilotPollutionCalculator(ServiceTypes serviceType) {
            // Fixed for the instance's life; QueryData uses it to build 1X or EV-DO query objects
            // and to pick the oid columns, and every vendor calculator is created with it.
            _serviceType = serviceType;
        }

        #endregion

        #region implement methods of IPliotPollutionCalculator
        
        /// <summary>
        /// 查询CDL所用的查询字段
        /// </summary>
        private CdlQueryColumns _queryCols;
        /// <summary>
        /// 查询CDL所用的查询条件
        /// </summary>
        private CdlQueryCondition _queryCondition;

        /// <summary>
        /// PCIP算法的计算类型,1X还是EVDO
        /// </summary>
        private ServiceTypes _serviceType;

        /// <summary>
        /// 清除之前的数据.
        /// </summary>
        private void ClearResult() {
            // Nulls all three result lists, so they read as null until a CalcData method runs
            // again; lists already captured by callers stay intact because later runs assign new
            // lists rather than clearing these.
            _resultForGrid = null;
            _resultForSector = null;
            _resultForSite = null;
            _cdlQueryDataCache = new Dictionary<int, MDataTable>();
        }

        /// <summary>
        /// 按照基站委址获取下属扇区
        /// </summary>
        /// <param name="btsId"></param>
        /// <returns></returns>
        private string[] GetSectorsByBtsId(string btsId) {
            // Keeps the order the sector list returns; QueryData uses it through SelectMany to
            // turn site oids into the sector oids whose Tadd values the calculator prepares.
            IList<CSector> sectorList = CSector.GetListByBtsOid(btsId);
            string[] sectorOids = new string[sectorList.Count];
            int i = 0x0;
            foreach (CSector sec in sectorList) {
                sectorOids[i++] = sec.Oid;
            }
            return sectorOids;
        }
        /// <summary>
        /// 按照基站委址获取下属扇区的逗号分隔字符串
        /// </summary>
        /// <param name="btsId"></param>
        /// <returns></returns>
        private string GetSectorStringByBtsId(string btsId) {
            // Joins oids with commas and no spaces, e.g. sectors a, b, c give "a,b,c"; a site with
            // no sectors gives an empty string, and ten characters per sector only presizes the
            // builder.
            IList<CSector> sectorList = CSector.GetListByBtsOid(btsId);
            StringBuilder sb = new StringBuilder(sectorList.Count* 10);
            foreach (CSector sec in sectorList) {
                if (sb.Length > 0) {
                    sb.Append(",");
                }
                sb.Append(sec.Oid);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds three sector result lists for a site opened on siteBirthDate: the source over the
        /// whole window around that date, and its neighbours before and after it. Each run resets
        /// the shared fields, so each list is captured right after its own run.
        /// </summary>
        public IPilotPollutionResultForNewSite CalcForNewSite(int cityId, DateTime siteBirthDate
            , int beforeAndAfterDays, int hourNumber, string srcSiteOid, string[] adjSiteOids) {

            // Example: a birth date on the 10th with beforeAndAfterDays 7 gives a before window
            // from the 3rd to the 9th and an after window from the 10th to the 17th, while the
            // source is measured from the 3rd to the 17th.
            AlysTime beforeTimeOfSrc = new AlysTime(
                siteBirthDate.AddDays(-beforeAndAfterDays), siteBirthDate.AddDays(-1), (uint)hourNumber);
            AlysTime afterTimeOfSrc = new AlysTime(
                siteBirthDate, siteBirthDate.AddDays(beforeAndAfterDays), (uint)hourNumber);

            #region 计算主小区开通前,后的导频污染
            // This four-argument call binds to the five-parameter overload, so the oids go in the
            // site-oid position with no sector list and no carrier filter.
            string[] sectorOids = new string[] { srcSiteOid };
            InternalCalcForSectors(sectorOids, null, new AlysTime(
                siteBirthDate.AddDays(-beforeAndAfterDays), siteBirthDate.AddDays(beforeAndAfterDays), (uint)hourNumber)
                , cityId);
            // Each InternalCalcForSectors run assigns a fresh _resultForSector, so keeping the
            // reference here preserves this result after the next run replaces the field.
            SortedList<string, PilotPollutionCalcStorage> src = _resultForSector;
            #endregion

            #region 计算邻小区开通前后的导频污染
            // Neighbours are computed twice, once per window, again passed as site oids, giving
            // two separate lists.
            InternalCalcForSectors(adjSiteOids, null, beforeTimeOfSrc, cityId);
            SortedList<string, PilotPollutionCalcStorage> adjBefore = _resultForSector;

            InternalCalcForSectors(adjSiteOids, null, afterTimeOfSrc, cityId);
            SortedList<string, PilotPollutionCalcStorage> adjAfter = _resultForSector;

            IPilotPollutionResultForNewSite rslt = new PilotPollutionResultForNewSite(src, adjBefore, adjAfter);
            #endregion
            return rslt;
        }

        /// <summary>
        /// 进行网格分析PCIP算法
        /// </summary>
        /// <param name="sectorOids"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public IPilotPollutionResultForGrids CalcForGrid(int cityID, string[] sectorOids, AlysTime time,int? carr) {
            // Clearing first leaves sector and site results from an earlier call null; the carrier
            // and sector filters go to every per-vendor query, with no site filter.
            ClearResult();
            QueryData(cityID, time, carr, null, sectorOids);
            CalcDataForGrid();
            return new PilotPollutionResultForGrids(_resultForGrid);
        }

        /// <summary>
        /// Counts, for one sector, how often each other sector appears in the polluting sets of
        /// that sector's polluted records. It needs CalcDataForSector to have run on the current
        /// caches, since it reads the ispolluted flag that method writes and the column names
        /// QueryData chose. Returns null when the sector has no result, including when
        /// TotalUpOneResult dropped it for too few records.
        /// </summary>
        internal Dictionary<CSector, int> GetPilotPollutionSet(string sectorOid) {
            Dictionary<CSector, int> set = new Dictionary<CSector, int>();
            if (!_resultForSector.ContainsKey(sectorOid)) {
                return null;
            }

            PilotPollutionCalcStorage sct = _resultForSector[sectorOid];
            // The table is chosen by the vendor stored with the sector's result, i.e. the vendor
            // of the first record seen for that sector.
            MDataTable tbl = _cdlQueryDataCache[sct.vendorId];
            // Matches rows of this sector that CalcCdlRowBySector flagged 1; the oid is put
            // between single quotes as it stands.
            DataRow[] rows = tbl.Select(sectorOidField + "='" + sectorOid + "' and " + _additionFieldIsPolluted + "=1");

            // Example: if one polluted record lists sectors A and B and another lists only A, the
            // result is A→2, B→1; a sector listed twice for one record would count twice.
            for (int i = 0; i < rows.Length; i++) {
                IList<CSector> lst = _cdlCalcorCache[sct.vendorId].GetPilotPollutionSet(rows[i]);
                foreach (CSector sec in lst) {
                    if (!set.ContainsKey(sec)) {
                        set.Add(sec,0);
                    }
                    set[sec]++;
                }
            }
            return set;
        }

       

        /// <summary>
        /// 计算扇区分析用的临时类
        /// </summary>
        /// <param name="sectorOids"></param>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        private void InternalCalcForSectors(string[] sectorOids, AlysTime time, int cityId, int? carr) {
            // Passing null sites makes the oids act as the sector filter.
            InternalCalcForSectors(null, sectorOids, time, cityId, carr);
        }

        /// <summary>
        /// 计算扇区分析用的临时类
        /// </summary>
        /// <param name="siteOids"></param>
        /// <param name="sectorOids"></param>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        /// <param name="carr"></param>
        private void InternalCalcForSectors(string[] siteOids, string[] sectorOids, AlysTime time, int cityId, int? carr = null) {
            // If the job is paused or aborted here, all result lists stay null after ClearResult
            // and no query runs.
            JobProgressListener.ReportWorkProgress("正在清理运算环境");
            ClearResult();
            if (JobProgressListener.CheckPauseAndAbort()) {
                return;
            }

            JobProgressListener.ReportWorkProgress("准备查询话单数据");
            QueryData(cityId, time, carr, siteOids, sectorOids);
            JobProgressListener.ReportWorkProgress("准备依照扇区的导频污染算法分析");
            // Runs even if querying stopped early; it then walks only the vendor tables that were
            // cached.
            CalcDataForSector();
        }

        /// <summary>
        /// 计算扇区分析用的临时类
        /// </summary>
        /// <param name="siteOids"></param>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        private void InternalCalcForSectors(string[] siteOids, AlysTime time, int cityId) {
            // The null argument makes this bind to the four-parameter overload, so these oids
            // reach QueryData as sector oids with no carrier filter.
            InternalCalcForSectors(siteOids, time, cityId, null);
        }

        /// <summary>
        /// 进行某几个扇区的导频污染算法,用于扇区分析.
        /// </summary>
        public IPilotPollutionResultForSectors CalcForSectors(int cityId, string[] sectorOids, AlysTime time,int? carr) {
            // The grid list handed on is null on this path, because ClearResult reset it and only
            // CalcDataForSector runs; the calculator itself is passed along with the lists.
            InternalCalcForSectors(sectorOids, time, cityId, carr);
            return new PilotPollutionResultForSectors(_resultForSector, _resultForGrid, this);
        }

        /// <summary>
        /// 进行某几个站下属扇区的导频污染算法,用于站点分析.
        /// </summary>
        internal void CalcDataForSite() {
            // Same tally as the sector pass but keyed by the site oid column; it neither checks
            // for pause nor writes the ispolluted flag, and relies on QueryData having filled both
            // caches.
            _resultForSite = new SortedList<string, PilotPollutionCalcStorage>();
            foreach (KeyValuePair<int, MDataTable> kv in _cdlQueryDataCache) {
                MDataTable tbl = kv.Value;
                foreach (DataRow row in tbl.Rows) {
                    CalcCdlRowBySite(row, _cdlCalcorCache[kv.Key]);
                }
            }
            TotalUpOneResult(_resultForSite);
        }

        /// <summary>
        /// 网格分析子类代理
        /// </summary>
        /// <returns></returns>
        internal SortedList<string, PilotPollutionCalcStorage> CalcDataForGrid() {
            // Each row goes to the cell given by grid_row and grid_col divided by a tenth of
            // GridWidth; any exception escaping a row is swallowed, so that row is simply not
            // counted.
            _resultForGrid = new SortedList<string, PilotPollutionCalcStorage>();
            foreach (KeyValuePair<int, MDataTable> kv in _cdlQueryDataCache) {
                MDataTable tbl = kv.Value;
                foreach (DataRow row in tbl.Rows) {
                    try {
                        CalcCdlRowByGrid(row, _cdlCalcorCache[kv.Key], PilotPollutionParams.GridWidth);
                    } catch{
                    }
                }
            }
            TotalUpOneResult(_resultForGrid);

            return _resultForGrid;
        }

        /// <summary>
        /// 进行某几个扇区的导频污染算法,用于扇区分析.
        /// </summary>
        internal void CalcDataForSector() {
            _resultForSector = new SortedList<string, PilotPollutionCalcStorage>();
            foreach (KeyValuePair<int, MDataTable> kv in _cdlQueryDataCache) {
                MDataTable tbl = kv.Value;
                PilotPollutionVendorCalc calcor = _cdlCalcorCache[kv.Key];
                
                JobProgressListener.ReportWorkProgress("正在对厂商ID=" + kv.Key + "进行分析, 共有数据" + tbl.Rows.Count.ToString());
                // i is incremented after the test, so reports go out at rows 1, 101, 201 and
                // include the current row: with 250 rows they read 0.40%, 40.40% and 80.40%.
                double i = 0;
                foreach (DataRow row in tbl.Rows) {
                    if (i++ % 100 == 0)
                        JobProgressListener.ReportWorkProgress("已完成分析 " + (i / tbl.Rows.Count).ToString("0.00%"));
                    // Stopping here returns before TotalUpOneResult, leaving partial counts in
                    // _resultForSector without the minimum-count filter or CalcResult, and the
                    // remaining rows without an ispolluted value.
                    if (JobProgressListener.CheckPauseAndAbort())
                        return;
                    CalcCdlRowBySector(row, calcor);
                }
            }

            JobProgressListener.ReportWorkProgress("统计运算结果");
            TotalUpOneResult(_resultForSector);
        }

        #endregion implement methods of IPliotPollutionCalculator

        #region rb

        #region fields
        /// <summary>
        /// Keyed by grid cell "x_y", sector oid and site oid respectively; each storage holds a
        /// record total and a polluted count and is finalised by TotalUpOneResult.
        /// </summary>
        private SortedList<string, PilotPollutionCalcStorage> _resultForGrid;
        private SortedList<string, PilotPollutionCalcStorage> _resultForSector;
        private SortedList<string, PilotPollutionCalcStorage> _resultForSite;
        /// <summary>
        /// Keyed by vendor ID; each table is one vendor's query result plus the ispolluted column,
        /// and _cdlCalcorCache holds that vendor's calculator. A vendor appears in both only when
        /// its query returned rows.
        /// </summary>
        private Dictionary<int, MDataTable> _cdlQueryDataCache;
        private Dictionary<int, PilotPollutionVendorCalc> _cdlCalcorCache;
        /// <summary>
        /// Must match the column name QueryData adds to each table; CalcCdlRowBySector writes it
        /// and GetPilotPollutionSet filters on it.
        /// </summary>
        private string _additionFieldIsPolluted = "ispolluted";
        private string[] gridGroupField = new string[] { "grid_row", "grid_col" };
        /// <summary>
        /// Set by QueryData to the init_ or last_ column names; the choice depends only on the
        /// sampling position setting and service type, so it is the same for every vendor and is
        /// read by the CalcData and key methods afterwards.
        /// </summary>
        private string sectorOidField;
        private string siteOidField;
        #endregion fields

        #region rb progress listener
        private IJobProgressListener _progressListener;

        /// <summary>
        /// 设置工作进度监听器.
        /// <para>如果没有设置这个监听器,CPCalculator会使用IoC容器获取.</para>
        /// </summary>
        public IJobProgressListener JobProgressListener {
            get {
                // Without an assigned listener the service locator is asked on every access, so
                // each progress report or pause check resolves it again.
                return this._progressListener == null ? ServiceLocator.GetInstance<IJobProgressListener>() : this._progressListener;
            }
            set { this._progressListener = value; }
        }
        #endregion rb progress listener

        #region rb querydata
        /// <summary>
        /// 进行某个城市某些基站数据的导频污染PCIP算法
        /// </summary>
        /// <param name="city"></param>
        /// <param name="time"></param>
        /// <param name="carr"></param>
        /// <param name="siteOids"></param>
        /// <param name="sectorOids"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        private void QueryData(City city, AlysTime time, int? carr, string[] siteOids, string[] sectorOids, int vendorId, int versionId) {
            // Loads one vendor's records: builds the column and condition objects, limits the
            // query through a temporary table of sector or site oids, prepares the calculator's
            // Tadd values, runs the query and caches the table and calculator under vendorId. A
            // pause or abort return leaves this vendor out of both caches.
            JobProgressListener.ReportWorkProgress("为当前厂商准备导频污染计算器对象");

            PilotPollutionVendorCalc calcor = PilotPollutionVendorCalc.CreateInstance(city.CityId, time, vendorId, versionId, _serviceType);
            JobProgressListener.ReportWorkProgress("构造输出字段对象");

            #region 构造查询字段对象
            if (_serviceType == ServiceTypes.OneX) {
                _queryCols = new CdlQueryColumns(vendorId, versionId, ServiceTypes.OneX);
                _queryCondition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.OneX);
            } else {
                _queryCols = new CdlQueryColumns(vendorId, versionId, ServiceTypes.EvDO);
                _queryCondition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.EvDO);
            }
            
            if (JobProgressListener.CheckPauseAndAbort()) {
                return;
            }

            //构造查询字段对象
            //
            //1.添加Tadd下的查询字段
            //1.1 添加算法所需的固定字段
            calcor.FillQueryFields(_queryCols);
            //1.2 添加算法所需的网格化信息

            _queryCols.AddCommonFields(new string[] {"grid_row"});
            _queryCols.AddCommonFields(new string[] { "grid_col" });

            string carField = "";

            string indColumns = string.Empty;
            // Records are attributed to their initial sector when PSMM samples are taken at the
            // intermediate position or for EV-DO, otherwise to their last sector; the carrier
            // filter and BSC column follow the same choice.
            if (PilotPollutionParams.PSMMSamplingPos == PSMMSamplingPos.Inter || _serviceType == ServiceTypes.EvDO) {
                sectorOidField = "init_sector_oid";
                siteOidField = "init_site_oid";
                carField = "init_carr_freq";
                indColumns = "init_bsc_oid";
            } else {
                sectorOidField = "last_sector_oid";
                siteOidField = "last_site_oid";
                carField = "last_carr_freq";
                indColumns = "last_bsc_oid";
            }
            
            #endregion

            _queryCols.AddCommonFields(new string[] { sectorOidField });
            _queryCols.AddCommonFields(new string[] { siteOidField });
            _queryCols.AddCommonFields(new string[] { indColumns });

            if (JobProgressListener.CheckPauseAndAbort()) {
                return;
            }

            #region 构造查询条件对象

            JobProgressListener.ReportWorkProgress("构造查询条件对象");

            if (JobProgressListener.CheckPauseAndAbort()) {
                return;
            }

            string tmpTable = string.Empty;
            // Names the record column the query joins the temporary table on; it stays the sector
            // column unless only sites were given.
            string tableName = sectorOidField;

            _queryCondition.AddAlysTime(time);
            if (carr.HasValue) {
                _queryCondition.Add(carField, carr);
            }

            MDataTable whole_result;
            try {
                JobProgressListener.ReportWorkProgress("构造网元集合临时表");

                // Sector oids take precedence: when both lists are given, sectors fill the
                // temporary table and sites become an IN condition on the site column.
                if (sectorOids != null && sectorOids.Length > 0) {
                    tmpTable = AdoNetHelper.Instance.SaveMiddleTempTable(sectorOids, "oid");
                }

                if (JobProgressListener.CheckPauseAndAbort()) {
                    return;
                }

                if (siteOids != null && siteOids.Length > 0) {
                    if (tmpTable == string.Empty) {
                        tableName = siteOidField;
                        tmpTable = AdoNetHelper.Instance.SaveMiddleTempTable(siteOids, "oid");
                    } else {
                        _queryCondition.AddInSetExpression(siteOidField, siteOids);
                    }
                }

                if (JobProgressListener.CheckPauseAndAbort()) {
                    return;
                }

                JobProgressListener.ReportWorkProgress("初始化这个计算器所有的Tadd值");
                // Tadd values are prepared per sector, so when only sites were given their sectors
                // are looked up into a second temporary table that is deleted right after;
                // otherwise the sector table is reused, or an empty name is passed when no oids
                // were given.
                string tAddTable = tableName == siteOidField ? AdoNetHelper.Instance.SaveMiddleTempTable(siteOids.SelectMany(GetSectorsByBtsId), "oid") : tmpTable;
                calcor.PrepareDataForCalc(tAddTable);
                if (tAddTable != tmpTable) AdoNetHelper.Instance.DeleteMiddleTempTable(tAddTable);

                JobProgressListener.ReportWorkProgress("执行话单查询");
                //因数据库中Oid的长度不一致,特采取下面的算法,第一步:inner join oid常用表,第二步,left join 各个话单表
                var query = ServiceLocator.GetInstance<ICdlQuery>();
                query.JobProgressListener = this.JobProgressListener;
                // Without any oid list the query runs for the whole city with no join table.
                if (tmpTable != string.Empty) {
                    whole_result = query.Query(city.CityId, _queryCols, _queryCondition, tmpTable, tableName);
                } else {
                    whole_result = query.Query(city.CityId, _queryCols, _queryCondition);
                }

            } catch (Exception ex1) {
                // A failure anywhere in the try is logged at Info level and treated as an empty
                // result, so only this vendor is skipped.
                LogHandle.Info(ex1);
                whole_result = new MDataTable();
            } finally {
                // Runs on every exit from the try, including the pause returns, so the oid table
                // is dropped after this vendor's query.
                if (tmpTable != string.Empty) {
                    JobProgressListener.ReportWorkProgress("删除临时表");
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTable);
                }
            }
            #endregion

            #region Data Process
            // No rows means nothing is cached for this vendor. Otherwise a float ispolluted column
            // is added for the sector pass, the calculator is cached once per vendor, and the
            // table is stored with Add, which throws if the vendor list holds the same vendor ID
            // twice.
            if (whole_result == null || whole_result.Rows.Count == 0) {
                return;
            }

            //先添加一个列（为了存储是否受PCIP算法污染）
            whole_result.Columns.Add("ispolluted", typeof(float));

            //如果没有缓存过这个厂商的计算器,存储它的各种参数
            if (!_cdlCalcorCache.ContainsKey(vendorId))
                _cdlCalcorCache.Add(vendorId, calcor);

            //存储结果
            _cdlQueryDataCache.Add(vendorId, whole_result);

            #endregion
        }

        /// <summary>
        /// 查询cdl话单数据
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="carr"></param>
        /// <param name="siteOids"></param>
        /// <param name="sectorOids"></param>
        private void QueryData(int cityId, AlysTime time, int? carr, string[] siteOids, string[] sectorOids) {
            // Both caches start empty on every query run, so data from an earlier calculation is
            // dropped even when ClearResult was not called first.
            _cdlCalcorCache = new Dictionary<int, PilotPollutionVendorCalc>();

            _cdlQueryDataCache = new Dictionary<int, MDataTable>();

            //读取城市信息
            var city = City.GetById(cityId);

            // 根据城市的厂家列表依次查询每个厂家的话单
            JobProgressListener.ReportWorkProgress("依据不同厂商查询数据");
            var venderlist = CityVendor.GetCityVendorList(cityId);
            if (JobProgressListener.CheckPauseAndAbort()) {
                return;
            }

            // Vendors are queried one after another; each call overwrites _queryCols,
            // _queryCondition and the oid column names, and a pause returns only from that
            // vendor's query, so the loop goes on to the next.
            foreach (var item in venderlist) {
                JobProgressListener.ReportWorkProgress("查询厂商ID=" + item.VendorId + "数据");
                QueryData(city, time, carr, siteOids, sectorOids, item.VendorId, item.VersionId);
            }
        }

        #endregion rb querydata

        #region calcdata

        /// <summary>
        /// 对按照扇区进行判断
        /// </summary>
        /// <param name="row"></param>
        /// <param name="calcor"></param>
        private void CalcCdlRowBySector(DataRow row, PilotPollutionVendorCalc calcor) {
            // Each record is counted once under its sector whether or not the pollution test
            // succeeds.
            string key = GetKeyBySector(row);

            PilotPollutionCalcStorage rslt_row;
            if (!_resultForSector.ContainsKey(key)) {
                // A new group takes the vendor of its first record; later records of other vendors
                // under the same sector are added without changing it.
                rslt_row = new PilotPollutionCalcStorage();
                rslt_row.vendorId = calcor.VendorID;
                _resultForSector.Add(key, rslt_row);
            } else
                rslt_row = _resultForSector[key];

            rslt_row.cdlCount++;

            bool isPolluted = false;
            // An exception from the vendor test is logged and the record counts as not polluted.
            try {
                isPolluted = calcor.IsPolluted(row, sectorOidField);
            } catch (Exception ex) {
                LogHandle.Error(ex);
            }

            if (isPolluted) {
                rslt_row.isPollutedCount++;
                // This flag is what GetPilotPollutionSet later selects on.
                row[_additionFieldIsPolluted] = 1;
            } else {
                row[_additionFieldIsPolluted] = 0;
            }
        }

        /// <summary>
        /// 按照网格进行判断
        /// </summary>
        /// <param name="row"></param>
        /// <param name="calcor"></param>
        /// <param name="gridWidth"></param>
        private void CalcCdlRowByGrid(DataRow row, PilotPollutionVendorCalc calcor, int gridWidth) {
            // Rows without a usable grid position are skipped entirely and count toward no cell's
            // total.
            string key = GetKeyByGrid(row, gridWidth);
            if (string.IsNullOrEmpty(key)) {
                return;
            }
            
            PilotPollutionCalcStorage rslt_row;
            if (!_resultForGrid.ContainsKey(key)) {
                rslt_row = new PilotPollutionCalcStorage();
                rslt_row.vendorId = calcor.VendorID;
                _resultForGrid.Add(key, rslt_row);
            } else {
                rslt_row = _resultForGrid[key];
            }

            rslt_row.cdlCount++;

            try {
                if (calcor.IsPolluted(row, sectorOidField)) {
                    rslt_row.isPollutedCount++;
                }
            } catch (Exception ex) {
                LogHandle.Error(ex);
            }
        }

        /// <summary>
        /// 按照站点进行判断
        /// </summary>
        /// <param name="row"></param>
        /// <param name="calcor"></param>
        private void CalcCdlRowBySite(DataRow row, PilotPollutionVendorCalc calcor) {
            string key = GetKeyBySite(row);
            PilotPollutionCalcStorage rslt_row;
            if (!_resultForSite.ContainsKey(key)) {
                rslt_row = new PilotPollutionCalcStorage();
                rslt_row.vendorId = calcor.VendorID;
                _resultForSite.Add(key, rslt_row);
            } else {
                rslt_row = _resultForSite[key];
            }

            rslt_row.cdlCount++;

            try {
                if (calcor.IsPolluted(row, sectorOidField)) {
                    rslt_row.isPollutedCount++;
                }
            } catch (Exception ex) {
                LogHandle.Error(ex);
            }
        }

        #region Total up calc result
        /// <summary>
        /// 将结果集中数据进行处理.
        /// </summary>
        /// <param name="result"></param>
        private void TotalUpOneResult(SortedList<string, PilotPollutionCalcStorage> result) {
            // The index steps back after RemoveAt because the next entry moves into position i.
            // Example: with MinCdlCount 30, a group of 12 records is removed and one of 40 gets
            // CalcResult.
            for (int i = 0; i < result.Count; i++) {
                if (result.Values[i].cdlCount < PilotPollutionParams.MinCdlCount) {
                    result.RemoveAt(i);
                    i--;
                } else {
                    result.Values[i].CalcResult();
                }
            }
        }

        #endregion

        #region 用对应属性组合获得键
        /// <summary>
        /// 获得用来统计的键组.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetKeyBySector(DataRow row) {
            string[] rslt = GetKey(row, new string[] { sectorOidField });
            return rslt[0];
        }

        /// <summary>
        /// 以某种网格大小,分割该网格,并且作为统计的键组.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="gridWidth"></param>
        /// <returns></returns>
        private string GetKeyByGrid(DataRow row, int gridWidth) {
            try{
                // Integer division: a GridWidth of 50 becomes 5, so grid_row 23 and grid_col 17
                // give "4_3". A GridWidth below 10 becomes 0, the division throws and the catch
                // returns null, as it does for an unparsable value.
                gridWidth /= 10;
                string[] rslt = GetKey(row, gridGroupField);
                // Empty strings come from DBNull values turned to text in GetKey.
                if (rslt[0] == String.Empty || rslt[1] == String.Empty){
                    return null;
                }
                
                int x = int.Parse(rslt[0]);
                x /= gridWidth;
                int y = int.Parse(rslt[1]);
                y /= gridWidth;
                
                return x.ToString() + "_" + y.ToString();
            } catch {
                return null;
            }
        }

        /// <summary>
        /// 获得用来统计的键组.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetKeyBySite(DataRow row) {
            string[] rslt = GetKey(row, new string[] { siteOidField });
            return rslt[0];
        }

        /// <summary>
        /// 获得键组.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="groupFields"></param>
        /// <returns></returns>
        private string[] GetKey(DataRow row, string[] groupFields) {
            // Each value goes through ToString, so a DBNull field gives an empty string; for
            // sector and site keys such rows are grouped under the key "" rather than skipped.
            string[] rslt = new string[groupFields.Length];
            for (int i = 0; i < groupFields.Length; i++) {
                rslt[i] = row[groupFields[i]].ToString();
            }

            return rslt;
        }

        #endregion
        #endregion calcdata
        #endregion rb
    }


}
