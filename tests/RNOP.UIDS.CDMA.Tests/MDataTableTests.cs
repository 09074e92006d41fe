/*
 * Checks MDataTable's query helpers against a five-row table built fresh in each fact by Cells:
 * sorting, filtering, top-N, single-row selection and group-by aggregation. Oids flattens a result
 * to its oid column, so row order can be compared as a plain array. The assertions also require
 * that derived tables keep the source's Tag and column captions and leave the source's rows in
 * place.
 */
using System;
using System.Data;
using System.Linq;
using RNOP.UIDS.CustomObjects;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class MDataTableTests
    {
        // oid, bsc, cfc, drops (话务统计的样子)
        private static MDataTable Cells()
        {
            // b1 holds c1, c3 and c5; b2 holds c2 and c4. The DBNull drops on c4 is what the sort,
            // filter and aggregate assertions use to show where nulls go and that they are
            // skipped.
            MDataTable table = new MDataTable("perf");
            table.Columns.Add("oid", typeof(string));
            table.Columns.Add("bsc", typeof(string));
            table.Columns.Add("cfc", typeof(int));
            // Only drops gets a caption, so the assertions can see it carried into Sort and
            // SelectGroupByInto results.
            table.Columns.Add("drops", typeof(double)).Caption = "掉话次数";
            table.Rows.Add("c1", "b1", 1, 5.0);
            table.Rows.Add("c2", "b2", 2, 9.0);
            table.Rows.Add("c3", "b1", 1, 7.0);
            table.Rows.Add("c4", "b2", 1, DBNull.Value);
            table.Rows.Add("c5", "b1", 2, 1.5);
            // The Tag is checked later on the sorted copy, which shows derived tables take it
            // over.
            table.Tag = "结果";
            return table;
        }

        private static string[] Oids(DataTable table)
        {
            // The string cast works because every fixture row has a string oid.
            return table.Rows.Cast<DataRow>().Select(r => (string)r["oid"]).ToArray();
        }

        [Fact]
        public void SortAndFilterReturnNewTablesAndKeepTheSource()
        {
            MDataTable cells = Cells();

            MDataTable byDrops = cells.Sort("drops desc");
            // Descending by drops gives 9 (c2), 7 (c3), 5 (c1), 1.5 (c5), with c4's null last.
            Assert.Equal(new[] { "c2", "c3", "c1", "c5", "c4" }, Oids(byDrops));
            // b1 sorts first (c3 7, c1 5, c5 1.5), then b2 (c2 9, c4 null).
            Assert.Equal(new[] { "c3", "c1", "c5", "c2", "c4" }, Oids(cells.Sort("bsc asc, drops desc")));
            // Keys with no direction sort ascending. Within b1, cfc desc puts c5 (cfc 2) ahead of
            // c1 and c3 (cfc 1), which then tie on cfc and are ordered by oid.
            Assert.Equal(new[] { "c5", "c1", "c3", "c2", "c4" }, Oids(cells.Sort("bsc,cfc desc,oid")));
            Assert.Equal("结果", byDrops.Tag);
            Assert.Equal("掉话次数", byDrops.Columns["drops"].Caption);

            // This uses the DataTable expression syntax. c5 is in b1 but fails with 1.5 <= 2, so
            // only c1 (5) and c3 (7) remain.
            MDataTable filtered = cells.Filter("bsc='b1' and drops > 2");
            Assert.Equal(new[] { "c1", "c3" }, Oids(filtered));
            // Sort and Filter built new tables, so the source still has all five rows.
            Assert.Equal(5, cells.Rows.Count);
            // Select1 returns the first matching row, and null when nothing matches.
            Assert.Equal("c4", cells.Select1("drops is null")["oid"]);
            Assert.Null(cells.Select1("oid='none'"));
        }

        [Fact]
        public void TopKeepsTheFirstRowsOfTheSortedTable()
        {
            MDataTable cells = Cells();

            // Top sorts first and then keeps the first n rows: c2 (9) and c3 (7).
            Assert.Equal(new[] { "c2", "c3" }, Oids(cells.Top(2, "drops DESC")));
            // If n is larger than the row count, every row is kept; if n is 0, the table is empty.
            Assert.Equal(5, cells.Top(10, "drops desc").Rows.Count);
            Assert.Empty(cells.Top(0, "drops desc").Rows.Cast<DataRow>());
        }

        [Fact]
        public void SelectGroupByIntoGroupsAndAggregatesLikeTheReports()
        {
            MDataTable cells = Cells();

            // 如 CfcAltQryFunc："count(cfc),bsc,cfc" 按 bsc,cfc 分组，读 countofcfc
            MDataTable counts = cells.SelectGroupByInto("", "count(cfc),bsc,cfc", "", "bsc,cfc");
            // An aggregate with no alias is named function + "of" + column, and columns keep the
            // order of the field list. Group b1/cfc 1 holds c1 and c3, so its count is 2.
            Assert.Equal(new[] { "countofcfc", "bsc", "cfc" }, counts.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            Assert.Equal(new[] { "b1/1/2", "b1/2/1", "b2/1/1", "b2/2/1" },
                counts.Rows.Cast<DataRow>().Select(r => r["bsc"] + "/" + r["cfc"] + "/" + Convert.ToInt32(r["countofcfc"])).ToArray());

            // 如 TchDropReport："bsc 名称,sum(drops) drops" 带过滤条件，空值不计
            MDataTable sums = cells.SelectGroupByInto("result", "bsc 名称,sum(drops) drops,max(drops),avg(drops)", "cfc=1", "bsc");
            // The filter cfc=1 leaves c1 and c3 in b1 and c4 in b2. A word after a space is the
            // alias. For b1, the sum is 5+7=12, the max is 7 and the avg is 12/2=6.
            Assert.Equal("result", sums.TableName);
            Assert.Equal(2, sums.Rows.Count);
            Assert.Equal("b1", sums.Rows[0]["名称"]);
            Assert.Equal(12.0, sums.Rows[0]["drops"]);
            Assert.Equal(7.0, sums.Rows[0]["maxofdrops"]);
            Assert.Equal(6.0, sums.Rows[0]["avgofdrops"]);
            // b2's only filtered row has null drops, so the sum is DBNull, not 0.
            Assert.Equal(DBNull.Value, sums.Rows[1]["drops"]);
            Assert.Equal("掉话次数", sums.Columns["drops"].Caption);

            // Sum/Min 带分组列，Group 取不重复值
            MDataTable byBsc = cells.Sum(new[] { "drops" }, "", new[] { "bsc" });
            // b1 gives 5+7+1.5=13.5. b2 gives 9, because c4's null is skipped.
            Assert.Equal(13.5, byBsc.Rows[0]["drops"]);
            Assert.Equal(9.0, byBsc.Rows[1]["drops"]);
            Assert.Equal(1.5, cells.Min(new[] { "drops" }, "", new[] { "bsc" }).Rows[0]["drops"]);
            // Group returns the distinct bsc values b1 and b2, one row each.
            Assert.Equal(new object[] { "b1", "b2" }, cells.Group("bsc").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            // With no group columns, Sum returns one value per column: 5+9+7+1.5=22.5.
            Assert.Equal(22.5, cells.Sum(new[] { "drops" })[0]);
        }
    }
}
