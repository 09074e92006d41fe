/*
 * Declares a work-component contract whose table methods each take a city id, a string object
 * level, an ObjFilter, an array of counter IDs and an AlysTime, and return an MDataTable. The
 * overloads add two grouping ints, a granularity string, or a collect type plus a level.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface IChangeTrend:IWorkComponent
    {
        /// <summary>
        /// Returns BaseObject items, the same type GetCustomCollectTable takes as its level
        /// argument.
        /// </summary>
        List<BaseObject> GetObjLevels();

        MDataTable GetChangeTrendTable(int cityId, string objLevel, ObjFilter objFilter,
                string[] counterIDs, AlysTime alysTime);

        MDataTable GetChangeTrendTable(int cityId, string objLevel, ObjFilter objFilter,
            string[] counterIDs, AlysTime alysTime, int groupMode, int groupType);

        MDataTable GetChangeTrendTableGranularity(int cityId, string objLevel, ObjFilter objFilter,
            string[] counterIDs, AlysTime alysTime, string granularity);

        MDataTable GetCustomCollectTable(int cityId, string objLevel, ObjFilter objFilter,
            string[] counterIDs, AlysTime alysTime, PMCollectType pmCollectType, BaseObject level);

        MDataTable GetChangeTrendTableByHour(int cityId, string objLevel, ObjFilter objFilter,
            string[] counterIDs, AlysTime alysTime);
    }
}
