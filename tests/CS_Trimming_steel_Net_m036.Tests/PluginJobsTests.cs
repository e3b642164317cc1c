/*
 * Checks the plug-in's input picking and its run against models built by TestModel's helpers.
 * DefineInput reads two points from standard input, fed through WithConsole, and returns the two
 * points, the row of filtered beams between them and two border parts. The tests cover what it
 * collects, a short pick and a far pick, a run that is refused and leaves the model unchanged, and
 * a full run. For the full run, Run's private steps are called one by one through reflection on
 * one instance. Every test begins with Row() or Empty(), which clear the shared model, so the
 * tests must not run in parallel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cs_net_lib;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;
using static CS_Trimming_steel_Net_m036.Tests.TestModel;
using InputDefinition = Tekla.Structures.Plugins.PluginBase.InputDefinition;

namespace CS_Trimming_steel_Net_m036.Tests
{
    public class PluginJobsTests
    {
        /// <summary>
        /// Every field not named here keeps Data's empty value. Both hand cut types are 1, the cut
        /// offsets are 20 to the side and 50 to the bottom at both ends, and the bottom limit is
        /// 1000 with both side limits at 0.
        /// </summary>
        private static readonly StructuresData Settings = Data(
            ("mainBeamProfile", "PL300*10"), ("supHandProfileStart", "PL100*10"), ("supHandProfileEnd", "PL120*12"),
            ("supHandStartCutType", 1), ("supHandEndCutType", 1), ("createPointLoad", 0), ("magnitude_Z", 5.0),
            ("mainBeamCutStartSideOffset", 20.0), ("mainBeamCutStartBottomOffset", 50.0),
            ("mainBeamCutEndSideOffset", 20.0), ("mainBeamCutEndBottomOffset", 50.0),
            ("bottomLevelLimit", 1000.0), ("leftLevelLimit", 0.0), ("rightLevelLimit", 0.0));

        /// <summary>
        /// The two picks are read one per line. At X 1000 the line from Y -500 to Y 2500 crosses
        /// the row beams at Y 0, 1000 and 2000 and stops short of the border beams at -1000 and
        /// 3000.
        /// </summary>
        private const string Picks = "1000 -500 0\n1000 2500 0\n";

        private static List<InputDefinition> DefineInput(CSTrimmingsteelNetm036Plugin plugin, string picks, out string printed)
        {
            List<InputDefinition> inputs = null;
            // WithConsole takes an Action, so the lambda stores the list in inputs, and the
            // captured console text comes back through printed.
            printed = WithConsole(picks, () => inputs = plugin.DefineInput());
            return inputs;
        }

        [Fact]
        public void DefineInputTakesTheFilteredRowBetweenThePicksAndTheNearestBorderParts()
        {
            // Indexes 0 to 2 are the row at Y 0, 1000 and 2000, index 3 is the border beam at
            // -1000 and index 4 the one at 3000.
            Beam[] beams = Row();
            // Inserted after a part that has the property, so it must not take that part's value.
            Insert("unfiltered", "HEA200", new Point(0, 1500, 0), new Point(6000, 1500, 0), filtered: false);
            // The top limit is left empty, so it is 1000 and this beam far above the row stays out.
            Insert("above", "HEA200", new Point(0, 1500, 5000), new Point(6000, 1500, 5000));
            CSTrimmingsteelNetm036Plugin plugin = new CSTrimmingsteelNetm036Plugin(Settings);

            List<object> inputs = DefineInput(plugin, Picks, out _).Select(i => i.GetInput()).ToList();

            // The order is both picks, then the row as an ArrayList of identifiers, then the
            // border part at Y 3000 before the one at Y -1000. The points are compared as text.
            Assert.Equal(5, inputs.Count);
            Assert.Equal(new Point(1000, -500, 0).ToString(), inputs[0].ToString());
            Assert.Equal(new Point(1000, 2500, 0).ToString(), inputs[1].ToString());
            // Only the first three beams appear, in insertion order, so the unfiltered beam at Y
            // 1500 is left out.
            Assert.Equal(beams.Take(3).Select(b => b.Identifier.ID), ((ArrayList)inputs[2]).Cast<Identifier>().Select(i => i.ID));
            Assert.Equal(beams[4].Identifier, inputs[3]);
            Assert.Equal(beams[3].Identifier, inputs[4]);
            Assert.True(Field<TrimmingSettings>(plugin, "settings").IsValid);
        }

        [Fact]
        public void DefineInputWithACancelledOrEmptyPick()
        {
            Row();
            CSTrimmingsteelNetm036Plugin cancelled = new CSTrimmingsteelNetm036Plugin(Settings);
            // With a single line of input the second pick cannot be read, so the list comes back
            // empty and the settings stay invalid.
            Assert.Empty(DefineInput(cancelled, "1000 -500 0\n", out _));
            Assert.False(Field<TrimmingSettings>(cancelled, "settings").IsValid);

            // Both picks lie beyond Y 3000, where no row beam lies, so a list still comes back but
            // its row entry is empty and a message is printed.
            List<InputDefinition> inputs = DefineInput(new CSTrimmingsteelNetm036Plugin(Settings), "1000 9000 0\n1000 9500 0\n", out string printed);
            Assert.Empty((ArrayList)inputs[2].GetInput());
            Assert.EndsWith("27944", printed.Trim());
        }

        [Fact]
        public void RunIsRefusedByTheLicenceCheckAndLeavesTheModelAsItWas()
        {
            Row();
            List<InputDefinition> inputs = DefineInput(new CSTrimmingsteelNetm036Plugin(Settings), Picks, out _);
            // A snapshot of each beam's ID and end points, taken before Run.
            string before = string.Join("|", All<Beam>().Select(b => b.Identifier.ID + " " + b.StartPoint + b.EndPoint));

            CSTrimmingsteelNetm036Plugin plugin = new CSTrimmingsteelNetm036Plugin(Settings);
            // Run still returns true when it is refused.
            Assert.True(plugin.Run(inputs));

            // Cast<Beam> throws if the model holds any object that is not a beam, so this line
            // also shows that Run added nothing.
            Assert.Equal(before, string.Join("|", All<ModelObject>().Cast<Beam>().Select(b => b.Identifier.ID + " " + b.StartPoint + b.EndPoint)));
            // The hand material was empty in Settings, so this value shows that Run filled in the
            // defaults even though it left the model untouched.
            Assert.Equal("28049", Field<TrimmingSettings>(plugin, "settings").SupHandMaterial);
        }

        /// <summary>The steps that Run takes once permission is given, in Run's order, on one instance.</summary>
        [Fact]
        public void RunBehindTheLicenceCheckTrimsTheRowAndBuildsTheMainBeamWithTwoHands()
        {
            Beam[] row = Row();
            // The input comes from a separate instance, as in the refusal test. The instance below
            // gets defaults, a fresh trimmedBeams list and those inputs, which are the values Run
            // sets up first.
            List<InputDefinition> input = DefineInput(new CSTrimmingsteelNetm036Plugin(Settings), Picks, out _);
            CSTrimmingsteelNetm036Plugin plugin = new CSTrimmingsteelNetm036Plugin(Settings);
            TrimmingSettings settings = Field<TrimmingSettings>(plugin, "settings");
            settings.ApplyDefaults();
            SetField(plugin, "trimmedBeams", new List<Part>());
            settings.SetInputs(input);
            Assert.True(settings.IsValid);

            // The null slot is GetBeamsFromPoints' out parameter. Invoke writes the coordinate
            // system into it, and that system is passed to Begin.
            object[] args = { input, null };
            Assert.True((bool)Call(plugin, "GetBeamsFromPoints", args));
            List<Part> trimmed = Field<List<Part>>(plugin, "trimmedBeams");
            SetPlane setplane = new SetPlane(settings.Model);
            setplane.Add(new[] { Field<Point>(plugin, "firstPoint"), Field<Point>(plugin, "secondPoint") });
            setplane.Add(trimmed);
            setplane.Add(new ModelObject[] { Field<Part>(plugin, "secondBorderPart"), Field<Part>(plugin, "firstBorderPart") });
            setplane.Begin((CoordinateSystem)args[1]);
            // The trimmed beams are sorted with the plug-in's own comparer before
            // SetPointsAccordingLine runs.
            trimmed.Sort((a, b) => (int)Call(plugin, "AssemblyPartSort", a, b));
            Call(plugin, "SetPointsAccordingLine");
            // CalculatePlateLine writes its out value into args[0], and that value is handed on to
            // SetPosPlane.
            args = new object[] { 0.0 };
            LineSegment plateLine = (LineSegment)Call(plugin, "CalculatePlateLine", args);
            setplane.Add(new[] { plateLine });
            Plane plane = (Plane)Call(plugin, "SetPosPlane", plateLine, args[0], setplane);
            SetField(plugin, "directionLine", new Line());
            // The three null slots receive CalculateSupportBeamStartPoint's out values, which go
            // straight on to InstallSupportBeam with the start point.
            args = new object[] { setplane, null, null, null };
            Point start = (Point)Call(plugin, "CalculateSupportBeamStartPoint", args);
            args = new object[] { start, args[1], args[2], args[3], setplane, null, null };
            Beam main = (Beam)Call(plugin, "InstallSupportBeam", args);
            // InstallSupportBeam's last two out slots hold the start hand and the end hand.
            Beam handStart = (Beam)args[5], handEnd = (Beam)args[6];
            Call(plugin, "InstallBeamsToSupportBeam", main, handStart, handEnd, plane);
            setplane.Add(new ModelObject[] { (Weld)Call(plugin, "CreateWeld", main, handStart) });
            setplane.Add(new ModelObject[] { (Weld)Call(plugin, "CreateWeld", main, handEnd) });
            setplane.End();
            setplane.End();

            // On each trimmed beam a cut plane or a fitting at the plate line, X = 1000 + 15 + 10.
            foreach (Beam beam in row.Take(3))
            {
                // Single requires exactly one cut on each beam, counting cut planes and fittings
                // together, so a missing cut or a doubled cut both fail.
                Plane cut = All<CutPlane>().Where(c => c.Father.Identifier.Equals(beam.Identifier)).Select(c => c.Plane)
                    .Concat(All<Fitting>().Where(c => c.Father.Identifier.Equals(beam.Identifier)).Select(c => c.Plane)).Single();
                Assert.Equal(1025, cut.Origin.X, 3);
            }
            // The main beam under the row, from one border part to the other.
            Beam mainBeam = All<Beam>().Single(b => b.Identifier.Equals(main.Identifier));
            Assert.Equal("PL300*10", mainBeam.Profile.ProfileString);
            // The main beam lies wholly below row[0] and reaches in Y from the border beam at
            // -1000 to the one at 3000.
            Assert.True(Compare.LE(mainBeam.GetSolid().MaximumPoint.Z, row[0].GetSolid().MinimumPoint.Z));
            Assert.True(Compare.LE(mainBeam.GetSolid().MinimumPoint.Y, row[3].GetSolid().MaximumPoint.Y));
            Assert.True(Compare.GE(mainBeam.GetSolid().MaximumPoint.Y, row[4].GetSolid().MinimumPoint.Y));
            // The two hands, each welded to the main beam and loaded.
            Assert.Equal(new[] { "PL100*10", "PL120*12" }, new[] { handEnd, handStart }.Select(h => h.Profile.ProfileString));
            foreach (Beam hand in new[] { handStart, handEnd })
            {
                // Each hand has exactly one weld to the main beam and exactly one point load.
                Assert.Single(All<Weld>(), w => w.MainObject.Identifier.Equals(main.Identifier) && w.SecondaryObject.Identifier.Equals(hand.Identifier));
                Assert.Single(All<LoadPoint>(), l => l.FatherId.Equals(hand.Identifier));
            }
            // The notch plates' boolean cuts stay; their helper plates are gone.
            Assert.Contains(All<BooleanPart>(), b => b.Father.Identifier.Equals(main.Identifier));
            // Select() returns false once an operative part no longer exists in the model.
            Assert.All(All<BooleanPart>(), b => Assert.False(b.OperativePart.Select()));
            Assert.Empty(All<ContourPlate>());
        }

        [Fact]
        public void DrawPointsLabelsEachContourPointWithItsIndex()
        {
            // DrawPoints reads no input. Only its console output is captured.
            string printed = WithConsole("", () => Constants.DrawPoints(new List<ContourPoint>
            {
                new ContourPoint(new Point(1, 2, 3), null), new ContourPoint(new Point(4, 5, 6), null)
            }));

            // Each line holds the index and then the point's text. Trim also strips any carriage
            // return left by Split.
            Assert.Equal(new[] { "0 (1, 2, 3)", "1 (4, 5, 6)" }, printed.Trim().Split('\n').Select(l => l.Trim()));
        }
    }
}
