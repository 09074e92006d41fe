/*
 * GetResult always returns null; it computes no analysis result at all.
 */
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.BLL.CDMA.Reports;
using RNOP.UIDS.CDMA.Model.Conditions;


namespace RNOP.UIDS.BLL.CDMA.Reports
{
    public class BlockCheck
    {
        public AlysResult GetResult()
        {
            return null;
        }
    }
}
