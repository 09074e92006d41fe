using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.Utils.Background
{
    /// <summary>
    /// 后台处理过程的进度控制器：报告进度，检查暂停和中止
    /// </summary>
    public interface IBackgroundProcessWrapper : IJobProgressListener
    {
    }
}
