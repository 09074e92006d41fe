/*
 * Ordered list of name and direction pairs rendered as an order by list. Names are resolved per
 * entity through EntityMap.GetColumn when EntityBuilder builds the query.
 */
using System.Collections.Generic;
using System.Linq;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 实体查询的排序：属性名（也可以是列名）及方向，查询时转为order by
    /// </summary>
    public class SortSpec
    {
        private readonly List<KeyValuePair<string, SortOrder>> items = new List<KeyValuePair<string, SortOrder>>();

        private SortSpec()
        {
        }

        public static SortSpec Create<T>(string propertyName)
        {
            return Create<T>(propertyName, SortOrder.Asc);
        }

        public static SortSpec Create<T>(string propertyName, SortOrder order)
        {
            SortSpec sort = new SortSpec();
            sort.items.Add(new KeyValuePair<string, SortOrder>(propertyName, order));
            return sort;
        }

        /// <summary>
        /// 再按一个属性升序排序
        /// </summary>
        public void Add(string propertyName)
        {
            items.Add(new KeyValuePair<string, SortOrder>(propertyName, SortOrder.Asc));
        }

        /// <summary>
        /// 生成order by后的列表
        /// </summary>
        internal string ToSql(EntityMap map)
        {
            // Ascending adds nothing and descending adds desc. For unmapped names, Create("Pn",
            // Desc) followed by Add("Oid") gives pn desc, oid.
            return string.Join(", ", items.Select(i => map.GetColumn(i.Key) + (i.Value == SortOrder.Desc ? " desc" : "")));
        }
    }
}
