// Replaces the helper library cs_net_lib: comparisons with one tolerance, points, lines and polygons,
// and the sections of a part's body.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace cs_net_lib
{
    public static class Compare
    {
        public const double Tolerance = 0.001;

        public static bool EQ(double a, double b) => Math.Abs(a - b) <= Tolerance;
        public static bool NE(double a, double b) => !EQ(a, b);
        public static bool LT(double a, double b) => a < b - Tolerance;
        public static bool GT(double a, double b) => a > b + Tolerance;
        public static bool LE(double a, double b) => !GT(a, b);
        public static bool GE(double a, double b) => !LT(a, b);
        public static bool ZR(double a) => EQ(a, 0);
    }

    public static class Geo
    {
        public static bool CompareTwoPoints3D(Point a, Point b) => Compare.EQ(a.X, b.X) && Compare.EQ(a.Y, b.Y) && Compare.EQ(a.Z, b.Z);

        /// <summary>Whether the point lies inside the polygon in X and Y; the flag says whether its border counts.</summary>
        public static bool IsPointInsidePolygon2D(Polygon polygon, Point point, bool borderCounts)
        {
            Point[] corners = polygon.Points.Cast<Point>().ToArray();
            bool inside = false;
            for (int i = 0, j = corners.Length - 1; i < corners.Length; j = i++)
            {
                Point a = corners[i], b = corners[j];
                Vector edge = new Vector(b.X - a.X, b.Y - a.Y, 0);
                double along = edge.Dot(new Point(point.X - a.X, point.Y - a.Y, 0)) / Math.Max(edge.Dot(edge), double.Epsilon);
                Point nearest = new Point(a.X + edge.X * Math.Max(0, Math.Min(1, along)), a.Y + edge.Y * Math.Max(0, Math.Min(1, along)), point.Z);
                if (CompareTwoPoints3D(nearest, point))
                {
                    return borderCounts;
                }
                if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < a.X + (point.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public static class Intersect
    {
        /// <summary>In X and Y, where the endless line crosses the segment, its ends included; parallel or missing gives false.</summary>
        public static bool IntersectLineToLineSegment2D(Line line, LineSegment segment, ref List<Point> points)
        {
            Point d = line.Direction, e = segment.Point2 - segment.Point1, w = segment.Point1 - line.Origin;
            double denominator = d.X * e.Y - d.Y * e.X;
            if (Math.Abs(denominator) < 1e-12)
            {
                return false;
            }
            double s = (d.Y * w.X - d.X * w.Y) / denominator;
            double length = Math.Sqrt(e.X * e.X + e.Y * e.Y);
            if (s * length < -Compare.Tolerance || (s - 1) * length > Compare.Tolerance)
            {
                return false;
            }
            points.Add(new Point(segment.Point1.X + e.X * s, segment.Point1.Y + e.Y * s, segment.Point1.Z + e.Z * s));
            return true;
        }
    }

    public class PlaneSolidIntersect
    {
        public PlaneSolidIntersect(Model model) { }

        /// <summary>
        /// Where the plane through the three points cuts the part's body, in the current plane: one
        /// entry per section, each a list whose first item is the outer contour, in order around it.
        /// The stand-in's bodies are convex, so a section has no holes.
        /// </summary>
        public ArrayList PlaneIntersectPolygonsWithHoles(Part part, Point p1, Point p2, Point p3, Solid.SolidCreationTypeEnum creationType)
        {
            Vector axis1 = new Vector(p2 - p1), axis2 = new Vector(p3 - p1);
            Vector normal = axis1.Cross(axis2).GetNormal();
            List<Point> found = new List<Point>();
            foreach (LineSegment edge in part.GetSolid().Edges)
            {
                double d1 = normal.Dot(edge.Point1 - p1), d2 = normal.Dot(edge.Point2 - p1);
                if (Compare.ZR(d1)) Add(edge.Point1);
                if (Compare.ZR(d2)) Add(edge.Point2);
                if (!Compare.ZR(d1) && !Compare.ZR(d2) && (d1 < 0) != (d2 < 0))
                {
                    Add(edge.Point1 + (Point)(new Vector(edge.Point2 - edge.Point1) * (d1 / (d1 - d2))));
                }
            }
            ArrayList sections = new ArrayList();
            if (found.Count < 3)
            {
                return sections;
            }
            Point centre = new Point(found.Average(p => p.X), found.Average(p => p.Y), found.Average(p => p.Z));
            Vector e1 = axis1.GetNormal(), e2 = normal.Cross(e1);
            ArrayList contour = new ArrayList(found.OrderBy(p => Math.Atan2(e2.Dot(p - centre), e1.Dot(p - centre))).ToArray());
            sections.Add(new ArrayList { contour });
            return sections;

            void Add(Point point)
            {
                if (!found.Any(f => Geo.CompareTwoPoints3D(f, point))) found.Add(point);
            }
        }
    }
}

namespace cs_net_lib.Extensions
{
    public static class Extensions
    {
        public static Polygon ToPolygon(this ArrayList points)
        {
            Polygon polygon = new Polygon();
            polygon.Points.AddRange(points);
            return polygon;
        }
    }
}
