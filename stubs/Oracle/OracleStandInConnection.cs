// Stand-in for the Oracle server: a connection to a SQLite database file (or :memory:) with the
// Oracle functions of OracleFunctions registered.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace RNOP.Stubs.Oracle
{
    public sealed class OracleStandInConnection : DbConnection
    {
        private readonly SQLiteConnection inner = new SQLiteConnection();

        static OracleStandInConnection()
        {
            OracleFunctions.Register();
        }

        public override string ConnectionString
        {
            get { return inner.ConnectionString; }
            set { inner.ConnectionString = value; }
        }

        public override string Database { get { return inner.Database; } }

        public override string DataSource { get { return inner.DataSource; } }

        /// <summary>
        /// This reports the version of the SQLite engine underneath, unlike an Oracle connection,
        /// which reports the Oracle server's version.
        /// </summary>
        public override string ServerVersion { get { return inner.ServerVersion; } }

        public override ConnectionState State { get { return inner.State; } }

        public override void ChangeDatabase(string databaseName)
        {
            inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            inner.Open();
        }

        public override void Close()
        {
            inner.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OracleStandInCommand(inner.CreateCommand()) { Connection = this };
        }

        internal SQLiteConnection Inner { get { return inner; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
