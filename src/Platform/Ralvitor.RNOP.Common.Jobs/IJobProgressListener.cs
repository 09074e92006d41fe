/*
 * A contract through which a long job reports progress as text, a percentage, a count or a mix of
 * these, and asks whether it should stop.
 */
namespace Ralvitor.RNOP.Common.Jobs
{
    /// <summary>
    /// 任务进度监听器
    /// </summary>
    public interface IJobProgressListener
    {
        void ReportWorkProgress(string message);

        void ReportWorkProgress(string message, int percent);

        void ReportWorkProgress(int count, string message);

        void ReportWorkProgress(int percent);

        /// <summary>
        /// 检查任务是否被暂停或中止，中止时返回true
        /// </summary>
        bool CheckPauseAndAbort();
    }
}
