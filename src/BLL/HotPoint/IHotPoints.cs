using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.HotPoint
{
    /// <summary>
    /// HotPoint相关查询分析组件
    /// </summary>
    public interface IHotPoints:IWorkComponent
    {
        /// <summary>
        /// 热点业务量查询.
        /// </summary>
        /// <param name="hotPointsOids"></param>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        MDataTable QueryHotPointTraffic(IList<string> hotPointsOids, AlysTime time, int cityId);

        /// <summary>
        /// 查询DO小区业务量
        /// </summary>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        MDataTable QueryDoSiteTraffic(AlysTime time, int cityId);
        /// <summary>
        /// 查询忙时
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        BusyHours QueryBusyHours( AlysTime time, int cityId);

        /// <summary>
        /// 由DO扇区查询业务量
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="doSectorList"></param>
        /// <returns></returns>
        MDataTable QueryTrafficsByDoSectors(int cityId, AlysTime time, string[] doSectorList);
        /// <summary>
        /// 由AP查询AP业务量
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="apList"></param>
        /// <returns></returns>
        MDataTable QueryTrafficsByAccessPoints(int cityId, AlysTime time, string[] apList);
        /// <summary>
        /// 由热点查询热点业务量
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="hotSpotList"></param>
        /// <returns></returns>
        MDataTable QueryTrafficsByHotSpots(int cityId, AlysTime time, string[] hotSpotList);

        /// <summary>
        /// 查询空闲AP
        /// </summary>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        /// <param name="trafficThreshole"></param>
        /// <returns></returns>
        MDataTable QueryFreeAps(AlysTime time, int cityId, float trafficThreshole);
        /// <summary>
        /// 查询繁忙AP
        /// </summary>
        /// <param name="time"></param>
        /// <param name="cityId"></param>
        /// <param name="busyHour"></param>
        /// <param name="trafficThreshole"></param>
        /// <returns></returns>
        MDataTable QueryBusyAps(AlysTime time, int cityId, int busyHour, float trafficThreshole);

        /// <summary>
        /// The property and performance lookups each take a point in time plus an object id. The HP
        /// forms take the hotspot oid.
        /// </summary>
        MDataTable GetHPProperty(DateTime timeStamp, string oid);
        /// <summary>
        /// This takes a hotspot oid, not an AP oid. GetSigAPProperty below has the same signature.
        /// </summary>
        MDataTable GetAPProperty(DateTime timeStamp, string hpoid);
        /// <summary>
        /// 获得信令采集点属性，调用覆盖接口函数：GetAPProperty
        /// </summary>
        /// <param name="timeStamp">时间</param>
        /// <param name="hpoid">热点oid不为空表示是查询热点下所有信令采集点属性</param>
        /// <returns></returns>
        MDataTable GetSigAPProperty(DateTime timeStamp, string hpoid);
        /// <summary>
        /// Takes the same parameter pair as GetHPProperty and returns performance rather than
        /// properties.
        /// </summary>
        MDataTable GetHPPerf(DateTime timeStamp, string oid);
        /// <summary>
        /// Unlike GetAPProperty, this takes a plain oid rather than a hotspot oid. GetSigAPPerf
        /// below matches this signature.
        /// </summary>
        MDataTable GetAPPerf(DateTime timeStamp, string oid);
        /// <summary>
        /// 获得信令采集点性能，调用覆盖接口函数：GetAPPerf
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="apOid">性能采集点oid不为空表示是查询下面所有信令采集点性能</param>
        /// <returns></returns>
        MDataTable GetSigAPPerf(DateTime timeStamp, string apOid);
    }
}
