/*
 * Holds one vendor's CFC value placed into a sort, together with its list of CFC qualifiers.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.BLL.CDL;

namespace RNOP.UIDS.CDMA.BLL.CfcValues
{
    /// <summary>
    /// 分类中的一个CFC值及其限定值（cdl_cfc_value_to_sort）
    /// </summary>
    public class CfcValue
    {
        public CfcValue()
        {
            // The list starts empty rather than null, so callers can add to it or loop over it
            // straight away.
            CfcqList = new List<CfcQualifier>();
        }

        public int VendorId { get; set; }

        public int Value { get; set; }

        public int SortId { get; set; }

        /// <summary>CFC的限定值（CFCQ），为空时只按CFC值归类</summary>
        public List<CfcQualifier> CfcqList { get; set; }
    }
}
