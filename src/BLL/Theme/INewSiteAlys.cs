/*
 * Declares table queries by city and site oid, plus a lookup that returns a DateTime for an oid
 * between two dates. The interface extends no other interface.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface INewSiteAlys
    {
        MDataTable GetNewSiteTable(int cityID, DateTime StartDate, DateTime StopDate);

        List<BaseObject> GetTchTraffic();   //获得业务量列表，HW，VOICE等
        
        MDataTable GetNeiSites(int cityID, string btsOid, DateTime? birthDate);

        MDataTable GetNeiSites(int cityID, string btsOid, float? range, DateTime? birthDate);

        /// <summary>
        /// Both GetPmStatData overloads return a DataSet, unlike the MDataTable results elsewhere.
        /// The second adds a non-nullable DateTime birthDate before alysTime, which stays an int in
        /// both.
        /// </summary>
        DataSet GetPmStatData(int cityID, string btsOid, string[] neiBtsOids, string[] counterIDs, int severalDay, int alysTime, Boolean dpflag);

        DataSet GetPmStatData(int cityID, string btsOid, string[] neiBtsOids, string[] counterIDs, int severalDay,
            DateTime birthDate, int alysTime, bool dpflag);

        DateTime GetNewSiteBirthday(string oid, DateTime StartDate, DateTime StopDate);

    }
}
