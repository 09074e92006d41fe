/*
 * Declares three SortedList<string, float> results: one for the source site, and a before and
 * after pair for each CBts. Entries are ordered by key, not by value.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface IPilotPollutionResultForNewSite
    {
        SortedList<string, float> SourceSiteValue();
        SortedList<string, float> GetAdjSiteValueBefore(CBts site);
        SortedList<string, float> GetAdjSiteValueAfter(CBts site);
    }
}
