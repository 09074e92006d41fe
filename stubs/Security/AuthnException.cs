// Part of the sign-in stand-in (see IAuthentication.cs): the failure of a sign-in.
using System;

namespace Ralvitor.RNOP.Common.Security
{
    /// <summary>认证失败</summary>
    public class AuthnException : Exception
    {
        public AuthnException(string message)
            : base(message)
        {
        }
    }
}
