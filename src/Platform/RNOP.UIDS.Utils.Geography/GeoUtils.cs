/*
 * Spherical geometry on latitude and longitude in degrees. Distance uses the haversine formula on
 * a sphere of radius 6378137 m. The point-in-polygon test uses ray casting, treating longitude and
 * latitude as plane x and y.
 */
using System;

namespace RNOP.UIDS.Utils.Geography
{
    /// <summary>
    /// 地理计算：两点间的距离、点是否在多边形内
    /// </summary>
    public static class GeoUtils
    {
        /// <summary>地球半径（米）</summary>
        internal const double EarthRadius = 6378137;

        /// <summary>
        /// 两个经纬度点之间的球面距离（米）
        /// </summary>
        public static double GetDistanceMeters(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double radLat1 = ToRadians(latitude1);
            double radLat2 = ToRadians(latitude2);
            double a = radLat1 - radLat2;
            double b = ToRadians(longitude1) - ToRadians(longitude2);
            // s is the central angle in radians. Example: (0,0) to (0,1) gives a = 0 and b ≈
            // 0.017453, so s ≈ 0.017453 and the distance is about 111,319 m.
            double s = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2)
                + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));
            return s * EarthRadius;
        }

        /// <summary>
        /// 点是否在多边形内（射线法，经度为横坐标、纬度为纵坐标）；多边形的顶点依次相连，末点连回首点
        /// </summary>
        /// <param name="point">点</param>
        /// <param name="polygon">多边形的顶点</param>
        public static bool IsPointInsidePolygon(GeoPoint point, GeoPoint[] polygon)
        {
            bool inside = false;
            // j trails i by one and starts at the last vertex, so the closing edge from the last
            // vertex back to the first is tested too. An empty polygon returns false.
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                GeoPoint pi = polygon[i];
                GeoPoint pj = polygon[j];
                // The first test keeps only edges that cross the point's latitude, which also
                // keeps the denominator below non-zero. The second test checks that the crossing
                // lies east of the point; each such crossing flips the result.
                if ((pi.Latitude > point.Latitude) != (pj.Latitude > point.Latitude)
                    && point.Longitude < (pj.Longitude - pi.Longitude) * (point.Latitude - pi.Latitude) / (pj.Latitude - pi.Latitude) + pi.Longitude)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        internal static double ToRadians(double degrees)
        {
            // Example: 180 degrees gives π, and 90 gives π/2.
            return degrees * Math.PI / 180;
        }
    }
}
