namespace RNOP.UIDS.CDMA.DAL.DataMgr
{
    /// <summary>数据完整性检查</summary>
    public class DataPerfectChkData
    {
    }
}
