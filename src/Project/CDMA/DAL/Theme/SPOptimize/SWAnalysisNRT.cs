using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Utils.Database;


namespace RNOP.UIDS.CDMA.DAL.Theme.SWParaOptimize
{
    class SWAnalysisNRT:SWAnalysisBase
    {
    }
}
