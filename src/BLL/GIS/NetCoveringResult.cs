/*
 * Turns per-grid and per-sector calculation storages into single values, using the aggregation way
 * given at construction for every GetResult call. Single grid values are looked up by key on each
 * call. GetAllGridValue and GetAllSectorValue build their full result on the first call and keep
 * it in a field. Nothing resets those fields, so later changes to the source dictionaries are not
 * reflected in results that were already built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;
namespace RNOP.UIDS.CDMA.BLL.GIS
{
    public class NetCoveringResult : INetCoveringResult
    {
        #region 变量定义

        /// <summary>
        /// Filled by the first GetAllGridValue call and null until then.
        /// </summary>
        Dictionary<GridPoint, Single> _gridResult;
        /// <summary>
        /// Filled by the first GetAllSectorValue call with two columns, "oid" (string) and "value"
        /// (Single).
        /// </summary>
        MDataTable _dtSectorResult;

        Dictionary<GridPoint, ICalcStorage> _colorGridResultList;
        Dictionary<String, ICalcStorage> _colorSectorResultList;
        /// <summary>
        /// Aggregation mode passed to every ICalcStorage.GetResult call made by this class.
        /// </summary>
        TotalUpWay way;
        GlobalStatIndex _globalStatIndex;
        #endregion


        public NetCoveringResult(Dictionary<GridPoint, ICalcStorage> colorGridResultList,
            Dictionary<String, ICalcStorage> colorSectorResultList, GlobalStatIndex globalStatIndex,RNOP.UIDS.CDMA.BLL.Theme.PilotPollution.TotalUpWay pWay)
        {

            _colorGridResultList = colorGridResultList;
            _colorSectorResultList = colorSectorResultList;
            _globalStatIndex = globalStatIndex;
            way = pWay;

        }

        #region IAvgNetCoveringResult 成员


        public Single GetValueByGrid(Int32 gridRow, Int32 gridCol)
        {
            return GetValueByGrid(new GridPoint(gridRow, gridCol));
        }

        /// <summary>
        /// A grid cell that is absent from the storage map yields 0 instead of throwing, so a
        /// missing cell looks the same as a real zero.
        /// </summary>
        public Single GetValueByGrid(GridPoint point)
        {
            if (_colorGridResultList.ContainsKey(point))
            {
                return _colorGridResultList[point].GetResult(way);
            }

            return 0;
        }

        public Dictionary<GridPoint, Single> GetAllGridValue()
        {
            if (_gridResult == null)
            {
                // Sized from the source count, since exactly one entry is added per grid storage.
                _gridResult = new Dictionary<GridPoint, Single>(_colorGridResultList.Count);

                foreach (KeyValuePair<GridPoint, ICalcStorage> pair in _colorGridResultList)
                {
                    _gridResult.Add(pair.Key, pair.Value.GetResult(way));
                }
            }
            // Every call returns the same dictionary instance, so a caller that edits it changes
            // what later callers see.
            return _gridResult;
        }

        public MDataTable GetAllSectorValue()
        {
            if (_dtSectorResult == null)
            {
                _dtSectorResult = new MDataTable();
                _dtSectorResult.Columns.Add("oid", typeof(String));
                _dtSectorResult.Columns.Add("value", typeof(Single));

                foreach (KeyValuePair<String, ICalcStorage> pair in _colorSectorResultList)
                {
                    // One row per sector storage, with the sector key in "oid" and the aggregated
                    // value in "value".
                    _dtSectorResult.Rows.Add(pair.Key, pair.Value.GetResult(way));
                }
            }

            return _dtSectorResult;
        }




        /// <summary>
        /// 网格范围和统计指标（最值等）结果
        /// </summary>
        public GlobalStatIndex GlobalStatIndexData
        {
            get { return _globalStatIndex; }
        }
        #endregion
    }
}
