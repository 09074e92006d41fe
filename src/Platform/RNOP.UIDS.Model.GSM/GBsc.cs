using RNOP.UIDS.Model;

namespace RNOP.UIDS.Model.GSM
{
    /// <summary>
    /// GSM网络的BSC（本程序为CDMA，不用GSM网元）
    /// </summary>
    public class GBsc : BaseObject
    {
    }
}
