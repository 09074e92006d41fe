namespace RNOP.UIDS.BLL.Share.Theme.LocErrorCheck
{
    /// <summary>
    /// 定位类错误检查结果（小区的邻区信息）
    /// </summary>
    public class LocErrorCheckResult3
    {
    }
}
