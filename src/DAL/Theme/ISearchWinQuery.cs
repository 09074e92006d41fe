using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 搜索窗口分析
    /// </summary>
    public interface ISearchWinQuery : IWorkComponent
    {
        /// <summary>
        /// 搜索窗口分析
        /// </summary>
        DataSet SWAnalysis(int cityId, int vendorId, int versionId, ObjFilter objFilter, AlysTime alysTime,
            double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, double minGene,
            double nearAddValue);
    }
}
