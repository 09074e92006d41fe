using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.PCFSpeedHigh
{
    /// <summary>
    /// PCF速率获取（各厂家实现）
    /// </summary>
    interface IPCFSpeedHigh : IWorkComponent
    {
        /// <summary>
        /// 获取PCF速率
        /// </summary>
        PCFSpeedHighAnalysis GetPCFSpeedValue(ObjFilter filter, AlysTime time, int vendor, int version);
    }
}
