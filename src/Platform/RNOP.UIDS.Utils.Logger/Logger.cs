/*
 * Hands out log4net loggers named after the given type's full name, directly from LogManager.
 */
using System;
using log4net;

namespace RNOP.UIDS.Utils.Logger
{
    /// <summary>
    /// 取得log4net中以类的全名命名的日志
    /// </summary>
    public static class Logger
    {
        public static ILog GetLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }
    }
}
