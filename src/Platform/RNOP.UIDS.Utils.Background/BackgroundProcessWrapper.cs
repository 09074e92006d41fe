/*
 * Progress controller that passes every progress report, and the pause-and-abort check, unchanged
 * to an IJobProgressListener.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.Utils.Background
{
    /// <summary>
    /// 调用方没有给出进度控制器时使用的控制器：进度和暂停、中止都交给当前任务的进度监听器
    /// </summary>
    public class BackgroundProcessWrapper : IBackgroundProcessWrapper
    {
        /// <summary>
        /// Resolved once, when the wrapper is created. A listener registered later does not reach
        /// an existing wrapper.
        /// </summary>
        private readonly IJobProgressListener listener = ServiceLocator.GetInstance<IJobProgressListener>();

        public void ReportWorkProgress(string message)
        {
            listener.ReportWorkProgress(message);
        }

        public void ReportWorkProgress(string message, int percent)
        {
            listener.ReportWorkProgress(message, percent);
        }

        public void ReportWorkProgress(int count, string message)
        {
            listener.ReportWorkProgress(count, message);
        }

        public void ReportWorkProgress(int percent)
        {
            listener.ReportWorkProgress(percent);
        }

        public bool CheckPauseAndAbort()
        {
            // The listener decides; a caller polling this during long work gets the listener's
            // current answer each time.
            return listener.CheckPauseAndAbort();
        }
    }
}
