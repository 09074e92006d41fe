// Stand-in for the MySQLDriverCS driver (not on a package registry): the classes the code calls, handing on to the
// MySqlConnector package. Nothing in the program reaches them; they connect only where a caller opens a connection.
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace MySQLDriverCS
{
    /// <summary>连接串：主机、库、用户、密码、端口</summary>
    public class MySQLConnectionString
    {
        public MySQLConnectionString(string host, string database, string user, string password, uint port)
        {
            AsString = new MySqlConnectionStringBuilder
            {
                Server = host, Database = database, UserID = user, Password = password, Port = port
            }.ConnectionString;
        }

        public string AsString { get; private set; }
    }

    /// <summary>MySQL连接</summary>
    public class MySQLConnection
    {
        internal readonly MySqlConnection Inner;

        public MySQLConnection(string connectionString)
        {
            Inner = new MySqlConnection(connectionString);
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }
    }

    /// <summary>MySQL命令</summary>
    public class MySQLCommand
    {
        private readonly MySqlCommand inner;

        public MySQLCommand(string sql, MySQLConnection connection)
        {
            inner = new MySqlCommand(sql, connection.Inner);
        }

        /// <summary>每次从服务器取的行数（提示，读取方式不变）</summary>
        public uint FetchSize { get; set; }

        public CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }

        public DbDataReader ExecuteReader()
        {
            return inner.ExecuteReader();
        }
    }
}
