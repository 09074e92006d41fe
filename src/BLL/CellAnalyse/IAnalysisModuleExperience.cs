/*
 * Looks up explanation text for one result category of the analysis module named by moduleKey.
 */
namespace RNOP.UIDS.CDMA.BLL.CellAnalyse
{
    /// <summary>
    /// 分析模块结果的经验解释（经验库）
    /// </summary>
    public interface IAnalysisModuleExperience
    {
        string GetExplanation(string moduleKey, int resultCategory);
    }
}
