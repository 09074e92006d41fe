/*
 * Plain data holder for one PN suggestion: Pn, ReuseCount, ReuseDistance, an integer IsOK value
 * and a remark. Each property reads and writes its backing field directly, with no checks.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.PNSitePlan
{
    public class AdvicePNModel
    {
        private int pn;
        private int reuseCount;
        private double reuseDistance;

        private int isOK;
        private string remark;

        public int Pn { get => pn; set => pn = value; }
        public int ReuseCount { get => reuseCount; set => reuseCount = value; }
        public double ReuseDistance { get => reuseDistance; set => reuseDistance = value; }
        public int IsOK { get => isOK; set => isOK = value; }
        public string Remark { get => remark; set => remark = value; }
    }
}
