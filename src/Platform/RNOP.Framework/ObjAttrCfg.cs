/*
 * Holds one attribute view and copies its configured display names onto the matching table
 * columns.
 */
using System.Data;
using RNOP.UIDS.CustomObjects;

namespace RNOP.Framework
{
    /// <summary>
    /// 对象属性配置（表cfg_obj_attr）：一类对象（如热点hp、AP ap）的属性视图
    /// </summary>
    public class ObjAttrCfg
    {
        /// <summary>属性视图</summary>
        public ObjectDataView ObjectDataViews { get; set; }

        /// <summary>
        /// 按配置的列设置表的列标题，返回该表
        /// </summary>
        public static MDataTable SetColumnName(MDataTable table, ObjAttrCfg cfg)
        {
            foreach (ObjectPara para in cfg.ObjectDataViews.ObjectParas)
            {
                // Columns are looked up by their configured column name. Configured columns
                // missing from the table are skipped, and only Caption changes, so column names
                // used in code stay intact.
                DataColumn column = table.Columns[para.Column];
                if (column != null)
                    column.Caption = para.Name;
            }
            return table;
        }
    }
}
