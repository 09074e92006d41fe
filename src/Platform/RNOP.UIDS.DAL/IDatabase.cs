/*
 * Declares the database access contract: running SQL for a DataTable, a reader, a scalar or an
 * affected-row count, reading the server time and the next primary key value of a table. A reader
 * from ExecuteReader can be wrapped by GetRecordEnumerator to walk its rows. CreateDataTable and
 * ReportsPartialResult let the caller shape the result table and the progress reporting.
 */
using System;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.DAL
{
    /// <summary>
    /// 数据库访问对象。每次从ServiceLocator取得的都是新对象，调用者可修改其属性。
    /// </summary>
    public interface IDatabase : IWorkComponent
    {
        /// <summary>创建结果表的方法，未设置时创建DataTable</summary>
        CreateDataTableDelegate CreateDataTable { get; set; }

        /// <summary>ExecuteProgressiveQuery是否逐步向进度监听器报告已读取的记录</summary>
        bool ReportsPartialResult { get; set; }

        /// <summary>生成SQL片段的帮助对象</summary>
        IDbSqlHelper SqlHelper { get; }

        DataTable ExecuteDataTable(string sql);

        DataTable ExecuteDataTable(string sql, IJobProgressListener listener);

        /// <summary>
        /// Loads rows into a table the caller already created, where ExecuteDataTable builds and
        /// returns a new one.
        /// </summary>
        void FillDataTable(DataTable table, string sql);

        IDataReader ExecuteReader(string sql);

        int ExecuteNonQuery(string sql);

        object ExecuteScalar(string sql);

        DateTime GetDatabaseDateTime();

        /// <summary>执行查询并逐步报告读取的记录数，返回记录总数</summary>
        int ExecuteProgressiveQuery(string sql);

        IRecordEnumerator GetRecordEnumerator(IDataReader reader);

        /// <summary>表中主键列的下一个可用值</summary>
        int MaxPrimaryValue(string tableName, string columnName);
    }
}
