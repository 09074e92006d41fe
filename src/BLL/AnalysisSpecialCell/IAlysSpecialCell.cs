/*
 * Declares a work component that returns one MDataTable of special-cell analysis data for a city,
 * time range, carriers and frequency.
 */
using Ralvitor.RNOP.Common.Jobs;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.AnalysisSpecialCell;

namespace RNOP.UIDS.CDMA.BLL.AnalysisSpecialCell
{
    public interface IAlysSpecialCell : IWorkComponent
    {
        MDataTable QryAlysAllData(string tempIds, int cityId, AlysTime time, string[] carrOids, int carrFreq, AlysUICfg alysUiCfg, AlysSpecialCellRst alysSpecialCellRst, bool isNet1X);
    }
}
