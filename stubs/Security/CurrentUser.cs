// Part of the sign-in stand-in (see IAuthentication.cs): the signed-in user is the operating-system user.
using System;

namespace Ralvitor.RNOP.Common.Security
{
    /// <summary>当前登录的用户</summary>
    public static class CurrentUser
    {
        public static string UserId
        {
            get { return Environment.UserName; }
        }
    }
}
