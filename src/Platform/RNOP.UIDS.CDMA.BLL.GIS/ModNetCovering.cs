namespace RNOP.UIDS.CDMA.BLL.GIS
{
    /// <summary>
    /// 全网覆盖分析的分析指标（mod_net_covering）：话单字段名（公共字段名或CDL计数器ID；
    /// “*”开头的不是话单字段，如*cfc），取值范围和过滤条件
    /// </summary>
    public class ModNetCovering
    {
        /// <summary>英文名</summary>
        public string CDLEnName { get; set; }

        /// <summary>话单字段名</summary>
        public string CDLFieldName { get; set; }

        /// <summary>中文名</summary>
        public string CDLLCName { get; set; }

        /// <summary>取值上限，超出的话单不参与统计</summary>
        public float CDLMaxScope { get; set; }

        /// <summary>取值下限，低于的话单不参与统计</summary>
        public float CDLMinScope { get; set; }

        /// <summary>条件类型</summary>
        public int ConType { get; set; }

        /// <summary>是否有效</summary>
        public bool IsValid { get; set; }

        /// <summary>说明</summary>
        public string Remark { get; set; }

        /// <summary>厂家ID，0为各厂家通用</summary>
        public int VendorId { get; set; }

        /// <summary>版本ID</summary>
        public int VersionId { get; set; }

        /// <summary>运算类型</summary>
        public string OperationType { get; set; }

        /// <summary>排序号</summary>
        public int OrderId { get; set; }

        /// <summary>业务网络类型（ServiceTypes：0为1X）</summary>
        public int ServiceType { get; set; }

        /// <summary>过滤条件（CdlQueryFilter的表达式）</summary>
        public string FilterStr { get; set; }
    }
}
