/*
 * Returns all columns of the GSM cell rows in necur_cell_g whose OID matches; a null oid is
 * compared as an empty string.
 */
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.DAL.GSM.BaseData
{
    /// <summary>
    /// GSM小区数据（当前网元表necur_cell_g；本程序为CDMA，GlobalVariable.IsGSM()为false时不用）
    /// </summary>
    public static class CellData
    {
        public static MDataTable FindCell(string oid)
        {
            MDataTable table = new MDataTable();
            AdoNetHelper.Instance.Fill("select * from necur_cell_g where oid='" + (oid ?? "").Replace("'", "''") + "'", table);
            return table;
        }
    }
}
