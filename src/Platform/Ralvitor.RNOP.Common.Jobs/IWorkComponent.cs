/*
 * Lets a component be given the listener it reports progress through.
 */
namespace Ralvitor.RNOP.Common.Jobs
{
    /// <summary>
    /// 可报告进度的工作组件
    /// </summary>
    public interface IWorkComponent
    {
        IJobProgressListener JobProgressListener { get; set; }
    }
}
