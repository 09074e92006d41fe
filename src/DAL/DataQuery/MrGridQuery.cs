/*
 * Reads every grid statistics row and returns the chosen value column keyed by grid row and
 * column. An unknown column or a null table gives an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;


using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.DataQuery
{
    /// <summary>
    /// 栅格统计数据查询
    /// </summary>
    public class MrGridQuery
    {
        public static Dictionary<GridPoint, float> GetPoints(string valueCol)
        {
            Dictionary<GridPoint, float> points = new Dictionary<GridPoint, float>();
            string sql = "select * from mod_grid_statdata";
            DataTable tList = new DataTable();
            tList = AdoNetHelper.Instance.QueryDataTable(sql);
            if (tList != null && tList.Columns.Contains(valueCol))
            {
                foreach (DataRow dr in tList.Rows)
                {
                    if (dr.IsNull(valueCol))
                        continue;
                    // Null values are skipped. A grid cell seen twice makes Dictionary.Add throw,
                    // and non-numeric text makes the parse calls throw.
                    points.Add(new GridPoint(int.Parse(dr["grid_row"].ToString()), int.Parse(dr["grid_col"].ToString())), float.Parse(dr[valueCol].ToString()));
                }
            }
            return points;
        }
    }
}
