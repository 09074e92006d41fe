/*
 * Converts a delay count to a distance at 30.5 per unit, subtracting 32 first when the delay
 * exceeds 32: 40 gives 244, 32 gives 976, and non-positive delays give 0.
 */
using RNOP.UIDS.CDMA.DAL.Theme;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    class DistanceCounterAtl : IDistanceCounter
    {
        #region IDistanceCounter 成员
        public double GetDistanceByDelay(int nDelay)
        {
            if (nDelay <= 0)
                return 0;

            double Distance = 0;
            if (nDelay <= 32)
                Distance = nDelay * 30.5;
            else
                Distance = (nDelay - 32) * 30.5;

            return Distance;
        }

        #endregion
    }
}
