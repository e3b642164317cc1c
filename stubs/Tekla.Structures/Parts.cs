// Stand-in for the CAD host: parts with a body computed from their points, profile and position, and
// the cuts, welds and loads that the plug-in attaches to them. Cuts are recorded, bodies are not reshaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Solid
    {
        public enum SolidCreationTypeEnum { HIGH_ACCURACY }

        public Point MinimumPoint { get; }
        public Point MaximumPoint { get; }
        /// <summary>The stand-in's own: the body's edges in the current plane, for cutting it with a plane.</summary>
        public List<LineSegment> Edges { get; }

        internal Solid(List<LineSegment> edges)
        {
            Edges = edges;
            List<Point> corners = edges.SelectMany(e => new[] { e.Point1, e.Point2 }).ToList();
            MinimumPoint = new Point(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z));
            MaximumPoint = new Point(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z));
        }
    }

    public abstract class Part : ModelObject
    {
        public Profile Profile { get; set; } = new Profile();
        public Material Material { get; set; } = new Material();
        public string Name { get; set; } = "";
        public string Class { get; set; } = "";
        public Position Position { get; set; } = new Position();
        public NumberingSeries PartNumber { get; set; } = new NumberingSeries();
        public NumberingSeries AssemblyNumber { get; set; } = new NumberingSeries();

        /// <summary>The body's edges and the part's own system, from the part's fields as they stand.</summary>
        internal abstract List<LineSegment> BodyEdges();
        internal abstract CoordinateSystem System();

        private Part Global() => (Part)(Model.Stored(this) ?? Copy(Model.ToGlobal));

        /// <summary>The body, read from the model where the part is inserted, in the current plane.</summary>
        public Solid GetSolid() =>
            new Solid(Global().BodyEdges().Select(e => new LineSegment(Model.ToCurrent(e.Point1), Model.ToCurrent(e.Point2))).ToList());

        public CoordinateSystem GetCoordinateSystem()
        {
            CoordinateSystem system = Global().System();
            Point origin = Model.ToCurrent(system.Origin);
            return new CoordinateSystem(origin,
                new Vector(Model.ToCurrent(system.Origin + system.AxisX) - origin),
                new Vector(Model.ToCurrent(system.Origin + system.AxisY) - origin));
        }

        /// <summary>The numbers in the profile string: height, then width (one number: square).</summary>
        internal double[] ProfileSize()
        {
            double[] numbers = Regex.Matches(Profile.ProfileString ?? "", @"\d+(\.\d+)?").Cast<Match>()
                .Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
            return numbers.Length == 0 ? new double[] { 0, 0 } : new[] { numbers[0], numbers.Length > 1 ? numbers[1] : numbers[0] };
        }

        /// <summary>Where a side puts the body along one axis: beside the line on either side, or centred.</summary>
        internal static double[] Range(int side, double extent) =>
            side > 0 ? new[] { 0, extent } : side < 0 ? new[] { -extent, 0 } : new[] { -extent / 2, extent / 2 };

        /// <summary>Which side of the reference line Depth puts the body on: FRONT positive, BEHIND negative, MIDDLE centred.</summary>
        internal int DepthSide() =>
            Position.Depth == Position.DepthEnum.FRONT ? 1 : Position.Depth == Position.DepthEnum.BEHIND ? -1 : 0;

        /// <summary>The edges of a prism between two rings of corners.</summary>
        internal static List<LineSegment> Prism(Point[] bottom, Point[] top)
        {
            List<LineSegment> edges = new List<LineSegment>();
            for (int i = 0; i < bottom.Length; i++)
            {
                int next = (i + 1) % bottom.Length;
                edges.Add(new LineSegment(bottom[i], bottom[next]));
                edges.Add(new LineSegment(top[i], top[next]));
                edges.Add(new LineSegment(bottom[i], top[i]));
            }
            return edges;
        }
    }

    public class Beam : Part
    {
        public Point StartPoint { get; set; } = new Point();
        public Point EndPoint { get; set; } = new Point();

        internal override bool CanInsert() => Distance.PointToPoint(StartPoint, EndPoint) > 0.001;

        internal override CoordinateSystem System()
        {
            Vector x = new Vector(EndPoint - StartPoint).GetNormal();
            Vector up = Math.Abs(x.Z) > 0.999 ? new Vector(1, 0, 0) : new Vector(0, 0, 1);
            return new CoordinateSystem(new Point(StartPoint), x, new Vector(up - (x * x.Dot(up))).GetNormal());
        }

        /// <summary>
        /// The section swept from start to end. Unturned, the height stands along the system's Y and
        /// the width along Z; TOP and BELOW turn it a quarter. Plane places it along Y (RIGHT above
        /// the line, LEFT below), Depth along Z (FRONT on the positive side, BEHIND on the negative).
        /// </summary>
        internal override List<LineSegment> BodyEdges()
        {
            CoordinateSystem system = System();
            Vector u = system.AxisY;
            Vector v = system.AxisX.Cross(u);
            double[] size = ProfileSize();
            bool turned = Position.Rotation == Position.RotationEnum.TOP || Position.Rotation == Position.RotationEnum.BELOW;
            double[] us = Range(Position.Plane == Position.PlaneEnum.RIGHT ? 1 : Position.Plane == Position.PlaneEnum.LEFT ? -1 : 0, turned ? size[1] : size[0]);
            double[] vs = Range(DepthSide(), turned ? size[0] : size[1]);
            Point[] Ring(Point end) => new[] { (us[0], vs[0]), (us[1], vs[0]), (us[1], vs[1]), (us[0], vs[1]) }
                .Select(c => end + (u * c.Item1) + (v * c.Item2)).ToArray();
            return Prism(Ring(StartPoint), Ring(EndPoint));
        }
    }

    public class ContourPlate : Part
    {
        public Contour Contour { get; set; } = new Contour();

        private Point[] Points() => Contour.ContourPoints.Cast<Point>().ToArray();

        internal override bool CanInsert() => Contour.ContourPoints.Count >= 3 && ProfileSize()[0] > 0;

        /// <summary>The contour's normal, by Newell's rule.</summary>
        private Vector Normal()
        {
            Point[] points = Points();
            Vector normal = new Vector();
            for (int i = 0; i < points.Length; i++)
            {
                Point a = points[i], b = points[(i + 1) % points.Length];
                normal.X += (a.Y - b.Y) * (a.Z + b.Z);
                normal.Y += (a.Z - b.Z) * (a.X + b.X);
                normal.Z += (a.X - b.X) * (a.Y + b.Y);
            }
            return normal.GetNormal();
        }

        internal override CoordinateSystem System()
        {
            Point[] points = Points();
            Vector x = new Vector(points[1] - points[0]).GetNormal();
            return new CoordinateSystem(new Point(points[0]), x, Normal().Cross(x));
        }

        /// <summary>The contour swept along its normal by the thickness; Depth places it as for a beam.</summary>
        internal override List<LineSegment> BodyEdges()
        {
            Vector normal = Normal();
            double[] depth = Range(DepthSide(), ProfileSize()[0]);
            return Prism(Points().Select(p => p + (normal * depth[0])).ToArray(), Points().Select(p => p + (normal * depth[1])).ToArray());
        }
    }

    /// <summary>A cut recorded on its father.</summary>
    public abstract class BooleanObject : ModelObject
    {
        public ModelObject Father { get; set; }
        internal override bool CanInsert() => Father != null && Model.IsInserted(Father.Identifier);
    }

    public class CutPlane : BooleanObject
    {
        public Plane Plane { get; set; } = new Plane();
    }

    public class Fitting : BooleanObject
    {
        public Plane Plane { get; set; } = new Plane();
    }

    public class BooleanPart : BooleanObject
    {
        public Part OperativePart { get; private set; }

        public bool SetOperativePart(Part part)
        {
            OperativePart = part;
            return true;
        }

        internal override bool CanInsert() => base.CanInsert() && OperativePart != null && Model.IsInserted(OperativePart.Identifier);
    }

    public abstract class BaseWeld : ModelObject
    {
        public enum WeldTypeEnum
        {
            WELD_TYPE_NONE, WELD_TYPE_FILLET, WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT, WELD_TYPE_BEVEL_GROOVE_SINGLE_BEVEL_BUTT,
            WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT, WELD_TYPE_SINGLE_V_BUTT_WITH_BROAD_ROOT_FACE,
            WELD_TYPE_SINGLE_BEVEL_BUTT_WITH_BROAD_ROOT_FACE, WELD_TYPE_U_GROOVE_SINGLE_U_BUTT, WELD_TYPE_J_GROOVE_J_BUTT,
            WELD_TYPE_FLARE_V_GROOVE, WELD_TYPE_FLARE_BEVEL_GROOVE, WELD_TYPE_EDGE_FLANGE, WELD_TYPE_CORNER_FLANGE,
            WELD_TYPE_PLUG, WELD_TYPE_BEVEL_BACKING, WELD_TYPE_SPOT, WELD_TYPE_SEAM, WELD_TYPE_SLOT,
            WELD_TYPE_PARTIAL_PENETRATION_SINGLE_BEVEL_BUTT_PLUS_FILLET, WELD_TYPE_PARTIAL_PENETRATION_SQUARE_GROOVE_PLUS_FILLET,
            WELD_TYPE_MELT_THROUGH, WELD_TYPE_STEEP_FLANKED_BEVEL_GROOVE_SINGLE_V_BUTT,
            WELD_TYPE_STEEP_FLANKED_BEVEL_GROOVE_SINGLE_BEVEL_BUTT, WELD_TYPE_EDGE, WELD_TYPE_ISO_SURFACING, WELD_TYPE_FOLD,
            WELD_TYPE_INCLINED
        }

        // The plug-in only casts its numbers to these two.
        public enum WeldContourEnum { }
        public enum WeldFinishEnum { }
        public enum WeldIntermittentTypeEnum { CONTINUOUS, CHAIN_INTERMITTENT, STAGGERED_INTERMITTENT }

        public ModelObject MainObject { get; set; }
        public ModelObject SecondaryObject { get; set; }
        public double SizeAbove { get; set; }
        public double SizeBelow { get; set; }
        public WeldTypeEnum TypeAbove { get; set; }
        public WeldTypeEnum TypeBelow { get; set; }
        public double AngleAbove { get; set; }
        public double AngleBelow { get; set; }
        public WeldContourEnum ContourAbove { get; set; }
        public WeldContourEnum ContourBelow { get; set; }
        public WeldFinishEnum FinishAbove { get; set; }
        public WeldFinishEnum FinishBelow { get; set; }
        public double LengthAbove { get; set; }
        public double LengthBelow { get; set; }
        public double PitchAbove { get; set; }
        public double PitchBelow { get; set; }
        public bool AroundWeld { get; set; }
        public bool ShopWeld { get; set; }
        public double RootFaceAbove { get; set; }
        public double RootFaceBelow { get; set; }
        public WeldIntermittentTypeEnum IntermittentType { get; set; }
        public string ReferenceText { get; set; } = "";
        public double EffectiveThroatAbove { get; set; }
        public double EffectiveThroatBelow { get; set; }
        public double RootOpeningAbove { get; set; }
        public double RootOpeningBelow { get; set; }
        public bool ConnectAssemblies { get; set; }

        internal override bool CanInsert() =>
            MainObject != null && SecondaryObject != null && Model.IsInserted(MainObject.Identifier) && Model.IsInserted(SecondaryObject.Identifier);
    }

    public class Weld : BaseWeld
    {
        public enum WeldPositionEnum { WELD_POSITION_MINUS_X }

        public WeldPositionEnum Position { get; set; }
    }

    public abstract class Load : ModelObject
    {
        public enum LoadPartNamesEnum { LOAD_PART_NAMES_EXCLUDE }
        // The plug-in only casts a number to it.
        public enum LoadSpanningEnum { }

        public Identifier FatherId { get; set; } = new Identifier();
        public bool AutomaticPrimaryAxisWeight { get; set; }
        public double BoundingBoxDx { get; set; }
        public double BoundingBoxDy { get; set; }
        public double BoundingBoxDz { get; set; }
        public double LoadDispersionAngle { get; set; }
        public LoadPartNamesEnum PartNames { get; set; }
        public Vector PrimaryAxisDirection { get; set; } = new Vector(1, 0, 0);
        public LoadSpanningEnum Spanning { get; set; }
        public double Weight { get; set; }
        public bool CreateFixedSupportConditionsAutomatically { get; set; }

        internal override bool CanInsert() => Model.IsInserted(FatherId);
    }

    public class LoadPoint : Load
    {
        public Point Position { get; set; } = new Point();
        public Vector P { get; set; } = new Vector();
        public Vector Moment { get; set; } = new Vector();
    }
}
