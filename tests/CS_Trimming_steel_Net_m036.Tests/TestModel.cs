/*
 * Shared helpers for the tests: they clear and fill the model that every new Model() reads, build
 * StructuresData with chosen fields, swap standard input and output, and reach private fields and
 * methods through reflection. The assembly attribute turns off parallel test runs, because all
 * tests share that model and the Console streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CS_Trimming_steel_Net_m036.Tests
{
    /// <summary>Builds models in the host's stand-in, feeds the picker and reads the plug-in's private parts.</summary>
    internal static class TestModel
    {
        public static Model Empty()
        {
            Model model = new Model();
            // Every object is deleted, and the work plane is reset to the default coordinate
            // system so that a plane left by an earlier test does not carry over.
            foreach (ModelObject o in model.GetModelObjectSelector().GetAllObjects())
            {
                o.Delete();
            }
            model.WorkPlane = new CoordinateSystem();
            return model;
        }

        public static Beam Insert(string name, string profile, Point start, Point end, bool filtered = true)
        {
            Beam beam = new Beam { Name = name, StartPoint = start, EndPoint = end };
            beam.Profile.ProfileString = profile;
            Assert.True(beam.Insert());
            // Only filtered beams get the user property, set after Insert on the beam now in the
            // model.
            if (filtered)
            {
                beam.SetUserProperty("28000", "28018");
            }
            return beam;
        }

        /// <summary>A row of three beams along X at Y 0, 1000 and 2000, and a border beam beyond each end.</summary>
        public static Beam[] Row()
        {
            Empty();
            // The order of the Y values fixes the array indexes that the tests rely on.
            return new[] { 0, 1000, 2000, -1000, 3000 }
                .Select(y => Insert("B" + y, "HEA200", new Point(0, y, 0), new Point(6000, y, 0))).ToArray();
        }

        /// <summary>The plug-in's data with every field empty but those given.</summary>
        public static StructuresData Data(params (string field, object value)[] values)
        {
            StructuresData data = new StructuresData();
            foreach (FieldInfo field in typeof(StructuresData).GetFields())
            {
                // Strings become empty and every other field becomes int.MinValue converted to its
                // type, which is the empty marker the settings test for.
                field.SetValue(data, field.FieldType == typeof(string) ? "" : Convert.ChangeType(int.MinValue, field.FieldType));
            }
            foreach (var (field, value) in values)
            {
                // An unknown name makes GetField return null and throws. A value whose type does
                // not match the field makes SetValue throw, which is why doubles are written as
                // 5.0 and ints as 1.
                typeof(StructuresData).GetField(field).SetValue(data, value);
            }
            return data;
        }

        /// <summary>Runs the action with the given standard input and returns what it wrote.</summary>
        public static string WithConsole(string input, Action action)
        {
            TextReader oldIn = System.Console.In;
            TextWriter oldOut = System.Console.Out;
            StringWriter output = new StringWriter();
            System.Console.SetIn(new StringReader(input));
            System.Console.SetOut(output);
            // The original streams are restored even when the action throws, and the output is
            // read only after that.
            try { action(); }
            finally { System.Console.SetIn(oldIn); System.Console.SetOut(oldOut); }
            return output.ToString();
        }

        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        public static void SetField(object owner, string name, object value) =>
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);

        /// <summary>
        /// Out and ref arguments are written back into args, which is how the tests read a method's
        /// out values. An exception thrown by the method arrives wrapped in a
        /// TargetInvocationException.
        /// </summary>
        public static object Call(object owner, string name, params object[] args) =>
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).Invoke(owner, args);

        /// <summary>
        /// Each call reads through a new Model, so it reflects the model as it is at that moment.
        /// </summary>
        public static List<T> All<T>() => new Model().GetModelObjectSelector().GetAllObjects().Cast<ModelObject>().OfType<T>().ToList();
    }
}
