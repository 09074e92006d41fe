/*
 * Builds a one-column table, scene_type, listing each distinct scene-type name found on the
 * sectors that match a filter. Each sector row has three scene-type codes; every code is turned
 * into a name through the platform dictionary, and a missing code becomes "未知". Names appear in
 * the order they are first met.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.Share;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    public class SectorSceneTypeData:GroupData
    {
        /// <summary>
        /// 场景类型字典组
        /// </summary>
        private const int SceneTypeDictGroup = 39;

        public override System.Data.DataTable GetNeData(string filter)
        {
            // A leading "and" is removed so a SQL-style fragment can serve as the filter on its
            // own.
            if (!string.IsNullOrEmpty(filter) && filter.Trim().StartsWith("and"))
            {
                filter = filter.Trim().Substring(3);
            }

            DataTable srcTable=CSector.GetSourceDataTableByFilter(filter);
            // The result is built as an MDataTable, the same table type the other group-data
            // classes use.
            DataTable table=new MDataTable();
            table.Columns.Add("scene_type", typeof (string));

            // Holds the names already added and backs the duplicate check; every lookup scans the
            // whole list.
            IList<string> strList=new List<string>();
            
            foreach (DataRow dr in srcTable.Rows)
            {
                // A code stored as text is parsed with Convert.ToInt32, so a non-numeric value
                // throws a FormatException and ends the whole call.
                string val1 = dr["scene_type1"] == DBNull.Value ? "未知" : RNOP.UIDS.CDMA.Model.BaseData.PlatDict.GetDictVal(
                    SceneTypeDictGroup,
                    Convert.ToInt32(dr["scene_type1"].ToString()));
                string val2 = dr["scene_type2"] == DBNull.Value ? "未知" : RNOP.UIDS.CDMA.Model.BaseData.PlatDict.GetDictVal(
                    SceneTypeDictGroup,
                    Convert.ToInt32(dr["scene_type2"].ToString()));
                string val3 = dr["scene_type3"] == DBNull.Value ? "未知" : RNOP.UIDS.CDMA.Model.BaseData.PlatDict.GetDictVal(
                    SceneTypeDictGroup,
                    Convert.ToInt32(dr["scene_type3"].ToString()));
                // The three columns are checked in order against one shared list. For example,
                // rows with codes (1, 1, null) and (2, 1, null) give three rows: the name for 1,
                // "未知", then the name for 2.
                if(!strList.Contains(val1))
                {
                    strList.Add(val1);
                    DataRow dr1 = table.NewRow();
                    dr1["scene_type"] = val1;
                    table.Rows.Add(dr1);
                }
                if (!strList.Contains(val2))
                {
                    strList.Add(val2);
                    DataRow dr1 = table.NewRow();
                    dr1["scene_type"] = val2;
                    table.Rows.Add(dr1);
                }
                if (!strList.Contains(val3))
                {
                    strList.Add(val3);
                    DataRow dr1 = table.NewRow();
                    dr1["scene_type"] = val3;
                    table.Rows.Add(dr1);
                }
            }
            return table;
        }
    }
}
