/*
 * Maps a source city id to the city id used when querying certain data tables, and lists the
 * source ids that have a mapping. Both static methods read through MapDict, so whichever is called
 * first loads every row returned by the entity builder into a static dictionary. Later calls reuse
 * that dictionary, and nothing in this class reloads it, so table changes made after the first
 * access are not seen. The TableMap attribute binds the class to the table, and the FieldMap
 * attributes bind the two properties to its columns.
 */
using System;
using System.Collections.Generic;

using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    [TableMap("cdl_cfg_table_citymapping", CacheScope.Global)]
    public class CdlTableCityMapping
    {
        /// <summary>
        /// 原始城市Id
        /// </summary>
        private int _sourceCityId;
        /// <summary>
        /// 真正查询数据表时的城市Id
        /// </summary>
        private int _tableCityId;

        /// <summary>
        /// Stays null until MapDict first runs, then holds the source-to-table id pairs for the
        /// life of the process.
        /// </summary>
        private static IDictionary<int, int> _mapDict = null;
        private static IDictionary<int, int> MapDict
        {
            get 
            {
                if (_mapDict == null)
                {
                    _mapDict = new Dictionary<int, int>();

                    IEntityBuilder builder = ServiceLocator.GetInstance<IEntityBuilder>();
                    // The cast picks the QueryCondition overload of GetList for the null argument.
                    IList<CdlTableCityMapping> maps = builder.GetList<CdlTableCityMapping>((QueryCondition)null);
                    foreach (CdlTableCityMapping map in maps)
                    {
                        // The indexer overwrites instead of throwing, so if two rows share a
                        // city_id, the one read last wins.
                        _mapDict[map.SourceCityId] = map.TableCityId;
                    }
                }

                return _mapDict;
            }
        }

        /// <summary>
        /// 取得确切的用于查询特殊数据表时的cityId
        /// </summary>
        /// <param name="cityId">查询采集表用的cityId</param>
        /// <returns>查询特殊数据表时用的cityId</returns>
        public static int GetTableCityId(int cityId)
        {
            // A city with no row maps to itself: with a row 5→12, 5 gives 12, and 7 with no row
            // gives 7.
            return MapDict.ContainsKey(cityId) ? MapDict[cityId] : cityId;
        }

        public static IList<int> GetAvailableCityIds()
        {
            IList<int> result = new List<int>();

            // Only source ids are returned, never the mapped table ids.
            foreach (int key in MapDict.Keys)
            {
                if (!result.Contains(key))
                {
                    result.Add(key);
                }
            }

            return result;
        }

        #region properties

        [FieldMap("city_id")]
        public int SourceCityId
        {
            get { return _sourceCityId; }
            set { _sourceCityId = value; }
        }

        [FieldMap("mapping_city_id")]
        public int TableCityId
        {
            get { return _tableCityId; }
            set { _tableCityId = value; }
        }

        #endregion
    }
}
