/*
 * Declares a work component with four methods. GetVipAnalysisTable takes IMSIs, service types and
 * complaint numbers and returns a VipAlysisResult. GetKpiTable returns counter values for the
 * given object IDs. GetCounterState and GetCellColor judge a single counter value.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.DAL.VIPCustomer;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.VIPCustomer.JALRIREN
{
    /// <summary>
    /// VIP用户分析：VIP话单和VIP用户所在扇区的KPI
    /// </summary>
    public interface IVipAnalysis : IWorkComponent
    {
        VipAlysisResult GetVipAnalysisTable(int vendorId, AlysTime alysTime, string[] imsiList, CfcBusinessTypes[] serviceTypes, string[] complainNums);
        MDataTable GetKpiTable(AlysTime alysTime, string[] oids, string[] counterIds);
        bool GetCounterState(string counterId, float counterValue);
        string GetCellColor(string counterId, float counterValue);
    }
}
