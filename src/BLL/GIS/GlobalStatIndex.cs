/*
 * Holds the grouped sampling results of a grid distribution statistics run and turns them into
 * result tables. The caller supplies a dictionary that maps each GroupCondition to its
 * SamplingTempObject, and the class keeps a reference to it. Each table it builds has three
 * columns: the group's string form, its sample count and its percentage. The parameterless
 * overload builds its table once and caches it. The filtered overload builds a new table on every
 * call.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.GIS
{
    /// <summary>
    /// 栅格分布统计计算过程中涉及的全局变量
    /// </summary>
    public class GlobalStatIndex
    {
        /// <summary>
        /// 分组统计计算key为分组条件，SamplingTempObject为分组结果
        /// </summary>
        private Dictionary<GroupCondition, SamplingTempObject> _samplingCalcResultList;
        /// <summary>
        /// Public running aggregates. None of the methods here read or write them.
        /// </summary>
        public int cdlCount = 0;
        public float amount = 0;
        public float avgResult = 0;
        public float minResult = 0;
        public float maxResult = 0;
        /// <summary>
        /// Cache for the parameterless GetSamplingResult. It is null until that method first runs.
        /// </summary>
        private RNOP.UIDS.CustomObjects.MDataTable _samplingCalcResultTable;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="p_samplingCalcResultList">采样结果</param>
        public GlobalStatIndex(Dictionary<GroupCondition, SamplingTempObject> p_samplingCalcResultList)
        {
            _samplingCalcResultList = p_samplingCalcResultList;
        }
        /// <summary>
        /// 获得采样结果
        /// </summary>
        /// <returns></returns>
        public Dictionary<GroupCondition, SamplingTempObject> GetSamplingResultList()
        {
            // Returns the dictionary the caller passed in, not a copy, so changes made through it
            // are visible here.
            return _samplingCalcResultList;
        }
        /// <summary>
        /// 获取全部采样统计结果
        /// </summary>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable GetSamplingResult()
        {
            // The table is built only on the first call. Entries added to the dictionary after
            // that do not appear in later calls, and every caller gets the same table instance.
            if (_samplingCalcResultTable == null)
            {
                _samplingCalcResultTable = new RNOP.UIDS.CustomObjects.MDataTable("全网覆盖分析采样统计");
                System.Data.DataColumn dc = _samplingCalcResultTable.Columns.Add("col1", typeof(string));
                dc.Caption = "分组统计条件";
                dc = _samplingCalcResultTable.Columns.Add("col2", typeof(int));
                dc.Caption = "分组采样点数";
                dc = _samplingCalcResultTable.Columns.Add("col3", typeof(float));
                dc.Caption = "分组采样百分比";
                foreach (KeyValuePair<GroupCondition, SamplingTempObject> kv in _samplingCalcResultList)
                {
                    // The row value order must match the column order above: condition text, then
                    // int count, then float percent.
                    _samplingCalcResultTable.Rows.Add(new object[] { kv.Key.ToString(), kv.Value.groupSamplingCount, kv.Value.groupPercent });
                }
            }
            return _samplingCalcResultTable;
        }
        /// <summary>
        /// 获取特定类型的统计结果
        /// </summary>
        /// <param name="listCfc">需要获得的类型</param>
        /// <returns>统计结果表</returns>
        public RNOP.UIDS.CustomObjects.MDataTable GetSamplingResult(List<string> listCfc)
        {
            RNOP.UIDS.CustomObjects.MDataTable resultTable = new RNOP.UIDS.CustomObjects.MDataTable("全网覆盖分析采样统计");
            System.Data.DataColumn dc = resultTable.Columns.Add("col1", typeof(string));
            dc.Caption = "分组统计条件";
            dc = resultTable.Columns.Add("col2", typeof(int));
            dc.Caption = "分组采样点数";
            dc = resultTable.Columns.Add("col3", typeof(float));
            dc.Caption = "分组采样百分比";
            // Matching is done on the key's ToString() text, so each name in listCfc must equal
            // that text exactly.
            foreach (KeyValuePair<GroupCondition, SamplingTempObject> kv in _samplingCalcResultList)
            {
                // A null list returns every group. An empty list returns a table with columns but
                // no rows.
                if (listCfc == null || listCfc.Contains(kv.Key.ToString()))
                {
                    resultTable.Rows.Add(new object[] { kv.Key.ToString(), kv.Value.groupSamplingCount, kv.Value.groupPercent });
                }
            }
            return resultTable;
        }
        /// <summary>
        /// 得到满足要求的对象
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public SamplingTempObject GetSamplingResult(GroupCondition condition)
        {
            // Returns null for a condition that is not present, instead of throwing.
            if (_samplingCalcResultList.ContainsKey(condition))
            {
                return _samplingCalcResultList[condition];
            }
            return null;
        }
    }
}
