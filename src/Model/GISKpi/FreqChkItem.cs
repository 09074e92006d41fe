/*
 * Holds one set of frequency check options: four on/off flags for same frequency, adjacent
 * frequency, BCCH and TCH, plus an int range. All are false or 0 until set.
 */
using System;

namespace RNOP.UIDS.CDMA.Model.GISKpi
{
    public class FreqChkItem
    {
        private bool sameFreq;
        private bool adjFreq;
        private bool bcch;
        private bool tch;
        /// <summary>
        /// Range has no bounds check, so any int, including a negative one, is kept as given.
        /// </summary>
        private int range;

        public bool SameFreq
        {
            get { return sameFreq; }
            set { sameFreq = value; }
        }

        public bool AdjFreq
        {
            get { return adjFreq; }
            set { adjFreq = value; }
        }

        public bool Bcch
        {
            get { return bcch; }
            set { bcch = value; }
        }

        public bool Tch
        {
            get { return tch; }
            set { tch = value; }
        }

        public int Range
        {
            get { return range; }
            set { range = value; }
        }
    }
}
