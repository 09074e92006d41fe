using System;

namespace RNOP.UIDS.CDMA.Model.Template
{
    /// <summary>
    /// 一个性能条件：指标 操作符 值，及与下一条件的逻辑关系
    /// </summary>
    [Serializable]
    public class PerfExpStruct
    {
        /// <summary>指标ID（MC...）</summary>
        public string field;

        /// <summary>操作符</summary>
        public string operatorString;

        /// <summary>值</summary>
        public string operatorValue;

        /// <summary>与下一条件的逻辑关系（and、or）</summary>
        public string nextLogic;
    }
}
