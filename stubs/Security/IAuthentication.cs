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

        /// <summary>以用户名和密码登录，失败时抛出AuthnException</summary>
        void Login(string userName, string password);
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

        /// <summary>控制台没有登录服务，无法验证密码：总是拒绝</summary>
        public void Login(string userName, string password)
        {
            throw new AuthnException("控制台没有登录服务，当前用户为操作系统用户" + Environment.UserName);
        }
    }
}
