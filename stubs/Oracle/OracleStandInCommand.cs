// Stand-in for the Oracle server: a SQLite command whose text is turned from the Oracle dialect
// into SQLite's (OracleSql.Rewrite) just before it runs.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace RNOP.Stubs.Oracle
{
    public sealed class OracleStandInCommand : DbCommand
    {
        private readonly SQLiteCommand inner;
        private OracleStandInConnection connection;

        public OracleStandInCommand(SQLiteCommand inner)
        {
            this.inner = inner;
        }

        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (OracleStandInConnection)value;
                inner.Connection = connection == null ? null : connection.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (SQLiteTransaction)value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            Prepare();
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            Prepare();
            return inner.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Prepare();
            return inner.ExecuteReader(behavior);
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        /// <summary>
        /// Only hands the dialect-rewritten text to the SQLite command, and each Execute method
        /// calls it again first. A provider's Prepare normally builds a compiled statement on the
        /// data source, which this stub does not do.
        /// </summary>
        public override void Prepare()
        {
            inner.CommandText = OracleSql.Rewrite(CommandText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
