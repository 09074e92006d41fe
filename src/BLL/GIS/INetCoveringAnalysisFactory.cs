/*
 * Declares a factory that returns an INetCoveringAnalysis calculator for the given group
 * conditions.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.GIS
{
    public interface INetCoveringAnalysisFactory
    {
        INetCoveringAnalysis GetCalculator(IList<GroupCondition> groupConditions);
    }
}
