// Stand-in for the platform's sign-in service (Ralvitor.RNOP.Common.Security), which the console can't have:
// the signed-in user is the operating-system user who runs the program. It grants nothing by itself: whether that
// user may see subscriber numbers is still decided by the program's own check (SubscriberIdProtection).
using System;

namespace Ralvitor.RNOP.Common.Security
{
    /// <summary>当前登录用户的认证服务</summary>
    public interface IAuthentication
    {
        AuthnedUser CurrentAuthnedUser { get; }
    }

    /// <summary>已认证的用户</summary>
    public class AuthnedUser
    {
        public AuthnedUser(string userId)
        {
            Credentials = new Credentials(userId);
        }

        public Credentials Credentials { get; private set; }
    }

    /// <summary>用户凭据</summary>
    public class Credentials
    {
        public Credentials(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; private set; }
    }

    /// <summary>以操作系统用户为当前用户</summary>
    public class OsUserAuthentication : IAuthentication
    {
        public AuthnedUser CurrentAuthnedUser
        {
            get { return new AuthnedUser(Environment.UserName); }
        }
    }
}
