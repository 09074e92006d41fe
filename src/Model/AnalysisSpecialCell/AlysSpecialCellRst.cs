/*
 * Carries the results of one special-cell analysis: a total cell count, weak-cover and over-cover
 * counts, and the text definitions of weak and over coverage. The rest is held in dictionaries.
 * Three "Point" maps go from int keys to int values, and three matching "Name" maps go from int
 * keys to strings. The string-keyed maps hold over-cover, weak-cover and existing-cell results as
 * ints, plus a string-to-string cover cell name map. Every dictionary starts out empty rather than
 * null, so readers can enumerate one before anything is stored.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.Model.AnalysisSpecialCell
{
    /// <summary>
    /// 分析结果实体类
    /// </summary>
    public class AlysSpecialCellRst
    {
        /// <summary>
        /// The int counts start at 0 until a caller sets them.
        /// </summary>
        private int _cellCount;
        private int _weakCoverCount;
        private int _overCoverCount;
        /// <summary>
        /// The two define strings start as null, unlike the dictionaries below.
        /// </summary>
        private string _overCoverDefine;
        private string _weakCoverDefine;

        /// <summary>
        /// Each map is created with the object, so a getter returns an empty map, not null, until
        /// data is added or the map is replaced.
        /// </summary>
        private Dictionary<int, int> _dicEcIoCountPoint = new Dictionary<int, int>();
        private Dictionary<int, int> _dicPilotCountPoint = new Dictionary<int, int>();
        private Dictionary<int, int> _dicPilotNumCountPoint = new Dictionary<int, int>();
        /// <summary>
        /// These three maps share string keys of the same kind but hold separate int results, so
        /// one key can appear in any of them.
        /// </summary>
        private Dictionary<string, int> _dicOverCoverRst = new Dictionary<string, int>();
        private Dictionary<string, int> _dicWeakCoverRst = new Dictionary<string, int>();
        private Dictionary<string, int> _dicExistCellRst = new Dictionary<string, int>();
        private Dictionary<string, string> _dicCoverCellName = new Dictionary<string, string>();
        private Dictionary<int, string> _dicEcIoCountName = new Dictionary<int, string>();
        private Dictionary<int, string> _dicPilotCountName = new Dictionary<int, string>();
        private Dictionary<int, string> _dicPilotNumCountName = new Dictionary<int, string>();

        public int CellCount
        {
            get { return _cellCount; }
            set { _cellCount = value; }
        }

        public int WeakCoverCount
        {
            get { return _weakCoverCount; }
            set { _weakCoverCount = value; }
        }

        public int OverCoverCount
        {
            get { return _overCoverCount; }
            set { _overCoverCount = value; }
        }
       

        /// <summary>
        /// The setter swaps in a whole new dictionary, and code still holding the old reference
        /// keeps seeing the old map.
        /// </summary>
        public Dictionary<int, int> DicEcIoCountPoint
        {
            get { return _dicEcIoCountPoint; }
            set { _dicEcIoCountPoint = value; }
        }

        public Dictionary<int, int> DicPilotCountPoint
        {
            get { return _dicPilotCountPoint; }
            set { _dicPilotCountPoint = value; }
        }

        public Dictionary<int, int> DicPilotNumCountPoint
        {
            get { return _dicPilotNumCountPoint; }
            set { _dicPilotNumCountPoint = value; }
        }

        public Dictionary<string, int> DicOverCoverRst
        {
            get { return _dicOverCoverRst; }
            set { _dicOverCoverRst = value; }
        }

        public Dictionary<string, int> DicWeakCoverRst
        {
            get { return _dicWeakCoverRst; }
            set { _dicWeakCoverRst = value; }
        }

        public Dictionary<string, int> DicExistCellRst
        {
            get { return _dicExistCellRst; }
            set { _dicExistCellRst = value; }
        }

        public Dictionary<string, string> DicCoverCellName
        {
            get { return _dicCoverCellName; }
            set { _dicCoverCellName = value; }
        }

        public string OverCoverDefine
        {
            get { return _overCoverDefine; }
            set { _overCoverDefine = value; }
        }

        public string WeakCoverDefine
        {
            get { return _weakCoverDefine; }
            set { _weakCoverDefine = value; }
        }

        public Dictionary<int, string> DicEcIoCountName
        {
            get { return _dicEcIoCountName; }
            set { _dicEcIoCountName = value; }
        }

        public Dictionary<int, string> DicPilotCountName
        {
            get { return _dicPilotCountName; }
            set { _dicPilotCountName = value; }
        }

        public Dictionary<int, string> DicPilotNumCountName
        {
            get { return _dicPilotNumCountName; }
            set { _dicPilotNumCountName = value; }
        }
    }
}
