namespace RNOP.UIDS.Share.BLL.DataMgr
{
    /// <summary>
    /// 数据完整性检查服务的基类，由各制式实现
    /// </summary>
    public abstract class DataPerfectChkShare
    {
    }
}
