/*
 * Logs an exception's message, with the exception itself, at LogHandle's error level and does not
 * rethrow, so the caller carries on.
 */
using System;
using RNOP;

namespace Ralvitor.RNOP.Common.GlobalConst
{
    /// <summary>
    /// 统一的异常处理：记录到错误日志后继续执行
    /// </summary>
    public static class ExceptionHandle
    {
        public static void HandleException(Exception ex)
        {
            LogHandle.Error(ex.Message, ex);
        }
    }
}
