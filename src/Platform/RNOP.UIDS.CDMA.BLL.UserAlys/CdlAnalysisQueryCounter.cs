/*
 * Lists the measures a user call record analysis can filter on: call count, failure rate and
 * traffic, each for all, outgoing or incoming calls.
 */
namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    /// <summary>
    /// 用户话单分析的筛选指标：呼叫次数、失败率、话务量（全部/主叫/被叫）。
    /// </summary>
    public enum CdlAnalysisQueryCounter
    {
        CallCount,
        OutgoingCallCount,
        IncomingCallCount,
        FailRate,
        OutgoingFailRate,
        IncomingFailRate,
        Traffic,
        OutgoingTraffic,
        IncomingTraffic
    }
}
