using System;

namespace RNOP.UIDS.Model.Share.Manager
{
    /// <summary>
    /// 网元病案例（密切关注异常点，表mod_sick_cases）
    /// </summary>
    public class SickElement
    {
        /// <summary>案例ID，0为新案例</summary>
        public int CaseId { get; set; }

        /// <summary>记录时间</summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>发生时间</summary>
        public DateTime OccuredTime { get; set; }

        /// <summary>网元OID</summary>
        public string Oid { get; set; }

        /// <summary>网元级别ID</summary>
        public string LevelId { get; set; }

        /// <summary>所属BSC</summary>
        public string RelatedBsc { get; set; }

        /// <summary>来源模块</summary>
        public string SourceModule { get; set; }

        /// <summary>案例类型</summary>
        public string CaseType { get; set; }

        /// <summary>配置信息</summary>
        public SickInfo ConfigInfo { get; set; }

        /// <summary>参数信息</summary>
        public SickInfo ParaInfo { get; set; }

        /// <summary>性能信息</summary>
        public SickInfo PerfInfo { get; set; }

        /// <summary>告警信息</summary>
        public SickInfo AlarmInfo { get; set; }

        /// <summary>处理措施</summary>
        public string Measure { get; set; }

        /// <summary>工单号</summary>
        public string WorkId { get; set; }

        /// <summary>备注</summary>
        public string Remark { get; set; }

        /// <summary>附件（多个以逗号分隔）</summary>
        public string FileNames { get; set; }
    }
}
