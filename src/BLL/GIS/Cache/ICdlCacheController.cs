/*
 * Declares a work component that stores DataTables as cache tables under a module key. It lists
 * and queries those tables, and removes them by key, id, item, item list or all at once.
 */
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using System.Data.Common;
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.GIS.Cache
{
    /// <summary>
    /// Cache支撑控制。
    /// </summary>
    public interface ICdlCacheController : IWorkComponent
    {
        /// <summary>
        /// 新增Cache表成功执行查询提供能力
        /// </summary>
        string LoadTable(DataTable dt, string moduleKey, string comments);

        /// <summary>
        /// Looking up by module key returns a list of items, while looking up by id returns a
        /// single item.
        /// </summary>
        IList<CdlCacheItem> GetCdlCacheItems(string moduleKey);

        CdlCacheItem GetCdlCacheItems(int id);

        /// <summary>
        /// 移除指定缓存.模块所属缓存的全部释放
        /// </summary>
        void RemoveCdlTables(string moduleKey);
        void RemoveCdlTables(int id);
        void RemoveCdlTables(IList<CdlCacheItem> items);
        void RemoveCdlTables(CdlCacheItem item);

        void RemoveAllTables();

        void LoadRow(IEnumerable<object> row, string tableName);
        /// <summary>
        /// BeginLoadRow and EndLoadRow are declared around the two LoadRow overloads, which add a
        /// row to a named table.
        /// </summary>
        void BeginLoadRow();
        void LoadRow(DataRow row, string tableName);
        void EndLoadRow();

        /// <summary>
        /// Returns a DbDataReader for the item rather than a whole DataTable.
        /// </summary>
        DbDataReader QueryCdlTableReader(CdlCacheItem item);
        DataTable QueryCdlTables(CdlCacheItem item);
        DataTable QueryCdlTables(string sql);
    }
}
