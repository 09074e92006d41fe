namespace RNOP.UIDS.BLL.Share.SysMgr
{
    /// <summary>
    /// 登录日志的过滤条件，由各制式继承
    /// </summary>
    public class LoginLogFilterShare
    {
    }
}
