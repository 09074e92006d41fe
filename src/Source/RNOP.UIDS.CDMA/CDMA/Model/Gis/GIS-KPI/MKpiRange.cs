#region using


using RNOP.UIDS.CDMA.DAL.GISKpi;
using RNOP.UIDS.Model.Share.Charts;
using RNOP.UIDS.Model.Share.Layers;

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
