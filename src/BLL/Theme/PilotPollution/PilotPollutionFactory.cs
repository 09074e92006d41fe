using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.PilotPollution;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    [ServiceImplementation]
    public class PilotPollutionFactory : IPilotPollutionFactory
    {
        #region IPilotPollutionFactory 成员

        public IPilotPollutionCalculator GetCalculator(ServiceType serviceType)
        {
            return new PilotPollutionCalculator(serviceType);
        }

        #endregion
    }
}
