/*
 * Keeps DataTables as tables in one SQLite file, with a registry table SYSCDLTABLES that records
 * each cached table's module key, comments, generated name and insert time. LoadTable creates and
 * registers a table named cdltable_ plus a number, then fills it through BeginLoadRow, LoadRow and
 * EndLoadRow. Those three share one connection, transaction and command held in fields, so that
 * sequence must be followed in order. Lookups turn registry rows into CdlCacheItem objects, which
 * the query and remove methods use to reach the named table. Most entry points call CheckDbFile
 * first so the folder, file and registry exist.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using RNOP.Framework.Attributes;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
namespace RNOP.UIDS.CDMA.BLL.GIS.Cache
{
    [ServiceImplementation]
    public class CDLCacheController:ICdlCacheController,IWorkComponent
    {
        /// <summary>
        /// Set once by the static constructor to an absolute path built from the working directory
        /// at type initialization, so a later change of working directory does not move the cache.
        /// </summary>
        private static readonly string CACHEFILEPATH = string.Empty;
        /// <summary>
        /// This field and the two below hold the bulk-load session: BeginLoadRow creates them,
        /// LoadRow reuses the command, and EndLoadRow commits and closes; a second BeginLoadRow on
        /// the same instance replaces them.
        /// </summary>
        private SQLiteConnection m_connection;

        private SQLiteCommand m_command;

        private DbTransaction m_transaction;

        static CDLCacheController()
        {
            CACHEFILEPATH = Path.Combine(Environment.CurrentDirectory, "data", "cache", "cdlcache");
        }

        /// <summary>
        /// 确认并创建数据库文件
        /// </summary>
        private void CheckDbFile()
        {
            // The folder is created before the file, because the database file cannot be created
            // in a missing directory; an existing file is taken as already holding the registry
            // table.
            FileInfo fi = new FileInfo(CACHEFILEPATH);
            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }
            if (!fi.Exists)
            {
                //创建数据库文件
                CreateDB();
            }
        }
        private static void CreateDB()
        {

            // The registry's ID column is what LoadTable reads, through max(id), to number new
            // cache tables.
            string sql = "CREATE TABLE SYSCDLTABLES(ID INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT UNIQUE,MODULEKEY VARCHAR(200),COMMENTS VARCHAR(500),TABLENAME VARCHAR(100),ADDDATE DATETIME)";
            SQLiteDBHelper.CreateDB(CACHEFILEPATH, sql);
        }

        /// <summary>
        /// 获取某个模块的对应的所有缓存项
        /// </summary>
        public IList<CdlCacheItem> GetCdlCacheItems(string moduleKey)
        {
            // Returns an empty list, not null, when no registry row has this module key; the key
            // is bound as a parameter.
            CheckDbFile();

            string sql = "select * from syscdltables where modulekey=@moduleKey";
            SQLiteParameter[] parameters = new SQLiteParameter[]
                                               {
                                                   new SQLiteParameter("@moduleKey", DbType.String) {Value = moduleKey}
                                               };
            SQLiteDBHelper h = new SQLiteDBHelper(CACHEFILEPATH);
            SQLiteDataReader reader = h.ExecuteReader(sql, parameters);
            IList<CdlCacheItem> items = new List<CdlCacheItem>();
            while (reader.Read())
            {
                CdlCacheItem item = new CdlCacheItem();
                item.Id = Convert.ToInt32(reader["id"]);
                item.ModuleKey = reader["modulekey"].ToString();
                item.TableName = reader["tablename"].ToString();
                item.Comments = reader["comments"].ToString();
                item.Timestamp = (DateTime) reader["AddDate"];
                items.Add(item);
            }
            reader.Close();
            return items;
        }

        /// <summary>
        /// Returns the first matching registry row, or null when the id is not registered; the loop
        /// leaves after one row.
        /// </summary>
        public CdlCacheItem GetCdlCacheItems(int id)
        {
            CheckDbFile();

            string sql = "select * from syscdltables where id=" + id;
            SQLiteDBHelper h = new SQLiteDBHelper(CACHEFILEPATH);
            SQLiteDataReader reader = h.ExecuteReader(sql, null);
            CdlCacheItem item=null;
            while (reader.Read())
            {
                item = new CdlCacheItem();
                item.Id = Convert.ToInt32(reader["id"]);
                item.ModuleKey = reader["modulekey"].ToString();
                item.TableName = reader["tablename"].ToString();
                item.Comments = reader["comments"].ToString();
                item.Timestamp = (DateTime)reader["AddDate"];
                break;
            }
            reader.Close();
            return item;
        }

        /// <summary>
        /// Opens its own connection rather than going through SQLiteDBHelper, so that every LoadRow
        /// insert runs in one transaction and is committed at once in EndLoadRow. It does not call
        /// CheckDbFile; LoadTable has done that already.
        /// </summary>
        public void BeginLoadRow()
        {
            m_connection = new SQLiteConnection("Data Source="+CACHEFILEPATH);
            m_connection.Open();
            m_transaction = m_connection.BeginTransaction();
            m_command = new SQLiteCommand(m_connection);
        }

        /// <summary>
        /// A commit failure is logged and rethrown, and the finally block closes the connection
        /// whether the commit succeeds or throws.
        /// </summary>
        public void EndLoadRow()
        {
            try
            {
                if (m_command != null) m_command.Dispose();
                if (m_transaction != null)
                {//l模拟一次事物一起提交
                    m_transaction.Commit();
                }
            }
            catch (Exception exc)
            {
                LogHandle.Error(exc);
                throw;
            }
            finally
            {
                if (m_connection != null)
                {
                    m_connection.Close();
                    m_connection.Dispose();
                }
            }
        }

        public void LoadRow(DataRow row, string tableName)
        {
            StringBuilder sb = new StringBuilder();
            // Needed because the same command serves every row; parameters left over from an
            // earlier row would otherwise stay bound.
            m_command.Parameters.Clear();
            int index = 0;
            foreach (object o in row.ItemArray)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                string name = "@p" + index++;
                sb.Append(name);
                m_command.Parameters.AddWithValue(name, Convert.ToString(o));
            }
            string sql = "insert into " + tableName + " values(" + sb.ToString() + ")";
            m_command.CommandText = sql;
            m_command.ExecuteNonQuery();
        }

        /// <summary>
        /// Same insert as the DataRow overload but for any sequence of values, building the whole
        /// statement in one builder; an empty sequence produces "values()".
        /// </summary>
        public void LoadRow(IEnumerable<object> rowItemsArray, string tableName)
        {
            StringBuilder sb = new StringBuilder();
            m_command.Parameters.Clear();
            sb.Append("insert into ");
            sb.Append(tableName);
            sb.Append(" values(");
            bool first = true;
            int index = 0;
            foreach (object o in rowItemsArray)
            {
                if (!first)
                {
                    sb.Append(",");
                }
                else
                    first = false;
                string name = "@p" + index++;
                sb.Append(name);
                m_command.Parameters.AddWithValue(name, Convert.ToString(o));
            }
            sb.Append(")");
            m_command.CommandText = sb.ToString();
            m_command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the generated table name. For example, an empty registry gives cdltable_1, and
        /// one whose largest id is 7 gives cdltable_8.
        /// </summary>
        public string LoadTable(DataTable dt, string moduleKey, string comments)
        {
            string tableName = string.Empty;
            // The lock covers choosing the number, creating the table and registering it, so two
            // loads in this process cannot both compute the same max(id)+1.
            lock (GetType())
            {
                //增加一个缓存表
                JobProgressListener.ReportWorkProgress("正在检查缓存文件...");
                CheckDbFile();

                SQLiteDBHelper h = new SQLiteDBHelper(CACHEFILEPATH);

                JobProgressListener.ReportWorkProgress("正在创建缓存表...");
                #region 创建缓存表
                StringBuilder sb = new StringBuilder(100);
                //生成一个数据库表的可用编号
                int index = Convert.ToInt32(h.ExecuteDataTable("select ifnull(max(id),0)+1 from syscdltables", null).Rows[0][0]);
                sb.Append("CREATE TABLE ");
                //生成表名
                tableName = "cdltable_" + index;
                sb.Append(tableName);
                sb.Append("(");
                int i = 0;
                foreach (DataColumn col in dt.Columns)
                {
                    if (i > 0)
                        sb.Append(", ");
                    // Column names go into the statement as written and in DataTable order, which
                    // is also the order LoadRow binds values.
                    sb.AppendFormat("{0} {1}", col.ColumnName, GetDbTypeString(col));
                    i++;
                }
                sb.Append(")");
                h.ExecuteNonQuery(sb.ToString());
                #endregion

                #region 增加缓存信息
                // If registering fails, the error is shown in a message box, the table just
                // created is dropped so no unregistered cdltable_ is left behind, and the
                // exception is rethrown.
                try
                {
                    string insertSql = string.Format(
                        @"insert into syscdltables (ModuleKey,Comments,tableName,AddDate) values(@moduleKey,@comments,@tableName,datetime(CURRENT_TIMESTAMP,'localtime'))",
                        new object[0]);

                    SQLiteParameter[] params1 = new SQLiteParameter[]
                                                    {
                                                        new SQLiteParameter("@moduleKey",DbType.String) {Value = moduleKey},
                                                        new SQLiteParameter("@comments",DbType.String) {Value = comments},
                                                        new SQLiteParameter("@tableName",DbType.String) {Value = tableName}
                                                    };

                    h.ExecuteNonQuery(insertSql, params1);
 
                }
                catch (Exception exc)
                {
                    System.Windows.Forms.MessageBox.Show(exc.ToString());
                    h.ExecuteNonQuery("drop table " + tableName);
                    throw;
                }
                #endregion
            }
            //导入数据
            BeginLoadRow();

            JobProgressListener.ReportWorkProgress("开始保存数据...");
            int j = 0;
            foreach (DataRow row in dt.Rows)
            {
                j++;
                LoadRow(row, tableName);
                // Reports a whole percentage every 500 rows: at row 500 of 2000 the ratio 0.25 is
                // formatted with P0 as 25 percent, in the current culture's style.
                if (j%500 == 0)
                {
                    JobProgressListener.ReportWorkProgress(((float)j/(float)dt.Rows.Count).ToString("P0"));
                }
            }
            JobProgressListener.ReportWorkProgress("保存完毕...");
            EndLoadRow();

            return tableName;
        }

        /// <summary>
        /// Maps a column's .NET type to a SQLite declaration. For strings, a MaxLength of -1 (no
        /// limit) falls back to 100, giving varchar(100). Types not listed, such as DateTime or
        /// bool, also get the varchar declaration.
        /// </summary>
        private string GetDbTypeString(DataColumn col)
        {
           string type = string.Empty;
           int length = col.MaxLength > 0 ? col.MaxLength : 100;
            if (col.DataType == typeof(string))
            {
                type = "varchar(" + length + ")";
            }
            else if (col.DataType == typeof(double) || col.DataType==typeof(float) || col.DataType==typeof(decimal))
            {
                type = "float";
            }
            else if (col.DataType == typeof(int) || col.DataType==typeof(uint) || col.DataType==typeof(long))
            {
                type = "integer";
            }
            else
            {
                type = "varchar(" + length + ")";
            }
            return type;
        }

        /// <summary>
        /// Drops every table registered under the module key, one item at a time.
        /// </summary>
        public void RemoveCdlTables(string moduleKey)
        {
            RemoveCdlTables(GetCdlCacheItems(moduleKey));
        }

        public void RemoveCdlTables(IList<CdlCacheItem> items)
        {
            foreach (CdlCacheItem item in items )
            {
                RemoveCdlTables(item);
            }
        }

        /// <summary>
        /// Drops the table and deletes its registry row in one batch; a null item is ignored.
        /// </summary>
        public void RemoveCdlTables(CdlCacheItem item)
        {
            if (item == null)
                return;
            CheckDbFile();
            
            string sql = "drop table " + item.TableName + "; delete from SYSCDLTABLES where id=" + item.Id;
            SQLiteDBHelper h = new SQLiteDBHelper(CACHEFILEPATH);
            h.ExecuteNonQuery(sql, null);
        }

        public void RemoveCdlTables(int id)
        {
            // An unregistered id yields null from the lookup, which the item overload ignores.
            RemoveCdlTables(GetCdlCacheItems(id));
        }

        public DataTable QueryCdlTables(CdlCacheItem item)
        {
            // Returns null for a null item; it does not call CheckDbFile, so the table must
            // already exist.
            if (item == null)
                return null;
            SQLiteDBHelper h = new SQLiteDBHelper(CACHEFILEPATH);
            string sql = "select * from " + item.TableName;
            return h.ExecuteDataTable(sql,null);
        }

        /// <summary>
        /// Gives back the open reader, which the caller must close.
        /// </summary>
        public DbDataReader QueryCdlTableReader(CdlCacheItem item)
        {
            if (item == null)
                return null;
            SQLiteDBHelper h = new SQLiteDBHelper(CACHEFILEPATH);
            string sql = "select * from " + item.TableName;
            return h.ExecuteReader(sql,null);
        }

        /// <summary>
        /// Runs the given SQL text against the cache file as it stands.
        /// </summary>
        public DataTable QueryCdlTables(string sql)
        {
            SQLiteDBHelper h = new SQLiteDBHelper(CACHEFILEPATH);
            return h.ExecuteDataTable(sql, null);
        }

        /// <summary>
        /// 清除全部缓存表
        /// </summary>
        public void RemoveAllTables()
        {
            // Deleting the file removes every cached table and the registry at once; CheckDbFile
            // then recreates an empty registry.
            FileInfo fi = new FileInfo(CACHEFILEPATH);
            if (fi.Exists)
            {
                fi.Delete();
            }
            CheckDbFile();
        }

        private IJobProgressListener _progressListener;

        /// <summary>
        /// When nothing has been assigned, each read asks the service locator again rather than
        /// storing the result.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }
    }

    /// <summary>
    /// One registry row: its ID, module key, comments, cache table name and the local time it was
    /// added.
    /// </summary>
    public class CdlCacheItem
    {
        private int m_id;

        private string m_moduleKey;

        private string m_comments;

        private string m_tableName; 

        private DateTime m_timestamp;

        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string ModuleKey
        {
            get { return m_moduleKey; }
            set { m_moduleKey = value; }
        }

        public string Comments
        {
            get { return m_comments; }
            set { m_comments = value; }
        }

        public string TableName
        {
            get { return m_tableName; }
            set { m_tableName = value; }
        }

        public DateTime Timestamp
        {
            get { return m_timestamp; }
            set { m_timestamp = value; }
        }
    }
}
