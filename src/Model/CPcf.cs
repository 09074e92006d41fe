/*
 * Declares an entity mapped to the pcf_c table with user-scoped caching; it maps no columns.
 */
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.CDMA.Model
{
    [TableMap("pcf_c", CacheScope.UserSpan)]
    public class CPcf
    {
        public CPcf()
        {
        }
    }
}
