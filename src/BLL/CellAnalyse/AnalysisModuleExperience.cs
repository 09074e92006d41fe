/*
 * Looks up the stored experience entry for a module key and result category and returns its
 * solution text, or an empty string when either the entry or its solution is null.
 */
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.Model.CellAnalyse;

namespace RNOP.UIDS.CDMA.BLL.CellAnalyse
{
	[ServiceImplementation]
	class AnalysisModuleExperience : IAnalysisModuleExperience
	{
        public string GetExplanation(string moduleKey, int resultCategory)
        {
            ExpDetail value = ExpDetail.GetByModuleResult(moduleKey, resultCategory);
            if (value != null && value.Solution != null)
                return value.Solution;
            else
                return "";
        }
    }
}
