/*
 * Reads BSC records as MDataTable results by turning a filter text into a QueryCondition and
 * handing it to an entity builder for CBsc. The matching, city, filter-object, existence and
 * single-row lookups all funnel into FindBsces(string), which uses one builder resolved from the
 * service locator and shared in a static field. Only the time-stamped overload asks the locator
 * for a date-bound builder, on each call, and GetName loads a single CBsc by id instead of
 * querying a table.
 */
using System.Data;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.BaseData
{
    /// <summary>
    /// Basc数据
    /// </summary>
    public class BscData
    {
        /// <summary>
        /// Resolved once, when the class is first used, and shared by every static method here, so
        /// the locator must be configured before any BSC lookup runs.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        /// <summary>
        /// 模糊匹配Bsc
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static MDataTable MatchingBsces(string name)
        {
           // Single quotes are doubled so the name stays inside the SQL literal: ab'c gives
           // lc_name like '%ab''c%'. A null name formats as an empty value, giving like '%%'.
           return FindBsces(string.Format("lc_name like '%{0}%'",name == null ? null : name.Replace("'", "''")));
        }

        #region Bsc Find
        /// <summary>
        /// 按不同参数获取Bsc信息
        /// </summary>
        /// <param name="objFilter"></param>
        /// <returns></returns>
        public static MDataTable FindBsces(ObjFilter objFilter)
        {
            // The filter object produces its own where text, which is passed on unchanged.
            string filterString = objFilter.GetNeCellWhere();
            return FindBsces(filterString);
        }

      

        /// <summary>
        /// 获取Bsc基本信息
        /// </summary>
        /// <param name="filterString">过滤</param>
        /// <param name="timeStamp">时间</param>
        /// <returns></returns>
        [System.Obsolete("Anywhere using this method?")]
        public static MDataTable FindBsces(string filterString, System.DateTime timeStamp)
        {
            QueryCondition queryCondition = null;
            // A null or empty filter leaves the condition null, so the builder receives no
            // condition at all.
            if (!string.IsNullOrEmpty(filterString))
                queryCondition = QueryCondition.CreateFromText(filterString);

            // Unlike the other overloads, this one fetches a builder bound to the given time stamp
            // on each call instead of using the shared static one.
            IEntityBuilder queryWithDateBuilder = ServiceLocator.GetInstance<IEntityBuilderWithDateFactory>().GetBuilderWithDate(timeStamp);

            DataTable sourceTable = queryWithDateBuilder.GetSourceDataTable<CBsc>(queryCondition);
            MDataTable mdTable = MDataTable.TableToMTable(sourceTable);
            return mdTable;
        }

        /// <summary>
        /// 获取Bsc基本信息
        /// </summary>
        public static MDataTable FindBsces(string filterString)
        {
            QueryCondition queryCondition = null;
            // A null or empty filter leaves the condition null, so the builder receives no
            // condition at all.
            if (!string.IsNullOrEmpty(filterString))
                queryCondition = QueryCondition.CreateFromText(filterString);

            DataTable sourceTable = Builder.GetSourceDataTable<CBsc>(queryCondition);
            MDataTable mdTable = MDataTable.TableToMTable(sourceTable);
            return mdTable;
        }

        /// <summary>
        /// 查询具体城市下的Bsc
        /// </summary>
        /// <param name="city"></param>
        /// <returns></returns>
        public static MDataTable FindBsces(City city)
        {
            return FindBsces(city.CityId);
        }

        /// <summary>
        /// 查询具体城市下的Bsc
        /// </summary>
        /// <param name="city"></param>
        /// <returns></returns>
        public static MDataTable FindBsces(int cityId)
        {
            // The id is an int, so it is appended without quotes: 21 gives city_id=21.
            string filterString = "city_id=" + cityId;
            return FindBsces(filterString);
        }
        #endregion


        /// <summary>
        /// 按OID获取Bsc LcName
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static string GetName(string oid)
        {
            // Loads one record by id rather than building a filter query.
            CBsc bsc = CBsc.GetById(oid);
            if (bsc != null)
                return bsc.LcName;
            // When no CBsc is found, the given oid itself is returned, so callers still get a
            // label to show.
            return oid;
        }
        /// <summary>
        /// 按OID判断Bsc是否存在
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static bool Exists(string oid)
        {
            // The oid is quoted with its single quotes doubled. A null table and an empty table
            // both count as not found.
            MDataTable table = FindBsces("oid='" + (oid == null ? null : oid.Replace("'", "''")) + "'");
            if (table != null && table.Rows.Count > 0) return true;
            return false;
        }

        /// <summary>
        /// 按OID获取Bsc的记录，没有时返回null
        /// </summary>
        public static DataRow FindBsc(string oid)
        {
            MDataTable table = FindBsces("oid='" + oid.Replace("'", "''") + "'");
            // Only the first matching row is returned, and null is returned when nothing matches.
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }
    }
}
