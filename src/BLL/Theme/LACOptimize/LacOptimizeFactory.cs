/*
 * Picks the ILacOptimize implementation by vendor id: 1 gives LacOptimizeOnHW and 2 gives
 * LacOptimizeOnTortavia, both built with the vendor and city ids.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.LACOptimize
{
    public class LacOptimizeFactory
    {
        public static ILacOptimize CreateInstance(int vendorId,int cityId)
        {
            ILacOptimize LacOptimize = null;
            switch (vendorId)
            {
                case 1:
                    {
                        LacOptimize = new LacOptimizeOnHW(vendorId, cityId);
                        break;
                    }
                case 2:
                    {
                        LacOptimize = new LacOptimizeOnTortavia(vendorId, cityId);
                        break;
                    }
                // Any other vendor id returns null, so callers must check the result.
                default:
                    {
                        LacOptimize =null;
                        break;
                    }

            }
            return LacOptimize;
        }
    }
}
