using RNOP.UIDS.DAL.Share;
using RNOP.Framework.Attributes;
using RNOP.UIDS.BLL.Share.SysMgr;

namespace RNOP.UIDS.CDMA.BLL.SysMgr
{
    /// <summary>
    /// 操作类过滤条件类
    /// </summary>
    [ServiceImplementation]
    public class OperLogFilter : OperLogFilterShare
    {

    }

    /// <summary>
    /// 登陆类过滤条件类
    /// </summary>
    [ServiceImplementation]
    public class LoginLogFilter : LoginLogFilterShare
    {

    }
}
