/*
 * Declares CFC lookups per vendor, a check for whether a CFC counts as normal, and CFC qualifier
 * queries. It also covers MIN number-segment lookup and conversion from an IMSI string to a MIN.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Utils
{
    /// <summary>
    /// CFC定义、CFC限定值和MIN号段的查询，判断CFC是否为正常CFC
    /// </summary>
    public interface ICriterion
    {
        /// <summary>
        /// IsNormalCFC answers for one value; GetNormalCFC returns the whole normal set for a
        /// vendor.
        /// </summary>
        bool IsNormalCFC(int vendorId, int cfcValue);
        IList<CFC> GetNormalCFC(int vendorId);
        CFC GetCFC(int vendorId, int cfcValue);
        MDataTable CFCQuery(int? vendorId, int? cfcValue, String enMeaning);
        IList<CFC> CFCObjectQuery(int? vendorId, int? cfcValue, String enMeaning);
        MDataTable CFCQQuery(int? vendorId, int? qualValue, string enQualifier);
        CMin MINQuery(string number);
        MDataTable MINQuery();
        string IMSIToMin(string strImsi);
        MDataTable CFCQQuery(int? vendorId);
        DataSet GetCfcDetail(int? vendorId, int? cfcValue, string enMeaning);
    }
}
