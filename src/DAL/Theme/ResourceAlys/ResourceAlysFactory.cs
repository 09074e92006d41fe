/*
 * Picks the resource-analysis implementation for a vendor. Ids 1 and 2 each map to their own
 * subclass, built with the same arguments; any other id returns null, which callers must handle.
 */
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ResourceAlys;

namespace RNOP.UIDS.CDMA.DAL.Theme.ResourceAlys
{
    internal class ResourceAlysFactory
    {
        public static ResourceAlysBase Create(ObjFilter objFilter, AlysTime timeStamp, int vendorId, int versionId, ResourceConfig config)
        {
            switch (vendorId)
            {
                case 1: return new ResourceAlysHW(objFilter, timeStamp, vendorId, versionId, config);
                case 2: return new ResourceAlysTORTAVIA(objFilter, timeStamp, vendorId, versionId, config);
                default: return null;
            }
        }
    }
}
