// Stand-in for the CAD host: the geometry classes (Tekla.Structures.Geometry3d) that the plug-in calls.
using System;
using System.Globalization;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>
    /// Here == and Equals compare references, unlike Tekla's Point, which compares coordinates
    /// within a small tolerance.
    /// </summary>
    public class Point
    {
        public double X;
        public double Y;
        public double Z;

        public Point() { }
        public Point(double x, double y, double z = 0) { X = x; Y = y; Z = z; }
        public Point(Point point) : this(point.X, point.Y, point.Z) { }

        public static Point operator +(Point a, Point b) => new Point(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point operator -(Point a, Point b) => new Point(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", X, Y, Z);
    }

    public class Vector : Point
    {
        public Vector() { }
        public Vector(double x, double y, double z) : base(x, y, z) { }
        public Vector(Point point) : base(point) { }

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        public double Normalize() => Normalize(1);

        /// <summary>Scales the vector to the given length; a zero vector stays as it is.</summary>
        public double Normalize(double length)
        {
            double current = GetLength();
            if (current > 0)
            {
                X *= length / current;
                Y *= length / current;
                Z *= length / current;
            }
            return GetLength();
        }

        public Vector GetNormal()
        {
            Vector normal = new Vector(this);
            normal.Normalize();
            return normal;
        }

        public Vector Cross(Vector v) => new Vector(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);

        public double Dot(Point v) => X * v.X + Y * v.Y + Z * v.Z;

        /// <summary>The angle to the other vector, in radians.</summary>
        public double GetAngleBetween(Vector v)
        {
            double lengths = GetLength() * v.GetLength();
            return lengths == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, Dot(v) / lengths)));
        }

        public static Vector operator *(Vector v, double factor) => new Vector(v.X * factor, v.Y * factor, v.Z * factor);
        public static Vector operator *(double factor, Vector v) => v * factor;
    }

    public class Line
    {
        public Point Origin { get; set; } = new Point();
        public Vector Direction { get; set; } = new Vector();

        public Line() { }
        public Line(Point p1, Point p2) { Origin = new Point(p1); Direction = new Vector(p2 - p1); }
        public Line(Point origin, Vector direction) { Origin = new Point(origin); Direction = new Vector(direction); }
    }

    public class LineSegment
    {
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }

        public LineSegment() { Point1 = new Point(); Point2 = new Point(); }
        public LineSegment(Point point1, Point point2) { Point1 = point1; Point2 = point2; }
    }

    public class CoordinateSystem
    {
        public Point Origin { get; set; }
        public Vector AxisX { get; set; }
        public Vector AxisY { get; set; }

        public CoordinateSystem() : this(new Point(), new Vector(1, 0, 0), new Vector(0, 1, 0)) { }
        public CoordinateSystem(Point origin, Vector axisX, Vector axisY) { Origin = origin; AxisX = axisX; AxisY = axisY; }

        // The stand-in's own: converts a point given in this system to the system's parent and back.
        // The axes are made orthonormal first: X along AxisX, Z square to AxisX and AxisY.
        private Vector[] Axes()
        {
            Vector x = AxisX.GetNormal();
            Vector z = x.Cross(AxisY).GetNormal();
            return new[] { x, z.Cross(x), z };
        }

        public Point ToParent(Point p)
        {
            Vector[] a = Axes();
            return new Point(
                Origin.X + p.X * a[0].X + p.Y * a[1].X + p.Z * a[2].X,
                Origin.Y + p.X * a[0].Y + p.Y * a[1].Y + p.Z * a[2].Y,
                Origin.Z + p.X * a[0].Z + p.Y * a[1].Z + p.Z * a[2].Z);
        }

        public Point FromParent(Point p)
        {
            Vector[] a = Axes();
            Point d = p - Origin;
            return new Point(a[0].Dot(d), a[1].Dot(d), a[2].Dot(d));
        }
    }

    public static class Distance
    {
        public static double PointToPoint(Point a, Point b) => new Vector(a - b).GetLength();
    }
}
