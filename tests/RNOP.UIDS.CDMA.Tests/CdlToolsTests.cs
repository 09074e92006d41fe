/*
 * Exercises three record tools through Program.Call and the ServiceLocator. The first is the short
 * message query of one call type, by city or by cell. The second is the record cache, which loads
 * a tab-separated file into a table and then lists, queries and removes it by module. The third is
 * the pair of code-to-name translators, chosen by code prefix. Each test sets up its own rows
 * after TestDatabase.Create, and the cache test also writes a temporary file and checks a cache
 * file under the working directory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using RNOP.Framework;
using RNOP.UIDS.BLL.Share;
using RNOP.UIDS.CDMA.BLL.GIS.Cache;
using RNOP.UIDS.CDMA.Host;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class CdlToolsTests
    {
        private static string[] Column(DataTable table, string name)
        {
            // Every cell goes through plain Convert.ToString, since no dates are compared in these
            // tests.
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[name])).ToArray();
        }

        [Fact]
        public void ShortMessagesOfACallTypeByCityOrByCell()
        {
            TestDatabase.Create();
            TestDatabase.Execute(
                "insert into cdl_cfg_table_citymapping values (1,1)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc) values ('S1','天河1',1,'B1','BSC1'),('S2','天河2',1,'B1','BSC1'),('S3','越秀1',1,'B2','BSC2')",
                "create table cdl_raw_1x_1_hwv6 (call_start_time datetime, s_hour integer, city_id integer, init_bsc_oid text," +
                " init_site_oid text, init_sector_oid text, init_carr_oid text, init_carr_freq integer, service_type integer," +
                " call_type integer, cur_subscriber_number text)",
                "insert into cdl_raw_1x_1_hwv6 values ('2010-06-01 09:05:00',9,1,'BSC1','B1','S1','S1-1',283,1,3,'133001')," +
                "('2010-06-01 10:15:00',10,1,'BSC1','B1','S1','S1-1',283,1,1,'133002'),('2010-06-01 11:15:00',11,1,'BSC1','B1','S2','S2-2',201,1,3,'133003')," +
                "('2010-06-02 09:30:00',9,1,'BSC2','B2','S3','S3-1',283,1,3,'133004'),('2010-06-05 09:30:00',9,1,'BSC2','B2','S3','S3-1',283,1,3,'133005')");
            // Every call uses city 1, vendor 1 version 6 and 2010-06-01 to 06-03, so the 06-05
            // record never appears. Only the filter and the call type change between calls.
            Func<string, string, DataTable> query = (filter, callType) => (DataTable)Program.Call("IShortMsgAlys", "QueryShortMsg",
                new[] { "1", "1", "6", "StartDate=2010-06-01;EndDate=2010-06-03", filter, "1", callType });

            DataTable records = query("CityID=1", "3");
            // Call type 3 within the range matches S1 at 09:05, S2 at 11:15 and S3 on 06-02, and
            // each row carries its carrier oid.
            Assert.Equal(new[] { "S1", "S2", "S3" }, Column(records, "init_sector_oid"));
            Assert.Equal(new[] { "S1-1", "S2-2", "S3-1" }, Column(records, "init_carr_oid"));
            // Only the S1 record of 10:15 has call type 1.
            Assert.Equal(new[] { "S1" }, Column(query("CityID=1", "1"), "init_sector_oid"));
            // cells without a city: through a temporary table of the cells
            Assert.Equal(new[] { "S2", "S3" }, Column(query("CellOid=S2,S3", "3"), "init_sector_oid"));
        }

        [Fact]
        public void CachedRecordTablesAreListedQueriedAndRemovedByModule()
        {
            TestDatabase.Create();
            ICdlCacheController cache = ServiceLocator.GetInstance<ICdlCacheController>();
            // Earlier tables are cleared so that the listing below holds exactly the table loaded
            // here, which lets Single() succeed.
            cache.RemoveAllTables();
            string file = Path.GetTempFileName();
            // The file has a first line naming the record kind, then a tab-separated header of
            // column names, then one line per record.
            File.WriteAllLines(file, new[] { "# DTCdlQuery", "init_sector_oid\tcall_len", "S1\t12.5", "S2\t30.0" });
            // LoadTable returns the name of the table it creates. Its third argument comes back as
            // that item's Comments.
            string table = (string)Program.Call("ICdlCacheController", "LoadTable", new[] { file, "NetCovering", "2010-06-01" });
            Assert.True(File.Exists(Path.Combine(Environment.CurrentDirectory, "data", "cache", "cdlcache")));

            IList<CdlCacheItem> items = (IList<CdlCacheItem>)Program.Call("ICdlCacheController", "GetCdlCacheItems", new[] { "NetCovering" });
            Assert.Equal(table, items.Single().TableName);
            Assert.Equal("2010-06-01", items[0].Comments);
            DataTable cached = (DataTable)Program.Call("ICdlCacheController", "QueryCdlTables", new[] { "select * from " + table + " order by call_len desc" });
            // Ordered by call_len descending, 30.0 (S2) comes before 12.5 (S1).
            Assert.Equal(new[] { "S2", "S1" }, Column(cached, "init_sector_oid"));

            Program.Call("ICdlCacheController", "RemoveCdlTables", new[] { "NetCovering" });
            Assert.Empty((IList<CdlCacheItem>)Program.Call("ICdlCacheController", "GetCdlCacheItems", new[] { "NetCovering" }));
            // After removal the table itself is gone, so a query on it throws rather than
            // returning no rows.
            Assert.ThrowsAny<Exception>(() => cache.QueryCdlTables("select * from " + table));
        }

        [Fact]
        public void CodesTranslateToNamesByPrefix()
        {
            TestDatabase.Create();
            TestDatabase.Execute("insert into plat_pm_counter_def (counter_id, vendor_id, version_id, en_name, lc_name, field_ind, counter_type, is_valid)" +
                " values ('MC0060400000099', 1, 6, 'Call Attempts', '呼叫尝试次数', 1, 1, 1)");

            // The translator is chosen by the prefix of the codes it serves: ML here, MC below.
            ICodeNameTranslator cdl = ServiceLocator.GetInstance<ICodeNameTranslator>("ML");
            Assert.Equal("起始载频", cdl.GetLcName("ML0060000800201"));
            Assert.Equal("ML0060000800201", cdl.GetEnName("ML0060000800201"));   // no English name: the code
            // A code the translator does not know comes back unchanged as its local name.
            Assert.Equal("XX", cdl.GetLcName("XX"));

            ICodeNameTranslator perf = ServiceLocator.GetInstance<ICodeNameTranslator>("MC");
            // Both MC names come from the plat_pm_counter_def row inserted above.
            Assert.Equal("Call Attempts", perf.GetEnName("MC0060400000099"));
            // Called by class name instead of through the locator, it gives the same local name as
            // the MC translator.
            Assert.Equal("呼叫尝试次数", Program.Call("PerfCodeNameTranslator", "GetLcName", new[] { "MC0060400000099" }));
        }
    }
}
