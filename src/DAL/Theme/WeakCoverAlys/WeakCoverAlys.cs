/*
 * Finds weak-coverage sectors by counting, per sector, how many measurement rows have a low Ec/Io
 * together with a distance to the serving site that passes the configured test, then reporting
 * sectors whose weak share reaches a configured ratio. The constructor resolves the filter to
 * sector OIDs, and QueryWeakCover then calls QryAlysData. QryAlysData builds threshold expressions
 * once and loops over the city's vendors: it queries each vendor's rows and feeds them to
 * AlysData. AlysData adds to the counters in one shared AlysSpecialCellRst, so counts for one
 * sector sum across vendors. AlysRstMDt finally turns those counters into the result table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.Utils;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.DAL;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic;
using RNOP.UIDS.CDMA.Model.AnalysisSpecialCell;
using RNOP.UIDS.CDMA.BLL.AnalysisSpecialCell;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.WeakCoverAlys;
using RNOP.UIDS.Utils.Geography;

namespace RNOP.UIDS.CDMA.DAL.Theme.WeakCoverAlys
{
    /// <summary>
    /// Holds the filter, analysis time, threshold config and resolved sector OIDs for one analysis
    /// run. Create it through the three-argument constructor so the fields are set before querying.
    /// </summary>
    public class WeakCoverAlys : IWorkComponent
    {
        private IJobProgressListener _progressListener;//service for task progress
        private DateTime _timeStamp;
        private WeakCoverConfig _config = null;//指标配置

        public IJobProgressListener JobProgressListener
        {
            get
            {
                // When no listener was assigned, each read fetches one from the ServiceLocator
                // instead of caching it.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        private AlysTime _CDLTime = null;
        /// <summary>
        /// 分析权值，查询限定的小区数据；
        /// </summary>
        private string[] _oidsInFilter = null;
        /// <summary>
        /// 目标对象过滤
        /// </summary>
        private ObjFilter _objFilter = null;
        public WeakCoverAlys()
        {
        }
        public WeakCoverAlys(ObjFilter objFilter, AlysTime timeStamp, WeakCoverConfig config)
        {
            // The OIDs are resolved here, at construction, so a later change to the filter is not
            // reflected in _oidsInFilter.
            _config = config;
            _objFilter = objFilter;
            _CDLTime = timeStamp;
            GetOidsFromObjFilter();
        }
        private void GetOidsFromObjFilter()
        {
            // Sizes the OID array to the row count and fills it in row order. A value in the "oid"
            // column that is not a string is stored as null through the as cast.
            MDataTable dt = SectorData.FindSectors(_objFilter);
            _oidsInFilter = new string[dt.Rows.Count];
            int i = 0;
            foreach (DataRow dr in dt.Rows)
            {
                _oidsInFilter[i++] = dr["oid"] as string;//小区OID，为什么是区分后续3G小区。
            }
        }
        /// <summary>
        /// 无附属小区分析
        /// </summary>
        /// <returns></returns>
        public MDataTable QueryWeakCover()
        {
            MDataTable ret = null;
            int[] service_type = new int[0];
            try
            {
                // Only the first city ID in the filter is analysed. Any exception, including an
                // empty CityID list, is logged and makes the method return null.
                int cityId = (int)_objFilter.CityID[0];
                JobProgressListener.ReportWorkProgress("开始弱覆盖分析");

                // Uses the service-type overload with a single type and the init column set
                // (isInitData true).
                service_type = new int[] { 2 };
                ret = QryAlysData(cityId, _CDLTime, _oidsInFilter, service_type, true);
            }
            catch (Exception ex)
            {
                LogHandle.Error("WeakCoverAlys-QueryWeakCover内部错误", ex);
            }
            return ret;
        }        
        #region 从数据库得到数据 ,PRC： QryAlysData()，分别处理厂商1，2，3和arg，输出科大和华为的小区字段名。
        /// <summary>
        /// Identical to the service-type overload except that QuerySectorData is called without a
        /// service-type filter.
        /// </summary>
        public MDataTable QryAlysData(int cityId, AlysTime time,string[] sectorOids, bool isInitData)
        {
            MDataTable retMDt = null;
            JobProgressListener.ReportWorkProgress("初始化基站经纬度信息", 1);
            Dictionary<string, List<double>> dicBtsInfo = AlysCommFunc.GetDicBtsInfo(cityId);//基站信息：ic_9881015：(120.430293273926,36.0856704711914)
            JobProgressListener.ReportWorkProgress("依据不同厂商查询数据", 5);
            IList<CityVendor> vendorList = CityVendor.GetCityVendorList(cityId);
            WeakCoverCfg weakCoverCfg = new WeakCoverCfg();
            AlysSpecialCellRst alysSpecialCellRst = new AlysSpecialCellRst();
            AlysCommFunc alysCommFunc = new AlysCommFunc();
            InitWeakCoverCfg(weakCoverCfg);//对弱覆盖计算的属性进行初始赋值s

            int nCurStep = 1;//统计迭代次数
            // Progress from 5 to 85 is split into two steps per vendor. For example, with 3
            // vendors nNum = 80 / 6 = 13 by integer division, so the reports read 13, 26, 39, 52,
            // 65, 78 before the fixed 85. With no vendors nNum is 0 and the loop is skipped.
            int nNum = vendorList.Count > 0 ? 80 / (vendorList.Count * 2) : 0; //每次完成后的进度total为80，完成进度每次为nNum 。
 
            foreach (CityVendor cityVendor in vendorList)
            {
                JobProgressListener.ReportWorkProgress("查询厂商ID=" + cityVendor.VendorId.ToString() + "数据", nNum * nCurStep);
                MDataTable mDt = new MDataTable();
                // On pause or abort the method returns retMDt while it is still null, so callers
                // get null rather than a partial table.
                if (JobProgressListener.CheckPauseAndAbort()) return retMDt;
                mDt = AlysCommFunc.QuerySectorData(JobProgressListener, cityId, time, sectorOids, cityVendor.VendorId, cityVendor.VersionId, isInitData);
                nCurStep ++;
                JobProgressListener.ReportWorkProgress("计算厂家原始数据", nNum * nCurStep);
                #region 根据语句进行评估
                AlysData(isInitData, dicBtsInfo, weakCoverCfg, alysSpecialCellRst, ref mDt);
                #endregion 根据语句进行评估
                nCurStep ++;
            }
            JobProgressListener.ReportWorkProgress("计算统计最终结果数据", 85);
            retMDt = AlysRstMDt(weakCoverCfg, alysSpecialCellRst);//初始化输出的结果表格
            JobProgressListener.ReportWorkProgress("返回最终结果数据", 100);
            return retMDt;
        }

        /// <summary>
        /// 根据服务类型查询无附属小区的弱覆盖，根据条件QuerySectorData里设置的筛选器查询。
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="sectorOids"></param>
        /// <param name="service_type"></param>
        /// <param name="isInitData"></param>
        /// <returns></returns>
        public MDataTable QryAlysData(int cityId, AlysTime time, string[] sectorOids, int[] service_type, bool isInitData)
        {
            // A null return means the job was paused or aborted before any result table was built.
            MDataTable retMDt = null;
            JobProgressListener.ReportWorkProgress("初始化基站经纬度信息", 1);
            Dictionary<string, List<double>> dicBtsInfo = AlysCommFunc.GetDicBtsInfo(cityId);//基站信息：ic_9881015：(120.430293273926,36.0856704711914)
            JobProgressListener.ReportWorkProgress("依据不同厂商查询数据", 5);
            IList<CityVendor> vendorList = CityVendor.GetCityVendorList(cityId);
            WeakCoverCfg weakCoverCfg = new WeakCoverCfg();
            AlysSpecialCellRst alysSpecialCellRst = new AlysSpecialCellRst();
            AlysCommFunc alysCommFunc = new AlysCommFunc();
            InitWeakCoverCfg(weakCoverCfg);//初始化指标阀值。

            int nCurStep = 1;//统计迭代次数
            // Same step arithmetic as the other overload: two progress reports per vendor, each
            // advancing by nNum.
            int nNum = vendorList.Count > 0 ? 80 / (vendorList.Count * 2) : 0; //每次完成后的进度
            foreach (CityVendor cityVendor in vendorList)
            {
                JobProgressListener.ReportWorkProgress("查询厂商ID=" + cityVendor.VendorId.ToString() + "数据", nNum * nCurStep);
                MDataTable mDt = new MDataTable();
                if (JobProgressListener.CheckPauseAndAbort()) return retMDt;
                mDt = AlysCommFunc.QuerySectorData(JobProgressListener, cityId, time, sectorOids, cityVendor.VendorId, cityVendor.VersionId, service_type,isInitData);
                nCurStep++;
                JobProgressListener.ReportWorkProgress("计算厂家原始数据", nNum * nCurStep);
                #region 根据语句进行评估
                // weakCoverCfg and alysSpecialCellRst are shared across every vendor pass, so one
                // sector's counts accumulate over all vendors before the ratio is taken.
                AlysData(isInitData, dicBtsInfo, weakCoverCfg, alysSpecialCellRst, ref mDt);
                #endregion 根据语句进行评估
                nCurStep++;
            }
            JobProgressListener.ReportWorkProgress("计算统计最终结果数据",85);
            retMDt = AlysRstMDt(weakCoverCfg, alysSpecialCellRst);
            JobProgressListener.ReportWorkProgress("返回最终结果数据",100);
            return retMDt;
        }
        #endregion 从数据库得到数据
        #region 初始化分析参数
        /// <summary>
        /// 弱覆盖的阀值，使用综合分析模型中的指标阀值。
        /// </summary>
        /// <returns></returns>
        private void InitWeakCoverCfg(WeakCoverCfg weakCoverCfg)
        {
            //此处初始化弱覆盖门限表达式,用ts58,ts64,te64按指标配置
            float threshold_ecio = float.Parse(_config.Get("WeakCoverEcIoThreshold").ToString());//EcThreshold:-3。
            // All three thresholds are parsed from the config text. A missing key or non-numeric
            // value throws, and the caller's catch logs it and returns null.
            int threshold_tspace = int.Parse(_config.Get("WeakCoverSpaceThreshold").ToString());//15.
            float percentThreshold = float.Parse(_config.Get("WeakCoverPercentThreshold").ToString());//占比大于70%.4

            // The numbers are written into the expression text. With EcIo -3 and space 15, for
            // example, it reads " %ec_io% <  -3 and %t_space% < 15", and both conditions must hold
            // for a row to count as weak.
            weakCoverCfg.WeakCoverExpress = " %ec_io% <  " + threshold_ecio.ToString() + " and %t_space% < " + threshold_tspace.ToString();
            // The ratio check compares against %percent%, which AlysRstMDt fills in with weak hits
            // divided by total hits as a fraction, not as a percentage.
            weakCoverCfg.WeakCoverPercentExp = " %percent% >= " + percentThreshold.ToString().Trim() + " ";
            List<string> para = new List<string>();
            // Placeholders are listed in the same order in which ecio and distance are later
            // passed to GetParaValue.
            para.Add("%ec_io%");
            para.Add("%t_space%");
            weakCoverCfg.WeakCoverPara = para;

        }
        #endregion 初始化分析参数
        #region 分析数据
        /// <summary>
        /// 弱覆盖：无相关小区的情况下，最大导频Ecio均值小于-3（该值可配置，具体参考外场论坛）的且终端与小区之间的平均距离均大于350米的为弱覆盖，找出每小区不满足弱覆盖（最近半小时出现弱覆盖）
        /// 1、按日期排序
        /// 2、按小区分类
        /// 3、循环小区下面每一行数据，到发现弱覆盖点为止，弱覆盖点判断依据：有无相关小区、最大导频Ec/Io均值、距离均值。
        /// 4、逻辑：弱覆盖语句
        /// </summary>
        /// <param name="isInitData">因为不同的数据库字段名不一样，所以要给予标记。</param>
        /// <param name="dicBtsInfo">基站经纬度信息表。科大的数据没有基站经纬度，需要计算出相对于基站的距离</param>
        /// <param name="weakCoverCfg">弱覆盖指标表达式和对应阀值。</param>
        /// <param name="alysSpecialCellRst">存储结果集的字典，weakCoverRst包含小区OID和弱覆盖次数，cellTotal包含小区OID和测试总次数，coverCellNameRst记录{小区OID, neCellName} </param>
        /// <param name="souDt">原始数据，测试结果配上条件ne_protocol = 2（华为）or =5（科大）指标的数据。</param>
        public void AlysData(bool isInitData, Dictionary<string, List<double>> dicBtsInfo, WeakCoverCfg weakCoverCfg, AlysSpecialCellRst alysSpecialCellRst, ref MDataTable souDt)
        {
            #region 
            // Lon, lat, ecio and distance are reused across rows. Each is reassigned before use
            // because a row missing any of them is skipped with continue.
            double lon = 0;//经度
            double lat = 0;//纬度
            double ecio = 0;
            double distance = 0;
            string firstPciKey = "";//pci+site_lonlat键值，通过取每行数据的关键字,是全关联情况下的关键字
            string matrixName;//第一次关键字
            string secondPciKey = "";
            string thirdPciKey = "";
            string bts_sect_id_v = "";
            string loncolname = "", latcolname = "", ecciocolname = "", neCellNamecolname = "", matrixNamecolname = "";
            List<double> lonLat = new List<double>();
            List<double> parafLoat = new List<double>();
            List<double> valueList = new List<double>();
            Dictionary<string, int> dicWeakCoverRst = new Dictionary<string, int>();//key->value:小区OID，弱覆盖次数
            Dictionary<string, int> dicExistCellRst = new Dictionary<string, int>();//key->value:小区OID，测试总次数
            Dictionary<string, string> dicCoverCellName = new Dictionary<string, string>();//key->value:小区OID,小区名称。
            dicWeakCoverRst = alysSpecialCellRst.DicWeakCoverRst;
            dicExistCellRst = alysSpecialCellRst.DicExistCellRst;
            dicCoverCellName = alysSpecialCellRst.DicCoverCellName;
            int cellWeakRst = 0;
            int cellTotal = 0;
            string tempString = "";
            #endregion
            try
            {
                // The init and last column sets carry the same measurements from different stages.
                // The flag only chooses which five column names are read.
                if (isInitData)//第一次查询数据库：searchTable = 1:init
                {
                    #region 构造字段名
                    loncolname = "init_lon";
                    latcolname = "init_lat";
                    ecciocolname = "init_ecio";
                    neCellNamecolname = "init_sector_lcname";
                    matrixNamecolname = "init_sector_oid";
                    #endregion 构造字段名
                }
                else//第二次查询数据库
                {
                    #region 构造字段名
                    loncolname = "last_lon";
                    latcolname = "last_lat";
                    ecciocolname = "last_ecio";
                    neCellNamecolname = "last_sector_lcname";
                    matrixNamecolname = "last_sector_oid";
                    #endregion
                }
                #region 统计加载数据
                CSector cSector;
                foreach (DataRow dr in souDt.Rows)//原始数据遍历
                {
                    // An abort stops the row loop, but the counts gathered so far are still
                    // written back to alysSpecialCellRst below.
                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        break;
                    }
                    // A database null comes through as DBNull, whose text is empty, so the length
                    // test is what skips such rows. A non-empty value that is not numeric makes
                    // Double.Parse throw, which ends the whole pass in the catch.
                    if (dr[loncolname] != null)
                    {
                        tempString = dr[loncolname].ToString();
                        if (tempString.Length > 0) lon = Double.Parse(tempString);
                        else continue;
                    }
                    else continue;
                    if (dr[latcolname] != null)
                    {
                        tempString = dr[latcolname].ToString();
                        if (tempString.Length > 0) lat = Double.Parse(tempString);
                        else continue;
                    }
                    else continue;
                    if (dr[ecciocolname] != null)
                    {
                        tempString = dr[ecciocolname].ToString();
                        if (tempString.Length > 0) ecio = Double.Parse(tempString);
                        else continue;
                    }
                    else continue;
                    //小区名称和matrix id是一一对应的。vendorid是用来判断数据站点分层的，介入了不同基站的pm信息。不同对应不同的site经纬度
                    bts_sect_id_v = dr[matrixNamecolname].ToString().Trim();
                    tempString = dr[neCellNamecolname].ToString();
                    // The site key comes from the sector's RelatedBts when the sector is known.
                    // Otherwise it falls back to the init_site_oid column, even when the last
                    // column set is in use.
                    cSector = CSector.GetById(bts_sect_id_v);
                    if (cSector != null)
                    {
                        matrixName = cSector.RelatedBts;
                    }
                    else
                    {
                        matrixName = dr["init_site_oid"].ToString().Trim();
                    }

                    // Rows whose site has no stored coordinates, or has a zero or negative
                    // coordinate, are skipped. Such rows are not counted in the sector total
                    // either.
                    if (dicBtsInfo.ContainsKey(matrixName))//如果测试结果中没有小区信息得到的site经纬度，跳行处理。
                    {
                        lonLat = dicBtsInfo[matrixName];
                        if (lonLat.Count > 1 && lonLat[0] > 0 && lonLat[1] > 0)
                        {
                            // The site list holds longitude at index 0 and latitude at index 1, so
                            // the indexes are swapped to match the (lat, lon) argument order.
                            distance = GeoUtils.GetDistanceMeters(lat, lon, lonLat[1], lonLat[0]);
                        }
                        else continue;
                    }
                    else continue;
                    //得到指标，parameter和表达式；
                    parafLoat = AlysCommFunc.GetParaValue(weakCoverCfg.WeakCoverPara, ecio, distance);

                    //统计（存在相关小区、弱覆盖点）
                    if (AlysCommFunc.GetBoolExpress(weakCoverCfg.WeakCoverExpress, weakCoverCfg.WeakCoverPara, parafLoat))
                    {//增加弱覆盖次极
                        // The count is incremented by removing the key and adding it back, so a
                        // sector seen weak twice holds 2.
                        if (dicWeakCoverRst.ContainsKey(bts_sect_id_v))
                        {
                            cellWeakRst = dicWeakCoverRst[bts_sect_id_v] + 1;
                            dicWeakCoverRst.Remove(bts_sect_id_v);
                        }
                        else cellWeakRst = 1;
                        dicWeakCoverRst.Add(bts_sect_id_v, cellWeakRst);
                        // Only the first name seen for a sector is kept. Later rows with a
                        // different name do not replace it.
                        if (!dicCoverCellName.ContainsKey(bts_sect_id_v))
                        {
                            dicCoverCellName.Add(bts_sect_id_v, tempString);//保存<小区OID，小区名称>。
                        }
                    }
                    //增加总数目
                    if (!dicExistCellRst.ContainsKey(bts_sect_id_v))
                    {
                        dicExistCellRst.Add(bts_sect_id_v, 1);
                    }
                    else
                    {
                        cellTotal = dicExistCellRst[bts_sect_id_v] + 1;
                        dicExistCellRst.Remove(bts_sect_id_v);
                        dicExistCellRst.Add(bts_sect_id_v, cellTotal);
                    }
                }
                #endregion
                #region 把加载数据保存到返回值
                // The dictionaries were taken from alysSpecialCellRst at the start and are
                // assigned back here. The next vendor pass then starts from these counts.
                alysSpecialCellRst.DicWeakCoverRst = dicWeakCoverRst;
                alysSpecialCellRst.DicExistCellRst = dicExistCellRst;
                alysSpecialCellRst.DicCoverCellName = dicCoverCellName;
                #endregion 把加载数据保存到返回值
            }
            catch (Exception ex)
            {
                // An exception ends the row loop early, and rows processed before it keep their
                // counts.
                LogHandle.Error("AlysSpecialCell-AlysData内部错误", ex);
            }
        }
        #endregion 分析数据
        #region 统计最终结果数据
        /// <summary>
        /// RNOP.UIDS.CDMA.BLL.AnalysisSpecialCell.AlysCommFunc的函数调用
        /// </summary>
        /// <param name="weakCoverCfg">弱覆盖指标表达式和对应阀值</param>
        /// <param name="alysSpecialCellRst">小区统计结果</param>
        /// <returns></returns>
        public MDataTable AlysRstMDt(WeakCoverCfg weakCoverCfg, AlysSpecialCellRst alysSpecialCellRst)
        {
            #region 形参及初始化
            string matrixName = "";
            string neCellName = "";
            string tempString = "";
            int cellWeakRst = 0;
            int cellTotal = 0;
            float weakCoverPercent;
            // Only sectors with at least one weak row are examined, so sectors that were never
            // weak cannot appear in the result.
            MDataTable retMDt = AlysCommFunc.CreateRstMDt();//选取了该厂家？初始化table,col.
            Dictionary<string, int> dicWeakCoverRst = alysSpecialCellRst.DicWeakCoverRst;//key：小区OID，value：计数
            Dictionary<string, int> dicExistCellRst = alysSpecialCellRst.DicExistCellRst;
            Dictionary<string, string> dicCoverCellName = alysSpecialCellRst.DicCoverCellName;
            string problemType = "弱覆盖小区";
            //检查是否超出门限
            int k = 0;//搜索才设置的序号
            #endregion 
            foreach (KeyValuePair<string, int> kvp in dicWeakCoverRst)//遍历小区
            {
                matrixName = kvp.Key;
                cellWeakRst = kvp.Value;//弱覆盖->计数，只要出现过就算弱覆盖？出现过几次就算几次。
                // A missing name gives an empty string rather than an error.
                neCellName = dicCoverCellName.ContainsKey(matrixName) ? dicCoverCellName[matrixName] : "";//得到小区name。
                if (dicExistCellRst.ContainsKey(matrixName))
                {
                    cellTotal = dicExistCellRst[matrixName];
                    // The ratio is a fraction. For example, 3 weak out of 4 total gives 0.75, so
                    // the expression becomes " 0.75 >= threshold ".
                    weakCoverPercent = (float.Parse(cellWeakRst.ToString()) / float.Parse(cellTotal.ToString()));
                    tempString = weakCoverCfg.WeakCoverPercentExp.ToLower().Replace("%percent%", weakCoverPercent.ToString());
                    if (AlysCommFunc.GetBoolExpress(tempString))
                    {
                        // The ratio is converted to a percentage with at most two decimals for
                        // output, so 0.75 is stored as 75.
                        weakCoverPercent = float.Parse((weakCoverPercent * 100.00f).ToString("0.##"));
                        // Each qualifying sector adds one row holding its OID, name, weak count,
                        // total count, percentage and the fixed problem type.
                        AlysCommFunc.AddRstMDt(ref retMDt, matrixName, neCellName,cellWeakRst, cellTotal, weakCoverPercent, problemType);
                        k++;
                    }
                }
            }
            return retMDt;
        }

        
        #endregion 弱覆盖统计最终结果数据
    }
}
