/*
 * Holds the aggregates for one grid cell, filled in by its callers through the public fields;
 * GetResult only picks one value according to the TotalUpWay mode.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;

namespace RNOP.UIDS.CDMA.BLL.GIS
{
    public class ColorGridCaclStorage : RNOP.UIDS.CDMA.BLL.Theme.ICalcStorage
    {
        public float amount = 0f;
        public int count = 0;
        public int cdlCount = 0 ;
        public float avgResult = 0f;
        public float minResult = 0f;
        public float maxResult = 0f;

        public List<float> counterValues = new List<float>();
     

        public float GetResult(TotalUpWay way)
        {
            switch (way)
            {
                case TotalUpWay.Amount: return this.amount;
                case TotalUpWay.Average: return this.avgResult;
                case TotalUpWay.Min: return minResult;
                case TotalUpWay.Max: return maxResult;
                case TotalUpWay.Count: return count;
                // Count as a fraction of cdlCount, so 3 of 12 gives 0.25; a zero cdlCount returns
                // 0 instead of dividing.
                case TotalUpWay.Percent: return cdlCount == 0 ? 0 : (float)count / (float)cdlCount;
                // Any other mode falls back to the average.
                default: return this.avgResult;
            }
        }
    }
}
