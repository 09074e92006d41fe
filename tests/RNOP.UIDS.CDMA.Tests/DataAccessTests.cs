/*
 * Runs the data access layer against the test database. AdoNetHelper must turn value lists and
 * DataTables into real tables that can be joined in SQL and later dropped. An IDatabase taken from
 * ServiceLocator must fill the table its CreateDataTable factory makes, with each value typed by
 * its column.
 */
using System;
using System.Data;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class DataAccessTests
    {
        [Fact]
        public void TempTablesAreRealTablesUntilDeleted()
        {
            TestDatabase.Create();
            TestDatabase.Execute("create table ne_sector (oid text, lc_name text)",
                "insert into ne_sector values ('S1','一'),('S2','二'),('S3','三')");
            AdoNetHelper helper = AdoNetHelper.Instance;
            // Returns the name of the generated table, and the values go into its tmp_oid column,
            // so the name is spliced into later SQL as a table.
            string cells = helper.SaveMiddleTempTable(new[] { "S1", "S3" }, "tmp_oid", "sector");
            DataTable table = new DataTable();
            table.Columns.Add("oid");
            table.Rows.Add("S2");
            string others = helper.SaveMiddleTempTable(table);

            DataTable joined = helper.QueryDataTable("select a.lc_name from ne_sector a, " + cells + " b where a.oid=b.tmp_oid order by a.oid");
            Assert.Equal(new object[] { "一", "三" }, new[] { joined.Rows[0][0], joined.Rows[1][0] });
            Assert.Equal(1, helper.QueryDataTable("select * from " + others).Rows.Count);

            // Takes a comma-separated list of names. The empty entry and a name that was never
            // created must not stop the other tables from being dropped.
            helper.DeleteMiddleTempTable("," + cells + "," + others + ",tmp_never_made");
            // Checking sqlite_master shows the tables really existed and are now gone. SQLite
            // returns count(*) as a 64-bit integer, hence 0L.
            Assert.Equal(0L, helper.ExecuteScalar("select count(*) from sqlite_master where name in ('" + cells + "','" + others + "')"));
        }

        [Fact]
        public void DatabaseFillsTheTableItIsGivenAndKeepsColumnTypes()
        {
            TestDatabase.Create();
            TestDatabase.Execute("create table t (id integer, name text, value real, time_stamp datetime)",
                "insert into t values (1,'a',1.5,'2010-06-01 08:00:00'),(2,'b',null,'2010-06-02 09:00:00')");
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            // Each call gives a new instance, so setting CreateDataTable here affects only this
            // one.
            Assert.NotSame(db, ServiceLocator.GetInstance<IDatabase>());
            db.CreateDataTable = MDataTable.CreateMDataTable;

            MDataTable dt = (MDataTable)db.ExecuteDataTable("select id, name, value, time_stamp, value*2 as twice from t order by id");
            Assert.Equal(new DateTime(2010, 6, 1, 8, 0, 0), dt.Rows[0]["time_stamp"]);
            Assert.Equal(1.5, dt.Rows[0]["value"]);
            Assert.Equal(3.0, Convert.ToDouble(dt.Rows[0]["twice"]));
            Assert.Equal(DBNull.Value, dt.Rows[1]["value"]);
            // With ids 1 and 2 the result is one above the current maximum, and the trailing
            // spaces in the names do not change it.
            Assert.Equal(3, db.MaxPrimaryValue("t ", "id "));
            // Only the 08:00 row of the first day lies before the date expression, so exactly one
            // row is deleted.
            Assert.Equal(1, db.ExecuteNonQuery("delete from t where time_stamp < " + db.SqlHelper.GetDateExpression(new DateTime(2010, 6, 2))));
        }
    }
}
