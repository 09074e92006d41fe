/*
 * An IElementData implementation that turns a single GSM cell OID into its lc_name.
 */
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.DAL.GSM.BaseData
{
    /// <summary>
    /// GSM小区数据转换：OID转为小区名称（necur_cell_g）
    /// </summary>
    public class CellTrans : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length != 1)
                return identifiers[0];
            object name = AdoNetHelper.Instance.ExecuteScalar("select lc_name from necur_cell_g where oid='" + identifiers[0].ToString().Replace("'", "''") + "'");
            // Falls back to the OID passed in when no row matches or the name is database NULL.
            return name == null || name is System.DBNull ? identifiers[0] : name;
        }
    }
}
