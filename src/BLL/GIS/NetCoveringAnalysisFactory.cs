/*
 * Builds a new NetCoveringAnalysis on each call, handing it the given group conditions; the class
 * carries the ServiceImplementation attribute.
 */
using RNOP.Framework.Attributes;
using System.Collections.Generic;


namespace RNOP.UIDS.CDMA.BLL.GIS
{
    [ServiceImplementation]
    internal class NetCoveringAnalysisFactory : INetCoveringAnalysisFactory
    {
        public INetCoveringAnalysis GetCalculator(IList<GroupCondition> groupConditions)                                          
        {
            return new NetCoveringAnalysis(groupConditions);
        }

    }

}
