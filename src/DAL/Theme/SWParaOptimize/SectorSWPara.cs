/*
 * Holds one row of a search-window settings query as plain get/set properties over private fields:
 * a string Oid and four nullable ints, Pn, PnInc, SwaValue and SwnValue, so any number can stay
 * unset as null.
 */
namespace RNOP.UIDS.CDMA.DAL.Theme.SWParaOptimize
{
    /// <summary>
    /// 搜索窗设置查询结果
    /// </summary>
    class SectorSWPara
    {
        string oid;

        public string Oid
        {
            get { return oid; }
            set { oid = value; }
        }
        /// <summary>
        /// Nullable, so an unset value stays null and is not the same as zero.
        /// </summary>
        int? pn;

        public int? Pn
        {
            get { return pn; }
            set { pn = value; }
        }

        int? pnInc;

        public int? PnInc
        {
            get { return pnInc; }
            set { pnInc = value; }
        }

        int? swaValue;

        public int? SwaValue
        {
            get { return swaValue; }
            set { swaValue = value; }
        }

        int? swnValue;

        public int? SwnValue
        {
            get { return swnValue; }
            set { swnValue = value; }
        }
    }
}
