/*
 * Fetches hotspot rows for an element-group filter after dropping a leading "and". When the filter
 * asks for scene_type '未知', it is widened to also match empty and null scene types, and those rows
 * are then set to '未知' so every returned row shows the value that was asked for. A null filter
 * returns null.
 */
using System;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using System.Data;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    public class WlanHpGroupData:GroupData
    {
        public override DataTable GetNeData(string filter)
        {
            if (!string.IsNullOrEmpty(filter)&&filter.Trim().StartsWith("and"))
            {
                filter = filter.Trim().Substring(3);
            }
            DataTable returnValue = null ;
            if (filter != null)
            {
                if (filter.IndexOf("scene_type='未知'") != -1)
                {
                    filter = filter.Replace("scene_type='未知'", "(scene_type='未知' or scene_type='' or scene_type is null)");
                    // The rows are edited below, so they are written into the table made by
                    // MDataTable.CopyFrom rather than the one returned by the lookup.
                    returnValue = MDataTable.CopyFrom(CWlanHp.GetSourceDataTableByFilter(filter));
                    foreach(DataRow row in returnValue.Rows)
                    {
                        if (row["scene_type"] == DBNull.Value || row["scene_type"].ToString().Trim() == "")
                        {
                            row["scene_type"] = "未知";
                        }
                    }
                }
                else
                {
                    returnValue = CWlanHp.GetSourceDataTableByFilter(filter);
                }
            }

            return returnValue;
        }
    }
}
