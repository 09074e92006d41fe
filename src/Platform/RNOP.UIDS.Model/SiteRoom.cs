namespace RNOP.UIDS.Model
{
    /// <summary>
    /// 机房（网元类型）
    /// </summary>
    public class SiteRoom
    {
    }
}
