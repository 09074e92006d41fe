/*
 * Serves network-wide monitoring queries for cities and districts: performance counters, alarm
 * info and top-N counter rankings. Each query method fits its arguments to the shape the static
 * WholeNetMonitorQuery methods expect, wrapping a single city, district or counter id in a
 * one-element array. It then returns that query's table or list as is. The only state is the
 * optional progress listener, which falls back to one from the service locator when none has been
 * assigned.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.Framework.Attributes;
using RNOP.Framework;
using RNOP.UIDS.CDMA.DAL.RegionAnalysis;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    [ServiceImplementation]
    public class WholeNetMonitor: IWholeNetMonitor
    {
        #region IWorkComponent 成员

        /// <summary>
        /// Stays null until a caller assigns a listener through the property.
        /// </summary>
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // With no assigned listener, each read performs a new ServiceLocator lookup and
                // does not store it, so assigning null later brings this fallback back.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        #endregion

        #region IWholeNetMonitor 成员
        [JobDescription("城市性能数据查询")]
        public MDataTable GetCityPerformance_3_a(int cityId, string timestamp, string counterId)
        {
            // Wraps the single id so that all four overloads end in the same array-based query;
            // for example cityId 5 and counterId "c1" become [5] and ["c1"].
            Int32[] cityIds = new Int32[] { cityId };
            MDataTable table = WholeNetMonitorQuery.GetCityPerformance(cityIds, timestamp, new string[] { counterId });
            return table;
        }
        [JobDescription("城市性能数据查询")]
        public MDataTable GetCityPerformance_3_b(int cityId, string timestamp, string[] counterIds)
        {
            MDataTable table = WholeNetMonitorQuery.GetCityPerformance(new Int32[] { cityId }, timestamp, counterIds);
            return table;
        }
        [JobDescription("城市性能数据查询")]
        public MDataTable GetCityPerformance_3_c(int[] cityIds, string timestamp, string counterId)
        {
            MDataTable table = WholeNetMonitorQuery.GetCityPerformance(cityIds, timestamp, new string[] { counterId });
            return table;
        }
        [JobDescription("城市性能数据查询")]
        public MDataTable GetCityPerformance_3_d(int[] cityIds, string timestamp, string[] counterIds)
        {
            MDataTable table = WholeNetMonitorQuery.GetCityPerformance(cityIds, timestamp, counterIds);
            return table;
        }
        [JobDescription("获得告警信息")]
        public MDataTable GetAlarmInfos_2(int[] cityIds, String timestamp)
        {
            MDataTable adatatable = WholeNetMonitorQuery.GetAlarmInfos(cityIds, timestamp);
            return adatatable;
        }

        [JobDescription("获得TOPN性能指标")]
        public IList<CfgTopNCounter> GetTOPNCounterList(bool isProvince)
        {
            return WholeNetMonitorQuery.GetTOPNCounterList(isProvince);
        }

        [JobDescription("获得TOPN性能指标")]
        public MDataTable GetTOPNByCounterID_4_a(String counterID, int cityID, DateTime dateTimeData, int topN, bool IsDataCreatedByDay)
        {
            return WholeNetMonitorQuery.GetTOPNByCounterID(counterID, cityID, dateTimeData, topN, IsDataCreatedByDay);
        }


        /// <summary>
        /// Takes the province id first, unlike 4_a where the counter id leads, and this argument
        /// order selects the province overload of GetTOPNByCounterID.
        /// </summary>
        [JobDescription("获得TOPN性能指标")]
        public MDataTable GetTOPNByCounterID_4_b(int provinceID, string counterID, DateTime dateTimeData, int topN, bool IsDataCreatedByDay)
        {
            return WholeNetMonitorQuery.GetTOPNByCounterID(provinceID, counterID, dateTimeData, topN, IsDataCreatedByDay);
        }

        /// <summary>
        /// Differs from GetAlarmInfos_2 only by passing severity on to the three-argument query
        /// overload.
        /// </summary>
        [JobDescription("获得告警信息")]
        public MDataTable GetAlarmInfos(int[] cityIds, String timestamp, String severity)
        {
            MDataTable adatatable = WholeNetMonitorQuery.GetAlarmInfos(cityIds, timestamp, severity);
            return adatatable;
        }

        [JobDescription("县区性能数据查询")]
        public MDataTable GetDistrictPerformance_3_b(int districtId, string timestamp, string[] counterIds)
        {
            // A single district is wrapped into a one-element array, the same as the city variants
            // do.
            MDataTable table = WholeNetMonitorQuery.GetDistrictPerformance(new Int32[] { districtId }, timestamp, counterIds);
            return table;
        }
        [JobDescription("县区性能数据查询")]
        public MDataTable GetDistrictPerformance_3_d(int[] districtIds, string timestamp, string[] counterIds)
        {
            MDataTable table = WholeNetMonitorQuery.GetDistrictPerformance(districtIds, timestamp, counterIds);
            return table;
        }
        #endregion
    }
}
