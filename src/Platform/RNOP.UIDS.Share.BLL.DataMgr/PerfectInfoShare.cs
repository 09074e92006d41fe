namespace RNOP.UIDS.Share.BLL.DataMgr
{
    /// <summary>
    /// 完整性详情：各项数据（级别）是否有数据
    /// </summary>
    public class PerfectInfoShare
    {
        /// <summary>各项数据的结果</summary>
        public DataResultShare[] DataResult { get; set; }
    }
}
