/*
 * Lists the distinct scene type names used by BTS records. GetNeData strips a leading 'and' from
 * the filter and loads the matching BTS rows through CBts. It then translates each row's three
 * scene type codes through platform dictionary 39 and collects each resulting name once into a
 * one-column table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    public class BtsSceneTypeData:GroupData
    {
        public override DataTable GetNeData(string filter)
        {
            // Filters may arrive as SQL fragments that begin with 'and'. Trimming and cutting the
            // first three characters turns 'and bts_id = 5' into ' bts_id = 5', which stands as a
            // whole condition.
            if (!string.IsNullOrEmpty(filter) && filter.Trim().StartsWith("and"))
            {
                filter = filter.Trim().Substring(3);
            }
            DataTable dt = CBts.GetSourceDataTableByFilter(filter);
            DataTable result = new MDataTable();
            result.Columns.Add("scene_type");
            IList<string> existNameList = new List<string>();
            string sceneName1;
            string sceneName2;
            string sceneName3;
            DataRow newDr;
            foreach (DataRow dr in dt.Rows)
            {
                // A null code becomes the name 未知 instead of a dictionary lookup, so BTS rows
                // without a scene type still contribute one entry.
                sceneName1 = dr["scene_type1"] == DBNull.Value  ? "未知" : PlatDict.GetDictVal(39, Convert.ToInt32(dr["scene_type1"].ToString()));
                sceneName2 = dr["scene_type2"] == DBNull.Value  ? "未知" : PlatDict.GetDictVal(39, Convert.ToInt32(dr["scene_type2"].ToString()));
                sceneName3 = dr["scene_type3"] == DBNull.Value  ? "未知" : PlatDict.GetDictVal(39, Convert.ToInt32(dr["scene_type3"].ToString()));
                // existNameList keeps names in first-seen order across all three columns, so a
                // name shared by several BTS or columns appears once. For example, rows (A, B, 未知)
                // and (B, C, 未知) give A, B, 未知, C.
                if (!existNameList.Contains(sceneName1))
                {
                    existNameList.Add(sceneName1);
                    newDr = result.NewRow();
                    newDr["scene_type"] = sceneName1;
                    result.Rows.Add(newDr);
                }
                if (!existNameList.Contains(sceneName2))
                {
                    existNameList.Add(sceneName2);
                    newDr = result.NewRow();
                    newDr["scene_type"] = sceneName2;
                    result.Rows.Add(newDr);
                }
                if (!existNameList.Contains(sceneName3))
                {
                    existNameList.Add(sceneName3);
                    newDr = result.NewRow();
                    newDr["scene_type"] = sceneName3;
                    result.Rows.Add(newDr);
                }
            }
            return result;
        }
    }
}
