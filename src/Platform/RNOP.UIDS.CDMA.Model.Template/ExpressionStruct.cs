using System;

namespace RNOP.UIDS.CDMA.Model.Template
{
    /// <summary>
    /// 计算表达式的一组条件：各性能条件及与下一组的逻辑关系
    /// </summary>
    [Serializable]
    public class ExpressionStruct
    {
        /// <summary>表达式标识</summary>
        public string expressionSign;

        /// <summary>表达式描述</summary>
        public string expressionDes;

        /// <summary>表达式值</summary>
        public string expressionValue;

        /// <summary>与下一组的逻辑关系（and、or）</summary>
        public string nextLogic;

        /// <summary>组内的性能条件</summary>
        public PerfExpStruct[] perfES;
    }
}
