/*
 * Declares per-sector float results keyed by a sector id string, grid results keyed by GridPoint,
 * and a CSector-to-int map for one sector oid.
 */
using System.Collections.Generic;
using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface IPilotPollutionResultForSectors
    {
        float GetSectorValue(string sectorId);
        Dictionary<string, float> GetAllResult();
        /// <summary>
        /// Both top-N methods return a Dictionary, whose enumeration order is unspecified, so
        /// callers that need a ranked order must sort the entries themselves.
        /// </summary>
        Dictionary<string, float> GetTopNListWithSimpleInfo(int topN);
        Dictionary<string, PilotPollutionCalcStorage> GetTopNListWithFullInfo(int topN);
        Dictionary<GridPoint, float> GetGridResultList();
        Dictionary<CSector, int> PillotPollutionSet(string sectorOid);
    }
}
