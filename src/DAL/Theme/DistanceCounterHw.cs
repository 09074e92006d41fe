/*
 * Converts a delay count to a distance of 30.5 per unit. A delay of 0 or less gives 0, and delays
 * above 32 count only the units past 32.
 */
using RNOP.UIDS.CDMA.DAL.Theme;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 华为的通过Delay计算距离的方法
    /// </summary>
    class DistanceCounterHw:IDistanceCounter
    {
        /// <summary>
        /// Delay转距离
        /// </summary>
        /// <param name="nDelay"></param>
        /// <returns></returns>
        public double GetDistanceByDelay(int nDelay)
        {
            if (nDelay <= 0)
            {
                return 0;
            }

            double nCalDis = 0;

            // A delay of 10 gives 305. A delay of 40 gives (40 - 32) * 30.5 = 244.
            if (nDelay <= 32)
            {
                nCalDis = nDelay * 30.5;
            }
            else
            {
                nCalDis = (nDelay - 32) * 30.5;
            }

            return nCalDis;
        }
    }
}
