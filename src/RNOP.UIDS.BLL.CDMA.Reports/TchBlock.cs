/*
 * GetResult always returns null and performs no analysis of any kind.
 */
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.BLL.CDMA.Reports
{
    public class TchBlock
    {
        public AlysResult GetResult()
        {
            return null;
        }
    }
}
