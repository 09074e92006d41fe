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
    public class PilotCountCfg
    {
        private Dictionary<int, string> _dicPilotCountName = new Dictionary<int, string>();
        private Dictionary<int, string> _dicPilotCountExpress = new Dictionary<int, string>();
        private Dictionary<int, List<string>> _dicPilotCountPara = new Dictionary<int, List<string>>();

        public Dictionary<int, string> DicPilotCountName
        {
            get { return _dicPilotCountName; }
            set { _dicPilotCountName = value; }
        }

        public Dictionary<int, string> DicPilotCountExpress
        {
            get { return _dicPilotCountExpress; }
            set { _dicPilotCountExpress = value; }
        }

        public Dictionary<int, List<string>> DicPilotCountPara
        {
            get { return _dicPilotCountPara; }
            set { _dicPilotCountPara = value; }
        }
    }
}
