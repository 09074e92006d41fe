namespace RNOP.UIDS.Model.GSM.Conditions
{
    /// <summary>
    /// 数据切片项目（表mod_dataslice_project）
    /// </summary>
    public class SliceProject
    {
        /// <summary>项目ID</summary>
        public int projectID;

        /// <summary>项目名称</summary>
        public string projectName;

        /// <summary>上级项目ID</summary>
        public int parentID;
    }
}
