/*
 * Looks up GSM base stations by OID in necur_bts_g and returns all their columns in an MDataTable,
 * optionally narrowed by BSC and district.
 */
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.GSM;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.DAL.GSM.BaseData
{
    /// <summary>
    /// GSM基站数据（当前网元表necur_bts_g；本程序为CDMA，GlobalVariable.IsGSM()为false时不用）
    /// </summary>
    public static class BtsData
    {
        /// <summary>
        /// 按OID查基站，bsc、district不为null时还限定所属BSC、区县
        /// </summary>
        public static MDataTable FindBtses(string oid, GBsc bsc, District district)
        {
            // A null oid becomes an empty string. The BSC filter is added only when bsc is given,
            // with its key quoted as text. The district filter is added only when district is
            // given, with its key inserted unquoted.
            string sql = "select * from necur_bts_g where oid='" + (oid ?? "").Replace("'", "''") + "'";
            if (bsc != null)
                sql += " and related_bsc='" + bsc.ObjectKey.ToString().Replace("'", "''") + "'";
            if (district != null)
                sql += " and district_id=" + district.ObjectKey;
            MDataTable table = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, table);
            return table;
        }
    }
}
