/*
 * Reads attribute-view settings from cfg_obj_attr through AdoNetHelper and turns them into
 * ObjAttrCfg objects, one per view. It also builds the select statement for a single view.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.UIDS.DAL.Share;

namespace RNOP.Framework
{
    /// <summary>
    /// 应用配置：对象属性视图（表cfg_obj_attr，一行一列）
    /// </summary>
    public static class ApplicationConfig
    {
        /// <summary>
        /// 对象类型（如hp）在层次和网络类型（6为CDMA）下的属性视图，一个视图名一个配置，按列的排序号
        /// </summary>
        public static List<ObjAttrCfg> BuildObjAttrCfg(string objType, string layer, string netType)
        {
            // Quotes in the arguments are doubled before they go into the SQL literals; ordering
            // by order_id keeps each view's columns in their configured order.
            DataTable table = AdoNetHelper.Instance.QueryDataTable(string.Format(
                "select view_name, table_name, date_field, column_name, caption from cfg_obj_attr where obj_type='{0}' and layer='{1}' and net_type='{2}' order by order_id",
                objType.Replace("'", "''"), layer.Replace("'", "''"), netType.Replace("'", "''")));
            // Rows are grouped by view_name, and the table and date field come from the first row
            // of each group, so differing values in later rows are ignored.
            return table.Rows.Cast<DataRow>().GroupBy(r => r["view_name"].ToString()).Select(g => new ObjAttrCfg
            {
                ObjectDataViews = new ObjectDataView
                {
                    Name = g.Key,
                    TableName = g.First()["table_name"].ToString(),
                    DateField = g.First()["date_field"].ToString(),
                    ObjectParas = g.Select(r => new ObjectPara { Column = r["column_name"].ToString(), Name = r["caption"].ToString() }).ToList()
                }
            }).ToList();
        }

        /// <summary>
        /// 查询视图各列的语句（select 列 from 表）
        /// </summary>
        public static string GetSql(ObjAttrCfg cfg)
        {
            // For example, columns a and b of table t give "select a,b from t".
            return "select " + string.Join(",", cfg.ObjectDataViews.ObjectParas.Select(p => p.Column)) + " from " + cfg.ObjectDataViews.TableName;
        }
    }
}
