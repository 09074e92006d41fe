/*
 * Empty entity mapped to table mgw_c with caching turned off.
 */
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.CDMA.Model
{
    [TableMap("mgw_c", CacheScope.None)]
    public class CMgw
    {
    }
}
