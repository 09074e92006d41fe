/*
 * Implements IDatabase by forwarding SQL to the shared AdoNetHelper instance. It is registered as
 * transient, so each resolution has its own listener, factory and reporting flag. ExecuteDataTable
 * builds a table through the optional CreateDataTable factory and then fills it.
 * ExecuteProgressiveQuery only counts reader rows, and reports progress to the listener while
 * ReportsPartialResult is set.
 */
using System;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.DAL
{
    /// <summary>
    /// IDatabase的实现，通过AdoNetHelper的连接执行SQL
    /// </summary>
    [ServiceImplementation(typeof(IDatabase), ResolveLifetime = Lifetime.Transient)]
    public class Database : IDatabase
    {
        /// <summary>ExecuteProgressiveQuery每读取多少条记录报告一次</summary>
        private const int ReportInterval = 1000;

        private IJobProgressListener _progressListener;

        public IJobProgressListener JobProgressListener
        {
            // Resolved lazily from ServiceLocator on first read unless a listener was assigned;
            // assigning null makes the next read resolve again.
            get { return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { _progressListener = value; }
        }

        public CreateDataTableDelegate CreateDataTable { get; set; }

        public bool ReportsPartialResult { get; set; }

        public IDbSqlHelper SqlHelper
        {
            get { return AdoNetHelper.Instance; }
        }

        public DataTable ExecuteDataTable(string sql)
        {
            // Without a factory, a plain DataTable is used.
            DataTable table = CreateDataTable == null ? new DataTable() : CreateDataTable();
            FillDataTable(table, sql);
            return table;
        }

        public DataTable ExecuteDataTable(string sql, IJobProgressListener listener)
        {
            // The listener passed in stays set on this instance for later calls as well.
            JobProgressListener = listener;
            return ExecuteDataTable(sql);
        }

        public void FillDataTable(DataTable table, string sql)
        {
            AdoNetHelper.Instance.Fill(sql, table);
        }

        public IDataReader ExecuteReader(string sql)
        {
            return AdoNetHelper.Instance.GetDataReader(sql);
        }

        public int ExecuteNonQuery(string sql)
        {
            return AdoNetHelper.Instance.DoExecute(sql);
        }

        public object ExecuteScalar(string sql)
        {
            return AdoNetHelper.Instance.ExecuteScalar(sql);
        }

        public DateTime GetDatabaseDateTime()
        {
            return AdoNetHelper.Instance.GetDatabaseDateTime();
        }

        public int ExecuteProgressiveQuery(string sql)
        {
            int count = 0;
            // The using block disposes the reader when counting ends, including when Read throws.
            using (IDataReader reader = ExecuteReader(sql))
            {
                while (reader.Read())
                {
                    count++;
                    // Progress is reported at 1000, 2000 and so on. With 2500 rows, reports go out
                    // at 1000 and 2000, and 2500 is only returned.
                    if (ReportsPartialResult && count % ReportInterval == 0)
                        JobProgressListener.ReportWorkProgress(count, "已读取记录");
                }
            }
            return count;
        }

        public IRecordEnumerator GetRecordEnumerator(IDataReader reader)
        {
            // The reader is handed to the enumerator, whose Dispose closes it.
            return new RecordEnumerator(reader);
        }

        public int MaxPrimaryValue(string tableName, string columnName)
        {
            return AdoNetHelper.Instance.MaxPrimaryValue(tableName, columnName);
        }
    }
}
