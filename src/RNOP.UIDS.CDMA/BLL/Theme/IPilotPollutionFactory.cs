using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface IPilotPollutionFactory
    {
        IPilotPollutionCalculator GetCalculator(ServiceType serviceType);
    }
}
