// Stand-in for the Oracle server of the production system: an ADO.NET provider over an
// in-process SQLite database (System.Data.SQLite) that speaks the Oracle SQL the program uses.
using System.Data.Common;
using System.Data.SQLite;

namespace RNOP.Stubs.Oracle
{
    /// <summary>
    /// Provider factory registered in the exe's App.config under &lt;system.data&gt;.
    /// </summary>
    public sealed class OracleStandInFactory : DbProviderFactory
    {
        public static readonly OracleStandInFactory Instance = new OracleStandInFactory();

        public override DbConnection CreateConnection()
        {
            return new OracleStandInConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new OracleStandInCommand(new SQLiteCommand());
        }

        public override DbParameter CreateParameter()
        {
            return new SQLiteParameter();
        }
    }
}
