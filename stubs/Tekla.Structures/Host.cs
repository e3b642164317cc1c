// Stand-in for the CAD host: its picker, drawer, prompt line, filter test and profile catalogue, the
// identifiers, advanced options and the plug-in base. The stand-in holds no filter definitions, so every
// object matches every filter, and no profile catalogue, so no profile is found in it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures
{
    public class Identifier
    {
        public int ID { get; set; }
        public Guid GUID { get; set; }

        public Identifier() { }
        public Identifier(int id) { ID = id; }

        public override bool Equals(object obj) => obj is Identifier other && other.ID == ID;
        public override int GetHashCode() => ID;
    }

    public static class TeklaStructuresSettings
    {
        /// <summary>The host's advanced options, read from environment variables of the same name.</summary>
        public static bool GetAdvancedOption(string name, ref string value)
        {
            string option = Environment.GetEnvironmentVariable(name);
            if (option == null)
            {
                return false;
            }
            value = option;
            return true;
        }
    }
}

namespace Tekla.Structures.Model.UI
{
    public class Picker
    {
        /// <summary>Writes the prompt and reads "x y z"; no answer is a cancelled pick, which throws.</summary>
        public Point PickPoint(string prompt)
        {
            Console.WriteLine(prompt);
            string line = Console.In.ReadLine();
            if (string.IsNullOrWhiteSpace(line))
            {
                throw new InvalidOperationException("the pick was cancelled");
            }
            string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            return new Point(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture),
                parts.Length > 2 ? double.Parse(parts[2], CultureInfo.InvariantCulture) : 0);
        }
    }

    public class GraphicsDrawer
    {
        public bool DrawText(Point point, string text)
        {
            Console.WriteLine(text + " " + point);
            return true;
        }
    }
}

namespace Tekla.Structures.Model.Operations
{
    public static class Operation
    {
        public static void DisplayPrompt(string text) => Console.WriteLine(text);

        public static bool ObjectMatchesToFilter(ModelObject modelObject, string filterName) => true;
    }
}

namespace Tekla.Structures.Catalogs
{
    public class ProfileItemParameter
    {
        public string Symbol { get; set; } = "";
        public double Value { get; set; }
    }

    public class LibraryProfileItem
    {
        public ArrayList aProfileItemParameters { get; set; } = new ArrayList();

        public bool Select(string profileName) => false;
    }
}

namespace Tekla.Structures.Plugins
{
    public abstract class PluginBase
    {
        public enum InputObjectDependency { DEPENDENT }

        public class InputDefinition
        {
            private readonly object input;

            public InputDefinition(Point point) { input = point; }
            public InputDefinition(ArrayList objects) { input = objects; }
            public InputDefinition(Identifier identifier) { input = identifier; }

            public object GetInput() => input;
        }

        public abstract List<InputDefinition> DefineInput();
        public abstract bool Run(List<InputDefinition> input);

        // int.MinValue (for both numbers) and "" are the host's empty markers.
        public bool IsDefaultValue(int value) => value == int.MinValue;
        public bool IsDefaultValue(double value) => value == int.MinValue;
        public bool IsDefaultValue(string value) => value == "";
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
        public PluginAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PluginUserInterfaceAttribute : Attribute
    {
        public PluginUserInterfaceAttribute(string description) { Description = description; }
        public string Description { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class InputObjectDependencyAttribute : Attribute
    {
        public InputObjectDependencyAttribute(PluginBase.InputObjectDependency dependency) { Dependency = dependency; }
        public PluginBase.InputObjectDependency Dependency { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class StructuresFieldAttribute : Attribute
    {
        public StructuresFieldAttribute(string attributeName) { AttributeName = attributeName; }
        public string AttributeName { get; }
    }
}

// Imported by the plug-in's files, but nothing in them is called: they only need to exist.
namespace Tekla.Structures.Datatype { internal class Unused { } }
namespace Tekla.Structures.Filtering { internal class Unused { } }
namespace Tekla.Structures.Filtering.Categories { internal class Unused { } }
