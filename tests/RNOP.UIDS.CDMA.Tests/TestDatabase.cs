using System;
using System.IO;
using RNOP.Stubs.Oracle;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.DAL.Share;
using Xunit;

// the service locator and the database connection are static: run the tests one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// Starts the program as Main does, on a new temporary database created from schema.sql and seed.sql.
    /// </summary>
    public static class TestDatabase
    {
        /// <summary>
        /// Program.Start runs before the database is opened, as in Main.
        /// </summary>
        public static void Create()
        {
            Program.Start();
            // A unique file name gives each call an empty database.
            string file = Path.Combine(Path.GetTempPath(), "rnop-test-" + Guid.NewGuid().ToString("N") + ".db");
            Program.OpenDatabase(OracleStandInFactory.Instance, "Data Source=" + file);
        }

        public static void Execute(params string[] statements)
        {
            foreach (string sql in statements)
                AdoNetHelper.Instance.DoExecute(sql);
        }
    }
}
