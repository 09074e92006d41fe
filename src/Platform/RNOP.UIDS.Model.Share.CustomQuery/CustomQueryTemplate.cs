namespace RNOP.UIDS.Model.Share.CustomQuery
{
    /// <summary>
    /// 自定义查询模板（表mod_custom_query_template）
    /// </summary>
    public class CustomQueryTemplate
    {
        /// <summary>模板编号</summary>
        public int TemplateId { get; set; }

        /// <summary>模板名称</summary>
        public string TemplateName { get; set; }

        /// <summary>厂商ID</summary>
        public int VendorId { get; set; }

        /// <summary>版本ID</summary>
        public int VersionId { get; set; }

        /// <summary>属性字段</summary>
        public string[] NeFields { get; set; }

        /// <summary>性能字段</summary>
        public string[] PerfFields { get; set; }

        /// <summary>参数字段</summary>
        public string[] ParaFields { get; set; }

        /// <summary>过滤条件</summary>
        public string[] Conditions { get; set; }

        /// <summary>创建用户</summary>
        public string UserName { get; set; }

        /// <summary>是否共享（1共享）</summary>
        public int IsShare { get; set; }

        /// <summary>模板主题</summary>
        public string TemplateTheme { get; set; }

        /// <summary>备注</summary>
        public string Remark { get; set; }

        /// <summary>网元级别</summary>
        public string LevelID { get; set; }
    }
}
