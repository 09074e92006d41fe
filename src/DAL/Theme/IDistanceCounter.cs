/*
 * Declares one conversion from an integer delay to a distance given as a double.
 */
namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 通过Delay计算距离
    /// </summary>
    interface IDistanceCounter
    {
        double GetDistanceByDelay(int nDelay);
    }
}
