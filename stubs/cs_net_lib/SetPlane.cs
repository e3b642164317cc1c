// Replaces the helper library cs_net_lib: moves the host's work plane and keeps the points and objects
// added to it in step, so that their coordinates read in the plane that is current.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace cs_net_lib
{
    public class SetPlane
    {
        private readonly Model model;
        // Each added point, with the plane (in global coordinates) that its coordinates are in.
        private readonly Dictionary<Point, CoordinateSystem> points = new Dictionary<Point, CoordinateSystem>();
        private readonly List<ModelObject> objects = new List<ModelObject>();
        private readonly Stack<CoordinateSystem> before = new Stack<CoordinateSystem>();

        public SetPlane(Model model) { this.model = model; }

        public void Add(Point[] added)
        {
            foreach (Point point in added.Where(p => p != null))
            {
                points[point] = model.WorkPlane;
            }
        }

        public void Add(LineSegment[] segments) => Add(segments.SelectMany(s => new[] { s.Point1, s.Point2 }).ToArray());

        public void Add(List<Part> parts) => objects.AddRange(parts);

        public void Add(ModelObject[] added) => objects.AddRange(added.Where(o => o != null));

        public void RemoveModelObjects(ModelObject[] removed) => objects.RemoveAll(o => removed.Contains(o));

        /// <summary>Makes the system, given in the current plane, the work plane; a null system keeps the plane.</summary>
        public void Begin(CoordinateSystem system)
        {
            CoordinateSystem current = model.WorkPlane;
            before.Push(current);
            if (system != null)
            {
                Point origin = current.ToParent(system.Origin);
                current = new CoordinateSystem(origin,
                    new Vector(current.ToParent(system.Origin + system.AxisX) - origin),
                    new Vector(current.ToParent(system.Origin + system.AxisY) - origin));
            }
            MoveTo(current);
        }

        public void Begin(Point origin, Vector axisX, Vector axisY) => Begin(new CoordinateSystem(origin, axisX, axisY));

        /// <summary>Goes back to the plane before the last Begin; with nothing begun it does nothing.</summary>
        public void End()
        {
            if (before.Count > 0)
            {
                MoveTo(before.Pop());
            }
        }

        private void MoveTo(CoordinateSystem plane)
        {
            model.WorkPlane = plane;
            foreach (KeyValuePair<Point, CoordinateSystem> entry in points.ToList())
            {
                Point moved = plane.FromParent(entry.Value.ToParent(entry.Key));
                entry.Key.X = moved.X;
                entry.Key.Y = moved.Y;
                entry.Key.Z = moved.Z;
                points[entry.Key] = plane;
            }
            objects.ForEach(o => o.Select());
        }
    }
}
