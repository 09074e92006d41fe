/*
 * Passes a PN lower limit, a PN upper limit and a city id to the sector table adapter and returns
 * its sector table.
 */
using RNOP.UIDS.CDMA.DAL.Theme.PNSitePlan.PNObjectTableAdapters;

namespace RNOP.UIDS.CDMA.BLL.Theme.PNSitePlan
{
    public class PnSecHelper
    {
        private SectorTableAdapter adapter = new SectorTableAdapter();
        public PNObject.SectorDataTable GetPNById(double pnLowLimit, double pnUpLimit, int cityId)
        {
            return adapter.GetPnById(pnLowLimit, pnUpLimit, cityId);
        }
    }
}
