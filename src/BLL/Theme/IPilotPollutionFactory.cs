/*
 * Declares one method that returns an IPilotPollutionCalculator selected by a ServiceTypes value.
 */
using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;
using RNOP.UIDS.CDMA.Model.Enums;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface IPilotPollutionFactory
    {
        IPilotPollutionCalculator GetCalculator(ServiceTypes serviceType);
    }
}
