/*
 * Declares one operation, GetResult, returning an AlysResult.
 */
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Enums;

namespace RNOP.UIDS.BLL.CDMA.Reports
{
    interface IAlysItem
    {
        AlysResult GetResult();
    }
}
