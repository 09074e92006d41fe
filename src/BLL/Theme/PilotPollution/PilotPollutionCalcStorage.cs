/*
 * Holds one vendor's pilot-pollution counts and turns them into the share of polluted samples.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    public class PilotPollutionCalcStorage
    {
        internal int vendorId; //因为 cms 的导频污染是分厂家的，所以计算时需要标记厂家。

        public int cdlCount = 0;
        public int isPollutedCount = 0;
        public float result;

        internal void CalcResult( )
        {
            // With no samples the ratio is forced to 0 so that it never divides by zero; otherwise
            // 3 polluted out of 12 gives 0.25.
            if ( cdlCount == 0 )
            {
                result = 0;
                return;
            }
            result = ( (float) isPollutedCount / (float) cdlCount );
        }
    }
}
