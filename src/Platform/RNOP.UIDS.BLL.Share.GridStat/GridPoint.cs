/*
 * Identifies a grid cell by row and column, counted from a base point at the top-left corner of
 * the grid. It tests whether the cell's centre lies inside a polygon by turning the row and column
 * offsets in metres into latitude and longitude. Since the struct holds only two ints, cells with
 * the same row and column compare equal and act as one dictionary key.
 */
using System;
using RNOP.UIDS.Utils.Geography;

namespace RNOP.UIDS.BLL.Share.GridStat
{
    /// <summary>
    /// 栅格：行号和列号。栅格从基准点（左上角）起算，行向南、列向东，边长为栅格宽度（米）；
    /// 行列相同即同一栅格，可作字典的键
    /// </summary>
    public struct GridPoint
    {
        /// <summary>纬度一度的长度（米）</summary>
        private const double MetersPerDegree = Math.PI * GeoUtils.EarthRadius / 180;

        private readonly int row;
        private readonly int column;

        public GridPoint(int row, int column)
        {
            this.row = row;
            this.column = column;
        }

        /// <summary>行号</summary>
        public int Row
        {
            get { return row; }
        }

        /// <summary>列号</summary>
        public int Column
        {
            get { return column; }
        }

        /// <summary>
        /// 栅格的中心点是否在多边形区域内
        /// </summary>
        /// <param name="basePoint">栅格的基准点（第0行第0列栅格的左上角）</param>
        /// <param name="polygon">区域多边形的顶点</param>
        /// <param name="gridWidth">栅格宽度（米）</param>
        public bool IsInGeoArea(GeoPoint basePoint, GeoPoint[] polygon, int gridWidth)
        {
            // Rows run south, so latitude drops by (row + 0.5) cell widths; e.g. row 2 with a 100
            // m grid lands 250 m south of the base point. East-west degrees shrink with the cosine
            // of latitude, and that cosine is taken at the base point's latitude for every cell.
            double latitude = basePoint.Latitude - (row + 0.5) * gridWidth / MetersPerDegree;
            double longitude = basePoint.Longitude
                + (column + 0.5) * gridWidth / (MetersPerDegree * Math.Cos(GeoUtils.ToRadians(basePoint.Latitude)));
            return GeoUtils.IsPointInsidePolygon(new GeoPoint(latitude, longitude), polygon);
        }

        /// <summary>
        /// 形如“行_列”，与栅格结果的键相同
        /// </summary>
        public override string ToString()
        {
            // Row 3, column 7 gives "3_7".
            return row + "_" + column;
        }
    }
}
