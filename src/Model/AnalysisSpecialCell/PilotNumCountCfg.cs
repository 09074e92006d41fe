/*
 * Groups per-key configuration in int-keyed dictionaries, each created empty. One int key can map
 * to a name, an expression string, a list of parameter strings and a list of int values.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.Model.AnalysisSpecialCell
{
    public class PilotNumCountCfg
    {
        private Dictionary<int, string> _dicPilotNumCountName = new Dictionary<int, string>();
        private Dictionary<int, string> _dicPilotNumCountExpress = new Dictionary<int, string>();
        /// <summary>
        /// The map starts empty and holds no lists yet, so a caller must store a new List for a key
        /// before adding names or values to it.
        /// </summary>
        private Dictionary<int, List<string>> _dicPilotNumCountPara = new Dictionary<int, List<string>>();
        private Dictionary<int, List<int>> _dicPilotNumCountParaValue = new Dictionary<int, List<int>>();

        public Dictionary<int, string> DicPilotNumCountName
        {
            get { return _dicPilotNumCountName; }
            set { _dicPilotNumCountName = value; }
        }

        public Dictionary<int, string> DicPilotNumCountExpress
        {
            get { return _dicPilotNumCountExpress; }
            set { _dicPilotNumCountExpress = value; }
        }

        public Dictionary<int, List<string>> DicPilotNumCountPara
        {
            get { return _dicPilotNumCountPara; }
            set { _dicPilotNumCountPara = value; }
        }
    }
}
