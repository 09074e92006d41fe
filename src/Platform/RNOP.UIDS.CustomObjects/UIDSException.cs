/*
 * A plain Exception subclass that carries only a message, used for business errors in the analysis
 * service.
 */
using System;

namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 分析服务中的业务异常
    /// </summary>
    public class UIDSException : Exception
    {
        public UIDSException(string message)
            : base(message)
        {
        }
    }
}
