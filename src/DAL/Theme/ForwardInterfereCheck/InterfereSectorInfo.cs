/*
 * A field-only holder for one sector's carrier frequency and two counters.
 */
namespace RNOP.UIDS.CDMA.DAL.Theme.ForwardInterfereCheck
{
    class InterfereSectorInfo
    {
        public string oid;
        public int? carrFreq;
        public double cdlCounter;
        public double interfereCount;
    }
}
