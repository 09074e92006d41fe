/*
 * Holds the flow thresholds for free and busy APs, and Set2DefaultValue sets them to 10 and 1024.
 */
namespace RNOP.UIDS.CDMA.BLL.HotPoint{
    public struct BusyFreeAPDefine
    {
        public float freeAPFlow;
        public float busyAPFlow;

        public void Set2DefaultValue()
        {
            freeAPFlow = 10;
            busyAPFlow = 1024;
        }
    }
}
