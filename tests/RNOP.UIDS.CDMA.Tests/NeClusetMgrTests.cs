/*
 * Drives the INeClusetMgr service through Program.Call by method name with string arguments. One
 * fact adds, lists, updates and deletes clusters and their sector relations on a fresh database.
 * Add and update take a semicolon-separated key=value list. The calls must stay in this order,
 * because later calls use the cluster IDs 0 and 1 that the first adds produced.
 */
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.CDMA.Model.DataMgr;
using RNOP.UIDS.CustomObjects;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class NeClusetMgrTests
    {
        private static object Call(string method, params string[] args)
        {
            // The result comes back as object, and callers cast it to ActionResult or a list,
            // depending on the method.
            return Program.Call("INeClusetMgr", method, args);
        }

        [Fact]
        public void ClustersAndTheirCellsAreAddedListedUpdatedAndDeleted()
        {
            // The database is recreated first, so the clusters added next get IDs from 0 in
            // insertion order.
            TestDatabase.Create();
            Assert.True(((ActionResult)Call("AddNeCluset", "CityID=1;CityName=广州;CluetName=天河簇;ClusetType=商业区;AreaDesc=天河北;Timestamp=2010-06-01")).IsSuccess);
            Assert.True(((ActionResult)Call("AddNeCluset", "CityID=1;CityName=广州;CluetName=越秀簇;ClusetType=住宅区")).IsSuccess);
            Assert.True(((ActionResult)Call("AddNeCluset", "CityID=2;CityName=深圳;CluetName=南山簇;ClusetType=住宅区")).IsSuccess);
            // S1 and S2 share BTS B1 on cluster 0, which gives BtsNum 1 and SectorNum 2 in the
            // listing below.
            Assert.True(((ActionResult)Call("AddRelation", "ClusteID=0;SectorOid=S1;SectorLcName=天河1;BtsOid=B1;BtsLcName=天河")).IsSuccess);
            Assert.True(((ActionResult)Call("AddRelation", "ClusteID=0;SectorOid=S2;SectorLcName=天河2;BtsOid=B1;BtsLcName=天河")).IsSuccess);
            // S2 is refused with a message even when it is added to another cluster.
            Assert.Equal("重复添加", ((ActionResult)Call("AddRelation", "ClusteID=1;SectorOid=S2;SectorLcName=天河2;BtsOid=B1;BtsLcName=天河")).Message);

            // GetNeClusetList takes city IDs: "1" returns only city 1's two clusters, in insertion
            // order.
            List<NeCluset> clusters = (List<NeCluset>)Call("GetNeClusetList", "1");
            Assert.Equal(new[] { "天河簇", "越秀簇" }, clusters.Select(c => c.CluetName));
            Assert.Equal(1, clusters[0].BtsNum);
            Assert.Equal(2, clusters[0].SectorNum);
            Assert.Equal("天河北", clusters[0].AreaDesc);
            Assert.Equal(new[] { "S1", "S2" }, (List<string>)Call("GetOidByCluste", "0"));

            Assert.True(((ActionResult)Call("UpdateNeCluset", "ClusteID=1;CityID=1;CityName=广州;CluetName=越秀新簇;ClusetType=住宅区")).IsSuccess);
            Assert.True(((ActionResult)Call("DeleteNeCluset", "0")).IsSuccess);
            // Relations are removed by cluster ID and sector OID. Deleting cluster 0 left its S2
            // relation, which the final listing still shows.
            Assert.True(((ActionResult)Call("DeleteRelation", "0", "S1")).IsSuccess);
            // A comma-separated list returns several cities at once, here with cluster 1 under its
            // updated name.
            clusters = (List<NeCluset>)Call("GetNeClusetList", "1,2");
            Assert.Equal(new[] { "越秀新簇", "南山簇" }, clusters.Select(c => c.CluetName));
            Assert.Equal(new[] { "S2" }, ((List<NeClusetRelation>)Call("GetNeList", "-")).Select(r => r.SectorOid));
        }
    }
}
