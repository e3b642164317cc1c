// Stand-in for the CAD host: one model that holds the inserted objects in global coordinates, and a
// current work plane in which every coordinate that the plug-in reads and writes lies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ModelInfo
    {
        /// <summary>The model's folder; the host sets it (the start does).</summary>
        public string ModelPath { get; set; } = "";
    }

    /// <summary>
    /// Every Model here shares one static store, info and work plane and needs no running host,
    /// unlike Tekla's Model, which talks to a running Tekla Structures. Objects inserted here last
    /// only as long as the process does.
    /// </summary>
    public class Model
    {
        private static readonly SortedDictionary<int, ModelObject> stored = new SortedDictionary<int, ModelObject>();
        private static readonly ModelInfo info = new ModelInfo();
        private static CoordinateSystem workPlane = new CoordinateSystem();
        private static int lastId;

        /// <summary>The stand-in's own: the current work plane, in global coordinates.</summary>
        public CoordinateSystem WorkPlane { get => workPlane; set => workPlane = value; }

        public ModelInfo GetInfo() => info;

        public ModelObjectSelector GetModelObjectSelector() => new ModelObjectSelector();

        internal static Point ToGlobal(Point p) => workPlane.ToParent(p);
        internal static Point ToCurrent(Point p) => workPlane.FromParent(p);

        internal static ModelObject Stored(ModelObject o) =>
            o != null && stored.TryGetValue(o.Identifier.ID, out ModelObject s) ? s : null;
        internal static bool IsInserted(Identifier id) => id != null && stored.ContainsKey(id.ID);
        internal static Identifier NewIdentifier() => new Identifier(++lastId) { GUID = Guid.NewGuid() };
        internal static void Keep(ModelObject globalCopy) => stored[globalCopy.Identifier.ID] = globalCopy;
        internal static bool Remove(ModelObject o) => o != null && stored.Remove(o.Identifier.ID);
        /// <summary>Fresh copies of the stored objects, read into the current work plane.</summary>
        internal static List<ModelObject> Objects() => stored.Values.Select(o => o.Copy(ToCurrent)).ToList();
    }

    public class ModelObjectSelector
    {
        /// <summary>The parts whose body's box, in the current plane, meets the box of the two points; bounds count.</summary>
        public ModelObjectEnumerator GetObjectsByBoundingBox(Point p1, Point p2)
        {
            const double tolerance = 0.001;
            Point min = new Point(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Min(p1.Z, p2.Z));
            Point max = new Point(Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y), Math.Max(p1.Z, p2.Z));
            return new ModelObjectEnumerator(Model.Objects().Where(o => o is Part part && Meets(part.GetSolid())));

            bool Meets(Solid s) =>
                s.MinimumPoint.X <= max.X + tolerance && s.MaximumPoint.X >= min.X - tolerance &&
                s.MinimumPoint.Y <= max.Y + tolerance && s.MaximumPoint.Y >= min.Y - tolerance &&
                s.MinimumPoint.Z <= max.Z + tolerance && s.MaximumPoint.Z >= min.Z - tolerance;
        }

        /// <summary>The stand-in's own: every object in the model, for the start's listing and the tests.</summary>
        public ModelObjectEnumerator GetAllObjects() => new ModelObjectEnumerator(Model.Objects());
    }

    public class ModelObjectEnumerator : IEnumerator, IEnumerable
    {
        private readonly List<ModelObject> items;
        private int index = -1;

        internal ModelObjectEnumerator(IEnumerable<ModelObject> objects) { items = objects.ToList(); }

        public ModelObject Current => items[index];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++index < items.Count;
        public void Reset() { index = -1; }
        public IEnumerator GetEnumerator() => this;
    }

    public abstract class ModelObject
    {
        public Identifier Identifier { get; set; } = new Identifier();
        private Dictionary<string, string> userProperties = new Dictionary<string, string>();

        /// <summary>Whether the host could build the object; the types that it refuses override it.</summary>
        internal virtual bool CanInsert() => true;

        public bool Insert()
        {
            if (!CanInsert())
            {
                return false;
            }
            Identifier = Model.NewIdentifier();
            Model.Keep(Copy(Model.ToGlobal));
            return true;
        }

        public bool Delete() => Model.Remove(this);

        /// <summary>Reads the stored object again, into the current work plane.</summary>
        public bool Select()
        {
            ModelObject stored = Model.Stored(this);
            if (stored == null)
            {
                return false;
            }
            ModelObject current = stored.Copy(Model.ToCurrent);
            foreach (FieldInfo field in Fields(GetType()))
            {
                field.SetValue(this, field.GetValue(current));
            }
            return true;
        }

        public bool SetUserProperty(string name, string value)
        {
            userProperties[name] = value;
            ModelObject stored = Model.Stored(this);
            if (stored != null)
            {
                stored.userProperties[name] = value;
            }
            return true;
        }

        /// <summary>
        /// This stub finds only the object's user properties, whereas Tekla also answers report
        /// template names such as LENGTH or PROFILE. Those names give false here.
        /// </summary>
        public bool GetReportProperty(string name, ref string value)
        {
            if (!(Model.Stored(this) ?? this).userProperties.TryGetValue(name, out string text))
            {
                return false;
            }
            value = text;
            return true;
        }

        public bool GetReportProperty(string name, ref double value)
        {
            string text = null;
            if (!GetReportProperty(name, ref text) ||
                !double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number))
            {
                return false;
            }
            value = number;
            return true;
        }

        /// <summary>A copy of the object whose points are taken through the map (vectors turn only).</summary>
        internal ModelObject Copy(Func<Point, Point> map)
        {
            ModelObject copy = (ModelObject)MemberwiseClone();
            foreach (FieldInfo field in Fields(GetType()))
            {
                field.SetValue(copy, CopyValue(field.GetValue(this), map));
            }
            return copy;
        }

        private static object CopyValue(object value, Func<Point, Point> map)
        {
            switch (value)
            {
                case Vector vector:
                    return new Vector(map(vector) - map(new Point()));
                case ContourPoint contourPoint:
                    return new ContourPoint(map(contourPoint), contourPoint.Chamfer);
                case Point point:
                    return map(point);
                case Plane plane:
                    return new Plane { Origin = map(plane.Origin), AxisX = (Vector)CopyValue(plane.AxisX, map), AxisY = (Vector)CopyValue(plane.AxisY, map) };
                case Contour contour:
                    return new Contour { ContourPoints = (ArrayList)CopyValue(contour.ContourPoints, map) };
                case ArrayList list:
                    return new ArrayList(list.ToArray().Select(item => CopyValue(item, map)).ToArray());
                case Dictionary<string, string> properties:
                    return new Dictionary<string, string>(properties);
                case IDetail detail:
                    return detail.Copy();
                default:
                    return value;
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }
    }

    internal interface IDetail
    {
        object Copy();
    }

    public class Profile : IDetail
    {
        public string ProfileString { get; set; } = "";
        object IDetail.Copy() => MemberwiseClone();
    }

    public class Material : IDetail
    {
        public string MaterialString { get; set; } = "";
        object IDetail.Copy() => MemberwiseClone();
    }

    public class NumberingSeries : IDetail
    {
        public string Prefix { get; set; } = "";
        public int StartNumber { get; set; }
        object IDetail.Copy() => MemberwiseClone();
    }

    public class Position : IDetail
    {
        public enum PlaneEnum { LEFT, MIDDLE, RIGHT }
        public enum RotationEnum { FRONT, TOP, BACK, BELOW }
        public enum DepthEnum { FRONT, MIDDLE, BEHIND }

        public PlaneEnum Plane { get; set; } = PlaneEnum.MIDDLE;
        public RotationEnum Rotation { get; set; } = RotationEnum.FRONT;
        public DepthEnum Depth { get; set; } = DepthEnum.MIDDLE;
        object IDetail.Copy() => MemberwiseClone();
    }

    public class Plane
    {
        public Point Origin { get; set; } = new Point();
        public Vector AxisX { get; set; } = new Vector(1, 0, 0);
        public Vector AxisY { get; set; } = new Vector(0, 1, 0);
    }

    public class Polygon
    {
        public ArrayList Points { get; set; } = new ArrayList();
    }

    public class Chamfer
    {
    }

    public class ContourPoint : Point
    {
        public Chamfer Chamfer { get; set; }

        public ContourPoint() { }
        public ContourPoint(Point point, Chamfer chamfer) : base(point) { Chamfer = chamfer; }
    }

    public class Contour
    {
        public ArrayList ContourPoints { get; set; } = new ArrayList();
    }
}
