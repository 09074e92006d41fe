/*
 * Search-window analysis class for NRT derived from SWAnalysisBase; its GetSWAnalysisResult
 * override ignores every argument and throws NotImplementedException on each call.
 */
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model;


namespace RNOP.UIDS.CDMA.DAL.Theme.SWParaOptimize
{
    class SWAnalysisNRT:SWAnalysisBase
    {
        public override System.Data.DataSet GetSWAnalysisResult(int cityId, ObjFilter objFilter, AlysTime alysTime, double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, double minGene, double nearAddValue)
        {
            throw new System.NotImplementedException("NRT的搜索窗口分析还没有实现！");
        }
    }
}
