using System;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.BLL.Utils {
    /// <summary>
    /// PN interference checks. Each method evaluates data at the given timeStamp.
    /// </summary>
    public interface IPNAnalysis {
        /// <summary>
        /// 同频PN干扰判断,以小区与邻区之间的同频邻区数作为判断依据
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="pn"></param>
        /// <param name="checkTypes"></param>
        /// <param name="pilotInc"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        MDataTable SameAdjPNCheck(ObjFilter objFilter,int pn,PNCheckType checkTypes,int pilotInc,DateTime timeStamp);


         /// <summary>
        /// 同频PN干扰判断,以小区与邻区之间的同频邻区数作为判断依据
         /// </summary>
         /// <param name="sectorOid"></param>
         /// <param name="checkTypes"></param>
         /// <param name="pilotInc"></param>
         /// <param name="timeStamp"></param>
         /// <param name="area">相邻小区范围</param>
        /// <returns></returns>
        MDataTable SameAdjPNCheck(string sectorOid, PNCheckType checkTypes, int pilotInc, DateTime timeStamp, float area);

        /// <summary>
        /// 导频PN合并干扰分析
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        MDataTable PNErrorCheck(ObjFilter objFilter, DateTime timeStamp);

        /// <summary>
        /// 相邻异频PN干扰判断
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="carrFreq"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        MDataTable AdjSamePNCheck(string oid, int? carrFreq, DateTime timeStamp);


        /// <summary>
        /// 相邻异频PN干扰判断
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="carrFreq"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp);

        /// <summary>
        /// 获取小区对应的PnInc
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        int GetPilotInc(string sectorOid, DateTime timeStamp);

        /// <summary>
        ///  同频PN干扰判断,以小区之间的底距离作为判断依据
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="area"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        MDataTable SameAdjPNCheck(ObjFilter objFilter, float area, DateTime timeStamp);
    }
}
