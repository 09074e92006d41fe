namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 屏蔽任务的查询条件：为null的不限
    /// </summary>
    public class ShieldFilter
    {
        /// <summary>屏蔽任务名称（包含）</summary>
        public string Name { get; set; }

        /// <summary>是否执行中（1是）</summary>
        public int? IsRunning { get; set; }

        /// <summary>申请人</summary>
        public string RequestUser { get; set; }
    }
}
