using System;
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.Host;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class CfcTests
    {
        private static string[] Rows(object table, params string[] columns)
        {
            return ((DataTable)table).Rows.Cast<DataRow>()
                .Select(r => string.Join(" ", columns.Select(c => Convert.ToString(r[c])))).ToArray();
        }

        [Fact]
        public void CfcValuesAreListedAddedAndDeletedInTheirSort()
        {
            TestDatabase.Create();
            TestDatabase.Execute(
                "insert into cdl_cfc_value_sorts (vendor_id, service_type, sort_id, lc_name) values (1,0,1,'掉话'),(1,0,2,'接入失败'),(4,0,1,'掉话')",
                "insert into cdl_cfc_value_to_sort values (1,9,null,1),(1,26,3,1),(1,5,null,2)");
            Assert.Equal(new[] { "1 掉话", "2 接入失败" }, Rows(Program.Call("ICfcParaBLL", "GetCFCSorts", new[] { "1" }), "sort_id", "lc_name"));

            // one value: one statement; several values or qualifiers: one block of statements
            Assert.True((bool)Program.Call("ICfcParaBLL", "AddCfcValue", new[] { "VendorId=1;Value=12;SortId=1;CfcqList=[]" }));
            Assert.True((bool)Program.Call("ICfcParaBLL", "AddCfcValue", new[] { "VendorId=1;Value=30;SortId=1;CfcqList=QualifierValue=4,VendorId=1;Value=31;SortId=1;CfcqList=[]" }));
            Assert.True((bool)Program.Call("ICfcParaBLL", "DelCfcValue", new[] { "VendorId=1;Value=26;SortId=1;CfcqList=QualifierValue=3,VendorId=1;Value=9;SortId=1;CfcqList=[]" }));
            Assert.Equal(new[] { "12 ", "30 4", "31 " }, Rows(Program.Call("ICfcParaBLL", "GetCFCValue", new[] { "1", "1" }), "cfc", "cfcq"));
            Assert.Equal(new[] { "5 " }, Rows(Program.Call("ICfcParaBLL", "GetCFCValue", new[] { "1", "2" }), "cfc", "cfcq"));
        }
    }
}
