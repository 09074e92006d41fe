/*
 * Lists sectors by scene type. The filter is split at its first "and": the part before it picks
 * source sectors through CSector, and the part after filters the result. Every sector row
 * contributes up to three rows, one per scene_type column. Codes are replaced by dictionary text,
 * and oid and scene pairs already seen are skipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    public class SectorBySceneTypeData : GroupData
    {

        /// <summary>
        /// 获取条件下的类型对应的网元集合
        /// </summary>
        /// <param name="filter"></param>
        public override DataTable GetNeData(string filter)
        {
            //filter为该类中filter分析后的第一个字符串
            //采用专用语句方式调用
            filter = filter.Trim();

            string strfirstFilter = "";
            string strsecondFilter = "";

            int index = 0;

            // The accumulator grows one character at a time and stops once it ends with "and". For
            // "area_id=2 and scene_type='Y'" the first part becomes "area_id=2" and the rest "
            // scene_type='Y'". If the accumulator reads exactly "and", it is cleared before the
            // end test. Without any "and" the rest stays empty.
            for (; index < filter.Length; index++)
            {
                strfirstFilter = strfirstFilter + filter[index];

                if (strfirstFilter.StartsWith("and"))
                {
                    strfirstFilter = "";
                }

                if (strfirstFilter.EndsWith("and"))
                {
                    strfirstFilter = strfirstFilter.Replace("and", "");
                    break;
                }
            }

            //查询语句
            strsecondFilter = index < filter.Length ? filter.Substring(index + 1) : "";
            filter = strfirstFilter.Trim();
            DataTable tmpTable = CSector.GetSourceDataTableByFilter(filter);

            //创建一个新表 包含类型和对应网元
            MDataTable table = new MDataTable();
            table.Columns.Add("oid");
            table.Columns.Add("lc_name");
            table.Columns.Add("scene_type");


            IList<string> existOid = new List<string>();
            
            foreach (DataRow row in tmpTable.Rows)
            {
                string oidStr = row["oid"].ToString();

                // A null local name is replaced by the oid, and each null scene code by 未知.
                string lcName = row["lc_name"] == DBNull.Value ? oidStr : row["lc_name"].ToString();
                string scene1 = row["scene_type1"] == DBNull.Value ? "未知" : BaseData.PlatDict.GetDictVal((int)DictType.SceneType, Convert.ToInt32(row["scene_type1"].ToString()));
                string scene2 = row["scene_type2"] == DBNull.Value ? "未知" : BaseData.PlatDict.GetDictVal((int)DictType.SceneType, Convert.ToInt32(row["scene_type2"].ToString()));
                string scene3 = row["scene_type3"] == DBNull.Value ? "未知" : BaseData.PlatDict.GetDictVal((int)DictType.SceneType, Convert.ToInt32(row["scene_type3"].ToString()));

                // Keys join the oid and the scene text. A sector 205 with scenes B, null and null
                // adds only (205, B) and (205, 未知), and later source rows with the same pairs add
                // nothing.
                if (!existOid.Contains(oidStr + "_" + scene1))
                {
                    existOid.Add(oidStr + "_" + scene1);
                    addTableRow(table, oidStr, lcName, scene1);
                }
                if (!existOid.Contains(oidStr + "_" + scene2))
                {
                    existOid.Add(oidStr + "_" + scene2);
                    addTableRow(table, oidStr, lcName, scene2);
                }
                if (!existOid.Contains(oidStr + "_" + scene3))
                {
                    existOid.Add(oidStr + "_" + scene3);
                    addTableRow(table, oidStr, lcName, scene3);
                }

            }

            // The rest of the filter runs against the built table, whose only columns are oid,
            // lc_name and scene_type.
            return table.Filter(strsecondFilter);
        }

        private static void addTableRow(DataTable mDataTable,string oid,string lcName,string sceneType)
        {
            DataRow newRow = mDataTable.NewRow();
            
            newRow["oid"] = oid;
            newRow["lc_name"] = lcName;
            newRow["scene_type"] = sceneType;
            mDataTable.Rows.Add(newRow);
            
        }
    }
}
