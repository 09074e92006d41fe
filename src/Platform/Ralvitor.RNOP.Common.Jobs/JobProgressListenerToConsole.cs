/*
 * Writes every progress report to standard error so that standard output stays free for results.
 * It never asks a job to stop.
 */
using System;

namespace Ralvitor.RNOP.Common.Jobs
{
    /// <summary>
    /// 把任务进度写到控制台的标准错误输出，标准输出留给结果
    /// </summary>
    public class JobProgressListenerToConsole : IJobProgressListener
    {
        public void ReportWorkProgress(string message)
        {
            Console.Error.WriteLine(message);
        }

        public void ReportWorkProgress(string message, int percent)
        {
            // {0,3} right-aligns the percentage in three columns, so 5 prints as "[  5%] text" and
            // 100 as "[100%] text".
            Console.Error.WriteLine("[{0,3}%] {1}", percent, message);
        }

        public void ReportWorkProgress(int count, string message)
        {
            Console.Error.WriteLine("[{0}] {1}", count, message);
        }

        public void ReportWorkProgress(int percent)
        {
            Console.Error.WriteLine("[{0,3}%]", percent);
        }

        public bool CheckPauseAndAbort()
        {
            return false;
        }
    }
}
