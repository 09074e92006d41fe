using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    /// <summary>
    /// 短消息分析：按小区查询短消息的CDL话单
    /// </summary>
    public interface IShortMsgAlys : IWorkComponent
    {
        /// <summary>
        /// 按小区查询问题点投诉量：城市的CDL话单中呼叫类型为callType[0]的记录（本端号码、起始BSC/基站/扇区/载频、业务类型、呼叫类型）
        /// </summary>
        MDataTable QueryShortMsg(int cityId, int vendorId, int versionId,
            AlysTime alysTime, ObjFilter objFilter, int[] srvType, int[] callType);
    }
}
