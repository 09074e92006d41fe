/*
 * Checks the geography, grid and SQLite cache helpers the analyses build on, each test standing
 * alone without the test database. The tests cover great-circle distance, point-in-polygon on a
 * concave area, grid membership counted from a top-left base point, grid keys, and a cache file
 * that is created, filled and read back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using RNOP.Framework;
using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.Utils.Geography;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class PlatformTypesTests
    {
        [Fact]
        public void DistanceIsTheGreatCircleInMeters()
        {
            // 纬度一度 = πR/180，R = 6378137米
            Assert.Equal(111319.49, GeoUtils.GetDistanceMeters(0, 113, 1, 113), 2);
            // Identical points must give exactly 0, with no tolerance.
            Assert.Equal(0, GeoUtils.GetDistanceMeters(23.1, 113.3, 23.1, 113.3));
            // The points are 0.03 degrees apart in both latitude and longitude near latitude 23:
            // about 3340 m north-south and 3070 m east-west, about 4540 m in all.
            double d = GeoUtils.GetDistanceMeters(23.10, 113.30, 23.13, 113.27);
            Assert.InRange(d, 4500, 4600);
            // Swapping the two ends must give the same distance to six decimals.
            Assert.Equal(d, GeoUtils.GetDistanceMeters(23.13, 113.27, 23.10, 113.30), 6);
        }

        [Fact]
        public void PolygonFromNeGroupPointsContainsOnlyInsidePoints()
        {
            // 网元分组区域的点串“经度,纬度;”，按默认GeoPoint.Add(纬度, 经度)得到各点；凹多边形
            GeoPoint[] polygon = new GeoPoint[5];
            // The trailing ';' leaves an empty sixth entry, which the loop never reaches because
            // it stops at polygon.Length, 5.
            string[] points = "113.0,23.0;113.4,23.0;113.4,23.4;113.2,23.2;113.0,23.4;".Split(';');
            for (int i = 0; i < polygon.Length; i++)
            {
                string[] lonLat = points[i].Split(',');
                // Add takes latitude first, so the second number of each pair goes first, and the
                // returned point is stored back into the array slot.
                polygon[i] = polygon[i].Add(double.Parse(lonLat[1]), double.Parse(lonLat[0]));
            }
            Assert.Equal(23.4, polygon[2].Latitude);
            Assert.Equal(113.4, polygon[2].Longitude);

            // The vertex at 23.2, 113.2 cuts a notch down from the top edge: 23.1, 113.2 lies
            // below it and inside, 23.3, 113.35 lies in the right arm, 23.3, 113.2 lies in the
            // notch and so outside, and 113.5 lies east of every vertex.
            Assert.True(GeoUtils.IsPointInsidePolygon(new GeoPoint(23.1, 113.2), polygon));
            Assert.True(GeoUtils.IsPointInsidePolygon(new GeoPoint(23.3, 113.35), polygon));
            Assert.False(GeoUtils.IsPointInsidePolygon(new GeoPoint(23.3, 113.2), polygon));
            Assert.False(GeoUtils.IsPointInsidePolygon(new GeoPoint(23.1, 113.5), polygon));
        }

        [Fact]
        public void GridsCountFromTheBasePointSouthAndEast()
        {
            // 基准点为左上角；100米的栅格，区域只覆盖基准点东南方向约550米见方
            GeoPoint basePoint = new GeoPoint(23.2, 113.2);
            // The area spans 0.005 degrees of latitude, about 557 m, and 0.0054 degrees of
            // longitude, about 553 m at this latitude; with 100 m grids, grid 4 starts 400 m from
            // the base and grid 6 starts 600 m from it, and -1 lies before the base point.
            GeoPoint[] area =
            {
                new GeoPoint(23.2, 113.2), new GeoPoint(23.2, 113.2054),
                new GeoPoint(23.195, 113.2054), new GeoPoint(23.195, 113.2)
            };
            Assert.True(new GridPoint(0, 0).IsInGeoArea(basePoint, area, 100));
            Assert.True(new GridPoint(4, 4).IsInGeoArea(basePoint, area, 100));
            Assert.False(new GridPoint(6, 0).IsInGeoArea(basePoint, area, 100));
            Assert.False(new GridPoint(0, 6).IsInGeoArea(basePoint, area, 100));
            Assert.False(new GridPoint(-1, 0).IsInGeoArea(basePoint, area, 100));

            // 同一行列即同一栅格，按栅格累计
            Dictionary<GridPoint, float> counts = new Dictionary<GridPoint, float>();
            // The two equal GridPoints land on one key, so the counts rely on GridPoint comparing
            // by its row and column; TryGetValue leaves count at 0 for a key not seen yet.
            foreach (GridPoint grid in new[] { new GridPoint(3, 7), new GridPoint(3, 7), new GridPoint(7, 3) })
            {
                float count;
                counts.TryGetValue(grid, out count);
                counts[grid] = count + 1;
            }
            Assert.Equal(2, counts[new GridPoint(3, 7)]);
            Assert.Equal(1, counts[new GridPoint(7, 3)]);
            Assert.Equal("3_7", new GridPoint(3, 7).ToString());
        }

        [Fact]
        public void SQLiteCacheFileIsCreatedWrittenAndRead()
        {
            // A fresh file name in the temp folder keeps each run on its own cache file.
            string file = Path.Combine(Path.GetTempPath(), "cdlcache_" + Guid.NewGuid().ToString("N"));
            try
            {
                SQLiteDBHelper.CreateDB(file, "CREATE TABLE SYSCDLTABLES(ID INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT UNIQUE,MODULEKEY VARCHAR(200),TABLENAME VARCHAR(100))");
                SQLiteDBHelper h = new SQLiteDBHelper(file);
                // On the empty table max(id) is null, and ifnull turns the next id into 1.
                Assert.Equal(1, Convert.ToInt32(h.ExecuteDataTable("select ifnull(max(id),0)+1 from syscdltables", null).Rows[0][0]));
                foreach (string module in new[] { "NetCover", "NetCover", "Pilot" })
                {
                    h.ExecuteNonQuery("insert into syscdltables (modulekey, tablename) values (@moduleKey, @tableName)",
                        new[] { new SQLiteParameter("@moduleKey", DbType.String) { Value = module }, new SQLiteParameter("@tableName", DbType.String) { Value = "t_" + module } });
                }
                // The command string holds two statements, so one call creates the table and fills
                // it.
                h.ExecuteNonQuery("create table cdltable_1 (cfc int); insert into cdltable_1 values (7)");

                List<int> ids = new List<int>();
                SQLiteDataReader reader = h.ExecuteReader("select * from syscdltables where modulekey=@moduleKey",
                    new[] { new SQLiteParameter("@moduleKey", DbType.String) { Value = "NetCover" } });
                while (reader.Read())
                    ids.Add(Convert.ToInt32(reader["id"]));
                // The reader is closed before the next query runs and before the file is deleted.
                reader.Close();
                Assert.Equal(new[] { 1, 2 }, ids);
                Assert.Equal(7, Convert.ToInt32(h.ExecuteDataTable("select * from cdltable_1", null).Rows[0]["cfc"]));
            }
            finally
            {
                // Pooled connections can keep the file open, so the pools are cleared before
                // File.Delete.
                SQLiteConnection.ClearAllPools();
                File.Delete(file);
            }
        }
    }
}
