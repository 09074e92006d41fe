/*
 * Runs SQL text over one MySQL connection and copies the full result into an MDataTable while
 * reporting progress to a job listener. The constructor opens the connection. Fill reopens it if
 * it is closed, builds columns from the reader schema, then copies the rows one at a time. Either
 * Dispose method closes the connection.
 */
using System;
using System.Data;
using System.Data.Common;
using MySQLDriverCS;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.Utils
{
    /// <summary>
    /// RNOP.DB,注意软件作用机MySql驱动版本需与RNOP.DB所在数据库对应
    /// </summary>
    public class InfoBrightHelper : IDisposable, IWorkComponent
    {
        /// <summary>
        /// Created by Open and kept for the helper's lifetime; every Fill call on this instance
        /// shares it.
        /// </summary>
        MySQLConnection conn = null;

        public readonly string connString;//初始化Info.connString
        /// <summary>
        /// Passed to each command as its fetch size.
        /// </summary>
        public const uint FETCHSIZE = 100;//初始化Info.FetchSize

        public InfoBrightHelper()
        {
            connString = (new MySQLConnectionString("192.168.9.18", "cdl", "root", "<password>", 5039)).AsString;
            try
            {
                // A failure to open is only logged, so construction always completes and the
                // connection state has to be checked before use, as Fill does.
                Open();
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
        }

        private void Open()
        {
            // Creates and opens a connection only on the first call; later calls do nothing, even
            // if that connection has since closed.
            if (conn == null)
            {
                conn = new MySQLConnection(connString);
                LogHandle.Debug("opening connection");
                conn.Open();
            }
        }
        /// <summary>
        /// 根据reader结构创建mdatatable表
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private MDataTable CreateTableSchemaFromReader(IDataReader reader)
        {
            MDataTable dt = new MDataTable();

            if (reader != null)
            {
                DataTable schemaTable = reader.GetSchemaTable();
                foreach (DataRow row in schemaTable.Rows)
                {                
                    // Each column's type comes from resolving the schema's DataType name with
                    // Type.GetType; a null reader yields a table with no columns.
                    dt.Columns.Add(row["ColumnName"].ToString(), Type.GetType(row["DataType"].ToString()));
                }
            }
            return dt;
        }
        /// <summary>
        /// 执行sql语句，返回MDataTable
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public MDataTable Fill(string sql)
        {
            JobProgressListener.ReportWorkProgress("开始查询... ...");
            MDataTable data = new MDataTable();
            DbDataReader reader = null;
            try
            {
                // Reopens a connection that was closed after the constructor or an earlier call.
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                LogHandle.Debug(sql);
                MySQLCommand cmd = new MySQLCommand(sql, conn);
                cmd.FetchSize = FETCHSIZE;
                cmd.CommandType = CommandType.Text;
                reader = cmd.ExecuteReader();
                data = CreateTableSchemaFromReader(reader);              
                JobProgressListener.ReportWorkProgress("已经得到表结构，正在等待数据... ... ");
                while (reader.Read())
                {
                    // Checked before each row is copied, so the job listener is consulted once per
                    // row.
                    JobProgressListener.CheckPauseAndAbort();
                    DataRow dr = data.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Values are copied by position, matching the column order built from the
                        // same reader's schema.
                        dr[i] = reader[i];
                    }
                    data.Rows.Add(dr);
                    // Progress is reported on every hundredth row; for example, 250 rows produce
                    // messages at 100 and 200.
                    if (data.Rows.Count % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress(string.Format("已提取 {0} 条数据... ...", data.Rows.Count));
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                // The reader is closed on failure as well, and the original exception is then
                // rethrown with its stack intact.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
                LogHandle.Error(ex);
                JobProgressListener.ReportWorkProgress("查询遇到错误... ...");
                throw;
            }
            JobProgressListener.ReportWorkProgress("查询结束。");
            return data;
        }
        /// <summary>
        /// Reached only through a reference of this class's type. A using statement or an
        /// IDisposable reference calls the explicit implementation below instead.
        /// </summary>
        public void Dispose()
        {
            if (conn != null)
            {
                conn.Close();
            }
        }
     
        #region IWorkComponent 成员

        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // Without an injected listener, every access does a new service-locator lookup,
                // because the resolved instance is not stored.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        #endregion

        /// <summary>
        /// Closes the connection only if it is not already closed, and logs any error instead of
        /// throwing it.
        /// </summary>
        void IDisposable.Dispose()
        {
            try
            {
                if (conn != null && conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }        
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
        }
    }
}
