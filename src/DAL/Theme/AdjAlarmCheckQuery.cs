/*
 * Finds alarms on base stations that lie near the user's selection and returns them grouped per
 * object and severity. The constructor's filter, time and config values are only read by
 * CellExistAlertInfo. That method first turns the selected stations or cells into a set of station
 * ids. It then loads station coordinates for the first selected city and keeps every other station
 * within the configured spacing. Finally it queries alarms for those stations through the located
 * IAlarmInfo service. Progress is reported from 5 to 100 along the way.
 */
using System;
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.BLL.Utils;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.DAL.Template;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjAlarmCheck;
using RNOP.UIDS.Model;
using RNOP.UIDS.Utils.Geography;
using System.Collections;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 邻区告警数据分析DAL
    /// </summary>
    public class AdjAlarmCheckQuery : IWorkComponent
    {
        //进度条对象
        private IJobProgressListener _progressListener;

        //时间对象
        private readonly AlysTime _alysTime;

        //对象过滤信息
        private readonly ObjFilter _objFilter;

        //配置条件信息
        private readonly AdjAlarmCheckConfig _config;


        #region IWorkComponent 接口相关属性定义

        /// <summary>
        /// 进度条对象实现
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            // When no listener was assigned, the service locator is asked on every read, so the
            // fallback is not cached in the field.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// Leaves all three readonly fields unset; only the three-argument constructor supplies the
        /// filter, time and config the query reads.
        /// </summary>
        public AdjAlarmCheckQuery() 
        { 
        
        }
        public AdjAlarmCheckQuery(ObjFilter objFilter, AlysTime timeStamp, AdjAlarmCheckConfig config)
        {
            _config = config;
            _objFilter = objFilter;
            _alysTime = timeStamp;
        }
        #endregion

        #region 相邻小区告警查询

        /// <summary>
        /// 相邻小区告警查询
        /// </summary>
        public MDataTable CellExistAlertInfo()
        {
            int distance = _config.AdjAlarmCheckSpace;//获取距离值
            bool allCell = false;

            //基站字典,key oid,<经度,纬度>
            Dictionary<string, List<double>> btsLongititudeLatitudeDic = new Dictionary<string, List<double>>();
            //当前区域小区基站字典 key,oid,<基站名称,字符空值>
            Dictionary<string, string> btsCurrenAreaDic = new Dictionary<string, string>();
            //最终满足间距条件的相邻小区字典，
            Dictionary<string, string> adjBts = new Dictionary<string, string>();
            //保存临时查询到的相邻小区List
            List<string> btsOidList = new List<string>();
            //基站对象集合
            IList<CBts> currentAreaBtList = new List<CBts>();

            //初始化数组
            string[] emptyArray = new string[]{};
            double[] emptyDoubleArray = new double[] { };
            double[] efDoubleList = new double[] { };

            // A missing filter yields null rather than an empty table, so callers must check for
            // null.
            if (_objFilter == null)
            {
                return null;
            }

            JobProgressListener.ReportWorkProgress("初始化选择网元信息", 5);

            #region 选择网元处理

            string[] bts = _objFilter.BtsOid;
            string[] cells = _objFilter.CellOid;

            // Stations take priority over cells: if any station id is given, the cell list is
            // ignored. If neither is given, the query counts as all cells.
            if ((bts == null || bts.Length == 0))//如果基站为空
            {
                if (cells == null || cells.Length == 0)//而且小区也为空
                {
                    allCell = true;//选择了全部小区
                }
                else//如果小区不为空
                {
                    for (int index = 0; index < cells.Length; index++)
                    {
                        // Each cell is mapped to its related base station. Unknown cell ids and
                        // cells with an empty RelatedBts add nothing, so the set can end up empty.
                        CSector cs = CSector.GetById(cells[index]);
                        if (cs != null)
                        {
                            string bt = cs.RelatedBts;
                            if (!btsCurrenAreaDic.ContainsKey(bt)&&bt.Length > 0)
                            {
                                btsCurrenAreaDic.Add(bt, "");
                            }
                        }
                    }
                }
            }
            else//基站不为空
            {
                allCell = false;
                for (int index = 0; index < bts.Length; index++)
                {
                    if (!btsCurrenAreaDic.ContainsKey(bts[index]))
                    {
                        btsCurrenAreaDic.Add(bts[index], "");
                    }
                }
            }
            #endregion

            #region 判断所需参数

            // Only CityID[0] is used below, after Convert.ToInt32, so it must hold a numeric
            // string.
            if (_objFilter.CityID == null || _objFilter.CityID.Length == 0)
                return null;
            #endregion

            #region  获取初始化基站经纬度信息

            JobProgressListener.ReportWorkProgress("初始化基站信息", 20);

            //获取相邻基站所在区域的
            currentAreaBtList = CBts.GetListByCity(Convert.ToInt32(_objFilter.CityID[0]));
            if (currentAreaBtList == null || currentAreaBtList.Count == 0)
                return null;

            JobProgressListener.ReportWorkProgress("处理基站经纬度信息", 30);

            // Coordinates are stored as [longitude, latitude]. If an OID repeats, the first record
            // wins.
            foreach (CBts cBts in currentAreaBtList)//组织查询结果，用于计算距离
            {
                if (!btsLongititudeLatitudeDic.ContainsKey(cBts.OID))
                {
                    List<double> location = new List<double>();
                    location.Add(cBts.Longitude);
                    location.Add(cBts.Latitude);
                    btsLongititudeLatitudeDic.Add(cBts.OID, location);
                }
            }
            #endregion

            #region 导出满足条件的基站

            string[] btss = new string[] { };

            JobProgressListener.ReportWorkProgress("进行基站距离计算分析", 35);

            //分别判断邻区的距离是否满足要求,如果选择了小区，判断"小区对应的基站"与"查询出来的相邻基站"是否在指定距离
            if (!allCell)
            {
                // A selected station that is not in the city's list is skipped, because it has no
                // coordinates to measure from.
                foreach (KeyValuePair<string, string> currentBts in btsCurrenAreaDic)
                {
                    if (btsLongititudeLatitudeDic.ContainsKey(currentBts.Key))
                    {
                        double currentBtsLongitude = btsLongititudeLatitudeDic[currentBts.Key][0];
                        double currentBtsLatitude = btsLongititudeLatitudeDic[currentBts.Key][1];

                        foreach (KeyValuePair<string, List<double>> adjBt in btsLongititudeLatitudeDic)
                        {
                            // Selected stations are never counted as their own neighbours, so the
                            // result covers only surrounding stations.
                            if (!btsCurrenAreaDic.ContainsKey(adjBt.Key))
                            {
                                double adjBtLongitude = btsLongititudeLatitudeDic[adjBt.Key][0];
                                double adjBtLaiitude = btsLongititudeLatitudeDic[adjBt.Key][1];

                                // GetDistanceMeters takes latitude before longitude, which is the
                                // reverse of the order stored in the list.
                                double dDis = GeoUtils.GetDistanceMeters(currentBtsLatitude, currentBtsLongitude, adjBtLaiitude, adjBtLongitude);
                                // For example, with a spacing of 500, a station 420 away is kept
                                // and one 510 away is not.
                                if (dDis <= distance)
                                {
                                    if (!adjBts.ContainsKey(adjBt.Key))
                                    {
                                        btsOidList.Add(adjBt.Key);
                                    }
                                }
                            }
                        }
                    }
                }

                btss = btsOidList.ToArray();
            }
            else
            {
                // For an all-cells selection, the alarm query receives an empty station array.
                btss = emptyArray;
            }

            #endregion

            #region 导出满足满足条件的相邻小区信息

            JobProgressListener.ReportWorkProgress("进行相邻基站告警查询", 50);

            //查询出满足条件的相邻小区
            IAlarmInfo ialaviBll = ServiceLocator.GetInstance<IAlarmInfo>();

            MDataTable result = ialaviBll.QueryAlarm(btss, _alysTime, 1);

            JobProgressListener.ReportWorkProgress("完成相邻基站告警查询", 90);

            // Rows are grouped by name, severity, oid, vendor and original severity. Each row's
            // occurrences are counted into a column the grouping names countoforig_severity.
            result = result.SelectGroupByInto("", " count(orig_severity),oid,obj_cnname,orig_severity ,severity ,vendor", "", " obj_cnname,severity,oid,vendor,orig_severity");
            // Only the display caption changes; code that reads the column must still use the
            // generated name.
            result.Columns["countoforig_severity"].Caption = "出现次数";

            JobProgressListener.ReportWorkProgress("返回查询结果数据", 100);

            #endregion

            return result;
        }

        #endregion
    }
}
