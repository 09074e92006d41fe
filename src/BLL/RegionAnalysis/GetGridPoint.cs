/*
 * Maps a longitude/latitude point to a row and column in a city's raster grid. The public cityId
 * entry point reads the city's corner coordinates from two city sources. The grid's column and row
 * counts come from the geographic distances across the city, split into cells of 10 distance units
 * each. The point is then placed inside the bounding box of the two corners, using a linear scale,
 * so that rows count down from the northern edge. Points outside the box either return (-1, -1) or
 * are clamped to the edge cells, depending on a flag.
 */
using System;
using RNOP.UIDS.BLL.GSM;
using System.Drawing;
using RNOP.UIDS.Model.Share;
using CCity = RNOP.UIDS.Model.Share.City;

namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    class GetGridPoint
    {
        /// <summary>
        /// 返回点所在的栅格
        /// </summary>
        /// <param name="coord">Lon，Lat结构经纬度</param>
        /// <param name="cityId">城市ID</param>
        public RNOP.UIDS.BLL.Share.GridStat.GridPoint GetGridXY(DoublePoint coord, string cityId)
        {
            // A null cityId is rejected before any city lookup is attempted.
            if (cityId == null)
            {
                throw new ArgumentNullException();
            }
            RnopGridInfo gridInfo = getGridInfo(cityId);
            Point gridPoint = GetGridXY(coord, gridInfo);
            // The Point built below holds the row in X and the column in Y, so the GridPoint
            // receives (row, column) in that order.
            RNOP.UIDS.BLL.Share.GridStat.GridPoint gPoint = new RNOP.UIDS.BLL.Share.GridStat.GridPoint(gridPoint.X, gridPoint.Y);
            return gPoint;
        }

        private RnopGridInfo getGridInfo(string cityId)
        {
            int rowCount, columnCount;
            // The area corners come from the GSMFactory city, but the row and column counts below
            // come from CCity.Create for the same id.
            DoubleRect cityArea = getCityArea(cityId);

            CCity city = CCity.Create(cityId);
            GetRasterGridRowColumnCountOld(new DoublePoint(city.LonLeftTop, city.LatLeftTop), new DoublePoint(city.LonRightBottom, city.LatRightBottom), out rowCount, out columnCount);
            // Columns become the width and rows become the height, matching how the mapping code
            // divides the horizontal and vertical spans.
            RnopGridInfo gridInfo = new RnopGridInfo(columnCount, rowCount, cityArea);
            return gridInfo;
        }

        /// <summary>
        /// Holds a grid's size in cells together with its real-world corners, which are stored as
        /// the first and second corner of the area.
        /// </summary>
        public struct RnopGridInfo
        {
            public DoublePoint[] RealWorldControlPoints;//控制点，左上角，右下角
            public int Width;
            public int Height;
            public RnopGridInfo(int nWidth, int nHeight, DoubleRect area)
            {
                this.Width = nWidth;
                this.Height = nHeight;
                this.RealWorldControlPoints = new DoublePoint[2] { new DoublePoint(area.x1, area.y1), new DoublePoint(area.x2, area.y2) };
            }
        }

        #region  获取栅格坐标

        //获取RNOP栅格栅格坐标
        public static Point GetGridXY(DoublePoint coord, RnopGridInfo gridInfo)
        {
            // Passes false, so points outside the city rectangle come back as (-1, -1) instead of
            // being clamped to the border.
            return GetGridXY(coord, gridInfo, false);
        }
        #endregion

        #region 得到城市区域
        /// <summary>
        /// 得到城市区域(城市左上角和右下角的经纬)
        /// </summary>
        /// <param name="cityId">城市id</param>
        private static DoubleRect getCityArea(string cityId)
        {
            City city = GSMFactory.CreateCityInstance(cityId);
            DoublePoint pnt1 = new DoublePoint(city.LonLeftTop, city.LatLeftTop);
            DoublePoint pnt2 = new DoublePoint(city.LonRightBottom, city.LatRightBottom);
            DoubleRect area = new DoubleRect(pnt1, pnt2);
            return area;
        }
        #endregion


        #region 计算栅格的边数
        private static void GetRasterGridRowColumnCountOld(DoublePoint pLeftTop, DoublePoint pRightBottom, out int rowCount, out int columnCount)
        {
            double left = pLeftTop.x;
            double right = pRightBottom.x;
            double bottom = pRightBottom.y;
            double top = pLeftTop.y;
            double gridLen = 10;
            // The horizontal length is measured along the top edge and the vertical length along
            // the left edge.
            double distanceX = CoverMath.GetDistance(new GeoDPoint(left, top), new GeoDPoint(right, top));//求横向距离
            double distanceY = CoverMath.GetDistance(new GeoDPoint(left, bottom), new GeoDPoint(left, top));//求纵向距离
            // Math.Round defaults to rounding halves to the nearest even number, so a distance of
            // 12345 gives 1234.5 and then 1234 columns, while 8004 gives 800.4 and then 800 rows.
            columnCount = (int)Math.Round((distanceX / gridLen), 0);
            rowCount = (int)Math.Round((distanceY / gridLen), 0);
        }
        #endregion

        #region 将输入的点，转为栅格坐标
        /// <summary>
        /// 将输入的点，转为栅格坐标
        /// </summary>
        private static Point GetGridXY(DoublePoint coord, RnopGridInfo gridInfo, bool isTransOutBound2Bound)
        {
            //计算控制点形成的矩形
            double minW = double.MaxValue;
            // The bounds start at the extreme values, so the first control point sets all four,
            // and the corners may come in any order.
            double maxW = double.MinValue;
            double minH = double.MaxValue;
            double maxH = double.MinValue;
            for (int i = 0; i < gridInfo.RealWorldControlPoints.Length; i++)
            {
                if (gridInfo.RealWorldControlPoints[i].x < minW) minW = gridInfo.RealWorldControlPoints[i].x;
                if (gridInfo.RealWorldControlPoints[i].x > maxW) maxW = gridInfo.RealWorldControlPoints[i].x;
                if (gridInfo.RealWorldControlPoints[i].y < minH) minH = gridInfo.RealWorldControlPoints[i].y;
                if (gridInfo.RealWorldControlPoints[i].y > maxH) maxH = gridInfo.RealWorldControlPoints[i].y;
            }
            int nY, nX;

            //判断坐标是否出了该控制矩形的范围
            if (isTransOutBound2Bound)
            {
                //对于边界外的值，进行边界转换
                //对于矩形区域的四个角点，返回栅格的四个角点
                if (coord.x <= minW)//左
                {
                    nX = 0;
                }
                else if (coord.x >= maxW)//右
                {
                    nX = gridInfo.Width - 1;
                }
                else
                {
                    double dw1 = coord.x - minW;
                    double dw2 = maxW - minW;
                    double modelW = dw2 / gridInfo.Width;
                    nX = (int)(dw1 / modelW);
                }

                // Rows are counted from the top, so a latitude at or above the northern edge maps
                // to row 0.
                if (coord.y >= maxH)//顶
                {
                    nY = 0;
                }
                else if (coord.y <= minH)//底
                {
                    nY = gridInfo.Height - 1;
                }
                else
                {
                    double dh1 = maxH - coord.y;
                    double dh2 = maxH - minH;
                    double modelH = dh2 / gridInfo.Height;
                    nY = (int)(dh1 / modelH);
                }
                return new Point(nY, nX);
            }
            else
            {
                // Any coordinate outside the control rectangle, on either axis, returns (-1, -1)
                // for both parts.
                if (coord.x < minW || coord.x > maxW || coord.y < minH || coord.y > maxH)
                {
                    //如果在不指定左上角右下角坐标
                    return new Point(-1, -1);
                }
                else
                {
                    double dw1 = coord.x - minW;
                    // The vertical offset is measured down from maxH, so higher latitudes give
                    // smaller row numbers.
                    double dh1 = maxH - coord.y;
                    double dw2 = maxW - minW;
                    double dh2 = maxH - minH;
                    // For example, with minW 100, maxW 101 and Width 100, each cell is 0.01 wide,
                    // so x = 100.255 gives 25.5, which is truncated to column 25.
                    double modelW = dw2 / gridInfo.Width;
                    double modelH = dh2 / gridInfo.Height;
                    int nx = (int)(dw1 / modelW);
                    int ny = (int)(dh1 / modelH);
                    // Point(row, column): X carries the row and Y the column.
                    return new Point(ny, nx);
                }
            }
            #endregion
        }
        /// <summary>
        /// 以double直接表示经纬度
        /// </summary>
        public struct DoublePoint
        {
            public double x;	//经度
            public double y;	//纬度
            public DoublePoint(double xValue, double yValue)
            {
                x = xValue;
                y = yValue;
            }
        }

        /// <summary>
        /// x1/y1 hold the first corner and x2/y2 the second, copied in the order they are passed;
        /// no ordering between them is enforced here.
        /// </summary>
        public struct DoubleRect
        {
            //左上角，右下角
            public double x1;
            public double x2;
            public double y1;
            public double y2;

            public DoubleRect(DoublePoint pnt1, DoublePoint pnt2)
            {
                this.x1 = pnt1.x;
                this.x2 = pnt2.x;
                this.y1 = pnt1.y;
                this.y2 = pnt2.y;
            }
        }
    }
}
