/*
 * Holds three dictionaries sharing an integer id as key: a name, an expression string and a list
 * of parameter strings. Each starts empty and can be replaced whole through its setter.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.Model.AnalysisSpecialCell
{
    /// <summary>
    /// The class does not keep the three maps in step, so an id present in one map may be missing
    /// from the others.
    /// </summary>
    public class EcIoCountCfg
    {
        private Dictionary<int, string> _dicEcIoCountName = new Dictionary<int, string>();
        private Dictionary<int, string> _dicEcIoCountExpress = new Dictionary<int, string>();
        private Dictionary<int, List<string>> _dicEcIoCountPara = new Dictionary<int, List<string>>();

        public Dictionary<int, string> DicEcIoCountName
        {
            get { return _dicEcIoCountName; }
            set { _dicEcIoCountName = value; }
        }

        public Dictionary<int, string> DicEcIoCountExpress
        {
            get { return _dicEcIoCountExpress; }
            set { _dicEcIoCountExpress = value; }
        }

        public Dictionary<int, List<string>> DicEcIoCountPara
        {
            get { return _dicEcIoCountPara; }
            set { _dicEcIoCountPara = value; }
        }
    }
}
