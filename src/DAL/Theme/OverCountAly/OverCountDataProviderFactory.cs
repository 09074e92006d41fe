/*
 * Creates a fresh over-count data provider for the requested source type. Sybase_IQ and RNOS each
 * map to their own provider class, and any other type value returns null to the caller.
 */
using log4net;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.DAL.Reports;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.DAL.Theme.OverCountAly
{
    public class OverCountDataProviderFactory
    {
        public static IOverCountDataProvider CreateDataProvider(OverCountDataProviderType type)
        {
            IOverCountDataProvider provider = null;
            switch (type)
            {
                case OverCountDataProviderType.Sybase_IQ:
                    provider = new OverCountProvider_IQ();
                    break;
                case OverCountDataProviderType.RNOS:
                    provider = new OverCountProvider_RNOS();
                    break;
                default:
                    break;
            }

            return provider;
        }
    }
}
