/*
 * Declares calculations that return result interfaces rather than tables: a per-sector result, a
 * grid result and a new-site result.
 */
using System;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface IPilotPollutionCalculator:IWorkComponent
    {
        /// <summary>
        /// CalcForSectors and CalcForGrid take identical arguments: a city id, sector oids, an
        /// AlysTime and a nullable int carr. They differ only in the result interface returned.
        /// </summary>
        IPilotPollutionResultForSectors CalcForSectors(int cityId, string[] sectorOids, AlysTime time, int? carr);
        IPilotPollutionResultForGrids CalcForGrid(int cityId, string[] sectorOids, AlysTime time, int? carr);

        /// <summary>
        /// 对指定的新增站点进行导频污染计算
        /// </summary>
        /// <param name="cityId">地市编号</param>
        /// <param name="siteBirthDate">站点出生日</param>
        /// <param name="beforeAndAfterDays">日期统计范围(站点出生前和出生后）</param>
        /// <param name="hourNumber">时间范围，一般指一天中的某KPI统计时间段内</param>
        /// <param name="srcSiteOid">源站点OID</param>
        /// <param name="adjSiteOids">邻居站点OIDs</param>
        /// <returns></returns>
        IPilotPollutionResultForNewSite CalcForNewSite(int cityId, 
            DateTime siteBirthDate, int beforeAndAfterDays, int hourNumber, string srcSiteOid, string[] adjSiteOids);
    }
}
