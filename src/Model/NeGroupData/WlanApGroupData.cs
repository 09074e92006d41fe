/*
 * Supplies the WLAN hotspot rows for a group filter. GetNeData loads every hotspot once into a
 * static table and groups its rows by an exact related_hp='…' clause. A filter matching one of
 * those clauses is answered from memory. A filter for the 未知 scene type is widened and queried,
 * and any other filter goes to the source query.
 */
#region using

using System;
using System.Data;
using System.Collections.Generic;

using RNOP.UIDS.CDMA.Model;


using RNOP.UIDS.CustomObjects;

using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.Model.Share.Objects;

#endregion

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    /// <summary>
    /// 基础数据分组中的Wlan热点分组
    /// </summary>
    public class WlanApGroupData:GroupData
    {

        #region overrites
        /// <summary>
        /// Shared by all instances and filled only while empty, so if the source has no rows the
        /// full load repeats on each call.
        /// </summary>
        static Dictionary<string, List<DataRow>> dicRows = new Dictionary<string, List<DataRow>>();
        static DataTable table ;
        public override DataTable GetNeData(string filter)
        {

            if (dicRows == null || dicRows.Count==0)
            {
                table = CWlanAp.GetSourceDataTableByFilter("");
                if (table != null && table.Rows.Count > 0)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        string key = "related_hp='" + row["related_hp"] + "'";
                        if (!dicRows.ContainsKey(key))
                            dicRows.Add(key, new List<DataRow>());
                        dicRows[key].Add(row);
                    }

                } 
            }
            //处理：2014.9.18，补充场景空字段的处理数据
            if (!string.IsNullOrEmpty(filter) && filter.Trim().StartsWith("and"))
                filter = filter.Trim().Substring(3);

            // A leading and is removed first, so " and related_hp='H1'" becomes related_hp='H1'
            // after trimming and matches the cached key.
            DataTable tempTable = null;
            if (filter != null)
                if (filter.IndexOf("scene_type='未知'") != -1)
                {
                    // Rows whose scene type is empty or null are pulled in with the 未知 ones and
                    // then given that value in the copy, so they all show under one scene.
                    filter = filter.Replace("scene_type='未知'", "(scene_type='未知' or scene_type='' or scene_type is null)");
                    tempTable = MDataTable.CopyFrom(CWlanAp.GetSourceDataTableByFilter(filter));
                    foreach (DataRow dr in tempTable.Rows)
                        if (dr["scene_type"] == System.DBNull.Value || dr["scene_type"].ToString().Trim() == "")
                            dr["scene_type"] = "未知";
                }
                else
                {
                    // A cache hit copies the row values into an empty clone of the loaded table's
                    // schema.
                    tempTable = table.Clone();
                    if (dicRows.ContainsKey(filter.Trim()))
                    {
                        foreach (DataRow dr in dicRows[filter.Trim()])
                            tempTable.Rows.Add(dr.ItemArray);
                        return tempTable;
                    }
                    else
                    {
                        tempTable = CWlanAp.GetSourceDataTableByFilter(filter);
                    }

                }
            // A null filter skips both branches and returns null.
            return tempTable;
        }
        #endregion
    }
}
