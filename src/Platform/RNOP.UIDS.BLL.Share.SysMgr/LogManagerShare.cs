/*
 * Builds a logger named after the class that called GetCurrentClassLogger, found by reading the
 * caller's stack frame. It wraps that log4net logger in a private ILog that forwards Info
 * messages.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using RNOP.UIDS.Utils.Logging;

namespace RNOP.UIDS.BLL.Share.SysMgr
{
    /// <summary>
    /// 日志管理，日志写入log4net中以类的全名命名的日志；各制式的LogManager继承它并注册为ILogManager
    /// </summary>
    public class LogManagerShare
    {
        /// <summary>
        /// Without NoInlining this method could be inlined into its caller, and frame 1 would then
        /// name the caller's caller instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ILog GetCurrentClassLogger()
        {
            Type type = new StackFrame(1, false).GetMethod().DeclaringType;
            return new Log(log4net.LogManager.GetLogger(type));
        }

        /// <summary>
        /// 写入log4net日志的记录器
        /// </summary>
        private class Log : ILog
        {
            private readonly log4net.ILog log;

            public Log(log4net.ILog log)
            {
                this.log = log;
            }

            public void Info(object message)
            {
                log.Info(message);
            }
        }
    }
}
