/*
 * Runs SQL against one database whose provider and connection string sit in static fields set by
 * Configure, so the shared Instance and every instance from Create use the same database, and
 * Configure must run first. Each query or command method opens and disposes its own connection,
 * except GetDataReader, whose connection lives until its reader closes. Load merges results into
 * DataTables, adding columns for missing or repeated names. The temp-table methods copy rows into
 * newly named tables in one transaction and track the names per instance until
 * DeleteMiddleTempTable drops them; the rest only build SQL text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.DAL;

namespace RNOP.UIDS.DAL.Share
{
    /// <summary>
    /// 数据库访问帮助类：执行SQL、保存中间临时表、生成数据库相关的SQL片段。
    /// 数据库的提供程序和连接串由程序启动时通过Configure设置。
    /// </summary>
    public class AdoNetHelper : IDbSqlHelper
    {
        /// <summary>
        /// Shared by GetDateExpression and GetDateTimeExpression; the invariant culture keeps the
        /// separators fixed whatever the thread's culture.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        private static readonly AdoNetHelper instance = new AdoNetHelper();
        /// <summary>
        /// Static, so Configure affects the singleton and every instance from Create alike; it
        /// stays null until Configure runs, which OpenConnection checks.
        /// </summary>
        private static DbProviderFactory factory;
        private static string connectionString;

        public static AdoNetHelper Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gives an instance with its own tmpTableNames list while still using the static
        /// connection settings.
        /// </summary>
        public static AdoNetHelper Create()
        {
            return new AdoNetHelper();
        }

        /// <summary>
        /// 设置数据库的提供程序和连接串
        /// </summary>
        public static void Configure(DbProviderFactory providerFactory, string connection)
        {
            factory = providerFactory;
            connectionString = connection;
        }

        /// <summary>
        /// 打开一个新连接，由调用者关闭
        /// </summary>
        private DbConnection OpenConnection()
        {
            // Only the factory is checked here; the connection string is used as set, and any
            // problem with it shows up when Open runs.
            if (factory == null)
                throw new InvalidOperationException("数据库连接未配置");
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }

        private static DbCommand CreateCommand(DbConnection connection, string sql)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            return command;
        }

        private static DbCommand CreateCommand(DbConnection connection, string sql, DbParameter[] parameters)
        {
            DbCommand command = CreateCommand(connection, sql);
            foreach (DbParameter source in parameters)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = source.ParameterName;
                // Only name and value are copied into a parameter made by this connection's
                // provider, so settings such as DbType or Direction on the source are not carried
                // over; a null value becomes DBNull.Value, which providers need for SQL NULL.
                parameter.Value = source.Value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        #region 执行SQL

        /// <summary>
        /// 执行查询，把结果行加到表中；表中没有的列按结果的类型添加
        /// </summary>
        public void Fill(string sql, DataTable table)
        {
            // The using blocks dispose the reader, then the command, then the connection, so the
            // connection is released as soon as the rows are loaded.
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = CreateCommand(connection, sql))
            using (DbDataReader reader = command.ExecuteReader())
            {
                Load(reader, table);
            }
        }

        /// <summary>
        /// 执行带参数的查询，参数按名称和值传给数据库
        /// </summary>
        public void Fill(string sql, DataTable table, DbParameter[] parameters)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = CreateCommand(connection, sql, parameters))
            using (DbDataReader reader = command.ExecuteReader())
            {
                Load(reader, table);
            }
        }

        public DataTable QueryDataTable(string sql)
        {
            DataTable table = new DataTable();
            Fill(sql, table);
            return table;
        }

        public DataTable QueryDataTable(string sql, IJobProgressListener listener)
        {
            DataTable table = QueryDataTable(sql);
            // Reports the row count once, after the whole table has been read; listener must not
            // be null.
            listener.ReportWorkProgress(table.Rows.Count, "已读取记录");
            return table;
        }

        public int DoExecute(string sql)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = CreateCommand(connection, sql))
            {
                return command.ExecuteNonQuery();
            }
        }

        public int DoExecute(string sql, DbParameter[] parameters)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(string sql)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = CreateCommand(connection, sql))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// 执行查询返回读取器，读取器关闭时连接随之关闭
        /// </summary>
        public DbDataReader GetDataReader(string sql)
        {
            DbConnection connection = OpenConnection();
            // CommandBehavior.CloseConnection ties the connection's lifetime to the reader, since
            // nothing here closes it; the caller must dispose the reader.
            return CreateCommand(connection, sql).ExecuteReader(CommandBehavior.CloseConnection);
        }

        public DateTime GetDatabaseDateTime()
        {
            // The invariant culture matters only if the provider returns the value as text; a
            // DateTime result passes through unchanged.
            return Convert.ToDateTime(ExecuteScalar("select sysdate"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 表中主键列的下一个可用值（最大值加1）
        /// </summary>
        public int MaxPrimaryValue(string tableName, string columnName)
        {
            object max = ExecuteScalar(string.Format("select max({0}) from {1}", columnName.Trim(), tableName.Trim()));
            // An empty table makes max return DBNull, so the first key is 1; a maximum of 41 gives
            // 42. Table and column names are spliced into the SQL after trimming.
            return max == null || max is DBNull ? 1 : Convert.ToInt32(max) + 1;
        }

        private static void Load(IDataReader reader, DataTable table)
        {
            int[] ordinals = new int[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                DataColumn column = table.Columns[name];
                // A new column is added when the table lacks the name or when an earlier reader
                // column already claimed that table column, as happens when a result repeats a
                // name.
                if (column == null || ordinals.Take(i).Contains(column.Ordinal))
                {
                    string unique = name;
                    // Appends 1, 2 and so on until the name is free: a second oid column in the
                    // result becomes oid1, or oid2 if oid1 is already taken.
                    for (int n = 1; table.Columns.Contains(unique); n++)
                        unique = name + n;
                    column = table.Columns.Add(unique, ColumnType(reader, i));
                }
                ordinals[i] = column.Ordinal;
            }
            // Suspends notifications, index upkeep and constraint checks while rows load;
            // EndLoadData turns them back on and can throw if a loaded row breaks a constraint.
            table.BeginLoadData();
            while (reader.Read())
            {
                // Sized to the whole table, so table columns the result does not supply stay null
                // in the array; ordinals routes each reader value to its column.
                object[] values = new object[table.Columns.Count];
                for (int i = 0; i < ordinals.Length; i++)
                    values[ordinals[i]] = reader.GetValue(i);
                // With acceptChanges true each row ends up Unchanged; if the table has a primary
                // key, a row with a matching key is updated instead of a new one being added.
                table.LoadDataRow(values, true);
            }
            table.EndLoadData();
        }

        /// <summary>
        /// 结果列的类型；表达式列（没有声明类型）的数值按浮点数处理
        /// </summary>
        private static Type ColumnType(IDataReader reader, int i)
        {
            Type type = reader.GetFieldType(i);
            // A field with no declared type name, or one typed object, gets an object column
            // unless the provider reports string, so values keep their own runtime types.
            if (string.IsNullOrEmpty(reader.GetDataTypeName(i)) || type == typeof(object))
                return type == typeof(string) ? type : typeof(object);
            return type;
        }

        #endregion

        #region 中间临时表

        /// <summary>本实例建立、尚未删除的临时表名</summary>
        public readonly List<string> tmpTableNames = new List<string>();

        /// <summary>
        /// 把表的全部列保存到新建的临时表，返回临时表名
        /// </summary>
        public string SaveMiddleTempTable(DataTable table)
        {
            // Column order follows the DataTable, so the temp table's columns match it one to one.
            return SaveMiddleTempTable(table, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
        }

        /// <summary>
        /// 把表的指定列保存到新建的临时表，返回临时表名
        /// </summary>
        public string SaveMiddleTempTable(DataTable table, params string[] columns)
        {
            string name = NewTempTableName(table.TableName);
            // Each listed name must exist in the table, or the lookup returns null and this
            // throws; the names are also used verbatim as SQL column names.
            Type[] types = columns.Select(c => table.Columns[c].DataType).ToArray();
            // Projected lazily; rows are read only while CreateTempTable inserts them inside its
            // transaction.
            IEnumerable<object[]> rows = table.Rows.Cast<DataRow>().Select(r => columns.Select(c => r[c]).ToArray());
            CreateTempTable(name, columns, types, rows);
            return name;
        }

        /// <summary>
        /// 把一组值保存到新建的临时表的oid列中，返回临时表名；nameHint是表名的提示
        /// </summary>
        public string SaveMiddleTempTable<T>(IEnumerable<T> values, string nameHint)
        {
            // Uses the column name oid, so callers joining against the result join on oid.
            return SaveMiddleTempTable(values, "oid", nameHint);
        }

        /// <summary>
        /// 把一组值保存到新建的临时表的指定列中，返回临时表名
        /// </summary>
        public string SaveMiddleTempTable<T>(IEnumerable<T> values, string column, string nameHint)
        {
            string name = NewTempTableName(nameHint);
            // The SQL column type comes from T through SqlType, so int gives INTEGER and string
            // gives TEXT; values are enumerated during the insert.
            CreateTempTable(name, new[] { column }, new[] { typeof(T) }, values.Select(v => new object[] { v }));
            return name;
        }

        /// <summary>
        /// 删除临时表；可以是逗号分隔的多个表名，不存在的表忽略
        /// </summary>
        public bool DeleteMiddleTempTable(string tableNames)
        {
            // Names are split on commas and trimmed, and blanks are skipped: "tmp_a, ,tmp_b" drops
            // tmp_a and tmp_b with one statement each, then removes them from the list whether or
            // not this instance created them.
            foreach (string name in tableNames.Split(','))
                if (name.Trim().Length > 0)
                {
                    DoExecute("drop table if exists " + name.Trim());
                    tmpTableNames.Remove(name.Trim());
                }
            // Always true; a failing drop throws instead and leaves later names untouched.
            return true;
        }

        private static string NewTempTableName(string hint)
        {
            // Keeping only ASCII letters, digits and underscore lets the name be concatenated into
            // SQL unquoted: the hint "Cell-List 1" becomes CellList1.
            string clean = Regex.Replace(hint ?? string.Empty, @"[^A-Za-z0-9_]", string.Empty);
            // A null or fully stripped hint gives tmp_ plus 12 hex characters from a new GUID;
            // otherwise the result is tmp_CellList1_ plus those 12 characters.
            return "tmp_" + (clean.Length > 0 ? clean + "_" : string.Empty) + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        private void CreateTempTable(string name, string[] columns, Type[] types, IEnumerable<object[]> rows)
        {
            StringBuilder create = new StringBuilder("create table " + name + " (");
            for (int i = 0; i < columns.Length; i++)
                create.Append(i == 0 ? "" : ", ").Append(columns[i]).Append(' ').Append(SqlType(types[i]));
            create.Append(')');
            // Positional parameters @p0, @p1 and so on follow the column order, so every row array
            // must list its values in the same order as columns.
            string insert = string.Format("insert into {0} values ({1})", name,
                string.Join(", ", columns.Select((c, i) => "@p" + i)));
            // The create and all inserts share one connection and transaction; if anything throws
            // before Commit, disposing the transaction rolls back what was not committed.
            using (DbConnection connection = OpenConnection())
            using (DbTransaction transaction = connection.BeginTransaction())
            {
                using (DbCommand command = CreateCommand(connection, create.ToString()))
                {
                    command.Transaction = transaction;
                    command.ExecuteNonQuery();
                }
                using (DbCommand command = CreateCommand(connection, insert))
                {
                    command.Transaction = transaction;
                    for (int i = 0; i < columns.Length; i++)
                    {
                        DbParameter parameter = command.CreateParameter();
                        parameter.ParameterName = "@p" + i;
                        command.Parameters.Add(parameter);
                    }
                    // One command and its parameter set are reused for every row, with only the
                    // values changing; a null cell is stored as DBNull.Value.
                    foreach (object[] row in rows)
                    {
                        for (int i = 0; i < row.Length; i++)
                            command.Parameters[i].Value = row[i] ?? DBNull.Value;
                        command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
            // Recorded only after the commit, so a failed save leaves no name in the list for
            // DeleteMiddleTempTable.
            tmpTableNames.Add(name);
        }

        private static string SqlType(Type type)
        {
            // Nullable types map like their underlying type: int? gives INTEGER and DateTime?
            // gives DATETIME.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(DateTime))
                return "DATETIME";
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                return "REAL";
            // decimal is not primitive, hence its explicit check above; bool, byte, int, long and
            // the other primitives except char become INTEGER, and everything else, including
            // string, char and Guid, becomes TEXT.
            if (type.IsPrimitive && type != typeof(char))
                return "INTEGER";
            return "TEXT";
        }

        #endregion

        #region SQL片段

        /// <summary>日期（零点）的SQL表达式</summary>
        public string GetDateExpression(DateTime date)
        {
            // date.Date drops the time of day, so any time on a given day yields that day's
            // 00:00:00 in single quotes.
            return "'" + date.Date.ToString(DateTimeFormat, CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>日期时间的SQL表达式</summary>
        public string GetDateTimeExpression(DateTime dateTime)
        {
            return "'" + dateTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>日期和整点的SQL表达式</summary>
        public string GetDateAndHourExpression(DateTime dateTime)
        {
            // Minutes and seconds become zeros: 14:37:05 gives 14:00:00 on the same day.
            return "'" + dateTime.ToString("yyyy-MM-dd HH:00:00", CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>把日期文本转为日期的SQL表达式</summary>
        public string GetDateToStringExpression(string value)
        {
            // Single quotes are doubled so the text stays one literal; no format argument is
            // passed, so the database's default date format applies.
            return "to_date('" + value.Replace("'", "''") + "')";
        }

        /// <summary>取模的SQL表达式</summary>
        public string GetModFuncExpression(string value, string divisor)
        {
            return string.Format("mod({0},{1})", value, divisor);
        }

        /// <summary>取子串的SQL表达式，start从0开始</summary>
        public string GetSubStringFuncExpression(string value, string start, string length)
        {
            // Adds 1 because substr counts from 1: a start of "0" and a length of "3" give
            // substr(x,0+1,3), the first three characters.
            return string.Format("substr({0},{1}+1,{2})", value, start, length);
        }

        /// <summary>空值替换函数的名称</summary>
        public string GetIsNull()
        {
            // Only the function name is returned; callers append the argument list themselves.
            return "nvl";
        }

        /// <summary>转为浮点数的SQL表达式</summary>
        public string GetFloatExpression(string value)
        {
            return "cast(" + value + " as real)";
        }

        #endregion
    }
}
