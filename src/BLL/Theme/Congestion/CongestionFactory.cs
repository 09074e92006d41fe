/*
 * Chooses the congestion analysis subclass for a vendor id, passing the filter, time stamp, vendor
 * id and configuration straight through. Ids 1, 2 and 4 each map to their own class.
 */
using System;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.Congestion
{
    /// <summary>
    /// 拥塞专题分析类工厂
    /// </summary>
    public class CongestionFactory
    {
        /// <summary>
        /// 创建一个拥塞分析类
        /// </summary>
        /// <param name="vendorId"></param>
        /// <returns></returns>
        public static CongestionAnalysisBase Create(
            ObjFilter objFilter
            , DateTime timeStamp, int vendorId, CongestionConfig config
            )
        {
            CongestionAnalysisBase analysisObj;
            switch (vendorId)
            {
                case 1:
                    analysisObj = new CongestionOnHW(objFilter, timeStamp, vendorId, config);
                    break;
                case 2:
                    analysisObj = new CongestionOnTORTAVIA(objFilter, timeStamp, vendorId, config);
                    break;
                case 4:
                    analysisObj = new CongestionOnATL(objFilter, timeStamp, vendorId, config);
                    break;
                // Any other id, including 3, throws NotImplementedException instead of returning
                // null.
                default:
                    throw new NotImplementedException("拥塞分析并未实现当前厂商！");
            }

            return analysisObj;
        }
    }
}
