/*
 * Holds four settable values with no logic or checks: the OverCoverPara string list and the
 * OverCoverDefine, OverCoverExpress and OverCoverPercentExp strings.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.Model.AnalysisSpecialCell
{
    public class OverCoverCfg
    {
        /// <summary>
        /// Stays null until assigned; nothing here creates the list.
        /// </summary>
        private List<string> _overCoverPara;
        public List<string> OverCoverPara {
            get { return _overCoverPara; }
            set { _overCoverPara = value; }
        }

        private string _overCoverDefine;
        public string OverCoverDefine {
            get { return _overCoverDefine; }
            set { _overCoverDefine = value; }
        }

        private string _overCoverExpress;
        public string OverCoverExpress
        {
            get { return _overCoverExpress; }
            set { _overCoverExpress = value; }
        }

        private string _overCoverPercentExp;
        public string OverCoverPercentExp
        {
            get { return _overCoverPercentExp; }
            set { _overCoverPercentExp = value; }
        }
    }
}
