/*
 * A static front for one shared log4net logger named "RNOP". Each method forwards its message, and
 * the exception where one is given, to the same level on that logger, so output from every caller
 * ends up under that single name whatever class it came from.
 */
using System;
using log4net;

namespace RNOP
{
    /// <summary>
    /// 日志记录，写入log4net的RNOP日志
    /// </summary>
    public static class LogHandle
    {
        /// <summary>
        /// Created once, on the class's first use; its appenders and threshold come from log4net's
        /// configuration.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("RNOP");

        public static void Error(object message)
        {
            log.Error(message);
        }

        public static void Error(object message, Exception ex)
        {
            log.Error(message, ex);
        }

        public static void Warn(object message)
        {
            log.Warn(message);
        }

        public static void Info(object message)
        {
            log.Info(message);
        }

        public static void Debug(object message)
        {
            log.Debug(message);
        }

        public static void Debug(object message, Exception ex)
        {
            log.Debug(message, ex);
        }
    }
}
