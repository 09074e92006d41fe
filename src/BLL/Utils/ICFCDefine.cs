/*
 * Declares CFC definition, CFC qualifier and CFC relation queries for a set of vendor ids, using
 * nullable numeric values and English text.
 */
using System.Data;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Utils
{
    /// <summary>
    /// CFC定义、CFC限定值及其关系的查询
    /// </summary>
    public interface ICFCDefine
    {
        MDataTable GetCfcValueData(int[] vendorId, int? cfcValue, int? servicetype, string enMeaning);
        MDataTable GetCfcQualifierData(int[] vendorId, int? qualValue, string enQualifier);
        DataSet GetRelationCFC(int[] vendorId, int? cfcValue, int? servicetype, string enMeaning);
    }
}
