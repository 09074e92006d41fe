/*
 * Static geometry helpers for coverage-region analysis. Geographic points are projected onto a
 * local flat plane around a centre point, then compared there: positions are usually measured from
 * the origin, with a square bounds test before squared-distance checks. The helpers find
 * circle–circle and line–line intersections and sweep through intersection points by their angle
 * from the origin. GetGeoLocation inverts the projection. Flat results are rounded to 4 decimals
 * and geographic ones to 8, and no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.BLL.RegionAnalysis;

namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    /// <summary>
    /// 计算数学
    /// </summary>
    public class CoverMath
    {
        #region 常量

        /// <summary>
        /// 半径
        /// </summary>
         public const double RADIUS_OF_TWO_POLES = 6.356725E6; //地球极半径

         /// <summary>
         /// 最小值
         /// </summary>
         public const double dZero = 0.001; //接近于0的数，可防止有些值为0.0000001 

         /// <summary>
         /// 最小临界
         /// </summary>
         public const double dLim0 = 0.000000001;

         /// <summary>
         /// 平面坐标保留的小数位数
         /// </summary>
         private const int FLAT_ROUND_NUM = 4;
         /// <summary>
         /// 地理坐标保留的小数位数
         /// </summary>
         private const int GEO_ROUND_NUM = 8;

         #endregion

         #region Flat 平面公式

        /// <summary>
        /// 判断点是否在正方形内
        /// </summary>
        /// <param name="point">当前点</param>
        /// <param name="squareR">正方形边长的一半</param>
        /// <returns>判断结果</returns>
         public static bool IsPointInSquare(DoublePoint point, double squareR)
         {
             // The square is centred on the origin with half-side squareR. The bounds are strict,
             // so a point on an edge is outside: with squareR 10, (10, 0) gives false. A negative
             // squareR makes every test fail.
             double minX = -squareR;
             double minY = -squareR;
             double maxX = squareR;
             double maxY = squareR;
             if (point.X > minX && point.X < maxX
                 && point.Y > minY && point.Y < maxY)
                 return true;
             return false;
         }

         /// <summary>
         /// 角度转换弧度
         /// </summary>
         /// <param name="angle">角度</param>
         /// <returns>弧度</returns>
         public static double GetHudu(double angle)
         {
             // Converts degrees to radians, for example 180 gives π.
             return angle * System.Math.PI / 180;
         }

        /// <summary>
        /// 获取点到原点的距离平方
        /// </summary>
        /// <param name="point">当前点</param>
        /// <returns>点和原点到距离的平方</returns>
         public static double GetDisSquareOfFlatToOrigin(DoublePoint point)
         {
             // Returns the squared distance, so callers compare it against squared radii and skip
             // the square root.
             return point.X * point.X + point.Y * point.Y;
         }

         /// <summary>
         /// 计算地理坐标划分的两点之间的距离
         /// </summary>
         /// <param name="p1">起始点</param>
         /// <param name="p2">接点</param>
         /// <returns>距离</returns>
         public static double GetDistance(GeoDPoint p1, GeoDPoint p2)
         {
             //转换为平面坐标
             DoublePoint p = GetFlatXYFromGeo(p1, p2);

             // p1 is the projection centre and p2 the target. The east–west scale uses p2's
             // latitude, so swapping the arguments can change the result slightly. One degree of
             // latitude along a meridian gives about 110945.8, in the unit of RADIUS_OF_TWO_POLES.
             return System.Math.Sqrt(GetDisSquareOfFlatToOrigin(p));
         }

         /// <summary>
         /// 两圆的交点
         /// </summary>
         /// <param name="round2Center">另一个圆的圆心（平面坐标）</param>
         /// <param name="r">两圆的半径</param>
         /// <param name="R2">R2</param>
         /// <param name="R2Square">R2的平方</param>
         /// <param name="disSquare">圆心到原点距离的平方</param>
         /// <returns>结果</returns>
         public static DoublePoint[] Get2RoundIntersectPoint(DoublePoint round2Center
             , double r, double R2, double R2Square, out double disSquare)
         {
             // MaxValue tells the caller that the centre failed the square test. If the centre
             // passes the square but lies outside the circle, the real squared distance is
             // returned alongside null.
             disSquare = double.MaxValue;
             // A centre within R2 of the origin must lie inside the square of half-side R2, so
             // this cheap test runs before the squared distance. The caller must pass R2Square
             // equal to R2 * R2.
             if (IsPointInSquare(round2Center, R2))
             {
                 disSquare = GetDisSquareOfFlatToOrigin(round2Center);
                 if (disSquare < R2Square)
                 {
                     // Coincident centres make the two equal circles identical, so no pair of
                     // points is returned. disSquare is 0 in that case.
                     if (round2Center.X == 0 && round2Center.Y == 0)
                         return null;
                     DoublePoint[] pois = new DoublePoint[2];
                     pois[0] = new DoublePoint();
                     pois[1] = new DoublePoint();
                     // Both circles have radius r and the first sits at the origin, so the two
                     // points lie on the perpendicular bisector of the centres. For a centre at
                     // (6, 0) with r 5: fDelt = (36 + 25 − 25) / 2 = 18, X = 18 / 6 = 3 and Y =
                     // ±√(25 − 9) = ±4. That gives (3, 4) and (3, −4).
                     CirInCirPoint(new DoublePoint(0, 0), round2Center, r, r, pois[0], pois[1]);
                     // Rounds to FLAT_ROUND_NUM decimals, so later exact comparisons such as
                     // isPointEquals see matching values.
                     pois[0].X = System.Math.Round(pois[0].X, FLAT_ROUND_NUM);
                     pois[0].Y = System.Math.Round(pois[0].Y, FLAT_ROUND_NUM);

                     pois[1].X = System.Math.Round(pois[1].X, FLAT_ROUND_NUM);
                     pois[1].Y = System.Math.Round(pois[1].Y, FLAT_ROUND_NUM);
                     return pois;
                 }
             }
             return null;
         }

         /// <summary>
         /// 获取点到原点的距离平方，不在范围内返回NaN
         /// </summary>
         /// <param name="minDis">平面半径</param>
         /// <param name="targetPointFlatCoord">平面坐标</param>
         /// <returns>距离平方</returns>
         public static double Get2PointDisSquare(double minDis, DoublePoint targetPointFlatCoord)
         {
             // Points outside the square give NaN. Any comparison with NaN is false, so callers
             // must test with double.IsNaN. A corner point inside the square can still be farther
             // than minDis: with minDis 10, (9, 9) returns 162.
             if (IsPointInSquare(targetPointFlatCoord, minDis))
             {
                 double dis = GetDisSquareOfFlatToOrigin(targetPointFlatCoord);
                 return dis;
             }
             return double.NaN;
         }

         /// <summary>
         /// 计算两个圆的交点Q
         /// </summary>
         /// <param name="point1">第一点</param>
         /// <param name="point2">第二点</param>
         /// <param name="radius1">第一半径</param>
         /// <param name="radius2">最二半径</param>
         /// <param name="crosspoint1">交点1</param>
         /// <param name="crosspoint2">交点2</param>
         /// <returns>是否有交点</returns>
         private static bool CirInCirPoint(DoublePoint point1, DoublePoint point2
             , double radius1, double radius2, DoublePoint crosspoint1, DoublePoint crosspoint2)
         {
             try
             {
                 // Works relative to point1. The intersections satisfy both x² + y² = r1² and the
                 // radical line dX·x + dY·y = fDelt. The results are written into the caller's
                 // crosspoint objects.
                 double dX = point2.X - point1.X;
                 double dY = point2.Y - point1.Y;
                 double fDelt = (dX * dX + dY * dY + radius1 * radius1 - radius2 * radius2) / 2;
                 double fTemp;
                 // With a vertical offset, the radical line is horizontal at y = fDelt / dY. The
                 // two points are mirror images about the y axis of the translated frame.
                 if (dX == 0 && dY != 0)
                 {
                     crosspoint2.Y = fDelt / dY;
                     crosspoint1.Y = crosspoint2.Y;
                     fTemp = radius1 * radius1 - crosspoint1.Y * crosspoint1.Y;

                     // A tiny negative value from rounding is treated as tangency and gives one
                     // doubled point. A clearly negative value means the circles do not meet.
                     if (System.Math.Abs(fTemp) < 0.000001)
                     {
                         fTemp = 0;
                     }
                     else
                     {
                         if (fTemp < 0)
                             return false;
                     }
                     crosspoint1.X = System.Math.Sqrt(fTemp);
                     crosspoint2.X = -crosspoint1.X;
                 }
                 else if (dX != 0 && dY == 0)
                 {
                     crosspoint2.X = fDelt / dX;
                     crosspoint1.X = crosspoint2.X;
                     // Both X values are equal here, so this product is X².
                     fTemp = radius1 * radius1 - crosspoint1.X * crosspoint2.X;
                     if (System.Math.Abs(fTemp) < 0.000001)
                     {
                         fTemp = 0;
                     }
                     else
                     {
                         if (fTemp < 0)
                             return false;
                     }

                     crosspoint1.Y = System.Math.Sqrt(fTemp);
                     crosspoint2.Y = -crosspoint1.Y;
                 }
                 else if (dX != 0 && dY != 0)
                 {
                     // Substituting x = (fDelt − dY·y) / dX into the circle gives a quadratic in
                     // y. Its leading coefficient is dX² + dY², and fTemp is a quarter of its
                     // discriminant.
                     fTemp = dY * dY * fDelt * fDelt - (dX * dX + dY * dY) * (fDelt * fDelt - radius1 * radius1 * dX * dX);
                     if (System.Math.Abs(fTemp) < 0.000001)
                     {
                         fTemp = 0;
                     }
                     else
                     {
                         if (fTemp < 0)
                         {
                             return false;
                         }
                     }

                     // The two roots of the quadratic, in y. Each x is then recovered from the
                     // radical line.
                     crosspoint1.Y = (dY * fDelt + System.Math.Sqrt(fTemp)) / (dX * dX + dY * dY);
                     crosspoint2.Y = (dY * fDelt - System.Math.Sqrt(fTemp)) / (dX * dX + dY * dY);
                     crosspoint1.X = (fDelt - dY * crosspoint1.Y) / dX;
                     crosspoint2.X = (fDelt - dY * crosspoint2.Y) / dX;
                 }
                 // Shifts back from point1's frame to the original coordinates. When dX and dY are
                 // both 0, no branch above ran, so the outputs are only shifted by point1 and true
                 // is returned.
                 crosspoint1.X = crosspoint1.X + point1.X;
                 crosspoint1.Y = crosspoint1.Y + point1.Y;
                 crosspoint2.X = crosspoint2.X + point1.X;
                 crosspoint2.Y = crosspoint2.Y + point1.Y;
                 return true;
             }
             catch (Exception ex)
             {
                 throw ex;
             }
         }

         /// <summary>
         /// 判断两个点是否相同
         /// </summary>
         /// <param name="p1">第一点</param>
         /// <param name="p2">第二点</param>
         /// <returns>判断结果</returns>
         public static bool isPointEquals(DoublePoint p1, DoublePoint p2)
         {
             // Exact comparison with no tolerance. Values rounded by this class match only if they
             // round to the same decimals.
             if (p1.X == p2.X && p1.Y == p2.Y)
                 return true;
             return false;
         }

         /// <summary>
         /// 判断两个线上是否有交点
         /// </summary>
         /// <param name="line1start">第一条线起点</param>
         /// <param name="line1end">第一条线重点</param>
         /// <param name="line2start">第二条线起点</param>
         /// <param name="line2end">第二条线重点</param>
         /// <returns>有交点返回true没交点返回false</returns>
         private static bool isIntersectOf2Line(DoublePoint line1start, DoublePoint line1end, DoublePoint line2start, DoublePoint line2end)
         {
             // A bounding-box rejection, where && binds tighter than ||. It returns false when one
             // segment lies strictly to one side of the other in X or in Y. Boxes that touch or
             // overlap pass, so true only means an intersection is possible.
             if (line1start.X > line2start.X
                     && line1start.X > line2end.X
                     && line1end.X > line2start.X
                     && line1end.X > line2end.X
                     || line2start.X > line1start.X
                     && line2start.X > line1end.X
                     && line2end.X > line1start.X
                     && line2end.X > line1end.X
                     || line1start.Y > line2start.Y
                     && line1start.Y > line2end.Y
                     && line1end.Y > line2start.Y
                     && line1end.Y > line2end.Y
                     || line2start.Y > line1start.Y
                     && line2start.Y > line1end.Y
                     && line2end.Y > line1start.Y
                     && line2end.Y > line1end.Y)
             {
                 return false;
             }
             return true;
         }

         /// <summary>
         /// 计算两条直线的交点，只计算线段范围
         /// </summary>
         /// <param name="line1start">第一条线起点</param>
         /// <param name="line1end">第一条线终点</param>
         /// <param name="line2start">第二条线起点</param>
         /// <param name="line2end">第二条线终点</param>
         /// <param name="line1K">第一条线的斜率</param>
         /// <param name="line1C">第一条线的截距</param>
         /// <param name="line2K">第二条线的斜率</param>
         /// <param name="line2C">第二条线的截距</param>
         /// <returns>交点，没有交点返回null</returns>
         public static DoublePoint GetIntersectOf2Line(DoublePoint line1start, DoublePoint line1end
             , DoublePoint line2start, DoublePoint line2end, double line1K, double line1C, double line2K, double line2C)
         {
             // Equal slopes mean parallel lines. Two vertical lines (both NaN) are not caught
             // here, because NaN == NaN is false. They reach the later checks with a NaN y, every
             // comparison fails, and null is returned.
             if (line1K == line2K)//重合的可能性不存在，因为如果重合只有一条线 
             {
                 return null;
             }
             else if (!isIntersectOf2Line(line1start, line1end, line2start, line2end))
             {
                 return null;
             }
             else
             {
                 // Orders each segment's X and Y bounds into min and max values, so the range
                 // tests work whichever way a segment was given.
                 double line1X1, line1X2, line2X1, line2X2;
                 if (line1start.X > line1end.X)
                 {
                     line1X1 = line1end.X;
                     line1X2 = line1start.X;
                 }
                 else
                 {
                     line1X1 = line1start.X;
                     line1X2 = line1end.X;
                 }
                 if (line2start.X > line2end.X)
                 {
                     line2X1 = line2end.X;
                     line2X2 = line2start.X;
                 }
                 else
                 {
                     line2X1 = line2start.X;
                     line2X2 = line2end.X;
                 }

                 double line1Y1, line1Y2, line2Y1, line2Y2;
                 if (line1start.Y > line1end.Y)
                 {
                     line1Y1 = line1end.Y;
                     line1Y2 = line1start.Y;
                 }
                 else
                 {
                     line1Y1 = line1start.Y;
                     line1Y2 = line1end.Y;
                 }
                 if (line2start.Y > line2end.Y)
                 {
                     line2Y1 = line2end.Y;
                     line2Y2 = line2start.Y;
                 }
                 else
                 {
                     line2Y1 = line2start.Y;
                     line2Y2 = line2end.Y;
                 }


                 double x, y;
                 // A NaN slope marks a vertical segment, and its C holds the x value, as
                 // getLineKAndC produces. These results are rounded. If the range test fails,
                 // execution falls through to the checks below.
                 if (double.IsNaN(line1K))
                 {
                     x = line1C;
                     y = line2K * x + line2C;
                     if (x >= line2X1 && x <= line2X2 && y >= line1Y1 && y <= line1Y2 && y >= line2Y1 && y <= line2Y2)
                     {
                         return new DoublePoint(Math.Round(x, FLAT_ROUND_NUM), Math.Round(y, FLAT_ROUND_NUM));
                     }
                 }
                 else if (double.IsNaN(line2K))
                 {
                     x = line2C;
                     y = line1K * x + line1C;
                     if (x >= line1X1 && x <= line1X2 && y >= line1Y1 && y <= line1Y2 && y >= line2Y1 && y <= line2Y2)
                     {
                         return new DoublePoint(Math.Round(x, FLAT_ROUND_NUM), Math.Round(y, FLAT_ROUND_NUM));
                     }
                 }
                 else
                 {
                     // Solves k1·x + c1 = k2·x + c2. With k1 = 1, c1 = 0, k2 = −1 and c2 = 2: x =
                     // 2 / 2 = 1 and y = 1.
                     x = (line2C - line1C) / (line1K - line2K);
                     y = line1K * x + line1C;
                 }

                 // A horizontal segment's y-range is a single value, so that test is dropped for
                 // it and y is checked only against the other segment. Points returned from here
                 // on are not rounded.
                 if (line1K == 0)//x,y针对直线，而不是线段
                 {
                     if (x >= line1X1 && x <= line1X2
                     && x >= line2X1 && x <= line2X2
                     && y >= line2Y1 && y <= line2Y2)
                     {
                         return new DoublePoint(x, y);
                     }
                 }
                 else if (line2K == 0)
                 {
                     if (x >= line1X1 && x <= line1X2
                     && x >= line2X1 && x <= line2X2
                     && y >= line1Y1 && y <= line1Y2)
                     {
                         return new DoublePoint(x, y);
                     }
                 }
                 else if (x >= line1X1 && x <= line1X2
                     && x >= line2X1 && x <= line2X2
                     && y >= line1Y1 && y <= line1Y2
                     && y >= line2Y1 && y <= line2Y2)
                 {
                     return new DoublePoint(x, y);
                 }
                 return null;
             }
         }

         /// <summary>
         /// 获取线的K和线的C
         /// </summary>
         /// <param name="lineStart">开始点</param>
         /// <param name="lineEnd">结束点</param>
         /// <param name="k">线的K</param>
         /// <param name="c">线的C</param>
         private static void getLineKAndC(DoublePoint lineStart, DoublePoint lineEnd
             , out double k, out double c)
         {
             // With (0, 1) and (2, 5): dX = −2 and dY = −4, so k = 2 and c = 1. A vertical line
             // gets k = NaN and c = its x.
             double dX = lineStart.X - lineEnd.X;
             double dY = lineStart.Y - lineEnd.Y;
             if (dX == 0)
             {
                 k = double.NaN;
                 c = lineStart.X;
             }
             else
             {
                 k = dY / dX;
                 c = lineStart.Y - k * lineStart.X;
             }
         }

         /// <summary>
         /// 取两条直线的交点
         /// </summary>
         /// <param name="line1start">第一条线起点</param>
         /// <param name="line1end">第一条线终点</param>
         /// <param name="line2start">第二条线起点</param>
         /// <param name="line2end">第二条线终点</param>
         /// <returns>交点，平行时返回null</returns>
         public static DoublePoint GetIntersectOf2StraightLine
             (DoublePoint line1start, DoublePoint line1end
             , DoublePoint line2start, DoublePoint line2end)
         {
             double line1K, line1C, line2K, line2C;
             getLineKAndC(line1start, line1end, out line1K, out line1C);
             getLineKAndC(line2start, line2end, out line2K, out line2C);

             // The explicit NaN test is needed because NaN == NaN is false. These are infinite
             // lines, so no segment range is checked.
             if (line1K == line2K || (Double.IsNaN(line1K) && Double.IsNaN(line2K)))//重合的可能性不存在，因为如果重合只有一条线 
             {
                 return null;
             }
             else
             {
                 double x, y;
                 if (Double.IsNaN(line1K))
                 {
                     x = line1C;
                     y = line2K * x + line2C;
                 }
                 else if (Double.IsNaN(line2K))
                 {
                     x = line2C;
                     y = line1K * x + line1C;
                 }
                 else
                 {
                     x = (line2C - line1C) / (line1K - line2K);
                     y = line1K * x + line1C;
                 }
                 // Rounded to FLAT_ROUND_NUM decimals, unlike most results from
                 // GetIntersectOf2Line.
                 x = Math.Round(x, FLAT_ROUND_NUM);
                 y = Math.Round(y, FLAT_ROUND_NUM);
                 return new DoublePoint(x, y);
             }
         }

         /// <summary>
         /// 获取最近的交点
         /// </summary>
         /// <param name="intersectPoints">集合</param>
         /// <returns>距离原点最近的交点</returns>
         public static List<IntersectPoint> GetNearestIntersectPoint(List<IntersectPoint> intersectPoints)
         {
             // A null or empty list throws instead of returning an empty result.
             if (intersectPoints == null || intersectPoints.Count == 0)
                 throw new Exception("参数intersectPoints不能为空");
             List<IntersectPoint> result = new List<IntersectPoint>();
             // Starting sentinel for the squared distance. A point whose squared distance is above
             // 999999999999 is never picked, so the result can be empty.
             double dis = 999999999999;
             foreach (IntersectPoint p in intersectPoints)
             {
                 // Compares squared distances from the origin. Exact ties are all kept, and a
                 // nearer point clears the earlier ones.
                 double newDis = p.Position.X * p.Position.X + p.Position.Y * p.Position.Y;
                 if (newDis < dis)
                 {
                     result.Clear();
                     dis = newDis;
                     result.Add(p);
                 }
                 else if (newDis == dis)
                 {
                     result.Add(p);
                 }
             }

             return result;
         }

         /// <summary>
         ///  根据当前角度获取相交点中角度最小的点
         /// </summary>
         /// <param name="curAngle">当前角度</param>
         /// <param name="intersectPoints">相交点集合</param>
         /// <param name="minAngle">返回角度最近的角度</param>
         /// <returns>角度最小的点</returns>
         public static IntersectPoint GetMinAnglePoint(double curAngle, List<IntersectPoint> intersectPoints, out double minAngle)
         {
             if (intersectPoints == null || intersectPoints.Count == 0)
                 throw new Exception("参数intersectPoints不能为空");
             //是上一个点
             IntersectPoint result = new IntersectPoint(new DoublePoint(), -1, IntersectPointType.LastPoint);
             // 99999 stands for "no angle found yet". If no point has an angle strictly greater
             // than curAngle, the placeholder with index −1 and type LastPoint is returned, and
             // minAngle stays 99999.
             minAngle = 99999;
             // Picks the smallest origin angle strictly above curAngle, with no wrap past 360.
             // With curAngle 90 and points at 45, 135 and 200, the point at 135 is chosen.
             foreach (IntersectPoint p in intersectPoints)
             {
                 double angleTemp = getAngleOfLine(new DoublePoint(0, 0), p.Position);
                 if (angleTemp > curAngle && angleTemp < minAngle)
                 {
                     minAngle = angleTemp;
                     result = p;
                 }
             }
             return result;
         }


         /// <summary>
         /// 根据当前角度获取相交点中角度最小的所有点
         /// </summary>
         /// <param name="curAngle">当前角度</param>
         /// <param name="intersectPoints">相交点集合</param>
         /// <param name="minAngle">返回角度最近的角度</param>
         /// <returns>角度最小的点集合</returns>
         public static List<IntersectPoint> GetMinAnglePoints(double curAngle
             , List<IntersectPoint> intersectPoints, out double minAngle)
         {
             if (intersectPoints == null || intersectPoints.Count == 0)
                 throw new Exception("参数intersectPoints不能为空");
             //是上一个点
             IntersectPoint lastPoint = new IntersectPoint(new DoublePoint(), -1, IntersectPointType.LastPoint);
             // Same selection as GetMinAnglePoint, but keeping every point that ties at the
             // smallest angle.
             minAngle = 99999;
             List<IntersectPoint> pointList = new List<IntersectPoint>();
             // The placeholder LastPoint is the answer only while no candidate is found. The first
             // qualifying point clears it.
             pointList.Add(lastPoint);
             foreach (IntersectPoint p in intersectPoints)
             {
                 double angleTemp = getAngleOfLine(new DoublePoint(0, 0), p.Position);
                 if (angleTemp > curAngle && angleTemp < minAngle)
                 {
                     pointList.Clear();
                     minAngle = angleTemp;
                     pointList.Add(p);
                 }
                 else if (angleTemp == minAngle)
                 {
                     pointList.Add(p);
                 }
             }
             return pointList;
         }

         /// <summary>
         /// 取直线的角度
         /// </summary>
         /// <param name="startpoint">起点</param>
         /// <param name="endpoint">终点</param>
         /// <returns>角度</returns>
         public static double getAngleOfLine(DoublePoint startpoint, DoublePoint endpoint)
         {
             // Returns the direction from startpoint to endpoint in degrees, counterclockwise from
             // +X. An X offset under dZero snaps to 90 or 270, and equal points give 90.
             if (Math.Abs(endpoint.X - startpoint.X) < dZero)
             {
                 if (endpoint.Y >= startpoint.Y)
                 {
                     return 90.0;
                 }
                 else
                 {
                     return 270.0;
                 }
             }
             else
             {
                 double xdist = Math.Abs(endpoint.X - startpoint.X);
                 double ydist = Math.Abs(endpoint.Y - startpoint.Y);
                 // The first-quadrant angle from the absolute offsets, rounded to 4 decimals. The
                 // branches below then place it in the correct quadrant.
                 double temp = Math.Round(Math.Atan(ydist / xdist) * 180 / Math.PI, FLAT_ROUND_NUM);

                 if (endpoint.X > startpoint.X && endpoint.Y >= startpoint.Y)
                 {
                     return temp;
                 }
                 else if (endpoint.X < startpoint.X && endpoint.Y >= startpoint.Y)
                 {
                     // For example, (0, 0) to (−1, 1) gives temp 45, which becomes 135.
                     return 180.0 - temp;
                 }
                 else if (endpoint.X < startpoint.X && endpoint.Y < startpoint.Y)
                 {
                     return 180.0 + temp;
                 }
                 else
                 {
                     // This branch covers endpoints to the right and strictly below. (0, 0) to (1,
                     // −1) gives 315, and a temp that rounds to 0 yields 360.
                     return 360.0 - temp;
                 }
             }
         }


         #endregion

         #region 地理坐标和平面坐标转换

         /// <summary>
         /// 将目标点地理坐标转化为XY坐标
         /// </summary>
         /// <param name="center">当前城市中心</param>
         /// <param name="target">转化点</param>
         /// <returns>转化后的坐标</returns>
         public static DoublePoint GetFlatXYFromGeo(GeoDPoint center, GeoDPoint target)
         {
             // Projects relative to center using RADIUS_OF_TWO_POLES for both axes.
             DoublePoint p = new DoublePoint();

             // Longitude is scaled by the cosine of the target's latitude. For a centre at (lon 0,
             // lat 60) and a target at (lon 1, lat 60), X is about 55472.9 and Y is 0.
             p.X = Math.Round((target.Lon - center.Lon) * Math.PI / 180
                 * RADIUS_OF_TWO_POLES * Math.Cos(target.Lat * Math.PI / 180)
                 , FLAT_ROUND_NUM);  //经度转为横坐标（经度变化对应的半径随纬度变化而变化）
             p.Y = Math.Round(RADIUS_OF_TWO_POLES * Math.PI * (target.Lat - center.Lat) / 180, FLAT_ROUND_NUM); //纬度转为纵坐标

             return p;
         }

         /// <summary>
         /// 将XY坐标转化为目标点地理坐标
         /// </summary>
         /// <param name="center">中心点</param>
         /// <param name="x">转化点横坐标</param>
         /// <param name="y">转化点纵坐标</param>
         /// <returns>地理坐标</returns>
         public static GeoDPoint GetGeoLocation(GeoDPoint center, double x, double y)
         {
             GeoDPoint p = new GeoDPoint();
             // Latitude is recovered first because the longitude scale depends on the target's
             // latitude, mirroring GetFlatXYFromGeo. Up to rounding, the two functions invert each
             // other.
             double lat = center.Lat + 180 * y / (RADIUS_OF_TWO_POLES * Math.PI);
             // Dividing by the cosine of the latitude grows without bound as the latitude nears
             // ±90.
             p.Lon = Math.Round(center.Lon + 180 * x / (RADIUS_OF_TWO_POLES * Math.PI * Math.Cos(lat * Math.PI / 180))
                     , GEO_ROUND_NUM);
             p.Lat = Math.Round(lat, GEO_ROUND_NUM);
             return p;
         }

         /// <summary>
         /// 获取圆上指定角度的点
         /// </summary>
         /// <param name="center">圆心</param>
         /// <param name="radius">半径</param>
         /// <param name="angle">角度</param>
         /// <returns>圆上的点，圆心为空时返回null</returns>
         public static DoublePoint GetPointInCircle(DoublePoint center, double radius, double angle)
         {
             // A null centre returns null instead of throwing.
             if (center == null) return null;

             // Uses the same counterclockwise-from-+X degree convention as getAngleOfLine, and the
             // result is not rounded. A centre (0, 0) with radius 10 at angle 90 gives about (0,
             // 10).
             return new DoublePoint
             { X = radius * Math.Cos(angle * Math.PI / 180) + center.X, Y = radius * Math.Sin(angle * Math.PI / 180) + center.Y };
         }
         #endregion
    }
}
