/*
 * Declares two PN planning calls that return a PNPlanResult. PNPlanSector7 locates the site by
 * object id and PNPlanSector8 by longitude and latitude; the other inputs are shared.
 */
using System;

namespace RNOP.UIDS.CDMA.BLL.Theme.PNSitePlan
{
    public interface IPNPlan
    {
        PNPlanResult PNPlanSector7(int cityId, string oid, DateTime timeStamp, double radius, int pnInc,
            int shareSitePNCountBy, int VendorID, int isIndoor, string[] readPnList);

        PNPlanResult PNPlanSector8(int cityId, DateTime timeStamp, double radius, int pnInc, double longitude, double latitude, int shareSitePNCountBy
            , int VendorID, int isIndoor, string[] readPnList);
    }
}
