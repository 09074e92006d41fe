/*
 * Finds over-covering sectors for one city. The three-argument constructor stores the filter,
 * period and config and resolves the filter's sector oids. QueryOverCover then runs QryAlysData,
 * which loads base station coordinates, fetches sample records vendor by vendor and hands each
 * batch to AlysData. AlysData measures each sample's distance to its sector's base station, tests
 * EC/IO and distance against configured thresholds, and adds over-cover and total sample counts
 * per sector into one AlysSpecialCellRst shared across vendors. AlysRstMDt then keeps the sectors
 * whose over-cover share meets the percent threshold, while JobProgressListener receives progress
 * and its pause/abort check can end a run early.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.OverCoverAlys;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.AnalysisSpecialCell;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.BLL.AnalysisSpecialCell;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Utils.Geography;



namespace RNOP.UIDS.CDMA.DAL.Theme.OverCoverAlys
{
    public class OverCoverAlys : IWorkComponent
    {
        /// <summary>
        /// Set through JobProgressListener; while it is null the getter resolves a listener from
        /// ServiceLocator instead.
        /// </summary>
        IJobProgressListener _progressListener;         //添加接口
        DateTime _timeStamp;                            //分析时间
        /// <summary>
        /// Source of the three thresholds read by InitOverCoverCfg; only the three-argument
        /// constructor sets it, so analysis needs that constructor.
        /// </summary>
        OverCoverConfig _config;                        //分析配置

        #region IWorkComponent 成员
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // Falls back to the ServiceLocator instance on each get while no listener has been
                // assigned, so progress calls work without explicit wiring.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }
        #endregion/* IWorkComponent 成员 */

        /// <summary>
        /// Analysis period handed to the sample queries by QueryOverCover.
        /// </summary>
        private AlysTime _CDLTime = null;
        /// <summary>
        /// Oids of the sectors matching _objFilter, filled by GetOidsFromObjFilter and passed on to
        /// restrict the sample queries.
        /// </summary>
        private string[] _oidsInFilter = null;
        private ObjFilter _objFilter = null;

        /// <summary>
        /// Leaves filter, period and config null; QueryOverCover on such an instance throws inside
        /// its try and returns null.
        /// </summary>
        public OverCoverAlys()
        {
        }

        public OverCoverAlys(ObjFilter objFilter, AlysTime timeStamp, OverCoverConfig config)
        {
            _config = config;
            _objFilter = objFilter;
            _CDLTime = timeStamp;

            // Runs the sector lookup at once, so constructing the object already performs the
            // sector query.
            GetOidsFromObjFilter();
        }

        private void GetOidsFromObjFilter()
        {
            // Each row of the returned table supplies one oid from its oid column, and the array
            // is sized to the row count.
            MDataTable dt = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSectors(_objFilter);

            _oidsInFilter = new string[dt.Rows.Count];

            int i = 0;

            foreach (DataRow dr in dt.Rows)
            {
                // The as cast yields null for a non-string cell such as DBNull, so the array can
                // hold null entries.
                _oidsInFilter[i++] = dr["oid"] as string;
            }
        }

        /// <summary>
        /// 具体分析过覆盖的方法
        /// </summary>
        /// <returns></returns>
        public MDataTable QueryOverCover()
        {

            // Stays null when any step in the try throws, for example an empty CityID list or a
            // threshold that does not parse; the error is logged and null is returned.
            MDataTable dtRest = null;
            int[] service_type = new int[] { };

            try
            {
                #region 逻辑分析
                //1.获取分析数据【分厂家】
                int cityId = (int)_objFilter.CityID[0];
                // Only CityID[0], read just above, is analysed; any other city in the filter is
                // ignored.
                JobProgressListener.ReportWorkProgress("开始过覆盖分析");

                // Restricts the sample query to the single service type 2 through the service-type
                // overload of QryAlysData.
                service_type = new int[1];
                service_type[0] = 2;

                // isInitData true makes AlysData read the init_* columns of each sample.
                dtRest = QryAlysData(cityId, _CDLTime, _oidsInFilter, service_type, true);

                #endregion
            }
            catch (Exception ex)
            {
                LogHandle.Error("OverCoverAlys-QueryOverCover内部错误", ex);
            }

            return dtRest;  
        }

        #region 逻辑分析函数

        /// <summary>
        /// 具体分析过覆盖的方法
        /// </summary>
        /// <param name="cityId">地市ID</param>
        /// <param name="time">分析周期</param>
        /// <param name="sectorOids">小区oid列表【可为null】</param>
        /// <param name="isInitData">true为保持或速断分析；false为切换分析</param>
        /// <returns></returns>
        public MDataTable QryAlysData(int cityId, AlysTime time, string[] sectorOids, bool isInitData)
        {

            // Same flow as the overload below but without a service-type restriction on the query;
            // returns null when paused or aborted between vendors.
            MDataTable dtRest = null;

            //1.初始化基站经纬度信息
            JobProgressListener.ReportWorkProgress("初始化基站经纬度信息", 1);
            // Keyed by base station oid; AlysData reads element 0 as longitude and element 1 as
            // latitude.
            Dictionary<string, List<double>> dicBtsInfo = AlysCommFunc.GetDicBtsInfo(cityId);

            //2.依据不同厂商进行数据查询
            JobProgressListener.ReportWorkProgress("依据不同厂商查询数据", 5);
            IList<RNOP.UIDS.Model.Share.BaseData.CityVendor> cityVendorList = RNOP.UIDS.Model.Share.BaseData.CityVendor.GetCityVendorList(cityId);

            // One config object and one result holder serve every vendor, so tallies from all
            // vendors add into the same per-sector counts.
            OverCoverCfg overCoverCfg = new OverCoverCfg();

            //保存需要进行过覆盖分析的小区厂家原始数据
            AlysSpecialCellRst alysSpecialCellRst = new AlysSpecialCellRst();

            //1.初始化过覆盖参数
            InitOverCoverCfg(overCoverCfg);

            int i = 1;
            // 80 progress points are split over two reports per vendor by integer division: 3
            // vendors give 80 / 6 = 13, reporting 13, 26, ... 78. More than 40 vendors make the
            // step 0, and with no vendors the loop is skipped and only AlysRstMDt runs.
            int step = cityVendorList.Count > 0 ? 80 / (cityVendorList.Count * 2) : 0;

            MDataTable souDt;

            //分厂家对数据初始分析
            foreach (RNOP.UIDS.Model.Share.BaseData.CityVendor cvItem in cityVendorList)
            {
                JobProgressListener.ReportWorkProgress("查询厂商ID=" + cvItem.VendorId.ToString() + "数据", step * i);
                souDt = new MDataTable();
                // A pause/abort request returns null, discarding what earlier vendors tallied.
                if (JobProgressListener.CheckPauseAndAbort()) return dtRest;
                // Replaces the empty table created just above.
                souDt = AlysCommFunc.QuerySectorData(JobProgressListener, cityId, time, sectorOids, cvItem.VendorId, cvItem.VersionId, isInitData);
                i++;
                JobProgressListener.ReportWorkProgress("计算厂家原始数据", step * i);
                // Adds this vendor's samples into the shared counts; a sector oid reused by two
                // vendors ends up with merged counts.
                AlysData(isInitData, dicBtsInfo, overCoverCfg, alysSpecialCellRst, ref souDt);
                i++;
            }

            //统计分析
            JobProgressListener.ReportWorkProgress("计算统计最终结果数据", 85);
            // Turns the accumulated counts into the result table, keeping only sectors that meet
            // the percent threshold.
            dtRest = AlysRstMDt(overCoverCfg, alysSpecialCellRst);

            //将最终结果返回
            JobProgressListener.ReportWorkProgress("返回最终结果数据", 100);

            return dtRest;
        }
        /// <summary>
        /// 具体分析过覆盖的方法
        /// </summary>
        /// <param name="cityId">地市ID</param>
        /// <param name="time">分析周期</param>
        /// <param name="sectorOids">小区oid列表【可为null】</param>
        /// <param name="isInitData">true为保持或速断分析；false为切换分析</param>
        /// <returns></returns>
        public MDataTable QryAlysData(int cityId, AlysTime time, string[] sectorOids, int[] service_type, bool isInitData)
        {
            // Identical to the overload above except that service_type is passed through to
            // QuerySectorData.
            MDataTable dtRest = null;           //计算所得的最终结果表

            //1.初始化基站经纬度信息
            JobProgressListener.ReportWorkProgress("初始化基站经纬度信息", 1);
            Dictionary<string, List<double>> dicBtsInfo = AlysCommFunc.GetDicBtsInfo(cityId);

            //2.依据不同厂商进行数据查询
            JobProgressListener.ReportWorkProgress("依据不同厂商查询数据", 5);
            IList<RNOP.UIDS.Model.Share.BaseData.CityVendor> cityVendorList = RNOP.UIDS.Model.Share.BaseData.CityVendor.GetCityVendorList(cityId);

            OverCoverCfg overCoverCfg = new OverCoverCfg();

            //保存需要进行过覆盖分析的小区厂家原始数据
            AlysSpecialCellRst alysSpecialCellRst = new AlysSpecialCellRst();

            //1.初始化过覆盖参数
            InitOverCoverCfg(overCoverCfg);

            int i = 1;
            // Same progress split as the other overload: 80 points over two reports per vendor.
            int step = cityVendorList.Count > 0 ? 80 / (cityVendorList.Count * 2) : 0;

            MDataTable souDt;
            
            //分厂家对数据初始分析
            foreach (RNOP.UIDS.Model.Share.BaseData.CityVendor cvItem in cityVendorList)
            {
                JobProgressListener.ReportWorkProgress("查询厂商ID=" + cvItem.VendorId.ToString() + "数据", step * i);
                souDt = new MDataTable(); 
                // Returns null on pause/abort, dropping the partial tallies.
                if (JobProgressListener.CheckPauseAndAbort()) return dtRest;
                souDt = AlysCommFunc.QuerySectorData(JobProgressListener, cityId, time, sectorOids, cvItem.VendorId, cvItem.VersionId, service_type, isInitData);
                i++;
                JobProgressListener.ReportWorkProgress("计算厂家原始数据", step * i);
                AlysData(isInitData, dicBtsInfo, overCoverCfg, alysSpecialCellRst, ref souDt);
                i++;
            }

            //统计分析
            JobProgressListener.ReportWorkProgress("计算统计最终结果数据", 85);
            dtRest = AlysRstMDt(overCoverCfg, alysSpecialCellRst);

            //将最终结果返回
            JobProgressListener.ReportWorkProgress("返回最终结果数据", 100);

            return dtRest;  
        }
        /// <summary>
        /// 数据预处理
        /// </summary>
        /// <param name="overCoverCfg"></param>
        private void InitOverCoverCfg(OverCoverCfg overCoverCfg)
        {
            //获取配置数据
            float eciothres = float.Parse(_config.Get("OverCoverEcIoThreshold").ToString());
            // Thresholds are parsed with the current culture; a value that does not parse throws,
            // which QueryOverCover's catch logs before returning null.
            int spaceThreshold = int.Parse(_config.Get("OverCoverSpaceThreshold").ToString());
            float percentThreshold = float.Parse(_config.Get("OverCoverPercentThreshold").ToString());

            //设置过覆盖的判别表达式
            overCoverCfg.OverCoverExpress = " %ec_io% >  " + eciothres.ToString() + " and %t_space% > " + spaceThreshold.ToString();

            //采样点百分比表达式
            overCoverCfg.OverCoverPercentExp = " %percent% >= " + percentThreshold.ToString().Trim() + " ";

            // Placeholder list handed with the expression to GetParaValue and GetBoolExpress in
            // AlysData, in the same order as the ec_io and distance values passed there. With
            // thresholds -12 and 5000 the expression built above reads " %ec_io% >  -12 and
            // %t_space% > 5000".
            List<string> overCoverPara = new List<string>();
            overCoverPara.Add("%ec_io%");
            overCoverPara.Add("%t_space%");
            overCoverCfg.OverCoverPara = overCoverPara;
        }

        /// <summary>
        /// 计算记录是否过覆盖
        /// </summary>
        /// <param name="isInitData"></param>
        /// <param name="dicBtsInfo"></param>
        /// <param name="overCoverCfg"></param>
        /// <param name="alysSpecialCellRst"></param>
        /// <param name="souDt"></param>
        public void AlysData(bool isInitData, Dictionary<string, List<double>> dicBtsInfo, OverCoverCfg overCoverCfg, AlysSpecialCellRst alysSpecialCellRst, ref MDataTable souDt)
        {
            double stdLon = 0; //绝对值  --单位：度
            double stdLat = 0; //绝对值  --单位：度

            double gridLon = 0;  //绝对值  --单位：度
            double gridLat = 0;  //绝对值  --单位：度

            double ec_io = 0;

            string sectorOid;
            string sectorLcName;
            string regionOid;

            double space = 0;

            List<double> LonLat = new List<double>();
            List<double> overCoverPara;

            Dictionary<string, int> dicOverCoverRst = new Dictionary<string, int>();    //保存所有的小区过覆盖采样点的数量
            Dictionary<string, int> dicExistCellRst = new Dictionary<string, int>();    //保存所有的小区总采样点的数量
            Dictionary<string, string> dicCoverCellName = new Dictionary<string, string>();    //保存所有的小区名称

            // The locals are swapped for the shared dictionaries themselves, so every increment
            // lands directly in alysSpecialCellRst and accumulates across vendor calls; the
            // dictionaries created above are discarded.
            dicOverCoverRst = alysSpecialCellRst.DicOverCoverRst;
            dicExistCellRst = alysSpecialCellRst.DicExistCellRst;
            dicCoverCellName = alysSpecialCellRst.DicCoverCellName;

            int overCoverCount = 0;
            int exitCount = 0;

            string tmp = "";

            try
            {
                #region 异常检测
                string lonName;
                string latName;
                string ecioName;
                string sectorOidName;
                string sectornName;

                // isInitData selects the init_* column set, otherwise the last_* set; the fallback
                // init_site_oid column is read in both cases.
                if (isInitData)
                {
                    lonName = "init_lon";
                    latName = "init_lat";
                    ecioName = "init_ecio";
                    sectornName = "init_sector_lcname";
                    sectorOidName = "init_sector_oid";
                }
                else
                {
                    lonName = "last_lon";
                    latName = "last_lat";
                    ecioName = "last_ecio";
                    sectornName = "last_sector_lcname";
                    sectorOidName = "last_sector_oid";
                }
                #endregion

                // Each row is one sample; rows lacking coordinates, EC/IO or a located base
                // station are skipped and counted nowhere.
                foreach (DataRow dr in souDt.Rows)      //逐条记录计算
                {
                    // A pause/abort stops reading this vendor's rows while keeping the counts made
                    // so far.
                    if (JobProgressListener.CheckPauseAndAbort()) break;
                    #region 取出记录的相关属性数据
                    // A database null cell reads as DBNull, whose ToString is empty, so such rows
                    // are dropped by the length test; non-numeric text makes double.Parse throw,
                    // which ends this vendor's loop in the catch.
                    if (dr[lonName] != null)
                    {
                        tmp = dr[lonName].ToString();
                        if (tmp.Length > 0)
                        {
                            gridLon = double.Parse(tmp);
                        }
                        else
                        {
                            continue;   //若采样点的经度信息坐标信息为空，则无法计算过覆盖距离，进行下一条记录计算
                        }
                    }
                    else
                    {
                        continue;
                    }
                    if (dr[latName] != null)
                    {
                        tmp = dr[latName].ToString();
                        if (tmp.Length > 0)
                        {
                            gridLat = double.Parse(tmp);
                        }
                        else
                        {
                            continue;   //若采样点的纬度信息坐标信息为空，则无法计算过覆盖距离，进行下一条记录计算
                        }
                    }
                    else
                    {
                        continue;
                    }
                    if (dr[ecioName] != null)
                    {
                        tmp = dr[ecioName].ToString();

                        if (tmp.Length > 0)
                        {
                            ec_io = double.Parse(tmp);
                        }
                        else
                        {
                            continue;   //若采样点的EC/IO为空，则无法判断此记录是否过覆盖，进行下一条记录计算
                        }

                    }
                    else
                    {
                        continue;

                    }
                    #endregion

                    // Trimmed so that padding does not split one sector into two keys.
                    sectorOid = dr[sectorOidName].ToString().Trim();//需要注意，不同的厂家的小区OID，可能相同！
                    sectorLcName = dr[sectornName].ToString();

                    // The base station comes from the sector record when found, otherwise from the
                    // sample's init_site_oid column.
                    CSector sector = RNOP.UIDS.CDMA.Model.CSector.GetById(sectorOid);
                    if (sector != null)
                    {
                        regionOid = sector.RelatedBts;
                    }
                    else
                    {
                        regionOid = dr["init_site_oid"].ToString().Trim();
                    }

                    if (dicBtsInfo.ContainsKey(regionOid))
                    {
                        LonLat = dicBtsInfo[regionOid];

                        // A list shorter than two or a coordinate of 0 or below skips the sample,
                        // as does a station missing from dicBtsInfo.
                        if ((LonLat.Count > 1) && (LonLat[0] > 0) && (LonLat[1] > 0))
                        {
                            // Distance in meters from the sample point to the station, latitude
                            // before longitude in both pairs.
                            space = RNOP.UIDS.Utils.Geography.GeoUtils.GetDistanceMeters(gridLat, gridLon, LonLat[1], LonLat[0]);
                        }
                        else continue;
                    }
                    else
                    {
                        continue;   //若该采样点对应的基站OID并不在厂家基站OID列表中，则不计算过覆盖距离，进行下一条记录计算
                    }

                    //取出计算所需要数据
                    overCoverPara = AlysCommFunc.GetParaValue(overCoverCfg.OverCoverPara, ec_io, space);


                    //判断是否过覆盖
                    if (AlysCommFunc.GetBoolExpress(overCoverCfg.OverCoverExpress, overCoverCfg.OverCoverPara, overCoverPara))
                    {
                        // Increments by removing and re-adding the key; a sector's first
                        // over-cover sample starts at 1.
                        if (dicOverCoverRst.ContainsKey(sectorOid))
                        {
                            overCoverCount = dicOverCoverRst[sectorOid] + 1;
                            dicOverCoverRst.Remove(sectorOid);
                        }
                        else
                        {
                            overCoverCount = 1;
                        }
                        dicOverCoverRst.Add(sectorOid, overCoverCount);
                        // The first name seen is kept; names are recorded only for sectors with an
                        // over-cover sample, which are the only ones AlysRstMDt looks up.
                        if (!dicCoverCellName.ContainsKey(sectorOid))
                        {
                            dicCoverCellName.Add(sectorOid, sectorLcName);
                        }

                    }
                    // Every sample that reached this point counts toward the sector total,
                    // over-covering or not, so the total is the denominator of the share.
                    if (!dicExistCellRst.ContainsKey(sectorOid))
                    {
                        dicExistCellRst.Add(sectorOid, 1);
                    }
                    else
                    {
                        exitCount = dicExistCellRst[sectorOid] + 1;
                        dicExistCellRst.Remove(sectorOid);
                        dicExistCellRst.Add(sectorOid, exitCount);
                    }
                }

                // Writes back the same dictionary objects taken at the start.
                alysSpecialCellRst.DicOverCoverRst = dicOverCoverRst;   //保存所有小区过覆盖采样点的数量
                alysSpecialCellRst.DicExistCellRst = dicExistCellRst;    //保存所有小区采样点的数量
                alysSpecialCellRst.DicCoverCellName = dicCoverCellName;    //保存所有小区名称
            }
            catch (Exception ex)
            {
                // Rows counted before a failure stay in the shared dictionaries, so a row that
                // throws leaves partial counts for this vendor.
                LogHandle.Error("AlysSpecialCell-AlysData内部错误", ex);
            }
        }

        /// <summary>
        /// 过覆盖的最终统计分析
        /// </summary>
        /// <param name="overCoverCfg"></param>
        /// <param name="alysSpecialCellRst"></param>
        /// <returns></returns>
        public MDataTable AlysRstMDt(OverCoverCfg overCoverCfg, AlysSpecialCellRst alysSpecialCellRst)
        {
            string sectorOid = "";
            string sectorlcName = "";
            string exp = "";

            int overCoverCount;
            int existCount;
            float percent;

            // Starts empty; one row is added per qualifying sector through AddRstMDt.
            MDataTable alysRstMDt = AlysCommFunc.CreateRstMDt();

            Dictionary<string, int> dicOverCoverRst = alysSpecialCellRst.DicOverCoverRst;
            Dictionary<string, int> dicExistCellRst = alysSpecialCellRst.DicExistCellRst;
            Dictionary<string, string> dicCoverCellName = alysSpecialCellRst.DicCoverCellName;

            string alysName = "过覆盖小区";
            int i = 0;

            // Only sectors with at least one over-cover sample are candidates.
            foreach (KeyValuePair<string, int> kvp in dicOverCoverRst)
            {
                sectorOid = kvp.Key;
                overCoverCount = kvp.Value;

                // A sector without a stored name gets an empty name.
                if (dicCoverCellName.ContainsKey(sectorOid))
                {
                    sectorlcName = dicCoverCellName[sectorOid];
                }
                else
                {
                    sectorlcName = "";
                }

                // Skipped when no total exists; AlysData also counts every over-cover sample in
                // the total, so a total is normally present.
                if (dicExistCellRst.ContainsKey(sectorOid))
                {
                    existCount = dicExistCellRst[sectorOid];
                    // Share as a fraction: 30 over-cover samples out of 120 give 0.25.
                    percent = float.Parse(overCoverCount.ToString()) / float.Parse(existCount.ToString());

                    //判断百分比是否是大于配置的门限值
                    exp = overCoverCfg.OverCoverPercentExp.ToLower().Replace("%percent%", percent.ToString());

                    if (AlysCommFunc.GetBoolExpress(exp))
                    {
                        // Only for output does the fraction become a percentage rounded to two
                        // decimals: 0.25 gives 25 and 1/3 gives 33.33.
                        percent = float.Parse((percent * 100).ToString("0.##"));

                        AlysCommFunc.AddRstMDt(ref alysRstMDt, sectorOid, sectorlcName, overCoverCount, existCount, percent, alysName);
                        i++;
                    }
                }
            }
            return alysRstMDt;
        }
        #endregion
    }
}
