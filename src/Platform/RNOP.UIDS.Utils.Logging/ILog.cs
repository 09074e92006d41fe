namespace RNOP.UIDS.Utils.Logging
{
    /// <summary>
    /// 一个类的日志记录器
    /// </summary>
    public interface ILog
    {
        void Info(object message);
    }
}
