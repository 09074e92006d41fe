/*
 * Declares a weak-over analysis work component that returns an MDataTable for a filter, time and
 * parameters; one overload also takes vendor and version IDs.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.WeakOver
{
    public interface IWeakOverAnalysis : IWorkComponent
    {
        MDataTable DoAnalysis(ObjFilter filter, AlysTime time, WeakOverParms parameters);

        MDataTable DoAnalysis(ObjFilter filter, AlysTime time, int vendorId, int versionId, WeakOverParms parameters);
    }
}
