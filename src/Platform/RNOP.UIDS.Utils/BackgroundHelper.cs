/*
 * A BackgroundWorker set up to report progress and accept cancellation. Its Paused and Cancel
 * flags are plain properties that nothing here sets or reads, so the worker code and its caller
 * must keep them themselves.
 */
using System.ComponentModel;

namespace RNOP.UIDS.Utils
{
    /// <summary>
    /// 后台任务助手：在BackgroundWorker上增加以文字报告进度、暂停和取消结果标记
    /// </summary>
    public class BackgroundHelper : BackgroundWorker
    {
        public BackgroundHelper()
        {
            // Both switches must be on, or BackgroundWorker throws InvalidOperationException from
            // ReportProgress and CancelAsync.
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }

        /// <summary>任务是否被暂停</summary>
        public bool Paused { get; set; }

        /// <summary>任务是否已响应取消请求而中止</summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// 报告进度文字，通过ProgressChanged事件的UserState传出
        /// </summary>
        public void ReportWorkProgress(string message)
        {
            ReportProgress(0, message);
        }
    }
}
