namespace RNOP.UIDS.Share.BLL.DataMgr
{
    /// <summary>
    /// 一项数据的完整性结果
    /// </summary>
    public class DataResultShare
    {
        /// <summary>数据级别（如L00004）</summary>
        public string DataLevel { get; set; }

        /// <summary>数据名称</summary>
        public string DataName { get; set; }

        /// <summary>是否有数据</summary>
        public bool IsData { get; set; }
    }
}
