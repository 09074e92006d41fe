/*
 * Turns a delay into a distance: delay times 30.5, with 32 subtracted first when above 32 (10
 * gives 305, 40 gives 244); zero or negative gives 0.
 */
namespace RNOP.UIDS.CDMA.DAL.Theme
{
    internal class DistanceCounterTortavia : IDistanceCounter
    {
        public double GetDistanceByDelay(int nDelay)
        {
            if (nDelay <= 0)
            {
                return 0.0;
            }
            double num = 0.0;
            if (nDelay <= 0x20)
            {
                num = nDelay * 30.5;
                return num;
            }
            num = (nDelay - 0x20) * 30.5;
            return num;
        }
    }
}
