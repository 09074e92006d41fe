/*
 * Runs statements against a SQLite database file. Each call opens its own connection. Non-queries
 * and table queries dispose it before returning, while ExecuteReader leaves it open for the
 * returned reader to close. CreateCommand attaches optional parameters to every command. CreateDB
 * creates the file and then runs the schema text through the same non-query path.
 */
using System.Data;
using System.Data.SQLite;

namespace RNOP.Framework
{
    /// <summary>
    /// 本地SQLite数据库文件的访问：建库、执行语句、查询
    /// </summary>
    public class SQLiteDBHelper
    {
        private readonly string connectionString;

        /// <param name="dbPath">数据库文件路径</param>
        public SQLiteDBHelper(string dbPath)
        {
            // Only Data Source is set, so the provider's defaults apply to every other connection
            // setting.
            connectionString = "Data Source=" + dbPath;
        }

        /// <summary>
        /// 新建数据库文件（已有的被清空）并执行建表语句
        /// </summary>
        /// <param name="dbPath">数据库文件路径</param>
        /// <param name="sql">建表语句</param>
        public static void CreateDB(string dbPath, string sql)
        {
            SQLiteConnection.CreateFile(dbPath);
            // The schema runs on a fresh connection once the file exists.
            new SQLiteDBHelper(dbPath).ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 执行语句（可以是分号分隔的多条），返回影响的行数
        /// </summary>
        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, null);
        }

        /// <summary>
        /// 执行带参数的语句，返回影响的行数；parameters为null表示没有参数
        /// </summary>
        public int ExecuteNonQuery(string sql, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand command = CreateCommand(connection, sql, parameters))
            {
                // The using blocks dispose the command and then the connection, even if execution
                // throws.
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 查询，返回读取器；关闭读取器时关闭连接。parameters为null表示没有参数
        /// </summary>
        public SQLiteDataReader ExecuteReader(string sql, SQLiteParameter[] parameters)
        {
            // There is no using here because the connection must stay open after returning.
            // CommandBehavior.CloseConnection closes it when the caller closes or disposes the
            // reader, so callers must do one of these or the connection stays open.
            SQLiteConnection connection = new SQLiteConnection(connectionString);
            SQLiteCommand command = CreateCommand(connection, sql, parameters);
            connection.Open();
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// 查询，返回结果表。parameters为null表示没有参数
        /// </summary>
        public DataTable ExecuteDataTable(string sql, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand command = CreateCommand(connection, sql, parameters))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
            {
                DataTable table = new DataTable();
                // Fill opens a closed connection itself and closes it afterwards, so no explicit
                // Open is needed.
                adapter.Fill(table);
                return table;
            }
        }

        private static SQLiteCommand CreateCommand(SQLiteConnection connection, string sql, SQLiteParameter[] parameters)
        {
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            // A null array means no parameters, matching the public overloads.
            if (parameters != null)
                command.Parameters.AddRange(parameters);
            return command;
        }
    }
}
