using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    /// <summary>
    /// Network-wide monitoring component. The _3 methods differ only by taking one or many city or
    /// district ids and one or many counter ids. The _3 and alarm methods take the timestamp as a
    /// string, while the TOPN methods take a DateTime. _4_a puts counterID first and _4_b puts
    /// provinceID first. Because the two leading parameters differ in type, a swapped call fails to
    /// compile rather than querying the wrong data.
    /// </summary>
    public interface IWholeNetMonitor :IWorkComponent
    {
        /// <summary>
        /// 获取本地网指标信息
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="timestamp"></param>
        /// <param name="counterId"></param>  
        /// <returns></returns> 
        MDataTable GetCityPerformance_3_a(int cityId, string timestamp, string counterId);

        /// <summary>
        /// 获取本地网指标信息
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="timestamp"></param>
        /// <param name="counterIds"></param>
        /// <returns></returns>
        MDataTable GetCityPerformance_3_b(int cityId, string timestamp, string[] counterIds);
        /// <summary>
        /// 获取各个本地网指标信息
        /// </summary>
        /// <param name="cityIds"></param>
        /// <param name="timestamp"></param>
        /// <param name="counterId"></param>
        /// <returns></returns>
        MDataTable GetCityPerformance_3_c( int[] cityIds, string timestamp, string counterId);
        /// <summary>
        /// 获取各个本地网指标信息
        /// </summary>
        /// <param name="cityIds"></param>
        /// <param name="timestamp"></param>
        /// <param name="counterIds"></param>
        /// <returns></returns>
        MDataTable GetCityPerformance_3_d( int[] cityIds, string timestamp, string[] counterIds);
        /// <summary>
        /// 获取指定区县历史指标信息
        /// </summary>
        /// <param name="districtId"></param>
        /// <param name="timestamp"></param>
        /// <param name="counterIds"></param>
        /// <returns></returns>
        MDataTable GetDistrictPerformance_3_b(int districtId, string timestamp, string[] counterIds);
        /// <summary>
        /// 获取区县下所有区县相对历史指标信息
        /// </summary>
        /// <param name="districtIds"></param>
        /// <param name="timestamp"></param>
        /// <param name="counterIds"></param>
        /// <returns></returns>
        MDataTable GetDistrictPerformance_3_d( int[] districtIds, string timestamp, string[] counterIds);

        /// <summary>
        /// 获取各个本地网告警信息
        /// </summary>
        /// <param name="cityIds"></param>
        /// <param name="timestamp"></param>
        MDataTable GetAlarmInfos_2(int[] cityIds, string timestamp);

        /// <summary>
        /// 获取指标名称列表
        /// </summary>
        /// <returns></returns>
        IList<CfgTopNCounter> GetTOPNCounterList(bool isProvince);

        /// <summary>
        ///  按指标ID获得省内TOPN统计数据.
        /// </summary>
        /// <param name="counterID"></param>
        /// <param name="cityID"></param>
        /// <param name="dateTimeData"></param>
        /// <param name="topN"></param>
        /// <param name="IsDataCreatedByDay">true为天粒度。false为日月粒度</param>
        /// <returns></returns>
        MDataTable GetTOPNByCounterID_4_a(string counterID, int cityID, DateTime dateTimeData, int topN, bool IsDataCreatedByDay);


        /// <summary>
        ///  按指标ID获得省内地市间TOPN统计数据.
        /// </summary>
        /// <param name="counterID"></param>
        /// <param name="provinceID"></param>
        /// <param name="dateTimeData"></param>
        /// <param name="topN"></param>
        /// <param name="IsDataCreatedByDay">true为天粒度。false为日月粒度</param>
        /// <returns></returns>
        MDataTable GetTOPNByCounterID_4_b(int provinceID, string counterID, DateTime dateTimeData, int topN, bool IsDataCreatedByDay);

        /// <summary>
        /// 根据报警级别获取报警列表
        /// </summary>
        /// <param name="cityIds"></param>
        /// <param name="timestamp"></param>
        /// <param name="severity"></param>
        /// <returns></returns>
        MDataTable GetAlarmInfos(int[] cityIds, string timestamp, string severity);
    }


    /// <summary>
    /// 分析节点统计方向
    /// </summary>
    public enum IntersectPointType
    {
        /// <summary>
        /// 从0点开始向后推算
        /// </summary>
        ZeroPoint,
        /// <summary>
        /// 从24点开始向前迭代
        /// </summary>
        LastPoint,
        /// <summary>
        /// 从两点之间的线上某点开始向前迭代
        /// </summary>
        OnLinePoint,
        /// <summary>
        /// 从两点之间的圆弧线上某点开始向前迭代
        /// </summary>
        OnArcPoint,
    }
}
