/*
 * Vendor-specific weak-coverage check: a row counts as weak when its last_rf_pilot_strength is
 * present and at most parms.ATL_WeakOverThreshold.
 */
using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.WeakOver
{
    public class WeakOverAnalysisATL : WeakOverAnalysisOnVendor
   {
        public WeakOverAnalysisATL(ObjFilter filter, AlysTime time, int vendorId, int versionID, WeakOverParms weakOverParms)
            : base(filter, time, vendorId, versionID, weakOverParms)
       {
       }

       protected override bool IsHaveWeakOvered(System.Data.DataRow row)
       {
           float? f = GetFloatValue(row, "last_rf_pilot_strength");
           // A row for which GetFloatValue yields null is never counted as weak.
           if (f != null)
           {
               return f <= parms.ATL_WeakOverThreshold;
           }
           return false;

       } 
   }
}
