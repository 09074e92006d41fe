/*
 * Service implementation that returns a new PilotPollutionCalculator for the requested service
 * type on each call; the factory itself keeps no state.
 */
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.Model.Enums;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    [ServiceImplementation]
    public class PilotPollutionFactory : IPilotPollutionFactory
    {
        #region IPilotPollutionFactory 成员

        public IPilotPollutionCalculator GetCalculator(ServiceTypes serviceType)
        {
            return new PilotPollutionCalculator(serviceType);
        }

        #endregion
    }
}
