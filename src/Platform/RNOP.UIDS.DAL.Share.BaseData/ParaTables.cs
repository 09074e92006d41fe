/*
 * Reads parameter definitions from plat_para_attrdef by para_id; GetFieldName is built on GetPara.
 */
using System.Data;

namespace RNOP.UIDS.DAL.Share.BaseData
{
    /// <summary>
    /// 参数定义（plat_para_attrdef）
    /// </summary>
    public class ParaTables
    {
        /// <summary>
        /// 参数的定义行（字段名另有fieldname列，报告按它取），没有该参数时为null
        /// </summary>
        public static DataRow GetPara(string paraId)
        {
            // field_name is also selected under the alias fieldname. A null paraId is compared as
            // an empty string, and when several rows share the id only the first is returned.
            DataTable table = AdoNetHelper.Instance.QueryDataTable("select t.*, t.field_name fieldname from plat_para_attrdef t where t.para_id='" + (paraId ?? "").Replace("'", "''") + "'");
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>
        /// 参数在其参数表中的字段名，没有该参数时为null
        /// </summary>
        public static string GetFieldName(string paraId)
        {
            DataRow row = GetPara(paraId);
            return row == null ? null : row["field_name"].ToString();
        }
    }
}
