using System;
using RNOP.UIDS.BLL.Share.GridStat;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    /// <summary>
    /// Wraps the sector and grid results computed by PilotPollutionCalculator and serves them from
    /// lazily built caches. The grid result may be omitted when this object is built. In that case
    /// it is computed through the calculator on the first GetGridResultList call. The two top-N
    /// methods sort a copy of the data in descending order by result and keep the first topN
    /// entries. Per-sector pollution sets are also fetched from the calculator only once and then
    /// cached.
    /// </summary>
    class PilotPollutionResultForSectors : IPilotPollutionResultForSectors
    {
        public PilotPollutionResultForSectors(SortedList<string, PilotPollutionCalcStorage> result,
            SortedList<string, PilotPollutionCalcStorage> gridResult,
            PilotPollutionCalculator PilotPollutionCalculator)
        {
            _result = result;
            _gridResult = gridResult;
            calcor = PilotPollutionCalculator;
        }

        public float GetSectorValue(string sectorId)
        {
            PilotPollutionCalcStorage storage;
            // Returns 0 both for a sector that is absent and for a null id or null result set, so
            // a 0 here does not tell the caller which case occurred.
            if (_result != null && sectorId != null && _result.TryGetValue(sectorId, out storage))
            {
                return storage.result;
            }
            return 0;
        }

        public Dictionary<string, float> GetAllResult()
        {
            // Built once from _result and then reused. Later changes to the SortedList passed in
            // are not reflected. _result must be non-null at the first call.
            if (_allResult != null)
            {
                return _allResult;
            }

            _allResult = new Dictionary<string, float>();
            for (int i = 0; i < _result.Count; i++)
            {
                _allResult.Add(_result.Keys[i], _result.Values[i].result);
            }

            return _allResult;
        }

        /// <summary>
        /// 获取的其中一个栅格点的名称及其质差值
        /// </summary>
        private Dictionary<GridPoint, float> _internalPointList = null;

        public Dictionary<GridPoint, float> GetGridResultList()
        {
            if (_gridResult == null)
            {
                // Computed only when no grid result was passed to the constructor, and the
                // computed list is kept for later calls.
                _gridResult = calcor.CalcDataForGrid();
            }

            if (_internalPointList == null)
            {
                _internalPointList = new Dictionary<GridPoint, float>();
                for (int i = 0; i < _gridResult.Count; i++)
                {
                    // Each key has the form "x_y", for example "12_34", which becomes
                    // GridPoint(12, 34).
                    _internalPointList.Add(SplitKey2GridPoint(_gridResult.Keys[i]),
                        _gridResult.Values[i].result);
                }
            }

            return _internalPointList;
        }

        private GridPoint SplitKey2GridPoint(string key)
        {
            string[] gridInfos = key.Split('_');
            // Only the first two parts are used. A key with fewer than two parts, or with a
            // non-numeric part, throws.
            return new GridPoint(int.Parse((gridInfos[0])), int.Parse(gridInfos[1]));
        }

        private Dictionary<string, PilotPollutionCalcStorage> SortByCacheData(
            SortedList<string, PilotPollutionCalcStorage> dict, int topN)
        {
            // A null source gives an empty dictionary rather than an exception.
            if (dict == null)
            {
                return new Dictionary<string, PilotPollutionCalcStorage>();
            }

            List<KeyValuePair<string, PilotPollutionCalcStorage>> myList = 
                new List<KeyValuePair<string, PilotPollutionCalcStorage>>(dict);
            // Sorts a copy, leaving the SortedList in key order. With topN 0 or less, nothing is
            // copied.
            myList.Sort(Compare);

            Dictionary<string, PilotPollutionCalcStorage> newDict = 
                new Dictionary<string, PilotPollutionCalcStorage>(myList.Count);
            int count = 0;
            foreach (KeyValuePair<string, PilotPollutionCalcStorage> kvp in myList)
            {
                if (count >= topN)
                {
                    break;
                }
                newDict.Add(kvp.Key, kvp.Value);
                count++;
            }

            return newDict;
        }
        /// <summary>
        /// 把字典的值降序排序，同时取出前TopN的键值
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="topN"></param>
        /// <returns></returns>
        private Dictionary<string, float> SortByValue(Dictionary<string, float> dict, int topN)
        {
            List<KeyValuePair<string, float>> myList = new List<KeyValuePair<string, float>>(dict);
            myList.Sort(Compare);

            Dictionary<string, float> newDict = new Dictionary<string, float>(myList.Count);
            int count = 0;
            foreach (KeyValuePair<string, float> kvp in myList)
            {
                // The list is sorted in descending order, so once a value of 0 or less is reached
                // every later value is too. For {a:5, b:0, c:3} with topN 5, only a and c are
                // kept.
                if (count >= topN || kvp.Value <=0)
                {
                    break;
                }
                newDict.Add(kvp.Key, kvp.Value);
                count++;
            }

            return newDict;
        }

      
        private int Compare(KeyValuePair<string, float> kvp1, KeyValuePair<string, float> kvp2)
        {
            if (kvp2.Value == kvp1.Value)
            {
                return 0;
            }
            // Returns 1 when the second value is larger, which sorts larger values first.
            return kvp2.Value > kvp1.Value ? 1 : -1;
        }

        private int Compare(KeyValuePair<string, PilotPollutionCalcStorage> kvp1,
            KeyValuePair<string, PilotPollutionCalcStorage> kvp2)
        {
            if (kvp2.Value.result == kvp1.Value.result)
            {
                return 0;
            }
            return kvp2.Value.result > kvp1.Value.result ? 1 : -1;
        }

        public Dictionary<string, float> GetTopNListWithSimpleInfo(int topN)
        {
            // Ensures _allResult has been built before it is sorted.
            GetAllResult();

            return SortByValue(_allResult, topN);
        }

        public Dictionary<string, PilotPollutionCalcStorage> GetTopNListWithFullInfo(int topN)
        {
            // Unlike the simple version, entries whose result is 0 or below are not dropped here.
            return SortByCacheData(_result, topN);
        }

        /// <summary>
        /// 一个小区的前向导频污染集
        /// </summary>
        private Dictionary<string, Dictionary<CSector, int>> _pilotPollutionSetCache;

        public Dictionary<CSector, int> PillotPollutionSet(string sectorOid)
        {
            // Each sector's set is requested from the calculator once. A repeated call returns the
            // same cached dictionary.
            if (_pilotPollutionSetCache == null)
            {
                _pilotPollutionSetCache = new Dictionary<string, Dictionary<CSector, int>>();
            }

            if (!_pilotPollutionSetCache.ContainsKey(sectorOid))
            {
                _pilotPollutionSetCache.Add(sectorOid, calcor.GetPilotPollutionSet(sectorOid));
            }

            return _pilotPollutionSetCache[sectorOid];
        }

        private Dictionary<string, float> _allResult = null;
        private PilotPollutionCalculator calcor = null;
        private SortedList<string, PilotPollutionCalcStorage> _result;
        private SortedList<string, PilotPollutionCalcStorage> _gridResult;
    }
}
