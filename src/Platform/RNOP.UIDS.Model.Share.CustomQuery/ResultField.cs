namespace RNOP.UIDS.Model.Share.CustomQuery
{
    /// <summary>
    /// 自定义查询的一个过滤条件：字段编号 操作符 条件值，再接下一条件的逻辑操作符
    /// </summary>
    public class ResultField
    {
        /// <summary>字段编号（MC性能、MP参数，其余为属性表字段名）</summary>
        public string FieldCode { get; set; }

        /// <summary>操作符（=、&gt;、like...）</summary>
        public string FilterString { get; set; }

        /// <summary>条件值</summary>
        public string FilterValue { get; set; }

        /// <summary>与下一条件的逻辑操作符（and、or）</summary>
        public string NextLogic { get; set; }
    }
}
