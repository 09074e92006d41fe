/*
 * Wraps a sorted list of grid cells, keyed by text of the form "row_column", and answers two kinds
 * of question: the value of one cell, or a dictionary of every cell and its value. The constructor
 * keeps a reference to the caller's list. Single-cell lookups always read that list live. The full
 * dictionary is built once, on the first call to GetAllGridResult, and is cached after that.
 * Entries added to the list later show up in GetGridValue but not in the cached dictionary.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    /// <summary>
    /// 网格分析,将mappoint转换为网格坐标，并创建分类
    /// </summary>
    internal class PilotPollutionResultForGrids : IPilotPollutionResultForGrids
    {
        /// <summary>
        /// 导频污染区块信息，string为格式:{x}_{y}
        /// </summary>
        private SortedList<string, PilotPollutionCalcStorage> _result;
        /// <summary>
        /// 返回指定坐标(grid)的值
        /// </summary>
        public float? GetGridValue(int row, int column)
        {
            // The key has to match the format used by the list's producer: row 3, column 7 gives
            // "3_7". Cells that are not in the list return null rather than zero.
            string key = row.ToString() + "_" + column.ToString();
            if (_result.ContainsKey(key))
            {
                return _result[key].result;
            }
            return null;
        }
        /// <summary>
        /// 返回所有的结果集
        /// </summary>
        public Dictionary<GridPoint, float> GetAllGridResult()
        {
            if (_internalPointList == null)
            {
                _internalPointList = new Dictionary<GridPoint, float>();
                for (int i = 0; i < _result.Count; i++)
                {
                    // In a SortedList, Keys[i] and Values[i] are the same entry, so walking them
                    // by index pairs each parsed point with its own result.
                    _internalPointList.Add(SplitKey2GridPoint(_result.Keys[i]), _result.Values[i].result);
                }
            }
            return _internalPointList;
        }

        Dictionary<GridPoint, float> _internalPointList = null;
        private GridPoint SplitKey2GridPoint(string key)
        {
            // Splitting "3_7" on '_' gives {"3","7"}. A key with no underscore, or with parts that
            // are not numbers, throws here and the cache is left partly filled.
            string[] xy = key.Split(new char[] { '_' });
            return new GridPoint(int.Parse(xy[0]), int.Parse(xy[1]));
        }

        public PilotPollutionResultForGrids(SortedList<string, PilotPollutionCalcStorage> result)
        {
            _result = result;
        }
    }
}
