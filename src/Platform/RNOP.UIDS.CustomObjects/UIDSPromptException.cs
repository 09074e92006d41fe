/*
 * A message-only Exception subclass; it derives from Exception directly, not from UIDSException.
 */
using System;

namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 需要提示给用户的异常
    /// </summary>
    public class UIDSPromptException : Exception
    {
        public UIDSPromptException(string message)
            : base(message)
        {
        }
    }
}
