namespace RNOP.UIDS.Utils.Logging
{
    /// <summary>
    /// 日志管理：为调用的类取得日志记录器
    /// </summary>
    public interface ILogManager
    {
        /// <summary>
        /// 取得调用此方法的类的日志记录器
        /// </summary>
        ILog GetCurrentClassLogger();
    }
}
