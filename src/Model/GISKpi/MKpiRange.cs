/*
 * Pairs a counter id with the KpiRange that applies to it; both are plain read-write properties.
 */
#region using



#endregion

namespace RNOP.UIDS.CDMA.Model.GISKpi
{
    public class MKpiRange
    {
        private string counterID;

        public string CounterID
        {
            get { return counterID; }
            set { counterID = value; }
        }
        private KpiRange kpiRange;

        public KpiRange KpiRange
        {
            get { return kpiRange; }
            set { kpiRange = value; }
        }
    }
}
