// Stand-in for the host's Open API (Tekla.Structures.Geometry3d): points, vectors, coordinate systems, lines and the few geometric queries the callers use.
using System;
using System.Globalization;

namespace Tekla.Structures.Geometry3d
{
    #region Point and Vector

    /// <summary>
    /// A point in millimetres; two points are equal when their coordinates are.
    /// </summary>
    public class Point
    {
        public double X;
        public double Y;
        public double Z;

        public Point()
        {
        }

        public Point(double x, double y, double z = 0)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point(Point point) : this(point.X, point.Y, point.Z)
        {
        }

        public static Point operator +(Point a, Point b)
        {
            return new Point(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Point operator -(Point a, Point b)
        {
            return new Point(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public override bool Equals(object obj)
        {
            Point other = obj as Point;
            return other != null && other.X == X && other.Y == Y && other.Z == Z;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.000}, {1:0.000}, {2:0.000})", X, Y, Z);
        }
    }

    /// <summary>
    /// A direction; a vector is also a point, as in the host.
    /// </summary>
    public class Vector : Point
    {
        public Vector()
        {
        }

        public Vector(double x, double y, double z) : base(x, y, z)
        {
        }

        public Vector(Point point) : base(point)
        {
        }

        public static Vector operator *(double factor, Vector v)
        {
            return new Vector(factor * v.X, factor * v.Y, factor * v.Z);
        }

        public static Vector operator *(Vector v, double factor)
        {
            return factor * v;
        }

        public static Vector Cross(Vector a, Vector b)
        {
            return new Vector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static double Dot(Vector a, Vector b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public Vector Cross(Vector other)
        {
            return Cross(this, other);
        }

        public double Dot(Vector other)
        {
            return Dot(this, other);
        }

        public double GetLength()
        {
            return Math.Sqrt(Dot(this, this));
        }

        /// <summary>
        /// A unit vector of the same direction (the zero vector stays zero).
        /// </summary>
        public Vector GetNormal()
        {
            double length = GetLength();
            return length > 0 ? (1 / length) * this : new Vector();
        }

        /// <summary>
        /// Makes this vector a unit vector and returns its former length.
        /// </summary>
        public double Normalize()
        {
            double length = GetLength();
            Vector unit = GetNormal();
            X = unit.X;
            Y = unit.Y;
            Z = unit.Z;
            return length;
        }
    }

    #endregion

    #region Coordinate systems, lines and planes

    /// <summary>
    /// Origin and X and Y axes; the Z axis is their cross product.
    /// </summary>
    public class CoordinateSystem
    {
        public Point Origin { get; set; }
        public Vector AxisX { get; set; }
        public Vector AxisY { get; set; }

        public CoordinateSystem() : this(new Point(), new Vector(1, 0, 0), new Vector(0, 1, 0))
        {
        }

        public CoordinateSystem(Point origin, Vector axisX, Vector axisY)
        {
            Origin = origin;
            AxisX = axisX;
            AxisY = axisY;
        }
    }

    public class LineSegment
    {
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }

        public LineSegment(Point point1, Point point2)
        {
            Point1 = point1;
            Point2 = point2;
        }
    }

    /// <summary>
    /// An infinite line through Origin along Direction.
    /// </summary>
    public class Line
    {
        public Point Origin { get; set; }
        public Vector Direction { get; set; }

        public Line(Point origin, Vector direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public Line(Point point1, Point point2) : this(point1, new Vector(point2 - point1))
        {
        }
    }

    public class GeometricPlane
    {
        public Point Origin { get; set; }
        public Vector Normal { get; set; }

        public GeometricPlane(Point origin, Vector normal)
        {
            Origin = origin;
            Normal = normal;
        }
    }

    #endregion

    #region Queries

    /// <summary>
    /// Distances; below Distance.Epsilon a distance counts as zero.
    /// </summary>
    public static class Distance
    {
        internal const double Epsilon = 1e-6;

        public static double PointToPoint(Point a, Point b)
        {
            return new Vector(a - b).GetLength();
        }

        public static double PointToLineSegment(Point point, LineSegment segment)
        {
            Vector direction = new Vector(segment.Point2 - segment.Point1);
            double lengthSquared = direction.Dot(direction);
            double t = lengthSquared > 0 ? Vector.Dot(new Vector(point - segment.Point1), direction) / lengthSquared : 0;
            double distance = PointToPoint(point, segment.Point1 + Math.Max(0, Math.Min(1, t)) * direction);
            return distance < Epsilon ? 0 : distance;
        }
    }

    public static class Projection
    {
        public static Point PointToLine(Point point, Line line)
        {
            Vector direction = line.Direction.GetNormal();
            return line.Origin + Vector.Dot(new Vector(point - line.Origin), direction) * direction;
        }
    }

    public static class Parallel
    {
        /// <summary>
        /// True when the line's direction lies in the plane (is perpendicular to its normal).
        /// </summary>
        public static bool LineToPlane(Line line, GeometricPlane plane)
        {
            return Math.Abs(Vector.Dot(line.Direction.GetNormal(), plane.Normal.GetNormal())) < Distance.Epsilon;
        }
    }

    #endregion
}
