/*
 * Serves hot-spot, access-point and DO-sector traffic and attribute queries for a city and an
 * analysis period. Traffic, busy-hour and busy/free AP queries go to one shared DAL_HotPoints
 * instance. Before the long-running queries, the component hands its progress listener to that DAL
 * object, so progress reports and abort checks go through the same listener. Traffic tables
 * returned by the DAL get display captions here, and the busy-hour array is folded into a
 * BusyHours object. Property and performance lookups build their own query from ApplicationConfig,
 * filter it by timestamp and an escaped object id, then format the result and rename its columns.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.DAL.HotPoint;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.BLL.HotPoint
{
    [ServiceImplementation]
    public class HotPoints : IHotPoints, IWorkComponent
    {
        private IJobProgressListener _progressListener;
        /// <summary>
        /// There is one DAL object per component instance. The listener-forwarding methods
        /// overwrite its JobProgressListener on every call, so it holds the listener of the most
        /// recent call.
        /// </summary>
        private DAL_HotPoints dal_HotPoints = new DAL_HotPoints();

        public IJobProgressListener JobProgressListener
        {
            // With no listener assigned, one is resolved from ServiceLocator on every read and is
            // not stored.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        #region 查询热点流量
        /// <summary>
        /// 查询热点流量
        /// </summary>
        /// <param name="hotPointsOids"></param>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public MDataTable QueryHotPointTraffic(IList<string> hotPointsOids, AlysTime time, int cityId)
        {
            MDataTable mDataTable;
            mDataTable = dal_HotPoints.QueryHotPointTraffic(hotPointsOids, time, cityId);

            // Captions are applied only when the DAL returned a table with at least one column. In
            // that case each of the seven named columns is expected to be present, because the
            // columns are looked up directly by name.
            if (mDataTable != null && mDataTable.Columns.Count > 0)
            {
                mDataTable.Columns["oid"].Caption = "热点OID";
                mDataTable.Columns["lc_name"].Caption = "热点名称";
                mDataTable.Columns["hp_lon"].Caption = "经度";
                mDataTable.Columns["hp_lat"].Caption = "纬度";
                mDataTable.Columns["traffic"].Caption = "平均流量（MB/Hour）";
                mDataTable.Columns["ReceiveTraffic"].Caption = "平均接收流量（MB/Hour）";
                mDataTable.Columns["SendTraffic"].Caption = "平均发送流量（MB/Hour）";
            }
            return mDataTable;
        }
        #endregion
        #region 查询DO小区流量
        /// <summary>
        /// 查询DO小区流量
        /// </summary>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public MDataTable QueryDoSiteTraffic(AlysTime time, int cityId)
        {
            MDataTable mDataTable;
            mDataTable = dal_HotPoints.QueryDoSiteTraffic(time, cityId);

            // Same guard as above; here only the oid, related_bts and traffic columns get
            // captions.
            if (mDataTable != null && mDataTable.Columns.Count > 0)
            {
                mDataTable.Columns["oid"].Caption = "DO扇区OID";
                mDataTable.Columns["related_bts"].Caption = "所示基站OID";
                mDataTable.Columns["traffic"].Caption = "平均流量（MB/Hour）";
            }

            return mDataTable;
        }
        #endregion

        #region 查询忙闲时
        /// <summary>
        /// 查询忙闲时
        /// </summary>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public BusyHours QueryBusyHours(AlysTime time, int cityId)
        {
            int[] queryHours;
            BusyHours hours = new BusyHours();

            queryHours = dal_HotPoints.QueryBusyHours(time, cityId);
            // Hours are taken from both ends of the DAL array. For [20,21,9,3,4], BusyHour1 is 20,
            // FreeHour1 is 4, BusyHour2 is 21 and FreeHour2 is 3. A null or empty array returns a
            // BusyHours object left as constructed.
            if (queryHours != null && queryHours.Length > 0)
            {
                hours.BusyHour1 = queryHours[0];
                hours.FreeHour1 = queryHours[queryHours.Length - 1];
                // With a single element, BusyHour1 and FreeHour1 are the same hour, and the second
                // pair keeps its initial values.
                if (queryHours.Length >= 2)
                {
                    hours.BusyHour2 = queryHours[1];
                    hours.FreeHour2 = queryHours[queryHours.Length - 2];
                }
            }
            return hours;
        }
        #endregion

        #region QueryTrafficsByHotSpots(热点话务查询)
        /// <summary>
        /// 查询选中的热点话务
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="hotSpotList"></param>
        /// <returns></returns>
        [JobDescription("WLAN和DO的流量查询")]
        public MDataTable QueryTrafficsByHotSpots(int cityId, AlysTime time, string[] hotSpotList)
        {
            // An empty or null selection returns null without any database call, so callers must
            // handle a null table as well as an empty one.
            if (hotSpotList == null || hotSpotList.Length == 0)
            {
                return null;
            }
            // Forwarding the listener lets the DAL report progress and honor pause/abort under
            // this job. The AP, DO-sector and busy/free AP queries forward it the same way.
            dal_HotPoints.JobProgressListener = JobProgressListener;
            return dal_HotPoints.QueryTrafficsByHotSpots(cityId, time, hotSpotList);
        }
        #endregion

        #region QueryTrafficsByAccessPoints(AP话务查询)
        /// <summary>
        /// 查询选中的AP话务
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="apList"></param>
        /// <returns></returns>
        [JobDescription("WLAN和DO的流量查询")]
        public MDataTable QueryTrafficsByAccessPoints(int cityId, AlysTime time, string[] apList)
        {
            if (apList == null || apList.Length == 0)
            {
                return null;
            }

            dal_HotPoints.JobProgressListener = JobProgressListener;
            return dal_HotPoints.QueryTrafficsByAccessPoints(cityId, time, apList);
        }
        #endregion

        #region QueryTrafficsByDoSectors(DO小区话务查询)
        /// <summary>
        /// 查询选中的DO小区话务
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="doSectorList"></param>
        /// <returns></returns>
        [JobDescription("WLAN和DO的流量查询")]
        public MDataTable QueryTrafficsByDoSectors(int cityId, AlysTime time, string[] doSectorList)
        {
            if (doSectorList == null || doSectorList.Length == 0)
            {
                return null;
            }

            dal_HotPoints.JobProgressListener = JobProgressListener;
            return dal_HotPoints.QueryTrafficsByDoSectors(cityId, time, doSectorList);
        }
        #endregion

        #region 超忙超闲查询
        /// <summary>
        /// 查询超忙AP
        /// </summary>
        /// <returns></returns>
        [JobDescription("查询超忙AP")]
        public MDataTable QueryBusyAps(AlysTime time, int cityId, int busyHour, float trafficThreshole)
        {
            // Unlike the selection queries, these two have no input guard. busyHour and the
            // threshold go to the DAL unchanged, and the free-AP query takes no hour at all.
            dal_HotPoints.JobProgressListener = JobProgressListener;
            return dal_HotPoints.QueryBusyAps(time, cityId, busyHour, trafficThreshole);
        }

        /// <summary>
        /// 查询超闲AP
        /// </summary>
        /// <returns></returns>
        [JobDescription("查询超闲AP")]
        public MDataTable QueryFreeAps(AlysTime time, int cityId, float trafficThreshole)
        {
            dal_HotPoints.JobProgressListener = JobProgressListener;
            return dal_HotPoints.QueryFreeAps(time, cityId, trafficThreshole);
        }
        #endregion

        #region 热点属性、性能查询
        /// <summary>
        /// 获取某个热点属性信息
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oid">热点ObjectID</param>
        /// <returns></returns>
        public MDataTable GetHPProperty(System.DateTime timeStamp, string oid)
        {
            // Only the first configuration entry is used. When the list is empty, the method
            // returns null rather than an empty table.
            List<ObjAttrCfg> listOfConfig = ApplicationConfig.BuildObjAttrCfg("hp", "0", "6");//第一层第一子类型
            if (listOfConfig.Count > 0)
            {
                MDataTable mDataTable = new MDataTable();
                // The query is the configured SELECT plus a WHERE clause that sets the configured
                // date field equal to the provider-specific date expression from AdoNetHelper.
                // Only rows stamped exactly at timeStamp match.
                string strSql = ApplicationConfig.GetSql(listOfConfig[0]);
                strSql += " where ";
                strSql += listOfConfig[0].ObjectDataViews.DateField;
                strSql += " = ";
                strSql += AdoNetHelper.Instance.GetDateTimeExpression(timeStamp);

                // The object id is appended as a quoted literal after its single quotes are
                // doubled. The combined text fills the table, and then TableFormat and
                // SetColumnName reshape it using the same configuration entry.
                AdoNetHelper.Instance.Fill(strSql + " and oid = " + "'" + EscapeSqlLiteral(oid) + "'", mDataTable);
                mDataTable = TablesManager.TableFormat(mDataTable);
                return ObjAttrCfg.SetColumnName(mDataTable, listOfConfig[0]);
            }

            return null;
        }

        /// <summary>
        /// 获取某个AP属性信息
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="hpoid">AP关联的热点ObjectID</param>
        /// <returns></returns>
        public MDataTable GetAPProperty(System.DateTime timeStamp, string hpoid)
        {
            // Same steps as GetHPProperty, but with the access-point configuration and a filter on
            // related_hp. It therefore returns every AP tied to one hot spot.
            List<ObjAttrCfg> listOfConfig = ApplicationConfig.BuildObjAttrCfg("ap", "0", "6");//第一层第一子类型
            if (listOfConfig.Count > 0)
            {
                MDataTable mDataTable = new MDataTable();
                string strSql = ApplicationConfig.GetSql(listOfConfig[0]);
                strSql += " where ";
                strSql += listOfConfig[0].ObjectDataViews.DateField;
                strSql += " = ";
                strSql += AdoNetHelper.Instance.GetDateTimeExpression(timeStamp);

                AdoNetHelper.Instance.Fill(strSql + " and related_hp = " + "'" + EscapeSqlLiteral(hpoid) + "'", mDataTable);
                mDataTable = TablesManager.TableFormat(mDataTable);
                return ObjAttrCfg.SetColumnName(mDataTable, listOfConfig[0]);
            }

            return null;
        }

        /// <summary>
        /// 获取单个AP属性信息
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="apoid">AP关联的ObjectID</param>
        /// <returns></returns>
        public MDataTable GetSigAPProperty(System.DateTime timeStamp, string apoid)
        {
            // Same configuration as GetAPProperty, but filtered on oid to fetch one AP instead of
            // every AP under a hot spot.
            List<ObjAttrCfg> listOfConfig = ApplicationConfig.BuildObjAttrCfg("ap", "0", "6");//第一层第一子类型
            if (listOfConfig.Count > 0)
            {
                MDataTable mDataTable = new MDataTable();
                string strSql = ApplicationConfig.GetSql(listOfConfig[0]);
                strSql += " where ";
                strSql += listOfConfig[0].ObjectDataViews.DateField;
                strSql += " = ";
                strSql += AdoNetHelper.Instance.GetDateTimeExpression(timeStamp);

                AdoNetHelper.Instance.Fill(strSql + " and oid = " + "'" + EscapeSqlLiteral(apoid) + "'", mDataTable);
                mDataTable = TablesManager.TableFormat(mDataTable);
                return ObjAttrCfg.SetColumnName(mDataTable, listOfConfig[0]);
            }

            return null;
        }
    
        /// <summary>
        /// 获取单个热点性能信息
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oid">热点ObjectID</param>
        /// <returns></returns>
        public MDataTable GetHPPerf(System.DateTime timeStamp, string oid)
        {
            // Performance counterpart of GetHPProperty: the query is assembled the same way, but
            // the view, date field and column names come from the hpPerf configuration.
            List<ObjAttrCfg> listOfConfig = ApplicationConfig.BuildObjAttrCfg("hpPerf", "0", "6");//第一层第一子类型
            if (listOfConfig.Count > 0)
            {
                MDataTable mDataTable = new MDataTable();
                string strSql = ApplicationConfig.GetSql(listOfConfig[0]);
                strSql += " where ";
                strSql += listOfConfig[0].ObjectDataViews.DateField;
                strSql += " = ";
                strSql += AdoNetHelper.Instance.GetDateTimeExpression(timeStamp);

                AdoNetHelper.Instance.Fill(strSql + " and oid = " + "'" + EscapeSqlLiteral(oid) + "'", mDataTable);
                mDataTable = TablesManager.TableFormat(mDataTable);
                return ObjAttrCfg.SetColumnName(mDataTable, listOfConfig[0]);
            }

            return null;
        }

        /// <summary>
        /// 获取AP属性信息（话务历史查询用）
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="relatedHp">AP关联的热点ObjectID</param>
        /// <returns></returns>
        public MDataTable GetAPPerf(System.DateTime timeStamp, string relatedHp)
        {
            // Uses the apPerf configuration and filters on related_hp, returning performance rows
            // at that timestamp for every AP under the given hot spot.
            List<ObjAttrCfg> listOfConfig = ApplicationConfig.BuildObjAttrCfg("apPerf", "0", "6");//第一层第一子类型
            if (listOfConfig.Count > 0)
            {
                MDataTable mDataTable = new MDataTable();
                string strSql = ApplicationConfig.GetSql(listOfConfig[0]);
                strSql += " where ";
                strSql += listOfConfig[0].ObjectDataViews.DateField;
                strSql += " = ";
                strSql += AdoNetHelper.Instance.GetDateTimeExpression(timeStamp);

                AdoNetHelper.Instance.Fill(strSql + " and related_hp = " + "'" + EscapeSqlLiteral(relatedHp) + "'", mDataTable);

                mDataTable = TablesManager.TableFormat(mDataTable);
                return ObjAttrCfg.SetColumnName(mDataTable, listOfConfig[0]);
            }

            return null;
        }

        /// <summary>
        /// 获取单个AP属性信息（话务历史查询用）
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="apOid">AP的ObjectID</param>
        /// <returns></returns>
        public MDataTable GetSigAPPerf(System.DateTime timeStamp, string apOid)
        {
            // Same apPerf configuration as GetAPPerf, but filtered on oid to fetch a single AP.
            List<ObjAttrCfg> listOfConfig = ApplicationConfig.BuildObjAttrCfg("apPerf", "0", "6");//第一层第一子类型
            if (listOfConfig.Count > 0)
            {
                MDataTable mDataTable = new MDataTable();
                string strSql = ApplicationConfig.GetSql(listOfConfig[0]);
                strSql += " where ";
                strSql += listOfConfig[0].ObjectDataViews.DateField;
                strSql += " = ";
                strSql += AdoNetHelper.Instance.GetDateTimeExpression(timeStamp);

                AdoNetHelper.Instance.Fill(strSql + " and oid = " + "'" + EscapeSqlLiteral(apOid) + "'", mDataTable);

                mDataTable = TablesManager.TableFormat(mDataTable);
                return ObjAttrCfg.SetColumnName(mDataTable, listOfConfig[0]);
            }

            return null;
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value stays inside the surrounding quoted literal;
            // for example, a'b becomes a''b. A null id passes through as null, which string
            // concatenation treats as empty, so the filter compares against ''.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
