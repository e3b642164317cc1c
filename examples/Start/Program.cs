// The host's part, in one short example: it shows the plug-in's dialog, or builds a model from a file and
// runs the plug-in on it as the host does (DefineInput, then Run on a new instance with those inputs).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CS_Trimming_steel_Net_m036;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Plugins;

static class Program
{
    static int Main(string[] args)
    {
        // The lone argument "dialog" opens the plug-in's settings form with no model. The form's
        // type is looked up by the full name given in the plug-in class's PluginUserInterface
        // attribute. The form then runs in its own message loop until it is closed.
        if (args.Length == 1 && args[0] == "dialog")
        {
            string formName = typeof(CSTrimmingsteelNetm036Plugin).GetCustomAttribute<PluginUserInterfaceAttribute>().Description;
            Application.Run((Form)Activator.CreateInstance(typeof(CSTrimmingsteelNetm036Plugin).Assembly.GetType(formName)));
            return 0;
        }
        // Any other arguments except "run MODEL ATTRIBUTES" print the usage and exit with 2.
        if (args.Length != 3 || args[0] != "run")
        {
            Console.Error.WriteLine("usage: Start.exe dialog | Start.exe run MODEL ATTRIBUTES");
            return 2;
        }
        Model model = new Model();
        // The model folder is set to the model file's own folder, so files that are read under the
        // model folder, such as saved attribute sets, sit beside it.
        model.GetInfo().ModelPath = Path.GetDirectoryName(Path.GetFullPath(args[1]));
        // Each non-blank line is one beam, split on any whitespace. Word 0 is skipped, then come
        // the name, profile, material, six coordinates and optional name=value user properties.
        // For example, "b C1 P1 M1 0 0 0 0 0 3000 LEVEL=2" gives beam C1 from (0, 0, 0) to (0, 0,
        // 3000) with LEVEL set to 2.
        foreach (string[] words in File.ReadAllLines(args[1]).Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 0))
        {
            // Numbers are read in the invariant culture, so "1.5" means the same on any machine.
            double[] c = words.Skip(4).Take(6).Select(w => double.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            Beam beam = new Beam { Name = words[1], StartPoint = new Point(c[0], c[1], c[2]), EndPoint = new Point(c[3], c[4], c[5]) };
            beam.Profile.ProfileString = words[2];
            beam.Material.MaterialString = words[3];
            // A refused beam ends the run with exit code 1, and the beams inserted before it stay
            // in the model.
            if (!beam.Insert())
            {
                Console.Error.WriteLine("not inserted: " + string.Join(" ", words));
                return 1;
            }
            // Each property is split at its first '=' only, so a value may itself contain '='.
            foreach (string[] property in words.Skip(10).Select(w => w.Split(new[] { '=' }, 2)))
            {
                beam.SetUserProperty(property[0], property[1]);
            }
        }

        StructuresData data = ReadAttributes(args[2]);
        var inputs = new CSTrimmingsteelNetm036Plugin(data).DefineInput();
        // GetInput gives an ArrayList of identifiers for a picked row, or one Identifier for a
        // border part. Anything else is a point and is printed through its ToString.
        foreach (object input in inputs.Select(i => i.GetInput()))
        {
            Console.WriteLine(input is ArrayList row ? "input row: " + string.Join(" ", row.Cast<Identifier>().Select(i => i.ID))
                : input is Identifier id ? "input border part: " + id.ID : "input point: " + input);
        }
        Console.WriteLine("run returned " + new CSTrimmingsteelNetm036Plugin(data).Run(inputs));
        foreach (ModelObject o in model.GetModelObjectSelector().GetAllObjects())
        {
            Console.WriteLine(Describe(o));
        }
        return 0;
    }

    /// <summary>The fields that the file names get its values; the others get the host's empty marker.</summary>
    static StructuresData ReadAttributes(string file)
    {
        // Each non-blank line is trimmed and split at its first space into name and value, so a
        // value may contain spaces and a bare name gives "". A name given twice makes ToDictionary
        // throw.
        var values = File.ReadAllLines(file).Select(l => l.Trim().Split(new[] { ' ' }, 2)).Where(p => p[0] != "")
            .ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
        StructuresData data = new StructuresData();
        // Every public field of StructuresData needs a StructuresFieldAttribute, whose
        // AttributeName is the key looked up in the file.
        foreach (FieldInfo field in typeof(StructuresData).GetFields())
        {
            values.TryGetValue(field.GetCustomAttribute<StructuresFieldAttribute>().AttributeName, out string text);
            // Given values are converted in the invariant culture, so "2.5" into a double field
            // gives 2.5.
            field.SetValue(data, field.FieldType == typeof(string) ? text ?? ""
                : text == null ? Convert.ChangeType(int.MinValue, field.FieldType) : Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture));
        }
        return data;
    }

    static string Describe(ModelObject o)
    {
        string head = o.GetType().Name + " " + o.Identifier.ID;
        // The cases are tried top to bottom, and an object takes the first one its type matches.
        // Any other type shows only its type name and ID.
        switch (o)
        {
            case Beam b: return head + " " + b.Name + " " + b.Profile.ProfileString + " " + b.StartPoint + " " + b.EndPoint;
            case ContourPlate p: return head + " " + p.Name + " " + p.Profile.ProfileString + " " + string.Join(" ", p.Contour.ContourPoints.ToArray());
            case CutPlane c: return head + " on " + c.Father.Identifier.ID + " at " + c.Plane.Origin;
            case Fitting f: return head + " on " + f.Father.Identifier.ID + " at " + f.Plane.Origin;
            case BooleanObject cut: return head + " on " + cut.Father.Identifier.ID;
            case Weld w: return head + " between " + w.MainObject.Identifier.ID + " and " + w.SecondaryObject.Identifier.ID;
            case LoadPoint l: return head + " on " + l.FatherId.ID + " at " + l.Position + " force " + l.P;
            default: return head;
        }
    }
}
