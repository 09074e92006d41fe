/*
 * Declares OverCountDAL, whose only member is an empty public constructor.
 */
namespace RNOP.UIDS.CDMA.DAL.Theme
{
    public class OverCountDAL
    {
        public OverCountDAL()
        {
        }
    }
}
