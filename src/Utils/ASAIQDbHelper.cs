/*
 * Wraps one OLE DB connection built from the Sybase_IQ connection string and copies query results
 * row by row into an MDataTable. The constructor first calls CreateSqlODBC on an ASAODBCHelper,
 * then tries to open the connection, logging rather than throwing if that fails. Fill reopens a
 * closed connection, builds the table's columns from the reader schema and reports progress,
 * checking for pause or abort between rows. Dispose closes the connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Configuration;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.Utils
{
    [Obsolete("请使用IDatabaseFactory创建一个IDatabase实例来访问IQ数据库")]
    public class ASAIQDbHelper : IDisposable,IWorkComponent
    {        
        private OleDbConnection conn = null;
        public readonly string connString;

        /// <summary>
        /// 进度报告监听器。
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get
            {
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }
        private IJobProgressListener _progressListener;

        public ASAIQDbHelper()
        {
            ASAODBCHelper oSql = new ASAODBCHelper();
            oSql.CreateSqlODBC();
            // If no Sybase_IQ entry is configured, the indexer returns null and this line throws.
            // It is outside the try block, so the error is not logged here.
            connString = ConfigurationManager.ConnectionStrings["Sybase_IQ"].ConnectionString;

            try
            {
                this.Open();
            }
            catch (Exception e)
            {
                LogHandle.Error(e);
            }
        }

        private void Open()
        {
            // Creates and opens the connection only once; later calls do nothing while a
            // connection object exists.
            if (conn == null)
            {
                conn = new OleDbConnection(connString);
                LogHandle.Debug("connetion-string: Sybase_IQ");
                conn.Open();
            }
        }

        private MDataTable CreateTableSchemaFromReader(IDataReader reader)
        {
            MDataTable tbl = new MDataTable();
            if ( reader != null)
            {
                DataTable oTblSch = reader.GetSchemaTable();
                foreach (DataRow oDr in oTblSch.Rows)
                {
                    // Column names and types come from the reader's schema, and a type name such
                    // as System.Int32 is resolved with Type.GetType.
                    tbl.Columns.Add(oDr["ColumnName"].ToString(), Type.GetType(oDr["DataType"].ToString()));
                }
            }

            return tbl;
        }

        public MDataTable Fill(string sql)
        {
            JobProgressListener.ReportWorkProgress("开始查询... ...");
            MDataTable tbl = new MDataTable();
            OleDbDataReader dr = null;
            try
            {
                // Only the Closed state leads to reopening the connection.
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                LogHandle.Debug(sql);
                OleDbCommand cmd = new OleDbCommand(sql, conn);       
                cmd.CommandType = CommandType.Text;
                dr = cmd.ExecuteReader();
                tbl = this.CreateTableSchemaFromReader(dr);

                JobProgressListener.ReportWorkProgress("已经得到表结构，正在等待数据... ... ");
                
                int rowCount = 0;
                while (dr.Read() )
                {
                    // Called once per row, so a pause or abort request takes effect between rows.
                    JobProgressListener.CheckPauseAndAbort();
                    DataRow drend = tbl.NewRow();
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        drend[i] = dr[i];
                    }
                    tbl.Rows.Add(drend);
                    // Assigns and tests the row count in one step, reporting at 100, 200 and so
                    // on.
                    if ((rowCount = tbl.Rows.Count) % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress(string.Format("已提取 {0} 条数据... ...", rowCount));
                    }
                }
                dr.Close();
            }
            catch (Exception e)
            {
                // Closes the reader before logging and rethrowing; the bare throw keeps the
                // original stack trace.
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
                LogHandle.Error(e);
                JobProgressListener.ReportWorkProgress("查询遇到错误... ...");
                throw;
            }

            JobProgressListener.ReportWorkProgress("查询结束。");
            return tbl;       
        }


        public void Dispose()
        {            
            // Closes the connection without disposing it; nothing happens when no connection
            // object was created.
            if (conn != null)
            {
                conn.Close();
            }
       }

    }
}
