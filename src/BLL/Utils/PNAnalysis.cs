using System;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.Utils;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.BLL.Utils {
    [ServiceImplementation]
    public class PNAnalysis:IPNAnalysis {
        public static PNAnalysis Create() {
            return new PNAnalysis();
        }

        #region IPNAnalysis 成员

        /// <summary>
        /// 同频PN干扰判断,以小区与邻区之间的同频邻区数作为判断依据
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="pn"></param>
        /// <param name="checkTypes"></param>
        /// <param name="pilotInc"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public MDataTable SameAdjPNCheck(ObjFilter objFilter, int pn, PNCheckType checkTypes, int pilotInc, DateTime timeStamp) {
            // Passes null as the sector oid, so the check is driven by the filter and the PN
            // arguments.
            return PNAnalysisQuery.SameAdjPNCheck(null, objFilter, pn, checkTypes, pilotInc, timeStamp);
        }

        /// <summary>
        /// 同频PN干扰判断,以小区与邻区之间的同频邻区数作为判断依据
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="checkTypes"></param>
        /// <param name="pilotInc"></param>
        /// <param name="timeStamp"></param>
        /// <param name="area">相邻小区范围</param>
        /// <returns></returns>
        public MDataTable SameAdjPNCheck(string sectorOid, PNCheckType checkTypes, int pilotInc, DateTime timeStamp, float area) {
            // Single-sector variant. The area bounds which nearby sectors are compared.
            return PNAnalysisQuery.SameAdjPNCheck(sectorOid, checkTypes, pilotInc, timeStamp, area);
        }

        /// <summary>
        /// 导频PN合并干扰分析
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public MDataTable PNErrorCheck(ObjFilter objFilter, DateTime timeStamp) {
            return PNAnalysisQuery.PNErrorCheck(objFilter, timeStamp);
        }

        /// <summary>
        /// 相邻异频PN干扰判断
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="carrFreq"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public MDataTable AdjSamePNCheck(string oid, int? carrFreq, DateTime timeStamp) {
            // carrFreq is passed through as-is, including null.
            return PNAnalysisQuery.AdjSamePNCheck(oid, carrFreq, timeStamp);
        }
        /// <summary>
        /// 相邻异频PN干扰判断
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="carrFreq"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp) {
            return PNAnalysisQuery.AdjSamePNCheck(objFilter, carrFreq, timeStamp);
        }

        /// <summary>
        /// 获取小区对应的PnInc
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public int GetPilotInc(string sectorOid, DateTime timeStamp) {
            return PNAnalysisQuery.GetPilotInc(sectorOid, timeStamp);
        }

        /// <summary>
        ///  同频PN干扰判断,以小区之间的底距离作为判断依据
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="area"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public MDataTable SameAdjPNCheck(ObjFilter objFilter, float area, DateTime timeStamp) {
            // Distance-based variant. Sectors are compared by distance within area rather than by
            // neighbour count.
            return PNAnalysisQuery.SameAdjPNCheck(objFilter, area, timeStamp);
        }
        #endregion
    }
}
