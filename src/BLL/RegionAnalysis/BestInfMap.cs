/*
 * Defines plain data holders for geometry results: a double-precision point class, a
 * longitude/latitude struct, intersection and line records, and result point and area containers.
 * None of these types computes anything; they only keep the values handed to their constructors,
 * and their only behaviour is cloning a point and turning points into text. Reference and value
 * semantics are mixed: DoublePoint, IntersectPoint and Line are classes shared by reference, while
 * GeoDPoint, ResultPoint and ResultArea are structs copied on assignment, but ResultPoint and
 * ResultArea still hold references inside.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.DAL.BaseData;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    public class DoublePoint
    {
        #region 成员变量
        public double X;
        public double Y;

        /// <summary>
        /// Leaves X and Y at their default of 0.
        /// </summary>
        public DoublePoint()
        {
        }
        #endregion

        #region 构造函数
        public DoublePoint(double x, double y)
        {
            X = x;
            Y = y;
        }
        #endregion

        /// <summary>
        /// DoublePoint is a reference type, so a caller that wants to change coordinates without
        /// touching the source point must work on this new instance.
        /// </summary>
        public DoublePoint Clone()
        {
            return new DoublePoint(this.X, this.Y);
        }

        #region 打印成员变量的值
        /// <summary>
        /// No separator is put between the two values, so X=1.5 and Y=2 give "x:1.5y:2".
        /// </summary>
        public string GetString()
        {
            return "x:" + X + "y:" + Y;
        }
        #endregion
    }

    /// <summary>
    /// As a struct it is copied on every assignment, and its default value has both Lon and Lat at
    /// 0.
    /// </summary>
    public struct GeoDPoint
    {
        #region 成员变量

        public double Lon;
        public double Lat;

        #endregion

        #region 构造函数
        public GeoDPoint(double lon,double lat)
        {
            Lon = lon;
            Lat = lat;
        }
        #endregion
    }

    public class IntersectPoint
    {
        #region 成员变量

        /// <summary>
        /// Holds a reference to the caller's DoublePoint, so later changes to that point show
        /// through here.
        /// </summary>
        public DoublePoint Position;
        public int IntersectBTSOid;
        public IntersectPointType PointType;

        #endregion

        #region 构造函数

        /// <summary>
        /// Leaves Position null and the other fields at their defaults.
        /// </summary>
        public IntersectPoint()
        {
        }
        public IntersectPoint(DoublePoint p, int intersectBtsOid,IntersectPointType pointType)
        {
            Position = p;
            IntersectBTSOid = intersectBtsOid;
            PointType = pointType;
        }

        #endregion
    }

    public class Line
    {
        #region 成员变量

        public int Oid;
        public DoublePoint Start;
        public DoublePoint End;
        public double K, C;
        public List<IntersectPoint> IntersectPoints;
        public double DisSquare;

        #endregion

        #region 构造函数
        /// <summary>
        /// This form leaves IntersectPoints null and Oid and DisSquare at 0, so callers that add
        /// intersection points must use one of the longer constructors or assign the list first.
        /// </summary>
        public Line(DoublePoint start, DoublePoint end)
        {
            Start = start;
            End = end;
        }
        public Line(DoublePoint start, DoublePoint end, double k,
                    double c, int oid)
        {
            Oid = oid;
            K = k;
            C = c;
            Start = start;
            End = end;
            IntersectPoints = new List<IntersectPoint>();
        }
        /// <summary>
        /// Same as the five-argument constructor, and also stores DisSquare.
        /// </summary>
        public Line(DoublePoint start, DoublePoint end, double k,
                    double c, int oid, double disSquare)
        {
            DisSquare = disSquare;
            Oid = oid;
            K = k;
            C = c;
            Start = start;
            End = end;
            IntersectPoints = new List<IntersectPoint>();
        }
        #endregion
    }

    /// <summary>
    /// Although ResultPoint is a struct, Point is a class reference, so copies of a ResultPoint
    /// share and can change the same DoublePoint.
    /// </summary>
    public struct ResultPoint
    {
        #region 成员变量
        public DoublePoint Point;
        public GeoDPoint GeoPoint;
        public int Type;
        public double Angle;
        #endregion

        #region 构造函数
        /// <summary>
        /// Angle is set to -1 when no angle is given, and Point gets a fresh zero point rather than
        /// null so ToString can read it.
        /// </summary>
        public ResultPoint(int type,GeoDPoint geoPoint)
        {
            Type = type;
            Point = new DoublePoint();
            GeoPoint = geoPoint;
            Angle = -1;
        }

        public ResultPoint(int type, GeoDPoint geoPoint,double angle)
        {
            Type = type;
            Point = new DoublePoint();
            GeoPoint = geoPoint;
            Angle = angle;
        }
        /// <summary>
        /// GeoPoint is left at its default of (0, 0) when only a planar point is given.
        /// </summary>
        public ResultPoint(DoublePoint p, int type,double angle)
        {
            Point = p;
            GeoPoint = new GeoDPoint();
            Type = type;
            Angle = angle;
        }
        /// <summary>
        /// Because the struct is copied by value, calling this on a copy, such as an element read
        /// out of a List&lt;ResultPoint&gt;, changes only that copy.
        /// </summary>
        public void SetAngle(double angle)
        {
            Angle = angle;
        }
        #endregion

        /// <summary>
        /// Relies on Point being non-null, which each constructor ensures; a point at (3, 4) with
        /// type 1 and angle -1 gives " x:3 y:4 type:1 angle:-1 | ".
        /// </summary>
        public override string ToString()
        {
            return " x:" + Point.X.ToString() + " y:" + Point.Y.ToString() + " type:" + Type.ToString() + " angle:" + Angle + " | ";
        }
        
    }

    /// <summary>
    /// Wraps the given list by reference, so adding points to the original list also changes this
    /// area.
    /// </summary>
    struct ResultArea
    {
        public List<ResultPoint> AreaPoints;

        public ResultArea(List<ResultPoint> resultPoints)
        {
            AreaPoints = resultPoints;
        }
    }
}
