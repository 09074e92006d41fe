
/*
 * Adds nothing to PerfectInfoShare; all behavior is inherited.
 */
namespace RNOP.UIDS.CDMA.BLL.DataMgr
{
    public class PerfectInfo : RNOP.UIDS.Share.BLL.DataMgr.PerfectInfoShare 
    {
    }
}
