/*
 * Implements IPCFSpeedHigh on top of PCFSpeedHighBase; GetPCFSpeedValue returns null for any
 * filter, time, vendor or version.
 */
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.PCFSpeedHigh
{
    class PCFSpeedHighATL : PCFSpeedHighBase, IPCFSpeedHigh
    {
        #region IPCFSpeedHigh 成员

        public PCFSpeedHighAnalysis GetPCFSpeedValue(ObjFilter filter, AlysTime time, int vendor, int version)
        {
            return null;
        }

        #endregion
    }
}
