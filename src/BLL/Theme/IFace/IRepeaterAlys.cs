/*
 * Declares repeater analysis: listing a city's repeaters, finding sectors within a range of a
 * repeater, and fetching counter results over several days. Results are fetched either for
 * repeaters or for chosen sectors passed as a string-keyed dictionary of sector lists.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme.IFace
{
    /// <summary>
    /// 直放站分析
    /// </summary>
    public interface IRepeaterAlys
    {
        MDataTable GetRepeaterTable(int cityID, DateTime timeStamp);

        MDataTable GetAlysResultData(int cityID, string[] repeaterOids, string[] counterIDs, int severalDay, int alysTime, DateTime? workDate, DateTime repeaterDate);

        List<BaseObject> GetTchTraffic();

        MDataTable GetNeiSector(string repeater_oid, DateTime? timeStamp, int cityid, float range);

        MDataTable GetAlysResultNeiSector(int cityID, Dictionary<string, List<string>> _DicSelectedNeiSector, string[] counterIDs, int severalDay, int alysTime, DateTime? workDate, DateTime repeaterDate);
    }
}
