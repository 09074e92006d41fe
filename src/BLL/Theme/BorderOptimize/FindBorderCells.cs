/*
 * Widens a set of source cells to every cell hosted on base stations near the stations serving
 * them. Each distinct source station is compared with every station in the city, and stations
 * within the range are collected. For a source station that adds no new station, its nearest
 * out-of-range station is collected instead. The cells of all collected stations, source cells
 * included, are returned, and the caller's table can be filled with one row per cell marking which
 * ones were added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize
{
    /// <summary>
    /// 寻找相邻小区
    /// </summary>
    public class FindBorderCells
    {
        /// <summary>
        /// Tracks the closest out-of-range station for one source station; an empty BtsOid means no
        /// candidate has been recorded yet.
        /// </summary>
        public class MinDistanceBts
        {
            /// <summary>
            /// bts的OID
            /// </summary>
            public string BtsOid = string.Empty;

            public float Distance = 0;

            public MinDistanceBts()
            {
            }

            public MinDistanceBts(string btsOid, float distance)
            {
                BtsOid = btsOid;
                Distance = distance;
            }
        }

        /// <summary>
        /// 寻找在距离范围以内的小区列表
        /// </summary>
        /// <param name="cityId">地市Id</param>
        /// <param name="sourceCells">已有的源小区</param>
        /// <param name="siteDistanceRange">范围距离</param>
        /// <param name="needResultTable">是否需要产生小区结果列表</param>
        /// <returns></returns>
        public static string[] FindInRangeCells(int cityId, string[] sourceCells, float siteDistanceRange, bool needResultTable, ref DataTable resultTable)
        {
            // Null or empty input returns at once, leaving resultTable untouched even when a table
            // was requested.
            if (sourceCells == null || sourceCells.Length == 0)
            {
                return new string[] { };
            }


            #region 1、获取符合条件的bts
            //最后要使用的小区列表
            List<string> cellResult = new List<string>(sourceCells.Length * 10);
            //第一步要使用的bts列表
            List<string> btsResult = new List<string>(sourceCells.Length * 10);//BTS列表
            //已搜索过邻近BTS的源BTS列表
            List<string> searchedBts = new List<string>(sourceCells.Length);
            //所有的找中BTS的最小距离
            Dictionary<string, MinDistanceBts> minDistanceBtsDics = new Dictionary<string, MinDistanceBts>(sourceCells.Length);

            //所有的BTS列表
            IList<CBts> AllBts = CBts.GetListByCity(cityId);

            foreach (string cellOid in sourceCells)
            {
                CSector cell = CSector.GetById(cellOid);
                if (cell == null)
                continue;
                #region 加入源小区所属的BTS列表
                // Only the first source cell on each station triggers the scan, and later cells on
                // the same station are skipped. The dictionary entry is added only here, so Add
                // never sees a duplicate key.
                if (!searchedBts.Contains(cell.RelatedBts))
                {
                    searchedBts.Add(cell.RelatedBts);
                    if (!btsResult.Contains(cell.RelatedBts))
                    {
                        btsResult.Add(cell.RelatedBts);
                    }
                    minDistanceBtsDics.Add(cell.RelatedBts, new MinDistanceBts());//添加至探索列表
                }
                else
                {
                    continue;
                }
                #endregion

                CBts btsObj = CBts.GetById(cell.RelatedBts);

                foreach (CBts bts in AllBts)
                {
                    //计算距离选定的bts的距离，如果小于一个范围，则找到了
                    float distance = GetDistanceByBtsOid(cell.RelatedBts, bts.OID);
                    
                    // The source station itself is at distance 0 and already listed, so it never
                    // removes its own entry. The entry is removed only when this source
                    // contributes a station not yet collected by itself or by an earlier source.
                    if (distance <= siteDistanceRange)
                    {
                        if (!btsResult.Contains(bts.OID))
                        {
                            btsResult.Add(bts.OID);
                            if (minDistanceBtsDics.ContainsKey(cell.RelatedBts))
                            {
                                //删除探索列表中的该条记录
                                minDistanceBtsDics.Remove(cell.RelatedBts);
                            }
                        }
                    }
                    else
                    {
                        //如果是第一个，则记录下来
                        if (minDistanceBtsDics.ContainsKey(cell.RelatedBts))
                        {
                            MinDistanceBts minDistanceBts = minDistanceBtsDics[cell.RelatedBts];
                            // Once the entry is removed, out-of-range stations are no longer
                            // tracked for that source. Otherwise the smallest distance wins, and
                            // the station seen first is kept on ties.
                            if (minDistanceBts.BtsOid == string.Empty || minDistanceBts.Distance > distance)
                            {
                                minDistanceBts.BtsOid = bts.OID;
                                minDistanceBts.Distance = distance;
                            }
                        }
                    }
                }
            }
            //加入探索的结果
            foreach (KeyValuePair<string, MinDistanceBts> item in minDistanceBtsDics)
            {
                // For example, with a range of 1.5 and neighbours at 2.1 and 3.4, the station at
                // 2.1 is added here.
                if (item.Value.BtsOid != string.Empty && 
                    !btsResult.Contains(item.Value.BtsOid))
                {
                    btsResult.Add(item.Value.BtsOid);
                }
            } 
            #endregion

            #region 2、添加结果列表的列名
            //初始化结果表
            if (needResultTable)
            {
                if (resultTable == null)
                {
                    resultTable = new DataTable();
                }
                // Columns are cleared and redefined so that a reused table ends up with exactly
                // these four columns.
                resultTable.Columns.Clear();
                resultTable.Columns.Add("小区OID", typeof(string));
                resultTable.Columns.Add("小区名称", typeof(string));
                resultTable.Columns.Add("所属BTS", typeof(string));
                resultTable.Columns.Add("是否扩展小区", typeof(string));
            }
            #endregion

            #region 3、得到扩展后的cell资源
            List<string> sourceCellsList = new List<string>(sourceCells);
            IList<CSector> cells;
            foreach (string btsOid in btsResult)
            {
                cells = CSector.GetListByBtsOid(btsOid);
                foreach (CSector cell in cells)
                {
                    // Every collected station appears once in btsResult, so each of its cells is
                    // appended once, and the source cells themselves are part of the result.
                    cellResult.Add(cell.OID);

                    //添加到结果表
                    if (needResultTable)
                    {
                        // The last column holds "否" for an original source cell and "是" for a cell
                        // added by the expansion.
                        resultTable.Rows.Add(new object[] { cell.Oid, cell.LcName, cell.RelatedBts,
                            (sourceCellsList.Contains(cell.Oid)?"否":"是")});
                    }
                }
            }
            #endregion

            return cellResult.ToArray();
        }

        /// <summary>
        /// 计算站点的距离
        /// </summary>
        /// <param name="bts1"></param>
        /// <param name="bts2"></param>
        /// <returns></returns>
        private static float GetDistanceByBtsOid(string bts1, string bts2)
        {
            // Identical ids give 0. Otherwise the stored distance is made absolute, divided by
            // 1000 and rounded to two decimals, so 1534 becomes 1.53. Any exception yields 10000,
            // which puts the pair outside any smaller range.
            try
            {
                if (bts1 == bts2)
                {
                    return 0f;
                }
                else 
                {
                    //计算BTS之间的距离，然后转化为千米
                    return (float)Math.Round(Math.Abs(BtsData.GetBtsDistance(bts1, bts2)) / 1000.0, 2);
                }
            }
            catch
            {
                return 10000;
            }
        }

        /// <summary>
        /// 计算站点的距离
        /// </summary>
        /// <param name="bts1"></param>
        /// <param name="bts2"></param>
        /// <returns></returns>
        public static float GetDistanceByBtsOid(CBts bts1, CBts bts2)
        {
            // The station-object overload follows the same rule, treating two objects as the same
            // station when == holds.
            try
            {
                if (bts1 == bts2)
                {
                    return 0f;
                }
                else
                {
                    //计算BTS之间的距离，然后转化为千米
                    return (float)Math.Round(Math.Abs(BtsData.GetBtsDistance(bts1, bts2)) / 1000.0, 2);
                }
            }
            catch
            {
                return 10000;
            }
        }
    }
}
