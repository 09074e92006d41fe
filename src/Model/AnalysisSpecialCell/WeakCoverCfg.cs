/*
 * Holds the settings for weak coverage analysis: a list of parameters, a definition text, an
 * expression used to decide whether coverage is weak, and an expression for the share of weak
 * coverage. The class only stores these values and does not evaluate them.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.Model.AnalysisSpecialCell
{
    /// <summary>
    /// 弱覆盖配置信息
    /// </summary>
    public class WeakCoverCfg
    {
        /// <summary>
        /// Starts as null rather than an empty list, so readers must check for null until a list is
        /// assigned.
        /// </summary>
        private List<string> _weakCoverPara = null;
        private string _weakCoverDefine;
        private string _weakCoverExpress;
        private string _weakCoverPercentExp;

        public List<string> WeakCoverPara
        {
            get { return _weakCoverPara; }
            set { _weakCoverPara = value; }
        }

        /// <summary>
        /// 弱覆盖定义
        /// </summary>
        public string WeakCoverDefine
        {
            get { return _weakCoverDefine; }
            set { _weakCoverDefine = value; }
        }

        /// <summary>
        /// 弱覆盖判断表达式
        /// </summary>
        public string WeakCoverExpress
        {
            get { return _weakCoverExpress; }
            set { _weakCoverExpress = value; }
        }
        /// <summary>
        /// 弱覆盖占比率计算表达式
        /// </summary>
        public string WeakCoverPercentExp
        {
            get { return _weakCoverPercentExp; }
            set { _weakCoverPercentExp = value; }
        }
    }
}
